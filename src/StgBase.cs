using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using MyLib;

/// <summary>
/// Base of every script the Game scene runs (chapters Stg1-14, endings ED1-12, short stories
/// Profile1-9). It sits on GameManager's object and owns the engine messages: Awake calls AwakeStg,
/// Start calls StartStg. It runs the talk window from the script's talk table, the black-screen
/// cards, backgrounds, stills, BGM, the standing character, popups and the moves out of the scene.
/// For the chapters it also runs the footer menus (search, items, moving), the zoom views, the
/// items, the characters' talk menus, cards and the result. A subclass hooks in through the
/// protected virtual members.
/// </summary>
public abstract class StgBase : MonoBehaviour
{
	protected GameManager GC_GameManager;

	// Scene objects
	protected int iNowBg;
	protected GameObject goBg;
	protected GameObject goStill;
	protected GameObject goEffect;
	protected GameObject goStillEvent;
	protected GameObject goFadeInOut;
	protected GameObject goOpeningText;
	protected GameObject goArchiveItem;
	protected GameObject goQuestionMenu;
	protected TweenAlpha twaTmp;

	// Sound
	protected string strBeforBGMName;

	// State
	protected bool bTalkingFlg;
	protected bool bEndFooterMenuLock;
	protected bool bEndingComp;
	protected bool bCharaStandBg;
	protected string strStandChara;
	protected bool bArchiveItem1, bArchiveItem2, bArchiveItem3, bArchiveItem5, bArchiveItem6, bArchiveItem7;
	// Stg12's archive 5 (set with bArchiveItem5); chkEvent records it.
	protected bool bArchiveSyuki1005;
	// Place NN has been shown before (set once setObjBg has built and dressed it).
	protected bool bFirstShowPlaceBg01, bFirstShowPlaceBg02, bFirstShowPlaceBg03, bFirstShowPlaceBg04, bFirstShowPlaceBg05, bFirstShowPlaceBg06,
		bFirstShowPlaceBg07, bFirstShowPlaceBg08, bFirstShowPlaceBg09, bFirstShowPlaceBg10, bFirstShowPlaceBg11;

	/// <summary>
	/// The talk table, a row per line: No, Name, Chara, Bg, Still, End, Fade, Next, Move, Text, Ans
	/// (see the README). A block runs from its first row down the file to a row whose End is "E"
	/// (ends on the next tap) or "Q" (asks a question).
	/// </summary>
	private string[,] strArrTalkData;
	private const int TALK_NO = 0, TALK_NAME = 1, TALK_CHARA = 2, TALK_BG = 3, TALK_STILL = 4, TALK_END = 5,
		TALK_FADE = 6, TALK_NEXT = 7, TALK_MOVE = 8, TALK_TEXT = 9, TALK_ANS = 10;
	// The row on screen; -1 when no talk runs.
	private int iTalkRow = -1;

	private GameObject goPopUp;
	private bool bAppQuit;

	// ---- The chapters' part ----
	protected ItemManager GC_ItemManager;

	// Investigation: the zoom view on screen, the footer menus open, the places the Move menu offers
	protected GameObject goZmBg;
	protected bool bSearchMenuOpen, bFileMenuOpen;
	// Which footer menu was open when the talk on screen started
	protected bool bSearchModeTalking, bFileModeTalking;
	// A chapter of one place: the Move menu stays shut.
	protected bool bMoveInPossible;
	protected List<GameObject> listGoMovePossiblePlace = new List<GameObject>();

	// Items: those held ("item1"…), the one selected ("" for none), and those got in this run
	protected List<string> listStrItem = new List<string>();
	protected string strSelectItemName = "";
	protected bool bItem1Get, bItem2Get, bItem3Get, bItem4Get, bItem5Get, bItem6Get, bItem7Get, bItem8Get, bItem9Get, bItem10Get,
		bItem11Get, bItem12Get, bItem13Get, bItem14Get, bItem16Get, bItem17Get, bItem18Get, bItem19Get, bItem20Get,
		bItem21Get, bItem22Get, bItem23Get, bItem25Get, bItem27Get, bItem28Get, bItem29Get,
		bItem31Get, bItem32Get, bItem33Get, bItem34Get;

	// Characters: the talk menu, who was talked to, and per character a "0"/"1" for each topic heard
	protected GameObject goTalkMenu;
	protected bool bTalkingChara;
	protected string strTalkingChara;
	protected bool bItemWrongTalking;
	protected bool bDestroyZmItemTalking;
	protected string strImigoTalkStatus = "0000", strTagataTalkStatus = "0000", strKuroSiroTalkStatus = "0000";

	// Cards got in this run, first and second copy (N = gallery index + 1)
	protected GameObject goCardItem;
	protected bool bCardItem1, bCardItem2, bCardItem3, bCardItem4, bCardItem5, bCardItem6, bCardItem7, bCardItem8, bCardItem9;
	protected bool bCard2Item1, bCard2Item2, bCard2Item3, bCard2Item4, bCard2Item5, bCard2Item6, bCard2Item7, bCard2Item8, bCard2Item9;

	// The drawer's dial lock (Stg8, Stg10): each chapter's setDaiyaruNum turns wheel 1-3 (the
	// counters, 0-9), notes that the wheel was touched (bDaiyaru*) and opens the lock
	// (bDaiyaruLockOpen) on its number; its resetBgZmOpt sets the counters back to 0 when the zoom closes.
	protected int iDaiyaruCounterOne, iDaiyaruCounterTwo, iDaiyaruCounterThree;
	protected bool bDaiyaruOne, bDaiyaruTwo, bDaiyaruThree, bDaiyaruLockOpen;

