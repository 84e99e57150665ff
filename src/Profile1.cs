/*
 * Plays a profile scene on background 37. Talk 1 starts after 4 s; then scStartStg shows three
 * lines of black-screen text and names scStartStg2, which starts talk 12 under a white fade. When
 * talk 22 ends, the white fade runs again over 4 s. When talk 37 ends, the scene clears
 * bProfileFlg and moves to the Mypage scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Profile1 : StgBase
{
	bool bFirstTalk;
	GameObject goEndingTitle;
	GameObject goGrayScreen;

	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		iNowBg = 37;
		setObjBaseBg37();
		setObjOpteBg37();
		AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("yasashi", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("pikon2", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._Play("kaisoubgm");
		strBeforBGMName = "kaisoubgm";
		setProfileCsvData();
		setButtonColorGray();
		StartCoroutine("scFirstAction");
	}

	IEnumerator scFirstAction()
	{
		yield return new WaitForSeconds(4f);
		ctrlTalk(1, true, true);
	}

	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play("button");
		GC_GameManager.goTap.SetActive(false);
		setBottomObj("Common/FadeInOut2");
		yield return new WaitForSeconds(2f);
		Destroy(goOpeningText);
		goOpeningText = null;
		yield return new WaitForSeconds(2f);
		// Passes the three text lines, a 5-second value and scStartStg2 as the coroutine that
		// continues.
		StartCoroutine(scBlackScreenText("Yotsume's soul", "Please turn back the clock.", "Please grant me the wish.", 5f, "scStartStg2", ""));
	}

	public IEnumerator scStartStg2()
	{
		AudioManager.instance._Play("button");
		setBottomObj("Common/FadeInOut4");
		GC_GameManager.goTap.SetActive(false);
		yield return new WaitForSeconds(4f);
		Destroy(goStillEvent);
		goStillEvent = null;
		GC_GameManager.goBlackScreen.SetActive(true);
		setButtonColorGray();
		Destroy(goOpeningText);
		goOpeningText = null;
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
		resetBlackScreenText();
		yield return new WaitForSeconds(4f);
		ctrlTalk(12, true, true);
		// The fade is stored in goStillEvent, replacing the object destroyed earlier in this
		// coroutine.
		setBottomObj("Common/FadeOutWhiteDepthLow", ref this.goStillEvent);
	}

	protected override void setEndTalkOption(string[] strArrArg)
	{
		base.StartCoroutine("scAutoFadeMoveTalk", strArrArg);
		if (this.goGrayScreen != null)
		{
			Destroy(this.goGrayScreen);
			this.goGrayScreen = null;
		}
		if (strArrArg[0].ToString() == "37")
		{
			this.bEndFooterMenuLock = true;
			this.setButtonColorGray();
			this.setEndingTitleAfter();
		}
	}

	/// <summary>
	/// Called with the number of the talk whose automatic fade runs; only talk 22 gets the white
	/// fade, with its alpha tween stretched to 4 s.
	/// </summary>
	protected override void scAutoFadeMoveTalkOpt(int iEndTalkNum)
	{
		if (iEndTalkNum == 22)
		{
			setBottomObj("Common/FadeOutWhiteDepthLow", ref this.goStillEvent);
			this.goStillEvent.GetComponent<TweenAlpha>().duration = 4f;
		}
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

	private void setEndingTitleAfter()
	{
		// bProfileFlg is cleared before the scene change so it no longer reads true once Mypage
		// loads.
		AppManager.instance.bProfileFlg = false;
		base.nextScene(new string[]
		{
			"Mypage"
		});
	}
}
