/*
 * Runs one shrine-exploration stage on top of StgBase. StartStg reads saved PlayerPrefs flags to
 * pick the starting items, the reachable places and an ending-related unlock, registers the stage
 * sounds, and starts a delayed opening talk. The setObjOpteBgN hooks adjust each background after
 * the base setup. setBgCollider turns collider names into zooms, talks, items and timed
 * coroutines, and setEndTalkOption chains follow-up talks, fades and endings off the number of the
 * talk that just ended. Three characters ("40", "03", "06") share a talk-menu flow whose status
 * strings are written by setTalkMenuSelect and read by chkComment, makeQuestion, setChkOn and
 * chkEvent, so these methods must agree on the string formats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stg11 : StgBase
{
    /// <summary>
    /// Copied from the "KagamiGet" and "IwaBroken" PlayerPrefs keys in StartStg. KagamiGet adds
    /// item32 to the starting items. IwaBroken drops item30, adds the Higannoniwa place and swaps
    /// Iwa for Iwa2 in setObjOpteBg6.
    /// </summary>
    private bool bStg10KagamiGet, bStg10IwaBroken;
    /// <summary>
    /// Latched to true only by chkEvent once all three talk statuses reach their required values.
    /// chkComment reads it to keep the comment button visible for character "40" at status "1100".
    /// </summary>
    private bool bSayounaraTalk;
    /// <summary>
    /// Holds the white overlay made by setBottomObj in both white-fade coroutines; only
    /// scWhiteFadeInOut destroys it and sets it back to null.
    /// </summary>
    private GameObject goWhiteFade;
    /// <summary>
    /// True only when the saved EndingFlg string has "1" at both index 2 and index 5. It gates the
    /// Archive05 object in setObjOpteBg2 and the choice between talks 614 and 558 in
    /// setQuestionAns.
    /// </summary>
    private bool bED36Comp;

    /// <summary>
    /// This stage has no work to do at awake time; all setup happens in StartStg.
    /// </summary>
    protected override void AwakeStg()
    {
    }

    /// <summary>
    /// Start処理
    /// </summary>
    protected override void StartStg()
    {
        // Only the exact value "1" sets the flag; any other stored value leaves it false for the
        // whole stage.
        if (PlayerPrefs.GetString("KagamiGet") == "1")
        {
            bStg10KagamiGet = true;
        }

        // Read once here, so a later change to the "IwaBroken" pref has no effect until the stage
        // is started again.
        if (PlayerPrefs.GetString("IwaBroken") == "1")
        {
            bStg10IwaBroken = true;
        }

        // Substring(5, 1) needs a string at least six characters long, or it throws
        // ArgumentOutOfRangeException. For example, "0010010" has '1' at index 2 and at index 5,
        // so bED36Comp becomes true.
        string strEndingFlg = PlayerPrefs.GetString("EndingFlg");
        if (strEndingFlg.Substring(5, 1) == "1" && strEndingFlg.Substring(2, 1) == "1")
        {
            bED36Comp = true;
        }


        //開始背景を設定
        iNowBg = 1;

        //アイテムリストを追加
        listStrItem.Add("item17");
        // item30 is offered only while the rock is intact; setItemGousei later combines it with
        // item29 into item31.
        if(!bStg10IwaBroken)
            listStrItem.Add("item30");

        // item32 is also the item granted by the "kagami" collider in the garden, so a saved
        // KagamiGet puts it in the list from the start.
        if (bStg10KagamiGet)
            listStrItem.Add("item32");

        // The base setup runs first, and then the stage hook below edits a child of goBg for the
        // first background.
        setObjBaseBg1();

        // Changes only the sprite of ZmSekizouMigi for background 1.
        setObjOpteBg1();

        // These ten places are always in the move list for this stage, whatever the saved flags
        // hold.
        listGoMovePossiblePlace.AddRange(
            new[]
            {
                GC_GameManager.goTorii,
                GC_GameManager.goTyouzusya,
                GC_GameManager.goSandou,
                GC_GameManager.goRoumon,
                GC_GameManager.goEmakakesyo,
                GC_GameManager.goHaidenmae,
                GC_GameManager.goMassya,
                GC_GameManager.goHaidennai,
                GC_GameManager.goHondenmae,
                GC_GameManager.goHonden
            }
        );

        // The garden is reachable only when the rock was broken in the earlier stage. scMoveHigan
        // reaches background 11 directly from the Massya_Iwa_Broken collider.
        if (bStg10IwaBroken)
        {
            listGoMovePossiblePlace.AddRange(
                new[]
                {
                    GC_GameManager.goHigannoniwa
                }
            );
        }

        //グローバル用
        AudioManager.instance._SetData("huan", enumSoundType.BGM, false, 0.8f, true); //空間音
        // Each clip is registered under the name that _Play and chageVolume use later. The BGM
        // entries pass true as the last argument and the SE entries pass false. Only "huan" uses a
        // volume of 0.8 instead of 1.
        AudioManager.instance._SetData("tansaku", enumSoundType.BGM, false, 1f, true); //探索音
        AudioManager.instance._SetData("yasashi", enumSoundType.BGM, false, 1f, true); //見つめられる音
        AudioManager.instance._SetData("higan", enumSoundType.BGM, false, 1f, true); //彼岸の庭音
        AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1f, true); //海藻音
        AudioManager.instance._SetData("bashi", enumSoundType.SE, false, 1f, false); //選択肢オープン
        AudioManager.instance._SetData("poko", enumSoundType.SE, false, 1f, false); //選択肢完了
        AudioManager.instance._SetData("start", enumSoundType.SE, false, 1f, false); //選択肢開始
        AudioManager.instance._SetData("pikon2", enumSoundType.SE, false, 1f, false); //選択肢閉じる
        AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1f, false); //海藻操作
        AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1f, false); //アイテム１個選択
        AudioManager.instance._SetData("shine", enumSoundType.SE, false, 1f, false); //画面が光る音
        AudioManager.instance._SetData("dash", enumSoundType.SE, false, 1f, false); //ダッシュ音
        AudioManager.instance._SetData("dosa", enumSoundType.SE, false, 1f, false); //ドサッ
        AudioManager.instance._SetData("heart", enumSoundType.SE, false, 1f, false);//心臓音
        AudioManager.instance._SetData("safebutton", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("match", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("hontubo", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("katan", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("damage", enumSoundType.SE, false, 1f, false);





        // Exploration BGM starts at once, and its name is stored so that base-class BGM switching
        // knows what is currently playing.
        AudioManager.instance._Play("tansaku");
        strBeforBGMName = "tansaku";

        //CSVファイル取得
        setCsvData();
        // Buttons are greyed before the opening coroutine so that the player cannot act during the
        // 4-second wait before talk 763.
        setButtonColorGray();
        // Started by method name, so the coroutine can be found and stopped by the same string.
        StartCoroutine("scFirstAction");
    }

    /// <summary>
    /// 背景をセットする
    /// 不要な物を非表示にする
    /// </summary>
    protected override void setObjOpteBg1()
    {
        // Background 1 shows the "sekizou3" variant of the right statue in place of whatever
        // sprite the base setup gave it.
        goBg.transform.Find("ZmSekizouMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_hondenmae_sekizou3";
    }

    /// <summary>
    /// ２枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg2()
    {
        // Runs only on the first display of background 2: it greys the buttons and starts talk 301
        // after two seconds. The base class owns bFirstShowPlaceBg02.
        if (!bFirstShowPlaceBg02)
        {
            setButtonColorGray();
            StartCoroutine("scFirstHaidennaiTalk");
        }

        // Character 8 of ArchiveItem is the slot that ctrlGetArchive updates for archive_05, so
        // "0" there means that archive has not been saved yet.
        string strArchiveItem = PlayerPrefs.GetString("ArchiveItem");

        // All three conditions must hold: ending flags complete, not collected during this session
        // (bArchiveItem5), and not saved (index 8 is "0"). Substring(8, 1) needs at least nine
        // characters.
        if (bED36Comp &&
            !bArchiveItem5 &&
            strArchiveItem.Substring(8, 1) == "0")
        {
            // The object shown here is removed by tag ("Archive") when the archive_05 collider is
            // tapped.
            goBg.transform.Find("Archive05").gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// ３枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg3()
    {
        // Makes the dresser board visible on background 3; the ZmTansu zoom works on the same
        // dresser.
        goBg.transform.Find("TansuBoard").gameObject.SetActive(true);

    }

    /// <summary>
    /// ４枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg4()
    {
        // Both bell objects must be active, because scStartSuzuGimik finds them by name and drives
        // their TweenPosition components.
        goBg.transform.Find("SuzuMigi").gameObject.SetActive(true);
        goBg.transform.Find("SuzuHidari").gameObject.SetActive(true);
    }

    /// <summary>
    /// ５枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg5()
    {
        // Background 5 hides the candlestand, and for this background that is the only change.
        goBg.transform.Find("Syokudai").gameObject.SetActive(false);
    }

    /// <summary>
    /// ６枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg6()
    {
        // Background 6 always hides the candle and the offering. The rock is swapped for its
        // broken version only when IwaBroken was saved.
        goBg.transform.Find("Rousoku").gameObject.SetActive(false);
        goBg.transform.Find("Ohagi").gameObject.SetActive(false);
        if (bStg10IwaBroken)
        {
            // Iwa is hidden and Iwa2 is shown, so taps reach the broken-rock collider that leads
            // into scMoveHigan.
            goBg.transform.Find("Iwa").gameObject.SetActive(false);
            goBg.transform.Find("Iwa2").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// ７枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg7()
    {
        // The water loop starts quietly at 0.2. Opening the basin zoom raises it to 0.7, and
        // resetBgZmOpt brings it back to 0.2 through setWaterVolume.
        AudioManager.instance._Play("water");
        AudioManager.instance.chageVolume("water", 0.2f);

        // The ladle is removed and the water layer is shown before the guardian sprites switch to
        // their changed variants.
        goBg.transform.Find("Hisyaku1").gameObject.SetActive(false);
        goBg.transform.Find("Water").gameObject.SetActive(true);
        goBg.transform.Find("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite>().spriteName =
            "bg_tyouzuya_a2";
        goBg.transform.Find("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite>().spriteName =
            "bg_tyouzuya_un4";

        // Stands character "06" on this background and sets its comment button through chkComment.
        setCharaAllProcess("06");
    }

    /// <summary>
    /// ８枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg8()
    {
        // Background 8 hides the ladle and match, shows both eyes of the guardian, and stands
        // character "03".
        goBg.transform.Find("Hisyaku2").gameObject.SetActive(false);
        goBg.transform.Find("Match").gameObject.SetActive(false);
        goBg.transform.Find("Un_hidarime").gameObject.SetActive(true);
        goBg.transform.Find("Un_migime").gameObject.SetActive(true);
        // The character-standing process runs after the object changes, so it works on a
        // background that is already set up.
        setCharaAllProcess("03");

    }

    /// <summary>
    /// ９枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg9()
    {
        // The card object appears only while character 8 of GalleryCard1Flg is "0"; ctrlGetCard
        // writes that slot and hides the object when the card is truly obtained.
        if(PlayerPrefs.GetString("GalleryCard1Flg").Substring(8, 1) == "0")
            goBg.transform.Find("CardSyuuji1").gameObject.SetActive(true);
        // The memo and the plain gate are hidden, and the gate collider (Roumon_MonCol, which
        // gives talk 54) and both lanterns are shown.
        goBg.transform.Find("Roumon_Memo").gameObject.SetActive(false);
        goBg.transform.Find("Roumon_MonCol").gameObject.SetActive(true);
        goBg.transform.Find("Roumon_Mon").gameObject.SetActive(false);
        goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
        goBg.transform.Find("TourouHidari").gameObject.SetActive(true);

        
    }

    /// <summary>
    /// １０枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg10()
    {
        // The torii shows the second vine sprite, and the dirt and top objects are hidden, before
        // character "40" is stood there.
        goBg.transform.Find("Turu").gameObject.GetComponent<UISprite>().spriteName = "bg_torii_turu2";
        goBg.transform.Find("Torii_Yogore").gameObject.SetActive(false);
        goBg.transform.Find("Toriiue").gameObject.SetActive(false);

        setCharaAllProcess("40");
    }

    /// <summary>
    /// １１枚目の背景をセットする
    /// </summary>
    protected override void setObjOpteBg11()
    {
    }

    /// <summary>
    /// コメントチェック用関数
    /// 指定されたキャラに必要なフラグがたっているかチェックし
    /// 必要であればコメントのボタンを非表示にする（押せなくする）
    /// </summary>
    /// <string name="strTargetCharaNum"></string>
    protected override void chkComment(string strTargetCharaNum)
    {
        // Sets the comment button for the tapped character from its talk status. For "40": at
        // "1100" the button hides until chkEvent sets bSayounaraTalk, and at "1110" it always
        // hides. For "06" and "03" it hides at "1100". Any other status shows it. Numbers not
        // listed leave the button as it is.
        switch (strTargetCharaNum) {
            case "40":
                // Example: status "1100" with bSayounaraTalk false hides the button. Once the
                // other two characters also reach "1100", chkEvent latches the flag and the same
                // status shows it.
                if(strImigoTalkStatus == "1100" && !bSayounaraTalk)
                {
                    GC_GameManager.goComment.SetActive(false);
                    return;
                }

                if(strImigoTalkStatus == "1110")
                {
                    GC_GameManager.goComment.SetActive(false);
                    return;
                }

                GC_GameManager.goComment.SetActive(true);
                break;
            case "06":
                if (strKuroSiroTalkStatus == "1100")
                {
                    GC_GameManager.goComment.SetActive(false);
                    return;
                }

                GC_GameManager.goComment.SetActive(true);
                break;
            case "03":
                if (strTagataTalkStatus == "1100")
                {
                    GC_GameManager.goComment.SetActive(false);
                    return;
                }

                GC_GameManager.goComment.SetActive(true);
                break;
        }

    }

    /// <summary>
    /// 拝殿奥の説明処理（初回取得時）
    /// </summary>
    private IEnumerator scFirstHaidennaiTalk()
    {
        // A fixed two-second delay before the first-visit talk for background 2.
        yield return new WaitForSeconds(2f);

        ctrlTalk(301);
    }

    /// <summary>
    /// 時間差で会話
    /// </summary>
    /// <int name="iTalkNo"></int>
    /// <float name="fInterVal"></float>
    private IEnumerator scJikansaTalk(int iTalkNo, float fInterVal)
    {
        // Greys the buttons before the wait, so that nothing can be pressed between the call and
        // the talk.
        setButtonColorGray();
        yield return new WaitForSeconds(fInterVal);

        ctrlTalk(iTalkNo);
    }

    /// <summary>
    /// 最初の処理
    /// </summary>
    private IEnumerator scFirstAction()
    {
        // After a four-second delay the opening talk 763 starts; StartStg has already greyed the
        // buttons.
        yield return new WaitForSeconds(4f);
        ctrlTalk(763);
    }

    /// <summary>
    /// ゲームスタート
    /// </summary>
    public IEnumerator scStartStg()
    {
        // Entry point for the stage start. It plays the button sound and starts the fade, then
        // waits four seconds while the fade covers the change of background.
        AudioManager.instance._Play("button");
        setBottomObj("Common/FadeInOut4");

        yield return new WaitForSeconds(4f);
        // Raises the tap object's sprite depth to 100 so that it draws above the new background.
        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;

        // The base setup for background 2 runs before its hook. On a first visit the hook starts
        // talk 301 two seconds later, which comes before talk 1 below.
        setObjBaseBg2();
        setObjOpteBg2();
        // haikei1 is tinted with the RGBA value in the literal, with alpha at full 0xFF.
        goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color =
            new Color32(0xFD, 0xB1, 0xB1, 0xFF);
        resetBlackScreenText();
        yield return new WaitForSeconds(4f);
        // Talk 1 starts four seconds after the background switch.
        ctrlTalk(1);
    }

    /// <summary>
    /// 会話終了後のオプション
    /// </summary>
    /// <string name="strArrArg"></string>
    protected override void setEndTalkOption(string[] strArrArg)
    {
        // The base auto-fade coroutine always gets the full argument array first; the switch below
        // then adds stage-specific follow-ups keyed on the number of the talk that ended.
        StartCoroutine("scAutoFadeMoveTalk", strArrArg);

        // Talk numbers not listed here get no extra action. Chain example: the archive_05 tap
        // starts talk 324, its end calls ctrlGetArchive, which starts talk 325, and the end of 325
        // locks the footer and starts talk 772.
        switch (strArrArg[0].ToString())
        {
            case "154":
                // Hides the omamori that Massya_kubomi showed in the zoom after using item30.
                goZmBg.transform.Find("omamori").gameObject.SetActive(false);
                break;
            case "324":
                ctrlGetArchive(new[] { "archive_05" });
                break;
            case "782":
                // Talk 328 starts, and the archive object that ctrlGetArchive created is destroyed
                // and its reference cleared.
                ctrlTalk(328);
                Destroy(goArchiveItem);
                goArchiveItem = null;
                break;
            case "325":
                // Every ending-route branch below sets bEndFooterMenuLock, which also keeps
                // makeTalkMenu from opening, and greys the buttons before the next step.
                bEndFooterMenuLock = true;
                setButtonColorGray();
                ctrlTalk(772);
                break;
            case "655":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                // Fades to white and back, then starts talk 656.
                StartCoroutine("scWhiteFadeInOut", 656);
                break;
            //ED追加
            case "681":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                // Passed as a running enumerator rather than by name; ending 7 is requested with
                // true as the second argument.
                StartCoroutine(scGoToEnding(7, true));
                break;
            case "632":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                // Talks 632 and 562 both end in talk 570 under the footer lock.
                ctrlTalk(570);
                break;
            case "604":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                // Ending 6 goes through the same scGoToEnding path as ending 7.
                StartCoroutine(scGoToEnding(6, true));
                break;
            case "562":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                ctrlTalk(570);
                break;
            case "577":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                // Same white fade as for 655, ending in talk 578.
                StartCoroutine("scWhiteFadeInOut", 578);
                break;
            case "601":
                bEndFooterMenuLock = true;
                setButtonColorGray();
                // The low variant only shows the overlay and starts talk 602 after three seconds.
                StartCoroutine("scWhiteLowFadeInOut", 602);
                break;
        }
    }

    /// <summary>
    /// 画面を白くフェイド
    /// </summary>
    private IEnumerator scWhiteFadeInOut(int iTalkNo)
    {
        // The overlay goes into goWhiteFade and is forced to depth 5000. Its alpha tween runs from
        // 0 to 1 over two seconds.
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
        goWhiteFade.GetComponent<UISprite>().depth = 5000;
        twaTmp = goWhiteFade.GetComponent<TweenAlpha>();
        twaTmp.duration = 2f;
        twaTmp.from = 0f;
        twaTmp.to = 1f;

        yield return new WaitForSeconds(2f);
        // After the fade-in, the tween is reversed and its duration is set to 8 seconds after the
        // PlayReverse call.
        twaTmp.PlayReverse();
        twaTmp.duration = 8f;

        yield return new WaitForSeconds(8f);
        // After the eight-second fade-out the overlay is destroyed and the reference cleared
        // before the talk starts, so a later call can create a new one.
        Destroy(goWhiteFade);
        goWhiteFade = null;
        ctrlTalk(iTalkNo);
    }

    /// <summary>
    /// 画面を白くフェイド
    /// </summary>
    private IEnumerator scWhiteLowFadeInOut(int iTalkNo)
    {
        // Unlike scWhiteFadeInOut, this variant keeps the prefab's own depth and tween values and
        // leaves the overlay in goWhiteFade after the talk starts.
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);

        yield return new WaitForSeconds(3f);

        ctrlTalk(iTalkNo);
    }

    /// <summary>
    /// Replaces haikei1 with haikei2 three seconds after it starts.
    /// </summary>
    private IEnumerator scBg02Blood()
    {
        yield return new WaitForSeconds(3f);

        goBg.transform.Find("haikei1").gameObject.SetActive(false);
        goBg.transform.Find("haikei2").gameObject.SetActive(true);
    }

    /// <summary>
    /// Memo-combining sequence. It locks the footer and blocks all input through goAllNotActive,
    /// then steps through three stills on timers before talk 867.
    /// </summary>
    private IEnumerator scStartMemoGousei()
    {
        bEndFooterMenuLock = true;
        GC_GameManager.goAllNotActive.SetActive(true);
        setButtonColorGray();
        setStill("item_higanmemo5");

        yield return new WaitForSeconds(2f);

        // The four memo fragments item20 to item23 are removed and replaced by the single item24.
        listStrItem.Remove("item20");
        listStrItem.Remove("item21");
        listStrItem.Remove("item22");
        listStrItem.Remove("item23");
        listStrItem.Add("item24");
        // Still 6 is layered in goStillEvent, so still 5 in goStill can be swapped for still 7
        // underneath it.
        setMiddleObj("Still/item_higanmemo6", ref goStillEvent);

        yield return new WaitForSeconds(2.5f);

        Destroy(goStill);
        goStill = null;
        setStill("item_higanmemo7");

        yield return new WaitForSeconds(2f);

        // The layered still is removed before the talk. goAllNotActive stays active at the end of
        // this coroutine.
        Destroy(goStillEvent);
        goStillEvent = null;
        ctrlTalk(867);
    }

    /// <summary>
    /// Greys the buttons and blocks input, runs the tag-driven tween for two seconds, then stops it
    /// and starts the lottery coroutine with argument 10.
    /// </summary>
    private IEnumerator scStartOmikuji()
    {
        setButtonColorGray();
        GC_GameManager.goAllNotActive.SetActive(true);
        MyLib.MyMethod.setTweenPTag("TargetTwp");

        yield return new WaitForSeconds(2f);

        MyLib.MyMethod.stopTweenPTag("TargetTwp");

        StartCoroutine("scLotteryGimmikOmikuji", 10);
    }

    /// <summary>
    /// 背景ゴミコライダー共通処理
    /// </summary>
    /// <string name="strArrArgs"></string>
    protected override void setBgCollider(string[] strArrArgs)
    {
        // Background colliders react only while the search menu is open; otherwise every tap is
        // ignored.
        if (!bSearchMenuOpen)
        {
            return;
        }

        // Dispatch works on collider names. A plain object name usually opens a zoom through
        // setBgZm, and the zoom sprite's own name then starts a talk. For example, ZmHidariHasira
        // opens bg_torii_zmhashira_hidari, and tapping that zoom gives talk 498.
        switch (strArrArgs[0].ToString())
        {
            //鳥居
            case "Toriiue":
                // The torii top accepts taps but does nothing.
                break;
            case "ZmHidariHasira":
                setBgZm("bg_torii_zmhashira_hidari");
                break;
            case "bg_torii_zmhashira_hidari":
                AudioManager.instance._Play("button");
                ctrlTalk(498);
                break;
            case "ZmMigiHasira":
                setBgZm("bg_torii_zmhashira_migi");
                goZmBg.transform.Find("tuta").gameObject.SetActive(false);
                break;
            case "bg_torii_zmhashira_migi":
                AudioManager.instance._Play("button");
                ctrlTalk(490);
                break;
            case "ZmKanban":
                setBgZm("bg_torii_zmkanban");
                // The signboard zoom turns on its medamaCol and yuraiCol child colliders and hides
                // yotumegami. It disables the zoom's own BoxCollider so that the zoom no longer
                // takes the tap itself.
                goZmBg.transform.Find("medamaCol").gameObject.SetActive(true);
                goZmBg.transform.Find("yuraiCol").gameObject.SetActive(true);
                goZmBg.transform.Find("yotumegami").gameObject.SetActive(false);
                goZmBg.transform.GetComponent<BoxCollider>().enabled = false;
                break;
            case "Singaku":
                AudioManager.instance._Play("button");
                ctrlTalk(482);
                break;
            case "yuraiCol":
                AudioManager.instance._Play("button");
                ctrlTalk(514);
                break;
            case "annaizuCol":
                AudioManager.instance._Play("button");
                ctrlTalk(526);
                break;
            //参道
            case "KomainuHidari":
                setBgZm("bg_sandou_zmun");
                goZmBg.transform.Find("Un_memoue").gameObject.SetActive(false);
                goZmBg.transform.Find("Migime").gameObject.SetActive(true);
                goZmBg.transform.Find("Hidarime").gameObject.SetActive(true);
                break;
            case "KomainuMigi":
                setBgZm("bg_sandou_zma");
                goZmBg.transform.Find("kuti").gameObject.SetActive(false);
                break;
            case "Zma_match":
                // Hides the match on the main background, not in the zoom.
                goBg.transform.Find("Match").gameObject.SetActive(false);
                break;
            case "bg_sandou_zmun":
                AudioManager.instance._Play("button");
                ctrlTalk(45);
                break;
            case "bg_sandou_zma":
                AudioManager.instance._Play("button");
                ctrlTalk(34);
                break;
            //手水舎
            case "Sahou":
                setBgZm("bg_tyouzuya_zmtukaikata");
                break;
            case "bg_tyouzuya_zmtukaikata":
                AudioManager.instance._Play("button");
                ctrlTalk(17);
                break;
            case "Tyouzubati":
                // The water volume is raised only if the loop is already playing; setTyouzuZmWater
                // then plays "water" anyway.
                if (AudioManager.instance.isPlaySound("water"))
                    AudioManager.instance.chageVolume("water", 0.7f);
                setBgZm("bg_tyouzuya_zmoke");
                setTyouzuZmWater();
                setTyouzuZmKomainu();
                // Shows the zoom cancel button and sets the selection flag, which other zooms in
                // this switch leave untouched.
                GC_GameManager.goZmBgCancel.SetActive(true);
                GC_GameManager.bZmBgSelect = true;
                break;
            case "TyouzubatiZm":
                AudioManager.instance._Play("button");
                ctrlTalk(1);
                break;
            case "Jyaguti":
                AudioManager.instance._Play("button");
                ctrlTalk(9);
                break;
            //楼門
            case "TourouHidari":
                AudioManager.instance._Play("button");
                // Both lanterns re-activate their own object, which setObjOpteBg9 already showed,
                // and share talk 62.
                goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
                ctrlTalk(62);
                break;
            case "TourouMigi":
                AudioManager.instance._Play("button");
                goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
                ctrlTalk(62);
                break;
            case "Roumon_kabe":
                AudioManager.instance._Play("button");
                ctrlTalk(70);
                break;
            case "Roumon_MonCol":
                AudioManager.instance._Play("button");
                ctrlTalk(54);
                break;
            //鈴
            case "SuzuMigi":
                // The side name picks which bell tween scStartSuzuGimik drives.
                StartCoroutine("scStartSuzuGimik", "migi");
                break;
            case "SuzuHidari":
                StartCoroutine("scStartSuzuGimik", "hidari");
                break;
            //拝殿前
            case "ZmSaisenBako":
                AudioManager.instance._Play("button");
                setBgZm("bg_haidenmae_zmsaisenbako");
                break;
            case "Hidenmae_saisenbakosita":
                AudioManager.instance._Play("button");
                ctrlTalk(103);
                break;
            case "goen":
                AudioManager.instance._Play("button");
                // Gives item12 in exchange for item13, removing item13 from the list and
                // destroying its icon, which is found by its "(Clone)" instance name.
                ctrlGetItem(new[] { "item12" });
                listStrItem.Remove("item13");
                Destroy(GameObject.Find("item13icon(Clone)"));
                break;
            case "Haidenmae_saisenbako":
                AudioManager.instance._Play("button");
                ctrlTalk(87);
                break;
            case "Higanmemo1":
                ctrlGetItem(new[] { "item20" });
                break;
            //末社
            case "Massya_Torii":
                AudioManager.instance._Play("button");
                ctrlTalk(112);
                break;
            case "Massya_Iwa":
                AudioManager.instance._Play("button");
                ctrlTalk(120);
                break;
            case "Massya_IwaKubomi":
                setBgZm("bg_massya_zmIwa");
                break;
            case "Massya_kubomi":
                // Only a selected item30 shows the omamori and gives talk 150; any other
                // selection, or none, gives talk 139.
                if (strSelectItemName == "item30")
                {
                    AudioManager.instance._Play("button");
                    goZmBg.transform.Find("omamori").gameObject.SetActive(true);
                    ctrlTalk(150);
                }
                else
                {
                    AudioManager.instance._Play("button");
                    ctrlTalk(139);
                }
                break;
            case "Massya_Iwa_Broken":
                // The broken rock moves the player straight to the garden, background 11.
                StartCoroutine("scMoveHigan");
                break;
            case "bg_massya_zmIwa":
                AudioManager.instance._Play("button");
                ctrlTalk(351);
                break;
            //絵馬掛所
            case "Emakakejyo_ZmEma":
                AudioManager.instance._Play("button");
                ctrlTalk(221);
                break;
            case "Emakakejyo_ZmOmikuji":
                setBgZm("bg_emakakejyo_zmOmikuji_tyuusen");
                break;
            case "bg_emakakejyo_zmOmikuji":
                AudioManager.instance._Play("button");
                ctrlTalk(230);
                break;
            //拝殿内
            case "ZmE":
                setBgZm("bg_haidennai_zme");
                break;
            case "bg_haidennai_zme":
                AudioManager.instance._Play("button");
                ctrlTalk(241);
                break;
            case "ZmTakatuki":
                setBgZm("bg_haidennai_zmtakatuki");
                break;
            case "bg_haidennai_zmtakatuki":
                // Only the first sprite state reacts: a tap turns ...1 into ...2, and later taps
                // do nothing.
                if (goZmBg.GetComponent<UISprite>().spriteName == "bg_haidennai_zmtakatuki1")
                {
                    AudioManager.instance._Play("button");
                    goZmBg.GetComponent<UISprite>().spriteName = "bg_haidennai_zmtakatuki2";
                }

                break;
            case "ZmTansu":
                // Opens the dresser zoom with fixed sprites. The left dials show 9, 5, 9 and the
                // right dials 1, 3, 5, and every dial collider is turned off. The counters that
                // setDaiyaruNum uses are not changed here.
                setBgZm("bg_haidennai_zmtansu");
                goZmBg.transform.Find("numberLeft1").GetComponent<UISprite>().spriteName = "number9";
                goZmBg.transform.Find("numberLeft2").GetComponent<UISprite>().spriteName = "number5";
                goZmBg.transform.Find("numberLeft3").GetComponent<UISprite>().spriteName = "number9";
                goZmBg.transform.Find("numberLeft1").GetComponent<BoxCollider>().enabled = false;
                goZmBg.transform.Find("numberLeft2").GetComponent<BoxCollider>().enabled = false;
                goZmBg.transform.Find("numberLeft3").GetComponent<BoxCollider>().enabled = false;

                goZmBg.transform.Find("numberRight1").gameObject.SetActive(true);
                goZmBg.transform.Find("numberRight2").gameObject.SetActive(true);
                goZmBg.transform.Find("numberRight3").gameObject.SetActive(true);
                goZmBg.transform.Find("Board").gameObject.SetActive(true);

                goZmBg.transform.Find("numberRight1").GetComponent<UISprite>().spriteName = "number1";
                goZmBg.transform.Find("numberRight2").GetComponent<UISprite>().spriteName = "number3";
                goZmBg.transform.Find("numberRight3").GetComponent<UISprite>().spriteName = "number5";

                goZmBg.transform.Find("numberRight1").GetComponent<BoxCollider>().enabled = false;
                goZmBg.transform.Find("numberRight2").GetComponent<BoxCollider>().enabled = false;
                goZmBg.transform.Find("numberRight3").GetComponent<BoxCollider>().enabled = false;

                break;
            case "Candle":
                break;
            case "TansuMigi":
                // Each drawer plays "katan" and reveals its inner object.
                AudioManager.instance._Play("katan");
                goZmBg.transform.Find("TansuMigiNaka").gameObject.SetActive(true);
                break;
            case "TansuHidari":
                AudioManager.instance._Play("katan");
                goZmBg.transform.Find("TansuHidariNaka").gameObject.SetActive(true);
                break;
            //本殿前
            case "HondenmaeBoard":
                ctrlGetItem(new[] { "item18" });
                break;
            case "Tobira":
                AudioManager.instance._Play("button");
                // Moves the view to target "2" through the base moveView.
                moveView(new[] { "2" });
                break;
            //本殿内
            case "ZmSekizouHidari":
                setBgZm("bg_hondennai_zmSekizouHidari");
                break;
            case "bg_hondennai_zmSekizouHidariCol":
                AudioManager.instance._Play("button");
                ctrlTalk(291);
                break;
            case "Higanbana":
                ctrlGetItem(new[] { "item34" });
                break;
            case "ZmSekizouMigi":
                setBgZm("bg_hondennai_zmSekizouMigi");
                // The right statue zoom shows the broken statue and changes the sprite name of its
                // collider child.
                goZmBg.transform.Find("brokenSekizou").gameObject.SetActive(true);
                goZmBg.transform.Find("bg_hondennai_zmSekizouMigiCol").gameObject.GetComponent<UISprite>()
                    .spriteName = "";
                break;
            case "bg_hondennai_zmSekizouMigiCol":
                AudioManager.instance._Play("button");
                ctrlTalk(280);
                break;
            case "Sekizou_key":
                ctrlGetItem(new[] { "item25" });
                break;
            //彼岸の庭
            case "Higanbanahatake":
                AudioManager.instance._Play("button");
                ctrlTalk(182);
                break;
            case "ZmIke":
                setBgZm("bg_higannoniwa_zmike");
                break;
            case "ZmOhaka":
                AudioManager.instance._Play("button");
                ctrlTalk(210);
                break;
            case "bg_higannoniwa_zmike":
                AudioManager.instance._Play("button");
                ctrlTalk(172);
                break;
            case "kagami":
                ctrlGetItem(new[] { "item32" });
                break;
            case "isi":
                AudioManager.instance._Play("button");
                ctrlTalk(201);
                break;
            case "Gake":
                AudioManager.instance._Play("button");
                ctrlTalk(193);
                break;
            //アーカイブ
            case "archive_05":
                // Destroys every object tagged "Archive" before talk 324; the end of that talk
                // calls ctrlGetArchive.
                MyLib.MyMethod.setDestroyTag("Archive");
                AudioManager.instance._Play("button");
                ctrlTalk(324);
                break;
        }
    }

    
    /// <summary>
    /// 彼岸の庭への移動処理
    /// </summary>
    private IEnumerator scMoveHigan()
    {
        // iNowBg is set to 11 before the fade, so setObjBg after the wait builds the garden.
        // setObjOpteBg11 adds nothing to it.
        AudioManager.instance._Play("walk");
        iNowBg = 11;
        // A character standing on the current background is removed before leaving.
        if (bCharaStandBg)
        {
            resetStandChara();
            bCharaStandBg = false;
        }

        // The three-second fade covers the background change; the search menu is closed only if it
        // is still open when the fade ends.
        setBottomObj("Common/FadeInOut3", ref goFadeInOut);
        yield return new WaitForSeconds(3f);

        if (bSearchMenuOpen)
        {
            closeFooterMenu(new[] { "Search", "" });
        }

        setObjBg();
        // The footer is shown again once the garden is built.
        GC_GameManager.goFooter.SetActive(true);
    }

    /// <summary>
    /// 関守の鍵ギミック開始
    /// </summary>
    /// <returns></returns>
    private IEnumerator scStartSekizouInKey()
    {
        // Shows the flower and glow, starts the alpha tween on the statue collider sprite, and
        // takes item34 out of the list along with its icon.
        goZmBg.transform.Find("higanbana").gameObject.SetActive(true);
        goZmBg.transform.Find("bg_hondennai_zmSekizouMigiCol").gameObject.GetComponent<TweenAlpha>().enabled = true;
        goZmBg.transform.Find("SekizouHikaru").gameObject.SetActive(true);
        listStrItem.Remove("item34");
        Destroy(GameObject.Find("item34icon(Clone)"));
        goZmBg.transform.Find("brokenSekizou").gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        // The key appears one second after the glow starts.
        goZmBg.transform.Find("key").gameObject.SetActive(true);
    }

    /// <summary>
    /// 四目神御札をつける
    /// </summary>
    private IEnumerator scYogoreFuku()
    {
        // Blocks all input while the charm fades in, and uses up item16 along with its icon.
        GC_GameManager.goAllNotActive.SetActive(true);

        goZmBg.transform.Find("yotumegami").gameObject.GetComponent<TweenAlpha>().enabled = true;
        listStrItem.Remove("item16");
        Destroy(GameObject.Find("item16icon(Clone)"));

        yield return new WaitForSeconds(2f);

        // After two seconds the signboard colliders are enabled, the charm and the torii dirt are
        // hidden, input is unblocked, and talk 658 starts.
        goZmBg.transform.Find("medamaCol").gameObject.SetActive(true);

        goZmBg.transform.Find("yuraiCol").gameObject.SetActive(true);

        goZmBg.transform.Find("yotumegami").gameObject.SetActive(false);
        goBg.transform.Find("Torii_Yogore").gameObject.SetActive(false);

        GC_GameManager.goAllNotActive.SetActive(false);


        ctrlTalk(658);
    }

    /// <summary>
    /// 鈴の状態チェック メソッド
    /// </summary>
    /// <string name="strEyeStatus"></string>
    private bool chkSuzuGimik(string strEyeStatus)
    {
        // Returns false for any value of strEyeStatus.
        return false;
    }

    /// <summary>
    /// 鈴ギミック
    /// </summary>
    /// <string name="strSuzuName"></string>
    private IEnumerator scStartSuzuGimik(string strSuzuName)
    {
        // Both tweens are looked up on every call. twpTmp and twpTmp2 are shared fields, so
        // another running copy of this coroutine can overwrite them or clear them through tmpNull
        // during the wait.
        AudioManager.instance._Play("hontubo");
        twpTmp = goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
        twpTmp2 = goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();

        switch (strSuzuName)
        {
            case "migi":
                // A right bell that is already swinging makes the call exit at once. That path
                // skips tmpNull and the goAllNotActive reset at the end.
                if (twpTmp.enabled)
                {
                    //再生開始していたらなにもしない
                    yield break;
                }

                twpTmp.ResetToBeginning();
                twpTmp.enabled = true;
                yield return new WaitForSeconds(2f);

                // Looked up again after the two-second wait instead of trusting the shared field,
                // which may have changed in the meantime.
                twpTmp = goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
                twpTmp.enabled = false;

                break;
            case "hidari":
                // The left bell has no running check: disabling and enabling restarts its tween
                // from the beginning even mid-swing.
                twpTmp2.ResetToBeginning();
                twpTmp2.enabled = false;
                twpTmp2.enabled = true;
                yield return new WaitForSeconds(2f);

                twpTmp2 = goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();
                twpTmp2.enabled = false;

                break;
        }

        // Both branches that finish normally clear the temporary fields and unblock input, even
        // though this coroutine never turned goAllNotActive on.
        tmpNull();
        GC_GameManager.goAllNotActive.SetActive(false);
    }

    /// <summary>
    /// 手水舎の狛犬が水に沈む
    /// </summary>
    private void setTyouzuZmKomainu()
    {
        // The basin zoom always shows the guardians in their changed sprites, with their colliders
        // turned off so that they take no taps.
        goZmBg.transform.Find("KomainuZmMigi").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_a2";
        goZmBg.transform.Find("KomainuZmHidari").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_un4";
        goZmBg.transform.Find("KomainuZmMigi").GetComponent<BoxCollider>().enabled = false;
        goZmBg.transform.Find("KomainuZmHidari").GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// 手水舎の水が昇ってくる
    /// </summary>
    private void setTyouzuZmWater()
    {
        // Shows the zoom water layer at its third sprite stage and plays "water".
        AudioManager.instance._Play("water");
        goZmBg.transform.Find("ZmWater").gameObject.SetActive(true);
        goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
    }

    /// <summary>
    /// アイテム不正解時の会話へ遷移
    /// </summary>
    /// <string name="strCharaNum"></string>
    private void setItemWrongTalk(string strCharaNum)
    {
        // Maps each character to its wrong-item talk; other numbers start no talk.
        switch (strCharaNum) {
            //知りすぎた墓堀り
            case "03":
                ctrlTalk(708);
                break;
            //物言わぬ関守
            case "40":
                ctrlTalk(692);
                break;
            //墨を喰らう座禅童子
            case "06":
                ctrlTalk(718);
                break;
        }
    }

    /// <summary>
    /// トークキャラタップ時アイテムを与える処理
    /// </summary>
    /// <string name="strCharaNum"></string>
    private bool setItemToChara(string strCharaNum)
    {
        // Returns false for every character, so setCharaTap always goes down the wrong-item path
        // when an item is selected.
        return false;
    }

    /// <summary>
    /// キャラトーク時ダイアログ表示メソッド
    /// </summary>
    /// <string name="strCharaNum"></string>
    protected override void setCharaTap(string[] strCharaNum)
    {
        // With the file menu open, a tap counts only if an item is selected; a null or empty
        // selection ignores the tap.
        if (bFileMenuOpen)
        {
            if (strSelectItemName == "" || strSelectItemName == null)
            {
                return;
            }
        }

        // Because setItemToChara returns false, a selected item always leads to the wrong-item
        // talk. The flag and character saved here drive the next tap.
        if (bFileMenuOpen && strSelectItemName != "")
        {
            AudioManager.instance._Play("button");
            if (setItemToChara(strCharaNum[0]))
            {
                //成功時
                return;
            }

            setItemWrongTalk(strCharaNum[0]);
            bItemWrongTalking = true;
            strTalkingChara = strCharaNum[0].ToString();
            return;
        }


        // The tap after a wrong-item talk stands the character again and clears both flags instead
        // of opening the talk menu.
        if (bCharaStandBg && bItemWrongTalking)
        {
            setCharaAllProcess(strCharaNum[0]);
            bItemWrongTalking = false;
            bDestroyZmItemTalking = false;
            return;
        }

        // An ordinary tap opens the talk menu, which makeTalkMenu refuses while the ending lock is
        // set.
        makeTalkMenu(strCharaNum[0]);
    }

    /// <summary>
    /// トークメニュー作成
    /// </summary>
    /// <string name="strCharaNum"></string>
    private void makeTalkMenu(string strCharaNum)
    {
        //ロック時会話メニュー出さん
        if (bEndFooterMenuLock) return;

        AudioManager.instance._Play("button");

        // The menu object goes into goTalkMenu and is destroyed in setTalkMenuSelect. The mask is
        // placed at depth 83 under it.
        setBottomObj("Common/TalkMenu", ref goTalkMenu);
        GC_GameManager.goMask.SetActive(true);
        GC_GameManager.goMask.GetComponent<UISprite>().depth = 83;


        // When a character is already in a talk, the standing character is swapped for the one
        // just tapped.
        if (bCharaStandBg && bTalkingChara)
        {
            resetStandChara();
            setStandChara(strCharaNum);
        }

        bTalkingChara = true;

        // The footer is hidden while the menu is open; setTalkMenuSelect shows it again.
        GC_GameManager.goFooter.SetActive(false);
        // makeQuestion must run before setChkOn, because it fills goTmp, goTmp2 and goTmp3, which
        // setChkOn reads for the check marks.
        switch (strCharaNum)
        {
            //墨を喰らう座禅童子
            case "06":
                makeQuestion("06");
                setChkOn("06");
                break;
            //物言わぬ関守
            case "40":
                makeQuestion("40");
                setChkOn("40");
                break;
            //知りすぎた墓堀り
            case "03":
                makeQuestion("03");
                setChkOn("03");
                break;
        }

        strTalkingChara = strCharaNum.ToString();
    }

    /// <summary>
    /// 質問を表示
    /// </summary>
    /// <string name="strCharaName"></string>
    private void makeQuestion(string strCharaName)
    {
        // Builds the option buttons for each character. Every button is wired to setTalkMenuSelect
        // with {option number, character number}. Options 1 and 2 exist for all three characters,
        // and only "40" can get a third.
        switch (strCharaName)
        {
            //物言わぬ関守
            case "40":
                //コメントチェック
                chkComment("40");

                goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
                goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;

                goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
                goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);

                goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Yotsume God";
                goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Thank you.";

                MyLib.MyMethod.setBm(ref goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager,
                    new[] {"1", strCharaName});
                MyLib.MyMethod.setBm(ref goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager,
                    new[] {"2", strCharaName});

                // "Goodbye." appears under the same condition that chkEvent uses to latch
                // bSayounaraTalk: Imigo at "1100" or "1110", and both other statuses at "1100".
                if (strImigoTalkStatus == "1100" || strImigoTalkStatus == "1110")
                {
                    if (strKuroSiroTalkStatus == "1100" && strTagataTalkStatus == "1100")
                    {
                        goTmp3 = goTalkMenu.transform.Find("Talk3").gameObject;
                        goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
                        goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Goodbye.";

                        MyLib.MyMethod.setBm(ref goTmp3, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager,
                            new[] {"3", strCharaName});
                    }
                }

                break;

            //知りすぎた墓堀り
            case "03":

                chkComment("03");
                goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
                goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;

                goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
                goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);

                goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "You helped me...";
                goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Imigo";

                MyLib.MyMethod.setBm(ref goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager,
                    new[] {"1", strCharaName});
                MyLib.MyMethod.setBm(ref goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager,
                    new[] {"2", strCharaName});

                break;
            //墨を喰らう座禅童子
            case "06":
                chkComment("06");
                goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
                goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;

                goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
                goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);

                goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Kuro";
                goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "Shiro";

                MyLib.MyMethod.setBm(ref goTmp, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager,
                    new[] {"1", strCharaName});
                MyLib.MyMethod.setBm(ref goTmp2, "setTalkMenuSelect", MyLib.MyDT.EnumBtnTarget.SceneManager,
                    new[] {"2", strCharaName});

                break;
        }
    }

    /// <summary>
    /// 選択肢選択済のメッセージをだす
    /// </summary>
    /// <string name="strCharaName"></string>
    private void setChkOn(string strCharaName)
    {
        // Character i of each status string marks option i+1 as already chosen. For example,
        // "1100" shows checks on options 1 and 2.
        switch (strCharaName)
        {
            //物言わぬ関守
            case "40":
                if (strImigoTalkStatus.Substring(0, 1) == "1")
                {
                    goTmp.transform.Find("chk").gameObject.SetActive(true);
                }

                if (strImigoTalkStatus.Substring(1, 1) == "1")
                {
                    goTmp2.transform.Find("chk").gameObject.SetActive(true);
                }

                if (strImigoTalkStatus.Substring(2, 1) == "1")
                {
                    goTmp3.transform.Find("chk").gameObject.SetActive(true);
                }

                break;

            //知りすぎた墓堀り
            case "03":
                if (strTagataTalkStatus.Substring(0, 1) == "1")
                {
                    goTmp.transform.Find("chk").gameObject.SetActive(true);
                }

                if (strTagataTalkStatus.Substring(1, 1) == "1")
                {
                    goTmp2.transform.Find("chk").gameObject.SetActive(true);
                }

                if (strTagataTalkStatus.Substring(2, 1) == "1")
                {
                    goTmp3.transform.Find("chk").gameObject.SetActive(true);
                }

                if (strTagataTalkStatus.Substring(3, 1) == "1")
                {
                    goTmp4.transform.Find("chk").gameObject.SetActive(true);
                }

                break;
            //墨を喰らう座禅童子
            case "06":
                if (strKuroSiroTalkStatus.Substring(0, 1) == "1")
                {
                    goTmp.transform.Find("chk").gameObject.SetActive(true);
                }

                if (strKuroSiroTalkStatus.Substring(1, 1) == "1")
                {
                    goTmp2.transform.Find("chk").gameObject.SetActive(true);
                }

                if (strKuroSiroTalkStatus.Substring(2, 1) == "1")
                {
                    goTmp3.transform.Find("chk").gameObject.SetActive(true);
                }

                if (strKuroSiroTalkStatus.Substring(3, 1) == "1")
                {
                    goTmp4.transform.Find("chk").gameObject.SetActive(true);
                }

                break;
        }
    }

    /// <summary>
    /// Zm系アイテム選択時トークの際に操作できなくなっているタブを操作できるようにする
    /// </summary>
    /// <string name="strArrArgs"></string>
    protected override void destroyZmItemTalkOpt(string[] strArrArgs)
    {
        strArrArgs[0].ToString();
        if (bSearchModeTalking)
        {
            // Rewires the Reset button of the menu that was in talk mode, search or file, to close
            // that footer menu with the "SoundOn" argument.
            goTmp2 = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
            MyLib.MyMethod.setBm(ref goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new[] {"Search", "SoundOn"});
        }
        else if (bFileModeTalking)
        {
            goTmp2 = GC_GameManager.goFileMenu.transform.Find("Reset").gameObject;
            MyLib.MyMethod.setBm(ref goTmp2, "closeFooterMenu", MyLib.MyDT.EnumBtnTarget.SceneManager, new[] {"File", "SoundOn"});
        }
    }

    /// <summary>
    /// 選択肢の処理
    /// </summary>
    /// <string name="strArrArgs"></string>
    protected override void setTalkMenuSelect(string[] strArrArgs)
    {
        // The menu is destroyed and the footer restored before the chosen talk starts.
        AudioManager.instance._Play("button");
        Destroy(goTalkMenu);
        goTalkMenu = null;
        GC_GameManager.goFooter.SetActive(true);

        // The first argument is the option number and the second the character. Each choice starts
        // a talk and stores the status string returned by setStatusChage for that option. Example:
        // option 1 on "40" starts talk 383.
        switch (strArrArgs[0].ToString())
        {
            case "1":
                switch (strArrArgs[1].ToString()) {
                    case "40":
                        ctrlTalk(383);
                        strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 1);
                        break;
                    case "03":
                        ctrlTalk(437);
                        strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 1);
                        break;
                    case "06":
                        ctrlTalk(339);
                        strKuroSiroTalkStatus = setStatusChage(strKuroSiroTalkStatus, 1);
                        break;
                }

                break;
            case "2":
                switch (strArrArgs[1].ToString()) {
                    case "40":
                        ctrlTalk(408);
                        strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 2);
                        break;
                    case "03":
                        ctrlTalk(457);
                        strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 2);
                        break;
                    case "06":
                        ctrlTalk(361);
                        strKuroSiroTalkStatus = setStatusChage(strKuroSiroTalkStatus, 2);
                        break;
                }

                break;
            // Option 3 is handled only for "40", the one character that can get that button.
            case "3":
                if(strArrArgs[1].ToString() == "40")
                {
                    ctrlTalk(732);
                    strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 3);
                }
                break;
        }
    }

    /// <summary>
    /// 背景Zm状態の時に背景を押下した際の処理
    /// </summary>
    protected override void resetBgZmOpt()
    {
        // Leaving any zoom resets the three dial counters to 0, but not the bDaiyaru pressed
        // flags. It also returns the water volume to 0.2.
        iDaiyaruCounterOne = 0;
        iDaiyaruCounterTwo = 0;
        iDaiyaruCounterThree = 0;
        setWaterVolume(0.2f);
    }

    /// <summary>
    /// 問いに答える
    /// </summary>
    /// <string name="strArrArgs"></string>
    private IEnumerator setQuestionAns(string[] strArrArgs)
    {
        AudioManager.instance._Play("button");
        // The chosen answer's color tween runs while input is blocked for one second, and then the
        // menu and the talk parent are removed.
        goQuestionMenu.transform.Find("Ans" + strArrArgs[0].ToString()).gameObject.GetComponent<TweenColor>()
            .enabled = true;

        GC_GameManager.goAllNotActive.SetActive(true);
        yield return new WaitForSeconds(1f);
        GC_GameManager.goAllNotActive.SetActive(false);

        Destroy(goQuestionMenu);
        goQuestionMenu = null;
        GC_GameManager.C_TalkObj.goParrent.SetActive(false);


        // Branches on the exact text of the question on screen, so changing the wording of these
        // lines in the talk data stops the answers from matching. Text not listed does nothing.
        switch (GC_GameManager.uilFullLabel.text)
        {
            case "Are you going to leave the shrine?":
                //立ち去る
                if (strArrArgs[0].ToString() == "3")
                {
                    string strArchiveItem = PlayerPrefs.GetString("ArchiveItem");

                    // Leaving with answer 3 goes to talk 614 only when the ending flags are
                    // complete and archive slot 8 is saved as "1"; otherwise it goes to talk 558.
                    if (bED36Comp &&
                        strArchiveItem.Substring(8, 1) == "1")
                    {
                        ctrlTalk(614);
                    }
                    else
                    {
                        ctrlTalk(558);
                    }
                }

                //まだいる
                else if (strArrArgs[0].ToString() == "4")
                {
                    ctrlTalk(545);
                }

                break;
            case "I……":
                if (strArrArgs[0].ToString() == "3")
                {
                    ctrlTalk(630);
                }
                else if (strArrArgs[0].ToString() == "4")
                {
                    ctrlTalk(642);
                }

                break;
        }
    }

    /// <summary>
    /// 箪笥を開けるダイヤルの数字を押下したときの処理
    /// </summary>
    /// <string name="strArrArgs"></string>
    public void setDaiyaruNum(string[] strArrArgs)
    {
        // Each press moves one dial up through 0–9 and wraps from 9 back to 0, then shows the
        // sprite "number" plus the value and marks that dial as pressed.
        AudioManager.instance._Play("safebutton");
        switch (strArrArgs[0].ToString())
        {
            //右側のダイヤル一つをカウントアップする
            case "3":
                iDaiyaruCounterThree++;
                if (iDaiyaruCounterThree == 10)
                {
                    iDaiyaruCounterThree = 0;
                }

                goZmBg.transform.Find("numberRight3").GetComponent<UISprite>().spriteName =
                    "number" + iDaiyaruCounterThree.ToString();
                bDaiyaruThree = true;
                break;
            //中央のダイヤル一つをカウントアップする
            case "2":
                iDaiyaruCounterTwo++;
                if (iDaiyaruCounterTwo == 10)
                {
                    iDaiyaruCounterTwo = 0;
                }

                goZmBg.transform.Find("numberRight2").GetComponent<UISprite>().spriteName =
                    "number" + iDaiyaruCounterTwo.ToString();
                bDaiyaruTwo = true;
                break;
            //左側のダイヤル一つをカウントアップする
            case "1":
                iDaiyaruCounterOne++;
                if (iDaiyaruCounterOne == 10)
                {
                    iDaiyaruCounterOne = 0;
                }

                goZmBg.transform.Find("numberRight1").GetComponent<UISprite>().spriteName =
                    "number" + iDaiyaruCounterOne.ToString();
                bDaiyaruOne = true;
                break;
        }

        //押下済でないものがあったらプログラムを終了する
        if (!bDaiyaruThree || !bDaiyaruTwo || !bDaiyaruOne)
        {
            return;
        }


        // Example: starting from 0, one press on the left dial, three on the middle and five on
        // the right give 1, 3, 5 and open the lock. The check runs after every press.
        if (iDaiyaruCounterOne == 1 && iDaiyaruCounterTwo == 3 && iDaiyaruCounterThree == 5)
        {
            StartCoroutine("scDaiyaruLockOpen");
        }
    }

    /// <summary>
    /// ダイヤルの鍵が開く際の処理
    /// </summary>
    private IEnumerator scDaiyaruLockOpen()
    {
        // Input is blocked for the half-second unlock sound, then the drawer contents and the
        // flower are shown and bDaiyaruLockOpen is set.
        GC_GameManager.goAllNotActive.SetActive(true);
        AudioManager.instance._Play("keyopen");
        yield return new WaitForSeconds(0.5f);

        goZmBg.transform.Find("TansuMigiNaka").gameObject.SetActive(true);
        goZmBg.transform.Find("Higanbana").gameObject.SetActive(true);
        bDaiyaruLockOpen = true;

        GC_GameManager.goAllNotActive.SetActive(false);
    }

    /// <summary>
    /// 鈴ギミック解除
    /// </summary>
    /// <returns></returns>
    private IEnumerator scSuzuGimikKiajyo()
    {
        // Blocks input and starts talk 631 after half a second; this coroutine does not unblock
        // input.
        GC_GameManager.goAllNotActive.SetActive(true);
        AudioManager.instance._Play("keyopen");
        yield return new WaitForSeconds(0.5f);

        ctrlTalk(631);
    }

    /// <summary>
    /// Order matters: the old standing character is cleared before the new one is placed, and the
    /// comment button is set last for that character.
    /// </summary>
    protected override void setCharaAllProcess(string strCharaNum)
    {
        resetStandChara();
        setStandChara(strCharaNum);
        chkComment(strCharaNum);
    }

    protected override void setItemGousei(string[] strArrArgs)
    {
        // Nothing combines unless an item is selected.
        if (strSelectItemName == "")
        {
            return;
        }
        switch (strArrArgs[0].ToString())
        {
            case "item30":
                // Only item29 dropped on item30 combines. Both icons and the zoom item are
                // destroyed and both items removed, and item31 is granted before every ItemIcon is
                // cleared and the box rebuilt.
                if (strSelectItemName == "item29")
                {
                    AudioManager.instance._Play("get");
                    Destroy(GameObject.Find("item30icon(Clone)"));
                    Destroy(GameObject.Find("item29icon(Clone)"));
                    Destroy(GameObject.Find("ZmItem_item30(Clone)"));
                    listStrItem.Remove("item29");
                    listStrItem.Remove("item30");
                    GC_GameManager.bZmItemSelect = false;
                    ctrlGetItem(new[] {"item31"});
                    MyLib.MyMethod.setDestroyTag("ItemIcon");
                    setItemBox();
                }

                break;
        }
    }

    /// <summary>
    /// Trueだったら取得済 Falseだったら未取得
    /// archiveアイテムを取る処理
    /// </summary>
    /// <string name="strTargetArchiveItem"></string>
    protected override void ctrlGetArchive(string[] strTargetArchiveItem)
    {
        switch (strTargetArchiveItem[0])
        {
            case "archive_05":
                // bArchiveItem5 makes the pickup happen once per session; setObjOpteBg2 also
                // checks the saved slot.
                if (bArchiveItem5)
                {
                    //取得済だったら処理を終了する
                    return;
                }

                ctrlTalk(325);

                if (GC_GameManager.goOverRay.activeSelf)
                {
                    GC_GameManager.goOverRay.SetActive(false);
                }

                // The archive object lives in goArchiveItem until the end of talk 782. The
                // "ArchiveNew" flag is set to "1", and upDateStringPrefs is called with index 8,
                // the slot that setObjOpteBg2 and setQuestionAns read.
                setMiddleObj("Archive/archive_05", ref goArchiveItem);
                PlayerPrefs.SetString("ArchiveNew", "1");
                upDateStringPrefs("ArchiveItem", 8, 14);
                bArchiveItem5 = true;

                break;
            default:
                break;
        }

        //ゲット処理が入り込む余地が無いのでここで終了する
        return;
    }

    protected override void chkEvent()
    {
        // Any card display left from ctrlGetCard is removed first.
        if (goCardItem != null)
        {
            Destroy(goCardItem);
            goCardItem = null;
        }

        // Once all three statuses reach their required values, bSayounaraTalk latches true and
        // stays true for the rest of the stage.
        if (strImigoTalkStatus == "1100" || strImigoTalkStatus == "1110")
        {
            if (strKuroSiroTalkStatus == "1100" && strTagataTalkStatus == "1100")
            {
                if (!bSayounaraTalk)
                {
                    bSayounaraTalk = true;
                }
            }
        }
    }

    /// <summary>
    /// Falseなら未取得 Trueなら取得済
    /// Cardアイテムを取る処理
    /// </summary>
    /// <string name="strTargetCardItem"></string>
    protected override void ctrlGetCard(string[] strTargetCardItem)
    {
        string strEventName = "Gallery_GetCard";
        // Logs a "Gallery_GetCard" analytics event with the card name as key and the second
        // argument as value. The array must hold at least two elements.
        Dictionary<string, object> dicData = new Dictionary<string, object>()
        {
            { strTargetCardItem[0], strTargetCardItem[1] }
        };

        UnityEngine.Analytics.Analytics.CustomEvent(strEventName, dicData);
        
        // The "start" sound plays before the obtained check, so it also plays for a card already
        // held.
        AudioManager.instance._Play("start");
        switch (strTargetCardItem[0])
        {
            case "card_syuji":
                // A card already held ends the call here, skipping the display and the overlay
                // hiding below.
                if (bCardItem9)
                {
                    //取得済だったら処理を終了する
                    return;
                }

                // The card is shown and GalleryNew is set to "1" whatever the second argument is.
                // Only "1" marks it obtained, updates slot 8 of GalleryCard1Flg, starts talk 789
                // and hides CardSyuuji1.
                setMiddleObj("Card/card_syuji", ref goCardItem);

                PlayerPrefs.SetString("GalleryNew", "1");
                //真偽チェック
                if (strTargetCardItem[1] == "1")
                {
                    bCardItem9 = true;
                    upDateStringPrefs("GalleryCard1Flg", 8, 9);
                    ctrlTalk(789);
                    goBg.transform.Find("CardSyuuji1").gameObject.SetActive(false);
                }

                // The overlay is hidden after a new card is shown, whether or not it was marked
                // obtained.
                if (GC_GameManager.goOverRay.activeSelf)
                {
                    GC_GameManager.goOverRay.SetActive(false);
                }

                break;
            default:
                break;
        }
    }
}
