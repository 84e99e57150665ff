/*
 * Runs an ending stage built on StgBase: StartStg shows background 11 with haikei2 in place of
 * haikei1, starts the gogogo music, lays red rain and loads the talk data. scFirstAction then adds
 * particles and opens talk 1 four seconds later. As talks end, setEndTalkOption clears the rain
 * and particles after talk 6. After talk 18 it locks the footer menu and runs scShowStill, which
 * ends in the ending title with sprite ending10. scStartStg rebuilds the background as set 32
 * behind the black screen and opens talk 16.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ED10 : StgBase
{
    bool bFirstTalk;

    GameObject goEndingTitle;
    GameObject goGrayScreen;
    GameObject goGarekiParticle;

    GameObject goRedRain;



    protected override void AwakeStg()
    {
    }


    // Use this for initialization
    protected override void StartStg()
    {
        iNowBg = 11;
        setObjBaseBg11();

        setObjOpteBg11();



        //BGM

        AudioManager.instance._SetData("gogogo", enumSoundType.BGM, false, 1.0f,true);
        AudioManager.instance._SetData("kowai", enumSoundType.BGM , false, 1.0f);

        //SE

        AudioManager.instance._SetData("dash", enumSoundType.SE, false, 1.0f);
        AudioManager.instance._SetData("start", enumSoundType.SE, false, 1.0f);

        AudioManager.instance._Play("gogogo");
        strBeforBGMName = "gogogo";



        setEDCsvData();

        setButtonColorGray();

        StartCoroutine("scFirstAction");

        // The rain starts with the stage and is destroyed when talk 6 ends, together with the
        // particles from scFirstAction.
        setBottomObj("Common/RedRain", ref goRedRain);
    }


    /// <summary>
    /// Shows haikei2 instead of haikei1; talk 4 later enables haikei2's TweenColor.
    /// </summary>
    protected override void setObjOpteBg11()
    {

        goBg.transform.Find("haikei1").gameObject.SetActive(false);
        goBg.transform.Find("haikei2").gameObject.SetActive(true);
    }

    IEnumerator scFirstAction()
    {

        yield return new WaitForSeconds(4f);

        setBottomObj("Common/GarekiParticle", ref goGarekiParticle);

        ctrlTalk(1);

    }

    /// <summary>
    /// After a two-second fade, the black screen goes up before the old background is destroyed and
    /// set 32 is built; talk 16 opens 2 s later.
    /// </summary>
    public IEnumerator scStartStg()
    {
        AudioManager.instance._Play("button");

        setBottomObj("Common/FadeInOut2");

        GC_GameManager.goTap.SetActive(false);

        yield return new WaitForSeconds(2f);

        Destroy(goStillEvent);
        goStillEvent = null;

        GC_GameManager.goBlackScreen.SetActive(true);


        Destroy(goBg);
        goBg = null;

        setObjBaseBg32();
        setObjOpteBg32();

        setButtonColorGray();

        Destroy(goOpeningText);
        goOpeningText = null;

        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        resetBlackScreenText();


        yield return new WaitForSeconds(2f);

        ctrlTalk(16);

    }

    protected override void setEndTalkOption(string[] strArrArg)
    {

        StartCoroutine("scAutoFadeMoveTalk", strArrArg);

        // Any gray screen is removed at the end of every talk, whatever its number.
        if (goGrayScreen != null)
        {
            Destroy(goGrayScreen);
            goGrayScreen = null;
        }

        switch (strArrArg[0].ToString())
        {

            case "6":
                {
                    Destroy(goGarekiParticle);
                    goGarekiParticle = null;

                    Destroy(goRedRain);
                    goRedRain = null;
                }
                break;

            case "18":
                {
                   

                    // Locks the footer menu and grays its buttons before the still sequence, which
                    // ends in the ending title.
                    bEndFooterMenuLock = true;
                    setButtonColorGray();

                    StartCoroutine("scShowStill");
                }
                break;

            default:

                break;
        }

    }


    /// <summary>
    /// Timeline: a 3 s fade, then a black backdrop at depth 30 and 3 s more, then the start sound
    /// and still_31, then 6 s before the ending title, 12 s in all.
    /// </summary>
    IEnumerator scShowStill()
    {

        setBottomObj("Common/FadeInOut3");

        yield return new WaitForSeconds(3f);

        setBottomObj("Common/BlackBg", ref goStillEvent);
        goStillEvent.GetComponent<UISprite>().depth = 30;
        yield return new WaitForSeconds(3f);
        AudioManager.instance._Play("start");
        setStill("still_31");

        yield return new WaitForSeconds(6f);

        StartCoroutine("scEndingTitleShow");
    }


    IEnumerator scEndingTitleShow()
    {

        AppManager.instance.bEndingFlg = false;

        Destroy(goArchiveItem);
        goArchiveItem = null;

        setBottomObj("Common/EndingTitle", ref goEndingTitle);
        yield return new WaitForSeconds(3f);
        goEndingTitle.transform.Find("Circle").gameObject.SetActive(true);
        // The title sprite is set before Title is activated, so it first appears as ending10.
        goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending10";
        yield return new WaitForSeconds(0.9f);
        goEndingTitle.transform.Find("FlashOne").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Circle2").gameObject.SetActive(true);
        goEndingTitle.transform.Find("Title").gameObject.SetActive(true);
        goEndingTitle.transform.Find("higanbana").gameObject.SetActive(true);
        goEndingTitle.transform.Find("monsyou").gameObject.SetActive(true);
    }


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

            case "4":
                {
                    goBg.transform.Find("haikei2").gameObject.GetComponent<TweenColor>().enabled=true;
                }
                break;

            default:
                break;
        }
    }



    /// <param name="iTalk"></param>
    /// <returns></returns>
    IEnumerator scStartBlackTalk(int iTalk)
    {

        setBottomObj("Common/FadeInOut3");

        yield return new WaitForSeconds(3f);

        setBottomObj("Common/BlackBg", ref goStillEvent);
        goStillEvent.GetComponent<UISprite>().depth = 60;
        yield return new WaitForSeconds(3f);
        ctrlTalk(iTalk);

    }

    void setEndingTitleAfter()
    {
        nextScene(new string[] { "Title" });
    }


    /// <summary>
    /// Adds nothing for this stage.
    /// </summary>
    protected override void scAutoFadeMoveTalkOpt(int iEndTalkNum)
    {
    }
}
