/*
 * Drives one ending scene as a chain of numbered talks. StartStg registers the sounds, loads the
 * ending talk data and starts talk 1 after a four-second delay. The base class then calls
 * setNextTalkOpt as a talk advances and setEndTalkOption when one ends, and each listed talk
 * number triggers the next step. For example, talk 90 leads to a still, then to talk 99 if
 * archive_04 is missing, then to talk 105 and the ending title. Coroutines are started by name
 * strings, so their method names must stay as they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ED7 : StgBase
{
	bool bFirstTalk;
	GameObject goEndingTitle;
	/// <summary>
	/// Gray overlay created when talk 30 advances; it is destroyed at talk 34 or as soon as any
	/// talk ends.
	/// </summary>
	GameObject goGrayScreen;

	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		// Registers each clip this scene plays by name; only huan starts now, and strBeforBGMName
		// records it as the current BGM.
		AudioManager.instance._SetData("huan", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pikon2", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("baby", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("openhonden", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("start", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._Play("huan");
		strBeforBGMName = "huan";
		setEDCsvData();
		setButtonColorGray();
		// Started by name: if scFirstAction were renamed, StartCoroutine would find no method and
		// talk 1 would never begin.
		StartCoroutine("scFirstAction");
	}

	/// <summary>
	/// Switches background 2 to its second look by hiding haikei1 and showing haikei2, so goBg must
	/// contain both children.
	/// </summary>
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

	/// <summary>
	/// Continues after talk 15's black-screen text. It fades for 2 s, swaps the stage to background
	/// 32, waits 2 s more and starts talk 16.
	/// </summary>
	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play("button");
		setBottomObj("Common/FadeInOut2");
		GC_GameManager.goTap.SetActive(false);
		yield return new WaitForSeconds(2f);
		// Objects are destroyed only after the fade covers the screen, and each field is set to
		// null so later null checks treat it as gone.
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

	/// <summary>
	/// strArrArg[0] holds the finished talk number. scAutoFadeMoveTalk always starts first and any
	/// gray overlay is cleared; talk numbers missing from the switch get only these two steps.
	/// </summary>
	protected override void setEndTalkOption(string[] strArrArg)
	{
		base.StartCoroutine("scAutoFadeMoveTalk", strArrArg);
		if (this.goGrayScreen != null)
		{
			Destroy(this.goGrayScreen);
			this.goGrayScreen = null;
		}
		switch (strArrArg[0].ToString())
		{
		case "15":
			this.setBGM("no");
			// The name scStartStg is handed over as the coroutine that continues this path.
			base.StartCoroutine(this.scBlackScreenText("――16 years ago in June.", "", "", 3f, "scStartStg", ""));
			break;
		case "99":
			// Talk 99 is the talk ctrlGetArchive starts for archive_04, so when it ends,
			// archive_05 is granted without a flag check.
			this.ctrlGetArchive(new string[]
			{
				"archive_05"
			});
			break;
		case "87":
			base.bEndFooterMenuLock = true;
			this.setButtonColorGray();
			base.StartCoroutine("scStartBlackTalk", 88);
			break;
		case "90":
			this.bEndFooterMenuLock = true;
			this.setButtonColorGray();
			base.StartCoroutine("scShowStill");
			break;
		case "105":
			base.StartCoroutine("scEndingTitleShow");
			break;
		}
	}

	IEnumerator scShowStill()
	{
		AudioManager.instance._Play("openhonden");
		yield return new WaitForSeconds(4f);
		setEffect("f");
		setStill("still_35");
		goStill.GetComponent<TweenAlpha>().duration = 0f;
		yield return new WaitForSeconds(1f);
		goStill.GetComponent<TweenAlpha>().duration = 5f;
		goStill.GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(5f);
		// Character 3 of the ArchiveItem save string is archive_04's flag: "0" grants it and leads
		// to talk 99, while any other value goes straight to the ending title.
		if (PlayerPrefs.GetString("ArchiveItem").Substring(3, 1) == "0")
		{
			this.ctrlGetArchive(new string[]
			{
				"archive_04"
			});
		}
		else
		{
			StartCoroutine("scEndingTitleShow");
		}
	}

	/// <summary>
	/// Clears bEndingFlg, removes any shown archive item and builds the title. After 3 s it shows
	/// the circle and sets the sprite to ending07; 0.9 s later the remaining parts appear, 3.9 s in
	/// all.
	/// </summary>
	IEnumerator scEndingTitleShow()
	{
		AppManager.instance.bEndingFlg = false;
		Destroy(this.goArchiveItem);
		this.goArchiveItem = null;
		this.setBottomObj("Common/EndingTitle", ref this.goEndingTitle);
		yield return new WaitForSeconds(3f);
		this.goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending07";
		yield return new WaitForSeconds(0.9f);
		this.goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
		this.goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);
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

	/// <summary>
	/// Keyed on the advancing talk number; each match returns at once, so only one branch runs.
	/// Talk 25 puts a black layer at depth 60, talk 30 adds the gray overlay and talk 34 removes
	/// it.
	/// </summary>
	protected override void setNextTalkOpt(string[] strArrTalkNo)
	{
		string strTalkNo = strArrTalkNo[0].ToString();
		if (strTalkNo == "47")
		{
			Destroy(this.goBg);
			this.goBg = null;
			base.setObjBaseBg10();
			base.setObjOpteBg10();
			return;
		}
		if (strTalkNo == "19")
		{
			this.goStill.GetComponent<TweenColor>().enabled = true;
			return;
		}
		if (strTalkNo == "25")
		{
			base.setBottomObj("Common/BlackBg", ref this.goStillEvent);
			this.goStillEvent.GetComponent<UISprite>().depth = 60;
			return;
		}
		if (strTalkNo == "30")
		{
			this.setBottomObj("Common/GrayScreen", ref this.goGrayScreen);
			return;
		}
		if (strTalkNo == "34")
		{
			Destroy(this.goGrayScreen);
			this.goGrayScreen = null;
		}
	}

	/// <summary>
	/// The talk number is the single argument a by-name coroutine accepts. With two 3-second waits,
	/// talk 88 begins 6 s after talk 87 ends.
	/// </summary>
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
	/// Handles only archive_04 and archive_05; any other name returns with no effect. Each case
	/// starts its follow-up talk (99 or 105), hides the overlay, shows the item, sets ArchiveNew to
	/// "1" and updates ArchiveItem at the item's index (3 or 11).
	/// </summary>
	protected override void ctrlGetArchive(string[] strTargetArchiveItem)
	{
		string strArchiveItem = strTargetArchiveItem[0];
		if (strArchiveItem != "archive_04")
		{
			if (!(strArchiveItem == "archive_05"))
			{
				return;
			}
			ctrlTalk(105, true, true);
			if (GC_GameManager.goOverRay.activeSelf)
			{
				GC_GameManager.goOverRay.SetActive(false);
			}
			// archive_04's object is still on screen from the earlier grant, so it is destroyed
			// before archive_05 takes over goArchiveItem.
			Destroy(this.goArchiveItem);
			this.goArchiveItem = null;
			base.setMiddleObj("Archive/archive_05", ref this.goArchiveItem);
			PlayerPrefs.SetString("ArchiveNew", "1");
			base.upDateStringPrefs("ArchiveItem", 11, 14);
		}
		else
		{
			ctrlTalk(99, true, true);
			if (GC_GameManager.goOverRay.activeSelf)
			{
				GC_GameManager.goOverRay.SetActive(false);
			}
			base.setMiddleObj("Archive/archive_04", ref this.goArchiveItem);
			PlayerPrefs.SetString("ArchiveNew", "1");
			base.upDateStringPrefs("ArchiveItem", 3, 14);
			return;
		}
	}

	private void setEndingTitleAfter()
	{
		nextScene(new string[]
		{
			"Title"
		});
	}
}
