/*
 * Runs one stage of a scene-based story game: it registers the stage's sounds and reachable places
 * at start, sets which props and standing characters each background shows, and sends taps, item
 * use, talk menus and the end or step of each numbered talk to the matching reaction. Progress
 * lives mostly in instance flags, counters and talk status strings, which the background setters
 * read again each time a scene is rebuilt. A few PlayerPrefs strings are read at fixed character
 * positions. Timed sequences are coroutines started by name; they usually gray the buttons or
 * raise goAllNotActive first and end with a ctrlTalk call, so the next step comes from
 * setEndTalkOption or setNextTalkOpt when that talk ends or advances. The battle timer and the
 * card counter repeat through Invoke once per second and stop through CancelInvoke.
 */
using MyLib;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.UI;
using MyLib;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// Stage class built on StgBase's hooks. The field initializers below reset all progress not
/// written to PlayerPrefs whenever a new instance of this stage starts.
/// </summary>
public class Stg10 : StgBase
{
	bool bFirstTalk = false,		//オープニングトーク終了後の人形会話状態
	bTansuOnBoard = false;								//BG03 箪笥に板が載せられているかのフラグ
	/// <summary>
	/// Counts how many of the four memo items (item20 to item23) have had their item talk, so
	/// setHiganmemoTalk plays its four talks in a fixed order whichever memo is read first.
	/// </summary>
	int iHiganmemoTalkCounter = 0;
	bool bScStartSekizouInKey = false;	//シークエンスの成人ギミックイベントがおきているかどうか
	/// <summary>
	/// iBattleCounter rises once per second in startYotumegamiBattle and brings a hand at 3.
	/// iHandCounter counts the hands shown, and a value of 5 ends the battle as a loss.
	/// </summary>
	int iHandCounter = 0, iBattleCounter = 0;	//ゆつめ様との戦闘用のカウンター
	bool bFalseItemForBattle = false;			//ゆつめ様との戦闘でミスした（ゆらいラムネ以外の）アイテムを使用したかのフラグ
	GameObject goYotumegamiBattle;				//ゆつめ様戦闘用オブジェクト
	GameObject goWhiteFade;						//岩が壊れ始める用の白背景溶明溶暗用オブジェクト
	bool bIwaBroken = false;					//BG06岩が壊れたかどうか
	bool bScMoveHigan = false;					//向日庵開始シークエンスのフラグ
	GameObject goParticleWhite;					//シロの三回目から白い光を表現するオブジェクト
	int iImigoCardCount = 0;					//カードが出現するまでのカウント
	bool bKuroHatenaTalk = false;				//クロの?シークエンスが終了しているかのフラグ
	bool bSiroOmamoriTalk = false;				//シロのお守りシークエンスが終了しているかのフラグ
	bool bHondennituiteTalk = false,			//関係者の本殿についてのシークエンスが終わっているかのフラグ
	bMemoGousei = false;						//ひがん用メモ合成をやっているかのフラグ
	bool bED3567Comp = false;					//7章の迷子になった際の選択肢が出るかどうかのフラグ章をラストまでクリアーしているかのフラグ

