/*
 * Runs an ending stage built on StgBase: StartStg builds background 7 and its variant, registers
 * audio, plays youki, loads the talk data and opens talk 1 four seconds later. When talk 20 ends,
 * a black-screen caption starts a chain of steps, scStartStg, scStartStg2 and scStartStg3, each
 * named as the continuation of the caption before it. scStartStg3 clears the stage and checks
 * index 5 of the ArchiveItem preference. A "0" there leads through ctrlGetArchive to talk 31,
 * whose end raises the ending title; any other value raises the title directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ED1 : StgBase
{
    bool bFirstTalk;
    bool bStg10KagamiGet;
    bool bStg10IwaBroken;
    bool bSayounaraTalk;

    /// <summary>
    /// White overlay made by scWhiteFadeInOut, scWhiteLowFadeInOut or talk 10; scStartStg3 destroys
    /// it.
    /// </summary>
    GameObject goWhiteFade;

    GameObject goWhiteFade2;

    GameObject goEndingTitle;


    protected override void AwakeStg()
    {
    }


    // Use this for initialization
    protected override void StartStg()
    {
        iNowBg = 7;
        setObjBaseBg7();

        setObjOpteBg7();


        //BGM

        AudioManager.instance._SetData("youki", enumSoundType.BGM, false, 1.0f, true);
        AudioManager.instance._SetData("higan", enumSoundType.BGM, false, 1.0f, true);

        //SE

        AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1.0f);
        AudioManager.instance._SetData("suzu", enumSoundType.SE, false, 1.0f);
        AudioManager.instance._SetData("start", enumSoundType.SE, false, 1.0f);


        AudioManager.instance._Play("youki");
        strBeforBGMName = "youki";


        // The talk data must be in place before scFirstAction opens talk 1 four seconds later.
        setEDCsvData();


        setButtonColorGray();


        StartCoroutine("scFirstAction");
    }

    /// <summary>
    /// Adjusts the built background: it starts the water sound at volume 0.2, swaps two child
    /// objects and sets two sprites, so goBg must already exist.
    /// </summary>
    protected override void setObjOpteBg7()
    {
        AudioManager.instance._Play("water");
        AudioManager.instance.chageVolume("water", 0.2f);
        goBg.transform.Find("Hisyaku1").gameObject.SetActive(false);
        goBg.transform.Find("Water").gameObject.SetActive(true);
        goBg.transform.Find("TyouzuyaKomainuMigi").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_a2";
        goBg.transform.Find("TyouzuyaKomainuHidari").gameObject.GetComponent<UISprite>().spriteName = "bg_tyouzuya_un4";

    }

    IEnumerator scFirstAction()
    {
        yield return new WaitForSeconds(4);

        ctrlTalk(1, true);

    }

    public IEnumerator scStartStg()
    {
        AudioManager.instance._Play("button");

        GC_GameManager.goTap.SetActive(false);

        setBottomObj("Common/FadeInOut1");

        yield return new WaitForSeconds(1f);

        Destroy(goOpeningText);
        goOpeningText = null;

        yield return new WaitForSeconds(1f);

        // The last argument names the coroutine to continue with, chaining into scStartStg2.
        StartCoroutine(scBlackScreenText("Does it cause me a stomachache if I eat?", "", "", 1f, "scStartStg2"));

    }

    public IEnumerator scStartStg2()
    {
        AudioManager.instance._Play("button");

        GC_GameManager.goTap.SetActive(false);

        setBottomObj("Common/FadeInOut1");
        yield return new WaitForSeconds(1f);

        Destroy(goOpeningText);
        goOpeningText = null;

        yield return new WaitForSeconds(1f);

        StartCoroutine(scBlackScreenText("It'll be worse than that.", "", "", 2f, "scStartStg3"));

    }



    public IEnumerator scStartStg3()
    {
        GC_GameManager.goFade.SetActive(false);

        AudioManager.instance._Play("button");

        GC_GameManager.goTap.SetActive(false);

        // Read before any teardown. The value needs at least six characters, or Substring(5, 1)
        // below throws.
        string strArchiveSaveDataTmp = PlayerPrefs.GetString("ArchiveItem");



        setBottomObj("Common/FadeInOut2");
        yield return new WaitForSeconds(2f);

        Destroy(goWhiteFade);
        goWhiteFade = null;
        Destroy(goStillEvent);
        goStillEvent = null;
        Destroy(goBg);
        goBg = null;

        setButtonColorGray();

        Destroy(goOpeningText);
        goOpeningText = null;

        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        resetBlackScreenText();

        // An index-5 value of "1" raises the black screen at depth 1100 before the ending title
        // starts.
        if (strArchiveSaveDataTmp.Substring(5, 1) == "1")
        {
            GC_GameManager.goBlackScreen.GetComponent<UISprite>().depth = +1100;
            GC_GameManager.goBlackScreen.SetActive(true);
        }


        yield return new WaitForSeconds(2f);

        // Only "0" leads to the archive pickup. Any other character, "1" included, goes straight
        // to the ending title.
        if (strArchiveSaveDataTmp.Substring(5, 1) == "0")
        {
            ctrlGetArchive(new string[] { "archive_05" });
        }
        else
        {
            StartCoroutine("scEndingTitleShow");

        }

    }


    /// <summary>
    /// Runs when a talk ends. Every talk starts scAutoFadeMoveTalk with the same arguments, then
    /// the first element picks any extra step.
    /// </summary>
    protected override void setEndTalkOption(string[] strArrArg)
    {


        StartCoroutine("scAutoFadeMoveTalk", strArrArg);

        switch (strArrArg[0].ToString())
        {

            case "20":
                {
                    StartCoroutine(scBlackScreenText("Don't eat whatever you get here.", "You'll pay for it.", "", 3f, "scStartStg"));
                }
                break;


            case "31":
                {
                    // Talk 31 is the one ctrlGetArchive opens, so the archive path also ends here.
                    StartCoroutine("scEndingTitleShow");
                }
                break;

            default:

                break;
        }
    }


    /// <summary>
    /// Clears bEndingFlg and removes any archive item, then reveals the EndingTitle parts in two
    /// stages: the circle after 3 s and the remaining parts 0.9 s later, 3.9 s in total.
    /// </summary>
    IEnumerator scEndingTitleShow()
    {

        AppManager.instance.bEndingFlg = false;

        Destroy(goArchiveItem);
        goArchiveItem = null;

        setBottomObj("Common/EndingTitle", ref goEndingTitle);
        yield return new WaitForSeconds(3f);
        goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
        goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
        goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);
    }

    /// <summary>
    /// Timeline: the white overlay fades from alpha 0 to 1 over 2 s and is reversed over the next 8
    /// s. It is then destroyed and talk iTalkNo opens, about 10 s after the call.
    /// </summary>
    IEnumerator scWhiteFadeInOut(int iTalkNo)
    {
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
        goWhiteFade.GetComponent<UISprite>().depth = +5000;

        twaTmp = goWhiteFade.GetComponent<TweenAlpha>();

        twaTmp.duration = 2;
        twaTmp.from = 0;
        twaTmp.to = 1;

        yield return new WaitForSeconds(2f);

        twaTmp.PlayReverse();
        twaTmp.duration = 8;

        yield return new WaitForSeconds(8f);

        Destroy(goWhiteFade);
        goWhiteFade = null;
        ctrlTalk(iTalkNo);
    }

    IEnumerator scWhiteLowFadeInOut(int iTalkNo)
    {
        // Unlike scWhiteFadeInOut, this leaves the overlay in goWhiteFade after talk iTalkNo
        // opens.
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);

        yield return new WaitForSeconds(3f);

        ctrlTalk(iTalkNo);
    }


    /// <summary>
    /// Always false for this stage.
    /// </summary>
    bool chkSuzuGimik(string strEyeStatus)
    {

        return false;
    }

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


    protected override void setNextTalkOpt(string[] strArrTalkNo)
    {
        switch (strArrTalkNo[0].ToString())
        {

            case "10":
                // Talk 10 lays a white overlay whose fade runs for 20 s.
                setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
                goWhiteFade.GetComponent<TweenAlpha>().duration = 20;

                break;

            default:
                break;
        }
    }


    protected override void ctrlGetArchive(string[] strTargetArchiveItem)
    {


        switch (strTargetArchiveItem[0])
        {

            case "archive_05":

                // Talk 31 starts first; when it ends, setEndTalkOption shows the ending title.
                ctrlTalk(31);

                if (GC_GameManager.goOverRay.activeSelf)
                {
                    GC_GameManager.goOverRay.SetActive(false);
                }

                setMiddleObj("Archive/archive_05", ref goArchiveItem);

                // Sets ArchiveNew to "1" and writes the ArchiveItem preference at index 5, the
                // position scStartStg3 tests. bArchiveItem5 records the pickup in memory.
                PlayerPrefs.SetString("ArchiveNew", "1");

                upDateStringPrefs("ArchiveItem", 5, 14);
                bArchiveItem5 = true;

                break;

            default:
                break;
        }
    }

    void setEndingTitleAfter()
    {
        nextScene(new string[] { "Title" });
    }
}
