/*
 * Runs an ending stage built on StgBase: StartStg registers its music and effects, plays higan,
 * loads the talk data and opens talk 1 four seconds later. When talk 8 ends, a black-screen
 * caption continues into scStartStg, which shows a second caption, then into scStartStg2.
 * scStartStg2 clears the still, raises the black screen, opens talk 11 and lays a low white fade.
 * setNextTalkOpt reveals archive1 on the still at talk 5 and adds a gray screen at talk 50; the
 * end of talk 55 raises the ending title with sprite ending11.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ED11 : StgBase
{
    bool bFirstTalk;

    GameObject goEndingTitle;
    GameObject goGrayScreen;


    protected override void AwakeStg()
    {
    }


    // Use this for initialization
    protected override void StartStg()
    {
        iNowBg = 11;



        //BGM

        AudioManager.instance._SetData("higan", enumSoundType.BGM, false, 1.0f,true);
        AudioManager.instance._SetData("kaisoubgm", enumSoundType.BGM, false, 1.0f, true);
        AudioManager.instance._SetData("pan", enumSoundType.SE, false, 1.0f);

        //SE

        AudioManager.instance._SetData("start", enumSoundType.SE, false, 1.0f);


        AudioManager.instance._SetData("shine", enumSoundType.SE, false, 1.0f);
        AudioManager.instance._SetData("baby", enumSoundType.SE, false, 1.0f);
        AudioManager.instance._SetData("kaisou", enumSoundType.SE, false, 1.0f);

        AudioManager.instance._SetData("openhonden", enumSoundType.SE, false, 1.0f);

        AudioManager.instance._SetData("pikon", enumSoundType.SE, false, 1.0f);



        AudioManager.instance._Play("higan");
        strBeforBGMName = "higan";



        setEDCsvData();

        setButtonColorGray();

        StartCoroutine("scFirstAction");
    }


    /// <summary>
    /// Shows haikei2 in place of haikei1 on the built background.
    /// </summary>
    protected override void setObjOpteBg11()
    {

        goBg.transform.Find("haikei1").gameObject.SetActive(false);
        goBg.transform.Find("haikei2").gameObject.SetActive(true);
    }

    IEnumerator scFirstAction()
    {

        yield return new WaitForSeconds(4f);

        ctrlTalk(1);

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

        // Three caption lines; the final argument continues the chain into scStartStg2.
        StartCoroutine(scBlackScreenText("Yotsume's soul.", "Please turn back the clock.", "Please grant me the wish.", 5f, "scStartStg2"));

    }

    public IEnumerator scStartStg2()
    {
        AudioManager.instance._Play("button");

        setBottomObj("Common/FadeInOut2");

        GC_GameManager.goTap.SetActive(false);

        // Waits for the two-second FadeInOut2 before clearing the still and raising the black
        // screen.
        yield return new WaitForSeconds(2f);

        Destroy(goStillEvent);
        goStillEvent = null;

        GC_GameManager.goBlackScreen.SetActive(true);

        setButtonColorGray();

        Destroy(goOpeningText);
        goOpeningText = null;

        GC_GameManager.goTap.GetComponent<UISprite>().depth = 100;
        resetBlackScreenText();


        yield return new WaitForSeconds(2f);

        // Talk 11 opens before the low white fade is added. That fade is kept in goStillEvent,
        // which talk 50 later reuses for the gray screen.
        ctrlTalk(11);

        setBottomObj("Common/FadeOutWhiteDepthLow", ref goStillEvent);

    }



    protected override void setEndTalkOption(string[] strArrArg)
    {

        // Every ending talk starts scAutoFadeMoveTalk and drops any gray screen before the talk
        // number is checked.
        StartCoroutine("scAutoFadeMoveTalk", strArrArg);

        if (goGrayScreen != null)
        {
            Destroy(goGrayScreen);
            goGrayScreen = null;
        }

        switch (strArrArg[0].ToString())
        {

            case "8":
                {
                    // The same line is shown twice, then scStartStg continues the chain.
                    StartCoroutine(scBlackScreenText("There's no sin in my body and mind.", "There's no sin in my body and mind.", "", 3f, "scStartStg"));
                }
                break;




            case "55":
                {
                    // Talk 55 closes the stage with the ending title.
                    StartCoroutine("scEndingTitleShow");
                }
                break;

            default:

                break;
        }

    }


    /// <summary>
    /// Timeline: a 3 s fade, then a black backdrop at depth 30 and 3 s more, then the start sound
    /// and still_31, then 6 s before the ending title.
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
        // Set before Title is activated, so the title first shows ending11.
        goEndingTitle.transform.Find("Title").gameObject.GetComponent<UISprite>().spriteName = "ending11";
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

            case "5":
                {//archive1
                    // Needs goStill to exist with an archive1 child.
                    goStill.transform.Find("archive1").gameObject.SetActive(true);
                }

                break;

            case "50":
                {
                    // Replaces the reference held in goStillEvent with a gray screen.
                    setBottomObj("Common/GrayScreen", ref goStillEvent);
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

    /// <summary>
    /// Returns to the Title scene.
    /// </summary>
    void setEndingTitleAfter()
    {
        nextScene(new string[] { "Title" });
    }
}
