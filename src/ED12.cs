/*
 * Runs a timed scene on the StgBase talk system. StartStg registers the audio clips, starts the
 * higan BGM and loads CSV data, and scFirstAction opens talk 1 after 4 s. Each time a talk ends,
 * setEndTalkOption branches on its number and starts a chain of coroutines. After talk 9,
 * black-screen text names scStartStg, which names scStartStg2, which opens talk 12. Talk 14 leads
 * to a white background and talk 22, while talks 55 and 88 lead to scEndingTitleShow, which
 * reveals the title object in timed steps and then starts the credits.
 */
using System.Collections;
using UnityEngine;

public class ED12 : StgBase
{
    bool bFirstTalk = false;
    /// <summary>
    /// Title object that scEndingTitleShow fills through setBottomObj's ref parameter; its children
    /// are then looked up by name.
    /// </summary>
    GameObject goEndingTitle;
    /// <summary>
    /// When this field is set, every setEndTalkOption call destroys it and nulls it before the case
    /// switch.
    /// </summary>
    GameObject goGrayScreen;
    /// <summary>
    /// Holds the object that startCredit creates.
    /// </summary>
    GameObject goEndingCre;

    //***************ここから***************
    protected override void AwakeStg()
    {

    }

    protected override void StartStg()
    {
        // Background number 11; setObjOpteBg11 below is the override that matches this value.
        iNowBg = 11;
        AudioManager.instance._SetData("higan", enumSoundType.BGM, false ,1f,true);
        AudioManager.instance._SetData("yasashi", enumSoundType.BGM, false ,1f,true);
        // Every BGM entry passes true as its last argument except endingtrue, which startCredit
        // plays. Every SE entry passes false.
        AudioManager.instance._SetData("endingtrue", enumSoundType.BGM, false ,1f,false);
        AudioManager.instance._SetData("pan", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("start", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("shine", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("pikon", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("pikon2", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("dash", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("dosa", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("walk", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("walk2", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._SetData("bashi", enumSoundType.SE, false ,1f,false);
        AudioManager.instance._Play("higan");
        // Records the BGM just started in the base-class field.
        strBeforBGMName = "higan";

        setEDCsvData();
        setButtonColorGray();

        // The coroutine is started by name, so renaming scFirstAction breaks this call at run time
        // without a compile error.
        StartCoroutine("scFirstAction");
    }

    protected override void setObjOpteBg11()
    {
        // Transform.Find searches direct children by name. If either child is missing, the
        // .gameObject access throws a NullReferenceException.
        goBg.transform.Find("haikei1").gameObject.SetActive(false);
        goBg.transform.Find("haikei2").gameObject.SetActive(true);
    }

    IEnumerator scFirstAction()
    {
        yield return new WaitForSeconds(4);

        ctrlTalk(1);
    }

    /// <summary>
    /// This method is named as the last argument of scBlackScreenText when talk 9 ends.
    /// </summary>
    public IEnumerator scStartStg()
    {
        AudioManager.instance._Play("button");

        GC_GameManager.goTap.SetActive(false);

        setBottomObj("Common/FadeInOut1");

        yield return new WaitForSeconds(1);

        // One second into FadeInOut1, the earlier text object is removed and the field is nulled,
        // so it no longer refers to a destroyed object.
        Destroy(goOpeningText);
        goOpeningText = null;

        yield return new WaitForSeconds(1);

        // Names scStartStg2 as the next step, which completes the chain talk 9 → scStartStg →
        // scStartStg2 → talk 12.
        StartCoroutine(scBlackScreenText
            ("Yotsume's soul.",
            "Please turn back the clock.",
            "Please grant me the wish.",
            5,
            "scStartStg2")
        );
    }

    public IEnumerator scStartStg2()
    {
        AudioManager.instance._Play("button");

        setBottomObj("Common/FadeInOut2");
        GC_GameManager.goTap.SetActive(false);

        yield return new WaitForSeconds(2);

        // Empties goStillEvent so the field is free for the fade object assigned at the end of
        // this method.
        Destroy(goStillEvent);
        goStillEvent = null;
        GC_GameManager.goBlackScreen.SetActive(true);
        setButtonColorGray();
        Destroy(goOpeningText);
        goOpeningText = null;
        // In NGUI, a higher sprite depth draws over lower depths in the same panel, so depth 100
        // places the tap sprite above the lower-depth sprites.
        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        resetBlackScreenText();
        yield return new WaitForSeconds(2);

        // Talk 12 opens first, and then a white fade is stored in goStillEvent. A later
        // scWhiteBgTalk destroys whatever that field holds.
        ctrlTalk(12);
        setBottomObj("Common/FadeOutWhiteDepthLow", ref goStillEvent);
    }

    protected override void setEndTalkOption(string[] strArrArg)
    {
        // This runs for every ended talk before the switch, so it proceeds alongside whichever
        // case coroutine starts.
        StartCoroutine("scAutoFadeMoveTalk", strArrArg);

        if (goGrayScreen != null)
        {
            Destroy(goGrayScreen);
            goGrayScreen = null;
        }

        // Branches on the ended talk number as a string. Any number without a case starts nothing
        // beyond scAutoFadeMoveTalk.
        switch (strArrArg[0])
        {
        case "9":
            StartCoroutine(scBlackScreenText
        ("There's no sin in my body and mind.",
        "There's no sin in my body and mind.",
        "",
        3,
        "scStartStg"));

            break;
        case "14":
            // The lock and the gray buttons are set at once, before the coroutine's first wait, so
            // they hold for its whole 6 s transition.
            bEndFooterMenuLock = true;
            setButtonColorGray();
            StartCoroutine("scWhiteBgTalk", 22);
            break;
        case "55":
            // Goes straight to the title sequence, unlike case 88, which first spends 12 s showing
            // a still.
            StartCoroutine("scEndingTitleShow");
            break;
        case "88":
            bEndFooterMenuLock = true;
            setButtonColorGray();
            StartCoroutine("scShowStill");
            break;
        }
    }

    IEnumerator scWhiteBgTalk(int iTalk)
    {
        // Timing: FadeInOut3.1 runs for 3 s, then the old still is swapped for WhiteBg, and talk
        // iTalk opens 3 s later. Talk 14 passes 22.
        setBottomObj("Common/FadeInOut3.1");

        yield return new WaitForSeconds(3);

        Destroy(goStillEvent);
        goStillEvent = null;

        setBottomObj("Common/WhiteBg", ref goStillEvent);

        yield return new WaitForSeconds(3);

        ctrlTalk(iTalk);
    }

    IEnumerator scShowStill()
    {
        setBottomObj("Common/FadeInOut3");

        yield return new WaitForSeconds(3);

        setBottomObj("Common/BlackBg", ref goStillEvent);
        // setBottomObj has already assigned goStillEvent through ref, so the sprite can be read
        // here. Depth 30 sets the black background's draw order.
        goStillEvent.GetComponent<UISprite>().depth = 30;

        yield return new WaitForSeconds(3);

        AudioManager.instance._Play("start");
        setStill("still_33");

        // Total time before the title starts: 3 + 3 + 6 = 12 s.
        yield return new WaitForSeconds(6);

        StartCoroutine("scEndingTitleShow");
    }

    IEnumerator scEndingTitleShow(){
        
        // The flag is cleared before any wait, so it is already false for the whole 75.9 s
        // sequence.
        AppManager.instance.bEndingFlg = false;
        
        Destroy(goArchiveItem);
        goArchiveItem = null;
        
        setBottomObj("Common/EndingTitle", ref goEndingTitle);
        
        // This object stays active until the final 64 s wait ends.
        GC_GameManager.goAllNotActive.SetActive(true);
        
        yield return new WaitForSeconds(3);

        // Children are switched on in stages: Circle and the ending12 sprite name at 3 s, then the
        // other children 0.9 s later. The sprite name is set before Title itself is activated.
        goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending12";
        
        yield return new WaitForSeconds(0.9f);
        
        goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
        goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
        goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);
        yield return new WaitForSeconds(5);

        // The title fades back while yasashi is stopped over 3 s, and the 3 s wait below covers
        // that span.
        goEndingTitle.transform.Find("Title").gameObject.GetComponent<TweenAlpha>().PlayReverse();
        goEndingTitle.transform.Find("Title").gameObject.GetComponent<TweenAlpha>().duration=3;
        AudioManager.instance._StopEffect("yasashi", 3);
        
        yield return new WaitForSeconds(3);
        
        // goFadeInOut is removed just before the credits start, 11.9 s into the sequence (3 + 0.9
        // + 5 + 3).
        Destroy(goFadeInOut);
        goFadeInOut = null;

        startCredit();
        
        // The credits get 64 s, so goAllNotActive is switched off at 75.9 s.
        yield return new WaitForSeconds(64);

        GC_GameManager.goAllNotActive.SetActive(false);
    }

    private void startCredit()
    {
        // The music and the Ending object start together, and the object is kept in goEndingCre.
        AudioManager.instance._Play("endingtrue");
        setBottomObj("Common/Ending", ref goEndingCre);        
    }

    //***************ここまで***************
    bool chkSuzuGimik(string strEyeStatus)
    { 
            // Returns false for any input; the argument is not read.
            return false;
    }   

    bool setItemToChara(string strCharaNum)
    {
        // Returns false for any input.
        return false;
    }

    protected override void setCharaAllProcess(string strCharaNum)
    {
        // Uses the same reset, place and comment order as ED2 and ED3.
        resetStandChara();

        setStandChara(strCharaNum);

        chkComment(strCharaNum);
    }

    protected override void setNextTalkOpt(string[] strArrTalkNo)
    {
        // For 9 or 62, BlackBg replaces the reference held in goStillEvent. Any other number
        // changes nothing.
        switch (strArrTalkNo[0])
        {
            case "9":
                setBottomObj("Common/BlackBg", ref goStillEvent);
                break;
            case "62":
                setBottomObj("Common/BlackBg", ref goStillEvent);
                break;
        }
    }

    /// <summary>
    /// Same 3 s + 3 s shape as scShowStill, but it places BlackBg at depth 60 and ends by opening
    /// talk iTalk.
    /// </summary>
    IEnumerator scStartBlackTalk(int iTalk)
    {
        setBottomObj("Common/FadeInOut3");

        yield return new WaitForSeconds(3);

        setBottomObj("Common/BlackBg", ref goStillEvent);
        goStillEvent.GetComponent<UISprite>().depth = 60;

        yield return new WaitForSeconds(3);

        ctrlTalk(iTalk);
    }

    private void setEndingTitleAfter()
    {
        // Passes Title as the scene argument in a one-element array.
        nextScene(new string[] { "Title" });   
    }
    
}
