/*
 * Runs a further ending scene on background 11, advancing through numbered talks from talk 1,
 * which starts after 4 s. setNextTalkOpt adds a white fade when talk 36 advances, and
 * setEndTalkOption sends talk 37 to scGetArchive. ctrlGetArchive grants archive_06 and archive_07
 * and starts talks 44 and 49. An already-owned archive and the final talk both lead to
 * scEndingTitleShow, which plays the title and the credits and may then show a review popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ED9 : StgBase
{
	bool bFirstTalk;
	GameObject goEndingTitle;
	GameObject goGrayScreen;
	GameObject goEndingCre;

	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		iNowBg = 11;
		setObjBaseBg11();
		setObjOpteBg11();
		AudioManager.instance._SetData("yasashi", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("endingtrue", enumSoundType.BGM, false, 1f, false);
		AudioManager.instance._SetData("start", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("dosa", enumSoundType.SE, false, 1f, false);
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
		// Talk 37 is the usual way in; talks 44 and 49 follow the grants started by
		// ctrlGetArchive.
		switch (strArrArg[0].ToString())
		{
		case "37":
			this.bEndFooterMenuLock = true;
			this.setButtonColorGray();
			base.StartCoroutine("scGetArchive");
			break;
		case "49":
			StartCoroutine("scEndingTitleShow");
			break;
		case "44":
			// Index 13 is archive_07's flag, the same one ED8 reads, so owning it from either
			// ending skips the grant here.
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
		}
	}

	/// <summary>
	/// Unlike ED8, the event still's alpha tween is played in reverse rather than enabled. The
	/// still normally comes from the white fade stored at talk 36.
	/// </summary>
	IEnumerator scGetArchive()
	{
		this.setBottomObj("Common/BlackBg", ref this.goBg);
		goBg.GetComponent<UISprite>().depth = 30;
		if (this.goStillEvent != null)
		{
			goStillEvent.GetComponent<UISprite>().depth = 68;
			goStillEvent.GetComponent<TweenAlpha>().PlayReverse();
		}
		yield return new WaitForSeconds(2f);
		// Index 12 holds archive_06's flag; "0" grants it and leads to talk 44, otherwise the
		// ending title shows at once.
		if (PlayerPrefs.GetString("ArchiveItem").Substring(12, 1) == "0")
		{
			this.ctrlGetArchive(new string[]
			{
				"archive_06"
			});
		}
		else
		{
			StartCoroutine("scEndingTitleShow");
		}
	}

	/// <summary>
	/// Same 75.9-second title and credits timing as in ED8, using the sprite ending09. After
	/// goAllNotActive is turned off, the review popup may appear.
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
		this.goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending09";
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
		// PlayerPrefs.GetInt returns 0 for a missing key, so the popup shows until Review is saved
		// as non-zero. setReview is attached to the popup button by name.
		if (PlayerPrefs.GetInt("Review") == 0)
		{
			setPopUp("Thank you for playing Yotsume God. We'd like your reviews.", "Review", "");
			setPopUpBtnAddFunc("setReview");
		}
	}

	private void startCredit()
	{
		AudioManager.instance._Play("endingtrue");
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

	/// <summary>
	/// The white fade object is kept in goStillEvent, which scGetArchive later tweens when talk 37
	/// ends.
	/// </summary>
	protected override void setNextTalkOpt(string[] strArrTalkNo)
	{
		if (strArrTalkNo[0].ToString() == "36")
		{
			setBottomObj("Common/FadeOutWhiteDepthLow", ref this.goStillEvent);
		}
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
	/// archive_06 starts talk 44 and writes index 12; archive_07 removes the previous item, starts
	/// talk 49 and writes index 13. Both set bArchiveItem5, and any other name returns.
	/// </summary>
	protected override void ctrlGetArchive(string[] strTargetArchiveItem)
	{
		string strArchiveItem = strTargetArchiveItem[0];
		if (strArchiveItem != "archive_06")
		{
			if (!(strArchiveItem == "archive_07"))
			{
				return;
			}
			ctrlTalk(49, true, true);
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
			ctrlTalk(44, true, true);
			if (GC_GameManager.goOverRay.activeSelf)
			{
				GC_GameManager.goOverRay.SetActive(false);
			}
			base.setMiddleObj("Archive/archive_06", ref this.goArchiveItem);
			PlayerPrefs.SetString("ArchiveNew", "1");
			base.upDateStringPrefs("ArchiveItem", 12, 14);
			bArchiveItem5 = true;
			return;
		}
	}

	private void setEndingTitleAfter()
	{
		goEndingCre.transform.Find("Particle").gameObject.SetActive(false);
		nextScene(new string[]
		{
			"Title"
		});
	}
}
