/*
 * Runs one shrine stage: it sets up the opening background, sounds and moves, then routes
 * background taps, item combining, character talk menus and gallery cards to numbered talks. The
 * water-basin puzzle keeps two guardian-statue counters that step through 1 to 4 on each tap. The
 * stage opens the water when the left counter is 4 and the right is 2, and after that the
 * water-basin background shows the water and plays its sound. The talk menu depends on call order:
 * makeQuestion fills the shared goTmp and goTmp2 fields, and setChkOn then reads them to show
 * check marks.
 */
using System.Collections;
using System.Collections.Generic;
using MyLib;
using UnityEngine;
using UnityEngine.Analytics;

public class Stg2 : StgBase
{
    private string bImigoTalkStatus;

    /// <summary>
    /// Set once the statue puzzle is solved. After that the statues stop moving and their colliders
    /// are turned off. The background and the zoom then show running water, and the basin answers
    /// with its solved talks.
    /// </summary>
    private bool bKomainuGimikKiajyo;

    /// <summary>
    /// Counts qualifying taps on the left sandou statue zoom. Every third tap awards the second
    /// card, then the count goes back to 0.
    /// </summary>
    private int iForCard2GetCouter;

    /// <summary>
    /// Sprite suffix for the right water-basin statue. It cycles 1, 2, 3, 4, 1 and starts at 1, so
    /// a fresh stage shows the "a1" pose.
    /// </summary>
    private int iZmKomainuMoveCounterMigi = 1;

    /// <summary>
    /// Sprite suffix for the left water-basin statue, cycling 1 to 4 like the right one.
    /// </summary>
    private int iZmKomainuMoveCounterHidari = 1;

    protected override void AwakeStg()
    {
    }

    protected override void StartStg()
    {
        // The stage opens on background 10, so it is built with setObjBaseBg10 below and not
        // through a move.
        iNowBg = 10;
        listStrItem.Add("Item30");
        setObjBaseBg10();
        setButtonColorGray();
        // These three locations are the places the player can move to from here.
        listGoMovePossiblePlace.AddRange(new GameObject[3]
        {
            GC_GameManager.goTorii,
            GC_GameManager.goTyouzusya,
            GC_GameManager.goSandou
        });
        // All music and sound effects are loaded here before any of them is played. BGM "higan"
        // starts at once.
        AudioManager.instance._SetData("higan", enumSoundType.BGM);
        AudioManager.instance._SetData("no", enumSoundType.BGM);
        AudioManager.instance._SetData("tansaku", enumSoundType.BGM);
        setBGM("higan");
        AudioManager.instance._SetData("pikon");
        AudioManager.instance._SetData("bashi");
        AudioManager.instance._SetData("don");
        AudioManager.instance._SetData("dosa");
        AudioManager.instance._SetData("start");
        AudioManager.instance._SetData("gako");
        setCsvData();
        // The first talk waits 4 seconds, in scFirstAction, so it does not begin before the scene
        // is shown.
        StartCoroutine("scFirstAction");
    }

