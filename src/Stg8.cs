/*
 * Runs one stage of a shrine exploration game on top of StgBase. It sets up the stage's
 * backgrounds, sounds and reachable places, then answers taps coming from the base scene.
 * setBgCollider turns object taps into zooms, dialogue or puzzle steps. setCharaTap, makeQuestion,
 * setChkOn and setTalkMenuSelect drive conversations with three characters, whose progress is kept
 * in per-character status strings that chkComment also reads. Coroutines run timed sequences such
 * as the vine cut, the dial lock, the bell puzzle and gallery card rewards, blocking input through
 * GC_GameManager.goAllNotActive while they play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyLib;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Each override below replaces a StgBase hook for this stage, so per-background setup, tap
/// handling and talk endings all differ from other stages only here.
/// </summary>
public class Stg8 : StgBase
{
	protected override void AwakeStg()
	{
	}

	protected override void StartStg()
	{
		// The stage opens on background 3, and item30 is in the inventory from the start; it is
		// the item Massya_kubomi checks for later.
		this.iNowBg = 3;
		this.listStrItem.Add("item30");
		this.setObjBaseBg3();
		this.setObjOpteBg3();
		this.setButtonColorGray();
		// Nine places are added here; these are the places the player can move to in this stage.
		this.listGoMovePossiblePlace.AddRange(new GameObject[]
		{
			GC_GameManager.goTorii,
			GC_GameManager.goTyouzusya,
			GC_GameManager.goSandou,
			GC_GameManager.goRoumon,
			GC_GameManager.goEmakakesyo,
			GC_GameManager.goHaidenmae,
			GC_GameManager.goMassya,
			GC_GameManager.goHaidennai,
			GC_GameManager.goHondenmae
		});
		AudioManager.instance._SetData("huan", enumSoundType.BGM, false, 0.8f, true);
		AudioManager.instance._SetData("no", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("kowai", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("tansaku", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("youki", enumSoundType.BGM, false, 1f, true);
		AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("start", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("heart", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("dash", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("bashi", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("walk", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("pera", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("don", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("hontubo", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("doorclose", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("safebutton", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("keyopen", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("match", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("gako", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("hontubo", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("zaku", enumSoundType.SE, false, 1f, false);
		AudioManager.instance._SetData("katan", enumSoundType.SE, false, 1f, false);
		// tansaku is also stored as the previous BGM name so the base can return to it after
		// another track.
		AudioManager.instance._Play("tansaku");
		this.strBeforBGMName = "tansaku";
		this.setCsvData();
		// StartCoroutine with a string needs the coroutine's method name spelled exactly;
		// scFirstAction waits 4 seconds and then opens dialogue 1.
		base.StartCoroutine("scFirstAction");
	}

	protected override void setObjOpteBg3()
	{
	}

	protected override void setObjOpteBg4()
	{
		// Background 4 shows both bells that take part in the bell puzzle and stands character 03.
		this.goBg.transform.Find("SuzuMigi").gameObject.SetActive(true);
		this.goBg.transform.Find("SuzuHidari").gameObject.SetActive(true);
		this.setCharaAllProcess("03");
		string strCardFlg = PlayerPrefs.GetString("GalleryCard1Flg");
		// The 03-2 variant is used only when the stand character is 03, the ending is complete and
		// the fifth character (index 4) of GalleryCard1Flg is "1"; any other state uses the plain
		// 03 rule.
		if (this.strStandChara == "03" && this.bEndingComp && strCardFlg.Substring(4, 1) == "1")
		{
			this.chkComment("03-2");
		}
		else
		{
			this.chkComment("03");
		}
		if (this.strSuzuGimikAns != null || this.strSuzuGimikAns != "")
		{
			// Re-entering this background clears the bell answer, so a bell sequence always starts
			// from scratch here.
			this.strSuzuGimikAns = "";
		}
	}

	protected override void setObjOpteBg5()
	{
		this.goBg.transform.Find("Syokudai").gameObject.SetActive(false);
	}

	protected override void setObjOpteBg6()
	{
		this.goBg.transform.Find("Rousoku").gameObject.SetActive(false);
		this.goBg.transform.Find("Ohagi").gameObject.SetActive(false);
		string strCardFlg = PlayerPrefs.GetString("GalleryCard1Flg");
		// The white card sprite appears only while it has not been collected this session and its
		// saved gallery flag (index 4) is still "0"; ctrlGetCard hides it again once it is picked
		// up.
		if (!this.bCardItem5 && strCardFlg.Substring(4, 1) == "0")
		{
			this.goBg.transform.Find("CardShiro1").gameObject.SetActive(true);
		}
	}

	protected override void setObjOpteBg7()
	{
		// The water loop starts quietly at 0.2; the Tyouzubati zoom raises it to 0.7, and
		// resetBgZmOpt brings it back to 0.2.
		AudioManager.instance._Play("water");
		AudioManager.instance.chageVolume("water", 0.2f);
		this.goBg.transform.Find("Hisyaku1").gameObject.SetActive(false);
		this.goBg.transform.Find("Water").gameObject.SetActive(true);
		this.goBg.transform.Find("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_a2";
		this.goBg.transform.Find("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_un4";
	}

	protected override void setObjOpteBg8()
	{
		this.goBg.transform.Find("Hisyaku2").gameObject.SetActive(false);
		this.goBg.transform.Find("Match").gameObject.SetActive(false);
		this.goBg.transform.Find("Un_hidarime").gameObject.SetActive(true);
		this.goBg.transform.Find("Un_migime").gameObject.SetActive(true);
		this.goBg.transform.Find("Kami").gameObject.SetActive(true);
		this.setCharaAllProcess("06");
		this.chkComment("06");
	}

	protected override void setObjOpteBg9()
	{
		this.goBg.transform.Find("Roumon_Memo").gameObject.SetActive(false);
		this.goBg.transform.Find("Roumon_Mon").gameObject.SetActive(false);
		this.goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
		this.goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
		this.goBg.transform.Find("Roumon_MonCol").gameObject.SetActive(true);
	}

	protected override void setObjOpteBg10()
	{
		// After the vine has been cut by scTroiKusaGimik, this keeps the cut sprite on every later
		// visit to this background.
		if (this.bScTroiKusaGimik)
		{
			this.goBg.transform.Find("Turu").gameObject.GetComponent<UISprite>().spriteName = "bg_torii_turu2";
		}
		this.goBg.transform.Find("Torii_Yogore").gameObject.SetActive(false);
		this.setCharaAllProcess("40");
		this.chkComment("40");
	}

	/// <summary>
	/// Shows or hides the shared comment marker for a character, based on that character's talk
	/// status string compared as a whole, so only the exact listed strings hide it.
	/// </summary>
	protected override void chkComment(string strTargetCharaNum)
	{
		switch (strTargetCharaNum)
		{
		case "40":
			// For 40 the marker is hidden only when the status is exactly "1110"; any other value,
			// for example "1100", shows it.
			if (this.strImigoTalkStatus != "1110")
			{
				GC_GameManager.goComment.SetActive(true);
				return;
			}
			GC_GameManager.goComment.SetActive(false);
			return;
		case "03":
			// For 03, "1100" hides the marker only while the handbook topic has not been unlocked;
			// once bHandBookAns is true the third topic is pending, so the marker shows until the
			// status becomes "1110".
			if (this.strTagataTalkStatus == "1100" && !this.bHandBookAns)
			{
				GC_GameManager.goComment.SetActive(false);
				return;
			}
			if (this.strTagataTalkStatus == "1110")
			{
				GC_GameManager.goComment.SetActive(false);
				return;
			}
			GC_GameManager.goComment.SetActive(true);
			return;
		case "06":
			if (this.strKuroSiroTalkStatus == "1100")
			{
				GC_GameManager.goComment.SetActive(false);
				return;
			}
			GC_GameManager.goComment.SetActive(true);
			return;
		case "03-2":
			// 03-2 follows the same rule as 03, one position later: "1110" hides it while
			// bHandBookAns is false, and "1111" always hides it.
			if (this.strTagataTalkStatus == "1110" && !this.bHandBookAns)
			{
				GC_GameManager.goComment.SetActive(false);
				return;
			}
			if (this.strTagataTalkStatus == "1111")
			{
				GC_GameManager.goComment.SetActive(false);
				return;
			}
			GC_GameManager.goComment.SetActive(true);
			return;
		}
	}

	/// <summary>
	/// Grays the buttons, waits fInterVal seconds, then starts dialogue iTalkNo.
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
	/// Plays the fade, then after 4 seconds builds background 2, tints haikei1 pink and clears the
	/// black-screen text; dialogue 1 starts after another 4 seconds, so the talk opens only once
	/// the fade has finished.
	/// </summary>
	public IEnumerator scStartStg()
	{
		AudioManager.instance._Play("button");
		this.setBottomObj("Common/FadeInOut4");
		yield return new WaitForSeconds(4f);
		// Raising the tap indicator's depth to 100 keeps it drawn above the newly built
		// background.
		GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
		this.setObjBaseBg2();
		this.setObjOpteBg2();
		this.goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(253, 177, 177, byte.MaxValue);
		this.resetBlackScreenText();
		yield return new WaitForSeconds(4f);
		this.ctrlTalk(1, true, true);
		yield break;
	}

	protected override void setEndTalkOption(string[] strArrArg)
	{
		// The automatic fade and move coroutine runs after every talk end; the checks below add
		// extra steps only for talks 327 and 648.
		base.StartCoroutine("scAutoFadeMoveTalk", strArrArg);
		string strEndTalkNo = strArrArg[0].ToString();
		if (!(strEndTalkNo == "327"))
		{
			if (!(strEndTalkNo == "648"))
			{
				return;
			}
		}
		else
		{
			// Talk 327 follows the charm placement that Massya_kubomi starts with dialogue 323, so
			// the charm shown in that zoom is hidden again.
			this.goZmBg.transform.Find("omamori").gameObject.SetActive(false);
			return;
		}
		// Only talk 648 reaches here, and it sends the stage to the result screen.
		base.StartCoroutine("scGoToResult");
	}

	/// <summary>
	/// Blocks input and runs the TargetTwp tweens for 2 seconds, then hands over to the base
	/// lottery coroutine with the argument 10.
	/// </summary>
	private IEnumerator scStartOmikuji()
	{
		this.setButtonColorGray();
		GC_GameManager.goAllNotActive.SetActive(true);
		MyMethod.setTweenPTag("TargetTwp");
		yield return new WaitForSeconds(2f);
		MyMethod.stopTweenPTag("TargetTwp");
		base.StartCoroutine("scLotteryGimmikOmikuji", 10);
		yield break;
	}

	/// <summary>
	/// Taps on background objects do anything only while the search menu is open. Names of objects
	/// on the main background usually open a zoom through setBgZm, and the zoom sprite's own name
	/// as a case handles taps on that zoom, mostly with dialogue.
	/// </summary>
	protected override void setBgCollider(string[] strArrArgs)
	{
		if (!this.bSearchMenuOpen)
		{
			return;
		}
		switch (strArrArgs[0].ToString())
		{
		case "bg_sandou_zmkami":
			this.ctrlTalk(706, true, true);
			break;
		case "Kami":
			this.setBgZm("bg_sandou_zmkami");
			break;
		case "Toriiue":
			AudioManager.instance._Play("button");
			this.ctrlTalk(139, true, true);
			break;
		case "ZmHidariHasira":
			this.setBgZm("bg_torii_zmhashira_hidari");
			break;
		case "bg_torii_zmhashira_hidari":
			AudioManager.instance._Play("button");
			this.ctrlTalk(163, true, true);
			break;
		case "ZmMigiHasira":
			this.setBgZm("bg_torii_zmhashira_migi");
			// After the vine is cut, the vine overlay in the right pillar zoom is hidden on entry.
			if (this.bScTroiKusaGimik)
			{
				this.goZmBg.transform.Find("tuta").gameObject.SetActive(false);
			}
			break;
		case "bg_torii_zmhashira_migi":
			// The right pillar zoom checks in order: if the vine is already cut, it plays talk
			// 619; if item17 is selected, it starts the cut; otherwise it plays talk 155.
			if (this.bScTroiKusaGimik)
			{
				this.ctrlTalk(619, true, true);
				return;
			}
			if (this.strSelectItemName == "item17")
			{
				base.StartCoroutine("scTroiKusaGimik");
				return;
			}
			AudioManager.instance._Play("button");
			this.ctrlTalk(155, true, true);
			break;
		case "ZmKanban":
			this.setBgZm("bg_torii_zmkanban");
			// Opening the sign zoom goes straight to the cleaned state, with its two tap areas on
			// and the overlay off, the same end state that scYogoreFuku produces.
			this.goZmBg.transform.Find("medamaCol").gameObject.SetActive(true);
			this.goZmBg.transform.Find("yuraiCol").gameObject.SetActive(true);
			this.goZmBg.transform.Find("yotumegami").gameObject.SetActive(false);
			break;
		case "bg_torii_zmkanban":
			AudioManager.instance._Play("button");
			this.ctrlTalk(229, true, true);
			break;
		case "Singaku":
			AudioManager.instance._Play("button");
			this.ctrlTalk(147, true, true);
			break;
		case "yuraiCol":
			AudioManager.instance._Play("button");
			this.ctrlTalk(179, true, true);
			break;
		case "annaizuCol":
			AudioManager.instance._Play("button");
			this.ctrlTalk(191, true, true);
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
			this.ctrlTalk(233, true, true);
			break;
		case "bg_sandou_zma":
			AudioManager.instance._Play("button");
			this.ctrlTalk(225, true, true);
			break;
		case "Sahou":
			this.setBgZm("bg_tyouzuya_zmtukaikata");
			break;
		case "bg_tyouzuya_zmtukaikata":
			AudioManager.instance._Play("button");
			this.ctrlTalk(216, true, true);
			break;
		case "Tyouzubati":
			// The water volume is raised only if the loop is already playing; setTyouzuZmWater
			// then calls _Play for it again.
			if (AudioManager.instance.isPlaySound("water"))
			{
				AudioManager.instance.chageVolume("water", 0.7f);
			}
			this.setBgZm("bg_tyouzuya_zmoke");
			this.setTyouzuZmWater();
			this.setTyouzuZmKomainu();
			// The zoom cancel button and bZmBgSelect are set here by hand, unlike the other zooms.
			GC_GameManager.goZmBgCancel.SetActive(true);
			GC_GameManager.bZmBgSelect = true;
			break;
		case "TyouzubatiZm":
			AudioManager.instance._Play("button");
			this.ctrlTalk(200, true, true);
			break;
		case "Jyaguti":
			AudioManager.instance._Play("button");
			this.ctrlTalk(208, true, true);
			break;
		case "TourouHidari":
			AudioManager.instance._Play("button");
			this.goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
			this.ctrlTalk(250, true, true);
			break;
		case "TourouMigi":
			AudioManager.instance._Play("button");
			this.goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
			this.ctrlTalk(250, true, true);
			break;
		case "Roumon_kabe":
			AudioManager.instance._Play("button");
			this.ctrlTalk(258, true, true);
			break;
		case "Roumon_MonCol":
			AudioManager.instance._Play("button");
			this.ctrlTalk(242, true, true);
			break;
		case "SuzuMigi":
			base.StartCoroutine("scStartSuzuGimik", "migi");
			// Every right bell tap counts toward a hidden reward. On the 20th tap the card 2 check
			// runs and the counter goes back to 0 whether or not the card is given, so the next
			// check is 20 taps later.
			this.iForCard2Counter++;
			if (this.iForCard2Counter == 20)
			{
				string strCard1Flg = PlayerPrefs.GetString("GalleryCard1Flg");
				string strCard2Flg = PlayerPrefs.GetString("GalleryCard2Flg");
				// Card 2 needs card 1's saved flag at index 4 to be "1", card 2's flag at index 4
				// to be "0", and the ending to be complete.
				if (strCard1Flg.Substring(4, 1) == "1" && strCard2Flg.Substring(4, 1) == "0" && this.bEndingComp)
				{
					this.ctrlGetCard(new string[]
					{
						"card_siro",
						"2"
					});
				}
				this.iForCard2Counter = 0;
			}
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
			this.ctrlTalk(287, true, true);
			break;
		case "goen":
			AudioManager.instance._Play("button");
			// Taking the coin gives item12 and uses up item13; its inventory icon is found by the
			// name of its instantiated clone and destroyed.
			this.ctrlGetItem(new string[]
			{
				"item12"
			});
			this.listStrItem.Remove("item13");
			UnityEngine.Object.Destroy(GameObject.Find("item13icon(Clone)"));
			break;
		case "Haidenmae_saisenbako":
			AudioManager.instance._Play("button");
			this.ctrlTalk(275, true, true);
			break;
		case "Massya_Torii":
			AudioManager.instance._Play("button");
			this.ctrlTalk(296, true, true);
			break;
		case "Massya_Iwa":
			AudioManager.instance._Play("button");
			this.ctrlTalk(304, true, true);
			break;
		case "Massya_IwaKubomi":
			this.setBgZm("bg_massya_zmIwa");
			break;
		case "Massya_kubomi":
			// Placing item30 here shows the charm in the zoom and plays talk 323; setEndTalkOption
			// hides the charm again when talk 327 ends.
			if (this.strSelectItemName == "item30")
			{
				AudioManager.instance._Play("button");
				this.goZmBg.transform.Find("omamori").gameObject.SetActive(true);
				this.ctrlTalk(323, true, true);
				return;
			}
			AudioManager.instance._Play("button");
			this.ctrlTalk(312, true, true);
			break;
		case "bg_massya_zmIwa":
			AudioManager.instance._Play("button");
			this.ctrlTalk(351, true, true);
			break;
		case "Emakakejyo_ZmEma":
			AudioManager.instance._Play("button");
			this.ctrlTalk(336, true, true);
			break;
		case "Emakakejyo_ZmOmikuji":
			this.setBgZm("bg_emakakejyo_zmOmikuji_tyuusen");
			break;
		case "bg_emakakejyo_zmOmikuji":
			AudioManager.instance._Play("button");
			this.ctrlTalk(345, true, true);
			break;
		case "ZmE":
			this.setBgZm("bg_haidennai_zme");
			break;
		case "bg_haidennai_zme":
			AudioManager.instance._Play("button");
			this.ctrlTalk(52, true, true);
			break;
		case "ZmTakatuki":
			this.setBgZm("bg_haidennai_zmtakatuki");
			break;
		case "bg_haidennai_zmtakatuki":
			AudioManager.instance._Play("button");
			// The first tap on this zoom only swaps sprite 1 to sprite 2 and returns; later taps
			// find sprite 2 and play talk 61.
			if (this.goZmBg.GetComponent<UISprite>().spriteName == "bg_haidennai_zmtakatuki1")
			{
				this.goZmBg.GetComponent<UISprite>().spriteName = "bg_haidennai_zmtakatuki2";
				return;
			}
			AudioManager.instance._Play("button");
			this.ctrlTalk(61, true, true);
			break;
		case "ZmTansu":
			this.setBgZm("bg_haidennai_zmtansu");
			// Once the lock is open, the dials are shown at the solved value 9-5-9 each time the
			// zoom opens, since resetBgZmOpt puts the counters back to 0.
			if (this.bDaiyaruLockOpen)
			{
				this.goZmBg.transform.Find("numberLeft1").GetComponent<UISprite>().spriteName = "number9";
				this.goZmBg.transform.Find("numberLeft2").GetComponent<UISprite>().spriteName = "number5";
				this.goZmBg.transform.Find("numberLeft3").GetComponent<UISprite>().spriteName = "number9";
			}
			break;
		case "TansuMigi":
			AudioManager.instance._Play("button");
			this.ctrlTalk(91, true, true);
			break;
		case "TansuHidari":
			// The left drawer has three states: locked plays talk 76; unlocked with the dagger not
			// yet taken shows the inner drawer and the dagger; unlocked after taking it shows the
			// empty inner drawer.
			if (this.bDaiyaruLockOpen)
			{
				this.goZmBg.transform.Find("TansuHidariNaka").gameObject.SetActive(true);
			}
			if (this.bDaiyaruLockOpen && !this.bItem17Get)
			{
				AudioManager.instance._Play("katan");
				this.goZmBg.transform.Find("Tanken").gameObject.SetActive(true);
				return;
			}
			if (this.bDaiyaruLockOpen && this.bItem17Get)
			{
				AudioManager.instance._Play("katan");
				return;
			}
			this.ctrlTalk(76, true, true);
			break;
		case "Tanken":
			this.ctrlGetItem(new string[]
			{
				"item17"
			});
			break;
		case "Tobira":
			AudioManager.instance._Play("button");
			this.ctrlTalk(100, true, true);
			break;
		case "ZmSekizouMigi":
			this.setBgZm("bg_hondennai_zmSekizouMigi");
			break;
		case "bg_hondennai_zmSekizouMigi":
			AudioManager.instance._Play("button");
			this.ctrlTalk(112, true, true);
			break;
		case "ZmSekizouHidari":
			this.setBgZm("bg_hondennai_zmSekizouHidari");
			break;
		case "bg_hondennai_zmSekizouHidari":
			AudioManager.instance._Play("button");
			this.ctrlTalk(125, true, true);
			break;
		}
	}

	/// <summary>
	/// The flag is set first because chkSuzuGimik and the pillar and torii checks rely on it. The
	/// main background vine changes at once, the zoom vine after 1 second, and talk 619 after
	/// another second.
	/// </summary>
	private IEnumerator scTroiKusaGimik()
	{
		AudioManager.instance._Play("zaku");
		this.bScTroiKusaGimik = true;
		// Input stays blocked for the whole sequence; this coroutine does not release it.
		GC_GameManager.goAllNotActive.SetActive(true);
		this.goBg.transform.Find("Turu").gameObject.GetComponent<UISprite>().spriteName = "bg_torii_turu2";
		yield return new WaitForSeconds(1f);
		this.goZmBg.transform.Find("tuta").gameObject.GetComponent<UISprite>().spriteName = "bg_torii_zmhashira_migi_turu2";
		yield return new WaitForSeconds(1f);
		this.ctrlTalk(619, true, true);
		yield break;
	}

	/// <summary>
	/// Fades the overlay out, uses up item16, and after 2 seconds shows the sign's tap areas, hides
	/// the torii dirt, releases input and plays talk 658.
	/// </summary>
	private IEnumerator scYogoreFuku()
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		this.goZmBg.transform.Find("yotumegami").gameObject.GetComponent<TweenAlpha>().enabled = true;
		this.listStrItem.Remove("item16");
		UnityEngine.Object.Destroy(GameObject.Find("item16icon(Clone)"));
		yield return new WaitForSeconds(2f);
		this.goZmBg.transform.Find("medamaCol").gameObject.SetActive(true);
		this.goZmBg.transform.Find("yuraiCol").gameObject.SetActive(true);
		this.goZmBg.transform.Find("yotumegami").gameObject.SetActive(false);
		this.goBg.transform.Find("Torii_Yogore").gameObject.SetActive(false);
		GC_GameManager.goAllNotActive.SetActive(false);
		this.ctrlTalk(658, true, true);
		yield break;
	}

	/// <summary>
	/// Each bell tap plays the sound and first feeds chkSuzuGimik; when that call completes the
	/// sequence, the bell does not swing and input stays blocked for scSuzuGimikKiajyo.
	/// </summary>
	private IEnumerator scStartSuzuGimik(string strSuzuName)
	{
		AudioManager.instance._Play("hontubo");
		if (this.chkSuzuGimik(strSuzuName))
		{
			yield break;
		}
		this.twpTmp = this.goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
		this.twpTmp2 = this.goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();
		if (strSuzuName == "migi")
		{
			// A right bell tap during its own swing is ignored for the animation, though the tap
			// has already been added to the answer and to the card counter.
			if (this.twpTmp.enabled)
			{
				yield break;
			}
			this.twpTmp.ResetToBeginning();
			this.twpTmp.enabled = true;
			yield return new WaitForSeconds(2f);
			// The component is looked up again after the wait because twpTmp is a shared field
			// that a later tap could have replaced during the 2 seconds.
			this.twpTmp = this.goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
			this.twpTmp.enabled = false;
		}
		else if (strSuzuName == "hidari")
		{
			// Unlike the right bell, the left bell restarts its swing on every tap, even
			// mid-swing, by resetting and toggling the tween.
			this.twpTmp2.ResetToBeginning();
			this.twpTmp2.enabled = false;
			this.twpTmp2.enabled = true;
			yield return new WaitForSeconds(2f);
			this.twpTmp2 = this.goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();
			this.twpTmp2.enabled = false;
		}
		// Input is released here, but a solved sequence returns early above, and an earlier tap's
		// swing ending after it leaves input alone. scSuzuGimikKiajyo keeps input blocked and hands
		// over to dialogue 631.
		this.tmpNull();
		if (!this.bSuzuGimikProcessing)
		{
			GC_GameManager.goAllNotActive.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Switches both statue sprites in the basin zoom to their other variants and turns off their
	/// colliders so they no longer take taps there.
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
	/// Picks the reply for a wrong item given to one of the three characters; any other character
	/// number plays nothing.
	/// </summary>
	private void setItemWrongTalk(string strCharaNum)
	{
		switch (strCharaNum)
		{
		case "03":
			this.ctrlTalk(672, true, true);
			break;
		case "40":
			this.ctrlTalk(656, true, true);
			break;
		case "06":
			this.ctrlTalk(690, true, true);
			break;
		}
	}

	/// <summary>
	/// Always reports that the item was not accepted, so every item given to a character here leads
	/// to setItemWrongTalk.
	/// </summary>
	private bool setItemToChara(string strCharaNum)
	{
		return false;
	}

	protected override void setCharaTap(string[] strCharaNum)
	{
		// With the file menu open and no item selected, a tap on a character does nothing.
		if (this.bFileMenuOpen && (this.strSelectItemName == "" || this.strSelectItemName == null))
		{
			return;
		}
		// Reached only with a non-empty selection, because a null or empty one returned above.
		if (this.bFileMenuOpen && this.strSelectItemName != "")
		{
			AudioManager.instance._Play("button");
			if (!this.setItemToChara(strCharaNum[0]))
			{
				this.setItemWrongTalk(strCharaNum[0]);
				this.bItemWrongTalking = true;
				this.strTalkingChara = strCharaNum[0].ToString();
			}
			return;
		}
		// The tap after a wrong-item reply restores the character's stand pose and clears the
		// reply flags instead of opening the talk menu.
		if (this.bCharaStandBg && this.bItemWrongTalking)
		{
			this.setCharaAllProcess(strCharaNum[0]);
			this.bItemWrongTalking = false;
			this.bDestroyZmItemTalking = false;
			return;
		}
		AudioManager.instance._Play("button");
		this.setBottomObj("Common/TalkMenu", ref this.goTalkMenu);
		GC_GameManager.goMask.SetActive(true);
		// The mask is shown at depth 83 so it sits behind the talk menu and blocks the scene under
		// it.
		GC_GameManager.goMask.GetComponent<UISprite>().depth = 83;
		// When another character is already standing and talking, the stand image is switched to
		// the tapped character.
		if (this.bCharaStandBg && this.bTalkingChara)
		{
			this.resetStandChara();
			this.setStandChara(strCharaNum[0].ToString());
		}
		this.bTalkingChara = true;
		GC_GameManager.goFooter.SetActive(false);
		switch (strCharaNum[0])
		{
		case "40":
			this.makeQuestion("40");
			this.setChkOn("40");
			break;
		case "03":
			// Character 03 uses the 03-2 menu once the ending is complete and card 1's saved flag
			// at index 4 is "1", the same test setObjOpteBg4 uses.
			string strCardFlg = PlayerPrefs.GetString("GalleryCard1Flg");
			if (this.bEndingComp && strCardFlg.Substring(4, 1) == "1")
			{
				this.makeQuestion("03-2");
				this.setChkOn("03-2");
			}
			else
			{
				this.makeQuestion("03");
				this.setChkOn("03");
			}
			break;
		case "06":
			this.makeQuestion("06");
			this.setChkOn("06");
			break;
		}
		this.strTalkingChara = strCharaNum[0].ToString();
	}

	/// <summary>
	/// Fills the talk menu slots for a character and binds each to setTalkMenuSelect with the topic
	/// number and the character key. The goTmp fields it sets are the ones setChkOn reads right
	/// after, so the two must run in this order with the same key.
	/// </summary>
	private void makeQuestion(string strCharaName)
	{
		switch (strCharaName)
		{
		case "40":
			this.chkComment("40");
			this.goTmp = this.goTalkMenu.transform.Find("Talk1").gameObject;
			this.goTmp2 = this.goTalkMenu.transform.Find("Talk2").gameObject;
			this.goTmp3 = this.goTalkMenu.transform.Find("Talk3").gameObject;
			this.goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
			this.goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
			this.goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
			this.goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Kuro nd Shiro";
			this.goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "The cluster amaryllis blooming in the shrine garden";
			this.goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "A memorial service for an aborted fetus";
			MyMethod.setBm(ref this.goTmp, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"1",
				strCharaName
			}, false);
			MyMethod.setBm(ref this.goTmp2, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"2",
				strCharaName
			}, false);
			MyMethod.setBm(ref this.goTmp3, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"3",
				strCharaName
			}, false);
			break;
		case "03":
			this.chkComment("03");
			this.goTmp = this.goTalkMenu.transform.Find("Talk1").gameObject;
			this.goTmp2 = this.goTalkMenu.transform.Find("Talk2").gameObject;
			this.goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
			this.goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
			this.goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the book.";
			this.goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Prayer";
			MyMethod.setBm(ref this.goTmp, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"1",
				strCharaName
			}, false);
			MyMethod.setBm(ref this.goTmp2, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"2",
				strCharaName
			}, false);
			// The third 03 topic appears only after bHandBookAns is set, which happens when the
			// book topic is chosen in setTalkMenuSelect.
			if (this.bHandBookAns)
			{
				this.goTmp3 = this.goTalkMenu.transform.Find("Talk3").gameObject;
				this.goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
				this.goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the Sagara";
				MyMethod.setBm(ref this.goTmp3, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
				{
					"3",
					strCharaName
				}, false);
			}
			break;
		case "06":
			this.chkComment("06");
			this.goTmp = this.goTalkMenu.transform.Find("Talk1").gameObject;
			this.goTmp2 = this.goTalkMenu.transform.Find("Talk2").gameObject;
			this.goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
			this.goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
			this.goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "At the main shrine";
			this.goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the mask";
			MyMethod.setBm(ref this.goTmp, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"1",
				strCharaName
			}, false);
			MyMethod.setBm(ref this.goTmp2, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"2",
				strCharaName
			}, false);
			break;
		case "03-2":
			this.chkComment("03-2");
			this.goTmp = this.goTalkMenu.transform.Find("Talk1").gameObject;
			this.goTmp2 = this.goTalkMenu.transform.Find("Talk2").gameObject;
			this.goTmp3 = this.goTalkMenu.transform.Find("Talk3").gameObject;
			this.goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
			this.goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
			this.goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
			this.goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "The trick by Kuro and Shiro";
			this.goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the book";
			this.goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Prayer";
			MyMethod.setBm(ref this.goTmp, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"1",
				strCharaName
			}, false);
			MyMethod.setBm(ref this.goTmp2, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"2",
				strCharaName
			}, false);
			MyMethod.setBm(ref this.goTmp3, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"3",
				strCharaName
			}, false);
			// In 03-2 the handbook topic moves to slot 4 because slot 1 holds the extra trick
			// topic.
			if (this.bHandBookAns)
			{
				this.goTmp4 = this.goTalkMenu.transform.Find("Talk4").gameObject;
				this.goTalkMenu.transform.Find("Talk4").gameObject.SetActive(true);
				this.goTmp4.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the Sagara";
				MyMethod.setBm(ref this.goTmp4, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[]
				{
					"4",
					strCharaName
				}, false);
			}
			break;
		}
	}

	/// <summary>
	/// Marks topics already heard: character i of the status string, counting from 0, being "1"
	/// turns on the check for slot i+1. For example, status "1100" checks slots 1 and 2.
	/// </summary>
	private void setChkOn(string strCharaName)
	{
		switch (strCharaName)
		{
		case "40":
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
			}
			break;
		case "03":
			if (this.strTagataTalkStatus.Substring(0, 1) == "1")
			{
				this.goTmp.transform.Find("chk").gameObject.SetActive(true);
			}
			if (this.strTagataTalkStatus.Substring(1, 1) == "1")
			{
				this.goTmp2.transform.Find("chk").gameObject.SetActive(true);
			}
			if (this.strTagataTalkStatus.Substring(2, 1) == "1")
			{
				this.goTmp3.transform.Find("chk").gameObject.SetActive(true);
			}
			break;
		case "06":
			if (this.strKuroSiroTalkStatus.Substring(0, 1) == "1")
			{
				this.goTmp.transform.Find("chk").gameObject.SetActive(true);
			}
			if (this.strKuroSiroTalkStatus.Substring(1, 1) == "1")
			{
				this.goTmp2.transform.Find("chk").gameObject.SetActive(true);
			}
			break;
		case "03-2":
			if (this.strTagataTalkStatus.Substring(0, 1) == "1")
			{
				this.goTmp.transform.Find("chk").gameObject.SetActive(true);
			}
			if (this.strTagataTalkStatus.Substring(1, 1) == "1")
			{
				this.goTmp2.transform.Find("chk").gameObject.SetActive(true);
			}
			if (this.strTagataTalkStatus.Substring(2, 1) == "1")
			{
				this.goTmp3.transform.Find("chk").gameObject.SetActive(true);
			}
			if (this.strTagataTalkStatus.Substring(3, 1) == "1")
			{
				this.goTmp4.transform.Find("chk").gameObject.SetActive(true);
			}
			break;
		}
	}

	/// <summary>
	/// After a zoom item is used, item17 plays talk 608, and the Reset button of whichever footer
	/// menu was in use is rebound to close that menu.
	/// </summary>
	protected override void destroyZmItemTalkOpt(string[] strArrArgs)
	{
		if (strArrArgs[0].ToString() == "item17")
		{
			this.ctrlTalk(608, true, true);
		}
		if (this.bSearchModeTalking)
		{
			this.goTmp2 = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
			MyMethod.setBm(ref this.goTmp2, "closeFooterMenu", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"Search",
				"SoundOn"
			}, false);
			return;
		}
		if (this.bFileModeTalking)
		{
			this.goTmp2 = GC_GameManager.goFileMenu.transform.Find("Reset").gameObject;
			MyMethod.setBm(ref this.goTmp2, "closeFooterMenu", MyDT.EnumBtnTarget.SceneManager, new string[]
			{
				"File",
				"SoundOn"
			}, false);
		}
	}

	/// <summary>
	/// Closes the talk menu, brings back the footer and plays the chosen topic. Each branch passes
	/// the 1-based topic number to setStatusChage and stores the result as the character's new
	/// status, which chkComment and setChkOn read later.
	/// </summary>
	protected override void setTalkMenuSelect(string[] strArrArgs)
	{
		AudioManager.instance._Play("button");
		UnityEngine.Object.Destroy(this.goTalkMenu);
		this.goTalkMenu = null;
		GC_GameManager.goFooter.SetActive(true);
		switch (strArrArgs[0].ToString())
		{
		case "1":
			if (strArrArgs[1].ToString() == "40")
			{
				this.ctrlTalk(356, true, true);
				this.strImigoTalkStatus = this.setStatusChage(this.strImigoTalkStatus, 1);
				return;
			}
			if (strArrArgs[1].ToString() == "03")
			{
				// Choosing the book topic also unlocks the handbook topic for this character.
				this.ctrlTalk(416, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 1);
				this.bHandBookAns = true;
				return;
			}
			if (strArrArgs[1].ToString() == "06")
			{
				this.ctrlTalk(545, true, true);
				this.strKuroSiroTalkStatus = this.setStatusChage(this.strKuroSiroTalkStatus, 1);
				return;
			}
			if (strArrArgs[1].ToString() == "03-2")
			{
				this.ctrlTalk(528, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 1);
			}
			break;
		case "2":
			if (strArrArgs[1].ToString() == "40")
			{
				this.ctrlTalk(368, true, true);
				this.strImigoTalkStatus = this.setStatusChage(this.strImigoTalkStatus, 2);
				return;
			}
			if (strArrArgs[1].ToString() == "03")
			{
				this.ctrlTalk(479, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 2);
				return;
			}
			if (strArrArgs[1].ToString() == "06")
			{
				this.ctrlTalk(571, true, true);
				this.strKuroSiroTalkStatus = this.setStatusChage(this.strKuroSiroTalkStatus, 2);
				return;
			}
			// 03-2 topics are shifted by one against 03: topic 2 plays 416 as 03 topic 1 does,
			// topic 3 plays 479 as 03 topic 2, and topic 4 plays 456 as 03 topic 3.
			if (strArrArgs[1].ToString() == "03-2")
			{
				this.ctrlTalk(416, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 2);
				this.bHandBookAns = true;
			}
			break;
		case "3":
			if (strArrArgs[1].ToString() == "40")
			{
				this.ctrlTalk(392, true, true);
				this.strImigoTalkStatus = this.setStatusChage(this.strImigoTalkStatus, 3);
				return;
			}
			if (strArrArgs[1].ToString() == "03")
			{
				this.ctrlTalk(456, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 3);
				return;
			}
			if (strArrArgs[1].ToString() == "03-2")
			{
				this.ctrlTalk(479, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 3);
			}
			break;
		case "4":
			if (strArrArgs[1].ToString() == "03-2")
			{
				this.ctrlTalk(456, true, true);
				this.strTagataTalkStatus = this.setStatusChage(this.strTagataTalkStatus, 4);
			}
			break;
		}
	}

	/// <summary>
	/// On leaving a zoom the dial counters go back to 0 and the water is turned down to its
	/// background level of 0.2.
	/// </summary>
	protected override void resetBgZmOpt()
	{
		this.iDaiyaruCounterOne = 0;
		this.iDaiyaruCounterTwo = 0;
		this.iDaiyaruCounterThree = 0;
		this.setWaterVolume(0.2f);
	}

	/// <summary>
	/// Highlights the chosen answer, blocks input for 1 second, then removes the question menu and
	/// talk window. It picks the follow-up dialogue from the text of the question still in the full
	/// label; only answers 3 and 4 lead on, and other answers or question texts play nothing.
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
		string strFullLabelText = GC_GameManager.uilFullLabel.text;
		if (strFullLabelText != null)
		{
			if (!(strFullLabelText == "What should I do…?"))
			{
				if (strFullLabelText == "Well…")
				{
					if (strArrArgs[0].ToString() == "3")
					{
						this.ctrlTalk(496, true, true);
					}
					else if (strArrArgs[0].ToString() == "4")
					{
						this.ctrlTalk(519, true, true);
					}
				}
			}
			else if (strArrArgs[0].ToString() == "3")
			{
				this.ctrlTalk(427, true, true);
			}
			else if (strArrArgs[0].ToString() == "4")
			{
				this.ctrlTalk(447, true, true);
			}
		}
		yield break;
	}

	/// <summary>
	/// Steps one dial by one and shows it. Each counter wraps 0 to 9; for example, a counter at 9
	/// goes to 10 and is set back to 0. The lock opens only when all three dials have been turned
	/// at least once, read 9, 5 and 9, and item17 has not been taken.
	/// </summary>
	public void setDaiyaruNum(string[] strArrArgs)
	{
		AudioManager.instance._Play("safebutton");
		string strDaiyaruNo = strArrArgs[0].ToString();
		if (!(strDaiyaruNo == "3"))
		{
			if (!(strDaiyaruNo == "2"))
			{
				if (strDaiyaruNo == "1")
				{
					this.iDaiyaruCounterOne++;
					if (this.iDaiyaruCounterOne == 10)
					{
						this.iDaiyaruCounterOne = 0;
					}
					this.goZmBg.transform.Find("numberLeft1").GetComponent<UISprite>().spriteName = "number" + this.iDaiyaruCounterOne.ToString();
					this.bDaiyaruOne = true;
				}
			}
			else
			{
				this.iDaiyaruCounterTwo++;
				if (this.iDaiyaruCounterTwo == 10)
				{
					this.iDaiyaruCounterTwo = 0;
				}
				this.goZmBg.transform.Find("numberLeft2").GetComponent<UISprite>().spriteName = "number" + this.iDaiyaruCounterTwo.ToString();
				this.bDaiyaruTwo = true;
			}
		}
		else
		{
			this.iDaiyaruCounterThree++;
			if (this.iDaiyaruCounterThree == 10)
			{
				this.iDaiyaruCounterThree = 0;
			}
			this.goZmBg.transform.Find("numberLeft3").GetComponent<UISprite>().spriteName = "number" + this.iDaiyaruCounterThree.ToString();
			this.bDaiyaruThree = true;
		}
		if (this.bDaiyaruThree && this.bDaiyaruTwo && this.bDaiyaruOne && this.iDaiyaruCounterOne == 9 && this.iDaiyaruCounterTwo == 5 && this.iDaiyaruCounterThree == 9 && !this.bItem17Get)
		{
			base.StartCoroutine("scDaiyaruLockOpen");
		}
	}

	/// <summary>
	/// Blocks input for the 0.5-second unlock sound, then shows the inner drawer and dagger and
	/// marks the lock open for later visits to the drawer zoom.
	/// </summary>
	private IEnumerator scDaiyaruLockOpen()
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		AudioManager.instance._Play("keyopen");
		yield return new WaitForSeconds(0.5f);
		this.goZmBg.transform.Find("TansuHidariNaka").gameObject.SetActive(true);
		this.goZmBg.transform.Find("Tanken").gameObject.SetActive(true);
		this.bDaiyaruLockOpen = true;
		GC_GameManager.goAllNotActive.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Records bell taps only after the vine is cut: right adds "1", left adds "0". It is checked
	/// only at exactly 7 taps, so the answer "1000110" means right, left, left, left, right, right,
	/// left. A wrong 7-tap string keeps growing past 7 and cannot match until resetSerchOpt or
	/// setObjOpteBg4 clears it.
	/// </summary>
	private bool chkSuzuGimik(string strEyeStatus)
	{
		if (!this.bScTroiKusaGimik)
		{
			return false;
		}
		if (strEyeStatus == "migi")
		{
			this.strSuzuGimikAns += "1";
		}
		else if (strEyeStatus == "hidari")
		{
			this.strSuzuGimikAns += "0";
		}
		if (this.strSuzuGimikAns.Length != 7)
		{
			return false;
		}
		if (this.strSuzuGimikAns == "1000110")
		{
			// This flag stops scStartSuzuGimik from releasing input while the success sequence
			// plays.
			this.bSuzuGimikProcessing = true;
			base.StartCoroutine("scSuzuGimikKiajyo");
			return true;
		}
		return false;
	}

	/// <summary>
	/// Keeps input blocked, plays the unlock sound, and after 0.5 seconds hands over to talk 631.
	/// </summary>
	private IEnumerator scSuzuGimikKiajyo()
	{
		GC_GameManager.goAllNotActive.SetActive(true);
		AudioManager.instance._Play("keyopen");
		yield return new WaitForSeconds(0.5f);
		this.ctrlTalk(631, true, true);
		yield break;
	}

	protected override void setCharaAllProcess(string strCharaNum)
	{
		this.resetStandChara();
		this.setStandChara(strCharaNum);
	}

	/// <summary>
	/// Leaving search clears a started bell sequence together with the card 2 tap counter.
	/// </summary>
	protected override void resetSerchOpt()
	{
		if (this.strSuzuGimikAns != "")
		{
			this.strSuzuGimikAns = "";
			this.iForCard2Counter = 0;
		}
		string strCardFlg = PlayerPrefs.GetString("GalleryCard1Flg");
		// Refreshes the marker for the 03-2 variant, but only while 03 is standing, the card 1
		// condition holds and no card is on screen.
		if (this.strStandChara == "03" && this.bCharaStandBg && this.bEndingComp && strCardFlg.Substring(4, 1) == "1" && this.goCardItem == null)
		{
			this.chkComment("03-2");
		}
	}

	protected override void ctrlGetCard(string[] strTargetCardItem)
	{
		// The analytics event is sent and the sound played before any check, so it also fires when
		// the card is already owned.
		Analytics.CustomEvent("Gallery_GetCard_Relese", new Dictionary<string, object>
		{
			{
				strTargetCardItem[0],
				strTargetCardItem[1]
			}
		});
		AudioManager.instance._Play("start");
		if (strTargetCardItem[0] == "card_siro")
		{
			// The card object is created only if at least one of the two white cards is still
			// missing in this session.
			if (this.bCardItem5 && this.bCard2Item5)
			{
				return;
			}
			this.setMiddleObj("Card/card_siro", ref this.goCardItem);
			PlayerPrefs.SetString("GalleryNew", "1");
			if (strTargetCardItem[1] == "1")
			{
				this.bCardItem5 = true;
				// Card 1 also hides the white card sprite on the background that setObjOpteBg6
				// showed.
				this.upDateStringPrefs("GalleryCard1Flg", 4, 9);
				this.ctrlTalk(700, true, true);
				this.goBg.transform.Find("CardShiro1").gameObject.SetActive(false);
			}
			else if (strTargetCardItem[1] == "2")
			{
				this.bCard2Item5 = true;
				this.goCardItem.transform.Find("number").gameObject.GetComponent<UISprite>().spriteName = "gyallery_icon_flame_2";
				this.upDateStringPrefs("GalleryCard2Flg", 4, 9);
				this.ctrlTalk(703, true, true);
			}
			if (GC_GameManager.goOverRay.activeSelf)
			{
				GC_GameManager.goOverRay.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Removes a displayed card and clears the reference; resetSerchOpt relies on goCardItem being
	/// null again.
	/// </summary>
	protected override void chkEvent()
	{
		if (this.goCardItem != null)
		{
			UnityEngine.Object.Destroy(this.goCardItem);
			this.goCardItem = null;
		}
	}

	private string bImigoTalkStatus;

	private bool bEyeGimik;

	private bool bFirstTalk;

	/// <summary>
	/// True once the book topic has been chosen; it unlocks the handbook topic and changes the
	/// marker rules for 03 and 03-2.
	/// </summary>
	private bool bHandBookAns;

	/// <summary>
	/// Set when the vine is cut with item17; it turns on the bell puzzle and the cut vine sprites.
	/// </summary>
	private bool bScTroiKusaGimik;

	/// <summary>
	/// Bell taps since the last reset, as a string of "1" for right and "0" for left.
	/// </summary>
	public string strSuzuGimikAns;

	/// <summary>
	/// Set when the bell answer matches, so a bell swing ending later does not release input during
	/// the success sequence.
	/// </summary>
	private bool bSuzuGimikProcessing;

	/// <summary>
	/// Counts right bell taps toward the card 2 check at 20; it is reset after each check and in
	/// resetSerchOpt.
	/// </summary>
	private int iForCard2Counter;
}