	// Stg10's talk statuses of Shiro and Kuro, a "0"/"1" per topic heard
	protected string strSiroTalkStatus = "0000", strKuroTalkStatus = "0000";

	// Set when a battle starts (Stg10, Stg14): Search then has no Reset (openMenu), and a Reset
	// already on screen does nothing (closeFooterMenu).
	protected bool bResetBtnOff;

	// Backgrounds greyed by the talk (Stg9).
	protected bool bBgGlayColor;

	// The event backdrop behind the black-screen cards (Stg12, Stg14) and Stg12's second fade.
	protected GameObject goEventBuck;
	protected GameObject goFadeInOut2;

	// Scratch references
	protected GameObject goTmp, goTmp2, goTmp3, goTmp4;
	protected TweenPosition twpTmp, twpTmp2;

	private GameObject goHelp;
	private int iHelpCounter;
	// The row of the last block end (the omikuji draw reads its Ans cell)
	private int iLastEndRow = -1;

	void Awake()
	{
		GC_GameManager = GetComponent<GameManager>();
		GC_ItemManager = GetComponent<ItemManager>();

		// Sounds the scripts play without registering them.
		foreach (string strSound in new string[] { "button", "cancel", "get", "start", "walk", "keyopen" })
		{
			AudioManager.instance._SetData(strSound, enumSoundType.SE, false, 1f, false);
		}
		AudioManager.instance._SetData("water", enumSoundType.SE, false, 1f, true);

		bEndingComp = PlayerPrefs.GetString("EndingFlg").Contains("1");

		AwakeStg();
	}

	void Start()
	{
		StartStg();
	}

	void OnApplicationQuit()
	{
		bAppQuit = true;
	}

	/// <summary>
	/// Leaving the scene frees the registered sounds, the script's among them (AudioManager has 48
	/// slots; each scene registers what it plays). At quit AudioManager has let them go already.
	/// </summary>
	void OnDestroy()
	{
		if (!bAppQuit)
		{
			AudioManager.instance._Destroy(false);
		}
	}

	protected abstract void AwakeStg();
	protected abstract void StartStg();

	#region Talk
	protected void setCsvData()
	{
		loadTalkData("Stg" + AppManager.instance.iChallengeStgNum);
	}

	protected void setEDCsvData()
	{
		loadTalkData("ED" + AppManager.instance.iEndingNum);
	}

	protected void setProfileCsvData()
	{
		loadTalkData("Profile" + AppManager.instance.iProfileNum);
	}

	private void loadTalkData(string strName)
	{
		TextAsset taTalkCsv = Resources.Load("CSV/Talk/" + strName) as TextAsset;
		strArrTalkData = MyCSV.CSVLoad(ref taTalkCsv);
	}

	/// <summary>
	/// Opens the talk window at talk iTalkNo. Every caller passes true for both flags (or leaves
	/// them out); they change nothing.
	/// </summary>
	protected void ctrlTalk(int iTalkNo, bool bArg1 = true, bool bArg2 = true)
	{
		iTalkRow = -1;
		for (int i = 0; i < strArrTalkData.GetLength(0); ++i)
		{
			if (strArrTalkData[i, TALK_NO] == iTalkNo.ToString())
			{
				iTalkRow = i;
				break;
			}
		}
		bTalkingFlg = true;
		bSearchModeTalking = bSearchMenuOpen;
		bFileModeTalking = bFileMenuOpen;
		showTalkLine();
	}

	/// <summary>
	/// The talk window's tap (its button, or "send tapTalk"): the next line, or the end of the
	/// block after its last line. A question waits for its answer instead.
	/// </summary>
	private void tapTalk()
	{
		if (iTalkRow < 0 || "Q" == strArrTalkData[iTalkRow, TALK_END])
		{
			return;
		}
		if ("E" == strArrTalkData[iTalkRow, TALK_END])
		{
			endTalk();
			return;
		}
		++iTalkRow;
		showTalkLine();
	}

	private void showTalkLine()
	{
		GC_GameManager.C_TalkObj.goParrent.SetActive(true);
		GC_GameManager.UilNameRabel.text = strArrTalkData[iTalkRow, TALK_NAME];
		if ("" != strArrTalkData[iTalkRow, TALK_CHARA])
		{
			setCharaAllProcess(strArrTalkData[iTalkRow, TALK_CHARA]);
		}
		if ("" != strArrTalkData[iTalkRow, TALK_BG])
		{
			iNowBg = int.Parse(strArrTalkData[iTalkRow, TALK_BG]);
			setObjBg();
		}
		if ("" != strArrTalkData[iTalkRow, TALK_STILL])
		{
			setStill(strArrTalkData[iTalkRow, TALK_STILL]);
		}
		string strText = strArrTalkData[iTalkRow, TALK_TEXT];
		GC_GameManager.goTyperText.GetComponent<TypingText>().setText(strText);

		string[] strArrTalkNo = new string[] { strArrTalkData[iTalkRow, TALK_NO] };
		setNextTalkOpt(strArrTalkNo);
		// The script has taken over (an ending): the talk stops here.
		if (chkEndingFlg(strArrTalkNo))
		{
			iTalkRow = -1;
			bTalkingFlg = false;
			GC_GameManager.C_TalkObj.goParrent.SetActive(false);
			return;
		}
		if ("Q" == strArrTalkData[iTalkRow, TALK_END])
		{
			StartCoroutine(scShowQuestion(strText, strArrTalkData[iTalkRow, TALK_ANS]));
		}
	}