    protected override void setObjOpteBg7()
    {
        // Hisyaku1 is the spot that gives item2, so it is hidden once item2 has been taken.
        if (bItem2Get)
        {
            goBg.transform.Find("Hisyaku1").gameObject.SetActive(value: false);
        }
        // Rebuilds the statue sprites from the counters so the full background matches the zoom.
        // For example, with right counter 2 and left counter 4 it shows "bg_tyouzuya_a2" and
        // "bg_tyouzuya_un4".
        goBg.transform.Find("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_a" + iZmKomainuMoveCounterMigi;
        goBg.transform.Find("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_un" + iZmKomainuMoveCounterHidari;
        if (bKomainuGimikKiajyo)
        {
            // Once the puzzle is solved, water plays here at volume 0.2. Zooming into the basin
            // raises it to 0.7, and resetBgZmOpt lowers it to 0.2 again.
            AudioManager.instance._Play("water");
            AudioManager.instance.chageVolume("water", 0.2f);
            goBg.transform.Find("Water").gameObject.SetActive(value: true);
        }
    }

    protected override void setObjOpteBg8()
    {
        // Hisyaku2 gives item1, so it is hidden after item1 is taken.
        if (bItem1Get)
        {
            goBg.transform.Find("Hisyaku2").gameObject.SetActive(value: false);
        }
    }

    protected override void setObjOpteBg10()
    {
        // Character "40" is set up whenever background 10 is built.
        setCharaAllProcess("40");
        string strCard1Flg = PlayerPrefs.GetString("GalleryCard1Flg");
        // The first card only shows if it was not picked up this run and its stored gallery flag
        // still begins with "0".
        if (!bCardItem1 && strCard1Flg.Substring(0, 1) == "0")
        {
            goBg.transform.Find("CardMai1").gameObject.SetActive(value: true);
        }
    }

    private IEnumerator scFirstAction()
    {
        yield return new WaitForSeconds(4f);
        ctrlTalk(1);
    }

    /// <summary>
    /// Intro sequence: a 4-second fade, then the tap layer is raised to depth 100. Next the stage
    /// switches to background 2 with a reddish tint on haikei1, then waits another 4 seconds and
    /// starts talk 1.
    /// </summary>
    public IEnumerator scStartStg()
    {
        AudioManager.instance._Play("button");
        setBottomObj("Common/FadeInOut4");
        yield return new WaitForSeconds(4f);
        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        setObjBaseBg2();
        setObjOpteBg2();
        goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(253, 177, 177, byte.MaxValue);
        resetBlackScreenText();
        yield return new WaitForSeconds(4f);
        ctrlTalk(1);
    }

    protected override void setEndTalkOption(string[] strArrArg)
    {
        // Auto-fade runs for every finished talk. Only talk 368 adds more, starting the result
        // sequence.
        StartCoroutine("scAutoFadeMoveTalk", strArrArg);
        switch (strArrArg[0].ToString())
        {
            case "30":
                break;
            case "368":
                StartCoroutine("scGoToResult");
                break;
            case "406":
                break;
        }
        // When a talk ends, its still image is always destroyed. The full-body sprite is hidden
        // only when no character talk or standing character needs it.
        if (goStill != null)
        {
            Object.Destroy(goStill);
            goStill = null;
        }
        if (GC_GameManager.goFullBody.activeSelf && !bTalkingChara && !bCharaStandBg)
        {
            GC_GameManager.goFullBody.SetActive(value: false);
        }
    }

    protected override void chkEvent()
    {
        // Clears any card image left from ctrlGetCard so it does not stay on screen over the next
        // event.
        if (goCardItem != null)
        {
            Object.Destroy(goCardItem);
            goCardItem = null;
        }
    }

    protected override void setNextTalkOpt(string[] strArrTalkNo)
    {
        if (strArrTalkNo[0].ToString() == "77")
        {
            goBg.GetComponent<TweenColor>().enabled = true;
        }
    }

    /// <summary>
    /// Waits 1 second, then fades the still's "op2" layer from opaque to clear over 12 seconds.
    /// ResetToBeginning applies the new from, to and duration before the tween starts.
    /// </summary>
    private IEnumerator scStartCharaEffect()
    {
        yield return new WaitForSeconds(1f);
        if (goStill != null)
        {
            twaTmp = goStill.transform.Find("op2").GetComponent<TweenAlpha>();
            twaTmp.from = 1f;
            twaTmp.to = 0f;
            twaTmp.duration = 12f;
            twaTmp.ResetToBeginning();
            twaTmp.enabled = true;
        }
    }

    protected override void setBgCollider(string[] strArrArgs)
    {
        // Background taps do nothing unless the search menu is open.
        if (!bSearchMenuOpen)
        {
            return;
        }
        string strColliderName = strArrArgs[0].ToString();
        // Most spots work in two steps. A tap on the scene name (e.g. "ZmKanban") zooms to an
        // image with setBgZm. A tap on that image's own name ("bg_torii_zmkanban") then starts its
        // talk.
        switch (strColliderName)
        {
            case "Toriiue":
                AudioManager.instance._Play("button");
                ctrlTalk(40);
                break;
            case "ZmHidariHasira":
                setBgZm("bg_torii_zmhashira_hidari");
                break;
            case "bg_torii_zmhashira_hidari":
                AudioManager.instance._Play("button");
                ctrlTalk(81);
                break;
            case "ZmMigiHasira":
                setBgZm("bg_torii_zmhashira_migi");
                break;
            case "bg_torii_zmhashira_migi":
                AudioManager.instance._Play("button");
                ctrlTalk(73);
                break;
            case "ZmKanban":
                setBgZm("bg_torii_zmkanban");
                break;
            case "bg_torii_zmkanban":
                AudioManager.instance._Play("button");
                ctrlTalk(95);
                break;
            case "annaizuCol":
                AudioManager.instance._Play("button");
                ctrlTalk(103);
                break;
            case "Hisyaku1":
                // Taking item2 needs item1 selected. Without it, the player only gets talk 203.
                if (strSelectItemName == "item1")
                {
                    ctrlGetItem("item2");
                }
                else
                {
                    AudioManager.instance._Play("button");
                    ctrlTalk(203);
                }
                break;
            case "Sahou":
                setBgZm("bg_tyouzuya_zmtukaikata");
                break;
            case "bg_tyouzuya_zmtukaikata":
                AudioManager.instance._Play("button");
                ctrlTalk(192);
                break;
            case "Hisyaku2":
                ctrlGetItem("item1");
                break;
            case "KomainuHidari":
                // The hint on the left statue zoom appears only after the first card is owned and
                // the ending is complete, which is the condition for the second card.
                setBgZm("bg_sandou_zmun");
                if (PlayerPrefs.GetString("GalleryCard1Flg").Substring(0, 1) == "1" && bEndingComp)
                {
                    goZmBg.transform.Find("hint").gameObject.SetActive(value: true);
                }
                break;
            case "KomainuMigi":
                setBgZm("bg_sandou_zma");
                break;
            case "Tyouzubati":
                // The basin zoom raises the water volume and redraws the statues and water from
                // the current state. It also turns on the zoom cancel control and the zoom-select
                // flag.
                if (AudioManager.instance.isPlaySound("water"))
                {
                    AudioManager.instance.chageVolume("water", 0.7f);
                }
                setBgZm("bg_tyouzuya_zmoke");
                setTyouzuZmKomainu();
                setTyouzuZmWater();
                GC_GameManager.goZmBgCancel.SetActive(value: true);
                GC_GameManager.bZmBgSelect = true;
                break;
            case "TyouzubatiZm":
                // Three outcomes: item3 with the puzzle solved gives talk 292 with the "get"
                // sound. An unsolved puzzle gives 146 whatever is selected. Solved without item3
                // gives 154.
                if (strSelectItemName == "item3" && bKomainuGimikKiajyo)
                {
                    AudioManager.instance._Play("get");
                    ctrlTalk(292);
                }
                else if (!bKomainuGimikKiajyo)
                {
                    AudioManager.instance._Play("button");
                    ctrlTalk(146);
                }
                else if (bKomainuGimikKiajyo)
                {
                    AudioManager.instance._Play("button");
                    ctrlTalk(154);
                }
                break;
            case "KomainuZmMigi":
                moveTyouzuKomainu(goZmBg.transform.Find("KomainuZmMigi").gameObject);
                break;
            case "KomainuZmHidari":
                moveTyouzuKomainu(goZmBg.transform.Find("KomainuZmHidari").gameObject);
                break;
            case "Jyaguti":
                AudioManager.instance._Play("button");
                if (bKomainuGimikKiajyo)
                {
                    ctrlTalk(172);
                }
                else
                {
                    ctrlTalk(164);
                }
                break;
            case "bg_sandou_zmun":
                {
                    AudioManager.instance._Play("button");
                    string strCard1Flg = PlayerPrefs.GetString("GalleryCard1Flg");
                    string strCard2Flg = PlayerPrefs.GetString("GalleryCard2Flg");
                    if (strCard1Flg.Substring(0, 1) == "1" && strCard2Flg.Substring(0, 1) == "0" && bEndingComp)
                    {
                        // With card 1 owned, card 2 missing and the ending complete, taps only
                        // count until the third. A different sound-only tap on this zoom gives no
                        // talk in the meantime.
                        iForCard2GetCouter++;
                        if (iForCard2GetCouter == 3)
                        {
                            ctrlGetCard("card_mai", "2");
                            iForCard2GetCouter = 0;
                        }
                    }
                    else
                    {
                        ctrlTalk(250);
                    }
                    break;
                }
            case "bg_sandou_zma":
                AudioManager.instance._Play("button");
                ctrlTalk(229);
                break;
            case "sandou_zm_un_hint":
                AudioManager.instance._Play("button");
                ctrlTalk(406);
                break;
            case "Singaku":
                AudioManager.instance._Play("button");
                ctrlTalk(58);
                break;
        }
    }

    /// <summary>
    /// Matches the zoomed statues to the counters. After solving, it also turns off their colliders
    /// so the statues can't be turned again.
    /// </summary>
    private void setTyouzuZmKomainu()
    {
        goZmBg.transform.Find("KomainuZmMigi").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_a" + iZmKomainuMoveCounterMigi;
        goZmBg.transform.Find("KomainuZmHidari").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_un" + iZmKomainuMoveCounterHidari;
        if (bKomainuGimikKiajyo)
        {
            goZmBg.transform.Find("KomainuZmMigi").GetComponent<BoxCollider>().enabled = false;
            goZmBg.transform.Find("KomainuZmHidari").GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void setTyouzuZmWater()
    {
        // When the zoom is opened after solving, it jumps straight to the last water frame and
        // does not replay the scKomainuKaijyo animation.
        if (bKomainuGimikKiajyo)
        {
            AudioManager.instance._Play("water");
            goZmBg.transform.Find("ZmWater").gameObject.SetActive(value: true);
            goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
        }
    }

    private void moveTyouzuKomainu(GameObject goTargetKomainu)
    {
        // The counters are frozen once solved, so the winning poses stay in place.
        if (bKomainuGimikKiajyo)
        {
            return;
        }
        switch (goTargetKomainu.name)
        {
            case "KomainuZmMigi":
                iZmKomainuMoveCounterMigi++;
                // Wraps after 4, so a fifth tap from the start returns to pose 1. The zoom sprite
                // and the full-background sprite are both updated so they stay in step.
                if (iZmKomainuMoveCounterMigi == 5)
                {
                    iZmKomainuMoveCounterMigi = 1;
                }
                AudioManager.instance._Play("gako");
                goTargetKomainu.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_a" + iZmKomainuMoveCounterMigi;
                goBg.transform.Find("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_a" + iZmKomainuMoveCounterMigi;
                break;
            case "KomainuZmHidari":
                {
                    iZmKomainuMoveCounterHidari++;
                    if (iZmKomainuMoveCounterHidari == 5)
                    {
                        iZmKomainuMoveCounterHidari = 1;
                    }
                    AudioManager.instance._Play("gako");
                    goTargetKomainu.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_un" + iZmKomainuMoveCounterHidari;
                    goBg.transform.Find("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_un" + iZmKomainuMoveCounterHidari;
                    break;
                }
        }
        // Checked after every tap on either statue. From the start, one right tap (Migi 2) and
        // three left taps (Hidari 4) solve it, in any order.
        if (iZmKomainuMoveCounterHidari == 4 && iZmKomainuMoveCounterMigi == 2)
        {
            // The flag is set right after the coroutine starts, so later taps during the animation
            // return early.
            StartCoroutine("scKomainuKaijyo");
            bKomainuGimikKiajyo = true;
        }
    }

    private IEnumerator scKomainuKaijyo()
    {
        // Blocks input, then shows the water in three 1-second frames. It ends with talk 380 and
        // turns on the full background's water so it shows outside the zoom too.
        GC_GameManager.goAllNotActive.SetActive(value: true);
        yield return new WaitForSeconds(1f);
        AudioManager.instance._Play("water");
        goZmBg.transform.Find("ZmWater").gameObject.SetActive(value: true);
        yield return new WaitForSeconds(1f);
        goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water2";
        yield return new WaitForSeconds(1f);
        goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
        yield return new WaitForSeconds(1f);
        ctrlTalk(380);
        goBg.transform.Find("Water").gameObject.SetActive(value: true);
    }

    private IEnumerator setQuestionAns(string[] strArrArgs)
    {
        AudioManager.instance._Play("button");
        // Flashes the chosen answer, blocks input for 1 second, then removes the menu and hides
        // the talk window before going on.
        goQuestionMenu.transform.Find("Ans" + strArrArgs[0].ToString()).gameObject.GetComponent<TweenColor>().enabled = true;
        GC_GameManager.goAllNotActive.SetActive(value: true);
        yield return new WaitForSeconds(1f);
        GC_GameManager.goAllNotActive.SetActive(value: false);
        Object.Destroy(goQuestionMenu);
        goQuestionMenu = null;
        GC_GameManager.C_TalkObj.goParrent.SetActive(value: false);
        // The question on screen is found by its label text. Each of the five prompts has one
        // right answer (4, 3, 4, 2, 1), which leads to its own talk. Any other answer leads to
        // talk 347.
        switch (GC_GameManager.uilFullLabel.text)
        {
            case "\"Well… What should I do first?\"":
                if (strArrArgs[0].ToString() == "4")
                {
                    ctrlTalk(303);
                    break;
                }
                ctrlTalk(347);
                break;
            case "\"Wash the left hand, and then…\"":
                if (strArrArgs[0].ToString() == "3")
                {
                    ctrlTalk(314);
                    break;
                }
                ctrlTalk(347);
                break;
            case "\"Well…next…\"":
                if (strArrArgs[0].ToString() == "4")
                {
                    ctrlTalk(324);
                    break;
                }
                ctrlTalk(347);
                break;
            case "\"Wash the mouth and…\"":
                if (strArrArgs[0].ToString() == "2")
                {
                    ctrlTalk(335);
                    break;
                }
                ctrlTalk(347);
                break;
            case "\"Then last step is…\"":
                if (strArrArgs[0].ToString() == "1")
                {
                    ctrlTalk(360);
                    break;
                }
                ctrlTalk(347);
                break;
        }
    }

    protected override void setCharaTap(string[] strCharaNum)
    {
        // With the file menu open, a tap does nothing while no item is selected. With an item
        // selected it gives the wrong-item talk 369 and remembers the character.
        if (bFileMenuOpen && (strSelectItemName == "" || strSelectItemName == null))
        {
            return;
        }
        if (bFileMenuOpen && strSelectItemName != "")
        {
            AudioManager.instance._Play("button");
            ctrlTalk(369);
            bItemWrongTalking = true;
            strTalkingChara = strCharaNum[0].ToString();
            return;
        }
        // The tap after a wrong-item talk on a standing background only rebuilds the character. It
        // does not open the talk menu.
        if (bCharaStandBg && bItemWrongTalking)
        {
            setCharaAllProcess(strCharaNum[0]);
            bItemWrongTalking = false;
            return;
        }
        AudioManager.instance._Play("button");
        setBottomObj("Common/TalkMenu", ref goTalkMenu);
        GC_GameManager.goMask.SetActive(value: true);
        GC_GameManager.goMask.GetComponent<UISprite>().depth = 83;
        // When a standing character is already talking, it is reset and placed again before the
        // new menu.
        if (bCharaStandBg && bTalkingChara)
        {
            resetStandChara();
            setStandChara(strCharaNum[0].ToString());
        }
        bTalkingChara = true;
        GC_GameManager.goFooter.SetActive(value: false);
        // makeQuestion must run before setChkOn, because it fills goTmp and goTmp2, which setChkOn
        // reads.
        makeQuestion(strCharaNum[0]);
        setChkOn(strCharaNum[0]);
        strTalkingChara = strCharaNum[0].ToString();
    }

    protected override void setItemGousei(string[] strArrArgs)
    {
        if (!(strSelectItemName == ""))
        {
            string strTargetItem = strArrArgs[0].ToString();
            // Only selecting item1 and using it on item2 combines them. Both icons, the zoomed
            // item2 and both list entries are removed, item3 is granted, and the item box is
            // rebuilt.
            if (strTargetItem == "item2" && strSelectItemName == "item1")
            {
                AudioManager.instance._Play("get");
                Object.Destroy(GameObject.Find("item1icon(Clone)"));
                Object.Destroy(GameObject.Find("item2icon(Clone)"));
                Object.Destroy(GameObject.Find("ZmItem_item2(Clone)"));
                listStrItem.Remove("item1");
                listStrItem.Remove("item2");
                GC_GameManager.bZmItemSelect = false;
                GC_GameManager.bItemSelect = false;
                ctrlGetItem("item3");
                MyMethod.setDestroyTag("ItemIcon");
                GC_GameManager.bItemSelect = false;
                setItemBox();
            }
        }
    }

    protected override void destroyZmItemTalkOpt(string[] strArrArgs)
    {
        // Each zoomed item gives its own talk. Then the search menu's Reset button is bound again
        // to closeFooterMenu with "Search" and "SoundOn".
        switch (strArrArgs[0].ToString())
        {
            case "item1":
                ctrlTalk(272);
                break;
            case "item2":
                ctrlTalk(218);
                break;
            case "item3":
                ctrlTalk(284);
                break;
        }
        goTmp2 = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
        MyMethod.setBm(ref goTmp2, "closeFooterMenu", MyDT.EnumBtnTarget.SceneManager, new string[2]
        {
            "Search",
            "SoundOn"
        });
    }

    protected override void chkComment(string strTargetCharaNum)
    {
        // The comment marker for character 40 stays on until the status string is exactly "1100".
        // Only then is it hidden.
        if (strTargetCharaNum == "40")
        {
            if (strImigoTalkStatus != "1100")
            {
                GC_GameManager.goComment.SetActive(value: true);
                return;
            }
            GC_GameManager.goComment.SetActive(value: false);
        }
    }

    protected override void setTalkMenuSelect(string[] strArrArgs)
    {
        AudioManager.instance._Play("button");
        Object.Destroy(goTalkMenu);
        goTalkMenu = null;
        GC_GameManager.goFooter.SetActive(value: true);
        string strTopic = strArrArgs[0].ToString();
        // Topic 1 leads to talk 110 and topic 2 to talk 131. Each also passes its index, 1 or 2,
        // to setStatusChage on the character's talk status.
        if (strTopic == "1")
        {
            if (strArrArgs[1].ToString() == "40")
            {
                ctrlTalk(110);
                strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 1);
            }
        }
        else if (strTopic == "2")
        {
            if (strArrArgs[1].ToString() == "40")
            {
                ctrlTalk(131);
                strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 2);
            }
        }
    }

    protected override void resetBgZmOpt()
    {
        // Going back from a zoom lowers the basin water to the background level, 0.2.
        setWaterVolume(0.2f);
    }

    /// <summary>
    /// Only character 40 has topics. It gets two buttons, and each calls setTalkMenuSelect with the
    /// topic number and the character.
    /// </summary>
    private void makeQuestion(string strCharaName)
    {
        if (strCharaName == "40")
        {
            chkComment("40");
            goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
            goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;
            goTalkMenu.transform.Find("Talk1").gameObject.SetActive(value: true);
            goTalkMenu.transform.Find("Talk2").gameObject.SetActive(value: true);
            goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About Imigo";
            goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the shrine";
            MyMethod.setBm(ref goTmp, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[2]
            {
                "1",
                strCharaName
            });
            MyMethod.setBm(ref goTmp2, "setTalkMenuSelect", MyDT.EnumBtnTarget.SceneManager, new string[2]
            {
                "2",
                strCharaName
            });
        }
    }

    private void setChkOn(string strCharaName)
    {
        if (!(strCharaName == "40"))
        {
            return;
        }
        // The first and second characters of the status mark topics 1 and 2 as heard. For example,
        // "1100" checks both buttons.
        if (strImigoTalkStatus.Substring(0, 1) == "1")
        {
            goTmp.transform.Find("chk").gameObject.SetActive(value: true);
        }
        if (strImigoTalkStatus.Substring(1, 1) == "1")
        {
            goTmp2.transform.Find("chk").gameObject.SetActive(value: true);
        }
    }

    protected override void ctrlGetCard(string[] strTargetCardItem)
    {
        AudioManager.instance._Play("start");
        // Records the card pickup as a Gallery_GetCard analytics event, keyed by card name with
        // the card number as the value.
        Analytics.CustomEvent("Gallery_GetCard", new Dictionary<string, object> { 
        { 
            strTargetCardItem[0],
            strTargetCardItem[1]
        } });
        switch (strTargetCardItem[0])
        {
            case "card_mai":
                // Nothing more happens once both cards are owned in this run. The sound and
                // analytics event above have already fired by then.
                if (bCardItem1 && bCard2Item1)
                {
                    break;
                }
                setMiddleObj("Card/card_mai", ref goCardItem);
                PlayerPrefs.SetString("GalleryNew", "1");
                // Card 1 also removes its pickup from background 10. Card 2 swaps the frame number
                // sprite to 2. Each writes to its own gallery flag and starts its own talk.
                if (strTargetCardItem[1] == "1")
                {
                    bCardItem1 = true;
                    upDateStringPrefs("GalleryCard1Flg", 0, 9);
                    goBg.transform.Find("CardMai1").gameObject.SetActive(value: false);
                    ctrlTalk(398);
                }
                else if (strTargetCardItem[1] == "2")
                {
                    bCard2Item1 = true;
                    goCardItem.transform.Find("number").gameObject.GetComponent<UISprite>().spriteName = "gyallery_icon_flame_2";
                    upDateStringPrefs("GalleryCard2Flg", 0, 9);
                    ctrlTalk(402);
                }
                if (GC_GameManager.goOverRay.activeSelf)
                {
                    GC_GameManager.goOverRay.SetActive(value: false);
                }
                break;
        }
    }
}
