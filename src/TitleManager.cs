/*
 * Drives the title screen. Start turns stored purchases into AppManager flags, starts the music,
 * the title animation and a short reachability check, and sends one Adjust event. scMakeTitle
 * plays the full intro unless scMakeTitleAfter has set bSkipTitle and played a shorter one; both
 * end by showing the after-title set and the characters unlocked by stored ending flags.
 * scGoToNextScene fetches the time over NTP, updates stored login data and AppManager's date
 * fields, does one-time ad setup, then fades to the Load scene with the requested target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using com.adjust.sdk;

public class TitleManager : MonoBehaviour {
	public GameObject goTopObj;			//Topにあるオブジェクトたち
	public GameObject goBottomObj;		//Bottomにあるオブジェクトたち
	public GameObject goMiddleObj;		//途中で出現するオブジェクトの置き場(主にPopUP)
	public GameObject goAllNotActive;	//disableならタップ操作もできない用のNGUI
	public GameObject goMask;			//パネルとかの範囲外隠し用マスク
	GameObject goSceneFadeOut;			//シーン移行時にカーテンのように出現するフェードGameObject
	public GameObject goOverRay;		//右クリックと同じでUpでキャンセルをする場合のコライダー
	public GameObject goBlackScreen;	//グローバルの方から呼んでるので置いてあるだけで使わない。
	public GameObject goPopUpBack;		//全ポップアップの一番後ろ黒背景
	
	public GameObject goFadeIn;			//オープニング開始時のフェードイン
	public GameObject goFade;			//オープニングでもシーン切り替えでもないフェードアウトの演出用GameObject
	public GameObject goTitleLogo;		//タイトルロゴ。
	public GameObject goTitleAfterSet;	//タイトルロゴアニメ終了後出現するオブジェクトセット
	public GameObject goTitleText;		//タイトルアニメ開始時に表示されるテキスト
	public GameObject goCircle;			//赤い大きな円
	public GameObject goFlash;			//キラー光が出現する場所
	public GameObject goTitleBg;		//タイトルアニメーション開始時に出現する背景。
	public GameObject goHiganbana;		//スタートポリゴンのタイトルに線が出てパッと弾けるエフェクト置き場所

	public GameObject goSkipTitle;		//ハイガンバ表記で飛ばすタイトル
	public bool bSkipTitle;				//どっちにしろスキップしてしまう用
	int iConnectCounter;				//通信可能かどうかをチェックする回数カウント

	GameObject goTmp;					//ゲームオブジェクトの一時的な入れ物
	GameObject goMai;					//エンディングクリア状態で出現するので変数化しておく
	GameObject goImigo;					//エンディングクリア状態で出現するので変数化しておく
	public GameObject goCircle2;		//ゲームスタート時の赤い丸
	bool blockTap;						//シーン遷移処理中の連続タップ防止
	
	void Awake(){
	}
	// Use this for initialization
	void Start () {
		// A purchase counts only when its stored value is exactly "1"; either key in the third
		// check turns on bMugenDango.
		if(PPManager.instance.getPPPurchase("yotumegami_eng_skip") == "1"){
			AppManager.instance.bkakinSkipBtn = true;
		}

		if(PPManager.instance.getPPPurchase("yotumegami_eng_noad") == "1"){
			AppManager.instance.bkakinNoAd = true;
		}

		if(PPManager.instance.getPPPurchase("yotumegami_eng_platinum_set") == "1"||PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "1"){
			AppManager.instance.bMugenDango = true;
		}

		StartCoroutine("scAdStart",2.0f);
 
		AudioManager.instance._SetData("title", enumSoundType.BGM, false, 1.0f, true);
		AudioManager.instance._SetData("button", enumSoundType.SE, false, 0.7f, false);
		AudioManager.instance._ALLSoundStop();
		AudioManager.instance._Play("title");
		StartCoroutine("scMakeTitle");
		StartCoroutine("scConnectGard",0.5f);

		//ADJUST 計測
		var adjustEvent = new AdjustEvent("ADJUST_EVENT_TOKEN");
		Adjust.trackEvent(adjustEvent); // send event 
	}

	IEnumerator scAdStart(float fInterbal){
		yield return new WaitForSeconds(fInterbal);
	}

	/// <summary>
	/// Checks fall about 0.5, 1.5, 2.5 and 3.5 s after Start, each restarting this coroutine by
	/// name after 1 s. Only the fourth check, with iConnectCounter at 3, can show the ConnectGard
	/// popup; earlier offline results just advance the count, which returns to 0 after the fourth
	/// check.
	/// </summary>
	IEnumerator scConnectGard(float fInterbal){
		yield return new WaitForSeconds(fInterbal);

		if(Application.internetReachability == NetworkReachability.NotReachable && iConnectCounter == 3){
			setMiddleObj("Common/ConnectGard");
			iConnectCounter = 0;
			yield break;
		}else{
			iConnectCounter ++;
			if(iConnectCounter == 4){
				iConnectCounter = 0;
				yield break;
			}else{
				StartCoroutine("scConnectGard",1.0f);
			}
		}
	}

	/// <summary>
	/// If the skip has run by the end of the 5.5 s wait, scMakeTitleAfter owns the rest and this
	/// stops. Otherwise the steps fall at 7.0, 7.3, 8.4 and 10.3 s.
	/// </summary>
	IEnumerator scMakeTitle(){
		yield return new WaitForSeconds(5.5f);

		if(bSkipTitle){
			yield break;
		}

		goSkipTitle.SetActive(false);

		goCircle.SetActive(true);
		yield return new WaitForSeconds(1.5f);

		goFlash.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		goTitleText.SetActive(false);
		goTitleBg.SetActive(true);
		goHiganbana.SetActive(false);
		yield return new WaitForSeconds(1.1f);

		goTitleLogo.SetActive(true);
		goCircle.SetActive(false);
		yield return new WaitForSeconds(1.9f);

		goTitleAfterSet.SetActive(true);
		chkShowChara();
	}

	/// <summary>
	/// The flag string is read by position: 5 shows Mai, 8 shows Imigo, 11 switches both eye
	/// sprites. A missing value becomes twelve zeros; a stored string shorter than 12 characters
	/// makes Substring throw.
	/// </summary>
	void chkShowChara(){
		string strEndingFlg = PlayerPrefs.GetString("EndingFlg");
		if(strEndingFlg == ""){
			strEndingFlg = "000000000000";
		}
		if(strEndingFlg.Substring(5,1) == "1"){
			goTitleAfterSet.transform.Find("Mai").gameObject.SetActive(true);
		}

		if(strEndingFlg.Substring(8,1) == "1"){
			goTitleAfterSet.transform.Find("Imigo").gameObject.SetActive(true);
		}

		if(strEndingFlg.Substring(11,1) == "1"){
			goImigo = goTitleAfterSet.transform.Find("Imigo").gameObject;
			goMai = goTitleAfterSet.transform.Find("Mai").gameObject;
			goImigo.transform.Find("Eye").gameObject.GetComponent<UISprite>().spriteName = "top_yuma_2";
			goMai.transform.Find("Eye").gameObject.GetComponent<UISprite>().spriteName = "top_mai_2";
		}
	}

	//(遷移アニメ完了時点で呼び出す)遷移時のフェードアウトが完了した場合の、初期状態を呼び出し(タッチができない状態を解除)
	public void touchAvailable(){
		goAllNotActive.SetActive(false);
		goFadeIn.SetActive(false);
	}

	/// <summary>
	/// Index 0 is the target scene and index 1 the fade length in seconds, so {"Game", "2"} fades
	/// for 2 s, then loads Game through the Load scene. blockTap drops repeat taps until the
	/// sequence ends or the time fetch fails.
	/// </summary>
	IEnumerator scGoToNextScene(string[] strNextSceneName){
		if(blockTap){
			yield break;
		}
		blockTap = true;

		int iNtpResult = 0;	//0:未取得 1:取得失敗 2:取得成功

        //networkがなかったら入れない処理↓
            BaseNTP.Instance.GetNow(datetime =>{
                // The callback sets iNtpResult last, so the WaitUntil below resumes only after
                // stored values and AppManager date fields are written.
                if (datetime.HasValue){
                    // StartUpTime is written only once, as DateTime.ToBinary text, so later
                    // launches keep the first recorded time.
                    if(PlayerPrefs.GetString("StartUpTime") == "" || PlayerPrefs.GetString("StartUpTime") == null){
                        PlayerPrefs.SetString("StartUpTime",datetime.Value.ToBinary().ToString());
                        PlayerPrefs.Save();
                    }

                    // A daily reset: a first run records today, a different calendar date sets
                    // iLoginTelvovoAdShow to 0 and records today, and an unparsable value is
                    // overwritten without the reset.
                    if (string.IsNullOrEmpty(PlayerPrefs.GetString("iLoginTelvovoAdLastDay", ""))){
                        PlayerPrefs.SetString("iLoginTelvovoAdLastDay", datetime.Value.ToString());
                        PlayerPrefs.Save();
                    }else{
                        string lastDateStr = PlayerPrefs.GetString("iLoginTelvovoAdLastDay");
                        DateTime lastDate;

                        if (DateTime.TryParse(lastDateStr, out lastDate)){
                            if (lastDate.Date != datetime.Value.Date){
                                PlayerPrefs.SetInt("iLoginTelvovoAdShow", 0);
                                PlayerPrefs.SetString("iLoginTelvovoAdLastDay", datetime.Value.ToString());
                                PlayerPrefs.Save();
                            }
                        }else{
                            PlayerPrefs.SetString("iLoginTelvovoAdLastDay", datetime.Value.ToString());
                            PlayerPrefs.Save();
                        }
                    }

                    AppManager.instance.strDays = datetime.Value.DayOfWeek.ToString();
                    AppManager.instance.iHour = datetime.Value.Hour;
                    AppManager.instance.iMonth = datetime.Value.Month;
                    AppManager.instance.iYear = datetime.Value.Year;
                    AppManager.instance.iDay = datetime.Value.Day;
                }
                iNtpResult = datetime.HasValue ? 2 : 1;
            }, false);

            yield return new WaitUntil(()=> iNtpResult != 0);
            // Without a time the player gets a dismissable popup and blockTap is released, so
            // tapping again retries the whole sequence.
            if(iNtpResult == 1){
                GameObject popup = NGUITools.AddChild(goMiddleObj, (Resources.Load("Common/PopUp") as GameObject));
                popup.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = "There is no internet connection.\nPlease check the internet connection";
                popup.transform.Find("OK").gameObject.SetActive(true);
                UIEventListener.Get(popup.transform.Find("OK").gameObject).onClick = (GameObject sender) =>{
                    NGUITools.Destroy(popup);
                };
                blockTap = false;
                yield break;
            }
		//↑

		bool bFetchDone;
		//初回時ゲームセットを表示したい用。
		if(!AppManager.instance.bJustSetupOneTime){
			// Reached only while bJustSetupOneTime is false: requests a banner unless the no-ad
			// purchase is set and waits for TelvovoAdsManager's fetch callback; later transitions
			// skip this.
			bFetchDone = false;
			if(!AppManager.instance.bkakinNoAd){	// 広告あり
				AdsManager.instance.RequestBanner();
			}else if(AppManager.instance.bkakinNoAd){	// 課金で広告なし
				Debug.Log("kakinflse");
			}

			TelvovoAdsManager.Instance.FetchData(()=> {
				bFetchDone = true;
			});

			yield return new WaitUntil(()=> bFetchDone);
			AppManager.instance.bJustSetupOneTime = true;
		}

		//シーン切り替え.開始ボタンアニメ終了後変更する
		AudioManager.instance._Play("button");
		goCircle2.SetActive(true);
		goAllNotActive.SetActive(true);
		goFade.SetActive(true);
		// One parsed value sets both the fade tween length and the wait, so the scene move comes
		// as the fade ends; non-numeric text makes float.Parse throw.
		goFade.GetComponent<TweenAlpha>().duration = float.Parse(strNextSceneName[1]);
		yield return new WaitForSeconds(float.Parse(strNextSceneName[1]));
		AppManager.instance.strLoadScene = strNextSceneName[0].ToString();
		AppManager.instance.setMoveScene("Load");
        blockTap = false;
	}

	void getStartUpTime(){
	}


	//ハイガンバマークをタッチして、タイトルの場合
	IEnumerator scMakeTitleAfter(){
		// Returns if the skip already ran. Setting bSkipTitle stops scMakeTitle if it is still in
		// its 5.5 s wait; circle and flash are destroyed and their fields nulled, and the
		// remaining steps fall at 0.3, 1.4 and 3.3 s.
		if(bSkipTitle){
			yield break;
		}

		AudioManager.instance._Play("button");
		bSkipTitle = true;
		if(goCircle != null){
			Destroy(goCircle);
			goCircle = null;
		}
		if(goFlash != null){
			Destroy(goFlash);
			goFlash = null;
		}

		goTitleBg.GetComponent<TweenAlpha>().enabled = true;
		yield return new WaitForSeconds(0.3f);
		goTitleText.SetActive(false);
		goTitleBg.SetActive(true);
		goHiganbana.SetActive(false);
		yield return new WaitForSeconds(1.1f);

		goTitleLogo.SetActive(true);
		yield return new WaitForSeconds(1.9f);

		goTitleAfterSet.SetActive(true);
		chkShowChara();
	}

	//仮実装のGameObject生成
	protected void setMiddleObj(string strPrefabPath){
		// Creates the object from the path through MyLib, parents it to goMiddleObj, then clears
		// goTmp so the field keeps no reference.
		goTmp = MyLib.MyMethod.setInstantiate(strPrefabPath);
		MyLib.MyMethod.setParrent(ref goTmp, ref goMiddleObj);
		tmpNull();
	}
	//GameObject返却バージョン
	protected GameObject setMiddleObj(string strPrefabPath,ref GameObject goObj){
		goObj = MyLib.MyMethod.setInstantiate(strPrefabPath);
		MyLib.MyMethod.setParrent(ref goObj ,ref goMiddleObj);
		return goObj;
	}

	//仮実装時に作ったGameObjectTmpの初期化
	protected void tmpNull(){
		goTmp = null;
	}

	IEnumerator scGoToTitle(){
		// A fixed four-second fade with input blocked, then the Load scene is asked to bring up
		// Title.
		AudioManager.instance._Play("button");
		goAllNotActive.SetActive(true);
		goFade.SetActive(true);
		yield return new WaitForSeconds(4);
		AppManager.instance.strLoadScene = "Title";
		AppManager.instance.setMoveScene("Load");
	}
}
