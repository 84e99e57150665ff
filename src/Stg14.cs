/*
 * Runs one story stage set at a shrine. StartStg restores saved archive flags and items, registers
 * sounds and the places the player can move to, then opens with talk 1. The overrides
 * setEndTalkOption, setNextTalkOpt and setBgCollider switch on a talk number or a tapped region
 * name, and start coroutines that fade, swap backgrounds or stills, and then chain into the next
 * ctrlTalk or an ending. The Yotsume battle is a timed loop driven by Invoke. It adds a hand about
 * every second until the right item is used or five hands have appeared. Several coroutines share
 * goStillEvent, goFadeInOut and the particle fields, so each destroys and nulls them before reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Stg14 : StgBase
{
    bool bFirstTalk = false;
    bool bStg10KagamiGet = false;
    bool bStg10IwaBroken = false;
    bool bSayounaraTalk = false;

    GameObject goWhiteFade = null;
    GameObject goWhiteFade2 = null;
    /// <summary>
    /// Battle prefab whose children Hand1 to Hand5 and CardTagata2 are switched on as the battle
    /// goes on.
    /// </summary>
    GameObject goTagataBattle = null;
    /// <summary>
    /// True when the last item used on the battle region was not item33.
    /// </summary>
    bool bFalseItemForBattle = false;

    GameObject goGarekiParticle = null;
    GameObject goParticle = null;

    /// <summary>
    /// Number of hands shown in the battle so far. setBattleEffect increments it, and the battle is
    /// lost once it reaches 5. initYotumegamiBattle does not reset it.
    /// </summary>
    int iHandCounter = 0;
    /// <summary>
    /// Battle ticks since the last hand appeared; a hand is added when this reaches 3, and the
    /// count then goes back to 1.
    /// </summary>
    int iBattleCounter = 0;

    protected override void AwakeStg()
    {

    }

    protected override void StartStg()
    {
        bMoveInPossible = true;

        // ArchiveItem is read as a string of "0"/"1" flags. Character 12 sets bArchiveItem6 and
        // character 1 sets bArchiveItem2; these two flags later choose between endings 11 and 12.
        string strTmpArchiveItem = PlayerPrefs.GetString("ArchiveItem");
        if (strTmpArchiveItem.Substring(12, 1) == "1")
        {
            bArchiveItem6 = true;
        }

        if (strTmpArchiveItem.Substring(1, 1) == "1")
        {
            bArchiveItem2 = true;
        }

        // The inventory gets item33 only if it was obtained, otherwise item17 in its place, so
        // only players holding item33 can win the battle in setBgCollider.
        if (PlayerPrefs.GetString("item33get") == "1")
        {
            listStrItem.Add("item33");
        }
        else
        {
            listStrItem.Add("item17");
        }

        if (PlayerPrefs.GetString("item28get") == "1")
        {
            listStrItem.Add("item28");
        }

        listStrItem.Add("item24");



        // Background 11 must be built before the place list and talks use goBg.
        iNowBg = 11;
        setObjBaseBg11();
        setObjOpteBg11();

        listGoMovePossiblePlace.AddRange(new GameObject[]{
            GC_GameManager.goTorii,
            GC_GameManager.goTyouzusya,
            GC_GameManager.goSandou,
            GC_GameManager.goRoumon,
            GC_GameManager.goEmakakesyo,
            GC_GameManager.goHaidenmae,
            GC_GameManager.goMassya,
            GC_GameManager.goHaidennai,
            GC_GameManager.goHondenmae,
            GC_GameManager.goHonden,
            GC_GameManager.goHigannoniwa
        });

        // Every BGM and SE name played later in this stage is registered here first; the one-shot
        // effects pass false for the last argument, the BGMs true.
        AudioManager.instance._SetData("huan", enumSoundType.BGM, false, 1, true);
        AudioManager.instance._SetData("higan", enumSoundType.BGM, false, 1, true);
        AudioManager.instance._SetData("kowai", enumSoundType.BGM, false, 1, true);
        AudioManager.instance._SetData("gogogo", enumSoundType.BGM, false, 1, true);
        AudioManager.instance._SetData("battletagata", enumSoundType.BGM, false, 1, true);
        AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1, true);

        AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("walk", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("pikon2", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("bashi", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("baby", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("pikon1", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("start", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("battle", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("pera", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("safebutton", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("match", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("hontubo", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("katan", enumSoundType.SE, false, 1, false);
        AudioManager.instance._SetData("damage", enumSoundType.SE, false, 1, false);

        AudioManager.instance._Play("huan");
        // Remembers the current BGM name so later setBGM calls have a previous track to refer to.
        strBeforBGMName = "huan";

        setCsvData();
        setButtonColorGray();
        StartCoroutine("scFirstAction");

    }

    /// <summary>
    /// Second step of the opening text chain. scStartBlackScreenText passes "scStartStg" as the
    /// next-step name to scBlackScreenText; this step clears the last text after a fade and passes
    /// "scStartStg2", which in turn passes "scStartStg3".
    /// </summary>
    public IEnumerator scStartStg()
    {
        GC_GameManager.goTap.SetActive(false);

        setBottomObj("Common/FadeInOut2");
        yield return new WaitForSeconds(2f);
        Destroy(goOpeningText);
        goOpeningText = null;

        yield return new WaitForSeconds(2f);
        StartCoroutine(scBlackScreenText("The spirit of imigo born in Yotsu village", "Every kind of evil.　I see the sins and evil things.", "", 4f, "scStartStg2", "Red"));
    }
    public IEnumerator scStartStg2()
    {
        GC_GameManager.goTap.SetActive(false);

        setBottomObj("Common/FadeInOut2");
        yield return new WaitForSeconds(2f);
        Destroy(goOpeningText);
        goOpeningText = null;

        yield return new WaitForSeconds(2f);
        StartCoroutine(scBlackScreenText("Please cleanse my body and soul.", "Please grant me the wish.", "", 4f, "scStartStg3", "Red"));
    }

    /// <summary>
    /// Final opening step. It lifts the higanbana sprite to depth 5001 so it stays above the fade,
    /// then removes the event backdrop and old background and builds background 40 tinted pink.
    /// After a further 4 s it starts talk 134.
    /// </summary>
    public IEnumerator scStartStg3()
    {
        setBottomObj("Common/FadeInOut4");
        GC_GameManager.goTap.SetActive(false);
        goEventBuck.transform.Find("higanbana").GetComponent<UISprite>().depth = 5001;
        yield return new WaitForSeconds(4f);
        Destroy(goEventBuck);
        goEventBuck = null;
        Destroy(goBg);
        goBg = null;
        setButtonColorGray();

        Destroy(goOpeningText);
        goOpeningText = null;
        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        setObjBaseBg40();
        setObjOpteBg40();
        goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(253, 177, 177, 255);
        resetBlackScreenText();
        yield return new WaitForSeconds(4f);
        ctrlTalk(134);

    }

    IEnumerator scFirstHaidennaiTalk()
    {
        yield return new WaitForSeconds(2f);

        ctrlTalk(301);
    }

    /// <summary>
    /// Grays the buttons, waits fInterVal seconds and then starts talk iTalkNo.
    /// </summary>
    IEnumerator scJikansaTalk(int iTalkNo, float fInterVal)
    {
        setButtonColorGray();
        yield return new WaitForSeconds(fInterVal);
        ctrlTalk(iTalkNo);
    }

    IEnumerator scFirstAction()
    {
        yield return new WaitForSeconds(4f);

        ctrlTalk(1);
    }

    /// <summary>
    /// Starts scAutoFadeMoveTalk for every finished talk, then runs extra steps for specific talk
    /// numbers. Most cases set bEndFooterMenuLock and gray the buttons first, so the player cannot
    /// act while the coroutine they start runs.
    /// </summary>
    protected override void setEndTalkOption(string[] strArrArg)
    {
        StartCoroutine("scAutoFadeMoveTalk", strArrArg);

        switch (strArrArg[0])
        {
            case "73":

                //ダイアローグ終了後　黒幕からの神社エリア移動
                bEndFooterMenuLock = true;
                setButtonColorGray();
                StartCoroutine("scHigannoniwa", 74);

                // Hidden right after the coroutine starts; scHigannoniwa rebuilds goBg 3 s later
                // in any case.
                goBg.transform.Find("haikei1").gameObject.SetActive(false);
                break;
            case "94":

                //ダイアローグ終了後　検索メニュー起動
                openFooterMenu(new string[] { "Search", "" });
                // Talk 94 opens the battle. It puts the search menu into battle mode with the
                // battle caption and no Reset button, then starts the tick loop in
                // startYotumegamiBattle.
                setMiddleObj("Common/YotumeBattle", ref goTagataBattle);
                setMiddleObj("Still/Tagata", ref goStillEvent);
                AudioManager.instance._ALLSoundStop();
                GC_GameManager.goSearchMenu.transform.Find("SearchText").gameObject.GetComponent<UISprite>().spriteName = "battle_text2";
                GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject.SetActive(false);
                setBGM("battletagata");
                bResetBtnOff = true;

                startYotumegamiBattle();
                break;
            case "243":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                StartCoroutine("scHigannoniwa", 252);
                break;
            case "115":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                // Fades out the battle BGM; talk 115 leads through a black screen to talk 125.
                AudioManager.instance._StopEffect("battletagata", 6f);
                StartCoroutine("sc125BlackScreen");
                Destroy(goStillEvent);
                goStillEvent = null;
                break;
            case "314":
                // If both archive flags are set, bArchiveItem2 wins and ending 11 is used. If
                // neither is set, nothing happens and the menus stay unlocked.
                if (bArchiveItem2)
                {
                    bEndFooterMenuLock = true;
                    setButtonColorGray();

                    base.StartCoroutine(scGoToEnding(11));
                }
                else if (bArchiveItem6)
                {
                    bEndFooterMenuLock = true;
                    setButtonColorGray();

                    base.StartCoroutine(scGoToEnding(12));
                }

                break;
            case "171":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                StartCoroutine("sc171BlackScreen");
                break;
            case "257":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                StartCoroutine("sc257WhiteScreen");
                break;
        }

    }

    /// <summary>
    /// After a 6 s white fade, talk 322 starts; the fade object stays in goWhiteFade.
    /// </summary>
    IEnumerator sc257WhiteScreen()
    {
        setButtonColorGray();
        setBottomObj("Common/FadeInOut3.1", ref goWhiteFade);

        // The particles created by scHigannoniwa are removed here, under the fade.
        Destroy(goParticle);
        goParticle = null;
        Destroy(goGarekiParticle);
        goGarekiParticle = null;

        yield return new WaitForSeconds(6f);

        ctrlTalk(322);

    }

    IEnumerator sc171BlackScreen()
    {
        setButtonColorGray();
        setBottomObj("Common/FadeInOut3", ref goFadeInOut);

        yield return new WaitForSeconds(3f);

        setBottomObj("Common/BlackBg", ref goStillEvent);

        yield return new WaitForSeconds(3f);

        ctrlTalk(172);

    }

    IEnumerator sc125BlackScreen()
    {
        setButtonColorGray();

        setBottomObj("Common/FadeInOut3");
        Destroy(goGarekiParticle);
        goGarekiParticle = null;
        Destroy(goParticle);
        goParticle = null;

        yield return new WaitForSeconds(3f);

        setBottomObj("Common/BlackBg", ref goStillEvent);

        yield return new WaitForSeconds(3f);

        ctrlTalk(125);

    }

    /// <summary>
    /// Moves to the higan garden. It fades for 3 s, rebuilds background 11 with its second image,
    /// and after another 3 s adds both particle effects before starting iTalkNo. Talks 73 and 243
    /// lead here, with talks 74 and 252.
    /// </summary>
    IEnumerator scHigannoniwa(int iTalkNo)
    {
        setBottomObj("Common/FadeInOut3", ref goFadeInOut);

        yield return new WaitForSeconds(3f);

        Destroy(goBg);
        goBg = null;
        setObjBaseBg11();
        setObjOpteBg11();

        goBg.transform.Find("haikei1").gameObject.SetActive(false);
        goBg.transform.Find("haikei2").gameObject.SetActive(true);

        yield return new WaitForSeconds(3f);

        setBottomObj("Common/GarekiParticle", ref goGarekiParticle);

        setBottomObj("Common/Particle", ref goParticle);
        // Lowers the particle effect by 29 units from its default position.
        goParticle.transform.localPosition = new Vector3(0f, -29f, 0f);

        ctrlTalk(iTalkNo);
    }

    IEnumerator sc149BlackScreen()
    {
        setButtonColorGray();

        setBottomObj("Common/FadeInOut3", ref goFadeInOut);
        yield return new WaitForSeconds(3f);
        setBottomObj("Common/BlackBg", ref goStillEvent);
        yield return new WaitForSeconds(3f);

        ctrlTalk(149);
    }

    /// <summary>
    /// Entry to the opening black-screen chain. The fade-out plays for 4 s, then reverses over 2 s
    /// while the first text pair and the BlackScreenEffect backdrop appear.
    /// </summary>
    IEnumerator scStartBlackScreenText()
    {
        setButtonColorGray();

        //白黒フェードイン開始
        setBottomObj("Common/FadeOut", ref goFadeInOut);
        yield return new WaitForSeconds(4f);
        goFadeInOut.GetComponent<TweenAlpha>().duration = 2f;
        goFadeInOut.GetComponent<TweenAlpha>().PlayReverse();
        StartCoroutine(scBlackScreenText("In the month of long nights,", "Yotsume God sits on Takaamahara.", "", 4f, "scStartStg", "Red"));
        setMiddleObj("Common/BlackScreenEffect", ref goEventBuck);
    }

    /// <summary>
    /// White flash. The overlay fades in over 2 s at depth 5000, is reversed, and is destroyed 8 s
    /// later before iTalkNo starts.
    /// </summary>
    IEnumerator scWhiteFadeInOut(int iTalkNo)
    {
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
        goWhiteFade.GetComponent<UISprite>().depth = 5000;
        twaTmp = goWhiteFade.GetComponent<TweenAlpha>();
        twaTmp.duration = 2f;
        twaTmp.from = 0f;
        twaTmp.to = 1f;

        yield return new WaitForSeconds(2f);

        twaTmp.PlayReverse();
        twaTmp.duration = 8f;

        yield return new WaitForSeconds(8f);

        Destroy(goWhiteFade);
        goWhiteFade = null;

        ctrlTalk(iTalkNo);

    }

    IEnumerator scWhiteLowFadeInOut(int iTalkNo)
    {

        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);

        yield return new WaitForSeconds(3f);

        ctrlTalk(iTalkNo);
    }

    IEnumerator scBg02Blood()
    {
        yield return new WaitForSeconds(3f);

        goBg.transform.Find("haikei1").gameObject.SetActive(false);
        goBg.transform.Find("haikei2").gameObject.SetActive(true);
    }

    /// <summary>
    /// Always returns false, whatever the argument.
    /// </summary>
    bool chkSuzuGimik(string strEyeStatus)
    {
        return false;
    }

    /// <summary>
    /// Always returns false, whatever the argument.
    /// </summary>
    bool setItemToChara(string strCharaNum)
    {
        return false;
    }

    protected override void setCharaAllProcess(string strCharaNum)
    {
        resetStandChara();
        setStandChara(strCharaNum);
        chkComment(strCharaNum);
    }

    /// <summary>
    /// Runs as the given talk number is reached. Talks 112 and 115 show the bloodied still, and
    /// talks 111, 114 and 173 remove it, so the still alternates through the battle dialogue.
    /// </summary>
    protected override void setNextTalkOpt(string[] strArrTalkNo)
    {
        switch (strArrTalkNo[0])
        {
            case "69":
                goBg.transform.Find("haikei1").gameObject.GetComponent<TweenColor>().enabled = true;
                break;
            case "111":
                Destroy(goStillEvent);
                goStillEvent = null;
                break;
            case "112":
                setBottomObj("Still/Tagatablood", ref goStillEvent);
                break;
            case "114":
                Destroy(goStillEvent);
                goStillEvent = null;
                break;
            case "115":
                setBottomObj("Still/Tagatablood", ref goStillEvent);
                break;
            case "173":
                Destroy(goStillEvent);
                goStillEvent = null;
                break;
        }
    }

    /// <summary>
    /// Handles taps on background regions, but only while the search menu is open; any other tap
    /// returns at once.
    /// </summary>
    protected override void setBgCollider(string[] strArrArgs)
    {
        if (!bSearchMenuOpen)
        {
            return;
        }

        switch (strArrArgs[0])
        {

            case "YotumegamiBattle":

                // Tapping the battle region with no item selected does nothing.
                if (strSelectItemName == "")
                {
                    return;
                }

                // item33 ends the battle: initYotumegamiBattle cancels the pending tick, then talk
                // 110 starts over the bloodied still. Any other item counts as a wrong move and
                // adds a hand at once.
                if (strSelectItemName == "item33")
                {
                    bFalseItemForBattle = false;
                    initYotumegamiBattle();
                    ctrlTalk(110);
                    setBottomObj("Still/Tagatablood", ref goStillEvent);
                }
                else
                {
                    bFalseItemForBattle = true;
                    // A null selection gets past the empty-string check above and stops here
                    // instead.
                    if (strSelectItemName == "" || strSelectItemName == null)
                    {
                        return;
                    }
                    
                    setBattleEffect();
                    
                }


                break;
            case "Higanbanahatake":
                AudioManager.instance._Play("button");
                ctrlTalk(267);
                break;
            case "ZmIke":
                setBgZm("bg_higannoniwa_zmike");
                break;

            case "ZmOhaka":
                AudioManager.instance._Play("button");
                ctrlTalk(292);
                break;

            case "bg_higannoniwa_zmike":
                AudioManager.instance._Play("button");
                // Both archive flags lead to talk 301 and either one alone to 313; with neither,
                // the tap only plays the button sound.
                if (bArchiveItem2 && bArchiveItem6)
                {
                    ctrlTalk(301);
                }
                else if (bArchiveItem2)
                {
                    ctrlTalk(313);
                }
                else if (bArchiveItem6)
                {
                    ctrlTalk(313);
                }
                break;

            case "kagami":
                ctrlGetItem(new string[] { "item32" });
                break;

            case "isi":
                AudioManager.instance._Play("button");
                ctrlTalk(283);
                break;
            case "Gake":
                AudioManager.instance._Play("button");
                ctrlTalk(275);
                break;
        }
    }

    /// <summary>
    /// Stops the tick loop by cancelling every pending Invoke, restores the normal search caption,
    /// and removes the battle prefab and still. Called on a win and after a loss.
    /// </summary>
    void initYotumegamiBattle()
    {
        base.CancelInvoke();
        GC_GameManager.goSearchMenu.transform.Find("SearchText").gameObject.GetComponent<UISprite>().spriteName = "search_text";
        Destroy(goStillEvent);
        goStillEvent = null;
        Destroy(goTagataBattle);
        goTagataBattle = null;
    }

    /// <summary>
    /// Adds one hand. Example: with iHandCounter at 2, the call makes it 3 and shows Hand3. Calls
    /// past the fifth hand only increment the counter. Setting iBattleCounter to 1 restarts the
    /// interval to the next hand.
    /// </summary>
    void setBattleEffect()
    {
        iHandCounter++;
        if (iHandCounter > 5)
        {
            return;
        }

        string strGalleryCard1Flg = PlayerPrefs.GetString("GalleryCard1Flg");
        string strGalleryCard2Flg = PlayerPrefs.GetString("GalleryCard2Flg");
        // The hidden CardTagata2 appears on the third hand only when character 2 of
        // GalleryCard1Flg is "1", character 2 of GalleryCard2Flg is "0", and bEndingComp is set.
        if (strGalleryCard1Flg.Substring(2, 1) == "1" && strGalleryCard2Flg.Substring(2, 1) == "0")
        {
            if (iHandCounter == 3)
            {
                if (bEndingComp)
                {
                    goTagataBattle.transform.Find("CardTagata2").gameObject.SetActive(true);
                }
            }
        }

        goTagataBattle.transform.Find("Hand" + iHandCounter).gameObject.SetActive(true);
        setEffect("vqrf");
        AudioManager.instance._Play("damage");
        iBattleCounter = 1;
    }

    /// <summary>
    /// One battle tick, rescheduled every 0.5 s. Starting from 0, ticks 1 and 2 pass and tick 3
    /// adds Hand1 and resets the count to 1. After that, every second tick adds a hand, so five
    /// hands take about 4.5 s unless wrong items speed this up.
    /// </summary>
    void startYotumegamiBattle()
    {
        iBattleCounter++;

        GC_GameManager.goMask.SetActive(true);

        // At five hands the loss coroutine starts and no new tick is scheduled. Both branches
        // start the same coroutine, so the item flag does not change the result.
        if (iHandCounter >= 5)
        {
            if(bFalseItemForBattle)
            {
                base.StartCoroutine("scLoseYotumeBattle");
            }
            else
            {
                base.StartCoroutine("scLoseYotumeBattle");
                base.CancelInvoke();
            }
        }
        else
        {
            if (iBattleCounter == 3)
            {
                setBattleEffect();
            }
            // Cancels before rescheduling, so at most one pending tick exists at a time.
            base.CancelInvoke();
            base.Invoke("startYotumegamiBattle", 0.5f);
        }
    }

    /// <summary>
    /// Loss path. It hides the talk window and any card display, shows the NoUseItemMask overlay
    /// for 6 s, then clears the battle and particles and goes to ending 10.
    /// </summary>
    IEnumerator scLoseYotumeBattle()
    {
        if (GC_GameManager.goTalkCommon.activeSelf == true)
        {
            GC_GameManager.goTalkCommon.SetActive(false);
        }
        if (goCardItem != null)
        {
            Destroy(goCardItem);
            goCardItem = null;
        }

        GC_GameManager.goMask.SetActive(true);

        setBottomObj("Common/NoUseItemMask", ref goStill);

        yield return new WaitForSeconds(6f);

        initYotumegamiBattle();
        Destroy(goParticle);
        goParticle = null;
        Destroy(goGarekiParticle);
        goGarekiParticle = null;
        base.StartCoroutine(scGoToEnding(10));
    }

    /// <summary>
    /// Handles a choice in a question menu. It highlights the chosen answer and blocks all input
    /// for 1 s, then closes the menu and talk window. For the pond question only, answer 3 leads to
    /// ending 11 and answer 4 to ending 12; other answers do nothing more.
    /// </summary>
    IEnumerator setQuestionAns(string[] strArrArgs)
    {
        if (goStill != null)
        {
            Destroy(goStill);
            goStill = null;
        }
        AudioManager.instance._Play("button");
        goQuestionMenu.transform.Find("Ans" + strArrArgs[0]).gameObject.GetComponent<TweenColor>().enabled = true;

        GC_GameManager.goAllNotActive.SetActive(true);

        yield return new WaitForSeconds(1f);

        GC_GameManager.goAllNotActive.SetActive(false);

        Destroy(goQuestionMenu);
        goQuestionMenu = null;
        GC_GameManager.C_TalkObj.goParrent.SetActive(false);
        String strTitleTxt = GC_GameManager.uilFullLabel.text;

        // The question is identified by comparing the full label text, so this branch only runs if
        // the label text matches the pond question exactly.
        if (strTitleTxt == "Which picture are you going to put into the pond?")
        {
            if (strArrArgs[0].ToString() == "3")
            {
                base.StartCoroutine(scGoToEnding(11));
            }
            else if (strArrArgs[0].ToString() == "4")
            {
                base.StartCoroutine(scGoToEnding(12));
            }
        }
    }

    /// <summary>
    /// Logs a Gallery_GetCard analytics event keyed by card id, with the variant as its value, then
    /// shows the card. The event is sent before the duplicate check, so a repeat pickup is still
    /// logged.
    /// </summary>
    protected override void ctrlGetCard(string[] strTargetCardItem)
    {
        string eventName = "Gallery_GetCard";
        Dictionary<string, object> details = new Dictionary<string, object>();
        details.Add(strTargetCardItem[0], strTargetCardItem[1]);
        Analytics.CustomEvent(eventName, details);

        AudioManager.instance._Play("start");

        switch (strTargetCardItem[0])
        {
            case "card_tagata":
                // bCard2Item3 makes the tagata card a one-time pickup.
                if (bCard2Item3)
                {
                    return;
                }
                setMiddleObj("Card/card_tagata", ref goCardItem);
                PlayerPrefs.SetString("GalleryNew", "1");
                // Variant "2" marks the card as taken, sets the frame number sprite, records it in
                // GalleryCard2Flg, starts talk 333 and hides CardTagata2 in the battle prefab.
                // goTagataBattle must still exist at this point.
                if (strTargetCardItem[1] == "2")
                {
                    bCard2Item3 = true;
                    goCardItem.transform.Find("number").gameObject.GetComponent<UISprite>().spriteName = "gyallery_icon_flame_2";
                    upDateStringPrefs("GalleryCard2Flg", 2, 9);
                    ctrlTalk(333);
                    goTagataBattle.transform.Find("CardTagata2").gameObject.SetActive(false);
                }
                if (GC_GameManager.goOverRay.activeSelf)
                {
                    GC_GameManager.goOverRay.SetActive(false);
                }
                break;

        }

    }

    /// <summary>
    /// Removes the card display left by ctrlGetCard, if one is showing.
    /// </summary>
    protected override void chkEvent()
    {
        if (goCardItem != null)
        {    // カード獲得演出の制御
            Destroy(goCardItem);
            goCardItem = null;
        }
    }
}
