/*
 * Runs a timed scene on the StgBase talk system. StartStg sets up background 10, registers and
 * starts the audio and loads CSV data, and scFirstAction opens talk 1 after 4 s. When talk 19
 * ends, black-screen text names scStartStg, which names scStartStg2. scStartStg2 reads the stored
 * ArchiveItem string and checks the character at index 7. "0" goes through ctrlGetArchive to talk
 * 29, whose end starts scEndingTitleShow; any other character starts scEndingTitleShow directly.
 */
using System.Collections;
using UnityEngine;


public class ED2 : StgBase
{
    bool bFirstTalk = false;
    bool bStg10KagamiGet = false;
    bool bStg10IwaBroken = false;
    bool bSayounaraTalk = false;
    /// <summary>
    /// Overlay that both white-fade coroutines fill through setBottomObj's ref parameter.
    /// </summary>
    GameObject goWhiteFade;
    GameObject goWhiteFade2;
    GameObject goEndingTitle;
    protected override void AwakeStg()
    { 

    }
    protected override void StartStg()
    {
        // Unlike ED12, the base and option setup for background 10 is called here directly.
        iNowBg = 10;
        setObjBaseBg10();
        setObjOpteBg10();
        AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false ,1f,true);
        AudioManager.instance._SetData("dashbgm", enumSoundType.BGM, false ,1f,true);
        AudioManager.instance._SetData("kowai", enumSoundType.BGM, false ,1f,true);
        AudioManager.instance._SetData("kaisou", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("heart", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("dosa", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("warai", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("start", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("pikon", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._Play("kaisoubgm");
        strBeforBGMName = "kaisoubgm";

        setEDCsvData();
        setButtonColorGray();

        // Started by name, so the target method must keep this exact name.
        StartCoroutine("scFirstAction");
    }

    IEnumerator scFirstAction()
    {
        yield return new WaitForSeconds(4);

        ctrlTalk(1);
    }

    public IEnumerator scStartStg()
    {
        AudioManager.instance._Play("button");

        GC_GameManager.goTap.SetActive(false);

        // Timing: FadeInOut2 runs for 2 s, the text object is removed, and after 2 s more the
        // one-line text appears with scStartStg2 named as the next step.
        setBottomObj("Common/FadeInOut2");

        yield return new WaitForSeconds(2);

        Destroy(goOpeningText);
        goOpeningText = null;

        yield return new WaitForSeconds(2);

        StartCoroutine(scBlackScreenText
            ("Yes.",
            "",
            "",
            2,
            "scStartStg2")
        );
    }

    public IEnumerator scStartStg2()
    {
        // Hides goFade before the next FadeInOut2 object is placed.
        GC_GameManager.goFade.SetActive(false);
        AudioManager.instance._Play("button");

        GC_GameManager.goTap.SetActive(false);
        // Read once before any wait, so both checks below see the same value. Substring(7, 1)
        // needs at least 8 characters; a missing key returns an empty string, and the call then
        // throws.
        string strArchiveSaveDataTmp = PlayerPrefs.GetString("ArchiveItem");

        setBottomObj("Common/FadeInOut2");

        yield return new WaitForSeconds(2);

        Destroy(goStillEvent);
        goStillEvent = null;
        
        // setNextTalkOpt's case 17 reads goBg, which is null from this point on.
        Destroy(goBg);
        goBg = null;
        

        setButtonColorGray();
        Destroy(goOpeningText);
        goOpeningText = null;
        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        resetBlackScreenText();

        // When index 7 is 1, the black screen is raised to depth 1100, above the tap sprite's 100,
        // before the title sequence starts.
        if(strArchiveSaveDataTmp.Substring(7, 1)=="1")
        {
            GC_GameManager.goBlackScreen.GetComponent<UISprite>().depth = 1100;
            GC_GameManager.goBlackScreen.SetActive(true);
        }

        yield return new WaitForSeconds(2);


        

        // Example: if index 7 is 0, the archive path runs. If it is 1 or any other character, the
        // else branch starts the title with no archive step.
        if(strArchiveSaveDataTmp.Substring(7, 1)=="0")
        {
            ctrlGetArchive(new string[] {"archive_05"});
            
        }
        else
        {
            StartCoroutine("scEndingTitleShow");
        }
        

    }


    protected override void setEndTalkOption(string[] strArrArg)
    {
        // Runs for every ended talk before the switch, alongside any case coroutine.
        StartCoroutine("scAutoFadeMoveTalk", strArrArg);

        switch (strArrArg[0])
        {
            // Starts the chain talk 19 → scStartStg → scStartStg2.
            case "19":
                StartCoroutine(scBlackScreenText
                    ("Names are really important. You mustn't forget yours.",
                    "",
                    "",
                    3,
                    "scStartStg")
                );

                break;
            // Talk 29 is reached on the archive path, because ctrlGetArchive opens that talk.
            case "29":
                StartCoroutine
                    ("scEndingTitleShow");

                break;
        }
    }

    /// <summary>
    /// Reveals the title children at 3 s and 3.9 s. Unlike ED12, this version starts no credits and
    /// does not touch goAllNotActive.
    /// </summary>
    IEnumerator scEndingTitleShow(){
        AppManager.instance.bEndingFlg = false;
        Destroy(goArchiveItem);
        goArchiveItem = null;
        
        setBottomObj("Common/EndingTitle", ref goEndingTitle);
        
        yield return new WaitForSeconds(3);

        goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending02";
        
        yield return new WaitForSeconds(0.9f);
        
        goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
        goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
        goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);
    }

    IEnumerator scWhiteFadeInOut(int iTalkNo)
    {
        // Timing: the overlay fades from alpha 0 to 1 over 2 s and then plays back over 8 s. It is
        // destroyed, and talk iTalkNo opens, 10 s after the start.
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
        // Depth 5000 puts the overlay above the other depths set in this file (100 and 1100).
        goWhiteFade.GetComponent<UISprite>().depth = 5000;
        twaTmp = goWhiteFade.GetComponent<TweenAlpha>();
        twaTmp.duration = 2;
        twaTmp.from = 0;
        twaTmp.to = 1;

        yield return new WaitForSeconds(2);

        twaTmp.PlayReverse();
        twaTmp.duration= 8;

        yield return new WaitForSeconds(8);

        Destroy(goWhiteFade);
        goWhiteFade = null;

        ctrlTalk(iTalkNo);
    }

    IEnumerator scWhiteLowFadeInOut(int iTalkNo)
    {
        // Leaves the overlay in goWhiteFade, unlike scWhiteFadeInOut, and opens talk iTalkNo after
        // 3 s.
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);

        yield return new WaitForSeconds(3);

        ctrlTalk(iTalkNo);
    }

    private void setEndingTitleAfter()
    {
        nextScene(new string[] { "Title" });   
    }

    bool chkSuzuGimik(string strEyeStatus)
    {
            // Returns false for any input.
            return false;
    }

    bool setItemToChara(string strCharaNum)
    {
        return false;
    }

    protected override void setCharaAllProcess(string strCharaNum)
    {
        // Same three-step order as ED12 and ED3.
        resetStandChara();

        setStandChara(strCharaNum);

        chkComment(strCharaNum);
    }

    protected override void setNextTalkOpt(string[] strArrTalkNo)
    {
        switch (strArrTalkNo[0])
        {
            case "17" :
            // Needs goBg, which scStartStg2 destroys.
            goBg.GetComponent<TweenColor>().enabled = true;
            break;
        }
    }

    protected override void ctrlGetArchive(string[] strTargetArchiveItem)
    {
        // Only archive_05 is handled; any other name does nothing.
        switch (strTargetArchiveItem[0])
        {
            case "archive_05":
                // Talk 29 opens first, and its end starts scEndingTitleShow through
                // setEndTalkOption.
                ctrlTalk(29);
                if (GC_GameManager.goOverRay.activeSelf)
                {
                    GC_GameManager.goOverRay.SetActive(false);
                }
                setMiddleObj("Archive/archive_05", ref goArchiveItem);
                PlayerPrefs.SetString("ArchiveNew", "1");
                // Passes index 7, the position that scStartStg2 checks, along with 14 as given.
                upDateStringPrefs("ArchiveItem", 7, 14);
                bArchiveItem5 = true;
                break;

        }
    }
}
