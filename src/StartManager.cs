/*
 * Runs the stage-start screen. Start registers its sounds with AudioManager, stops whatever is
 * playing, plays the stage-start music, picks the title sprite for AppManager's challenged stage
 * number and begins a timed reveal of the circle, the stage image with its flash, and then the
 * buttons. startGameStart raises bGameStartFlg, blocks input behind the full-screen blocker and
 * fade, waits four seconds, sets Game as the scene to load and moves to the Load scene, then
 * clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StartManager : MonoBehaviour {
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
	public GameObject goCricle;			//赤い大きな円
	public GameObject goStartSet;		//おどんごすとステージイメージを入れるあたり
	public GameObject goBtnSet;			//開始ボタンあたり 
	GameObject goTmp;					//ゲームオブジェクトの一時的な入れ物
	GameObject goTmp2;					//ゲームオブジェクトの一時的な入れ物
	GameObject goTmp3;					//ゲームオブジェクトの一時的な入れ物
	public GameObject goStartTitle;		//ステージスタートにマークがつく場所
	public GameObject goFlash;			//キラー光が出現する場所

	void Awake(){
	}
	// Use this for initialization
	void Start () {
		AudioManager.instance._SetData("stagestart", enumSoundType.BGM, false, 1.0f, false);
		AudioManager.instance._SetData("cancel", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData("button", enumSoundType.SE, false, 0.7f, false);
		AudioManager.instance._SetData("pera", enumSoundType.SE, false, 1.0f, false);
		AudioManager.instance._SetData("start", enumSoundType.SE, false, 1.0f, false);
		// Stopping all sound before playing keeps audio from the previous scene from overlapping
		// the stage-start music.
		AudioManager.instance._ALLSoundStop();
		AudioManager.instance._Play("stagestart");
		setStgTitle(AppManager.instance.iChallengeStgNum);
		StartCoroutine("scStartCircle");
	}

	/// <summary>
	/// The waits add up, so the circle appears 0.1 s after Start, the stage image and flash at 0.9
	/// s, and the button set at 1.9 s.
	/// </summary>
	IEnumerator scStartCircle(){
		yield return new WaitForSeconds(0.1f);
		goCricle.SetActive(true);
		yield return new WaitForSeconds(0.8f);
		goStartSet.SetActive(true);
		goFlash.SetActive(true);
		yield return new WaitForSeconds(1f);
		goBtnSet.SetActive(true);
	}

	//(遷移アニメ完了時点で呼び出す)遷移時のフェードアウトが完了した場合の、初期状態を呼び出し(タッチができない状態を解除)
	public void touchAvailable(){
		goAllNotActive.SetActive(false);
		goFadeIn.SetActive(false);
	}

	IEnumerator startGameStart(){
		AppManager.instance.bGameStartFlg = true;
		AudioManager.instance._StopEffect("title",3.0f);
		AudioManager.instance._Play("start");
		goAllNotActive.SetActive(true);
		goFade.SetActive(true);
		yield return new WaitForSeconds(4);
		AppManager.instance.strLoadScene = "Game";
		AppManager.instance.setMoveScene("Load");
		AppManager.instance.bGameStartFlg = false;
	}

	void setStgTitle(int iChallengeStgNum){
		// Numbers below 10 get a leading zero: stage 3 uses "start03" and stage 12 uses "start12".
		if(iChallengeStgNum < 10){
			goStartTitle.GetComponent<UISprite>().spriteName = "start0"+iChallengeStgNum.ToString();
		}else{
			goStartTitle.GetComponent<UISprite>().spriteName = "start"+iChallengeStgNum.ToString();
		}
	}
}
