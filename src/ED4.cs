/*
 * Stages one ending scene as a chain of timed coroutines built on StgBase. StartStg registers the
 * sounds, loads the ending data and opens talk 1 four seconds later. Each time a talk ends,
 * setEndTalkOption starts the coroutine that stages the next step, and that coroutine opens the
 * next talk. Talks 7, 9, 12 and 14 lead through fades, stills and black-screen text to talk 26.
 * From talk 35, the stored ArchiveItem string decides whether the archive item is granted first,
 * by way of talk 42, or the ending title appears at once.
 */
using System.Collections;
using UnityEngine;

public class ED4 : StgBase
{
	private bool bFirstTalk = false;
	private bool bStg10KagamiGet = false;
	private bool bStg10IwaBroken = false;
	private bool bSayounaraTalk = false;

	// 共通エフェクト
	private GameObject goWhiteFade;
	private GameObject goWhiteFade2;
	private GameObject goEndingTitle;

	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		/* Basicデータ */
		iNowBg = 22;
		setObjBaseBg2();
		setObjOpteBg2();

		/* サウンド情報 */
		AudioManager.instance._SetData("gogogo", enumSoundType.BGM, false, 1, true);
		AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1, true);
		AudioManager.instance._SetData("pan", enumSoundType.SE, false, 1, false);
		AudioManager.instance._SetData("warai", enumSoundType.SE, false, 1, false);
		AudioManager.instance._SetData("start", enumSoundType.SE, false, 1, false);
		AudioManager.instance._SetData("dash", enumSoundType.SE, false, 1, false);
		AudioManager.instance._SetData("openhonden", enumSoundType.SE, false, 1, false);
		AudioManager.instance._SetData("heart", enumSoundType.SE, false, 1, false);
		AudioManager.instance._Play("gogogo");
		strBeforBGMName = "gogogo";

		setEDCsvData();

		setButtonColorGray();

		// Started by name after setup, so the first talk opens four seconds into the scene.
		StartCoroutine("scFirstAction");
	}

	/// <summary>
	/// goBg must already hold both children: Transform.Find returns null for a missing name, and
	/// the .gameObject access would then throw.
	/// </summary>
	protected override void setObjOpteBg2()
	{
		goBg.transform.Find("haikei1").gameObject.SetActive(false);
		goBg.transform.Find("haikei2").gameObject.SetActive(true);
	}

	private IEnumerator scFirstAction()
	{
		yield return new WaitForSeconds(4.0f);

		ctrlTalk(1, true);
	}

	/// <summary>
	/// Named as the follow-up of the black-screen text after talk 14. It fades, drops the opening
	/// text 2 s in, and 2 s later shows more black text that names scStartStg2 as the next
	/// coroutine.
	/// </summary>
	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play("button");
		GC_GameManager.goTap.SetActive(false);
		setBottomObj("Common/FadeInOut2");

		yield return new WaitForSeconds(2.0f);
		Destroy(goOpeningText);
		goOpeningText = null;

		yield return new WaitForSeconds(2.0f);
		AudioManager.instance._Play("warai");
		StartCoroutine(scBlackScreenText("I can't see...anything anymore.", "", "", 3.0f, "scStartStg2", ""));
	}

	/// <summary>
	/// After the 4 s fade it tears down the still, background, opening text and white fade, then
	/// shows the black screen and builds background 37. Talk 26 opens 4 s after that, 8 s in total.
	/// </summary>
	public IEnumerator scStartStg2()
	{
		AudioManager.instance._Play("button");
		setBottomObj("Common/FadeInOut4");
		GC_GameManager.goTap.SetActive(false);

		yield return new WaitForSeconds(4.0f);
		Destroy(goStillEvent);
		goStillEvent = null;
		GC_GameManager.goBlackScreen.SetActive(true);

		Destroy(goBg);
		goBg = null;

		setButtonColorGray();
		Destroy(goOpeningText);
		goOpeningText = null;
		Destroy(goWhiteFade);
		goWhiteFade = null;
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
		resetBlackScreenText();
		setObjBaseBg37();
		setObjOpteBg37();

		yield return new WaitForSeconds(4.0f);

		ctrlTalk(26, true);
	}

	/// <summary>
	/// scAutoFadeMoveTalk starts on every call, before the switch on the first element picks any
	/// extra staging.
	/// </summary>
	protected override void setEndTalkOption(string[] strArrArg)
	{
		StartCoroutine("scAutoFadeMoveTalk", strArrArg);

		switch (strArrArg[0].ToString())
		{
			case "7":
				bEndFooterMenuLock = true;
				setButtonColorGray();

				StartCoroutine("scStart7Talk", 8);
				break;
			case "9":
				StartCoroutine("scShowStill", 12);
				break;
			case "12":
				StartCoroutine("scShowStillSecond", 14);
				break;
			case "14":
				StartCoroutine(scBlackScreenText("Then a dark shadow wrapped me up.", "", "", 3.0f, "scStartStg", ""));
				break;
			case "35":
				// A "0" at index 4 sends play to ctrlGetArchive, which hands the same index to
				// upDateStringPrefs; any other character goes straight to the title. The string
				// needs at least five characters, or Substring throws.
				if (PlayerPrefs.GetString("ArchiveItem").Substring(4, 1) == "0")
				{
					ctrlGetArchive(new string[] { "archive_05" });
				}
				else
				{
					StartCoroutine("scEndingTitleShow");
				}
				break;
			// Talk 42 is the one ctrlGetArchive opens, so the archive path also reaches the title
			// once that talk ends.
			case "42":
				StartCoroutine("scEndingTitleShow");
				break;
		}
	}

	/// <summary>
	/// Shows still_15 with its alpha tween set from 1 to 0, starts a fade 1.5 s in, and opens talk
	/// iTalk 6 s later, 7.5 s in total.
	/// </summary>
	private IEnumerator scShowStillSecond(int iTalk)
	{
		setButtonColorGray();
		goStillEvent.GetComponent<UISprite>().depth = 60;
		setStill("still_15");
		setEffect("vqf");
		goStill.GetComponent<TweenAlpha>().from = 1.0f;
		goStill.GetComponent<TweenAlpha>().to = 0.0f;

		yield return new WaitForSeconds(1.5f);
		setBottomObj("Common/FadeInOut3");

		yield return new WaitForSeconds(6.0f);
		ctrlTalk(iTalk, true);
	}

	/// <summary>
	/// The first still_13 shows its nuno child; after 1.5 s it is destroyed and rebuilt with
	/// still_14 switched on. Talk iTalk opens 1.5 s later, 3 s in total.
	/// </summary>
	private IEnumerator scShowStill(int iTalk)
	{
		setButtonColorGray();
		goStillEvent.GetComponent<UISprite>().depth = 60;
		setStill("still_13");
		goStill.transform.Find("nuno").gameObject.SetActive(true);
		setEffect("vqf");
		goStill.GetComponent<TweenAlpha>().from = 1.0f;
		goStill.GetComponent<TweenAlpha>().to = 0.0f;

		yield return new WaitForSeconds(1.5f);
		Destroy(goStill);
		goStill = null;
		setStill("still_13");
		goStill.transform.Find("still_14").gameObject.SetActive(true);
		setEffect("vqf");
		goStill.GetComponent<TweenAlpha>().from = 1.0f;
		goStill.GetComponent<TweenAlpha>().to = 0.0f;

		yield return new WaitForSeconds(1.5f);
		ctrlTalk(iTalk, true);
	}

	private IEnumerator scStart7Talk(int iTalk)
	{
		setBottomObj("Common/FadeInOut3");

		yield return new WaitForSeconds(3.0f);
		setBottomObj("Common/BlackBg", ref goStillEvent);

		yield return new WaitForSeconds(3.0f);
		ctrlTalk(iTalk, true);
	}

	/// <summary>
	/// Clears the ending flag and removes any archive item before building the title. After 3 s it
	/// sets the Title sprite to ending04, and 0.9 s later reveals the remaining parts.
	/// </summary>
	private IEnumerator scEndingTitleShow()
	{
		AppManager.instance.bEndingFlg = false;
		Destroy(goArchiveItem);
		goArchiveItem = null;
		setBottomObj("Common/EndingTitle", ref goEndingTitle);

		yield return new WaitForSeconds(3.0f);
		goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
		goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending04";
		yield return new WaitForSeconds(0.9f);
		goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
		goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
		goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
		goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
		goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);
	}

	/// <summary>
	/// Tweens a white overlay at depth 5000 from 0 to 1 alpha over 2 s, then reverses it with an 8
	/// s duration. After those 8 s it destroys the overlay and opens talk iTalkNo, 10 s in total.
	/// </summary>
	private IEnumerator scWhiteFadeInOut(int iTalkNo)
	{
		setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
		goWhiteFade.GetComponent<UISprite>().depth = 5000;
		twaTmp = goWhiteFade.GetComponent<TweenAlpha>();
		twaTmp.duration = 2.0f;
		twaTmp.from = 0.0f;
		twaTmp.to = 1.0f;

		yield return new WaitForSeconds(2.0f);
		twaTmp.PlayReverse();
		twaTmp.duration = 8.0f;

		yield return new WaitForSeconds(8.0f);
		Destroy(goWhiteFade);
		goWhiteFade = null;

		ctrlTalk(iTalkNo, true);
	}

	private IEnumerator scWhiteLowFadeInOut(int iTalkNo)
	{
		setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);

		yield return new WaitForSeconds(3.0f);
		ctrlTalk(iTalkNo, true);
	}

	private bool chkSuzuGimik(string strEyeStatus)
	{
		return false;
	}

	private bool setItemToChara(string strCharaNum)
	{
		return false;
	}

	protected override void setCharaAllProcess(string strCharaNum)
	{
		resetStandChara();
		setStandChara(strCharaNum);
		chkComment(strCharaNum);
	}

	/// <summary>
	/// Only the first element is read, and only archive_05 is handled. The item placed in
	/// goArchiveItem is the one scEndingTitleShow later destroys.
	/// </summary>
	protected override void ctrlGetArchive(string[] strTargetArchiveItem)
	{
		switch (strTargetArchiveItem[0])
		{
			case "archive_05":
				ctrlTalk(42, true);
				if (GC_GameManager.goOverRay.activeSelf)
				{
					GC_GameManager.goOverRay.SetActive(false);
				}
				setMiddleObj("Archive/archive_05", ref goArchiveItem);
				PlayerPrefs.SetString("ArchiveNew", "1");
				upDateStringPrefs("ArchiveItem", 4, 14);
				bArchiveItem5 = true;
				break;
		}
	}

	private void setEndingTitleAfter()
	{
		nextScene("Title");
	}
}
