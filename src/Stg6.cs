/*
 * Runs one stage of a shrine exploration game. It starts on background 4 with item30 in the
 * inventory, registers the reachable places and sounds, loads the CSV data and schedules the
 * opening talk. The setObjOpteBgN overrides add stage-specific objects each time background N is
 * built. setBgCollider turns taps on scene and zoom objects into zooms, talks, item pickups and
 * puzzles. setCharaTap either opens a character's topic menu (built by makeQuestion, then ticked
 * by setChkOn) or tries to give the selected item. Per-character status strings record heard
 * topics, while item and puzzle flags carry progress across background changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using MyLib;

/// <summary>
/// Stage controller built on StgBase. Its fields keep puzzle and item progress for the lifetime of
/// this component, so revisiting a background can rebuild it from them.
/// </summary>
public class Stg6 : StgBase
{
    string bImigoTalkStatus;
    /// <summary>
    /// Eye puzzle input so far: each right-eye tap appends "1" and each left-eye tap appends "0".
    /// C# concatenation treats the initial null as empty, so the first tap yields a one-character
    /// string. resetBgZmOpt clears it again.
    /// </summary>
    string strEyeGimikAns;
    /// <summary>
    /// Set by scEyeGimikKiajyo once the eye sequence is solved. setObjOpteBg8 reads it to keep
    /// Makimono visible on later visits.
    /// </summary>
    bool bEyeGimik;
    bool bTourouAkariMigi;
    bool bItem13Use;
    /// <summary>
    /// True once item9 has been given to character 06 in setItemToChara. It unlocks the third topic
    /// in makeQuestion and changes when chkComment hides the indicator.
    /// </summary>
    bool bItem9Use;
    /// <summary>
    /// Set at the end of scNejiKaijyo so that Emakakejyo_neji cannot start the screw animation a
    /// second time.
    /// </summary>
    bool bNejiGimik;

    /// <summary>
    /// Right eye placed with item14 in the Un_Me case. Together with bUnHidarime it decides whether
    /// the eye objects become tappable.
    /// </summary>
    bool bUnMigime;
    /// <summary>
    /// Left eye placed with item10 in the Un_Me case. It is read again whenever the left komainu
    /// zoom or background 8 is rebuilt.
    /// </summary>
    bool bUnHidarime;
    protected override void AwakeStg()
    {

    }
    /// <summary>
    /// The sounds are registered before "tansaku" is played, and setCsvData runs before
    /// scFirstAction can reach ctrlTalk four seconds later.
    /// </summary>
    protected override void StartStg()
    {
        iNowBg = 4;
        // Starting inventory. Massya_kubomi checks for item30 when it is the selected item.
        listStrItem.Add("item30");

        setObjBaseBg4();
        setObjOpteBg4();

        // Places the player may travel to in this stage. Their order is the order of the array.
        listGoMovePossiblePlace.AddRange(new GameObject[] { GC_GameManager.goTorii, GC_GameManager.goTyouzusya, GC_GameManager.goSandou,
            GC_GameManager.goRoumon, GC_GameManager.goEmakakesyo,GC_GameManager.goHaidenmae,GC_GameManager.goMassya});

        //Sound
        AudioManager.instance._SetData("youki", enumSoundType.BGM, false, 1f, true);
        // For both BGM entries the last argument is true, and for every SE entry below it is
        // false.
        AudioManager.instance._SetData("tansaku", enumSoundType.BGM, false, 1f, true);
        AudioManager.instance._SetData("bashi", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("dosa", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("goto", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("katan", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("don", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("damage", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("suzu", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("onaka", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("safebutton", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("keyopen", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("match", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("gako", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("hontubo", enumSoundType.SE, false, 1f, false);

        // The exploration BGM starts here, and its name is stored in strBeforBGMName on the next
        // line.
        AudioManager.instance._Play("tansaku");
        strBeforBGMName = "tansaku";

        setCsvData();
        setButtonColorGray();
        // Started by name, so it can be stopped with StopCoroutine("scFirstAction"). The buttons
        // are grayed first, and the coroutine waits 4 s before talk 722.
        StartCoroutine("scFirstAction");
    }
    /// <summary>
    /// Character 40 appears only after bFirstShowPlaceBg04 is true, which setEndTalkOption sets
    /// when talk 741 ends. Both bells are shown on every build of background 4.
    /// </summary>
    protected override void setObjOpteBg4()
    {
        if (bFirstShowPlaceBg04)
        {
            setCharaAllProcess("40");
        }
        goBg.transform.Find("SuzuMigi").gameObject.SetActive(true);
        goBg.transform.Find("SuzuHidari").gameObject.SetActive(true);

    }
    protected override void setObjOpteBg5()
    {
        // Syokudai is taken as item11 by Emakakejyo_Syokudai, so it stays hidden once bItem11Get
        // is true.
        if ( 
            bItem11Get)
        {
            goBg.transform.Find("Syokudai").gameObject.SetActive(false);
        }

        //カード
        string cardFlg = PlayerPrefs.GetString("GalleryCard1Flg");
        // The card is shown only while this run has not taken it (bCardItem3) and the gallery
        // still has "0" at position 2.
        if (!bCardItem3 && cardFlg.Substring(2, 1) == "0")
        {
            goBg.transform.Find("CardTagata1").gameObject.SetActive(true);
        }
    }

    protected override void setObjOpteBg6()
    {
        // Once the candle (item13) or the ohagi (item9) has been picked up, its scene object is
        // hidden so it cannot be taken again.
        if (bItem13Get)
        {
            goBg.transform.Find("Rousoku").gameObject.SetActive(false);
        }
        if (bItem9Get)
        {
            goBg.transform.Find("Ohagi").gameObject.SetActive(false);
        }

        // When the first-show flag for background 6 is still false, talk 40 plays after a 3 s
        // pause, with the buttons grayed meanwhile by scJikansaTalk.
        if (!bFirstShowPlaceBg06)
        {
            StartCoroutine(scJikansaTalk(40, 3f));
        }
    }
    protected override void setObjOpteBg7()
    {
        // The water loop starts quietly at volume 0.2. The Tyouzubati zoom raises it to 0.7, and
        // resetBgZmOpt drops it back to 0.2.
        AudioManager.instance._Play("water");
        AudioManager.instance.chageVolume("water", 0.2f);
        goBg.transform.Find("Hisyaku1").gameObject.SetActive(false);
        goBg.transform.Find("Water").gameObject.SetActive(true);

        goBg.transform.Find("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_a2";
        goBg.transform.Find("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_un4";

        // Character 06 is placed only once the first-show flag is set. Otherwise talk 245 plays
        // after 3 s. The else-if test is simply the opposite of the if.
        if (bFirstShowPlaceBg07)
        {
            setCharaAllProcess("06");
        }
        else if (!bFirstShowPlaceBg07)
        {
            StartCoroutine(scJikansaTalk(245, 3f));
        }
    }
    protected override void setObjOpteBg8()
    {
        goBg.transform.Find("Hisyaku2").gameObject.SetActive(false);
        goBg.transform.Find("Match").gameObject.SetActive(false);
        // The Makimono and placed-eye objects are rebuilt from the flags, so puzzle progress
        // survives leaving and re-entering background 8.
        if (bEyeGimik)
        {
            goBg.transform.Find("Makimono").gameObject.SetActive(true);
        }

        if (bUnHidarime)
        {
            goBg.transform.Find("Un_hidarime").gameObject.SetActive(true);
        }
        if (bUnMigime)
        {
            goBg.transform.Find("Un_migime").gameObject.SetActive(true);
        }
    }
    protected override void setObjOpteBg9()
    {
        // The gate is shown through its collider object, and character 03 is placed on every build
        // of background 9.
        goBg.transform.Find("Roumon_Memo").gameObject.SetActive(false);
        goBg.transform.Find("Roumon_Mon").gameObject.SetActive(false);
        goBg.transform.Find("Roumon_MonCol").gameObject.SetActive(true);
        goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
        goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
        setCharaAllProcess("03");

    }
    protected override void setObjOpteBg10()
    {

    }
    /// <summary>
    /// Shows the goComment indicator for a character until every topic currently offered has been
    /// heard. Each status string holds one character per topic, with "1" meaning heard (setChkOn
    /// reads position k-1 for topic k).
    /// </summary>
    protected override void chkComment(string strTargetCharaNum)
    {
        switch (strTargetCharaNum)
        {
            case "40":
                // Character 40 offers two topics, so "1100" means both are heard.
                if (strImigoTalkStatus != "1100")
                {
                    GC_GameManager.goComment.SetActive(true);
                }
                else
                {
                    GC_GameManager.goComment.SetActive(false);
                }
                break;
            case "03":
                // Character 03 offers four topics, so the indicator hides only at "1111".
                if (strTagataTalkStatus != "1111")
                {
                    GC_GameManager.goComment.SetActive(true);
                }
                else
                {
                    GC_GameManager.goComment.SetActive(false);
                }
                break;
            case "06":
                // Character 06 offers two topics until the ohagi is given, then three. For
                // example, "1100" with bItem9Use false hides the indicator. "1100" with bItem9Use
                // true falls through to the else branch and shows it again, until "1110" marks the
                // third topic heard.
                if (strKuroSiroTalkStatus == "1100" && !bItem9Use)
                {
                    GC_GameManager.goComment.SetActive(false);
                }
                else if (strKuroSiroTalkStatus == "1110")
                {
                    GC_GameManager.goComment.SetActive(false);
                }
                else
                {
                    GC_GameManager.goComment.SetActive(true);
                }
                break;
        }
    }
    /// <summary>
    /// Grays the buttons during the wait, then opens talk iTalkNo with the same flags used
    /// elsewhere in this class.
    /// </summary>
    IEnumerator scJikansaTalk(int iTalkNo,float fInterVal)
    {
        setButtonColorGray();
        yield return new WaitForSeconds(fInterVal);

        ctrlTalk(iTalkNo, true, true);
    }
    IEnumerator scFirstAction()
    {
        yield return new WaitForSeconds(4f);

        ctrlTalk(722, true,true);
    }
    /// <summary>
    /// Plays the button sound and the fade overlay, then waits 4 s before the rebuild. It raises
    /// goTap's depth to 100, switches to background 2 with a tinted haikei1 sprite, clears the
    /// black-screen text, and waits another 4 s before talk 1. The talk therefore starts 8 s after
    /// the call.
    /// </summary>
    public IEnumerator scStartStg()
    {
        AudioManager.instance._Play("button");
        setBottomObj("Common/FadeInOut4");
        yield return new WaitForSeconds(4f);
        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;

        setObjBaseBg2();
        setObjOpteBg2();
        goBg.transform.Find("haikei1").gameObject.GetComponent<UISprite>().color = new Color32(253, 177, 177, 255);
        resetBlackScreenText();

        yield return new WaitForSeconds(4f);
        ctrlTalk(1, true, true);
    }
    /// <summary>
    /// Runs when a talk ends, with the finished talk number as strArrArg[0]. scAutoFadeMoveTalk is
    /// started for every talk before the number-specific actions below.
    /// </summary>
    protected override void setEndTalkOption(string[] strArrArg)
    {
        StartCoroutine("scAutoFadeMoveTalk", strArrArg);

        switch (strArrArg[0].ToString())
        {
            case "96":
                // Hides the omamori zoom object that Massya_kubomi shows when item30 is used.
                goZmBg.transform.Find("omamori").gameObject.SetActive(false);
                break;
            case "270":
                setCharaAllProcess("06");
                break;
            case "335":
                // Talks 335 and 664 both end the stage through scGoToResult.
                StartCoroutine("scGoToResult");
                break;
            case "624":
                // Grants item14 and opens its zoom popup. The popup's batu button is wired to
                // destroyZmItem on the scene manager so the player can close it.
                AudioManager.instance._Play("get");

                GC_ItemManager.setZmItem("item14");
                listStrItem.Add("item14");
                bItem14Get = true;
                GC_GameManager.goComment.SetActive(true);

                goTmp = GC_ItemManager.goZmItem.transform.Find("batu").gameObject;
                MyMethod.setBm(ref goTmp, "destroyZmItem", MyDT.EnumBtnTarget.SceneManager, new string[0], false);
                break;
            case "186":
                // The bItem10Get guard hands item10 out only once, even if talk 186 is seen again.
                if (!bItem10Get)
                {
                    AudioManager.instance._Play("get");

                    GC_ItemManager.setZmItem("item10");
                    listStrItem.Add("item10");
                    bItem10Get = true;
                    GC_GameManager.goComment.SetActive(true);

                    goTmp = GC_ItemManager.goZmItem.transform.Find("batu").gameObject;
                    MyMethod.setBm(ref goTmp, "destroyZmItem", MyDT.EnumBtnTarget.SceneManager, new string[0], false);
                }
                break;
            case "664":
                StartCoroutine("scGoToResult");
                break;
            case "741":
                setCharaAllProcess("40");
                // Setting bFirstShowPlaceBg04 here makes setObjOpteBg4 place character 40 on every
                // later build of background 4.
                bFirstShowPlaceBg04 = true;
                break;
        }
    }
    /// <summary>
    /// Handles taps on scene and zoom colliders, keyed by collider name in strArrArgs[0]. Taps are
    /// ignored unless the search menu is open. Many objects come in pairs: tapping the scene object
    /// opens a zoom via setBgZm(spriteName), and a tap on that zoom, arriving under the sprite
    /// name, plays the matching talk.
    /// </summary>
    protected override void setBgCollider(string[] strArrArgs)
    {
        if (!bSearchMenuOpen)
        {
            return;
        }
        switch (strArrArgs[0].ToString())
        {
            case "Toriiue":
                AudioManager.instance._Play("button");

                ctrlTalk(205, true, true);

                break;
            case "ZmHidariHasira":
                setBgZm("bg_torii_zmhashira_hidari");
                break;
            case "bg_torii_zmhashira_hidari":
                AudioManager.instance._Play("button");
                ctrlTalk(229, true, true);
                break;
            case "ZmMigiHasira":
                setBgZm("bg_torii_zmhashira_migi");
                break;
            case "bg_torii_zmhashira_migi":
                AudioManager.instance._Play("button");
                ctrlTalk(221, true, true);
                break;
            case "ZmKanban":
                setBgZm("bg_torii_zmkanban");
                break;
            case "bg_torii_zmkanban":
                AudioManager.instance._Play("button");

                ctrlTalk(238, true, true);
                break;
            case "Singaku":
                AudioManager.instance._Play("button");

                ctrlTalk(213, true, true);

                break;
            case "annaizuCol":
                AudioManager.instance._Play("button");

                ctrlTalk(235, true, true);

                break;
            // Rebuilds the left komainu zoom from the flags. Un_memoue is hidden, each placed eye
            // is shown, and once both are placed the eye objects get their collider and button
            // colour enabled so their taps can feed the eye puzzle.
            case "KomainuHidari":
                setBgZm("bg_sandou_zmun");
                goZmBg.transform.Find("Un_memoue").gameObject.SetActive(false);

                if (bUnMigime)
                {
                    goZmBg.transform.Find("Migime").gameObject.SetActive(true);
                }
                if (bUnHidarime)
                {
                    goZmBg.transform.Find("Hidarime").gameObject.SetActive(true);
                }
                    if (bUnMigime&&bUnHidarime)
                    {
                        goZmBg.transform.Find("Un_Me").gameObject.SetActive(true);
                    goZmBg.transform.Find("Migime").gameObject.GetComponent<BoxCollider>().enabled = true;
                    goZmBg.transform.Find("Hidarime").gameObject.GetComponent<BoxCollider>().enabled = true;
                    goZmBg.transform.Find("Migime").gameObject.GetComponent<UIButtonColor>().enabled = true;
                    goZmBg.transform.Find("Hidarime").gameObject.GetComponent<UIButtonColor>().enabled = true;
                }
                break;
            case "KomainuMigi":
                setBgZm("bg_sandou_zma");
                // The kuti object is hidden each time this zoom opens.
                goZmBg.transform.Find("kuti").gameObject.SetActive(false);
                break;
            case "Un_memoue":

                break;
            case "Zma_migime"://目　使われていない
                break;
            case "Zma_hidarime"://目　使われていない
                break;
            case "Zma_match":
                goBg.transform.Find("Match").gameObject.SetActive(false);
                break;
            case "bg_sandou_zmun":
                AudioManager.instance._Play("button");
                ctrlTalk(315, true, true);
                break;
            case "bg_sandou_zma":
                AudioManager.instance._Play("button");
                ctrlTalk(303, true, true);
                break;
            case "Sahou":
                setBgZm("bg_tyouzuya_zmtukaikata");
                break;
            case "bg_tyouzuya_zmtukaikata":
                AudioManager.instance._Play("button");
                ctrlTalk(294, true, true);
                break;
            case "Tyouzubati":
                // The water volume is raised only if the loop is already playing. resetBgZmOpt
                // lowers it again when the zoom closes.
                if (AudioManager.instance.isPlaySound("water"))
                {
                    AudioManager.instance.chageVolume("water", 0.7f);
                }

                setBgZm("bg_tyouzuya_zmoke");
                setTyouzuZmWater();
                setTyouzuZmKomainu();
                
                // The cancel button and bZmBgSelect are set by hand here because this zoom also
                // swaps its water and komainu sprites.
                GC_GameManager.goZmBgCancel.SetActive(true);
                GC_GameManager.bZmBgSelect = true;
                break;
            case "TyouzubatiZm":
                AudioManager.instance._Play("button");
                ctrlTalk(278, true, true);
                break;
            case "Jyaguti":
                AudioManager.instance._Play("button");
                ctrlTalk(286, true, true);
                break;
            case "TourouHidari":
                AudioManager.instance._Play("button");
                goBg.transform.Find("TourouHidari").gameObject.SetActive(true);
                ctrlTalk(370, true, true);
                break;
            case "TourouMigi":
                AudioManager.instance._Play("button");
                goBg.transform.Find("TourouMigi").gameObject.SetActive(true);
                ctrlTalk(370, true, true);
                break;
            case "Roumon_kabe":
                AudioManager.instance._Play("button");
                ctrlTalk(378, true, true);
                break;
            case "Roumon_MonCol":
                AudioManager.instance._Play("button");
                ctrlTalk(358, true, true);
                break;
            case "SuzuMigi":
                // Both bells share one coroutine, chosen by the side string. The right bell
                // ignores taps while its tween is still running.
                StartCoroutine("scStartSuzuGimik", "migi");
                break;
            case "SuzuHidari":
                StartCoroutine("scStartSuzuGimik", "hidari");
                break;
            case "ZmSaisenBako":
                AudioManager.instance._Play("button");

                setBgZm("bg_haidenmae_zmsaisenbako");
                break;
            case "Hidenmae_saisenbakosita":
                // Only the candle (item13) as the selected item lights the underside and reveals
                // the goen. Any other tap plays talk 14.
                if (strSelectItemName == "item13")
                {
                    AudioManager.instance._Play("get");
                    goZmBg.transform.Find("saisenbakositaakarui").gameObject.SetActive(true);
                    goZmBg.transform.Find("goen").gameObject.SetActive(true);
                    goZmBg.transform.Find("saisenbakosita").gameObject.SetActive(false);
                }
                else
                {
                    AudioManager.instance._Play("button");
                    ctrlTalk(14, true, true);
                }
                break;
            case "goen":
                // Taking the goen gives item12 and uses up the candle. The inventory entry is
                // removed and its icon is found by its instantiated "(Clone)" name and destroyed.
                ctrlGetItem(new string[1] { "item12" });
                listStrItem.Remove("item13");
                Destroy(GameObject.Find("item13icon(Clone)"));
                break;
            case "Haidenmae_saisenbako":
                AudioManager.instance._Play("button");

                ctrlTalk(1, true, true);

                break;
            case "Massya_Torii":
                AudioManager.instance._Play("button");
                ctrlTalk(57, true, true);
                break;
            case "Massya_IwaKubomi":
                setBgZm("bg_massya_zmIwa");
                break;
            case "Massya_Iwa":
                AudioManager.instance._Play("button");
                ctrlTalk(70, true, true);
                break;
            case "Massya_kubomi":
                // With item30 selected, the omamori appears and talk 92 plays. When talk 96 ends,
                // the omamori is hidden again.
                if (strSelectItemName == "item30")
                { 
                AudioManager.instance._Play("button");
                goZmBg.transform.Find("omamori").gameObject.SetActive(true);

                    ctrlTalk(92, true, true);
                }
                else
                {
                    AudioManager.instance._Play("button");
                    ctrlTalk(81, true, true);
                }
                break;
            case "Massya_Ohagi":
                ctrlGetItem(new string[1] { "item9" });
                // After item9 is taken, objects tagged Item1 are destroyed through setDestroyTag.
                MyMethod.setDestroyTag("Item1");
                break;
            case "Massya_Rousoku":
                AudioManager.instance._Play("button");
                // Selecting item11 and tapping the candle swaps item11 for item13: the list entry
                // and icon of item11 are removed before item13 is granted.
                if (strSelectItemName == "item11")
                {
                    listStrItem.Remove("item11");
                    Destroy(GameObject.Find("item11icon(Clone)"));
                    ctrlGetItem(new string[1] { "item13" });
                }
                else
                {
                    ctrlTalk(118, true, true);
                }
                break;
            case "bg_massya_zmIwa":
                AudioManager.instance._Play("button");
                ctrlTalk(70, true, true);
                break;
            case "Emakakejyo_ZmEma":
                setBgZm("bg_emakakejyo_zmEmaHint");

                break;
            case "bg_emakakejyo_zmEmaHint":
                AudioManager.instance._Play("button");
                ctrlTalk(143, true, true);
                break;
            case "Emakakejyo_ZmOmikuji":
                setBgZm("bg_emakakejyo_zmOmikuji");
                // Once item10 has been obtained, the omikuji zoom opens with the lid and screw
                // already gone, and its tap switches from talk 155 to talk 708.
                if (bItem10Get)
                {
                    goZmBg.transform.Find("futa").gameObject.SetActive(false);
                    goZmBg.transform.Find("neji").gameObject.SetActive(false);
                }
                break;
            case "bg_emakakejyo_zmOmikuji":
                AudioManager.instance._Play("button");
                if (!bItem10Get)
                {
                    ctrlTalk(155, true, true);
                }
                else if (bItem10Get)
                {
                    ctrlTalk(708, true, true);
                }
                break;
            case "Emakakejyo_Syokudai":
                ctrlGetItem(new string[1] { "item11" });
                break;
            case "Emakakejyo_neji":
                // Needs item12 selected. bNejiGimik stops a second run after the screw has been
                // removed.
                if (strSelectItemName == "item12" && !bNejiGimik)
                {
                    StartCoroutine("scNejiKaijyo");
                }
                break;
            // Placing eyes on the komainu: item14 fills the right eye and item10 the left. Each is
            // removed from the list, the item box is rebuilt with setItemBox, and a talk plays.
            // The eyes become tappable only after the second eye is placed, whichever comes first.
            case "Un_Me":
                if (strSelectItemName == "item14")
                {
                    goZmBg.transform.Find("Migime").gameObject.SetActive(true);
                    goBg.transform.Find("Un_migime").gameObject.SetActive(true);
                    bUnMigime = true;
                    listStrItem.Remove("item14");
                    setItemBox();
                    ctrlTalk(341, true, true);

                    if (bUnMigime && bUnHidarime)
                    {
                        goZmBg.transform.Find("Un_Me").gameObject.SetActive(true);
                        goZmBg.transform.Find("Migime").gameObject.GetComponent<BoxCollider>().enabled = true;
                        goZmBg.transform.Find("Hidarime").gameObject.GetComponent<BoxCollider>().enabled = true;
                        goZmBg.transform.Find("Migime").gameObject.GetComponent<UIButtonColor>().enabled = true;
                        goZmBg.transform.Find("Hidarime").gameObject.GetComponent<UIButtonColor>().enabled = true;
                    }

                }
                else if (strSelectItemName == "item10")
                {
                    goZmBg.transform.Find("Hidarime").gameObject.SetActive(true);
                    goBg.transform.Find("Un_hidarime").gameObject.SetActive(true);
                    bUnHidarime = true;
                    listStrItem.Remove("item10");
                    setItemBox();
                    ctrlTalk(349, true, true);
                    if (bUnMigime && bUnHidarime)
                    {
                        goZmBg.transform.Find("Un_Me").gameObject.SetActive(true);
                        goZmBg.transform.Find("Migime").gameObject.GetComponent<BoxCollider>().enabled = true;
                        goZmBg.transform.Find("Hidarime").gameObject.GetComponent<BoxCollider>().enabled = true;
                        goZmBg.transform.Find("Migime").gameObject.GetComponent<UIButtonColor>().enabled = true;
                        goZmBg.transform.Find("Hidarime").gameObject.GetComponent<UIButtonColor>().enabled = true;
                    }
                }
                break;
            case "Un_Hidarime":
                // Left-eye taps add "0" and right-eye taps add "1" to the puzzle answer.
                chkKomainuEyeGimik("hidari");
                break;
            case "Un_Migime":
                chkKomainuEyeGimik("migi");
                break;
        }
    }
    /// <summary>
    /// The sound plays before the guard, so tapping a right bell that is still moving replays the
    /// sound without restarting the tween. The left bell has no such guard: it resets and toggles
    /// its tween off and on, which restarts a swing in progress.
    /// </summary>
    IEnumerator scStartSuzuGimik(string strSuzuName)
    {
        AudioManager.instance._Play("hontubo");
        twpTmp = goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
        twpTmp2 = goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();
        if (strSuzuName == "migi")
        {
            if (twpTmp.enabled)
            {
                yield break;
            }
            twpTmp.ResetToBeginning();
            twpTmp.enabled = true;
            yield return new WaitForSeconds(2f);
            // The tween is fetched again because twpTmp is a shared field that an overlapping run
            // of this coroutine reassigns at its start.
            twpTmp = goBg.transform.Find("SuzuMigi").gameObject.GetComponent<TweenPosition>();
            twpTmp.enabled = false;
        }
        else if (strSuzuName == "hidari")
        {
            twpTmp2.ResetToBeginning();
            twpTmp2.enabled = false;
            twpTmp2.enabled = true;
            yield return new WaitForSeconds(2f);
            twpTmp2 = goBg.transform.Find("SuzuHidari").gameObject.GetComponent<TweenPosition>();
            twpTmp2.enabled = false;
        }
        // Runs after either bell finishes its 2 s swing, and clears the input-blocking overlay.
        tmpNull();
        GC_GameManager.goAllNotActive.SetActive(false);
    }
    /// <summary>
    /// goAllNotActive blocks input during the 2 s screw animation. After it, the lid is removed,
    /// item12 is used up, talk 179 plays and the screw is marked done.
    /// </summary>
    IEnumerator scNejiKaijyo()
    {
        AudioManager.instance._Play("get");
        GC_GameManager.goAllNotActive.SetActive(true);
        goZmBg.transform.Find("neji").GetComponent<TweenRotation>().enabled = true;
        goZmBg.transform.Find("neji").GetComponent<TweenAlpha>().enabled = true;

        yield return new WaitForSeconds(2f);
        goZmBg.transform.Find("futa").gameObject.SetActive(false);

        listStrItem.Remove("item12");
        setItemBox();

        ctrlTalk(179, true, true);
        bNejiGimik = true;
        GC_GameManager.goAllNotActive.SetActive(false);
    }
    /// <summary>
    /// Blocks input for 2 s around the gate opening: 1 s, then the sound and the closed gate
    /// hidden, then 1 s more before talk 298 and the unblock.
    /// </summary>
    IEnumerator scOpenRoumon()
    {
        GC_GameManager.goAllNotActive.SetActive(true);
        yield return new WaitForSeconds(1f);
        AudioManager.instance._Play("gako");

        goBg.transform.Find("Roumon_Mon").gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);
        ctrlTalk(298, true, true);
        GC_GameManager.goAllNotActive.SetActive(false);
    }
    /// <summary>
    /// Swaps in the zoomed komainu sprites and disables their colliders, so they cannot be tapped
    /// inside the basin zoom.
    /// </summary>
    void setTyouzuZmKomainu()
    {
        goZmBg.transform.Find("KomainuZmMigi").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_a2";
        goZmBg.transform.Find("KomainuZmHidari").GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_un4";

        goZmBg.transform.Find("KomainuZmMigi").GetComponent<BoxCollider>().enabled = false;
        goZmBg.transform.Find("KomainuZmHidari").GetComponent<BoxCollider>().enabled = false;
    }
    void setTyouzuZmWater()
    {
        AudioManager.instance._Play("water");

        goZmBg.transform.Find("ZmWater").gameObject.SetActive(true);
        goZmBg.transform.Find("ZmWater").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_zmoke_water3";
    }
    /// <summary>
    /// Fallback talk for each character when the selected item is not one that character accepts.
    /// </summary>
    void setItemWrongTalk(string strCharaNum)
    {
        Debug.Log("strCharaNum" + strCharaNum);
        switch (strCharaNum)
        {
            case "40":
                ctrlTalk(673, true, true);
                break;
            case "03":
                ctrlTalk(683, true, true);
                break;
            case "06":
                ctrlTalk(696, true, true);
                break;
        }
    }
    /// <summary>
    /// Only character 06 accepts an item: item9, and only after the Talk2 topic (status position 1)
    /// has been heard. On success the item is used up and bItem9Use unlocks the third topic. Every
    /// other case returns false, and the caller plays the wrong-item talk.
    /// </summary>
    bool setItemToChara(string strCharaNum)
    {
        if (strCharaNum == "06")
        {//クロとシロ 
            if (strSelectItemName == "item9" && strKuroSiroTalkStatus.Substring(1, 1) == "1")
            {
                ctrlTalk(548, true, true);
                bItem9Use = true;
                listStrItem.Remove("item9");
                Destroy(GameObject.Find("item9icon(Clone)"));

                return true;
            }

        }

        return false;
    }
    /// <summary>
    /// The branches run in order. With the file menu open, no selected item ignores the tap, and a
    /// selected item is offered to the character. After a wrong-item talk on the stand background,
    /// the next tap re-places the character. Any other tap opens the talk menu.
    /// </summary>
    protected override void setCharaTap(string[] strCharaNum)
    {
        if (
            (bFileMenuOpen && (strSelectItemName == "" || strSelectItemName == null))
            )
        {
            return;
        }
        else if (bFileMenuOpen && strSelectItemName != "")
        {
            AudioManager.instance._Play("button");

            // A false result sets bItemWrongTalking and the talking character, so the third branch
            // handles the next tap.
            if (setItemToChara(strCharaNum[0]))
            {

            }
            else
            {
                setItemWrongTalk(strCharaNum[0]);
                bItemWrongTalking = true;
                strTalkingChara = strCharaNum[0].ToString();
            }
        }
        else if (bCharaStandBg && bItemWrongTalking)
        {
            setCharaAllProcess(strCharaNum[0]);
            bItemWrongTalking = false;
            bDestroyZmItemTalking = false;
        }
        else
        {

            AudioManager.instance._Play("button");

            setBottomObj("Common/TalkMenu", ref goTalkMenu);
            GC_GameManager.goMask.SetActive(true);
            // The mask depth is set to 83 so the mask sits in a fixed layer relative to the talk
            // menu.
            GC_GameManager.goMask.GetComponent<UISprite>().depth = 83;

            // If a character is already on the stand background, it is replaced with the tapped
            // one.
            if (bCharaStandBg && bTalkingChara)
            {
                resetStandChara();
                setStandChara(strCharaNum[0].ToString());

            }
            bTalkingChara = true;

            GC_GameManager.goFooter.SetActive(false);

            //各キャラのメニューをつくる

            makeQuestion(strCharaNum[0]);
            // Must follow makeQuestion, because setChkOn ticks the goTmp to goTmp4 buttons that
            // makeQuestion assigns.
            setChkOn(strCharaNum[0]);

            strTalkingChara = strCharaNum[0].ToString();
        }


    }
    /// <summary>
    /// Combines items. The tapped zoomed item (strArrArgs[0]) is combined with the selected one.
    /// item4 and item5 make item6 in either order, while item7 becomes item8 whenever any item is
    /// selected. Afterwards, objects tagged ItemIcon are destroyed through setDestroyTag and the
    /// box is rebuilt with setItemBox.
    /// </summary>
    protected override void setItemGousei(string[] strArrArgs)
    {
        if (strSelectItemName == "")
        {
            return;
        }

        switch (strArrArgs[0].ToString())
        {
            // The zoom and item selection flags are cleared before ctrlGetItem so the new item is
            // not treated as selected.
            case "item4":
                if (strSelectItemName == "item5")
                {
                    AudioManager.instance._Play("get");

                    Destroy(GameObject.Find("item1icon(Clone)"));
                    Destroy(GameObject.Find("item2icon(Clone)"));
                    Destroy(GameObject.Find("ZmItem_item4(Clone)"));

                    listStrItem.Remove("item4");
                    listStrItem.Remove("item5");
                    GC_GameManager.bZmItemSelect = false;
                    GC_GameManager.bItemSelect = false;

                    ctrlGetItem(new string[1] { "item6" });

                    MyMethod.setDestroyTag("ItemIcon");

                    GC_GameManager.bItemSelect = false;

                    setItemBox();
                }
                break;
            case "item5":
                if (strSelectItemName == "item4")
                {
                    AudioManager.instance._Play("get");

                    Destroy(GameObject.Find("item4icon(Clone)"));
                    Destroy(GameObject.Find("item5icon(Clone)"));
                    Destroy(GameObject.Find("ZmItem_item5(Clone)"));

                    listStrItem.Remove("item4");
                    listStrItem.Remove("item5");
                    GC_GameManager.bZmItemSelect = false;

                    ctrlGetItem(new string[1] { "item6" });

                    MyMethod.setDestroyTag("ItemIcon");

                    GC_GameManager.bItemSelect = false;

                    setItemBox();
                }
                break;
            case "item7":
                AudioManager.instance._Play("match");

                Destroy(GameObject.Find("item7icon(Clone)"));
                Destroy(GameObject.Find("ZmItem_item7(Clone)"));

                listStrItem.Remove("item7");
                GC_GameManager.bZmItemSelect = false;

                ctrlGetItem(new string[1] { "item8" });

                MyMethod.setDestroyTag("ItemIcon");

                GC_GameManager.bItemSelect = false;

                setItemBox();

                break;
        }
    }
    /// <summary>
    /// When a zoomed item popup is closed while talking, a per-item talk plays. The Reset button of
    /// whichever footer menu is active is then rewired to closeFooterMenu with that menu's mode and
    /// "SoundOn".
    /// </summary>
    protected override void destroyZmItemTalkOpt(string[] strArrArgs)
    {
        switch (strArrArgs[0].ToString())
        {
            case "item9":
                ctrlTalk(104, true, true);
                break;
            case "item12":
                ctrlTalk(28, true, true);
                break;
            case "item11":
                ctrlTalk(194, true, true);
                break;
            case "item13":
                ctrlTalk(129, true, true);
                break;
        }

        if (bSearchModeTalking)
        {
            goTmp2 = GC_GameManager.goSearchMenu.transform.Find("Reset").gameObject;
            MyMethod.setBm(ref goTmp2, "closeFooterMenu",
            MyDT.EnumBtnTarget.SceneManager,
            new string[] { "Search", "SoundOn" }, false
            );
        }
        else if (bFileModeTalking)
        {
            goTmp2 = GC_GameManager.goFileMenu.transform.Find("Reset").gameObject;
            MyMethod.setBm(ref goTmp2, "closeFooterMenu",
    MyDT.EnumBtnTarget.SceneManager,
    new string[] { "File", "SoundOn" }, false
    );
        }


    }
    /// <summary>
    /// Receives the topic index and character number bound in makeQuestion. The menu is destroyed
    /// and the footer restored before the talk starts. Topic k passes k to setStatusChage, and
    /// setChkOn reads the same topic at position k-1.
    /// </summary>
    protected override void setTalkMenuSelect(string[] strArrArgs)
    {
        AudioManager.instance._Play("button");

        Destroy(goTalkMenu);
        goTalkMenu = null;
        GC_GameManager.goFooter.SetActive(true);

        switch (strArrArgs[0].ToString())
        {
            case "1":
                if (strArrArgs[1].ToString() == "40")
                {//イマゴ

                    ctrlTalk(388, true, true);
                    strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 1);
                }
                else if (strArrArgs[1].ToString() == "03")
                {//タガタ
                    
                    ctrlTalk(425, true, true);
                    strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 1);
                }
                else if (strArrArgs[1].ToString() == "06")
                {//クロとシロ

                    ctrlTalk(509, true, true);
                    strKuroSiroTalkStatus = setStatusChage(strKuroSiroTalkStatus, 1);
                }
                break;
            case "2":
                if (strArrArgs[1].ToString() == "40")
                {//イマゴ

                    ctrlTalk(409, true, true);
                    strImigoTalkStatus = setStatusChage(strImigoTalkStatus, 2);
                }
                else if (strArrArgs[1].ToString() == "03")
                {//タガタ

                    ctrlTalk(443, true, true);
                    strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 2);
                }
                else if (strArrArgs[1].ToString() == "06")
                {//クロとシロ

                    ctrlTalk(530, true, true);
                    strKuroSiroTalkStatus = setStatusChage(strKuroSiroTalkStatus, 2);
                }
                break;
            case "3":
                // Topics 3 and 4 exist only for the characters whose menus offer them: 03 has four
                // topics, and 06 gains a third after bItem9Use.
                if (strArrArgs[1].ToString() == "03")
                {//タガタ

                    ctrlTalk(467, true, true);
                    strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 3);
                }
                else if (strArrArgs[1].ToString() == "06")
                {//クロとシロ

                    ctrlTalk(633, true, true);
                    strKuroSiroTalkStatus = setStatusChage(strKuroSiroTalkStatus, 3);
                }
                break;
            case "4":
                if (strArrArgs[1].ToString() == "03")
                {//タガタ

                    ctrlTalk(491, true, true);
                    strTagataTalkStatus = setStatusChage(strTagataTalkStatus, 4);
                }
                break;
        }
    }
    /// <summary>
    /// Checks the puzzle only when the answer reaches exactly eight characters. For example, taps
    /// left, left, left, right, left, right, right, left build "00010110", which starts the unlock.
    /// A wrong eighth tap leaves an 8-character string, and the next tap makes it 9, so no later
    /// tap can match until resetBgZmOpt clears it on leaving the zoom.
    /// </summary>
    void chkKomainuEyeGimik(string strEyeStatus)
    {

        AudioManager.instance._Play("safebutton");

        if (strEyeStatus == "migi")
        {
            strEyeGimikAns = strEyeGimikAns + "1";
        }
        else if (strEyeStatus == "hidari")
        {
            strEyeGimikAns = strEyeGimikAns + "0";
        }
        if (strEyeGimikAns.Length != 8)
        {
            return;
        }



        if (strEyeGimikAns == "00010110")
        {
            StartCoroutine("scEyeGimikKiajyo");

            goBg.transform.Find("Makimono").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Sets bEyeGimik at once, blocks input for 1 s, then replaces the kuti object with the
    /// makimono in the zoom. Talk 660 follows, and setNextTalkOpt hides the makimono again at talk
    /// 662.
    /// </summary>
    IEnumerator scEyeGimikKiajyo()
    {
        AudioManager.instance._Play("keyopen");
        GC_GameManager.goAllNotActive.SetActive(true);
        bEyeGimik = true;

        yield return new WaitForSeconds(1f);
        goZmBg.transform.Find("kuti").gameObject.SetActive(false);
        goZmBg.transform.Find("makimono").gameObject.SetActive(true);

        ctrlTalk(660, true, true);
        GC_GameManager.goAllNotActive.SetActive(false);
    }
    /// <summary>
    /// Clears any partial eye sequence and returns the water loop to volume 0.2 whenever a zoom is
    /// reset.
    /// </summary>
    protected override void resetBgZmOpt()
    {
        if (strEyeGimikAns != "")
        {
            strEyeGimikAns = "";
        }
        setWaterVolume(0.2f);
    }
    /// <summary>
    /// Highlights the chosen answer, blocks input for 1 s, then removes the question menu and the
    /// talk window. The branch depends on the text still shown in uilFullLabel, so it must match
    /// one of these prompts exactly. Answer 3 leads to ending 1, answer 4 to a different talk per
    /// prompt, and any other answer does nothing more.
    /// </summary>
    IEnumerator setQuestionAns(string[] strArrArgs)
    {
        AudioManager.instance._Play("button");

        goQuestionMenu.transform.Find("Ans" + strArrArgs[0].ToString()).gameObject.GetComponent<TweenColor>().enabled = true;
        GC_GameManager.goAllNotActive.SetActive(true);

        yield return new WaitForSeconds(1f);

        GC_GameManager.goAllNotActive.SetActive(false);
        Destroy(goQuestionMenu);
        goQuestionMenu = null;
        GC_GameManager.C_TalkObj.goParrent.SetActive(false);

        switch (GC_GameManager.uilFullLabel.text)
        {
            case "I……":
                if (strArrArgs[0].ToString() == "3")
                {
                    StartCoroutine(scGoToEnding(1, true));
                }
                else if (strArrArgs[0].ToString() == "4")
                {
                    ctrlTalk(571, true, true);
                }
                break;
            case "I………":
                if (strArrArgs[0].ToString() == "3")
                {
                    StartCoroutine(scGoToEnding(1, true));
                }
                else if (strArrArgs[0].ToString() == "4")
                {
                    ctrlTalk(598, true, true);
                }

                break;
        }


    }
    protected override void setNextTalkOpt(string[] strArrTalkNo)
    {
        switch (strArrTalkNo[0].ToString())
        {
            case "662":
                goZmBg.transform.Find("makimono").gameObject.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Builds the topic buttons for a character. It assigns goTmp to goTmp4 for setChkOn and binds
    /// each button to setTalkMenuSelect with {topic index, character number}. chkComment runs first
    /// to refresh the indicator.
    /// </summary>
    void makeQuestion(string strCharaName)
    {

        switch (strCharaName)
        {
            case "40":
                chkComment("40");

                goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
                goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;

                goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
                goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);


                goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About Mr. Tagata";
                goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the scroll";

                MyMethod.setBm(ref goTmp, "setTalkMenuSelect",
                        MyDT.EnumBtnTarget.SceneManager,
                       new string[] { "1" , strCharaName}, false
                );
                MyMethod.setBm(ref goTmp2, "setTalkMenuSelect",
    MyDT.EnumBtnTarget.SceneManager,
           new string[] { "2" , strCharaName}, false
    );

                break;
            case "03":
                chkComment("03");

                goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
                goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;
                goTmp3 = goTalkMenu.transform.Find("Talk3").gameObject;
                goTmp4 = goTalkMenu.transform.Find("Talk4").gameObject;

                goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
                goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);
                goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
                goTalkMenu.transform.Find("Talk4").gameObject.SetActive(true);


                goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the scroll";
                goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About Imigo";
                goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About Tagata";
                goTmp4.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the name";

                MyMethod.setBm(ref goTmp, "setTalkMenuSelect",
                        MyDT.EnumBtnTarget.SceneManager,
                       new string[] { "1", strCharaName }, false
                );
                MyMethod.setBm(ref goTmp2, "setTalkMenuSelect",
    MyDT.EnumBtnTarget.SceneManager,
           new string[] { "2", strCharaName }, false
    );
                MyMethod.setBm(ref goTmp3, "setTalkMenuSelect",
    MyDT.EnumBtnTarget.SceneManager,
           new string[] { "3" , strCharaName}, false
    );
                MyMethod.setBm(ref goTmp4, "setTalkMenuSelect",
    MyDT.EnumBtnTarget.SceneManager,
           new string[] { "4" , strCharaName}, false
    );
                break;
            case "06":
                chkComment("06");

                goTmp = goTalkMenu.transform.Find("Talk1").gameObject;
                goTmp2 = goTalkMenu.transform.Find("Talk2").gameObject;
                goTalkMenu.transform.Find("Talk1").gameObject.SetActive(true);
                goTalkMenu.transform.Find("Talk2").gameObject.SetActive(true);

                goTmp.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About Kuro and Shiro";
                goTmp2.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About the mother";

                MyMethod.setBm(ref goTmp, "setTalkMenuSelect",
                        MyDT.EnumBtnTarget.SceneManager,
                       new string[] { "1", strCharaName }, false
                );
                MyMethod.setBm(ref goTmp2, "setTalkMenuSelect",
    MyDT.EnumBtnTarget.SceneManager,
           new string[] { "2", strCharaName }, false
    );
                // The third topic for character 06 appears only after the ohagi is given. Its tick
                // is set here because setChkOn checks only the first two positions for 06.
                if (bItem9Use)
                {
                    goTmp3 = goTalkMenu.transform.Find("Talk3").gameObject;
                    goTalkMenu.transform.Find("Talk3").gameObject.SetActive(true);
                    goTmp3.transform.Find("uilTalk").gameObject.GetComponent<UILabel>().text = "About ohagi";
                    MyMethod.setBm(ref goTmp3, "setTalkMenuSelect",
        MyDT.EnumBtnTarget.SceneManager,
               new string[] { "3" , strCharaName}, false
        );
                    if (strKuroSiroTalkStatus.Substring(2, 1) == "1")
                    {
                        goTmp3.transform.Find("chk").gameObject.SetActive(true);
                    }
                }

                break;
        }



    }
    /// <summary>
    /// Ticks each topic button whose status position is "1", with position k-1 matching button Talk
    /// k. The goTmp fields must already point at this character's buttons.
    /// </summary>
    void setChkOn(string strCharaName)
    {

        switch (strCharaName)
        {
            case "40":
                if (strImigoTalkStatus.Substring(0, 1) == "1")
                {
                    goTmp.transform.Find("chk").gameObject.SetActive(true);
                }
                if (strImigoTalkStatus.Substring(1, 1) == "1")
                {
                    goTmp2.transform.Find("chk").gameObject.SetActive(true);
                }


                break;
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
            case "06":
                if (strKuroSiroTalkStatus.Substring(0, 1) == "1")
                {
                    goTmp.transform.Find("chk").gameObject.SetActive(true);
                }
                if (strKuroSiroTalkStatus.Substring(1, 1) == "1")
                {
                    goTmp2.transform.Find("chk").gameObject.SetActive(true);
                }

                break;
        }



    }
    /// <summary>
    /// The analytics event is sent before the ownership check, so it fires on every call, keyed by
    /// card name with strTargetCardItem[1] as the value. The card is created and GalleryNew is set
    /// even when strTargetCardItem[1] is not "1". Only "1" marks it taken and writes gallery
    /// position 2.
    /// </summary>
    protected override void ctrlGetCard(string[] strTargetCardItem)
    {
        string _eventName = "Gallery_GetCard";
        var _eventAttribute = new Dictionary<string, object>();
        _eventAttribute.Add(strTargetCardItem[0], strTargetCardItem[1]);
        UnityEngine.Analytics.Analytics.CustomEvent(_eventName, _eventAttribute);
        AudioManager.instance._Play("start");
        switch (strTargetCardItem[0])
        {
            case "card_tagata":
                if (bCardItem3)
                {
                    return;
                }
                setMiddleObj("Card/card_tagata", ref goCardItem);

                PlayerPrefs.SetString("GalleryNew", "1");
                if (strTargetCardItem[1] == "1")
                {
                    bCardItem3 = true;
                    upDateStringPrefs("GalleryCard1Flg", 2, 9);
                    ctrlTalk(745, true, true);
                }

                if (GC_GameManager.goOverRay.activeSelf) GC_GameManager.goOverRay.SetActive(false);

                // The scene card is hidden in both cases, and the object created here stays in
                // goCardItem until chkEvent destroys it.
                goBg.transform.Find("CardTagata1").gameObject.SetActive(false);

                break;

        }




    }
    /// <summary>
    /// Removes the card object created by ctrlGetCard, if any, and clears the reference so a later
    /// check sees null.
    /// </summary>
    protected override void chkEvent()
    {
        if (goCardItem != null)
        {
            Destroy(goCardItem);
            goCardItem = null;
        }
    }
}
