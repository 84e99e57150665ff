/*
 * Runs a shorter ending scene on StgBase, with the same timed-coroutine pattern as the other
 * endings. StartStg starts the kaisoubgm track, loads the ending data and opens talk 1 after four
 * seconds. When a talk ends, setEndTalkOption decides what follows. Talk 7 fades to a black
 * background before talk 8. Talk 9 locks the footer and, depending on index 9 of the stored
 * ArchiveItem string, either grants archive_05 through talk 16 or shows the ending title. The end
 * of talk 16 also leads to the title.
 */
using System.Collections;
using UnityEngine;

public class ED5 : StgBase
{
	private bool bFirstTalk = false;

	// 共通エフェクト
	private GameObject goWhiteFade;
	private GameObject goWhiteFade2;
	private GameObject goEndingTitle;

	protected override void AwakeStg()
	{
	}

	/// <summary>
	/// Unlike the other endings, no background is built here; only sound data, the ending data and
	/// the button state are set up.
	/// </summary>
	protected override void StartStg()
	{
		/* サウンド情報 */
		AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1, true);
		AudioManager.instance._SetData("sindenon", enumSoundType.SE, false, 1, false);
		AudioManager.instance._SetData("start", enumSoundType.SE, false, 1, false);
		AudioManager.instance._Play("kaisoubgm");
		strBeforBGMName = "kaisoubgm";

		setEDCsvData();

		setButtonColorGray();

		StartCoroutine("scFirstAction");
	}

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
	/// Each step is tied to the one after it by name: this fades, removes the opening text after 2
	/// s, and 2 s later shows black-screen text that names scStartStg2 to run next.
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
		StartCoroutine(scBlackScreenText("I can't see...anything anymore.", "", "", 3.0f, "scStartStg2", ""));
	}

	/// <summary>
	/// Removes the still, background, opening text and white fade, shows the black screen and
	/// builds background 37, then opens talk 26 4 s later.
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
	/// scAutoFadeMoveTalk starts for every ending talk; the switch then adds staging only for talks
	/// 7, 9 and 16.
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
				bEndFooterMenuLock = true;
				setButtonColorGray();
				// Index 9 of ArchiveItem is checked here, and the same index is passed to
				// upDateStringPrefs in ctrlGetArchive. "0" grants the item; any other character
				// shows the title directly. The string must be at least ten characters long, or
				// Substring throws.
				if (PlayerPrefs.GetString("ArchiveItem").Substring(9, 1) == "0")
				{
					ctrlGetArchive(new string[] { "archive_05" });
				}
				else
				{
					StartCoroutine("scEndingTitleShow");
				}
				break;
			case "16":
				StartCoroutine("scEndingTitleShow");
				break;
		}
	}

	/// <summary>
	/// Fades, puts a black background into goStillEvent after 3 s, and opens talk iTalk 3 s later.
	/// </summary>
	private IEnumerator scStart7Talk(int iTalk)
	{
		setBottomObj("Common/FadeInOut3");

		yield return new WaitForSeconds(3.0f);
		setBottomObj("Common/BlackBg", ref goStillEvent);

		yield return new WaitForSeconds(3.0f);
		ctrlTalk(iTalk, true);
	}

	/// <summary>
	/// Same staging as the other endings, but the Title sprite becomes ending05. Any archive item
	/// shown earlier is destroyed before the title object is built.
	/// </summary>
	private IEnumerator scEndingTitleShow()
	{
		AppManager.instance.bEndingFlg = false;
		Destroy(goArchiveItem);
		goArchiveItem = null;
		setBottomObj("Common/EndingTitle", ref goEndingTitle);

		yield return new WaitForSeconds(3.0f);
		goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
		goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending05";
		yield return new WaitForSeconds(0.9f);
		goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
		goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
		goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
		goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
		goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);
	}

	/// <summary>
	/// Alpha runs 0 to 1 over 2 s, then reverses with an 8 s duration; talk iTalkNo opens once the
	/// overlay is destroyed, 10 s in.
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
	/// Opens talk 16, whose end shows the title, and places the item in goArchiveItem for
	/// scEndingTitleShow to destroy.
	/// </summary>
	protected override void ctrlGetArchive(string[] strTargetArchiveItem)
	{
		switch (strTargetArchiveItem[0])
		{
			case "archive_05":
				ctrlTalk(16, true);
				if (GC_GameManager.goOverRay.activeSelf)
				{
					GC_GameManager.goOverRay.SetActive(false);
				}
				setMiddleObj("Archive/archive_05", ref goArchiveItem);
				PlayerPrefs.SetString("ArchiveNew", "1");
				upDateStringPrefs("ArchiveItem", 9, 14);
				bArchiveItem5 = true;
				break;
		}
	}

	private void setEndingTitleAfter()
	{
		nextScene("Title");
	}
}
