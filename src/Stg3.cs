/*
 * Runs one stage of a point-and-click search game. StartStg seeds the item list, builds background
 * 7, registers sounds and starts the opening talk after a delay. Background taps go to
 * setBgCollider, which reacts only while the search menu is open and, by collider name, opens zoom
 * views, starts talk lines, picks up items or checks puzzles. Two puzzles keep their state in
 * private fields: a seven-tap eye sequence on a statue that reveals a match, and lighting both
 * lanterns with item8, which opens the gate. Further overrides handle item combining, the talk
 * menu for character "40" and a gallery card pickup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stg3 : StgBase
{
	private string bImigoTalkStatus;

	/// <summary>
	/// Holds eye taps as '1' for right and '0' for left. It is checked once it reaches seven
	/// characters and is cleared by resetBgZmOpt when the zoom view resets.
	/// </summary>
	private string strEyeGimikAns;

	/// <summary>
	/// Set once the eye sequence is solved. After that, eye taps are ignored and the statue shows
	/// the match instead of its mouth.
	/// </summary>
	private bool bEyeGimik;

	/// <summary>
	/// Lantern flags. Each is set once by using item8 on that lantern, and setObjOpteBg9 shows the
	/// lit sprite again whenever background 9 is rebuilt.
	/// </summary>
	private bool bTourouAkariHidari;

	private bool bTourouAkariMigi;

	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		// Marks background 7 as current before its base and optional objects are built.
		iNowBg = 7;
		listStrItem.Add("Item30");
		setObjBaseBg7();
		setObjOpteBg7();
		setButtonColorGray();
		// Places the player can move to from this stage.
		listGoMovePossiblePlace.AddRange(new GameObject[4]
		{
			GC_GameManager.goTorii,
			GC_GameManager.goTyouzusya,
			GC_GameManager.goSandou,
			GC_GameManager.goRoumon
		});
		AudioManager.instance._SetData("tansaku", enumSoundType.BGM, NotBatchControl: false, 1f, LoopFlg: true);
		AudioManager.instance._SetData("huan", enumSoundType.BGM, NotBatchControl: false, 0.8f, LoopFlg: true);
		AudioManager.instance._SetData("wahu", enumSoundType.BGM, NotBatchControl: false, 0.8f, LoopFlg: true);
		AudioManager.instance._SetData("bashi", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("pikon", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("doorclose", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("pera", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("dash", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("kaisou", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("don", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("safebutton", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("keyopen", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("match", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		AudioManager.instance._SetData("gako", enumSoundType.SE, NotBatchControl: false, 1f, LoopFlg: false);
		setCsvData();
		// Started by name so the opening talk waits for the coroutine's delay.
		StartCoroutine("scFirstAction");
	}

	protected override void setObjOpteBg7()
	{
		// The water loop runs at 0.2 here; the basin zoom raises it to 0.7, and resetBgZmOpt
		// lowers it back to 0.2.
		AudioManager.instance._Play("water");
		AudioManager.instance.chageVolume("water", 0.2f);
		goBg.transform.Find("Hisyaku1").gameObject.SetActive(false);
		goBg.transform.Find("Water").gameObject.SetActive(true);
		goBg.transform.Find("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_a2";
		goBg.transform.Find("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_un4";
	}

	protected override void setObjOpteBg8()
	{
		goBg.transform.Find("Hisyaku2").gameObject.SetActive(false);
		// The match appears only after the eye puzzle is solved and is hidden again once item7 is
		// taken; before the puzzle its state is left unchanged.
		if (bEyeGimik && bItem7Get)
		{
			goBg.transform.Find("Match").gameObject.SetActive(false);
		}
		else if (bEyeGimik && !bItem7Get)
		{
			goBg.transform.Find("Match").gameObject.SetActive(true);
		}
	}

	protected override void setObjOpteBg9()
	{
		// Once the memo has been taken it no longer shows, and any lantern already lit is shown as
		// lit.
		if (bItem4Get)
		{
			goBg.transform.Find("Roumon_Memo").gameObject.SetActive(false);
		}
		if (bTourouAkariMigi)
		{
			goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
		}
		if (bTourouAkariHidari)
		{
			goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
		}
	}

	protected override void setObjOpteBg10()
	{
		setCharaAllProcess("40");
	}

	protected override void chkComment(string strTargetCharaNum)
	{
		if (strTargetCharaNum == "40")
		{
			// The comment marker is hidden only when the talk status string equals "1100".
			if (strImigoTalkStatus != "1100")
			{
				GC_GameManager.goComment.SetActive(value: true);
			}
			else
			{
				GC_GameManager.goComment.SetActive(value: false);
			}
		}
	}

	private IEnumerator scFirstAction()
	{
		yield return new WaitForSeconds(4f);
		ctrlTalk(1);
	}

	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play("button");
		setBottomObj("Common/FadeInOut4");
		yield return new WaitForSeconds(4f);
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
		setObjBaseBg2();
		setObjOpteBg2();
		// Tints the backdrop of background 2 to a pinkish colour after the four-second fade.
		goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(253, 177, 177, byte.MaxValue);
		resetBlackScreenText();
		yield return new WaitForSeconds(4f);
		ctrlTalk(1);
	}

	protected override void setEndTalkOption(string[] strArrArg)
	{
		// Every end-of-talk fades automatically; talk "335" also starts the move to the result
		// screen.
		StartCoroutine("scAutoFadeMoveTalk", strArrArg);
		if (strArrArg[0] == "335")
		{
			StartCoroutine("scGoToResult");
		}
	}

	protected override void setBgCollider(string[] strArrArgs)
	{
		// Background taps do nothing unless the search menu is open.
		if (!bSearchMenuOpen)
		{
			return;
		}
		switch (strArrArgs[0])
		{
		// Zoom entries come in pairs: an outer collider opens a zoom view, and the zoom sprite's
		// name then arrives here as the key that starts its talk.
		case "Toriiue":
			AudioManager.instance._Play("button");
			ctrlTalk(104);
			break;
		case "ZmHidariHasira":
			setBgZm("bg_torii_zmhashira_hidari");
			break;
		case "bg_torii_zmhashira_hidari":
			AudioManager.instance._Play("button");
			ctrlTalk(131);
			break;
		case "ZmMigiHasira":
			setBgZm("bg_torii_zmhashira_migi");
			break;
		case "bg_torii_zmhashira_migi":
			AudioManager.instance._Play("button");
			ctrlTalk(123);
			break;
		case "ZmKanban":
			setBgZm("bg_torii_zmkanban");
			break;
		case "bg_torii_zmkanban":
			AudioManager.instance._Play("button");
			ctrlTalk(142);
			break;
		case "Singaku":
			AudioManager.instance._Play("button");
			ctrlTalk(104);
			break;
		case "annaizuCol":
			AudioManager.instance._Play("button");
			ctrlTalk(149);
			break;
		case "KomainuHidari":
			setBgZm("bg_sandou_zmun");
			// The memo on the left statue stays visible until item5 has been taken.
			if (bItem5Get)
			{
				goZmBg.transform.Find("Un_memoue").gameObject.SetActive(false);
			}
			else
			{
				goZmBg.transform.Find("Un_memoue").gameObject.SetActive(true);
			}
			break;
		case "KomainuMigi":
			setBgZm("bg_sandou_zma");
			// Enables the eye buttons so they can be tapped for the sequence puzzle.
			goZmBg.transform.Find("migime").gameObject.GetComponent<UIButtonColor>().enabled = true;
			goZmBg.transform.Find("hidarime").gameObject.GetComponent<UIButtonColor>().enabled = true;
			// Before the puzzle is solved the mouth is shown; afterwards the match shows until
			// item7 is taken.
			if (!bEyeGimik)
			{
				goZmBg.transform.Find("kuti").gameObject.SetActive(true);
			}
			else
			{
				goZmBg.transform.Find("kuti").gameObject.SetActive(false);
				if (!bItem7Get)
				{
					goZmBg.transform.Find("Zma_match").gameObject.SetActive(true);
				}
				else
				{
					goZmBg.transform.Find("Zma_match").gameObject.SetActive(false);
				}
			}
			break;
		case "Un_memoue":
			ctrlGetItem("item5");
			break;
		case "Zma_migime":
			if (!bEyeGimik)
			{
				chkKomainuEyeGimik("migi");
			}
			break;
		case "Zma_hidarime":
			if (!bEyeGimik)
			{
				chkKomainuEyeGimik("hidari");
			}
			break;
		case "Zma_match":
			ctrlGetItem("item7");
			// Taking the match from the zoom also hides it on the main background.
			goBg.transform.Find("Match").gameObject.SetActive(false);
			break;
		case "Sahou":
			setBgZm("bg_tyouzuya_zmtukaikata");
			break;
		case "bg_tyouzuya_zmtukaikata":
			AudioManager.instance._Play("button");
			ctrlTalk(212);
			break;
		case "Tyouzubati":
		{
			// Raises the water volume only if the loop is already playing.
			if (AudioManager.instance.isPlaySound("water"))
			{
				AudioManager.instance.chageVolume("water", 0.7f);
			}
			setBgZm("bg_tyouzuya_zmoke");
			string strCardFlg = PlayerPrefs.GetString("GalleryCard1Flg");
			// Shows the card only if it was not collected in this run and the second character of
			// the stored gallery flag string is "0".
			if (!bCardItem2 && strCardFlg.Substring(1, 1) == "0")
			{
				goZmBg.transform.Find("CardImigo1").gameObject.SetActive(true);
			}
			setTyouzuZmWater();
			setTyouzuZmKomainu();
			// Shows the cancel button and marks a zoom view as selected.
			GC_GameManager.goZmBgCancel.SetActive(true);
			GC_GameManager.bZmBgSelect = true;
			break;
		}
		case "TyouzubatiZm":
			AudioManager.instance._Play("button");
			ctrlTalk(195);
			break;
		case "Jyaguti":
			AudioManager.instance._Play("button");
			ctrlTalk(209);
			break;
		case "bg_sandou_zmun":
			AudioManager.instance._Play("button");
			ctrlTalk(233);
			break;
		case "bg_sandou_zma":
			AudioManager.instance._Play("button");
			if (bEyeGimik)
			{
				ctrlTalk(359);
			}
			else
			{
				ctrlTalk(216);
			}
			break;
		case "TourouHidari":
			// Only an unlit lantern reacts. With item8 selected it lights and checks both
			// lanterns; otherwise talk 365 plays if the match is held, else talk 49.
			if (!bTourouAkariHidari)
			{
				if (strSelectItemName == "item8")
				{
					AudioManager.instance._Play("get");
					goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
					bTourouAkariHidari = true;
					chkAkari();
				}
				else
				{
					AudioManager.instance._Play("button");
					if (bItem7Get)
					{
						ctrlTalk(365);
					}
					else
					{
						ctrlTalk(49);
					}
				}
			}
			break;
		case "TourouMigi":
			if (!bTourouAkariMigi)
			{
				if (strSelectItemName == "item8")
				{
					AudioManager.instance._Play("get");
					goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
					bTourouAkariMigi = true;
					chkAkari();
				}
				else
				{
					AudioManager.instance._Play("button");
					if (bItem7Get)
					{
						ctrlTalk(365);
					}
					else
					{
						ctrlTalk(49);
					}
				}
			}
			break;
		case "Roumon_kabe":
			AudioManager.instance._Play("button");
			ctrlTalk(68);
			break;
		case "Roumon_Memo":
			ctrlGetItem("item4");
			break;
		case "Roumon_Mon":
			AudioManager.instance._Play("button");
			ctrlTalk(41);
			break;
		}
	}

	/// <summary>
	/// Each lantern is lit at most once, so the gate sequence starts once, on the second lighting.
	/// </summary>
	private void chkAkari()
	{
		if (bTourouAkariMigi && bTourouAkariHidari)
		{
			StartCoroutine("scOpenRoumon");
		}
	}

	private IEnumerator scOpenRoumon()
	{
		// Blocks all input for the two one-second steps until talk 298 starts.
		GC_GameManager.goAllNotActive.SetActive(value: true);
		yield return new WaitForSeconds(1f);
		AudioManager.instance._Play("gako");
		goBg.transform.Find("Roumon_Mon").gameObject.SetActive(false);
		yield return new WaitForSeconds(1f);
		ctrlTalk(298);
		GC_GameManager.goAllNotActive.SetActive(false);
	}

	private void setTyouzuZmKomainu()
	{
		goZmBg.transform.Find("KomainuZmMigi").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_a2";
		goZmBg.transform.Find("KomainuZmHidari").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_un4";
		// Turns off the statue colliders so the statues cannot be tapped inside the basin zoom.
		goZmBg.transform.Find("KomainuZmMigi").GetComponent<BoxCollider>().enabled = false;
		goZmBg.transform.Find("KomainuZmHidari").GetComponent<BoxCollider>().enabled = false;
	}

	private void setTyouzuZmWater()
	{
		AudioManager.instance._Play("water");
		goZmBg.transform.Find("ZmWater").gameObject.SetActive(value: true);
		goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
	}

	protected override void setCharaTap(string[] strCharaNum)
	{
		// With the file menu open, a tap with no item selected is ignored. With an item selected,
		// talk 344 plays and the character is remembered.
		if (bFileMenuOpen && (strSelectItemName == "" || strSelectItemName == null))
		{
			return;
		}
		if (bFileMenuOpen && strSelectItemName != "")
		{
			AudioManager.instance._Play("button");
			ctrlTalk(344);
			bItemWrongTalking = true;
			strTalkingChara = strCharaNum[0];
			return;
		}
		// The tap after a wrong-item talk restores the standing character and clears both talking
		// flags.
		if (bCharaStandBg && bItemWrongTalking)
		{
			setCharaAllProcess(strCharaNum[0]);
			bItemWrongTalking = false;
			bDestroyZmItemTalking = false;
			return;
		}
		AudioManager.instance._Play("button");
		setBottomObj("Common/TalkMenu", ref goTalkMenu);
		GC_GameManager.goMask.SetActive(value: true);
		// Depth 83 places the mask under the talk menu.
		GC_GameManager.goMask.GetComponent<UISprite>().depth = 83;
		if (bCharaStandBg && bTalkingChara)
		{
			resetStandChara();
			setStandChara(strCharaNum[0]);
		}
		bTalkingChara = true;
		GC_GameManager.goFooter.SetActive(value: false);
		// makeQuestion fills goTmp and goTmp2, which setChkOn then reads, so these two calls must
		// stay in this order.
		makeQuestion(strCharaNum[0]);
		setChkOn(strCharaNum[0]);
		strTalkingChara = strCharaNum[0];
	}

	protected override void setItemGousei(string[] strArrArgs)
	{
		// Combining needs a selected item.
		if (!(strSelectItemName == ""))
		{
			switch (strArrArgs[0])
			{
			// item4 and item5 combine into item6 in either order, and both are removed from the
			// list.
			case "item4":
				if (strSelectItemName == "item5")
				{
					AudioManager.instance._Play("get");
					UnityEngine.Object.Destroy(GameObject.Find("item1icon(Clone)"));
					UnityEngine.Object.Destroy(GameObject.Find("item2icon(Clone)"));
					UnityEngine.Object.Destroy(GameObject.Find("ZmItem_item4(Clone)"));
					listStrItem.Remove("item4");
					listStrItem.Remove("item5");
					GC_GameManager.bZmItemSelect = false;
					GC_GameManager.bItemSelect = false;
					ctrlGetItem("item6");
					MyLib.MyMethod.setDestroyTag("ItemIcon");
					GC_GameManager.bItemSelect = false;
					setItemBox();
				}
				break;
			case "item5":
				if (strSelectItemName == "item4")
				{
					AudioManager.instance._Play("get");
					UnityEngine.Object.Destroy(GameObject.Find("item4icon(Clone)"));
					UnityEngine.Object.Destroy(GameObject.Find("item5icon(Clone)"));
					UnityEngine.Object.Destroy(GameObject.Find("ZmItem_item5(Clone)"));
					listStrItem.Remove("item4");
					listStrItem.Remove("item5");
					GC_GameManager.bZmItemSelect = false;
					GC_GameManager.bItemSelect = false;
					ctrlGetItem("item6");
					MyLib.MyMethod.setDestroyTag("ItemIcon");
					setItemBox();
				}
				break;
			// item7 combines with any selected item into item8, the lighter used on the lanterns.
			case "item7":
				AudioManager.instance._Play("match");
				UnityEngine.Object.Destroy(GameObject.Find("item7icon(Clone)"));
				UnityEngine.Object.Destroy(GameObject.Find("ZmItem_item7(Clone)"));
				listStrItem.Remove("item7");
				GC_GameManager.bZmItemSelect = false;
				ctrlGetItem("item8");
				MyLib.MyMethod.setDestroyTag("ItemIcon");
				GC_GameManager.bItemSelect = false;
				setItemBox();
				break;
			}
		}
	}

	protected override void destroyZmItemTalkOpt(string[] strArrArgs)
	{
		// Plays the description talk for the zoomed item.
		switch (strArrArgs[0])
		{
		case "item4":
			ctrlTalk(85);
			break;
		case "item5":
			ctrlTalk(250);
			break;
		case "item6":
			ctrlTalk(260);
			break;
		case "item7":
			ctrlTalk(281);
			break;
		case "item8":
			ctrlTalk(290);
			break;
		}
		// Rebinds the Reset button of whichever footer menu was open so that it closes that menu.
		if (bSearchModeTalking)
		{
			goTmp2 = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
			MyLib.MyMethod.setBm(ref goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[2]
			{
				"Search",
				"SoundOn"
			}, false);
		}
		else if (bFileModeTalking)
		{
			goTmp2 = GC_GameManager.goFileMenu.transform.Find("Reset").gameObject;
			MyLib.MyMethod.setBm(ref goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[2]
			{
				"File",
				"SoundOn"
			}, false);
		}
	}

	protected override void setTalkMenuSelect(string[] strArrArgs)
	{
		AudioManager.instance._Play("button");
		UnityEngine.Object.Destroy(goTalkMenu);
		goTalkMenu = null;
		GC_GameManager.goFooter.SetActive(value: true);
		switch (strArrArgs[0])
		{
		// Option 1 plays talk 156 and updates status slot 1; option 2 plays talk 179 and updates
		// slot 2.
		case "1":
			if (strArrArgs[1] == "40")
			{
				ctrlTalk(156);
				strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 1);
			}
			break;
		case "2":
			if (strArrArgs[1] == "40")
			{
				ctrlTalk(179);
				strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 2);
			}
			break;
		}
	}

	private void chkKomainuEyeGimik(string strEyeStatus)
	{
		// Every eye tap plays a sound, but taps are recorded only when both item4 and item5 have
		// been obtained.
		AudioManager.instance._Play("safebutton");
		if (!bItem4Get || !bItem5Get)
		{
			return;
		}
		if (strEyeStatus == "migi")
		{
			strEyeGimikAns += "1";
		}
		else if (strEyeStatus == "hidari")
		{
			strEyeGimikAns += "0";
		}
		// A wrong seven-tap sequence is not cleared here. It grows to eight or more characters and
		// cannot match until resetBgZmOpt clears it when the zoom is left.
		if (strEyeGimikAns.Length != 7)
		{
			return;
		}
		// Trace: left, right, left, left, left, right, left gives "0","1","0","0","0","1","0".
		if (strEyeGimikAns == "0100010")
		{
			StartCoroutine("scEyeGimikKiajyo");
			goBg.transform.Find("Match").gameObject.SetActive(value: true);
		}
	}

	private IEnumerator scEyeGimikKiajyo()
	{
		AudioManager.instance._Play("keyopen");
		GC_GameManager.goAllNotActive.SetActive(value: true);
		// The flag is set before the delay so that eye taps during the one-second wait are
		// ignored.
		bEyeGimik = true;
		yield return new WaitForSeconds(1f);
		goZmBg.transform.Find("kuti").gameObject.SetActive(value: false);
		goZmBg.transform.Find("Zma_match").gameObject.SetActive(value: true);
		ctrlTalk(272);
		GC_GameManager.goAllNotActive.SetActive(value: false);
	}

	protected override void resetBgZmOpt()
	{
		// Leaving a zoom discards any partial eye sequence and restores the quiet water volume.
		if (strEyeGimikAns != "")
		{
			strEyeGimikAns = "";
		}
		setWaterVolume(0.2f);
	}

	private void makeQuestion(string strCharaName)
	{
		if (strCharaName == "40")
		{
			chkComment("40");
			// goTmp and goTmp2 are shared fields that hold the two option buttons for setChkOn.
			goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
			goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;
			goTalkMenu.transform.Find("Talk1").gameObject.SetActive(value: true);
			goTalkMenu.transform.Find("Talk2").gameObject.SetActive(value: true);
			goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the mask";
			goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About Tagata";
			// Each button sends the option number and the character number to setTalkMenuSelect.
			MyLib.MyMethod.setBm(ref goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[2]
			{
				"1",
				strCharaName
			}, false);
			MyLib.MyMethod.setBm(ref goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[2]
			{
				"2",
				strCharaName
			}, false);
		}
	}

	private void setChkOn(string strCharaName)
	{
		if (strCharaName == "40")
		{
			// The first status character marks option 1 as heard and the second marks option 2.
			if (strImigoTalkStatus.Substring(0, 1) == "1")
			{
				goTmp.transform.Find("chk").gameObject.SetActive(value: true);
			}
			if (strImigoTalkStatus.Substring(1, 1) == "1")
			{
				goTmp2.transform.Find("chk").gameObject.SetActive(value: true);
			}
		}
	}

	protected override void ctrlGetCard(string[] strTargetCardItem)
	{
		// Sends an analytics event keyed by the card name with the card value.
		Dictionary<string, object> dicEventParameters = new Dictionary<string, object>();
		dicEventParameters.Add(strTargetCardItem[0], strTargetCardItem[1]);
		UnityEngine.Analytics.Analytics.CustomEvent("Gallery_GetCard", dicEventParameters);
		AudioManager.instance._Play("start");
		if (strTargetCardItem[0] == "card_imigo")
		{
			if (!bCardItem2)
			{
				setMiddleObj("Card/card_imigo", ref goCardItem);
				PlayerPrefs.SetString("GalleryNew", "1");
				// Only value "1" marks the card collected, updates the stored gallery flag and
				// plays talk 377; the card is shown and hidden from the zoom in either case.
				if (strTargetCardItem[1] == "1")
				{
					bCardItem2 = true;
					upDateStringPrefs("GalleryCard1Flg", 1, 9);
					ctrlTalk(377);
				}
				if (GC_GameManager.goOverRay.activeSelf)
				{
					GC_GameManager.goOverRay.SetActive(value: false);
				}
				goZmBg.transform.Find("CardImigo1").gameObject.SetActive(value: false);
			}
		}
	}

	protected override void chkEvent()
	{
		// Removes the displayed card, if any, when the event check runs.
		if (goCardItem != null)
		{
			UnityEngine.Object.Destroy(goCardItem);
			goCardItem = null;
		}
	}
}
