/*
 * Runs another ending scene on background 11 as a chain of numbered talks, starting talk 1 four
 * seconds after load. setEndTalkOption picks each next step by finished talk number: talk 33
 * passes through a white transition to talk 34, and talk 35 leads to an archive check.
 * ctrlGetArchive shows each granted item and starts the next talk itself (42, then 46). The path
 * ends in scEndingTitleShow, which shows the title, fades the BGM and rolls the credits. Saved
 * archive flags are single characters of the ArchiveItem PlayerPrefs string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ED8 : StgBase
{
	bool bFirstTalk;
	GameObject goEndingTitle;
	GameObject goGrayScreen;
	/// <summary>
	/// Credits object set by startCredit; setEndingTitleAfter reads its Particle child, so it may
	/// only run after the credits exist.
	/// </summary>
	GameObject goEndingCre;

	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		// iNowBg is set to match the background built on the next two lines.
		iNowBg = 11;
		setObjBaseBg11();
		setObjOpteBg11();
		AudioManager.instance._SetData("yasashi", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("endingnormal", enumSoundType.BGM, false, 1f, false);
		AudioManager.instance._SetData("tyun", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("start", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._Play("yasashi");
		strBeforBGMName = "yasashi";
		setEDCsvData();
		setButtonColorGray();
		StartCoroutine("scFirstAction");
	}

	protected override void setObjOpteBg2()
	{
		goBg.transform.Find("haikei1").gameObject.SetActive(false);
		goBg.transform.Find("haikei2").gameObject.SetActive(true);
	}

	IEnumerator scFirstAction()
	{
		yield return new WaitForSeconds(4f);
		ctrlTalk(1, true, true);
	}

	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play("button");
		setBottomObj("Common/FadeInOut2");
		GC_GameManager.goTap.SetActive(false);
		yield return new WaitForSeconds(2f);
		Destroy(goStillEvent);
		goStillEvent = null;
		GC_GameManager.goBlackScreen.SetActive(true);
		Destroy(goBg);
		goBg = null;
		setObjBaseBg32();
		setObjOpteBg32();
		setButtonColorGray();
		Destroy(goOpeningText);
		goOpeningText = null;
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
		resetBlackScreenText();
		yield return new WaitForSeconds(2f);
		ctrlTalk(16, true, true);
	}

	protected override void setEndTalkOption(string[] strArrArg)
	{
		base.StartCoroutine("scAutoFadeMoveTalk", strArrArg);
		if (this.goGrayScreen != null)
		{
			Destroy(this.goGrayScreen);
			this.goGrayScreen = null;
		}
		// Talks 42 and 46 are normally reached through ctrlGetArchive, so their ends continue the
		// archive chain.
		switch (strArrArg[0].ToString())
		{
		case "33":
			this.bEndFooterMenuLock = true;
			this.setButtonColorGray();
			base.StartCoroutine("scStartWhiteTalk", 34);
			break;
		case "46":
			StartCoroutine("scEndingTitleShow");
			break;
		case "42":
			// Index 13 holds archive_07's flag. If it is "0", the grant starts talk 46, whose end
			// shows the ending title; otherwise the title shows now.
			if (PlayerPrefs.GetString("ArchiveItem").Substring(13, 1) == "0")
			{
				this.ctrlGetArchive(new string[]
				{
					"archive_07"
				});
				break;
			}
			StartCoroutine("scEndingTitleShow");
			break;
		case "35":
			this.bEndFooterMenuLock = true;
			this.setButtonColorGray();
			base.StartCoroutine("scGetArchive");
			break;
		}
	}

	/// <summary>
	/// White counterpart of scStartBlackTalk: it puts WhiteBg at depth 70 and shows still_22, so
	/// talk 34 begins 6 s after talk 33 ends.
	/// </summary>
	IEnumerator scStartWhiteTalk(int iTalk)
	{
		setBottomObj("Common/FadeInOut3.1");
		yield return new WaitForSeconds(3f);
		this.setBottomObj("Common/WhiteBg", ref this.goStillEvent);
		this.goStillEvent.GetComponent<UISprite>().depth = 70;
		this.setStill("still_22");
		yield return new WaitForSeconds(3f);
		ctrlTalk(iTalk, true, true);
	}

	/// <summary>
	/// Replaces goBg with a black layer at depth 30 and moves any event still to depth 68 with its
	/// alpha tween enabled. After 2 s it grants archive_02 if index 1 is "0"; otherwise it skips
	/// talks 42 and 46 and goes to the ending title.
	/// </summary>
	IEnumerator scGetArchive()
	{
		setBottomObj("Common/BlackBg", ref this.goBg);
		goBg.GetComponent<UISprite>().depth = 30;
		if (this.goStillEvent != null)
		{
			goStillEvent.GetComponent<UISprite>().depth = 68;
			goStillEvent.GetComponent<TweenAlpha>().enabled = true;
		}
		yield return new WaitForSeconds(2f);
		if (PlayerPrefs.GetString("ArchiveItem").Substring(1, 1) == "0")
		{
			this.ctrlGetArchive(new string[]
			{
				"archive_02"
			});
		}
		else
		{
			StartCoroutine("scEndingTitleShow");
		}
	}

	/// <summary>
	/// goAllNotActive stays on for the whole sequence, 3 + 0.9 + 5 + 3 + 64 = 75.9 s. During that
	/// time the title fades over 3 s, the BGM stops with a 3 s fade, the fade object is removed and
	/// the credits start.
	/// </summary>
	IEnumerator scEndingTitleShow()
	{
		AppManager.instance.bEndingFlg = false;
		Destroy(this.goArchiveItem);
		this.goArchiveItem = null;
		this.setBottomObj("Common/EndingTitle", ref this.goEndingTitle);
		GC_GameManager.goAllNotActive.SetActive(true);
		yield return new WaitForSeconds(3f);
		this.goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending08";
		yield return new WaitForSeconds(0.9f);
		this.goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);
		yield return new WaitForSeconds(5f);
		goEndingTitle.transform.Find("Title").gameObject.GetComponent<TweenAlpha>().PlayReverse();
		goEndingTitle.transform.Find("Title").gameObject.GetComponent<TweenAlpha>().duration = 3f;
		AudioManager.instance._StopEffect("yasashi", 3f);
		yield return new WaitForSeconds(3f);
		Destroy(goFadeInOut);
		goFadeInOut = null;
		startCredit();
		yield return new WaitForSeconds(64f);
		GC_GameManager.goAllNotActive.SetActive(false);
	}

	/// <summary>
	/// Plays the credits music and builds the credits object into goEndingCre.
	/// </summary>
	private void startCredit()
	{
		AudioManager.instance._Play("endingnormal");
		this.setBottomObj("Common/Ending", ref this.goEndingCre);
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
		this.resetStandChara();
		base.setStandChara(strCharaNum);
		this.chkComment(strCharaNum);
	}

	private IEnumerator scStartBlackTalk(int iTalk)
	{
		setBottomObj("Common/FadeInOut3");
		yield return new WaitForSeconds(3f);
		this.setBottomObj("Common/BlackBg", ref this.goStillEvent);
		this.goStillEvent.GetComponent<UISprite>().depth = 60;
		yield return new WaitForSeconds(3f);
		ctrlTalk(iTalk, true, true);
	}

	/// <summary>
	/// archive_02 starts talk 42, writes index 1 and sets bArchiveItem2. archive_07 starts talk 46,
	/// first destroys the archive_02 object still on screen, writes index 13 and sets
	/// bArchiveItem5. Any other name does nothing.
	/// </summary>
	protected override void ctrlGetArchive(string[] strTargetArchiveItem)
	{
		string strArchiveItem = strTargetArchiveItem[0];
		if (strArchiveItem != "archive_02")
		{
			if (!(strArchiveItem == "archive_07"))
			{
				return;
			}
			base.ctrlTalk(46, true, true);
			if (GC_GameManager.goOverRay.activeSelf)
			{
				GC_GameManager.goOverRay.SetActive(false);
			}
			Destroy(this.goArchiveItem);
			this.goArchiveItem = null;
			base.setMiddleObj("Archive/archive_07", ref this.goArchiveItem);
			PlayerPrefs.SetString("ArchiveNew", "1");
			base.upDateStringPrefs("ArchiveItem", 13, 14);
			base.bArchiveItem5 = true;
		}
		else
		{
			ctrlTalk(42, true, true);
			if (GC_GameManager.goOverRay.activeSelf)
			{
				GC_GameManager.goOverRay.SetActive(false);
			}
			base.setMiddleObj("Archive/archive_02", ref this.goArchiveItem);
			PlayerPrefs.SetString("ArchiveNew", "1");
			base.upDateStringPrefs("ArchiveItem", 1, 14);
			base.bArchiveItem2 = true;
			return;
		}
	}

	private void setEndingTitleAfter()
	{
		// Needs goEndingCre from startCredit; before the credits exist this lookup has no object
		// to read.
		goEndingCre.transform.Find("Particle").gameObject.SetActive(false);
		nextScene(new string[]
		{
			"Title"
		});
	}
}