	// Use this for initialization
	protected override void AwakeStg()
	{

	}
	protected override void StartStg()
	{
		// The stage opens on background 1 with item30 and item17 already held. item30 is the item
		// that the Massya_kubomi tap and the item29 merge in setItemGousei both look for.
		iNowBg = 1;
		listStrItem.Add("item30");
		listStrItem.Add("item17");

		//エンディングを見ているかどうかで２章の属性が変化する
		string strEndingFlg;
		strEndingFlg = PlayerPrefs.GetString("EndingFlg");
		// All four of characters 2, 4, 5 and 6 of the ending flag string must be "1". For example,
		// "0010111" sets bED3567Comp, which adds Kuro's third topic and changes when Kuro's
		// comment marker hides. The string needs at least seven characters, since Substring throws
		// on a shorter one.
		if (strEndingFlg.Substring(6, 1) == "1" && strEndingFlg.Substring(5, 1) == "1" && strEndingFlg.Substring(4, 1) == "1" && strEndingFlg.Substring(2, 1) == "1")
		{
			bED3567Comp = true;
		}

		//StartBgのOBJ指定
		setObjBaseBg1();
		setObjOpteBg1();

		setButtonColorGray();

		// Places the player can move to in this stage. scMoveHigan appends goHigannoniwa later,
		// when the player goes through the broken rock.
		listGoMovePossiblePlace.AddRange(new GameObject[]{
		GC_GameManager.goTorii,
		GC_GameManager.goTyouzusya,
		GC_GameManager.goSandou,
		GC_GameManager.goRoumon,
		GC_GameManager.goEmakakesyo,
		GC_GameManager.goHaidenmae,
		GC_GameManager.goMassya,
		GC_GameManager.goHaidennai,
		GC_GameManager.goHondenmae
		});

		// Registers by name every BGM and SE that this stage later plays through _Play or setBGM.
		// "huan" is the only entry set to 0.8 volume, and "battle" and "zyobutu" are the only BGM
		// entries with the last argument false.
		AudioManager.instance._SetData("tansaku", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("huan", enumSoundType.BGM, false, 0.8f, true);
		AudioManager.instance._SetData("higan", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("wahu", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("kowai", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("kinpaku", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("gogogo", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("battle", enumSoundType.BGM, false, 1f, false);
		AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("zyobutu", enumSoundType.BGM, false, 1f, false);
		AudioManager.instance._SetData("doorclose", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("suzu", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("karasu", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("shine", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("break", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("bashi", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("keyopen", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("openhonden", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pikon2", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("baby", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("warai", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("asobou", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pan", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("dosa", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("nageru", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("heart", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("dash", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("damage", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("safebutton", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("match", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("hontubo", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("katan", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("damage", enumSoundType.SE, false, 1f, false);
		// strBeforBGMName records the current track, so that scStartSekizouInKey can resume it
		// after stopping all sound.
		AudioManager.instance._Play("tansaku");
		strBeforBGMName = "tansaku";

		setCsvData();

		// Coroutines here are started with the string overload of StartCoroutine, so each one is
		// looked up by method name on this behaviour.
		StartCoroutine("scFirstAction");

	}

	/// <summary>
	/// Adds the state-dependent parts of background 1 whenever it is rebuilt. The board stays until
	/// item18 is taken. Once the statue sequence has run, the broken statue sprite comes back, and
	/// so does the key until item25 is taken.
	/// </summary>
	protected override void setObjOpteBg1()
	{
		// bFirstTalk is set when talk 4 ends, so character "05" stands here on every later
		// rebuild.
		if (bFirstTalk)
		{
			setCharaAllProcess("05");
		}

		if (!bItem18Get)
		{
			goBg.transform.Find("HondenmaeBoard").gameObject.SetActive(true);
		}
		if(bScStartSekizouInKey)
		{
			goBg.transform.Find("ZmSekizouMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_hondenmae_sekizou3";
			if(!bItem25Get)
			{
				goBg.transform.Find("SekizouKey").gameObject.SetActive(true);
			}
		}

		string strGallery1, strGallery2;
		strGallery1 = PlayerPrefs.GetString("GalleryCard1Flg");
		strGallery2 = PlayerPrefs.GetString("GalleryCard2Flg");
		// Needs index 8 of the first card string to be "1" and of the second to be "0", the same
		// index that ctrlGetCard passes for card_syuji. With bEndingComp the hour test then
		// decides: iHour 23 or 1 shows CardSyuji2, while 0 or 22 does not.
		if (strGallery1.Substring(8, 1) == "1" && strGallery2.Substring(8, 1) == "0")
		{
			if (bEndingComp)
			{
				if (AppManager.instance.iHour >= 23 || AppManager.instance.iHour == 1)
				{
					goBg.transform.Find("CardSyuji2").gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Background 3 always stands character "04". The board on the chest and the KatasiroName
	/// pickup follow bTansuOnBoard and bItem27Get.
	/// </summary>
	protected override void setObjOpteBg3()
	{
		setCharaAllProcess("04");

		if (bTansuOnBoard)
		{
			goBg.transform.Find("TansuBoard").gameObject.SetActive(true);
		}
		if(!bItem27Get)
		{
			goBg.transform.Find("KatasiroName").gameObject.SetActive(true);
		}

	}

	/// <summary>
	/// Both bells are enabled so that their taps reach scStartSuzuGimik. The crow appears only
	/// after the board has been put on the chest.
	/// </summary>
	protected override void setObjOpteBg4()
	{
		goBg.transform.Find("SuzuMigi").gameObject.SetActive(true);
		goBg.transform.Find("SuzuHidari").gameObject.SetActive(true);


		if (bTansuOnBoard)
		{
			goBg.transform.Find("Karasu").gameObject.SetActive(true);
		}

		setCharaAllProcess("03");

	}

	/// <summary>
	/// Hides Syokudai. Under the same gallery and ending test as background 1, but without the hour
	/// check, it also shows EmaHint.
	/// </summary>
	protected override void setObjOpteBg5()
	{
		goBg.transform.Find("Syokudai").gameObject.SetActive(false);
		if (bTansuOnBoard)
		{
			goBg.transform.Find("Karasu").gameObject.SetActive(true);
		}
		string strGallery1, strGallery2;
		strGallery1 = PlayerPrefs.GetString("GalleryCard1Flg");
		strGallery2 = PlayerPrefs.GetString("GalleryCard2Flg");
		if (strGallery1.Substring(8, 1) == "1" && strGallery2.Substring(8, 1) == "0")
		{
			if (bEndingComp)
			{
				goBg.transform.Find("EmaHint").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Once bIwaBroken is set, the intact rock is swapped for Iwa2, the same swap scIwaBroken makes
	/// live, so the broken rock stays when the player leaves and comes back.
	/// </summary>
	protected override void setObjOpteBg6()
	{
		goBg.transform.Find("Rousoku").gameObject.SetActive(false);
		goBg.transform.Find("Ohagi").gameObject.SetActive(false);
		if (!bItem20Get)
		{
			goBg.transform.Find("Higanmemo1").gameObject.SetActive(true);
		}
		if(bIwaBroken)
		{
			goBg.transform.Find("Iwa").gameObject.SetActive(false);
			goBg.transform.Find("Iwa2").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Starts the water loop at 0.2 volume. Zooming into Tyouzubati raises it to 0.7, and
	/// resetBgZmOpt passes 0.2 to setWaterVolume when the zoom closes.
	/// </summary>
	protected override void setObjOpteBg7()
	{
		AudioManager.instance._Play("water");
		AudioManager.instance.chageVolume("water",0.2f);
		goBg.transform.Find("Hisyaku1").gameObject.SetActive(false);
		goBg.transform.Find("Water").gameObject.SetActive(true);
		if (!bItem22Get)
		{
			goBg.transform.Find("Higanmemo3").gameObject.SetActive(true);
		}
		// Both komainu get fixed sprites here, matching the sprites setTyouzuZmKomainu sets in the
		// zoomed basin view.
		goBg.transform.Find("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_a2";
		goBg.transform.Find("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_un4";
	}

	protected override void setObjOpteBg8()
	{
		goBg.transform.Find("Hisyaku2").gameObject.SetActive(false);
		goBg.transform.Find("Match").gameObject.SetActive(false);
		goBg.transform.Find("Un_hidarime").gameObject.SetActive(true);
		goBg.transform.Find("Un_migime").gameObject.SetActive(true);
		// Each memo pickup is shown only until its item is held, and so are the ones on
		// backgrounds 6, 7 and 9.
		if (!bItem21Get)
		{
			goBg.transform.Find("Higanmemo2").gameObject.SetActive(true);
		}
	}

	protected override void setObjOpteBg9()
	{
		goBg.transform.Find("Roumon_Memo").gameObject.SetActive(false);
		goBg.transform.Find("Roumon_Mon").gameObject.SetActive(false);
		goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
		goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
		goBg.transform.Find("Roumon_MonCol").gameObject.SetActive(true);
		if (!bItem23Get)
		{
			goBg.transform.Find("Higanmemo4").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Background 10 swaps the vine sprite, hides the dirt and the top of the torii, shows the crow
	/// once the board is placed, and stands character "40".
	/// </summary>
	protected override void setObjOpteBg10()
	{
		goBg.transform.Find("Turu").gameObject.GetComponent<UISprite>().spriteName = "bg_torii_turu2";
		goBg.transform.Find("Torii_Yogore").gameObject.SetActive(false);
		goBg.transform.Find("Toriiue").gameObject.SetActive(false);
		if (bTansuOnBoard)
		{
			goBg.transform.Find("ToriiKarasu").gameObject.SetActive(true);
		}
		setCharaAllProcess("40");
	}

	/// <summary>
	/// Shows or hides the comment marker of a standing character from that character's talk status
	/// string, where a "1" at position k means topic k+1 has been heard. The marker hides once
	/// every topic now on offer has been heard. For example, for "40" the status "1000" hides it
	/// only while bSiroOmamoriTalk is false, because that flag adds a second topic.
	/// </summary>
	protected override void chkComment(string strTargetCharaNum)
	{
		switch (strTargetCharaNum)
		{
			case "40":
				{
					if (strImigoTalkStatus == "1000" && !bSiroOmamoriTalk)
					{
						GC_GameManager.goComment.SetActive(false);
					}
					else if (strImigoTalkStatus == "1100")
					{
						GC_GameManager.goComment.SetActive(false);
					}
					else
					{
						GC_GameManager.goComment.SetActive(true);
					}
					break;
				}
			// "03" hides its marker only at "1111". Its fourth topic appears after the third sets
			// bHondennituiteTalk, so the marker stays up until all four topics are heard.
			case "03": if (strTagataTalkStatus != "1111")
				{
					GC_GameManager.goComment.SetActive(true);
				}
				else { GC_GameManager.goComment.SetActive(false); }
				break;
			// For "05", the status "1110" hides the marker only while bKuroHatenaTalk is false,
			// since that flag opens the fourth topic. "1111" always hides it.
			case "05":
				{
					if (strSiroTalkStatus == "1110" && !bKuroHatenaTalk)
					{
						GC_GameManager.goComment.SetActive(false);
					}
					else if (strSiroTalkStatus == "1111")
					{
						GC_GameManager.goComment.SetActive(false);
					}
					else
					{
						GC_GameManager.goComment.SetActive(true);
					}
					break;

				}
			// "04" offers a third topic only when bED3567Comp is set. So "1100" hides the marker
			// only without that flag, and "1110" always hides it.
			case "04":
				{

					if (strKuroTalkStatus == "1100" && !bED3567Comp)
					{
						GC_GameManager.goComment.SetActive(false);
					}
					else if (strKuroTalkStatus == "1110")
					{
						GC_GameManager.goComment.SetActive(false);
					}
					else
					{
						GC_GameManager.goComment.SetActive(true);
					}
					break;
				}
		}
	}

	/// <summary>
	/// Grays the buttons, waits fInterVal seconds, then starts talk iTalkNo with the same two flags
	/// scFirstAction uses.
	/// </summary>
	IEnumerator scJikansaTalk(int iTalkNo, float fInterVal)
	{
		setButtonColorGray();
		yield return new WaitForSeconds(fInterVal);
		ctrlTalk(iTalkNo,true,true);
	}

	IEnumerator scFirstAction()
	{
		// The opening talk 1 starts 4 seconds after StartStg.
		yield return new WaitForSeconds(4.0f);
		ctrlTalk(1,true,true);
	}

	/// <summary>
	/// Fades, and 4 seconds later brings the tap object to depth 100 and rebuilds the scene as
	/// background 2 with haikei1 tinted (253, 177, 177). After 4 more seconds it starts talk 1,
	/// without the two extra flags.
	/// </summary>
	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play("button");

		setBottomObj("Common/FadeInOut4");

		yield return new WaitForSeconds(4.0f);
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;

		setObjBaseBg2();
		setObjOpteBg2();
		goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(253, 177, 177, 255);
		resetBlackScreenText();

		yield return new WaitForSeconds(4.0f);

		ctrlTalk(1);

	}

	/// <summary>
	/// Called when a talk ends; strArrArg[0] holds that talk's number. scAutoFadeMoveTalk is
	/// started for every talk before the reaction chosen by its number.
	/// </summary>
	protected override void setEndTalkOption(string[] strArrArg)
	{
		StartCoroutine("scAutoFadeMoveTalk", strArrArg);

		switch (strArrArg[0].ToString())
		{
			case "4":
				{
					setCharaAllProcess("05");
					bFirstTalk = true;
					break;
				}
			case "192":
				{
					// item29 is given only once. The footer lock and the gray buttons go with the
					// item get, so a repeat of talk 192 changes nothing.
					if (!bItem29Get)
					{
						ctrlGetItem("item29");
						bEndFooterMenuLock = true;
						setButtonColorGray();
					}
					break;
				}
			case "347":
				{
					// Hides the charm that the item30 tap on Massya_kubomi showed in the zoom.
					goZmBg.transform.Find("omamori").gameObject.SetActive(false);
					break;
				}
			#region めもごうせいシークエンス

			case "1157":
				{
					// Talk 1157 starts the memo merge, which swaps item20 to item23 for item24.
					StartCoroutine("scStartMemoGousei");
					break;
				}
			#endregion
			case "924":
				{
					StartCoroutine("scBg02Blood");
					break;
				}
			#region ゆつめ様との戦闘シークエンス

			case "961":
				{
					// Talk 961 sets up the battle. It loads the battle overlay and still, stops
					// all sound, swaps the search text sprite and switches to the "battle" BGM.
					// startYotumegamiBattle then starts the once-per-second hand timer.
					setMiddleObj("Common/YotumeBattle", ref goYotumegamiBattle);
					setMiddleObj("Still/yotumegami", ref goStillEvent);
					AudioManager.instance._ALLSoundStop();
					GC_GameManager.goSearchMenu.transform.Find("SearchText").GetComponent<UISprite>().spriteName = "battle_text";
					setBGM("battle");
					bResetBtnOff = true;
					startYotumegamiBattle();
					break;
				}
			case "979":
				{
					setBottomObj("Common/FadeOutDepthLow");
					ctrlTalk(986);
					break;
				}
			case "1012":
				{
					// The white fade made here is kept in goWhiteFade, and setNextTalkOpt destroys
					// it when talk 1016 is reached.
					setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
					ctrlTalk(1013);
					break;
				}
			#endregion
			case "1003":
				{
					// Locks the footer and rolls back prefs that this run did not earn, then goes
					// to ending 5.
					bEndFooterMenuLock = true;
					initPrefsDefult();
					StartCoroutine(scGoToEnding(5, true));
					break;
				}
			case "1020":
				{
					// The null checks are needed because setNextTalkOpt may already have destroyed
					// these objects at talk 1012 or 1052. scZyoubutu follows.
					if (goStillEvent != null)
					{
						Destroy(goStillEvent);
						goStillEvent = null;
					}
					if (goYotumegamiBattle != null)
					{
						Destroy(goYotumegamiBattle);
						goYotumegamiBattle = null;
					}
					StartCoroutine("scZyoubutu");
					break;
				}
			case "1042":
				{
					// Talk 1042 goes to the result screen and writes branch "11" together with
					// Stg11Clear. Talk 1059 below writes branch "12" without the clear flag.
					bEndFooterMenuLock = true;
					StartCoroutine("scGoToResult");
					initPrefsDefult();
					PlayerPrefs.SetString("BunkiStg", "11");
					PlayerPrefs.SetString("Stg11Clear", "1");
					break;
				}
			case "1059":
				{
					if (goStillEvent != null)
					{
						Destroy(goStillEvent);
						goStillEvent = null;
					}
					if (goYotumegamiBattle != null)
					{
						Destroy(goYotumegamiBattle);
						goYotumegamiBattle = null;
					}
					bEndFooterMenuLock = true;
					StartCoroutine("scGoToResult");
					initPrefsDefult();
					PlayerPrefs.SetString("BunkiStg", "12");
					break;
				}
			case "365":
				{
					// Talk 365 starts scIwaBroken, which reverses the white fade that talk 359
					// made in setNextTalkOpt.
					bEndFooterMenuLock = true;
					StartCoroutine("scIwaBroken");
					setButtonColorGray();
					break;
				}
			case "435":
				{
					// Opens the grave zoom at the end of talk 435. ZmOhaka does not offer this
					// zoom until item32 is held.
					setBgZm("bg_higannoniwa_zmhaka");
					break;
				}
		}
	}

	/// <summary>
	/// Writes "" to IwaBroken and KagamiGet unless the matching in-memory flag shows the event
	/// happened in this run. The ending and result branches in setEndTalkOption and setQuestionAns
	/// call it before leaving, so a "1" saved mid-stage stays only when the flag agrees.
	/// </summary>
	void initPrefsDefult()
	{
		if (!bIwaBroken)
		{
			PlayerPrefs.SetString("IwaBroken", "");
		}
		if (!bItem32Get)
		{
			PlayerPrefs.SetString("KagamiGet", "");
		}
	}

	/// <summary>
	/// Same fade and tap-depth steps as scStartStg, but it does not rebuild the background and then
	/// starts talk 938.
	/// </summary>
	IEnumerator scBlackTalk()
	{
		setBottomObj("Common/FadeInOut4");
		yield return new WaitForSeconds(4.0f);
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
		resetBlackScreenText();
		yield return new WaitForSeconds(4.0f);
		ctrlTalk(938);
	}

	/// <summary>
	/// Saves IwaBroken, swaps the rock sprites and closes the zoom view at once, then fades out the
	/// white overlay from talk 359. After 4 seconds the fade is destroyed, talk 366 starts and
	/// bIwaBroken is set for later rebuilds of background 6.
	/// </summary>
	IEnumerator scIwaBroken()
	{
		PlayerPrefs.SetString("IwaBroken", "1");
		goBg.transform.Find("Iwa").gameObject.SetActive(false);
		goBg.transform.Find("Iwa2").gameObject.SetActive(true);
		Destroy(goZmBg);
		goZmBg = null;
		GC_GameManager.goZmBgCancel.SetActive(false);
		GC_GameManager.goOverRay.SetActive(false);
		GC_GameManager.bZmBgSelect = false;
		// Called after the zoom is destroyed, so the dial counters and the card counter reset
		// along with it.
		resetBgZmOpt();

		// The null check lets the sequence run even when no white fade exists.
		if (goWhiteFade != null)
		{
			twaTmp = goWhiteFade.GetComponent<TweenAlpha>();
			twaTmp.PlayReverse();
		}

		yield return new WaitForSeconds(4.0f);
		Destroy(goWhiteFade);
		goWhiteFade = null;
		ctrlTalk(366);
		bIwaBroken = true;
	}

	/// <summary>
	/// Over 30 seconds the white fade, at depth 5000, rises from 0 to 1 over the still and the
	/// white particles. At full white the old background is destroyed and rebuilt as background 2,
	/// and the still and particles are removed. The fade then plays back out before talk 1021.
	/// goAllNotActive stays on for all 34 seconds.
	/// </summary>
	IEnumerator scZyoubutu()
	{
		setButtonColorGray();
		setBGM("zyobutu");
		bEndFooterMenuLock = true;
		GC_GameManager.goAllNotActive.SetActive(true);
		setMiddleObj("Still/still_20", ref goStillEvent);
		goStillEvent.GetComponent<TweenAlpha>().@from = 1.0f;
		setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
		goWhiteFade.GetComponent<UISprite>().depth = 5000;
		twaTmp = goWhiteFade.GetComponent<TweenAlpha>();
		twaTmp.duration = 30.0f;
		twaTmp.@from = 0f;
		twaTmp.to = 1f;
		setBottomObj("Common/ParticleWhite", ref goParticleWhite);
		yield return new WaitForSeconds(30.0f);
		// The old background is destroyed and iNowBg set before setObjBg builds background 2
		// behind the full-white fade.
		Destroy(goBg);
		goBg = null;
		iNowBg = 2;
		setObjBg();
		Destroy(goParticleWhite);
		goParticleWhite = null;
		Destroy(goStillEvent);
		goStillEvent = null;
		twaTmp.PlayReverse();
		twaTmp.duration = 4.0f;
		yield return new WaitForSeconds(4.0f);
		Destroy(goWhiteFade);
		goWhiteFade = null;
		GC_GameManager.goAllNotActive.SetActive(false);
		ctrlTalk(1021);
		tmpNull();

	}

	/// <summary>
	/// Runs once per second through Invoke. Each call raises iBattleCounter, and at 3
	/// setBattleEffect shows the next hand and resets the counter to 1, so a hand appears every 2
	/// seconds. Trace: calls at 0, 1 and 2 s give counts 1, 2 and 3, so hand 1 comes at 2 s and
	/// hands 2 to 5 at 4, 6, 8 and 10 s. The call at 11 s sees iHandCounter 5, starts the loss and
	/// returns without scheduling another call.
	/// </summary>
	void startYotumegamiBattle()
	{
		iBattleCounter++;
		if (iHandCounter >= 5)
		{
			if (bFalseItemForBattle)
			{
				StartCoroutine("scLoseYotumeBattle");
			}
			else
			{
				StartCoroutine("scLoseYotumeBattle");
				CancelInvoke();
			}
			return;
		}
		if (iBattleCounter == 3)
		{
			setBattleEffect();
		}
		// CancelInvoke clears every pending Invoke on this behaviour before the next tick is
		// scheduled, so ticks never stack.
		CancelInvoke();
		Invoke("startYotumegamiBattle", 1.0f);
	}

	/// <summary>
	/// Hides the talk window and any shown card, and puts a mask over the scene. After 10 seconds
	/// the battle objects are removed and talk 976 starts.
	/// </summary>
	IEnumerator scLoseYotumeBattle()
	{
		if (GC_GameManager.goTalkCommon.activeSelf)
		{
			GC_GameManager.goTalkCommon.SetActive(false);
		}
		if (goCardItem != null)
		{
			Destroy(goCardItem);
			goCardItem = null;
		}
		setBottomObj("Common/NoUseItemMask", ref goStill);
		yield return new WaitForSeconds(10.0f);
		initYotumegamiBattle();
		ctrlTalk(976);
	}
	void initYotumegamiBattle()
	{
		// Stops the battle timer before the battle objects it would touch are destroyed.
		CancelInvoke();
		Destroy(goStillEvent);
		goStillEvent = null;
		Destroy(goYotumegamiBattle);
		goYotumegamiBattle = null;
	}

	/// <summary>
	/// Adds one hand for each call, whether it comes from the timer or from a wrong item. Calls
	/// past the fifth stop before the lookup, so no Hand6 is searched for. Resetting iBattleCounter
	/// to 1 makes the next timed hand come two ticks later.
	/// </summary>
	void setBattleEffect()
	{
		iHandCounter++;
		if (iHandCounter > 5)
		{
			return;
		}
		goYotumegamiBattle.transform.Find("Hand" + iHandCounter).gameObject.SetActive(true);
		setEffect("vqrf");
		AudioManager.instance._Play("damage");
		iBattleCounter = 1;
	}

	IEnumerator scBg02Blood()
	{
		// Three seconds after talk 924 ends, haikei1 is hidden and haikei2 is shown.
		yield return new WaitForSeconds(3f);
		goBg.transform.Find("haikei1").gameObject.SetActive(false);
		goBg.transform.Find("haikei2").gameObject.SetActive(true);
	}

	/// <summary>
	/// With input blocked, the item list changes 2 seconds in, behind the still. List.Remove does
	/// nothing for a memo that is not held, so item24 is added either way. bMemoGousei is set just
	/// before talk 867.
	/// </summary>
	IEnumerator scStartMemoGousei()
	{
		bEndFooterMenuLock = true;
		GC_GameManager.goAllNotActive.SetActive(true);
		setButtonColorGray();
		setStill("item_higanmemo5");
		yield return new WaitForSeconds(2f);
		//アイテム操作
		listStrItem.Remove("item20");
		listStrItem.Remove("item21");
		listStrItem.Remove("item22");
		listStrItem.Remove("item23");
		listStrItem.Add("item24");

		//演出用
		setMiddleObj("Still/item_higanmemo6", ref goStillEvent);
		AudioManager.instance._Play("shine");
		yield return new WaitForSeconds(2.5f);
		Destroy(goStill);
		goStill = null;
		setStill("item_higanmemo7");
		yield return new WaitForSeconds(4.0f);
		bMemoGousei = true;
		Destroy(goStillEvent);
		goStillEvent = null;

		//トーク演出
		ctrlTalk(867);
	}

	/// <summary>
	/// Runs the tweens tagged TargetTwp for 2 seconds, then starts the lottery coroutine with the
	/// argument 10.
	/// </summary>
	IEnumerator scStartOmikuji()
	{
		//ギミック開始
		setButtonColorGray();
		GC_GameManager.goAllNotActive.SetActive(true);
		MyLib.MyMethod.setTweenPTag("TargetTwp");
		yield return new WaitForSeconds(2.0f);
		MyLib.MyMethod.stopTweenPTag("TargetTwp");
		StartCoroutine("scLotteryGimmikOmikuji",10);

	}

	/// <summary>
	/// Handles a tap on a named background or zoom collider, and does nothing unless the search
	/// menu is open. Names of zoom targets open a zoom through setBgZm and adjust its children.
	/// Names equal to a zoom sprite are taps on the open zoom and usually play the button sound and
	/// a talk. Cases that depend on items read strSelectItemName.
	/// </summary>
	protected override void setBgCollider(string[] strArrArgs)
	{
		if (!bSearchMenuOpen)
		{
			return;
		}
		switch (strArrArgs[0].ToString())
		{
			case "ToriiKarasu":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(105);
					break;
				}
			case "Toriiue":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(139);
					break;
				}
			case "ZmHidariHasira":
				{
					setBgZm("bg_torii_zmhashira_hidari");
					break;
				}
			case "bg_torii_zmhashira_hidari":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(147);
					break;
				}
			case "ZmMigiHasira":
				{
					setBgZm("bg_torii_zmhashira_migi");
					// The right pillar zoom always opens with its vine child hidden.
					goZmBg.transform.Find("tuta").gameObject.SetActive(false);
					break;
				}
			case "bg_torii_zmhashira_migi":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(139);
					break;
				}
			case "ZmKanban":
				{
					setBgZm("bg_torii_zmkanban");
					// The sign zoom opens with medamaCol and yuraiCol visible and the yotumegami
					// overlay hidden, the same end state as scYogoreFuku. Turning off the zoom's
					// own BoxCollider leaves only the child colliders to respond.
					goZmBg.transform.Find("medamaCol").gameObject.SetActive(true);
					goZmBg.transform.Find("yuraiCol").gameObject.SetActive(true);
					goZmBg.transform.Find("yotumegami").gameObject.SetActive(false);
					goZmBg.transform.GetComponent<BoxCollider>().enabled = false;
					break;
				}
			case "Singaku":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(131);
					break;
				}
			case "yuraiCol":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(162);
					break;
				}
			case "annaizuCol":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(174);
					break;
				}
			case "Higanmemo2":
				{
					//アイテムゲット
					ctrlGetItem("item21");
					break;
				}
			case "KomainuHidari":
				{
					setBgZm("bg_sandou_zmun");
					goZmBg.transform.Find("Un_memoue").gameObject.SetActive(false);
					goZmBg.transform.Find("Migime").gameObject.SetActive(true);
					goZmBg.transform.Find("Hidarime").gameObject.SetActive(true);
					break;
				}
			case "KomainuMigi":
				{
					setBgZm("bg_sandou_zma");
					goZmBg.transform.Find("kuti").gameObject.SetActive(false);
					break;
				}
			case "Zma_match":
				{
					goBg.transform.Find("Match").gameObject.SetActive(false);
					break;
				}
			case "bg_sandou_zmun":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(247);
					break;
				}
			case "bg_sandou_zma":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(239);
					break;
				}
			case "Higanmemo3":
				{
					//アイテムゲット
					ctrlGetItem("item22");
					break;
				}
			case "Sahou":
				{
					setBgZm("bg_tyouzuya_zmtukaikata");
					break;
				}
			case "bg_tyouzuya_zmtukaikata":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(230);
					break;
				}
			case "Tyouzubati":
				{
					// Raises the water volume only if the loop is already playing. The zoom then
					// gets its water and komainu sprites, and the cancel button and bZmBgSelect
					// are set directly here.
					if (AudioManager.instance.isPlaySound("water"))
					{
						AudioManager.instance.chageVolume("water", 0.7f);
					}
					setBgZm("bg_tyouzuya_zmoke");
					setTyouzuZmWater();
					setTyouzuZmKomainu();
					GC_GameManager.goZmBgCancel.SetActive(true);
					GC_GameManager.bZmBgSelect = true;
					break;
				}
			case "TyouzubatiZm":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(214);
					break;
				}
			case "Jyaguti":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(222);
					break;
				}
			case "Higanmemo4":
				{
					//アイテムゲット
					ctrlGetItem("item23");
					break;
				}
			case "TourouHidari":
				{
					AudioManager.instance._Play("button");
					// Tapping either lantern re-activates it and plays the same talk 264.
					goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
					ctrlTalk(264);
					break;
				}
			case "TourouMigi":
				{
					AudioManager.instance._Play("button");
					goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
					ctrlTalk(264);
					break;
				}
			case "Roumon_kabe":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(272);
					break;
				}
			case "Roumon_MonCol":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(256);
					break;
				}
			case "SuzuMigi":
				{
					// Each bell passes its side to scStartSuzuGimik, which handles the two sides
					// differently.
					StartCoroutine("scStartSuzuGimik", "migi");
					break;
				}
			case "SuzuHidari":
				{
					StartCoroutine("scStartSuzuGimik", "hidari");
					break;
				}
			case "ZmSaisenBako":
				{
					AudioManager.instance._Play("button");
					setBgZm("bg_haidenmae_zmsaisenbako");
					break;
				}
			case "Hidenmae_saisenbakosita":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(301);
					break;
				}
			case "goen":
				{
					AudioManager.instance._Play("button");
					// Gives item12 and removes item13 from both the item list and its icon clone.
					ctrlGetItem("item12");
					listStrItem.Remove("item13");
					Destroy(GameObject.Find("item13icon(Clone)"));
					break;
				}
			case "Haidenmae_saisenbako":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(289);
					break;
				}
			case "HaidenmaeKarasu":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(289);
					break;
				}
			case "Higanmemo1":
				{
					//アイテムゲット
					ctrlGetItem("item20");
					break;
				}
			case "Massya_Torii":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(310);
					break;
				}
			case "Massya_Iwa":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(318);
					break;
				}
			case "Massya_IwaKubomi":
				{
					setBgZm("bg_massya_zmIwa");
					break;
				}
			case "Massya_kubomi":
				{
					// item30 shows the charm and plays talk 343, and the end of talk 347 hides it
					// again. item31, which is made by merging item29 into item30, shows both
					// charms, plays talk 355 and is used up. Talk 357 then shows omamori3, and
					// talk 359 starts the white fade for the rock break. Any other selection, or
					// none, plays talk 332.
					if (strSelectItemName == "item30")
					{
						AudioManager.instance._Play("button");
						goZmBg.transform.Find("omamori").gameObject.SetActive(true);
						ctrlTalk(343);
						break;
					}
					else if (strSelectItemName == "item31")
					{
						AudioManager.instance._Play("button");
						goZmBg.transform.Find("omamori").gameObject.SetActive(true);
						goZmBg.transform.Find("omamori2").gameObject.SetActive(true);
						ctrlTalk(355);
						listStrItem.Remove("item31");
						break;
					}
					else
					{
						AudioManager.instance._Play("button");
						ctrlTalk(332);
						break;
					}

				}
			case "Massya_Iwa_Broken":
				{
					// Moves the player through the broken rock to background 11.
					StartCoroutine("scMoveHigan");
					break;
				}
			case "bg_massya_zmIwa":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(351);
					break;
				}
			case "Emakakejyo_ZmEma":
				{
					AudioManager.instance._Play("button");
					string strGallery1, strGallery2;
					strGallery1 = PlayerPrefs.GetString("GalleryCard1Flg");
					strGallery2 = PlayerPrefs.GetString("GalleryCard2Flg");
					// When the gallery and ending test passes, the hint zoom opens with its sprite
					// swapped, and the break leaves the switch before talk 463.
					if (strGallery1.Substring(8, 1) == "1" && strGallery2.Substring(8, 1) == "0")
					{
						if (bEndingComp)
						{
							setBgZm("bg_emakakejyo_zmEmaHint");
							goZmBg.GetComponent<UISprite>().spriteName = "bg_ema_zmema_hint";
							break;
						}

					}
					ctrlTalk(463);
					break;
				}
			case "Emakakejyo_ZmOmikuji":
				{
					setBgZm("bg_emakakejyo_zmOmikuji_tyuusen");
					break;
				}
			case "bg_emakakejyo_zmOmikuji":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(480);
					break;
				}
			case "Karasu":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(467);
					break;
				}
			case "ZmE":
				{
					setBgZm("bg_haidennai_zme");
					break;
				}
			case "bg_haidennai_zme":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(491);
					break;
				}
			case "ZmTakatuki":
				{
					setBgZm("bg_haidennai_zmtakatuki");
					break;
				}
			case "bg_haidennai_zmtakatuki":
				{
					// The sprite changes from 1 to 2 only once; later taps no longer match the
					// first sprite and do nothing.
					if (goZmBg.GetComponent<UISprite>().spriteName == "bg_haidennai_zmtakatuki1")
					{
						AudioManager.instance._Play("button");
						goZmBg.GetComponent<UISprite>().spriteName = "bg_haidennai_zmtakatuki2";
					}
					break;
				}
			case "KatasiroName":
				{
					ctrlGetItem("item27");
					break;
				}
			// The left digits are fixed at 9, 5, 9 and cannot be tapped. The right dial and the
			// board appear only after the board is placed. Once the lock is open, the right digits
			// show 1, 3, 5, the combination setDaiyaruNum checks, and can no longer be tapped.
			case "ZmTansu":
				{
					setBgZm("bg_haidennai_zmtansu");
					goZmBg.transform.Find("numberLeft1").GetComponent<UISprite>().spriteName = "number9";
					goZmBg.transform.Find("numberLeft2").GetComponent<UISprite>().spriteName = "number5";
					goZmBg.transform.Find("numberLeft3").GetComponent<UISprite>().spriteName = "number9";
					goZmBg.transform.Find("numberLeft1").GetComponent<BoxCollider>().enabled = false;
					goZmBg.transform.Find("numberLeft2").GetComponent<BoxCollider>().enabled = false;
					goZmBg.transform.Find("numberLeft3").GetComponent<BoxCollider>().enabled = false;
					if (bTansuOnBoard && !bDaiyaruLockOpen)
					{
						goZmBg.transform.Find("numberRight1").gameObject.SetActive(true);
						goZmBg.transform.Find("numberRight2").gameObject.SetActive(true);
						goZmBg.transform.Find("numberRight3").gameObject.SetActive(true);
						goZmBg.transform.Find("Board").gameObject.SetActive(true);
					}
					else if (bTansuOnBoard && bDaiyaruLockOpen)
					{
						goZmBg.transform.Find("numberRight1").gameObject.SetActive(true);
						goZmBg.transform.Find("numberRight2").gameObject.SetActive(true);
						goZmBg.transform.Find("numberRight3").gameObject.SetActive(true);
						goZmBg.transform.Find("Board").gameObject.SetActive(true);
						goZmBg.transform.Find("numberRight1").GetComponent<UISprite>().spriteName = "number1";
						goZmBg.transform.Find("numberRight2").GetComponent<UISprite>().spriteName = "number3";
						goZmBg.transform.Find("numberRight3").GetComponent<UISprite>().spriteName = "number5";
						goZmBg.transform.Find("numberRight1").GetComponent<BoxCollider>().enabled = false;
						goZmBg.transform.Find("numberRight2").GetComponent<BoxCollider>().enabled = false;
						goZmBg.transform.Find("numberRight3").GetComponent<BoxCollider>().enabled = false;
					}
					break;
				}
			case "TansuMigi":
				{
					// The open-lock checks come first, so after opening, the selected item does
					// not matter. The flower appears only while item34 is not yet held. Placing
					// the board with item18 needs the lock still closed, and a closed lock without
					// item18 gives talk 514.
					if (bDaiyaruLockOpen && bItem34Get)
					{
						AudioManager.instance._Play("katan");
						goZmBg.transform.Find("TansuMigiNaka").gameObject.SetActive(true);
					}
					else if (bDaiyaruLockOpen && !bItem34Get)
					{
						AudioManager.instance._Play("katan");
						goZmBg.transform.Find("TansuMigiNaka").gameObject.SetActive(true);
						goZmBg.transform.Find("Higanbana").gameObject.SetActive(true);
					}
					else if (strSelectItemName == "item18")
					{
						//アイテムゲット
						bTansuOnBoard = true;
						goBg.transform.Find("TansuBoard").gameObject.SetActive(true);
						goZmBg.transform.Find("numberRight1").gameObject.SetActive(true);
						goZmBg.transform.Find("numberRight2").gameObject.SetActive(true);
						goZmBg.transform.Find("numberRight3").gameObject.SetActive(true);
						goZmBg.transform.Find("Board").gameObject.SetActive(true);
						listStrItem.Remove("item18");
						Destroy(GameObject.Find("item18icon(Clone)"));
						ctrlTalk(830);
					}
					else if (!bDaiyaruLockOpen)
					{
						AudioManager.instance._Play("button");
						ctrlTalk(514);
					}
					break;
				}
			case "TansuHidari":
				{
					AudioManager.instance._Play("katan");
					goZmBg.transform.Find("TansuHidariNaka").gameObject.SetActive(true);
					break;
				}
			case "HondenmaeBoard":
				{
					//アイテムゲット
					ctrlGetItem("item18");
					break;
				}
			case "Tobira":
				{
					AudioManager.instance._Play("button");
					// Only item25, the key from the broken statue, gives talk 905; any other
					// selection gives talk 15.
					if (strSelectItemName == "item25")
					{
						ctrlTalk(905);
					}
					else
					{
						ctrlTalk(15);
					}
					break;
				}
			case "ZmSekizouHidari":
				{
					setBgZm("bg_hondennai_zmSekizouHidari");
					break;
				}
			case "bg_hondennai_zmSekizouHidariCol":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(24);
					break;
				}
			case "Higanbana":
				{
					//アイテムゲット
					ctrlGetItem("item34");
					break;
				}
			case "ZmSekizouMigi":
				{
					setBgZm("bg_hondennai_zmSekizouMigi");
					// After the statue sequence, the zoom shows the broken statue instead of its
					// collider, and the key until item25 is taken.
					if (bScStartSekizouInKey)
					{
						goZmBg.transform.Find("bg_hondennai_zmSekizouMigiCol").gameObject.SetActive(false);
						goZmBg.transform.Find("brokenSekizou").gameObject.SetActive(true);
						if (!bItem25Get)
						{
							goZmBg.transform.Find("key").gameObject.SetActive(true);
						}
					}
					break;
				}
			case "bg_hondennai_zmSekizouMigiCol":
				{
					AudioManager.instance._Play("button");
					// item34 on the right statue starts the key sequence; anything else gives talk
					// 37.
					if (strSelectItemName == "item34")
					{
						StartCoroutine("scStartSekizouInKey");
					}
					else { ctrlTalk(37); }
					break;
				}
			case "Sekizou_key":
				{
					//アイテムゲット
					ctrlGetItem("item25");
					goBg.transform.Find("SekizouKey").gameObject.SetActive(false);
					break;
				}
			case "YotumegamiBattle":
				{
					// A tap with no item does nothing. item32 stops the timer with talk 1051, and
					// item27 stops it with talk 1011. item31 gives the second card_mayuko, with no
					// penalty, when bEndingComp is set and index 6 of the first card string is
					// "1". Any other item sets bFalseItemForBattle and adds a hand at once, which
					// also restarts the two-tick wait.
					if (strSelectItemName == "")
					{
						break;
					}
					else if (strSelectItemName == "item32")
					{
						CancelInvoke();
						ctrlTalk(1051);
					}
					else if (strSelectItemName == "item27")
					{
						bFalseItemForBattle = false;
						CancelInvoke();
						ctrlTalk(1011);
					}
					else
					{
						if (strSelectItemName == "item31")
						{
							string strGallery1;
							strGallery1 = PlayerPrefs.GetString("GalleryCard1Flg");
							if (bEndingComp && strGallery1.Substring(6, 1) == "1")
							{
								ctrlGetCard(new string[] { "card_mayuko", "2" });
								break;
							}
						}
						bFalseItemForBattle = true;
						if (strSelectItemName == "" || strSelectItemName == null)
						{
							break;
						}
						setBattleEffect();
					}
					break;
				}
			case "Higanbanahatake":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(406);
					break;
				}
			case "ZmIke":
				{
					setBgZm("bg_higannoniwa_zmike");
					string strGallery1, strGallery2;
					strGallery1 = PlayerPrefs.GetString("GalleryCard1Flg");
					strGallery2 = PlayerPrefs.GetString("GalleryCard2Flg");
					// The zoom starts the card count only when index 1 of the first card string is
					// "1" and of the second is "0", with bEndingComp set. Index 1 is the index
					// ctrlGetCard passes for card_imigo.
					if (strGallery1.Substring(1, 1) == "1" && strGallery2.Substring(1, 1) == "0")
					{
						if (bEndingComp)
						{
							startImigoCardCount();
						}
					}
					break;
				}
			case "ZmOhaka":
				{
					// Before item32 is held this tap only plays talk 434. Afterwards the grave
					// zoom opens with the mirror hidden.
					if (!bItem32Get)
					{
						AudioManager.instance._Play("button");
						ctrlTalk(434);
					}
					else if (bItem32Get)
					{
						setBgZm("bg_higannoniwa_zmhaka");
						goZmBg.transform.Find("kagami").gameObject.SetActive(false);
					}
					break;
				}
			case "bg_higannoniwa_zmike":
				{
					AudioManager.instance._Play("button");
					string strGallery1, strGallery2;
					strGallery1 = PlayerPrefs.GetString("GalleryCard1Flg");
					strGallery2 = PlayerPrefs.GetString("GalleryCard2Flg");
					// Uses the same gallery and ending test as ZmIke to pick talk 452 over talk
					// 396.
					if (strGallery1.Substring(1, 1) == "1" && strGallery2.Substring(1, 1) == "0")
					{
						if (bEndingComp)
						{
							ctrlTalk(452);
							break;
						}
					}
					ctrlTalk(396);
					break;
				}
			case "kagami":
				{
					ctrlGetItem("item32");
					// KagamiGet is saved at once, and initPrefsDefult clears it again if
					// bItem32Get is false when the stage ends.
					PlayerPrefs.SetString("KagamiGet", "1");
					break;
				}
			case "isi":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(425);
					break;
				}
			case "Gake":
				{
					AudioManager.instance._Play("button");
					ctrlTalk(417);
					break;
				}
		}
	}

	/// <summary>
	/// Counts seconds spent in the pond zoom. The first call from ZmIke gives 1, so 15 is reached
	/// 14 seconds later and CardYuma2 appears. resetBgZmOpt cancels the count and sets it back to 0
	/// when the zoom resets, so the player must stay in the zoom the whole time.
	/// </summary>
	void startImigoCardCount()
	{
		iImigoCardCount++;
		if (iImigoCardCount == 15)
		{
			goZmBg.transform.Find("CardYuma2").gameObject.SetActive(true);
			CancelInvoke();
		}
		Invoke("startImigoCardCount", 1.0f);
	}

	/// <summary>
	/// On the first use it grays the buttons and plays talk 376 after the move; later uses only
	/// fade and move. The standing character is removed before the fade, and the search menu is
	/// closed while the screen is covered, before setObjBg builds background 11.
	/// </summary>
	IEnumerator scMoveHigan()
	{
		listGoMovePossiblePlace.AddRange(new GameObject[]{
			GC_GameManager.goHigannoniwa
		});
		if (!bScMoveHigan)
		{
			setButtonColorGray();
		}
		AudioManager.instance._Play("walk");
		iNowBg = 11;
		if (bCharaStandBg)
		{
			resetStandChara();
			bCharaStandBg = false;
		}
		setBottomObj("Common/FadeInOut3", ref goFadeInOut);
		yield return new WaitForSeconds(3.0f);
		if (bSearchMenuOpen)
		{
			closeFooterMenu(new string[] { "Search", "" });
		}
		setObjBg();
		GC_GameManager.goFooter.SetActive(true);
		yield return new WaitForSeconds(3.0f);
		if (!bScMoveHigan)
		{
			ctrlTalk(376);
		}
		bScMoveHigan = true;
	}

	/// <summary>
	/// Blocks input, stops all sound and sets bScStartSekizouInKey at once, so a rebuild of
	/// background 1 shows the broken statue. It shows the flower and glow, uses up item34 and
	/// clears the selection. Two seconds later the statue breaks and the key appears in both the
	/// zoom and background 1. One second after that the previous BGM resumes and input is released.
	/// </summary>
	IEnumerator scStartSekizouInKey()
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		AudioManager.instance._ALLSoundStop();
		AudioManager.instance._Play("shine");
		bScStartSekizouInKey = true;
		goZmBg.transform.Find("higanbana").gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		goZmBg.transform.Find("bg_hondennai_zmSekizouMigiCol").gameObject.GetComponent<TweenAlpha>().enabled = true;
		goZmBg.transform.Find("SekizouHikaru").gameObject.SetActive(true);

		//アイテム消去
		listStrItem.Remove("item34");
		Destroy(GameObject.Find("item34icon(Clone)"));
		setItemBox();
		strSelectItemName = "";
		GC_GameManager.bItemSelect = false;
		yield return new WaitForSeconds(2f);
		AudioManager.instance._Play("break");
		setEffect("f");
		goZmBg.transform.Find("key").gameObject.SetActive(true);
		goZmBg.transform.Find("higanbana").gameObject.SetActive(false);
		goZmBg.transform.Find("brokenSekizou").gameObject.SetActive(true);
		goBg.transform.Find("ZmSekizouMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_hondenmae_sekizou3";
		goBg.transform.Find("SekizouKey").gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		AudioManager.instance._Play(strBeforBGMName);
		GC_GameManager.goAllNotActive.SetActive(false);
	}

	/// <summary>
	/// Uses up item16 and fades out the yotumegami overlay on the sign zoom. After 2 seconds it
	/// shows medamaCol and yuraiCol, removes Torii_Yogore from the background and starts talk 658.
	/// </summary>
	IEnumerator scYogoreFuku()
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		goZmBg.transform.Find("yotumegami").gameObject.GetComponent<TweenAlpha>().enabled = true;

		//アイテム消去
		listStrItem.Remove("item16");
		Destroy(GameObject.Find("item16icon(Clone)"));

		yield return new WaitForSeconds(2f);
		goZmBg.transform.Find("medamaCol").gameObject.SetActive(true);
		goZmBg.transform.Find("yuraiCol").gameObject.SetActive(true);
		goZmBg.transform.Find("yotumegami").gameObject.SetActive(false);
		goBg.transform.Find("Torii_Yogore").gameObject.SetActive(false);
		GC_GameManager.goAllNotActive.SetActive(false);
		ctrlTalk(658);
	}

	/// <summary>
	/// A tap on the right bell while its tween is still enabled ends at once, so it cannot restart
	/// mid-swing; that early exit also skips the cleanup at the end. Otherwise the tween replays
	/// from the start and is disabled after 2 seconds. The left bell always restarts its tween.
	/// </summary>
	IEnumerator scStartSuzuGimik(string strSuzuName)
	{
		AudioManager.instance._Play("hontubo");
		twpTmp = goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
		twpTmp2 = goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();

		if (strSuzuName == "migi")
		{
			if (twpTmp.enabled)
			{
				yield break;
			}
			twpTmp.ResetToBeginning();
			twpTmp.enabled = true;
			yield return new WaitForSeconds(2f);
			twpTmp = goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
			twpTmp.enabled = false;


		}
		else if (strSuzuName == "hidari")
		{
			twpTmp2.ResetToBeginning();
			twpTmp2.enabled = false;
			twpTmp2.enabled = true;
			yield return new WaitForSeconds(2f);
			twpTmp2 = goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();
			twpTmp2.enabled = false;
		}

		tmpNull();
		GC_GameManager.goAllNotActive.SetActive(false);
	}

	/// <summary>
	/// Sets the zoomed komainu to fixed sprites and turns off their colliders, so taps in the basin
	/// zoom reach only the water and spout.
	/// </summary>
	void setTyouzuZmKomainu()
	{
		goZmBg.transform.Find("KomainuZmMigi").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_a2";
		goZmBg.transform.Find("KomainuZmHidari").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_un4";
		goZmBg.transform.Find("KomainuZmMigi").GetComponent<BoxCollider>().enabled = false;
		goZmBg.transform.Find("KomainuZmHidari").GetComponent<BoxCollider>().enabled = false;
	}

	void setTyouzuZmWater()
	{
		AudioManager.instance._Play("water");
		goZmBg.transform.Find("ZmWater").gameObject.SetActive(true);
		goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
	}

	/// <summary>
	/// Picks the talk played when a wrong item is given to a character; characters not listed here
	/// get no talk.
	/// </summary>
	void setItemWrongTalk(string strCharaNum)
	{
		switch (strCharaNum)
		{

			case "03":
				{
					ctrlTalk(1087);
					break;
				}
			case "40":
				{
					ctrlTalk(1067);
					break;
				}
			case "04":
				{
					ctrlTalk(1162);
					break;
				}
			case "05":
				{
					ctrlTalk(1175);
					break;
				}
		}
	}

	bool setItemToChara(string strCharaNum)
	{
		// Returns false for every character, so setCharaTap always goes on to the wrong-item talk.
		return false;
	}

	/// <summary>
	/// With the file menu open and no item selected, the tap is ignored. With an item selected, a
	/// wrong-item talk plays and is remembered through bItemWrongTalking and strTalkingChara. After
	/// such a talk, the next tap re-stands the character and clears both talking flags. Otherwise
	/// the talk menu opens.
	/// </summary>
	protected override void setCharaTap(string[] strCharaNum)
	{
		if (bFileMenuOpen)
		{
			if (strSelectItemName == "" || strSelectItemName == null)
			{
				return;
			}
		}
		if (bFileMenuOpen && strSelectItemName != "")
		{
			AudioManager.instance._Play("button");
			if (setItemToChara(strCharaNum[0]))
			{
				return;
			}

			setItemWrongTalk(strCharaNum[0]);
			bItemWrongTalking = true;
			strTalkingChara = strCharaNum[0].ToString();
		}
		else if (bCharaStandBg && bItemWrongTalking)
		{
			setCharaAllProcess(strCharaNum[0]);
			bItemWrongTalking = false;
			bDestroyZmItemTalking = false;

		}
		else
		{
			makeTalkMenu(strCharaNum[0]);
		}
	}

	/// <summary>
	/// Does nothing while the footer is locked. The mask sits at depth 83, and the footer stays
	/// hidden until setTalkMenuSelect brings it back. makeQuestion must run before setChkOn,
	/// because it fills goTmp to goTmp4, which setChkOn then marks.
	/// </summary>
	void makeTalkMenu(string strCharaNum)
	{
		if (bEndFooterMenuLock)
		{
			return;
		}
		AudioManager.instance._Play("button");
		setBottomObj("Common/TalkMenu", ref goTalkMenu);
		GC_GameManager.goMask.SetActive(true);
		GC_GameManager.goMask.GetComponent<UISprite>().depth = 83;

		if (bCharaStandBg && bTalkingChara)
		{
			//今立ってるキャラクターのボタンが押された時
			//リセット
			resetStandChara();
			setStandChara(strCharaNum);

		}
		bTalkingChara = true;
		//トークメニューの処理
		GC_GameManager.goFooter.SetActive(false);
		switch (strCharaNum)
		{
			case "04":
				{
					makeQuestion("04");
					setChkOn("04");
					break;
				}
			case "05":
				{
					makeQuestion("05");
					setChkOn("05");
					break;
				}
			case "40":
				{
					makeQuestion("40");
					setChkOn("40");
					break;
				}
			case "03":
				{
					makeQuestion("03");
					setChkOn("03");
					break;
				}
		}
		strTalkingChara = strCharaNum.ToString();
	}

	/// <summary>
	/// Fills the Talk rows with a label and a button that sends the row number and the character to
	/// setTalkMenuSelect. The optional rows open through flags: row 2 of "40" through
	/// bSiroOmamoriTalk, row 4 of "03" through bHondennituiteTalk, row 3 of "04" through
	/// bED3567Comp, and row 4 of "05" through bKuroHatenaTalk.
	/// </summary>
	void makeQuestion(string strCharaName)
	{
		switch (strCharaName)
		{
			case "40":
				{
					chkComment("40");
					goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
					goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
					goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Shigan-gaeri";
					MyLib.MyMethod.setBm(ref goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "1", strCharaName });
					if (bSiroOmamoriTalk)
					{
						goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;
						goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
						goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Bell";
						MyLib.MyMethod.setBm(ref goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "2", strCharaName });

					}
					else
					{
						goTalkMenu.transform.Find("Talk2").gameObject.SetActive(false);
					}
					break;
				}
			case "03":
				{
					chkComment("03");
					goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
					goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;
					goTmp3 = goTalkMenu.transform.Find("Talk3").gameObject;
					goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
					goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
					goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
					goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "The key to the main shrine";
					goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Yotsume God";
					goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the main shrine";
					MyLib.MyMethod.setBm(ref goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "1", strCharaName });
					MyLib.MyMethod.setBm(ref goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "2", strCharaName });
					MyLib.MyMethod.setBm(ref goTmp3, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "3", strCharaName });
					if (bHondennituiteTalk)
					{
						goTmp4 = goTalkMenu.transform.Find("Talk4").gameObject;
						goTalkMenu.transform.Find("Talk4").gameObject.SetActive(true);
						goTmp4.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Izanami";
						MyLib.MyMethod.setBm(ref goTmp4, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "4", strCharaName });

					}
					break;
				}
			case "04":
				{
					chkComment("04");
					goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
					goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;
					goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
					goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
					goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Mother";
					goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Shiro";
					MyLib.MyMethod.setBm(ref goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "1", strCharaName });
					MyLib.MyMethod.setBm(ref goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "2", strCharaName });

					if (bED3567Comp)
					{
						goTmp3 = goTalkMenu.transform.Find("Talk3").gameObject;
						goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
						goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "???";
						MyLib.MyMethod.setBm(ref goTmp3, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "3", strCharaName });
					}
					break;
				}
			case "05":
				{
					chkComment("05");
					goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
					goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;
					goTmp3 = goTalkMenu.transform.Find("Talk3").gameObject;
					goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
					goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
					goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
					goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Mother";
					goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Kuro";
					goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Inside the door";
					MyLib.MyMethod.setBm(ref goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "1", strCharaName });
					MyLib.MyMethod.setBm(ref goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "2", strCharaName });
					MyLib.MyMethod.setBm(ref goTmp3, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "3", strCharaName });
					if (bKuroHatenaTalk)
					{
						goTmp4 = goTalkMenu.transform.Find("Talk4").gameObject;
						goTalkMenu.transform.Find("Talk4").gameObject.SetActive(true);
						goTmp4.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "The charm";
						MyLib.MyMethod.setBm(ref goTmp4, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "4", strCharaName });
					}
					break;
				}
		}
	}

	/// <summary>
	/// Character k of the status string marks row k+1 as heard. For example, strSiroTalkStatus
	/// "1010" checks Talk1 and Talk3. The string must be at least as long as the highest index a
	/// case reads.
	/// </summary>
	void setChkOn(string strCharaName)
	{
		switch (strCharaName)
		{
			case "40":
				{
					if (strImigoTalkStatus.Substring(0, 1) == "1")
					{
						goTmp.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strImigoTalkStatus.Substring(1, 1) == "1")
					{
						goTmp2.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strImigoTalkStatus.Substring(2, 1) == "1")
					{
						goTmp3.transform.Find("chk").gameObject.SetActive(true);
					}
					break;
				}
			case "03":
				{
					if (strTagataTalkStatus.Substring(0, 1) == "1")
					{
						goTmp.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strTagataTalkStatus.Substring(1, 1) == "1")
					{
						goTmp2.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strTagataTalkStatus.Substring(2, 1) == "1")
					{
						goTmp3.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strTagataTalkStatus.Substring(3, 1) == "1")
					{
						goTmp4.transform.Find("chk").gameObject.SetActive(true);
					}
					break;
				}
			case "05":
				{
					if (strSiroTalkStatus.Substring(0, 1) == "1")
					{
						goTmp.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strSiroTalkStatus.Substring(1, 1) == "1")
					{
						goTmp2.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strSiroTalkStatus.Substring(2, 1) == "1")
					{
						goTmp3.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strSiroTalkStatus.Substring(3, 1) == "1")
					{
						goTmp4.transform.Find("chk").gameObject.SetActive(true);
					}
					break;
				}
			case "04":
				{
					if (strKuroTalkStatus.Substring(0, 1) == "1")
					{
						goTmp.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strKuroTalkStatus.Substring(1, 1) == "1")
					{
						goTmp2.transform.Find("chk").gameObject.SetActive(true);
					}
					if (strKuroTalkStatus.Substring(2, 1) == "1")
					{
						goTmp3.transform.Find("chk").gameObject.SetActive(true);
					}
					break;
				}

		}

	}

	/// <summary>
	/// Plays the talk for an item that is examined in the zoom view; the four memos go through
	/// setHiganmemoTalk instead. Afterwards, the Reset button of the menu the talk came from is
	/// bound to closeFooterMenu with "SoundOn".
	/// </summary>
	protected override void destroyZmItemTalkOpt(string[] strArrArgs)
	{
		switch (strArrArgs[0].ToString())
		{
			case "item18":
				{
					ctrlTalk(1113);
					break;
				}
			case "item20":
				{
					setHiganmemoTalk();
					break;
				}
			case "item21":
				{
					setHiganmemoTalk();
					break;
				}
			case "item22":
				{
					setHiganmemoTalk();
					break;
				}
			case "item23":
				{
					setHiganmemoTalk();
					break;
				}
			case "item34":
				{
					ctrlTalk(846);
					break;
				}
			case "item25":
				{
					ctrlTalk(895);
					break;
				}
			case "item27":
				{
					ctrlTalk(822);
					break;
				}
			case "item29":
				{
					ctrlTalk(194);
					break;
				}
			case "item31":
				{
					ctrlTalk(202);
					break;
				}
			case "item32":
				{
					ctrlTalk(437);
					break;
				}
		}

		if (bSearchModeTalking)
		{
			goTmp2 = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
			MyLib.MyMethod.setBm(ref goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "Search", "SoundOn" });
		}
		else if (bFileModeTalking)
		{
			goTmp2 = GC_GameManager.goFileMenu.transform.Find("Reset").gameObject;
			MyLib.MyMethod.setBm(ref goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "File", "SoundOn" });
		}


	}

	/// <summary>
	/// The count alone picks the talk. For example, reading item22 first plays 1123, and the next
	/// memo read plays 1136, whichever it is. From the fifth call on, no talk plays.
	/// </summary>
	void setHiganmemoTalk()
	{
		iHiganmemoTalkCounter++;
		if (iHiganmemoTalkCounter > 4)
		{
			return;
		}
		switch (iHiganmemoTalkCounter)
		{
			case 1:
				{
					ctrlTalk(1123);
					break;
				}
			case 2:
				{
					ctrlTalk(1136);
					break;
				}
			case 3:
				{
					ctrlTalk(1143);
					break;
				}
			case 4:
				{
					ctrlTalk(1155);
					break;
				}
		}
	}

	/// <summary>
	/// strArrArgs[0] is the row and strArrArgs[1] the character. The menu is destroyed, the footer
	/// comes back, the topic's talk plays, and setStatusChage is given the row number. Three topics
	/// open later ones in a chain: "04" row 3 sets bKuroHatenaTalk, which opens row 4 of "05", and
	/// that row sets bSiroOmamoriTalk, which opens row 2 of "40".
	/// </summary>
	protected override void setTalkMenuSelect(string[] strArrArgs)
	{
		Destroy(goTalkMenu);
		goTalkMenu = null;
		GC_GameManager.goFooter.SetActive(true);
		AudioManager.instance._Play("button");
		switch (strArrArgs[0].ToString())
		{
			case "1":
				{
					if (strArrArgs[1].ToString() == "40")
					{
						ctrlTalk(530);
						strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 1);
					}
					else if (strArrArgs[1].ToString() == "03")
					{
						ctrlTalk(568);
						strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 1);
					}
					else if (strArrArgs[1].ToString() == "04")
					{
						ctrlTalk(771);
						strKuroTalkStatus = setStatusChage(strKuroTalkStatus, 1);
					}
					else if (strArrArgs[1].ToString() == "05")
					{
						ctrlTalk(705);
						strSiroTalkStatus = setStatusChage(strSiroTalkStatus, 1);
					}
					break;
				}
			case "2":
				{
					if (strArrArgs[1].ToString() == "40")
					{
						ctrlTalk(183);
						strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 2);
					}
					else if (strArrArgs[1].ToString() == "03")
					{
						ctrlTalk(585);
						strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 2);
					}
					else if (strArrArgs[1].ToString() == "04")
					{
						ctrlTalk(791);
						strKuroTalkStatus = setStatusChage(strKuroTalkStatus, 2);
					}
					else if (strArrArgs[1].ToString() == "05")
					{
						ctrlTalk(727);
						strSiroTalkStatus = setStatusChage(strSiroTalkStatus, 2);
					}
					break;
				}
			case "3":
				{
					if (strArrArgs[1].ToString() == "40")
					{
						ctrlTalk(392);
						strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 3);
					}
					else if (strArrArgs[1].ToString() == "03")
					{
						ctrlTalk(602);
						strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 3);
						// Opens the fourth topic of "03" in makeQuestion.
						bHondennituiteTalk = true;
					}
					else if (strArrArgs[1].ToString() == "05")
					{
						ctrlTalk(749);
						strSiroTalkStatus = setStatusChage(strSiroTalkStatus, 3);
					}
					else if (strArrArgs[1].ToString() == "04")
					{
						ctrlTalk(51);
						strKuroTalkStatus = setStatusChage(strKuroTalkStatus, 3);
						bKuroHatenaTalk = true;
					}
					break;
				}
			case "4":
				{
					if (strArrArgs[1].ToString() == "03")
					{
						ctrlTalk(637);
						strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 4);
					}
					else if (strArrArgs[1].ToString() == "05")
					{
						ctrlTalk(77);
						strSiroTalkStatus = setStatusChage(strSiroTalkStatus, 4);
						bSiroOmamoriTalk = true;
					}
					break;
				}
		}
	}

	/// <summary>
	/// Sets the right-dial counters back to 0 and passes 0.2 to setWaterVolume. While the card
	/// count is pending, it cancels all Invoke calls and sets the count back to 0.
	/// </summary>
	protected override void resetBgZmOpt()
	{
		iDaiyaruCounterOne = 0;
		iDaiyaruCounterTwo = 0;
		iDaiyaruCounterThree = 0;
		setWaterVolume(0.2f);
		if (IsInvoking("startImigoCardCount"))
		{
			CancelInvoke();
			iImigoCardCount = 0;
		}
	}

	/// <summary>
	/// Flashes the chosen answer for 1 second with input blocked, then removes the question menu
	/// and hides the talk window. Only when the full label reads "I…" does answer 3 lead to ending
	/// 4 and answer 4 to talk 949; other answers do nothing more.
	/// </summary>
	IEnumerator setQuestionAns(string[] strArrArgs)
	{
		AudioManager.instance._Play("button");
		goQuestionMenu.transform.Find("Ans" + strArrArgs[0].ToString()).gameObject.GetComponent<TweenColor>().enabled = true;

		GC_GameManager.goAllNotActive.SetActive(true);
		yield return new WaitForSeconds(1f);
		GC_GameManager.goAllNotActive.SetActive(false);
		Destroy(goQuestionMenu);
		goQuestionMenu = null;
		GC_GameManager.C_TalkObj.goParrent.SetActive(false);

		if (GC_GameManager.uilFullLabel.text == "I…")
		{
			if (strArrArgs[0].ToString() == "3")
			{
				initPrefsDefult();
				StartCoroutine(scGoToEnding(4));
			}
			else if (strArrArgs[0].ToString() == "4")
			{
				ctrlTalk(949);
			}
		}
	}

	/// <summary>
	/// Each press turns one wheel through 0 to 9, so a press on 9 gives 0, and marks that wheel as
	/// touched. The lock opens once all three have been touched and the wheels read 1, 3, 5 in the
	/// order One, Two, Three. Starting from 0, one press on "1", three on "2" and five on "3" open
	/// it on the last press.
	/// </summary>
	public void setDaiyaruNum(string[] strArrArgs)
	{
		AudioManager.instance._Play("safebutton");
		switch (strArrArgs[0].ToString())
		{
			case "3":
				{
					iDaiyaruCounterThree++;
					if (iDaiyaruCounterThree == 10)
					{
						iDaiyaruCounterThree = 0;
					}
					goZmBg.transform.Find("numberRight3").GetComponent<UISprite>().spriteName = "number" + iDaiyaruCounterThree;
					bDaiyaruThree = true;
					break;
				}
			case "2":
				{
					iDaiyaruCounterTwo++;
					if (iDaiyaruCounterTwo == 10)
					{
						iDaiyaruCounterTwo = 0;
					}
					goZmBg.transform.Find("numberRight2").GetComponent<UISprite>().spriteName = "number" + iDaiyaruCounterTwo;
					bDaiyaruTwo = true;
					break;
				}
			case "1":
				{
					iDaiyaruCounterOne++;
					if (iDaiyaruCounterOne == 10)
					{
						iDaiyaruCounterOne = 0;
					}
					goZmBg.transform.Find("numberRight1").GetComponent<UISprite>().spriteName = "number" + iDaiyaruCounterOne;
					bDaiyaruOne = true;
					break;
				}
		}

		if (bDaiyaruThree && bDaiyaruTwo && bDaiyaruOne)
		{
			if (iDaiyaruCounterOne == 1 && iDaiyaruCounterTwo == 3 && iDaiyaruCounterThree == 5)
			{
				StartCoroutine("scDaiyaruLockOpen");
			}
		}


	}
	/// <summary>
	/// After the unlock sound and a 0.5-second pause, it opens the drawer, shows the flower and
	/// sets bDaiyaruLockOpen, which ZmTansu and TansuMigi check from then on.
	/// </summary>
	IEnumerator scDaiyaruLockOpen()
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		AudioManager.instance._Play("keyopen");
		yield return new WaitForSeconds(0.5f);
		goZmBg.transform.Find("TansuMigiNaka").gameObject.SetActive(true);
		goZmBg.transform.Find("Higanbana").gameObject.SetActive(true);
		bDaiyaruLockOpen = true;
		GC_GameManager.goAllNotActive.SetActive(false);
	}

	/// <summary>
	/// Plays the unlock sound and starts talk 631 after 0.5 seconds, leaving goAllNotActive for
	/// later steps to clear.
	/// </summary>
	IEnumerator scSuzuGimikKiajyo()
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		AudioManager.instance._Play("keyopen");
		yield return new WaitForSeconds(0.5f);
		ctrlTalk(631);

	}

	/// <summary>
	/// The background setters stand characters through this method, so the comment marker always
	/// matches the current talk status.
	/// </summary>
	protected override void setCharaAllProcess(string strCharaNum)
	{
		resetStandChara();
		setStandChara(strCharaNum);
		chkComment(strCharaNum);
	}

	/// <summary>
	/// Called when a talk moves on to the number in strArrTalkNo[0], for changes that must happen
	/// in the middle of a talk.
	/// </summary>
	protected override void setNextTalkOpt(string[] strArrTalkNo)
	{
		switch (strArrTalkNo[0].ToString())
		{
			case "359":
				{
					// The white fade made here is the one scIwaBroken fades out and destroys after
					// talk 365.
					setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
					break;
				}
			case "918":
				{
					// Talk 918 starts haikei1's color tween, and talk 923 sets its color to black.
					goBg.transform.Find("haikei1").gameObject.GetComponent<TweenColor>().enabled = true;
					break;
				}
			case "923":
				{
					goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 255);
					break;
				}
			case "932":
				{
					break;
				}
			case "1058":
				{
					setBottomObj("Common/FadeOutDepthLow");
					break;
				}
			case "935":
				{
					setMiddleObj("Still/YotumeHand", ref goStillEvent);
					break;
				}
			case "936":
				{
					Destroy(goStillEvent);
					goStillEvent = null;
					break;
				}
			case "937":
				{
					// Talk 937 shows the black screen at depth 79, under the talk window, and talk
					// 939 hides it and puts its depth back to 5000.
					GC_GameManager.goBlackScreen.SetActive(true);
					GC_GameManager.goBlackScreen.GetComponent<UISprite>().depth = 79;
					break;
				}
			case "939":
				{
					GC_GameManager.goBlackScreen.SetActive(false);
					GC_GameManager.goBlackScreen.GetComponent<UISprite>().depth = 5000;
					break;
				}
			case "1016":
				{
					Destroy(goWhiteFade);
					goWhiteFade = null;
					break;
				}
            #region おまもり1
            case "357":
				{
					// Shows a third charm in the Massya zoom after both charms were placed with
					// item31.
					goZmBg.transform.Find("omamori3").gameObject.SetActive(true);
					break;
				}
			#endregion
			#region めもごうせいの目のかがやき
			case "959":
				{
					setMiddleObj("Still/YotumeHandOne");
					break;
				}
            #endregion
            #region ゆつめ戦闘勝利時
            case "1052":
				{
					// Clears the battle objects after item32 or item27 stopped the timer in
					// setBgCollider; the 1012 case does the same.
					Destroy(goStillEvent);
					goStillEvent = null;
					Destroy(goYotumegamiBattle);
					goYotumegamiBattle = null;
					break;
				}
			case "1012":
				{
					Destroy(goStillEvent);
					goStillEvent = null;
					Destroy(goYotumegamiBattle);
					goYotumegamiBattle = null;
					break;
				}


            #endregion
        }
	}

	protected override void setItemGousei(string[] strArrArgs)
	{
		// Only item29 applied onto item30 merges. Both items leave the list along with their icons
		// and the zoom item, item31 is given, and the item icons are rebuilt.
		if (strSelectItemName == "")
		{
			return;
		}
		switch (strArrArgs[0].ToString())
		{

			case "item30":
				{
					if (strSelectItemName == "item29")
					{
						AudioManager.instance._Play("get");
						Destroy(GameObject.Find("item30icon(Clone)"));
						Destroy(GameObject.Find("item29icon(Clone)"));
						Destroy(GameObject.Find("ZmItem_item30(Clone)"));
						listStrItem.Remove("item29");
						listStrItem.Remove("item30");
						GC_GameManager.bZmItemSelect = false;
						GC_GameManager.bItemSelect = false;
						ctrlGetItem("item31");
						MyLib.MyMethod.setDestroyTag("ItemIcon");
						setItemBox();
					}
					break;
				}
		}
	}


	/// <summary>
	/// Logs an analytics event keyed by card name with its level. Each card is shown at most once
	/// per stage through its bCard2Item flag. Level "2" sets that flag, swaps the frame sprite,
	/// updates GalleryCard2Flg, plays the card's talk and hides the pickup. The index argument 1
	/// for card_imigo and 8 for card_syuji matches what ZmIke and the background 1 check read from
	/// GalleryCard2Flg.
	/// </summary>
	protected override void ctrlGetCard(string[] strTargetCardItem)
	{
		AudioManager.instance._Play("start");
		string strEventName = "Gallery_GetCard_Relese";
		Dictionary<string, object> dicData = new Dictionary<string, object>();
		//カードの種類 idをいれる
		dicData.Add(strTargetCardItem[0], strTargetCardItem[1]);
		//データ送信
		Analytics.CustomEvent(strEventName, dicData);
		switch (strTargetCardItem[0])
		{
			case "card_imigo":
				{
					if (bCard2Item2)
					{
						break;
					}
					setMiddleObj("Card/card_imigo", ref goCardItem);
					PlayerPrefs.SetString("GalleryNew", "1");
					if (strTargetCardItem[1] == "2")
					{
						bCard2Item2 = true;
						goCardItem.transform.Find("number").gameObject.GetComponent<UISprite>().spriteName = "gyallery_icon_flame_2";
						upDateStringPrefs("GalleryCard2Flg", 1, 9);
						ctrlTalk(1184);
						goZmBg.transform.Find("CardYuma2").gameObject.SetActive(false);
					}
					break;
				}
			case "card_mayuko":
				{
					if (bCard2Item7)
					{
						break;
					}
					setMiddleObj("Card/card_mayuko", ref goCardItem);
					PlayerPrefs.SetString("GalleryNew", "1");
					if (strTargetCardItem[1] == "2")
					{
						bCard2Item7 = true;
						goCardItem.transform.Find("number").gameObject.GetComponent<UISprite>().spriteName = "gyallery_icon_flame_2";
						upDateStringPrefs("GalleryCard2Flg", 6, 9);
						ctrlTalk(1187);
					}
					break;
				}
			case "card_syuji":
				{
					if (bCard2Item9)
					{
						break;
					}
					PlayerPrefs.SetString("GalleryNew", "1");
					setMiddleObj("Card/card_syuji", ref goCardItem);
					if (strTargetCardItem[1] == "2")
					{
						bCard2Item9 = true;
						goCardItem.transform.Find("number").gameObject.GetComponent<UISprite>().spriteName = "gyallery_icon_flame_2";
						upDateStringPrefs("GalleryCard2Flg", 8, 9);
						ctrlTalk(1191);
						goBg.transform.Find("CardSyuji2").gameObject.SetActive(false);
					}
					break;
				}
		}
		// Also turns off the overlay, if it is active, once a card is shown.
		if (GC_GameManager.goOverRay.activeSelf)
		{
			GC_GameManager.goOverRay.SetActive(false);
		}
	}

	protected override void chkEvent()
	{
		// Removes the card that ctrlGetCard or the battle left on screen.
		if (goCardItem != null)
		{
			Destroy(goCardItem);
			goCardItem = null;
		}
	}
}
