/*
 * Runs another stage on the same base. It starts on background 33 with Item30 held, registers the
 * stage's sounds and plays talk 1 after four seconds. Most methods respond to base events by
 * number. Ending talk 152 goes to the result, and talks 107 and 110 change the background colour.
 * Question answers and talk-menu topics pick the next talk. Combining items in the zoom view turns
 * item4 plus item5 into item6, and item7 into item8. A status string for character 40 is updated
 * by setTalkMenuSelect and read by chkComment to show or hide the comment marker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyLib;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Stg5 : StgBase
{
	private string bImigoTalkStatus;

	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		this.iNowBg = 33;
		this.listStrItem.Add("Item30");
		this.setObjBaseBg33();
		this.bMoveInPossible = true;
		this.setButtonColorGray();
		this.listGoMovePossiblePlace.AddRange(new GameObject[]
		{
			GC_GameManager.goTorii,
			GC_GameManager.goTyouzusya,
			GC_GameManager.goSandou,
			GC_GameManager.goRoumon
		});
		// Registers five BGM tracks and ten sound effects by name with AudioManager.
		AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("higan", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("tansaku", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("no", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("huan", enumSoundType.BGM, false, 0.8f, true);
		AudioManager.instance._SetData("gako", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("kankaku", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("dash", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pinpon", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("walk", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("heart", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("bashi", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("suzu", enumSoundType.SE, false, 1f, false);
		this.setCsvData();
		base.StartCoroutine("scFirstAction");
	}

	/// <summary>
	/// Has an empty body, so nothing stage-specific is set for background 26 here.
	/// </summary>
	protected override void setObjOpteBg26()
	{
	}

	/// <summary>
	/// Only character "40" is handled. The comment marker shows unless the status string is exactly
	/// "1100"; other characters leave the marker as it is.
	/// </summary>
	protected override void chkComment(string strTargetCharaNum)
	{
		if (strTargetCharaNum == "40")
		{
			if (this.strImigoTalkStatus != "1100")
			{
				GC_GameManager.goComment.SetActive(true);
				return;
			}
			GC_GameManager.goComment.SetActive(false);
		}
	}

	private IEnumerator scFirstAction()
	{
		yield return new WaitForSeconds(4f);
		this.ctrlTalk(1, true, true);
		yield break;
	}

	/// <summary>
	/// Fades, waits 4 s and switches to background 2 with haikei1 tinted pink. After another 4 s it
	/// replays talk 1.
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
	/// Talk 152 ending goes to the result. Any still image is destroyed after every ended talk,
	/// whatever its number.
	/// </summary>
	protected override void setEndTalkOption(string[] strArrArg)
	{
		base.StartCoroutine("scAutoFadeMoveTalk", strArrArg);
		if (strArrArg[0].ToString() == "152")
		{
			base.StartCoroutine("scGoToResult");
		}
		if (this.goStill != null)
		{
			UnityEngine.Object.Destroy(this.goStill);
			this.goStill = null;
		}
	}

	protected override void chkEvent()
	{
	}

	/// <summary>
	/// Talk 107 enables the background's TweenColor. Talk 110 skips the inner return, falls through
	/// and resets the background to opaque white. Every other number returns without a change.
	/// </summary>
	protected override void setNextTalkOpt(string[] strArrTalkNo)
	{
		string strTalkNo = strArrTalkNo[0].ToString();
		if (strTalkNo != null)
		{
			if (!(strTalkNo == "107"))
			{
				if (!(strTalkNo == "110"))
				{
					return;
				}
			}
			else
			{
				this.goBg.GetComponent<TweenColor>().enabled = true;
				return;
			}
		}
		this.goBg.GetComponent<UISprite>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
	}

	/// <summary>
	/// Blocks input, plays the key sound and hides the gate. It waits 2 s, then starts talk 298 and
	/// unblocks input.
	/// </summary>
	private IEnumerator scOpenRoumon()
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		AudioManager.instance._Play("keyopen");
		this.goBg.transform.Find("Roumon_Mon").gameObject.SetActive(false);
		yield return new WaitForSeconds(2f);
		this.ctrlTalk(298, true, true);
		GC_GameManager.goAllNotActive.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Shows the zoomed water directly at water3, the frame that scKomainuKaijyo reaches only at
	/// the end of its animation.
	/// </summary>
	private void setTyouzuZmWater()
	{
		this.goZmBg.transform.Find("ZmWater").gameObject.SetActive(true);
		this.goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
	}

	/// <summary>
	/// Steps the still's water through water, water2 and water3 at 1 s intervals. It then plays
	/// talk 380 and refreshes the background 7 options.
	/// </summary>
	private IEnumerator scKomainuKaijyo()
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		yield return new WaitForSeconds(1f);
		AudioManager.instance._Play("water");
		this.goStill.transform.Find("ZmWater").gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		this.goStill.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water2";
		yield return new WaitForSeconds(1f);
		this.goStill.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
		yield return new WaitForSeconds(1f);
		this.ctrlTalk(380, true, true);
		this.setObjOpteBg7();
		yield break;
	}

	/// <summary>
	/// Follows the same answer flow as other stages. Only the prompt "……" is matched: answer 3
	/// gives talk 30 and answer 4 gives talk 46.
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
		if (strPrompt != null && strPrompt == "……")
		{
			if (strArrArgs[0].ToString() == "3")
			{
				this.ctrlTalk(30, true, true);
			}
			else if (strArrArgs[0].ToString() == "4")
			{
				this.ctrlTalk(46, true, true);
			}
		}
		yield break;
	}

	/// <summary>
	/// strArrArgs[0] is the zoomed target item and strSelectItemName is the item in hand. Nothing
	/// happens when no item is selected. item4 and item5 used on each other become item6. The icons
	/// and the target's zoom object are destroyed and both names are removed from listStrItem
	/// before ctrlGetItem adds item6 and setItemBox rebuilds the box.
	/// </summary>
	protected override void setItemGousei(string[] strArrArgs)
	{
		if (this.strSelectItemName == "")
		{
			return;
		}
		string strTargetItem = strArrArgs[0].ToString();
		if (strTargetItem == "item4")
		{
			if (this.strSelectItemName == "item5")
			{
				AudioManager.instance._Play("get");
				UnityEngine.Object.Destroy(GameObject.Find("item4icon(Clone)"));
				UnityEngine.Object.Destroy(GameObject.Find("item5icon(Clone)"));
				UnityEngine.Object.Destroy(GameObject.Find("ZmItem_item4(Clone)"));
				this.listStrItem.Remove("item4");
				this.listStrItem.Remove("item5");
				GC_GameManager.bZmItemSelect = false;
				GC_GameManager.bItemSelect = false;
				this.ctrlGetItem(new string[]
				{
					"item6"
				});
				MyLib.MyMethod.setDestroyTag("ItemIcon");
				GC_GameManager.bItemSelect = false;
				this.setItemBox();
			}
		}
		else if (strTargetItem == "item5")
		{
			if (this.strSelectItemName == "item4")
			{
				AudioManager.instance._Play("get");
				UnityEngine.Object.Destroy(GameObject.Find("item4icon(Clone)"));
				UnityEngine.Object.Destroy(GameObject.Find("item5icon(Clone)"));
				UnityEngine.Object.Destroy(GameObject.Find("ZmItem_item5(Clone)"));
				this.listStrItem.Remove("item4");
				this.listStrItem.Remove("item5");
				GC_GameManager.bZmItemSelect = false;
				this.ctrlGetItem(new string[]
				{
					"item6"
				});
				MyLib.MyMethod.setDestroyTag("ItemIcon");
				GC_GameManager.bItemSelect = false;
				this.setItemBox();
			}
		}
		else if (strTargetItem == "item7")
		{
			AudioManager.instance._Play("get");
			UnityEngine.Object.Destroy(GameObject.Find("item7icon(Clone)"));
			UnityEngine.Object.Destroy(GameObject.Find("ZmItem_item7(Clone)"));
			this.listStrItem.Remove("item7");
			GC_GameManager.bZmItemSelect = false;
			this.ctrlGetItem(new string[]
			{
				"item8"
			});
			MyLib.MyMethod.setDestroyTag("ItemIcon");
			GC_GameManager.bItemSelect = false;
			this.setItemBox();
		}
	}

	/// <summary>
	/// Plays the talk for the closed zoom item. If the talk came from search mode, or otherwise
	/// from file mode, that menu's Reset button is rebound to closeFooterMenu with the menu name
	/// and "SoundOn".
	/// </summary>
	protected override void destroyZmItemTalkOpt(string[] strArrArgs)
	{
		switch (strArrArgs[0].ToString())
		{
		case "item4":
			this.ctrlTalk(85, true, true);
			break;
		case "item5":
			this.ctrlTalk(250, true, true);
			break;
		case "item6":
			this.ctrlTalk(260, true, true);
			break;
		case "item7":
			this.ctrlTalk(281, true, true);
			break;
		case "item8":
			this.ctrlTalk(290, true, true);
			break;
		}
		if (this.bSearchModeTalking)
		{
			this.goTmp2 = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
			MyLib.MyMethod.setBm(ref this.goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"Search",
				"SoundOn"
			}, false);
			return;
		}
		if (this.bFileModeTalking)
		{
			this.goTmp2 = GC_GameManager.goFileMenu.transform.Find("Reset").gameObject;
			MyLib.MyMethod.setBm(ref this.goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"File",
				"SoundOn"
			}, false);
		}
	}

	/// <summary>
	/// Takes a topic and a character number. The menu is always destroyed and the footer shown. For
	/// character 40, topic 1 plays talk 156 and updates status position 1, and topic 2 plays talk
	/// 179 and updates position 2.
	/// </summary>
	protected override void setTalkMenuSelect(string[] strArrArgs)
	{
		AudioManager.instance._Play("button");
		UnityEngine.Object.Destroy(this.goTalkMenu);
		this.goTalkMenu = null;
		GC_GameManager.goFooter.SetActive(true);
		string strTopic = strArrArgs[0].ToString();
		if (strTopic == "1")
		{
			if (strArrArgs[1].ToString() == "40")
			{
				this.ctrlTalk(156, true, true);
				this.strImigoTalkStatus = base.setStatusChage(this.strImigoTalkStatus, 1);
			}
		}
		else if (strTopic == "2")
		{
			if (strArrArgs[1].ToString() == "40")
			{
				this.ctrlTalk(179, true, true);
				this.strImigoTalkStatus = base.setStatusChage(this.strImigoTalkStatus, 2);
			}
		}
	}

	/// <summary>
	/// Has an empty body, so no zoom-background options are reset on this stage.
	/// </summary>
	protected override void resetBgZmOpt()
	{
	}
}
