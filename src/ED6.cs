/*
 * Plays the ending that closes with the credits. After the opening talks, talk 89 leads through a
 * white fade to talk 90. Talk 90 shows black-screen text that hands off to scStartStg. scStartStg
 * clears the scene and reads index 6 of the stored ArchiveItem string: a "0" grants archive_05
 * through talk 98, and anything else goes straight to the ending title. The title sequence then
 * fades into the credits with the endingnormal track. setEndingTitleAfter fades out and passes the
 * Title scene to the Load scene. setNextTalkOpt swaps in background 10 when the next talk is 47.
 */
using System.Collections;
using UnityEngine;

public class ED6 : StgBase
{
	private bool bFirstTalk = false;

	private GameObject goEndingTitle;
	private GameObject goEndingCre;

	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		/* サウンド情報 */
		AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1, true);
		AudioManager.instance._SetData("endingnormal", enumSoundType.BGM, false, 1, false);
		AudioManager.instance._SetData("tyun", enumSoundType.SE, false, 1, false);
		AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1, false);
		AudioManager.instance._SetData("pikon2", enumSoundType.SE, false, 1, false);
		AudioManager.instance._SetData("heart", enumSoundType.SE, false, 1, false);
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
	/// ArchiveItem is read once at the start, so both checks below use the same value even across
	/// the waits.
	/// </summary>
	public IEnumerator scStartStg()
	{
		GC_GameManager.goFade.SetActive(false);

		AudioManager.instance._Play("button");
		GC_GameManager.goTap.SetActive(false);
		string strArchiveSaveDataTmp = PlayerPrefs.GetString("ArchiveItem");
		setBottomObj("Common/FadeInOut2");

		yield return new WaitForSeconds(2.0f);
		
		Destroy(goStillEvent);
		goStillEvent = null;

		Destroy(goBg);
		goBg = null;

		setButtonColorGray();
		Destroy(goOpeningText);
		goOpeningText = null;
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
		resetBlackScreenText();

		// The black screen at depth 1100 is raised only when the flag is "1". A "0" leaves it off
		// while the archive item is shown, and any other character skips it yet still reaches the
		// title.
		if (strArchiveSaveDataTmp.Substring(6, 1) == "1")
		{
			GC_GameManager.goBlackScreen.GetComponent<UISprite>().depth = 1100;
			GC_GameManager.goBlackScreen.SetActive(true);
		}

		yield return new WaitForSeconds(2.0f);

		// A "0" opens talk 98 through ctrlGetArchive, and the end of that talk in turn starts
		// scEndingTitleShow.
		if (strArchiveSaveDataTmp.Substring(6, 1) == "0")
		{
			ctrlGetArchive(new string[] { "archive_05" });
		}
		else
		{
			StartCoroutine("scEndingTitleShow");
		}
	}

	/// <summary>
	/// Every ending talk starts scAutoFadeMoveTalk; talks 89, 90 and 98 also lock the footer and
	/// gray the buttons before their staging starts.
	/// </summary>
	protected override void setEndTalkOption(string[] strArrArg)
	{
		StartCoroutine("scAutoFadeMoveTalk", strArrArg);

		switch (strArrArg[0].ToString())
		{
			case "89":
				bEndFooterMenuLock = true;
				setButtonColorGray();
				StartCoroutine("scStartWhiteTalk", 90);
				break;
			case "90":
				bEndFooterMenuLock = true;
				setButtonColorGray();
				StartCoroutine("scIranaiko");
				break;
			case "98":
				bEndFooterMenuLock = true;
				setButtonColorGray();
				StartCoroutine("scEndingTitleShow");
				break;
		}
	}

	/// <summary>
	/// Turns goFade on, and 4 s later plays the start sound and shows three lines of black text for
	/// 6 s. That text names scStartStg, which turns goFade off again.
	/// </summary>
	private IEnumerator scIranaiko()
	{
		GC_GameManager.goFade.SetActive(true);

		yield return new WaitForSeconds(4.0f);
		AudioManager.instance._Play("start");
		StartCoroutine(scBlackScreenText("「“A needless child is", "taken away", "by Yotsume God.", 6.0f, "scStartStg", ""));
	}

	/// <summary>
	/// Uses the FadeInOut3.1 fade and a white background in goStillEvent, then opens talk iTalk 6 s
	/// after starting.
	/// </summary>
	private IEnumerator scStartWhiteTalk(int iTalk)
	{
		setBottomObj("Common/FadeInOut3.1");

		yield return new WaitForSeconds(3.0f);
		setBottomObj("Common/WhiteBg", ref goStillEvent);

		yield return new WaitForSeconds(3.0f);
		ctrlTalk(iTalk, true);
	}

	/// <summary>
	/// goAllNotActive is switched on for the whole sequence: 3 s to the circle and the ending06
	/// sprite, 0.9 s to the full title, and 5 s before the title and BGM fade out over 3 s. The
	/// credits then start, and 64 s after that the object is switched off again, 75.9 s in total.
	/// </summary>
	private IEnumerator scEndingTitleShow()
	{
		AppManager.instance.bEndingFlg = false;
		Destroy(goArchiveItem);
		goArchiveItem = null;
		setBottomObj("Common/EndingTitle", ref goEndingTitle);
		GC_GameManager.goAllNotActive.SetActive(true);

		yield return new WaitForSeconds(3.0f);
		goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
		goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending06";
		yield return new WaitForSeconds(0.9f);
		goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
		goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
		goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
		goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
		goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);

		yield return new WaitForSeconds(5.0f);
		goEndingTitle.transform.Find("Title").gameObject.GetComponent<TweenAlpha>().PlayReverse();
		goEndingTitle.transform.Find("Title").gameObject.GetComponent<TweenAlpha>().duration = 3.0f;
		AudioManager.instance._StopEffect("kaisoubgm", 3.0f);

		yield return new WaitForSeconds(3.0f);
		Destroy(goFadeInOut);
		goFadeInOut = null;
		startCredit();

		// goFadeInOut is destroyed before the credits are placed.
		yield return new WaitForSeconds(64.0f);
		GC_GameManager.goAllNotActive.SetActive(false);
	}

	private void startCredit()
	{
		AudioManager.instance._Play("endingnormal");
		setBottomObj("Common/Ending", ref goEndingCre);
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
	/// Only talk 47 is handled: the old background is destroyed before background 10 is built.
	/// </summary>
	protected override void setNextTalkOpt(string[] strArrTalkNo)
	{
		switch (strArrTalkNo[0].ToString())
		{
			case "47":
				Destroy(goBg);
				goBg = null;
				setObjBaseBg10();
				setObjOpteBg10();
				break;
		}
	}

	/// <summary>
	/// Opens talk 98, shows the item in goArchiveItem and calls upDateStringPrefs with index 6, the
	/// same index scStartStg checks.
	/// </summary>
	protected override void ctrlGetArchive(string[] strTargetArchiveItem)
	{
		switch (strTargetArchiveItem[0])
		{
			case "archive_05":
				ctrlTalk(98, true);
				if (GC_GameManager.goOverRay.activeSelf)
				{
					GC_GameManager.goOverRay.SetActive(false);
				}
				setMiddleObj("Archive/archive_05", ref goArchiveItem);
				PlayerPrefs.SetString("ArchiveNew", "1");
				upDateStringPrefs("ArchiveItem", 6, 14);
				bArchiveItem5 = true;
				break;
		}
	}

	/// <summary>
	/// Needs goEndingCre from startCredit, since it reaches into that object for its Particle
	/// child.
	/// </summary>
	private void setEndingTitleAfter()
	{
		goEndingCre.transform.Find("Particle").gameObject.SetActive(false);

		StartCoroutine("scFadeIn", "Title");
	}

	/// <summary>
	/// The target scene name is stored in AppManager before the switch to the Load scene, 4 s after
	/// the fade starts.
	/// </summary>
	private IEnumerator scFadeIn(string nextSceneName)
	{
		setBottomObj("Common/FadeInOut4");

		yield return new WaitForSeconds(4.0f);
		AppManager.instance.strLoadScene = nextSceneName;

		AppManager.instance.setMoveScene("Load");
	}
}