	private void endTalk()
	{
		string[] strArrOption = new string[8] {
			strArrTalkData[iTalkRow, TALK_NO], strArrTalkData[iTalkRow, TALK_FADE],
			strArrTalkData[iTalkRow, TALK_NEXT], strArrTalkData[iTalkRow, TALK_MOVE], "", "", "", "" };
		iLastEndRow = iTalkRow;
		iTalkRow = -1;
		bTalkingFlg = false;
		GC_GameManager.C_TalkObj.goParrent.SetActive(false);

		// The scripted part that locked the footer ends with its talk: the footer is free again.
		// A talk menu's mask goes, and a card or archive shown meanwhile is done with (chkEvent).
		// The script's end options come last and may lock it again.
		bEndFooterMenuLock = false;
		setFooterButtonColor(1f);
		if (bTalkingChara)
		{
			GC_GameManager.goMask.SetActive(false);
			bTalkingChara = false;
		}
		chkEvent();
		setEndTalkOption(strArrOption);
	}

	/// <summary>
	/// Once the prompt is typed out in full, the answer menu: Ans1-Ans4 with the labels of the Ans
	/// cell ("|" between them; an empty label hides its button), each sending setQuestionAns {"n"}
	/// to the script. The prompt stays in the talk label for the answer to be told by.
	/// </summary>
	private IEnumerator scShowQuestion(string strPrompt, string strAnswers)
	{
		UILabel uilText = GC_GameManager.goTyperText.GetComponent<UILabel>();
		yield return new WaitUntil(() => uilText.text == strPrompt);

		setMiddleObj("Common/Question", ref goQuestionMenu);
		string[] strArrAnswers = strAnswers.Split('|');
		for (int i = 0; i < 4; ++i)
		{
			GameObject goAns = goQuestionMenu.transform.Find("Ans" + (i + 1)).gameObject;
			string strAnswer = i < strArrAnswers.Length ? strArrAnswers[i] : "";
			goAns.GetComponent<UILabel>().text = strAnswer;
			goAns.SetActive("" != strAnswer);
			MyMethod.setBm(ref goAns, "setQuestionAns", MyDT.EnumBtnTarget.SceneManager, new string[] { (i + 1).ToString() });
		}
	}

	/// <summary>
	/// Runs as each line shows; [0] is its talk number.
	/// </summary>
	protected virtual void setNextTalkOpt(string[] strArrTalkNo)
	{
	}

	/// <summary>
	/// Asked as each line shows; true means the script has taken the story elsewhere.
	/// </summary>
	protected virtual bool chkEndingFlg(string[] strArrArgs)
	{
		return false;
	}

	/// <summary>
	/// Runs once when a block ends, with its last line's option array { No, Fade, Next, Move, "",
	/// "", "", "" }. Every script's override starts scAutoFadeMoveTalk with it, as this does.
	/// </summary>
	protected virtual void setEndTalkOption(string[] strArrArg)
	{
		StartCoroutine("scAutoFadeMoveTalk", strArrArg);
	}

	/// <summary>
	/// What an option array holds: [1] a fade of that many seconds, [3] the background to move to
	/// behind it, talk [2], then scAutoFadeMoveTalkOpt with the ended talk [0]. An empty field does
	/// nothing.
	/// </summary>
	protected IEnumerator scAutoFadeMoveTalk(string[] strArrArg)
	{
		if ("" != strArrArg[1])
		{
			setBottomObj("Common/FadeInOut3", ref goFadeInOut);
			yield return new WaitForSeconds(float.Parse(strArrArg[1], CultureInfo.InvariantCulture));
		}
		if ("" != strArrArg[3])
		{
			iNowBg = int.Parse(strArrArg[3]);
			setObjBg();
		}
		if ("" != strArrArg[2])
		{
			ctrlTalk(int.Parse(strArrArg[2]));
		}
		if ("" != strArrArg[0])
		{
			scAutoFadeMoveTalkOpt(int.Parse(strArrArg[0]));
		}
	}

	protected virtual void scAutoFadeMoveTalkOpt(int iEndTalkNum)
	{
	}
	#endregion

	#region Black-screen cards
	/// <summary>
	/// A narration card of up to three lines on the black screen ("Red" text for strColor "Red").
	/// After fTime seconds the tap prompt shows; its tap runs the script's coroutine strNextFunc,
	/// which removes the card.
	/// </summary>
	protected IEnumerator scBlackScreenText(string strText1, string strText2, string strText3, float fTime, string strNextFunc, string strColor = "")
	{
		GC_GameManager.goBlackScreen.SetActive(true);
		setMiddleObj("Common/OpeningText", ref goOpeningText);
		string[] strArrText = new string[] { strText1, strText2, strText3 };
		for (int i = 0; i < 3; ++i)
		{
			UILabel uilLine = goOpeningText.transform.Find((i + 1).ToString()).GetComponent<UILabel>();
			uilLine.text = strArrText[i];
			if ("Red" == strColor)
			{
				uilLine.color = new Color(1f, 0f, 0f, 1f);
			}
		}

		yield return new WaitForSeconds(fTime);

		MyMethod.setBm(ref GC_GameManager.goTap, strNextFunc);
		GC_GameManager.goTap.SetActive(true);
	}

