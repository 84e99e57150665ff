/*
 * Runs a timed scene on the StgBase talk system with background 22. StartStg registers the audio
 * and loads CSV data, and scFirstAction opens talk 1 after 4 s. Talks 29 and 68 lead through
 * scStartBlackTalk to talks 30 and 76. Talk 95 starts four black-screen texts in a row, each
 * naming the next step from scStartStg to scStartStg4. scStartStg4 checks index 10 of the stored
 * ArchiveItem string: "0" goes through ctrlGetArchive to talk 105, whose end starts
 * scEndingTitleShow, and any other character starts the title at once.
 */
using System.Collections;
using UnityEngine;


public class ED3 : StgBase
{
    bool bFirstTalk = false;
    bool bStg10KagamiGet = false;
    bool bStg10IwaBroken = false;
    bool bSayounaraTalk = false;
    /// <summary>
    /// Overlay shared by scWhiteFadeInOut and scWhiteLowFadeInOut; each replaces it through
    /// setBottomObj's ref parameter.
    /// </summary>
    GameObject goWhiteFade;
    GameObject goWhiteFade2;
    /// <summary>
    /// scEndingTitleShow creates this object and then looks up its children by name.
    /// </summary>
    GameObject goEndingTitle;
    protected override void AwakeStg()
    {

    }
    protected override void StartStg()
    {
        // Background 22; its base and option setup is called directly on the next two lines.
        iNowBg = 22;
        setObjBaseBg22();
        setObjOpteBg22();
        AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false ,1f,true);
        AudioManager.instance._SetData("higan", enumSoundType.BGM, false ,1f,true);
        AudioManager.instance._SetData("walk", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("dash", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("dosa", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("tyun", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("onaka", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("pikon", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("start", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("bashi", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._Play("kaisoubgm");
        // Records the BGM just started in the base-class field.
        strBeforBGMName = "kaisoubgm";

        setEDCsvData();
        setButtonColorGray();

        StartCoroutine("scFirstAction");
    }

    IEnumerator scFirstAction()
    {
        yield return new WaitForSeconds(4);

        ctrlTalk(1);
    }

    /// <summary>
    /// First of three steps with the same shape: FadeInOut1 starts, the text is removed at 1 s, and
    /// after another 1 s the next line appears with the next coroutine named.
    /// </summary>
    public IEnumerator scStartStg()
    {
        AudioManager.instance._Play("button");

        GC_GameManager.goTap.SetActive(false);

        setBottomObj("Common/FadeInOut1");

        yield return new WaitForSeconds(1);

        Destroy(goOpeningText);
        goOpeningText = null;

        yield return new WaitForSeconds(1);

        // Names scStartStg2. The chain continues through scStartStg3 to scStartStg4, and each step
        // spends 2 s before its text appears.
        StartCoroutine(scBlackScreenText
            ("Okay,Imigo. I'll never hesitate again.",
            "",
            "",
            2,
            "scStartStg2")
        );
    }

    public IEnumerator scStartStg2()
    {
        AudioManager.instance._Play("button");

        GC_GameManager.goTap.SetActive(false);

        setBottomObj("Common/FadeInOut1");

        yield return new WaitForSeconds(1);

        Destroy(goOpeningText);
        goOpeningText = null;

        yield return new WaitForSeconds(1);

        StartCoroutine(scBlackScreenText
            ("Remembering Imigo and Mr. Tagata,",
            "",
            "",
            2,
            "scStartStg3")
        );
    }

    /// <summary>
    /// Same shape as the two steps above, with a different line, and it names scStartStg4.
    /// </summary>
    public IEnumerator scStartStg3()
    {
        AudioManager.instance._Play("button");

        GC_GameManager.goTap.SetActive(false);

        setBottomObj("Common/FadeInOut1");

        yield return new WaitForSeconds(1);

        Destroy(goOpeningText);
        goOpeningText = null;

        yield return new WaitForSeconds(1);

        StartCoroutine(scBlackScreenText
            ("Imigo cheered me up and Mr. Tagata was gentle. I smiled.",
            "",
            "",
            2,
            "scStartStg4")
        );
    }

    public IEnumerator scStartStg4()
    {
        // Hides goFade before the final FadeInOut2 is placed.
        GC_GameManager.goFade.SetActive(false);
        AudioManager.instance._Play("button");
        GC_GameManager.goTap.SetActive(false);
        // Read once before any wait. Substring(10, 1) needs at least 11 characters; a missing key
        // returns an empty string, and the call then throws.
        string strArchiveSaveDataTmp = PlayerPrefs.GetString("ArchiveItem");

        setBottomObj("Common/FadeInOut2");

        yield return new WaitForSeconds(2);

        Destroy(goStillEvent);
        goStillEvent = null;
        
        // The background is gone from this point on.
        Destroy(goBg);
        goBg = null;
        

        setButtonColorGray();
        Destroy(goOpeningText);
        goOpeningText = null;
        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        resetBlackScreenText();

        // Index 10 is this scene's flag position. A value of 1 raises the black screen to depth
        // 1100, above the tap sprite's 100.
        if(strArchiveSaveDataTmp.Substring(10, 1)=="1")
        {
            GC_GameManager.goBlackScreen.GetComponent<UISprite>().depth = 1100;
            GC_GameManager.goBlackScreen.SetActive(true);
        }

        yield return new WaitForSeconds(2);


        

        // Example: if index 10 is 0, talk 105 opens and archive_05 is shown. If it is 1 or any
        // other character, the title starts directly with no archive step.
        if(strArchiveSaveDataTmp.Substring(10, 1)=="0")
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
            case "29":
                // The lock and the gray buttons take effect at once, before the 6 s transition to
                // talk 30 begins.
                bEndFooterMenuLock = true;
                setButtonColorGray();
                StartCoroutine("scStartBlackTalk", 30);
                break;
            case "68":
                // Same path as case 29, but it opens talk 76.
                bEndFooterMenuLock = true;
                setButtonColorGray();
                StartCoroutine("scStartBlackTalk", 76);
                break;
            case "95":
                // Starts the four-text chain that ends in scStartStg4.
                StartCoroutine(scBlackScreenText
                    ("Don't hesitate anymore.",
                    "",
                    "",
                    2,
                    "scStartStg")
                );

                break;
            case "105":
                // Talk 105 is reached on the archive path, because ctrlGetArchive opens that talk.
                StartCoroutine
                    ("scEndingTitleShow");

                break;
        }
    }

    /// <summary>
    /// Timing: FadeInOut3 runs for 3 s, BlackBg is placed into goStillEvent, and talk iTalk opens 3
    /// s later. Unlike ED12's version, the sprite keeps the depth it was created with.
    /// </summary>
    IEnumerator scStartBlackTalk(int iTalk)
    {
        setBottomObj("Common/FadeInOut3");

        yield return new WaitForSeconds(3);

        setBottomObj("Common/BlackBg", ref goStillEvent);

        yield return new WaitForSeconds(3);

        ctrlTalk(iTalk);
    }

    /// <summary>
    /// Reveals the title at 3 s (Circle and the ending03 sprite name) and at 3.9 s (the other
    /// children). No credits follow.
    /// </summary>
    IEnumerator scEndingTitleShow(){
        AppManager.instance.bEndingFlg = false;
        Destroy(goArchiveItem);
        goArchiveItem = null;
        
        setBottomObj("Common/EndingTitle", ref goEndingTitle);
        
        yield return new WaitForSeconds(3);

        goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending03";
        
        yield return new WaitForSeconds(0.9f);
        
        goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
        goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
        goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);
    }

    IEnumerator scWhiteFadeInOut(int iTalkNo)
    {
        // Timing: alpha goes from 0 to 1 over 2 s and back over 8 s. The overlay is then
        // destroyed, and talk iTalkNo opens 10 s after the start.
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);
        // Depth 5000 places the overlay above the black screen's 1100.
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
        // Leaves the overlay in goWhiteFade and opens talk iTalkNo after 3 s.
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goWhiteFade);

        yield return new WaitForSeconds(3);

        ctrlTalk(iTalkNo);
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
        // Same order as in ED12 and ED2.
        resetStandChara();

        setStandChara(strCharaNum);

        chkComment(strCharaNum);
    }

    protected override void ctrlGetArchive(string[] strTargetArchiveItem)
    {
        // Only archive_05 is handled; any other name does nothing.
        switch (strTargetArchiveItem[0])
        {
            case "archive_05":
                // Talk 105 opens first, and its end starts scEndingTitleShow.
                ctrlTalk(105);
                if (GC_GameManager.goOverRay.activeSelf)
                {
                    GC_GameManager.goOverRay.SetActive(false);
                }
                setMiddleObj("Archive/archive_05", ref goArchiveItem);
                PlayerPrefs.SetString("ArchiveNew", "1");
                // Passes index 10, the position that scStartStg4 checks. The key and the 14 match
                // ED2's call.
                upDateStringPrefs("ArchiveItem", 10, 14);
                bArchiveItem5 = true;
                break;

        }
    }

    
    private void setEndingTitleAfter()

    {

        // Passes Title as the scene argument in a one-element array.
        nextScene(new string[] { "Title" });   
    }


}
