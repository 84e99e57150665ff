/*
 * Drives one stage of a shrine exploration scene: StartStg sets up the starting background, the
 * inventory, the reachable places and the audio, then opens talk 1 after a delay. Taps on scenery
 * arrive in setBgCollider. Taps on characters arrive in setCharaTap, and the end of a talk arrives
 * in setEndTalkOption. These handlers open zoom views, start talks, swap inventory items and set
 * stage flags such as bScYogoreFuku, bTakatuki2 and bDousiteKikuno. The setObjOpteBg* overrides
 * read those flags again when a background is rebuilt, so a revisited place matches what the
 * player already did. Per-character topic progress is kept in status strings; one character per
 * position marks a topic as heard, which drives the check marks and the comment indicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyLib;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// Stage-specific overrides of StartStg hooks; the base class supplies the shared state (goBg,
/// goZmBg, listStrItem, talk status strings) and calls these overrides.
/// </summary>
public class Stg7 : StgBase
{
	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		// Starts on background 4, and setObjBaseBg4/setObjOpteBg4 build it immediately below, so
		// the index is set first.
		this.iNowBg = 4;
		// item30 is in the inventory from the start; it is the item Massya_kubomi checks for in
		// setBgCollider.
		this.listStrItem.Add("item30");
		this.setObjBaseBg4();
		this.setObjOpteBg4();
		this.setButtonColorGray();
		// These eight places make up the movement list for this stage.
		this.listGoMovePossiblePlace.AddRange(new GameObject[]
		{
			GC_GameManager.goTorii,
			GC_GameManager.goTyouzusya,
			GC_GameManager.goSandou,
			GC_GameManager.goRoumon,
			GC_GameManager.goEmakakesyo,
			GC_GameManager.goHaidenmae,
			GC_GameManager.goMassya,
			GC_GameManager.goHaidennai
		});
		// BGM entries pass true as the last argument and SE entries pass false; huan is the only
		// clip registered at 0.8 instead of 1.
		AudioManager.instance._SetData("tansaku", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("higan", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("no", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("huan", enumSoundType.BGM, false, 0.8f, true);
		AudioManager.instance._SetData("youki", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("bashi", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("dosa", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("start", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("katan", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("get", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("don", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("heart", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("dash", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("wahu", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("safebutton", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("keyopen", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("match", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("gako", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("hontubo", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("zyara", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("kyu", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._Play("tansaku");
		// Records tansaku as the current BGM name, matching the _Play call just above.
		this.strBeforBGMName = "tansaku";
		this.setCsvData();
		// Started by name, so scFirstAction must remain a method of this MonoBehaviour; it waits 4
		// seconds and then opens talk 1.
		base.StartCoroutine("scFirstAction");
	}

	protected override void setObjOpteBg3()
	{
		// Character 03 is placed on background 3 only while bFirstShowPlaceBg03 is set.
		if (this.bFirstShowPlaceBg03)
		{
			this.setCharaAllProcess("03");
		}
		// Reads the character at index 3 of the stored gallery flag string, so the stored value
		// must be at least four characters long.
		string strCardFlg = PlayerPrefs.GetString("GalleryCard1Flg");
		// The card pickup shows only while it has not been taken in this run (bCardItem4) and the
		// stored flag at index 3 is still "0"; ctrlGetCard hides it again when card 1 is taken.
		if (!this.bCardItem4 && strCardFlg.Substring(3, 1) == "0")
		{
			this.goBg.transform.Find("CardKuro1").gameObject.SetActive(true);
		}
	}

	protected override void setObjOpteBg4()
	{
		// bFirstTalk is set by the end of talk 118 in setEndTalkOption, so character 40 appears
		// here only after that talk.
		if (this.bFirstTalk)
		{
			this.setCharaAllProcess("40");
		}
		this.goBg.transform.Find("SuzuMigi").gameObject.SetActive(true);
		this.goBg.transform.Find("SuzuHidari").gameObject.SetActive(true);
	}

	protected override void setObjOpteBg5()
	{
		this.goBg.transform.Find("Syokudai").gameObject.SetActive(false);
		this.setCharaAllProcess("06");
	}

	protected override void setObjOpteBg6()
	{
		this.goBg.transform.Find("Rousoku").gameObject.SetActive(false);
		this.goBg.transform.Find("Ohagi").gameObject.SetActive(false);
	}

	protected override void setObjOpteBg7()
	{
		// The water loop starts at volume 0.2; Tyouzubati raises it to 0.7 in the zoom view and
		// resetBgZmOpt brings it back to 0.2.
		AudioManager.instance._Play("water");
		AudioManager.instance.chageVolume("water", 0.2f);
		this.goBg.transform.Find("Hisyaku1").gameObject.SetActive(false);
		this.goBg.transform.Find("Water").gameObject.SetActive(true);
		// Both statue sprites are forced to fixed variants each time this background is built.
		this.goBg.transform.Find("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_a2";
		this.goBg.transform.Find("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_un4";
		// The Tenugui pickup is hidden once item16 has been collected, so it cannot be picked up
		// twice.
		if (this.bItem16Get)
		{
			this.goBg.transform.Find("Tenugui").gameObject.SetActive(false);
			return;
		}
		if (!this.bItem16Get)
		{
			this.goBg.transform.Find("Tenugui").gameObject.SetActive(true);
		}
	}

	protected override void setObjOpteBg8()
	{
		this.goBg.transform.Find("Hisyaku2").gameObject.SetActive(false);
		this.goBg.transform.Find("Match").gameObject.SetActive(false);
		this.goBg.transform.Find("Un_hidarime").gameObject.SetActive(true);
		this.goBg.transform.Find("Un_migime").gameObject.SetActive(true);
	}

	protected override void setObjOpteBg9()
	{
		this.goBg.transform.Find("Roumon_Memo").gameObject.SetActive(false);
		this.goBg.transform.Find("Roumon_MonCol").gameObject.SetActive(true);
		this.goBg.transform.Find("Roumon_Mon").gameObject.SetActive(false);
		this.goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
		this.goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
		// stg7Ans appears only after both steps are done: the item16 use on the sign
		// (bScYogoreFuku) and the tray change in the hall (bTakatuki2).
		if (this.bScYogoreFuku && this.bTakatuki2)
		{
			this.goBg.transform.Find("stg7Ans").gameObject.SetActive(true);
		}
	}

	protected override void setObjOpteBg10()
	{
		// Keeps the torii clean on revisits; scYogoreFuku hides the same object when the step
		// first happens.
		if (this.bScYogoreFuku)
		{
			this.goBg.transform.Find("Torii_Yogore").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows or hides the shared comment indicator for a character by comparing its status string
	/// with a fixed value; ids other than 40, 03 and 06 leave it unchanged.
	/// </summary>
	protected override void chkComment(string strTargetCharaNum)
	{
		if (strTargetCharaNum == "40")
		{
			// setChkOn treats positions 0 to 2 of this string as the three topics; "1110" has all
			// three set, so the indicator is hidden only when every topic has been heard.
			if (this.strImigoTalkStatus != "1110")
			{
				GC_GameManager.goComment.SetActive(true);
				return;
			}
			GC_GameManager.goComment.SetActive(false);
			return;
		}
		else if (strTargetCharaNum == "03")
		{
			// Character 03 has two topics, so "1100" (positions 0 and 1 set) is the value that
			// hides the indicator.
			if (this.strTagataTalkStatus != "1100")
			{
				GC_GameManager.goComment.SetActive(true);
				return;
			}
			GC_GameManager.goComment.SetActive(false);
			return;
		}
		else
		{
			if (!(strTargetCharaNum == "06"))
			{
				return;
			}
			// Character 06 has a single topic, so "1000" hides the indicator.
			if (this.strKuroSiroTalkStatus == "1000")
			{
				GC_GameManager.goComment.SetActive(false);
				return;
			}
			GC_GameManager.goComment.SetActive(true);
			return;
		}
	}

	/// <summary>
	/// Grays the buttons first, then waits fInterVal seconds before opening the given talk.
	/// </summary>
	private IEnumerator scJikansaTalk(int iTalkNo, float fInterVal)
	{
		this.setButtonColorGray();
		yield return new WaitForSeconds(fInterVal);
		this.ctrlTalk(iTalkNo, true, true);
		yield break;
	}

	private IEnumerator scFirstAction()
	{
		yield return new WaitForSeconds(4f);
		this.ctrlTalk(1, true, true);
		yield break;
	}

	/// <summary>
	/// Fade sequence: overlay, 4 seconds, background 2 rebuilt with haikei1 tinted to RGBA
	/// (253,177,177,255), another 4 seconds, then talk 1; the talk therefore opens 8 seconds after
	/// the start.
	/// </summary>
	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play("button");
		this.setBottomObj("Common/FadeInOut4");
		yield return new WaitForSeconds(4f);
		// Raises the tap object's depth to 100 before the new background is built.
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
	/// strArrArg[0] is the number of the talk that ended; scAutoFadeMoveTalk is started for every
	/// ending before the switch, and numbers not listed below do nothing more.
	/// </summary>
	protected override void setEndTalkOption(string[] strArrArg)
	{
		base.StartCoroutine("scAutoFadeMoveTalk", strArrArg);
		switch (strArrArg[0].ToString())
		{
		case "118":
			this.bFirstTalk = true;
			// The same flag that setObjOpteBg4 checks, set together with placing character 40 now
			// so the current view matches a later rebuild.
			this.setCharaAllProcess("40");
			break;
		case "374":
			// Removes the charm that Massya_kubomi showed when item30 was used there.
			this.goZmBg.transform.Find("omamori").gameObject.SetActive(false);
			break;
		case "426":
			// Grants card 2; ctrlGetCard records it and opens talk 870.
			this.ctrlGetCard(new string[]
			{
				"card_kuro",
				"2"
			});
			this.goZmBg.transform.Find("Mask").gameObject.SetActive(false);
			break;
		case "735":
			base.StartCoroutine("scGoToResult");
			break;
		case "705":
			// Grants item19 to the zoom-item display and the inventory and sets bItem19Get, so the
			// stg7Ans tap no longer opens talk 699.
			AudioManager.instance._Play("get");
			GC_ItemManager.setZmItem("item19");
			this.listStrItem.Add("item19");
			this.bItem19Get = true;
			GC_GameManager.goComment.SetActive(true);
			// The zoom item's close button is bound to destroyZmItem; goTmp is shared scratch
			// state that makeQuestion also overwrites.
			this.goTmp = GC_ItemManager.goZmItem.transform.Find("batu").gameObject;
			MyMethod.setBm(ref this.goTmp, "destroyZmItem", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[0], false);
			break;
		case "416":
			// Sets bEndFooterMenuLock before the lottery starts.
			this.bEndFooterMenuLock = true;
			base.StartCoroutine("scStartOmikuji");
			break;
		case "443":
		case "452":
		case "461":
		case "471":
			// Four separate talk endings all remove the zoom mask.
			this.goZmBg.transform.Find("Mask").gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Blocks input with goAllNotActive, runs the TargetTwp tween for 2 seconds, then hands control
	/// to scLotteryGimmikOmikuji with the argument 10.
	/// </summary>
	private IEnumerator scStartOmikuji()
	{
		this.setButtonColorGray();
		GC_GameManager.goAllNotActive.SetActive(true);
		MyMethod.setTweenPTag("TargetTwp");
		AudioManager.instance._Play("zyara");
		yield return new WaitForSeconds(2f);
		MyMethod.stopTweenPTag("TargetTwp");
		base.StartCoroutine("scLotteryGimmikOmikuji", 10);
		yield break;
	}

	/// <summary>
	/// strArrArgs[0] is the tapped collider's name. Most zoom pairs work in two taps: a scenery
	/// name opens a zoom with setBgZm, and the case labelled with that zoom's sprite name opens its
	/// talk.
	/// </summary>
	protected override void setBgCollider(string[] strArrArgs)
	{
		// Scenery taps are ignored unless the search menu is open.
		if (!this.bSearchMenuOpen)
		{
			return;
		}
		switch (strArrArgs[0].ToString())
		{
		case "Toriiue":
			AudioManager.instance._Play("button");
			this.ctrlTalk(197, true, true);
			break;
		case "ZmHidariHasira":
			this.setBgZm("bg_torii_zmhashira_hidari");
			break;
		case "bg_torii_zmhashira_hidari":
			AudioManager.instance._Play("button");
			this.ctrlTalk(221, true, true);
			break;
		case "ZmMigiHasira":
			this.setBgZm("bg_torii_zmhashira_migi");
			break;
		case "bg_torii_zmhashira_migi":
			AudioManager.instance._Play("button");
			this.ctrlTalk(213, true, true);
			break;
		case "ZmKanban":
			this.setBgZm("bg_torii_zmkanban");
			// If scYogoreFuku has already run, the sign zoom is rebuilt in its finished state so
			// its result shows again on later visits.
			if (this.bScYogoreFuku)
			{
				this.goZmBg.transform.Find("medamaCol").gameObject.SetActive(true);
				this.goZmBg.transform.Find("yuraiCol").gameObject.SetActive(true);
				this.goZmBg.transform.Find("yotumegami").gameObject.SetActive(false);
			}
			break;
		case "bg_torii_zmkanban":
			AudioManager.instance._Play("button");
			// Using item16 on the sign starts scYogoreFuku; tapping with any other selection just
			// opens talk 229.
			if (this.strSelectItemName == "item16")
			{
				base.StartCoroutine("scYogoreFuku");
				break;
			}
			this.ctrlTalk(229, true, true);
			break;
		case "Singaku":
			AudioManager.instance._Play("button");
			this.ctrlTalk(205, true, true);
			break;
		case "medamaCol":
			AudioManager.instance._Play("button");
			this.ctrlTalk(669, true, true);
			break;
		case "yuraiCol":
			AudioManager.instance._Play("button");
			this.ctrlTalk(679, true, true);
			break;
		case "annaizuCol":
			AudioManager.instance._Play("button");
			this.ctrlTalk(691, true, true);
			break;
		case "KomainuHidari":
			this.setBgZm("bg_sandou_zmun");
			this.goZmBg.transform.Find("Un_memoue").gameObject.SetActive(false);
			this.goZmBg.transform.Find("Migime").gameObject.SetActive(true);
			this.goZmBg.transform.Find("Hidarime").gameObject.SetActive(true);
			break;
		case "KomainuMigi":
			this.setBgZm("bg_sandou_zma");
			this.goZmBg.transform.Find("kuti").gameObject.SetActive(false);
			break;
		case "Zma_match":
			this.goBg.transform.Find("Match").gameObject.SetActive(false);
			break;
		case "bg_sandou_zmun":
			AudioManager.instance._Play("button");
			this.ctrlTalk(299, true, true);
			break;
		case "bg_sandou_zma":
			AudioManager.instance._Play("button");
			this.ctrlTalk(291, true, true);
			break;
		case "Sahou":
			this.setBgZm("bg_tyouzuya_zmtukaikata");
			break;
		case "bg_tyouzuya_zmtukaikata":
			AudioManager.instance._Play("button");
			this.ctrlTalk(270, true, true);
			break;
		case "Tyouzubati":
			// The water volume rises only if the loop is already playing; setTyouzuZmWater then
			// plays the water clip and sets the zoom water sprite.
			if (AudioManager.instance.isPlaySound("water"))
			{
				AudioManager.instance.chageVolume("water", 0.7f);
			}
			this.setBgZm("bg_tyouzuya_zmoke");
			this.setTyouzuZmWater();
			this.setTyouzuZmKomainu();
			// Turns on the zoom cancel object and the zoom-select flag for this zoom.
			GC_GameManager.goZmBgCancel.SetActive(true);
			GC_GameManager.bZmBgSelect = true;
			break;
		case "TyouzubatiZm":
			AudioManager.instance._Play("button");
			this.ctrlTalk(241, true, true);
			break;
		case "Jyaguti":
			AudioManager.instance._Play("button");
			this.ctrlTalk(262, true, true);
			break;
		case "Tenugui":
			AudioManager.instance._Play("button");
			this.ctrlGetItem(new string[]
			{
				"item16"
			});
			break;
		case "TourouHidari":
			AudioManager.instance._Play("button");
			this.goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
			this.ctrlTalk(320, true, true);
			break;
		case "TourouMigi":
			AudioManager.instance._Play("button");
			this.goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
			this.ctrlTalk(320, true, true);
			break;
		case "Roumon_kabe":
			AudioManager.instance._Play("button");
			this.ctrlTalk(328, true, true);
			break;
		case "Roumon_MonCol":
			AudioManager.instance._Play("button");
			this.ctrlTalk(308, true, true);
			break;
		// The answer spot gives talk 699 only until item19 has been obtained; after that, a tap
		// plays only the button sound.
		case "stg7Ans":
			AudioManager.instance._Play("button");
			if (this.bItem19Get)
			{
				break;
			}
			this.ctrlTalk(699, true, true);
			break;
		case "SuzuMigi":
			// The bell gimmick is a coroutine, so the 2-second swing runs without blocking this
			// handler.
			base.StartCoroutine("scStartSuzuGimik", "migi");
			break;
		case "SuzuHidari":
			base.StartCoroutine("scStartSuzuGimik", "hidari");
			break;
		case "ZmSaisenBako":
			AudioManager.instance._Play("button");
			this.setBgZm("bg_haidenmae_zmsaisenbako");
			break;
		case "Hidenmae_saisenbakosita":
			AudioManager.instance._Play("button");
			this.ctrlTalk(151, true, true);
			break;
		// Exchanges item13 for item12: the new item is granted and item13 is removed from the
		// list, and its icon object is destroyed. Icons are found by their instantiated name with
		// the "(Clone)" suffix.
		case "goen":
			AudioManager.instance._Play("button");
			this.ctrlGetItem(new string[]
			{
				"item12"
			});
			this.listStrItem.Remove("item13");
			UnityEngine.Object.Destroy(GameObject.Find("item13icon(Clone)"));
			break;
		case "Massya_Torii":
			AudioManager.instance._Play("button");
			this.ctrlTalk(338, true, true);
			break;
		case "Massya_Iwa":
			AudioManager.instance._Play("button");
			this.ctrlTalk(351, true, true);
			break;
		case "Massya_IwaKubomi":
			this.setBgZm("bg_massya_zmIwa");
			break;
		case "Massya_kubomi":
			// With item30 selected, the charm is shown and talk 370 opens; the end of talk 374
			// hides it again. Any other selection opens talk 359.
			if (this.strSelectItemName == "item30")
			{
				AudioManager.instance._Play("button");
				this.goZmBg.transform.Find("omamori").gameObject.SetActive(true);
				this.ctrlTalk(370, true, true);
				break;
			}
			AudioManager.instance._Play("button");
			this.ctrlTalk(359, true, true);
			break;
		case "Massya_Ohagi":
			this.ctrlGetItem(new string[]
			{
				"item9"
			});
			break;
		case "bg_massya_zmIwa":
			AudioManager.instance._Play("button");
			this.ctrlTalk(351, true, true);
			break;
		case "Massya_Rousoku":
			AudioManager.instance._Play("button");
			// With item11 selected, item11 is used up and item13 is granted; otherwise talk 118
			// opens.
			if (this.strSelectItemName == "item11")
			{
				this.listStrItem.Remove("item11");
				UnityEngine.Object.Destroy(GameObject.Find("item11icon(Clone)"));
				this.ctrlGetItem(new string[]
				{
					"item13"
				});
				break;
			}
			this.ctrlTalk(118, true, true);
			break;
		case "Emakakejyo_ZmEma":
			AudioManager.instance._Play("button");
			this.ctrlTalk(383, true, true);
			break;
		case "Emakakejyo_ZmOmikuji":
			this.setBgZm("bg_emakakejyo_zmOmikuji_tyuusen");
			break;
		case "bg_emakakejyo_zmOmikuji":
		{
			AudioManager.instance._Play("button");
			// Both gallery strings are read at index 3, so each must be at least four characters
			// long.
			string strCard1Flg = PlayerPrefs.GetString("GalleryCard1Flg");
			string strCard2Flg = PlayerPrefs.GetString("GalleryCard2Flg");
			// Talk 414 opens only when card 1 is recorded as "1", card 2 is still "0" and
			// bEndingComp is set; the end of talk 416 then starts the lottery.
			if (strCard1Flg.Substring(3, 1) == "1" && strCard2Flg.Substring(3, 1) == "0" && this.bEndingComp)
			{
				this.ctrlTalk(414, true, true);
				break;
			}
			this.ctrlTalk(403, true, true);
			break;
		}
		case "Emakakejyo_Syokudai":
			this.ctrlGetItem(new string[]
			{
				"item11"
			});
			break;
		case "ZmE":
			this.setBgZm("bg_haidennai_zme");
			break;
		case "bg_haidennai_zme":
			AudioManager.instance._Play("button");
			this.ctrlTalk(160, true, true);
			break;
		case "ZmTakatuki":
			this.setBgZm("bg_haidennai_zmtakatuki");
			break;
		case "bg_haidennai_zmtakatuki":
			AudioManager.instance._Play("button");
			// The first tap on the tray's first sprite switches it to the second sprite and sets
			// bTakatuki2, one of the two flags that reveal stg7Ans. After that, taps open talk
			// 170.
			if (this.goZmBg.GetComponent<UISprite>().spriteName == "bg_haidennai_zmtakatuki1")
			{
				this.bTakatuki2 = true;
				this.goZmBg.GetComponent<UISprite>().spriteName = "bg_haidennai_zmtakatuki2";
				break;
			}
			AudioManager.instance._Play("button");
			this.ctrlTalk(170, true, true);
			break;
		case "ZmTansu":
			this.setBgZm("bg_haidennai_zmtansu");
			// Turns off the three numberLeft colliders, so those parts of the zoom cannot be
			// tapped.
			this.goZmBg.transform.Find("numberLeft1").gameObject.GetComponent<BoxCollider>().enabled = false;
			this.goZmBg.transform.Find("numberLeft2").gameObject.GetComponent<BoxCollider>().enabled = false;
			this.goZmBg.transform.Find("numberLeft3").gameObject.GetComponent<BoxCollider>().enabled = false;
			break;
		case "TansuMigi":
			AudioManager.instance._Play("button");
			this.ctrlTalk(188, true, true);
			break;
		case "TansuHidari":
			AudioManager.instance._Play("button");
			this.ctrlTalk(180, true, true);
			break;
		}
	}

	/// <summary>
	/// Sets bScYogoreFuku before the 2-second wait. goAllNotActive stays active until the reveal is
	/// finished. item16 is taken from the inventory along with its icon, and talk 658 ends the
	/// sequence.
	/// </summary>
	private IEnumerator scYogoreFuku()
	{
		this.bScYogoreFuku = true;
		AudioManager.instance._Play("kyu");
		GC_GameManager.goAllNotActive.SetActive(true);
		this.goZmBg.transform.Find("yotumegami").gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.listStrItem.Remove("item16");
		UnityEngine.Object.Destroy(GameObject.Find("item16icon(Clone)"));
		yield return new WaitForSeconds(2f);
		this.goZmBg.transform.Find("medamaCol").gameObject.SetActive(true);
		this.goZmBg.transform.Find("yuraiCol").gameObject.SetActive(true);
		this.goZmBg.transform.Find("yotumegami").gameObject.SetActive(false);
		// Hides the main background's dirt too, matching what setObjOpteBg10 does on later visits.
		this.goBg.transform.Find("Torii_Yogore").gameObject.SetActive(false);
		GC_GameManager.goAllNotActive.SetActive(false);
		this.ctrlTalk(658, true, true);
		yield break;
	}

	/// <summary>
	/// strSuzuName picks the right ("migi") or left ("hidari") bell. Each swing runs for 2 seconds
	/// and is then stopped by disabling its TweenPosition.
	/// </summary>
	private IEnumerator scStartSuzuGimik(string strSuzuName)
	{
		AudioManager.instance._Play("hontubo");
		this.twpTmp = this.goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
		this.twpTmp2 = this.goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();
		if (strSuzuName == "migi")
		{
			// A tap on the right bell while its tween is still running exits at once; this path
			// skips tmpNull and leaves goAllNotActive unchanged.
			if (this.twpTmp.enabled)
			{
				yield break;
			}
			this.twpTmp.ResetToBeginning();
			this.twpTmp.enabled = true;
			yield return new WaitForSeconds(2f);
			// The tween is looked up again after the wait, because twpTmp is shared and another
			// run can change it during the 2 seconds.
			this.twpTmp = this.goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
			this.twpTmp.enabled = false;
		}
		else if (strSuzuName == "hidari")
		{
			// The left bell has no running check; ResetToBeginning followed by disable and enable
			// plays the swing from its start even on a repeated tap.
			this.twpTmp2.ResetToBeginning();
			this.twpTmp2.enabled = false;
			this.twpTmp2.enabled = true;
			yield return new WaitForSeconds(2f);
			this.twpTmp2 = this.goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();
			this.twpTmp2.enabled = false;
		}
		// After either swing ends, tmpNull runs and the input blocker is turned off.
		this.tmpNull();
		GC_GameManager.goAllNotActive.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Matches the statue sprites in the basin zoom to the variants setObjOpteBg7 uses and turns
	/// off their colliders so they cannot be tapped there.
	/// </summary>
	private void setTyouzuZmKomainu()
	{
		this.goZmBg.transform.Find("KomainuZmMigi").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_a2";
		this.goZmBg.transform.Find("KomainuZmHidari").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_un4";
		this.goZmBg.transform.Find("KomainuZmMigi").GetComponent<BoxCollider>().enabled = false;
		this.goZmBg.transform.Find("KomainuZmHidari").GetComponent<BoxCollider>().enabled = false;
	}

	private void setTyouzuZmWater()
	{
		AudioManager.instance._Play("water");
		this.goZmBg.transform.Find("ZmWater").gameObject.SetActive(true);
		this.goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
	}

	/// <summary>
	/// Picks the reply talk for a character given a wrong item; ids other than 03, 40 and 06 open
	/// no talk.
	/// </summary>
	private void setItemWrongTalk(string strCharaNum)
	{
		if (strCharaNum == "03")
		{
			this.ctrlTalk(760, true, true);
			return;
		}
		if (strCharaNum == "40")
		{
			this.ctrlTalk(743, true, true);
			return;
		}
		if (strCharaNum == "06")
		{
			this.ctrlTalk(770, true, true);
		}
	}

	/// <summary>
	/// The only accepted item is item19 given to character 03; it opens talk 713 and removes the
	/// item and its icon. A true result tells setCharaTap not to play the wrong-item reply.
	/// </summary>
	private bool setItemToChara(string strCharaNum)
	{
		if (strCharaNum == "03" && this.strSelectItemName == "item19")
		{
			this.ctrlTalk(713, true, true);
			this.listStrItem.Remove("item19");
			UnityEngine.Object.Destroy(GameObject.Find("item19icon(Clone)"));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Branches on the file menu. With it open, the tap gives the selected item to the character.
	/// With it closed, a wrong-item reply is closed or the topic menu opens.
	/// </summary>
	protected override void setCharaTap(string[] strCharaNum)
	{
		if (this.bFileMenuOpen)
		{
			// With the file menu open and nothing selected (null or empty), the tap does nothing.
			if (this.strSelectItemName == "" || this.strSelectItemName == null)
			{
				return;
			}
		}
		if (this.bFileMenuOpen && this.strSelectItemName != "")
		{
			AudioManager.instance._Play("button");
			if (!this.setItemToChara(strCharaNum[0]))
			{
				this.setItemWrongTalk(strCharaNum[0]);
				// These two fields let the next tap on the same character, with the file menu
				// closed, end the wrong-item reply through the branch below.
				this.bItemWrongTalking = true;
				this.strTalkingChara = strCharaNum[0].ToString();
				return;
			}
		}
		else
		{
			// Closing a wrong-item reply restores the character and clears both reply flags
			// without opening the topic menu.
			if (this.bCharaStandBg && this.bItemWrongTalking)
			{
				this.setCharaAllProcess(strCharaNum[0]);
				this.bItemWrongTalking = false;
				this.bDestroyZmItemTalking = false;
				return;
			}
			AudioManager.instance._Play("button");
			// Builds the topic menu into goTalkMenu; setTalkMenuSelect later destroys it and
			// brings the footer back.
			this.setBottomObj("Common/TalkMenu", ref this.goTalkMenu);
			GC_GameManager.goMask.SetActive(true);
			GC_GameManager.goMask.GetComponent<UISprite>().depth = 83;
			// When a character is already talking on a stand background, the standing portrait is
			// reset and replaced with the tapped one.
			if (this.bCharaStandBg && this.bTalkingChara)
			{
				this.resetStandChara();
				this.setStandChara(strCharaNum[0].ToString());
			}
			this.bTalkingChara = true;
			GC_GameManager.goFooter.SetActive(false);
			// makeQuestion must run before setChkOn, because setChkOn reads the goTmp, goTmp2 and
			// goTmp3 buttons that makeQuestion assigns.
			this.makeQuestion(strCharaNum[0]);
			this.setChkOn(strCharaNum[0]);
			this.strTalkingChara = strCharaNum[0].ToString();
		}
	}

	/// <summary>
	/// After a zoom item is closed, item16 gets its own talk (278), and the Reset button of the
	/// active footer menu is rebound to closeFooterMenu.
	/// </summary>
	protected override void destroyZmItemTalkOpt(string[] strArrArgs)
	{
		string strItemName = strArrArgs[0].ToString();
		if (strItemName == "item16")
		{
			this.ctrlTalk(278, true, true);
		}
		// Search mode is checked first, so if both talking flags are set only the search menu's
		// Reset button is rebound.
		if (this.bSearchModeTalking)
		{
			this.goTmp2 = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
			MyMethod.setBm(ref this.goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"Search",
				"SoundOn"
			}, false);
			return;
		}
		if (this.bFileModeTalking)
		{
			this.goTmp2 = GC_GameManager.goFileMenu.transform.Find("Reset").gameObject;
			MyMethod.setBm(ref this.goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"File",
				"SoundOn"
			}, false);
		}
	}

	/// <summary>
	/// strArrArgs holds the topic index and the character id bound in makeQuestion. The menu is
	/// destroyed first, then the talk for that pair opens and the character's status string is
	/// updated for that topic index.
	/// </summary>
	protected override void setTalkMenuSelect(string[] strArrArgs)
	{
		AudioManager.instance._Play("button");
		UnityEngine.Object.Destroy(this.goTalkMenu);
		this.goTalkMenu = null;
		GC_GameManager.goFooter.SetActive(true);
		if (strArrArgs[0].ToString() == "1")
		{
			if (strArrArgs[1].ToString() == "40")
			{
				this.ctrlTalk(481, true, true);
				this.strImigoTalkStatus = this.setStatusChage(this.strImigoTalkStatus, 1);
			}
			else if (strArrArgs[1].ToString() == "03")
			{
				this.ctrlTalk(613, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 1);
			}
			else if (strArrArgs[1].ToString() == "06")
			{
				this.ctrlTalk(642, true, true);
				this.strKuroSiroTalkStatus = this.setStatusChage(this.strKuroSiroTalkStatus, 1);
			}
		}
		else if (strArrArgs[0].ToString() == "2")
		{
			if (strArrArgs[1].ToString() == "40")
			{
				this.ctrlTalk(502, true, true);
				this.strImigoTalkStatus = this.setStatusChage(this.strImigoTalkStatus, 2);
			}
			else if (strArrArgs[1].ToString() == "03")
			{
				this.ctrlTalk(627, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 2);
			}
		}
		else if (strArrArgs[0].ToString() == "3")
		{
			if (strArrArgs[1].ToString() == "40")
			{
				// Topic 3 of character 40 changes after the question in setQuestionAns. Answer 4
				// (bStg7SoredemoSiritai) leads to talk 832 and answer 3 (bDousiteKikuno) to talk
				// 783. Neither of these paths updates the status string; only the first talk, 535,
				// does.
				if (GC_GameManager.bStg7SoredemoSiritai)
				{
					this.ctrlTalk(832, true, true);
					return;
				}
				if (this.bDousiteKikuno)
				{
					this.ctrlTalk(783, true, true);
					return;
				}
				this.ctrlTalk(535, true, true);
				this.strImigoTalkStatus = this.setStatusChage(this.strImigoTalkStatus, 3);
			}
			else if (strArrArgs[1].ToString() == "03")
			{
				this.ctrlTalk(467, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 3);
			}
		}
	}

	protected override void resetBgZmOpt()
	{
		// Puts the water loop back to the 0.2 level that setObjOpteBg7 uses outside the zoom.
		this.setWaterVolume(0.2f);
	}

	/// <summary>
	/// strArrArgs[0] is the chosen answer number. Its "Ans" button flashes while input is blocked
	/// for 1 second, and then the question menu and the talk window are closed.
	/// </summary>
	private IEnumerator setQuestionAns(string[] strArrArgs)
	{
		AudioManager.instance._Play("button");
		this.goQuestionMenu.transform.Find("Ans" + strArrArgs[0].ToString()).gameObject.GetComponent<TweenColor>().enabled = true;
		GC_GameManager.goAllNotActive.SetActive(true);
		yield return new WaitForSeconds(1f);
		GC_GameManager.goAllNotActive.SetActive(false);
		UnityEngine.Object.Destroy(this.goQuestionMenu);
		this.goQuestionMenu = null;
		GC_GameManager.C_TalkObj.goParrent.SetActive(false);
		// Answers are acted on only when the full-text label reads exactly "What is…". Answer 3
		// opens talk 562 and sets bDousiteKikuno; answer 4 opens talk 593 and saves the choice
		// both in PlayerPrefs and in a static flag on GC_GameManager.
		if (GC_GameManager.uilFullLabel.text == "What is…")
		{
			if (strArrArgs[0].ToString() == "3")
			{
				this.ctrlTalk(562, true, true);
				this.bDousiteKikuno = true;
			}
			else if (strArrArgs[0].ToString() == "4")
			{
				this.ctrlTalk(593, true, true);
				PlayerPrefs.SetString("soredemoSiritai", "1");
				GC_GameManager.bStg7SoredemoSiritai = true;
			}
		}
		yield break;
	}

	/// <summary>
	/// Fills the topic menu for a character: 40 gets three buttons, 03 gets two and 06 gets one
	/// with Talk2 hidden. Each button calls setTalkMenuSelect with its topic index and the
	/// character id. Any other id leaves the menu untouched.
	/// </summary>
	private void makeQuestion(string strCharaName)
	{
		if (strCharaName != null)
		{
			if (!(strCharaName == "40"))
			{
				if (!(strCharaName == "03"))
				{
					if (!(strCharaName == "06"))
					{
						return;
					}
				}
				else
				{
					// chkComment is updated for the character before its buttons are filled in.
					this.chkComment("03");
					this.goTmp = this.goTalkMenu.transform.Find("Talk1").gameObject;
					this.goTmp2 = this.goTalkMenu.transform.Find("Talk2").gameObject;
					this.goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
					this.goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
					this.goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About Kuro and Shiro";
					this.goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "about the Summer Ceremony";
					MyMethod.setBm(ref this.goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
					{
						"1",
						strCharaName
					}, false);
					MyMethod.setBm(ref this.goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
					{
						"2",
						strCharaName
					}, false);
					return;
				}
				this.chkComment("06");
				this.goTmp = this.goTalkMenu.transform.Find("Talk1").gameObject;
				this.goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
				this.goTalkMenu.transform.Find("Talk2").gameObject.SetActive(false);
				this.goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "What's the elusive memory?";
				MyMethod.setBm(ref this.goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
				{
					"1",
					strCharaName
				}, false);
				return;
			}
			this.chkComment("40");
			this.goTmp = this.goTalkMenu.transform.Find("Talk1").gameObject;
			this.goTmp2 = this.goTalkMenu.transform.Find("Talk2").gameObject;
			this.goTmp3 = this.goTalkMenu.transform.Find("Talk3").gameObject;
			this.goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
			this.goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
			this.goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
			this.goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the word \"You mustn't touch it.\"";
			this.goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "What's the distraction?";
			this.goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Foster parents";
			MyMethod.setBm(ref this.goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"1",
				strCharaName
			}, false);
			MyMethod.setBm(ref this.goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"2",
				strCharaName
			}, false);
			MyMethod.setBm(ref this.goTmp3, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"3",
				strCharaName
			}, false);
		}
	}

	/// <summary>
	/// Turns on each topic button's check mark when the matching position of the character's status
	/// string is "1". For example, an Imigo status of "1100" checks Talk1 and Talk2 but not Talk3.
	/// </summary>
	private void setChkOn(string strCharaName)
	{
		if (strCharaName != null)
		{
			if (!(strCharaName == "40"))
			{
				if (!(strCharaName == "03"))
				{
					if (!(strCharaName == "06"))
					{
						return;
					}
					// Character 06 has only Talk1, so only position 0 is read.
					if (this.strKuroSiroTalkStatus.Substring(0, 1) == "1")
					{
						this.goTmp.transform.Find("chk").gameObject.SetActive(true);
						return;
					}
				}
				else
				{
					if (this.strTagataTalkStatus.Substring(0, 1) == "1")
					{
						this.goTmp.transform.Find("chk").gameObject.SetActive(true);
					}
					if (this.strTagataTalkStatus.Substring(1, 1) == "1")
					{
						this.goTmp2.transform.Find("chk").gameObject.SetActive(true);
						return;
					}
				}
			}
			else
			{
				if (this.strImigoTalkStatus.Substring(0, 1) == "1")
				{
					this.goTmp.transform.Find("chk").gameObject.SetActive(true);
				}
				if (this.strImigoTalkStatus.Substring(1, 1) == "1")
				{
					this.goTmp2.transform.Find("chk").gameObject.SetActive(true);
				}
				if (this.strImigoTalkStatus.Substring(2, 1) == "1")
				{
					this.goTmp3.transform.Find("chk").gameObject.SetActive(true);
					return;
				}
			}
		}
	}

	/// <summary>
	/// strTargetCardItem holds the card name and the copy number ("1" or "2"). An analytics event
	/// with that pair and the start sound are sent before any check, even when both copies are
	/// already held.
	/// </summary>
	protected override void ctrlGetCard(string[] strTargetCardItem)
	{
		Analytics.CustomEvent("Gallery_GetCard_Relese", new Dictionary<string, object>
		{
			{
				strTargetCardItem[0],
				strTargetCardItem[1]
			}
		});
		AudioManager.instance._Play("start");
		if (strTargetCardItem[0] == "card_kuro")
		{
			// When both copies of this card are already taken in this run, nothing is shown.
			if (this.bCardItem4 && this.bCard2Item4)
			{
				return;
			}
			this.setMiddleObj("Card/card_kuro", ref this.goCardItem);
			// Marks the gallery as having something new each time a card is shown.
			PlayerPrefs.SetString("GalleryNew", "1");
			if (strTargetCardItem[1] == "1")
			{
				this.bCardItem4 = true;
				this.upDateStringPrefs("GalleryCard1Flg", 3, 9);
				this.ctrlTalk(867, true, true);
				// Hides the background pickup, the same one setObjOpteBg3 shows while bCardItem4
				// is unset.
				this.goBg.transform.Find("CardKuro1").gameObject.SetActive(false);
			}
			else if (strTargetCardItem[1] == "2")
			{
				this.bCard2Item4 = true;
				// The second copy shows the same card object with a different frame number sprite.
				this.goCardItem.transform.Find("number").gameObject.GetComponent<UISprite>().spriteName = "gyallery_icon_flame_2";
				this.upDateStringPrefs("GalleryCard2Flg", 3, 9);
				this.ctrlTalk(870, true, true);
			}
			// Hides the overlay if it is showing so the card can be seen.
			if (GC_GameManager.goOverRay.activeSelf)
			{
				GC_GameManager.goOverRay.SetActive(false);
			}
		}
	}

	protected override void chkEvent()
	{
		// Destroys the shown card and clears the reference; this null check and ctrlGetCard's
		// reuse of goCardItem both depend on the field being null once the card is gone.
		if (this.goCardItem != null)
		{
			UnityEngine.Object.Destroy(this.goCardItem);
			this.goCardItem = null;
		}
	}

	private string bImigoTalkStatus;

	private string strEyeGimikAns;

	private bool bEyeGimik;

	/// <summary>
	/// Set by the end of talk 118; read by setObjOpteBg4 to decide whether character 40 is placed.
	/// </summary>
	private bool bFirstTalk;

	/// <summary>
	/// Set at the start of scYogoreFuku; it reveals the sign's extra colliders, keeps the torii
	/// clean and is one of the two conditions for stg7Ans.
	/// </summary>
	private bool bScYogoreFuku;

	/// <summary>
	/// Set when the tray zoom switches to its second sprite; together with bScYogoreFuku it reveals
	/// stg7Ans.
	/// </summary>
	private bool bTakatuki2;

	/// <summary>
	/// Set by answer 3 in setQuestionAns; redirects topic 3 of character 40 to talk 783.
	/// </summary>
	private bool bDousiteKikuno;
}