	protected void resetBlackScreenText()
	{
		GC_GameManager.goBlackScreen.SetActive(false);
	}
	#endregion

	#region Backgrounds
	/// <summary>
	/// Builds background iNowBg and dresses it: setObjBaseBgN, then setObjOpteBgN (found by name),
	/// which sees bFirstShowPlaceBgNN false on the place's first visit only.
	/// </summary>
	protected void setObjBg()
	{
		gameObject.SendMessage("setObjBaseBg" + iNowBg);
		gameObject.SendMessage("setObjOpteBg" + iNowBg);
		FieldInfo fiFirstShow = typeof(StgBase).GetField("bFirstShowPlaceBg" + iNowBg.ToString("00"), BindingFlags.NonPublic | BindingFlags.Instance);
		if (null != fiFirstShow)
		{
			fiFirstShow.SetValue(this, true);
		}
	}

	// A background replaces the one before it.
	private void setBaseBg(int iBgNum)
	{
		Destroy(goBg);
		setBottomObj("Bg/Bg" + iBgNum, ref goBg);
	}

	protected void setObjBaseBg1() { setBaseBg(1); }
	protected void setObjBaseBg2() { setBaseBg(2); }
	protected void setObjBaseBg3() { setBaseBg(3); }
	protected void setObjBaseBg4() { setBaseBg(4); }
	protected void setObjBaseBg5() { setBaseBg(5); }
	protected void setObjBaseBg6() { setBaseBg(6); }
	protected void setObjBaseBg7() { setBaseBg(7); }
	protected void setObjBaseBg8() { setBaseBg(8); }
	protected void setObjBaseBg9() { setBaseBg(9); }
	protected void setObjBaseBg10() { setBaseBg(10); }
	protected void setObjBaseBg11() { setBaseBg(11); }
	protected void setObjBaseBg20() { setBaseBg(20); }
	protected void setObjBaseBg21() { setBaseBg(21); }
	protected void setObjBaseBg22() { setBaseBg(22); }
	protected void setObjBaseBg23() { setBaseBg(23); }
	protected void setObjBaseBg26() { setBaseBg(26); }
	protected void setObjBaseBg31() { setBaseBg(31); }
	protected void setObjBaseBg32() { setBaseBg(32); }
	protected void setObjBaseBg33() { setBaseBg(33); }
	protected void setObjBaseBg37() { setBaseBg(37); }
	protected void setObjBaseBg40() { setBaseBg(40); }

	// Each script's dressing of background N
	protected virtual void setObjOpteBg1() { }
	protected virtual void setObjOpteBg2() { }
	protected virtual void setObjOpteBg3() { }
	protected virtual void setObjOpteBg4() { }
	protected virtual void setObjOpteBg5() { }
	protected virtual void setObjOpteBg6() { }
	protected virtual void setObjOpteBg7() { }
	protected virtual void setObjOpteBg8() { }
	protected virtual void setObjOpteBg9() { }
	protected virtual void setObjOpteBg10() { }
	protected virtual void setObjOpteBg11() { }
	protected virtual void setObjOpteBg20() { }
	protected virtual void setObjOpteBg21() { }
	protected virtual void setObjOpteBg22() { }
	protected virtual void setObjOpteBg23() { }
	protected virtual void setObjOpteBg24() { }
	protected virtual void setObjOpteBg26() { }
	protected virtual void setObjOpteBg31() { }
	protected virtual void setObjOpteBg32() { }
	protected virtual void setObjOpteBg33() { }
	protected virtual void setObjOpteBg37() { }
	protected virtual void setObjOpteBg40() { }

	/// <summary>
	/// Greys the footer buttons (alpha 0.3) and locks the footer for a scripted part, until a
	/// talk block ends.
	/// </summary>
	protected void setButtonColorGray()
	{
		bEndFooterMenuLock = true;
		setFooterButtonColor(0.3f);
	}

