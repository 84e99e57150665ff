/*
 * Runs one stage of the game. It sets the starting background, item list, movable places and
 * sounds, then opens with talk 1 after four seconds. Taps on background colliders while the search
 * menu is open start talks by number and set four check flags. Once all four checks and the
 * archive item are done, chkEvent plays talk 197 and hides Makoto for the rest of the stage.
 * setEndTalkOption reacts to the number of each finished talk. Gallery and archive progress live
 * in PlayerPrefs strings that are read one character at a time with Substring and written through
 * upDateStringPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyLib;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class Stg4 : StgBase
{
	/// <summary>
	/// Set when the Tukue collider is examined. It is one of the four checks chkEvent requires,
	/// together with bChkTV, bChkTana and bChkMakoto.
	/// </summary>
	private bool bChkTukue;

	private bool bChkTV;

	private bool bChkTana;

	private bool bChkMakoto;

	/// <summary>
	/// Set when the four-check event fires. It keeps Makoto hidden when background 26 is rebuilt,
	/// and it stops chkEvent from firing a second time.
	/// </summary>
	private bool bBg26Comp;

	/// <summary>
	/// Counts Makoto talks after the ending is cleared. setChara07Talk caps it at 11, so it never
	/// passes the last switch case.
	/// </summary>
	private int iChara07TalkCounter;

	private string bImigoTalkStatus;

	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		// Starts on background 21 with item30 already held. Selecting item30 on Makoto leads to
		// talk 373 in setBgCollider.
		this.iNowBg = 21;
		this.listStrItem.Add("item30");
		this.setObjBaseBg21();
		this.bMoveInPossible = true;
		this.setButtonColorGray();
		this.listGoMovePossiblePlace.AddRange(new GameObject[]
		{
			GC_GameManager.goTorii,
			GC_GameManager.goTyouzusya,
			GC_GameManager.goSandou,
			GC_GameManager.goRoumon
		});
		AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("walk", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("dash", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("bashi", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("katan", enumSoundType.SE, false, 1f, false);
		// Talk data is loaded before the coroutine that plays talk 1 four seconds later.
		this.setCsvData();
		base.StartCoroutine("scFirstAction");
	}

	protected override void setObjOpteBg26()
	{
		// Makoto is shown only until the four-check event has completed.
		if (this.bBg26Comp)
		{
			this.goBg.transform.Find("Makoto").gameObject.SetActive(false);
		}
		else
		{
			this.goBg.transform.Find("Makoto").gameObject.SetActive(true);
		}
		// Character index 5 of GalleryCard1Flg holds this card's flag. The pickup appears only
		// while that flag is "0" and the card has not been taken this run, and ctrlGetCard sets
		// both when it is taken.
		string strCard1Flg = PlayerPrefs.GetString("GalleryCard1Flg");
		if (!this.bCardItem6 && strCard1Flg.Substring(5, 1) == "0")
		{
			this.goBg.transform.Find("CardMakoto1").gameObject.SetActive(true);
		}
	}

	private IEnumerator scFirstAction()
	{
		yield return new WaitForSeconds(4f);
		this.ctrlTalk(1, true, true);
		yield break;
	}

	/// <summary>
	/// Plays a fade object and waits 4 s. It then switches to background 2, tints haikei1 pink and
	/// clears the black-screen text, and waits another 4 s before replaying talk 1.
	/// </summary>
	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play("button");
		this.setBottomObj("Common/FadeInOut4");
		yield return new WaitForSeconds(4f);
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
		this.setObjBaseBg2();
		this.setObjOpteBg2();
		this.goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(253, 177, 177, byte.MaxValue);
		this.resetBlackScreenText();
		yield return new WaitForSeconds(4f);
		this.ctrlTalk(1, true, true);
		yield break;
	}

	/// <summary>
	/// Receives the number of a talk that has just ended and always starts scAutoFadeMoveTalk. Talk
	/// 123 grants the archive item, 188 may grant card 2, 366 goes to the result and 382 shows
	/// Makoto again.
	/// </summary>
	protected override void setEndTalkOption(string[] strArrArg)
	{
		base.StartCoroutine("scAutoFadeMoveTalk", strArrArg);
		string strTalkNo = strArrArg[0].ToString();
		if (strTalkNo != null)
		{
			if (!(strTalkNo == "123"))
			{
				if (!(strTalkNo == "188"))
				{
					if (strTalkNo != "366")
					{
						if (strTalkNo == "382")
						{
							this.goBg.transform.Find("Makoto").gameObject.SetActive(true);
						}
					}
					else
					{
						base.StartCoroutine("scGoToResult");
					}
				}
				else
				{
					// Card 2 is granted only when card 1's flag is "1", card 2's flag is "0" and
					// the ending is cleared. Talk 188 is the tenth step of setChara07Talk, which
					// needs the same card 1 and ending state.
					string strCard1Flg = PlayerPrefs.GetString("GalleryCard1Flg");
					string strCard2Flg = PlayerPrefs.GetString("GalleryCard2Flg");
					if (strCard1Flg.Substring(5, 1) == "1" && strCard2Flg.Substring(5, 1) == "0" && this.bEndingComp)
					{
						this.ctrlGetCard(new string[]
						{
							"card_makoto",
							"2"
						});
					}
				}
			}
			else
			{
				// bArchiveItem1 is set on both paths. If the first character of ArchiveItem is
				// already not "0", chkEvent runs at once; otherwise ctrlGetArchive shows the item.
				this.bArchiveItem1 = true;
				if (PlayerPrefs.GetString("ArchiveItem").Substring(0, 1) == "0")
				{
					this.ctrlGetArchive(new string[]
					{
						"archive_01"
					});
				}
				else
				{
					this.chkEvent();
				}
			}
		}
	}

	/// <summary>
	/// Any shown card object is destroyed first. The event needs all four checks and the archive
	/// flag, and it needs bBg26Comp to still be false. It then plays talk 197 and sets bBg26Comp,
	/// so it fires once.
	/// </summary>
	protected override void chkEvent()
	{
		if (this.goCardItem != null)
		{
			UnityEngine.Object.Destroy(this.goCardItem);
			this.goCardItem = null;
		}
		if (this.bChkTukue && this.bChkTana && this.bChkTV && this.bChkMakoto && !this.bBg26Comp && this.bArchiveItem1)
		{
			if (this.goArchiveItem != null)
			{
				UnityEngine.Object.Destroy(this.goArchiveItem);
				this.goArchiveItem = null;
			}
			this.bTalkingFlg = true;
			this.ctrlTalk(197, true, true);
			this.goBg.transform.Find("Makoto").gameObject.SetActive(false);
			this.bBg26Comp = true;
		}
	}

	/// <summary>
	/// Does nothing unless the search menu is open. Each collider plays a click, starts its talk
	/// and sets its check flag. chkEvent is not called from here.
	/// </summary>
	protected override void setBgCollider(string[] strArrArgs)
	{
		if (!this.bSearchMenuOpen)
		{
			return;
		}
		string strColliderName = strArrArgs[0].ToString();
		if (strColliderName != null)
		{
			if (!(strColliderName == "Tukue"))
			{
				if (!(strColliderName == "TV"))
				{
					if (strColliderName != "Tana")
					{
						if (strColliderName == "Makoto")
						{
							AudioManager.instance._Play("button");
							// With item30 selected, Makoto is hidden and talk 373 plays. This path
							// leaves bChkMakoto unchanged.
							if (this.strSelectItemName == "item30")
							{
								this.goBg.transform.Find("Makoto").gameObject.SetActive(false);
								this.ctrlTalk(373, true, true);
							}
							else
							{
								this.setChara07Talk();
								this.bChkMakoto = true;
							}
						}
					}
					else
					{
						AudioManager.instance._Play("button");
						this.ctrlTalk(122, true, true);
						this.bChkTana = true;
					}
				}
				else
				{
					AudioManager.instance._Play("button");
					this.ctrlTalk(114, true, true);
					this.bChkTV = true;
				}
			}
			else
			{
				AudioManager.instance._Play("button");
				this.ctrlTalk(106, true, true);
				this.bChkTukue = true;
			}
		}
	}

	/// <summary>
	/// Highlights the chosen "Ans" object and blocks input for 1 s, then destroys the menu and
	/// hides the talk box. The next talk is chosen by the exact prompt text and the answer number.
	/// For example, prompt "I……" with answer 2 gives talk 245. Any unmatched pair starts no talk.
	/// </summary>
	private IEnumerator setQuestionAns(string[] strArrArgs)
	{
		AudioManager.instance._Play("button");
		GameObject goAnswer = this.goQuestionMenu.transform.Find("Ans" + strArrArgs[0].ToString()).gameObject;
		goAnswer.GetComponent<TweenColor>().enabled = true;
		GC_GameManager.goAllNotActive.SetActive(true);
		yield return new WaitForSeconds(1f);
		GC_GameManager.goAllNotActive.SetActive(false);
		UnityEngine.Object.Destroy(this.goQuestionMenu);
		this.goQuestionMenu = null;
		GC_GameManager.C_TalkObj.goParrent.SetActive(false);
		string strPrompt = GC_GameManager.uilFullLabel.text;
		if (strPrompt == "I…")
		{
			if (strArrArgs[0].ToString() == "3")
			{
				this.ctrlTalk(34, true, true);
				yield break;
			}
			if (strArrArgs[0].ToString() == "4")
			{
				this.ctrlTalk(25, true, true);
				yield break;
			}
		}
		else if (strPrompt == "I……")
		{
			if (strArrArgs[0].ToString() == "3")
			{
				this.ctrlTalk(208, true, true);
				yield break;
			}
			if (strArrArgs[0].ToString() == "4")
			{
				this.ctrlTalk(226, true, true);
				yield break;
			}
			if (strArrArgs[0].ToString() == "2")
			{
				this.ctrlTalk(245, true, true);
				yield break;
			}
		}
		else if (strPrompt == "I………")
		{
			if (strArrArgs[0].ToString() == "3")
			{
				this.ctrlTalk(307, true, true);
				yield break;
			}
			if (strArrArgs[0].ToString() == "4")
			{
				this.ctrlTalk(321, true, true);
			}
		}
		yield break;
	}

	/// <summary>
	/// Before card 1's flag is "1" and the ending is cleared, this always plays talk 132 and leaves
	/// the counter alone. After that, taps step through the talks: the first gives 132, the tenth
	/// gives 188, and every later tap gives 132 because the counter stays at 11.
	/// </summary>
	private void setChara07Talk()
	{
		if (PlayerPrefs.GetString("GalleryCard1Flg").Substring(5, 1) != "1" || !this.bEndingComp)
		{
			this.ctrlTalk(132, true, true);
			return;
		}
		if (this.iChara07TalkCounter < 11)
		{
			this.iChara07TalkCounter++;
		}
		switch (this.iChara07TalkCounter)
		{
		case 1:
			this.ctrlTalk(132, true, true);
			return;
		case 2:
			this.ctrlTalk(140, true, true);
			return;
		case 3:
			this.ctrlTalk(146, true, true);
			return;
		case 4:
			this.ctrlTalk(152, true, true);
			return;
		case 5:
			this.ctrlTalk(158, true, true);
			return;
		case 6:
			this.ctrlTalk(164, true, true);
			return;
		case 7:
			this.ctrlTalk(170, true, true);
			return;
		case 8:
			this.ctrlTalk(176, true, true);
			return;
		case 9:
			this.ctrlTalk(182, true, true);
			return;
		case 10:
			this.ctrlTalk(188, true, true);
			return;
		case 11:
			this.ctrlTalk(132, true, true);
			return;
		default:
			this.ctrlTalk(132, true, true);
			return;
		}
	}

	/// <summary>
	/// Handles archive_01 only. It plays talk 124, hides the overlay and creates the object in
	/// goArchiveItem, which chkEvent later destroys.
	/// </summary>
	protected override void ctrlGetArchive(string[] strTargetArchiveItem)
	{
		string strArchiveName = strTargetArchiveItem[0];
		if (strArchiveName != null && strArchiveName == "archive_01")
		{
			this.ctrlTalk(124, true, true);
			if (GC_GameManager.goOverRay.activeSelf)
			{
				GC_GameManager.goOverRay.SetActive(false);
			}
			base.setMiddleObj("Archive/archive_01", ref this.goArchiveItem);
			this.upDateStringPrefs("ArchiveItem", 0, 14);
		}
	}

	/// <summary>
	/// Takes a card name and a number as arguments. The Analytics event is sent before any check,
	/// so it is logged even when both cards are already held. Card 1 plays talk 386 and hides the
	/// pickup. Card 2 swaps the number sprite and plays talk 389.
	/// </summary>
	protected override void ctrlGetCard(string[] strTargetCardItem)
	{
		Analytics.CustomEvent("Gallery_GetCard", new Dictionary<string, object>
		{
			{
				strTargetCardItem[0],
				strTargetCardItem[1]
			}
		});
		AudioManager.instance._Play("start");
		string strCardName = strTargetCardItem[0];
		if (strCardName != null)
		{
			if (strCardName == "card_makoto")
			{
				if (this.bCardItem6 && this.bCard2Item6)
				{
					return;
				}
				base.setMiddleObj("Card/card_makoto", ref this.goCardItem);
				PlayerPrefs.SetString("GalleryNew", "1");
				if (strTargetCardItem[1] == "1")
				{
					this.bCardItem6 = true;
					this.upDateStringPrefs("GalleryCard1Flg", 5, 9);
					this.ctrlTalk(386, true, true);
					this.goBg.transform.Find("CardMakoto1").gameObject.SetActive(false);
				}
				else if (strTargetCardItem[1] == "2")
				{
					this.bCard2Item6 = true;
					this.goCardItem.transform.Find("number").gameObject.GetComponent<UISprite>().spriteName = "gyallery_icon_flame_2";
					this.upDateStringPrefs("GalleryCard2Flg", 5, 9);
					this.ctrlTalk(389, true, true);
				}
				if (GC_GameManager.goOverRay.activeSelf)
				{
					GC_GameManager.goOverRay.SetActive(false);
					return;
				}
			}
		}
	}
}