	/// <summary>
	/// Greys the Move button only.
	/// </summary>
	protected void setMoveButtonColorGray()
	{
		GC_GameManager.goMoveBtn.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.3f);
	}

	// The footer buttons at alpha fAlpha; Move stays grey in a chapter of one place.
	private void setFooterButtonColor(float fAlpha)
	{
		GC_GameManager.goFileBtn.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, fAlpha);
		GC_GameManager.goSearchBtn.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, fAlpha);
		GC_GameManager.goMoveBtn.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, bMoveInPossible ? 0.3f : fAlpha);
	}
	#endregion

	#region Stills and effects
	protected void setStill(string strStillName)
	{
		Destroy(goStill);
		setBottomObj("Still/" + strStillName, ref goStill);
	}

	protected void resetStill()
	{
		Destroy(goStill);
		goStill = null;
	}

	/// <summary>
	/// A screen effect by its code ("f", "rf", "vqf", "vqrf"), over everything.
	/// </summary>
	protected void setEffect(string strEffect)
	{
		Destroy(goEffect);
		goEffect = MyMethod.setInstantiate("Effect/" + strEffect);
		MyMethod.setParrent(ref goEffect, ref GC_GameManager.goTopObj);
	}
	#endregion

	#region Sound
	/// <summary>
	/// Stops the BGM and plays strBGMName; "no" leaves silence.
	/// </summary>
	protected void setBGM(string strBGMName)
	{
		AudioManager.instance._Stop(enumSoundType.BGM);
		if ("no" != strBGMName)
		{
			AudioManager.instance._Play(strBGMName);
		}
		strBeforBGMName = strBGMName;
	}

	protected void setSE(string strSEName)
	{
		AudioManager.instance._Play(strSEName);
	}
	#endregion

	#region Standing character
	/// <summary>
	/// Stands character strCharaNum ("40", "03" …) as the full-body sprite with its atlas; a tap on
	/// it sends setCharaTap { strCharaNum }.
	/// </summary>
	protected void setStandChara(string strCharaNum)
	{
		GameObject goChara = GC_GameManager.goFullBody;
		goChara.GetComponent<UISprite>().atlas = (UIAtlas)typeof(GameManager).GetField("uiaFullBodyChara_" + strCharaNum).GetValue(GC_GameManager);
		MyMethod.setBm(ref goChara, "setCharaTap", MyDT.EnumBtnTarget.SceneManager, new string[] { strCharaNum });
		goChara.SetActive(true);
		bCharaStandBg = true;
		strStandChara = strCharaNum;
	}

	protected void resetStandChara()
	{
		GC_GameManager.goFullBody.SetActive(false);
		bCharaStandBg = false;
	}

	/// <summary>
	/// Shows a character: the talk table's Chara cell comes here.
	/// </summary>
	protected virtual void setCharaAllProcess(string strCharaNum)
	{
		resetStandChara();
		setStandChara(strCharaNum);
		chkComment(strCharaNum);
	}

	protected virtual void chkComment(string strTargetCharaNum)
	{
	}

	protected virtual void setCharaTap(string[] strCharaNum)
	{
	}
	#endregion

	#region Layers
	protected void setBottomObj(string strPrefabPath)
	{
		GameObject goObj = null;
		setBottomObj(strPrefabPath, ref goObj);
	}

	protected void setBottomObj(string strPrefabPath, ref GameObject goObj)
	{
		goObj = MyMethod.setInstantiate(strPrefabPath);
		MyMethod.setParrent(ref goObj, ref GC_GameManager.goBottomObj);
	}

	protected void setMiddleObj(string strPrefabPath)
	{
		GameObject goObj = null;
		setMiddleObj(strPrefabPath, ref goObj);
	}

	protected void setMiddleObj(string strPrefabPath, ref GameObject goObj)
	{
		goObj = MyMethod.setInstantiate(strPrefabPath);
		MyMethod.setParrent(ref goObj, ref GC_GameManager.goMiddleObj);
	}
	#endregion

	#region Popups
	/// <summary>
	/// "Common/PopUp" with the message and its Yes and No buttons (ED9's "Review" asks yes or no);
	/// strYesBtnColor "Red" keeps the prefab's button sprites.
	/// </summary>
	protected void setPopUp(string strPopMessage, string strBtnType, string strYesBtnColor)
	{
		setMiddleObj("Common/PopUp", ref goPopUp);
		goPopUp.transform.Find("PopUpMessage").GetComponent<UILabel>().text = strPopMessage;
		goPopUp.transform.Find("YesNo").gameObject.SetActive(true);
		if ("Red" != strYesBtnColor)
		{
			goPopUp.transform.Find("YesNo/Yes").GetComponent<UISprite>().spriteName = "button_yes";
			goPopUp.transform.Find("YesNo/No").GetComponent<UISprite>().spriteName = "button_no_red";
		}
	}

	/// <summary>
	/// Binds the popup's buttons; "setReview": Yes leaves a review, No closes.
	/// </summary>
	protected void setPopUpBtnAddFunc(string strFunc)
	{
		if ("setReview" == strFunc)
		{
			GameObject goYes = goPopUp.transform.Find("YesNo/Yes").gameObject;
			GameObject goNo = goPopUp.transform.Find("YesNo/No").gameObject;
			MyMethod.setBm(ref goYes, "setReview");
			MyMethod.setBm(ref goNo, "closePopUp");
		}
	}

	private void setReview()
	{
		AudioManager.instance._Play("button");
		Destroy(goPopUp);
		goPopUp = null;
		SocialManager.Instance.call_ReviewURL();
	}

	private void closePopUp()
	{
		AudioManager.instance._Play("cancel");
		Destroy(goPopUp);
		goPopUp = null;
		closePopUpOpt();
	}

	/// <summary>
	/// Runs when the popup closes on its No.
	/// </summary>
	protected virtual void closePopUpOpt()
	{
	}
	#endregion

	#region Saved flags and scene moves
	/// <summary>
	/// Sets character iIndex of the "0"/"1" string strKey (iLength long) to "1".
	/// </summary>
	protected void upDateStringPrefs(string strKey, int iIndex, int iLength)
	{
		string strFlags = PlayerPrefs.GetString(strKey);
		PlayerPrefs.SetString(strKey, strFlags.Substring(0, iIndex) + "1" + strFlags.Substring(iIndex + 1));
	}

	/// <summary>
	/// Archive pickups: each script grants its own.
	/// </summary>
	protected virtual void ctrlGetArchive(string[] strTargetArchiveItem)
	{
	}

	/// <summary>
	/// Fades out and goes through Load to scene [0] ("Title", "Mypage").
	/// </summary>
	protected void nextScene(params string[] strArrArgs)
	{
		StartCoroutine(scNextScene(strArrArgs[0]));
	}

	private IEnumerator scNextScene(string strSceneName)
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		setBottomObj("Common/FadeInOut4");
		yield return new WaitForSeconds(4f);
		AppManager.instance.strLoadScene = strSceneName;
		AppManager.instance.setMoveScene("Load");
	}

	/// <summary>
	/// A chapter reaches ending iEndingNum: its flag in "EndingFlg", the chapter no longer to
	/// resume, then the Game scene again with the ending. Every caller passes true for bArg (or
	/// leaves it out); it changes nothing.
	/// </summary>
	protected IEnumerator scGoToEnding(int iEndingNum, bool bArg = true)
	{
		upDateStringPrefs("EndingFlg", iEndingNum - 1, 12);
		PlayerPrefs.SetInt("PlayingGame", 100);
		GC_GameManager.goAllNotActive.SetActive(true);
		setBottomObj("Common/FadeInOut4");
		yield return new WaitForSeconds(4f);
		AppManager.instance.bEndingFlg = true;
		AppManager.instance.iEndingNum = iEndingNum;
		AppManager.instance.strLoadScene = "Game";
		AppManager.instance.setMoveScene("Load");
	}
	#endregion

	#region Footer menus and moving
	/// <summary>
	/// The footer's buttons: [0] "Search", "File" (the items) or "Move". One menu is open at a
	/// time; none opens while the footer is locked, nor Move in a chapter of one place. Search and
	/// File close on their "Reset", and File shows the item box; Move takes the footer's place and
	/// offers the places of listGoMovePossiblePlace.
	/// </summary>
	protected void openFooterMenu(string[] strArrArgs)
	{
		if (bEndFooterMenuLock || ("Move" == strArrArgs[0] && bMoveInPossible))
		{
			return;
		}
		AudioManager.instance._Play("button");
		if (bSearchMenuOpen && "Search" != strArrArgs[0])
		{
			closeFooterMenu(new string[] { "Search", "" });
		}
		if (bFileMenuOpen && "File" != strArrArgs[0])
		{
			closeFooterMenu(new string[] { "File", "" });
		}
		switch (strArrArgs[0])
		{
			case "Search":
				bSearchMenuOpen = true;
				openMenu(GC_GameManager.goSearchMenu, "Search");
				break;
			case "File":
				bFileMenuOpen = true;
				openMenu(GC_GameManager.goFileMenu, "File");
				MyMethod.setDestroyTag("ItemIcon");
				setItemBox();
				break;
			case "Move":
				GC_GameManager.goFooter.SetActive(false);
				foreach (GameObject goPlace in new GameObject[] { GC_GameManager.goHondenmae, GC_GameManager.goHonden, GC_GameManager.goHaidennai,
					GC_GameManager.goHaidenmae, GC_GameManager.goEmakakesyo, GC_GameManager.goMassya, GC_GameManager.goTyouzusya,
					GC_GameManager.goSandou, GC_GameManager.goRoumon, GC_GameManager.goTorii, GC_GameManager.goHigannoniwa })
				{
					goPlace.SetActive(listGoMovePossiblePlace.Contains(goPlace));
				}
				GC_GameManager.goMoveMenu.SetActive(true);
				break;
		}
	}

	private void openMenu(GameObject goMenu, string strMenu)
	{
		goMenu.SetActive(true);
		GameObject goReset = goMenu.transform.Find("Reset").gameObject;
		MyMethod.setBm(ref goReset, "closeFooterMenu", MyDT.EnumBtnTarget.SceneManager, new string[] { strMenu, "SoundOn" });
		// In a battle (bResetBtnOff) Search has no Reset.
		if ("Search" == strMenu) goReset.SetActive(!bResetBtnOff);
	}

	/// <summary>
	/// Closes menu [0] ("Search", "File", "Move"); [1] "SoundOn" with the cancel sound, "" without.
	/// Closing Search closes its zoom view too, then runs resetSerchOpt.
	/// </summary>
	protected void closeFooterMenu(string[] strArrArgs)
	{
		// In a battle Search's Reset does nothing, even where Search was open before the battle began.
		if (bResetBtnOff && "Search" == strArrArgs[0] && "SoundOn" == strArrArgs[1])
		{
			return;
		}
		if ("SoundOn" == strArrArgs[1])
		{
			AudioManager.instance._Play("cancel");
		}
		switch (strArrArgs[0])
		{
			case "Search":
				if (null != goZmBg)
				{
					resetBgZm();
				}
				GC_GameManager.goSearchMenu.SetActive(false);
				bSearchMenuOpen = false;
				resetSerchOpt();
				break;
			case "File":
				GC_GameManager.goFileMenu.SetActive(false);
				bFileMenuOpen = false;
				break;
			case "Move":
				GC_GameManager.goMoveMenu.SetActive(false);
				GC_GameManager.goFooter.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Runs when the Search menu closes.
	/// </summary>
	protected virtual void resetSerchOpt()
	{
	}

	/// <summary>
	/// Goes to the place of background [0] (the Move menu's place buttons, a door). Under a fade
	/// the menus and the zoom view close and the standing character leaves, then the place is
	/// built (setObjBg) and the footer is back.
	/// </summary>
	protected void moveView(string[] strArrArgs)
	{
		StartCoroutine(scMoveView(int.Parse(strArrArgs[0])));
	}

	private IEnumerator scMoveView(int iBgNum)
	{
		AudioManager.instance._Play("walk");
		GC_GameManager.goMoveMenu.SetActive(false);
		setBottomObj("Common/FadeInOut3", ref goFadeInOut);
		yield return new WaitForSeconds(1.5f);
		if (bSearchMenuOpen)
		{
			closeFooterMenu(new string[] { "Search", "" });
		}
		if (bFileMenuOpen)
		{
			closeFooterMenu(new string[] { "File", "" });
		}
		resetStandChara();
		GC_GameManager.goComment.SetActive(false);
		iNowBg = iBgNum;
		setObjBg();
		GC_GameManager.goFooter.SetActive(true);
	}
	#endregion

	#region Investigation
	/// <summary>
	/// A tap on the background or a zoom view, [0] the collider's name. The scripts act on it only
	/// while the Search menu is open.
	/// </summary>
	protected virtual void setBgCollider(string[] strArrArgs)
	{
	}

	/// <summary>
	/// Opens the zoom view strZmName ("BgZm/" prefab) over the background; a tap on it sends
	/// setBgCollider { strZmName }, and Search's Reset closes it first.
	/// </summary>
	protected void setBgZm(string strZmName)
	{
		Destroy(goZmBg);
		setMiddleObj("BgZm/" + strZmName, ref goZmBg);
		MyMethod.setBm(ref goZmBg, "setBgCollider", MyDT.EnumBtnTarget.SceneManager, new string[] { strZmName });
		GC_GameManager.goOverRay.SetActive(true);
		GameObject goReset = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
		MyMethod.setBm(ref goReset, "resetBgZm");
	}

	/// <summary>
	/// Closes the zoom view (Search's Reset, the zoom cancel button), then resetBgZmOpt.
	/// </summary>
	protected void resetBgZm()
	{
		Destroy(goZmBg);
		goZmBg = null;
		GC_GameManager.goZmBgCancel.SetActive(false);
		GC_GameManager.goOverRay.SetActive(false);
		GC_GameManager.bZmBgSelect = false;
		GameObject goReset = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
		MyMethod.setBm(ref goReset, "closeFooterMenu", MyDT.EnumBtnTarget.SceneManager, new string[] { "Search", "SoundOn" });
		resetBgZmOpt();
	}

	protected virtual void resetBgZmOpt()
	{
	}

	protected void setWaterVolume(float fVolume)
	{
		AudioManager.instance.chageVolume("water", fVolume);
	}

	protected void tmpNull()
	{
		twaTmp = null;
		twpTmp = null;
		twpTmp2 = null;
	}
	#endregion

	#region Items
	/// <summary>
	/// The item box in the File menu: an icon per held item ("Item/<name>icon", tagged "ItemIcon")
	/// in ItemManager's slots, the selected one framed; a tap on an icon sends setItemSelect
	/// { name }. A selection whose item is no longer held is dropped. Callers remove the old icons.
	/// </summary>
	protected void setItemBox()
	{
		if (!listStrItem.Contains(strSelectItemName))
		{
			strSelectItemName = "";
		}
		for (int i = 0; i < GC_ItemManager.strArrItemHave.Length; ++i)
		{
			bool bHeld = i < listStrItem.Count;
			GC_ItemManager.strArrItemHave[i] = bHeld ? listStrItem[i] : null;
			GC_ItemManager.goArrItemIcon[i] = null;
			GC_ItemManager.setItemChoiceOnOff(new string[] { (i + 1).ToString() }, bHeld && listStrItem[i] == strSelectItemName);
			if (bHeld)
			{
				GameObject goIcon = MyMethod.setInstantiate("Item/" + listStrItem[i] + "icon");
				goIcon.tag = "ItemIcon";
				MyMethod.setParrent(ref goIcon, ref GC_GameManager.goFileMenu, Vector3.one, ItemManager.v3ArrIconPositions[i]);
				MyMethod.setBm(ref goIcon, "setItemSelect", MyDT.EnumBtnTarget.SceneManager, new string[] { listStrItem[i] });
				GC_ItemManager.goArrItemIcon[i] = goIcon;
			}
		}
	}

	/// <summary>
	/// An item icon's tap: the first selects the item (its frame on, the others off), the next
	/// shows it in the zoom view. Selecting an item and then tapping another item's zoom view is
	/// the drop that combines them (setItemGousei).
	/// </summary>
	private void setItemSelect(string[] strArrArgs)
	{
		if (strArrArgs[0] == strSelectItemName)
		{
			showZmItem(strArrArgs[0]);
			return;
		}
		AudioManager.instance._Play("pikon");
		strSelectItemName = strArrArgs[0];
		GC_GameManager.bItemSelect = true;
		GC_ItemManager.setItemChoiceOnOff(new string[] { GC_ItemManager.chkTargetItemNum(strSelectItemName).ToString() }, true);
		GC_ItemManager.setOtherItemChoiceoff(strSelectItemName);
	}

	// Item strItemName's zoom view, unless one is up: a tap on it sends setItemGousei { name },
	// its "batu" destroyZmItem.
	private void showZmItem(string strItemName)
	{
		if (GC_GameManager.bZmItemSelect)
		{
			return;
		}
		GC_ItemManager.setZmItem(strItemName);
		GameObject goZmItem = GC_ItemManager.goZmItem;
		MyMethod.setBm(ref goZmItem, "setItemGousei", MyDT.EnumBtnTarget.SceneManager, new string[] { strItemName });
		GameObject goBatu = goZmItem.transform.Find("batu").gameObject;
		MyMethod.setBm(ref goBatu, "destroyZmItem");
	}

	/// <summary>
	/// The player gets item [0] ("itemN"): it joins listStrItem, bItemNGet is set and its zoom
	/// view shows.
	/// </summary>
	protected void ctrlGetItem(params string[] strArrArgs)
	{
		AudioManager.instance._Play("get");
		listStrItem.Add(strArrArgs[0]);
		typeof(StgBase).GetField("bItem" + strArrArgs[0].Substring(4) + "Get", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, true);
		showZmItem(strArrArgs[0]);
	}

	/// <summary>
	/// The selected item (strSelectItemName) dropped on item [0], whose zoom view is up.
	/// </summary>
	protected virtual void setItemGousei(string[] strArrArgs)
	{
	}

	/// <summary>
	/// Closes the zoomed item (its "batu"), then destroyZmItemTalkOpt { its name }.
	/// </summary>
	protected void destroyZmItem()
	{
		string strItemName = GC_ItemManager.strNowZmItemName;
		GC_ItemManager.execZmItemOut();
		GC_GameManager.bZmItemSelect = false;
		destroyZmItemTalkOpt(new string[] { strItemName });
	}

	/// <summary>
	/// Runs after a zoomed item closes, [0] its name: the script's talk about it.
	/// </summary>
	protected virtual void destroyZmItemTalkOpt(string[] strArrArgs)
	{
	}
	#endregion

	#region Characters' talk menus
	/// <summary>
	/// A topic of a character's talk menu: [0] the topic ("1"…"4"), [1] the character.
	/// </summary>
	protected virtual void setTalkMenuSelect(string[] strArrArgs)
	{
	}

	/// <summary>
	/// The mask behind a talk menu, tapped: the menu closes with no topic.
	/// </summary>
	private void closeTalkMenu()
	{
		AudioManager.instance._Play("cancel");
		Destroy(goTalkMenu);
		goTalkMenu = null;
		GC_GameManager.goMask.SetActive(false);
		GC_GameManager.goFooter.SetActive(true);
		bTalkingChara = false;
	}

	/// <summary>
	/// strStatus with topic iTopicNo marked heard: ("0000", 1) gives "1000".
	/// </summary>
	protected string setStatusChage(string strStatus, int iTopicNo)
	{
		return strStatus.Substring(0, iTopicNo - 1) + "1" + strStatus.Substring(iTopicNo);
	}
	#endregion

	#region Cards, help and the end of a chapter
	/// <summary>
	/// Card pickups, [0] the card, [1] "1" or "2" (which copy): each script grants its own.
	/// </summary>
	protected virtual void ctrlGetCard(params string[] strTargetCardItem)
	{
	}

	/// <summary>
	/// Runs at every block end, before setEndTalkOption: a card or archive shown with the talk is
	/// done with, and the script checks its progress. Stg12's archive 5 (bArchiveSyuki1005) is
	/// recorded here, in the slot of ArchiveItem where Stg11 records the same archive.
	/// </summary>
	protected virtual void chkEvent()
	{
		if (bArchiveSyuki1005)
		{
			upDateStringPrefs("ArchiveItem", 8, 14);
		}
	}

	/// <summary>
	/// The help pages ("Common/Help", help1 to help5): a tap turns the page, past the last it
	/// closes; its "Close" closes it.
	/// </summary>
	protected void showHelpPopUp()
	{
		setMiddleObj("Common/Help", ref goHelp);
		iHelpCounter = 1;
		goHelp.GetComponent<UISprite>().spriteName = "help1";
		MyMethod.setBm(ref goHelp, "setNextHelp");
		GameObject goClose = goHelp.transform.Find("Close").gameObject;
		MyMethod.setBm(ref goClose, "closeHelpPopUp");
	}

	private void setNextHelp()
	{
		if (5 == iHelpCounter)
		{
			closeHelpPopUp();
			return;
		}
		AudioManager.instance._Play("pera");
		++iHelpCounter;
		goHelp.GetComponent<UISprite>().spriteName = "help" + iHelpCounter;
	}

	private void closeHelpPopUp()
	{
		AudioManager.instance._Play("cancel");
		Destroy(goHelp);
		goHelp = null;
	}

	/// <summary>
	/// The omikuji draw, after the box has shaken: one of the fortune talks listed ("|" between
	/// them) in the Ans cell of the row whose block end set it off. The first is the rare one,
	/// drawn one time in iLotteryNum; else one of the others.
	/// </summary>
	protected IEnumerator scLotteryGimmikOmikuji(int iLotteryNum)
	{
		string[] strArrFortunes = strArrTalkData[iLastEndRow, TALK_ANS].Split('|');
		int iFortune = 1 == Random.Range(0, iLotteryNum) ? 0 : Random.Range(1, strArrFortunes.Length);
		AudioManager.instance._Play("pikon");
		yield return new WaitForSeconds(1f);
		GC_GameManager.goAllNotActive.SetActive(false);
		ctrlTalk(int.Parse(strArrFortunes[iFortune]));
	}

	/// <summary>
	/// The chapter is cleared: the clear count keeps the highest chapter cleared, there is no
	/// chapter to resume, and the Result scene follows through Load.
	/// </summary>
	protected IEnumerator scGoToResult()
	{
		PPManager.instance.setPP("ClearStgNum", System.Math.Max(PPManager.instance.getPP("ClearStgNum"), AppManager.instance.iChallengeStgNum));
		PlayerPrefs.SetInt("PlayingGame", 100);
		GC_GameManager.goAllNotActive.SetActive(true);
		setBottomObj("Common/FadeInOut4");
		yield return new WaitForSeconds(4f);
		AppManager.instance.strLoadScene = "Result";
		AppManager.instance.setMoveScene("Load");
	}
	#endregion
}
