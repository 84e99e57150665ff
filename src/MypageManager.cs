/*
 * Runs the my-page hub screen of a Unity game built on NGUI widgets. It restores and saves the
 * stamina gauge, unlocks stage, ending and archive entries from flag strings in PlayerPrefs, runs
 * the shop and recovery flows, and leaves for other scenes by setting
 * AppManager.instance.strLoadScene and then moving to the "Load" scene after a fade. Stamina lives
 * in goPowerGauge's fillAmount as a fraction from 0 to 1, and the game-start, next-scene, quit and
 * pause paths write it back to the "Sutamina" key. Most dialogs share one slot: setPopUp
 * instantiates the popup into goPopUp and leaves its buttons in goTmp, goTmp2 and goTmp3, and
 * setPopUpBtnAddFunc must run right after it to bind those buttons by handler name through
 * MyMethod.setBm. The ShowPopup helpers, ShowWatchAds and ShowInternetPopup build their own popups
 * with NGUI listeners and never touch goPopUp.
 */
using UnityEngine;
using MyLib;
using System.Collections;
using UnityEngine.UI;
using System.Text;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

/// <summary>
/// Handlers that take a string[] follow one convention. Index 0 names the target, such as a stage,
/// ending, item or scene. Index 1, when present, carries a number as text that is read with
/// float.Parse, so a non-numeric value there throws FormatException.
/// </summary>
public class MypageManager : MonoBehaviour
{
    //----GameObject------------
    public GameObject goTopObj;
    public GameObject goPannel;
    public GameObject goBottomObj;
    /// <summary>
    /// Parent for every instantiated popup, detail panel and effect: the setMiddleObj overloads and
    /// the ShowPopup helpers attach their children here.
    /// </summary>
    public GameObject goMiddleObj;
    /// <summary>
    /// Overlay switched on at the start of each scene transition and while setRecovoryPowerAds
    /// waits for the network time. touchAvailable and the end of that wait switch it off again.
    /// </summary>
    public GameObject goAllNotActive;
    public GameObject goMask;
    GameObject goSceneFadeOut;
    public GameObject goOverRay;
    public GameObject goBlackScreen;
    public GameObject goPopUpBack;
    public GameObject goGrayScreen;
    public GameObject goFadeIn;
    public GameObject goFade;

    /// <summary>
    /// The single shared popup slot filled by setPopUp. setRecovoryPower and shoPopUpAppGetMovie
    /// treat a non-null value as "a popup is open" and do nothing, so every close path both
    /// destroys it and sets it to null.
    /// </summary>
    GameObject goPopUp;
    /// <summary>
    /// Scratch references shared between methods. setPopUp leaves the OK root in goTmp and the Yes
    /// and No buttons in goTmp2 and goTmp3, and setPopUpBtnAddFunc reads them. The unlock passes
    /// and tmpNull reuse or clear the same fields, so none of them may run between those two popup
    /// calls.
    /// </summary>
    GameObject goTmp = null;
    GameObject goTmp2 = null;
    GameObject goTmp3 = null;

    public GameObject goParticle;

    public GameObject goArchiveMenu;
    public GameObject goStgSelectMenu;

    public GameObject goArchiveCompRitu;

    /// <summary>
    /// Archive detail panel created by makeArchiveItemDetail and destroyed by
    /// resetArchiveItemDetaili; it is null while no detail is shown.
    /// </summary>
    GameObject goArchiveItemDetail;
    /// <summary>
    /// Its UISprite.fillAmount is the live stamina value, a fraction where 1 is full and shows as
    /// "100/100". Spending, recovery and saving all read and write this value directly; no separate
    /// stamina field exists.
    /// </summary>
    public GameObject goPowerGauge;
    /// <summary>
    /// Mirrors the gauge as fillAmount times 100 followed by "/100", or shows "∞" when the
    /// unlimited item is owned.
    /// </summary>
    public GameObject goPowerText;

    //stgSelect
    public GameObject goStg1Btn;
    public GameObject goStg2Btn;
    public GameObject goStg3Btn;
    public GameObject goStg4Btn;
    public GameObject goStg5Btn;
    public GameObject goStg6Btn;
    public GameObject goStg7Btn;
    public GameObject goStg8Btn;
    public GameObject goStg9Btn;
    public GameObject goStg10Btn;
    public GameObject goStg11Btn;
    public GameObject goStg12Btn;
    public GameObject goStg13Btn;
    public GameObject goStg14Btn;

    /// <summary>
    /// Extra entry whose StgTitle appears once ED7 is unlocked, through the ED6/ED7 check at the
    /// end of makeEDSelect.
    /// </summary>
    public GameObject goDammy;
    /// <summary>
    /// Extra entry whose StgTitle appears once ED6 is unlocked, through the same check in
    /// makeEDSelect.
    /// </summary>
    public GameObject goDammy2;

    //EDSelect
    public GameObject goED1;
    public GameObject goED2;
    public GameObject goED3;
    public GameObject goED4;
    public GameObject goED5;
    public GameObject goED6;
    public GameObject goED7;
    public GameObject goED8;
    public GameObject goED9;
    public GameObject goED10;
    public GameObject goED11;
    public GameObject goED12;

    //kaifuku
    public GameObject goDango;
    public GameObject goSenbei;
    /// <summary>
    /// Together with goSenbeiNum below, shows the two ticket counts; both labels are rewritten from
    /// AppManager.instance whenever a count changes here.
    /// </summary>
    public GameObject goDangoNum;
    public GameObject goSenbeiNum;

    //HeaderLock
    public GameObject goHeaderBack;

    //kakinMenu
    public GameObject goKakinMenu;

    //Gauge
    public float fUseingPower;

    //kakin
    public GameObject goPlaceLabel1;
    /// <summary>
    /// Shop price labels, like goPlaceLabel1 above. showShopMenu fills them from AppManager price
    /// strings, and chkKakinPurchased replaces a label with strItemPurchased once its item is
    /// owned.
    /// </summary>
    public GameObject goPlaceLabel2;
    public GameObject goPlaceLabel3;
    public GameObject goPlaceLabel4;
    public GameObject goPlaceLabel5;
    public GameObject goPlaceLabel6;

    /// <summary>
    /// Shop buttons whose BoxCollider is disabled once the matching item is owned, which stops NGUI
    /// from hitting them with taps; nothing in this class enables them again.
    /// </summary>
    public GameObject goKakinBtn1Lock;
    public GameObject goKakinBtn2Lock;
    public GameObject goKakinBtn3Lock;
    public GameObject goKakinBtn4Lock;
    public GameObject goKakinBtn5Lock;
    public GameObject goKakinBtn6Lock;

    //SSSet
    public GameObject goSSSet;

    //new
    public GameObject goArchiveNew;
    /// <summary>
    /// "New" marks shown from the "ArchiveNew" and "GalleryNew" keys in Start. openArchiveMenu
    /// clears the archive mark, and every scene change through scGoToNextScene clears the gallery
    /// mark.
    /// </summary>
    public GameObject goGalleryNew;

    public bool bPopUp;

    //DebugTime
    public GameObject debugTime;

    //arisuDetail
    GameObject goArisuDetail;

    bool bAppGetMovie = false;

    /// <summary>
    /// Ad list component; Start calls its showAds one second after launch when the login ad flag in
    /// PlayerPrefs reads 0.
    /// </summary>
    public AdsScrollViewController mTelvovoAds;
    /// <summary>
    /// Ad-based recovery entry; Start hides it when the unlimited-stamina purchase is owned.
    /// </summary>
    public GameObject goKaifukuAds;

    void Awake()
    {

    }

    /// <summary>
    /// Rebuilds the screen from saved data each time the scene starts. An empty "FirstKidou" means
    /// first launch, which writes defaults and shows the intro popup. Otherwise the unlimited
    /// purchase pins the gauge at "∞", and a value of exactly "1" restores tickets and stamina.
    /// </summary>
    void Start()
    {
        // The mark flags are plain "1"/"0" strings. Any other value, including the empty default,
        // leaves the mark in its scene state.
        if (PlayerPrefs.GetString("ArchiveNew") == "1")
        {
            goArchiveNew.SetActive(true);
        }

        if (PlayerPrefs.GetString("GalleryNew") == "1")
        {
            goGalleryNew.SetActive(true);
        }

        
        
        // Registers the five sound keys that every _Play and _StopEffect call in this class refers
        // to. The registration runs before the first play call just below, which uses "title".
        AudioManager.instance._SetData("title", enumSoundType.BGM, false, 1.0f, true);
        AudioManager.instance._SetData("cancel", enumSoundType.SE, false, 1.0f, false);
        AudioManager.instance._SetData("button", enumSoundType.SE, false, 0.7f, false);
        AudioManager.instance._SetData("start", enumSoundType.SE, false, 1.0f, false);
        AudioManager.instance._SetData("get", enumSoundType.SE, false, 1.0f, false);

        // Restarts the title music only when it is not already playing, so returning from a screen
        // that left it running does not cut it. When it does restart, all other sounds are stopped
        // first so no earlier track overlaps.
        if (!AudioManager.instance.isPlaySound("title"))
        {
            AudioManager.instance._ALLSoundStop();
            AudioManager.instance._Play("title");
        }

        PPManager.instance.getPP("ClearStgNum");

        // Owning the short-story item hides the "Lock" child of the goSSSet object placed in the
        // scene.
        if (PPManager.instance.getPPPurchase("yotumegami_eng_short_story") == "1")
        {
            goSSSet.transform.Find("Lock").gameObject.SetActive(false);
        }

        // First launch: the key is written as "1" inside this branch, so the branch runs once
        // until the key is deleted. Both ticket counts start at 0 and are saved at once.
        if (PlayerPrefs.GetString("FirstKidou") == "" || PlayerPrefs.GetString("FirstKidou") == null)
        {
            AppManager.instance.iKaifukuTicketNum = 0;//default値
            AppManager.instance.iKaifukuSenbeiTicketNum = 0;//default値
            PlayerPrefs.SetString("FirstKidou", "1");
            PlayerPrefs.SetInt("kaifuku_ticket_dango", AppManager.instance.iKaifukuTicketNum);
            PlayerPrefs.SetInt("kaifuku_ticket_senbei", AppManager.instance.iKaifukuSenbeiTicketNum);
            PlayerPrefs.SetString("ArchiveNew", "0");
            PlayerPrefs.SetString("GalleryNew", "0");
            PlayerPrefs.SetString("Vibe", "ON");

            //団子と煎餅の反映
            goDangoNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuTicketNum.ToString();
            goSenbeiNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuSenbeiTicketNum.ToString();

            //初回起動時はpowerが初期化されていなくては行けない
            goPowerGauge.GetComponent<UISprite>().fillAmount = 1f;
            goPowerText.GetComponent<UILabel>().text = "100/100";

            // The two gallery flags are logged before and after initSavePrefs, so the log shows
            // them moving from their earlier value to nine "0" characters.
            string strGallerySaveCard1Tmp = PlayerPrefs.GetString("GalleryCard1Flg");
            string strGallerySaveCard2Tmp = PlayerPrefs.GetString("GalleryCard2Flg");
            Debug.Log("strGallerySaveCard1Tmp" + strGallerySaveCard1Tmp);
            Debug.Log("strGallerySaveCard2Tmp" + strGallerySaveCard2Tmp);

            initSavePrefs();
            strGallerySaveCard1Tmp = PlayerPrefs.GetString("GalleryCard1Flg");
            strGallerySaveCard2Tmp = PlayerPrefs.GetString("GalleryCard2Flg");
            Debug.Log("strGallerySaveCard1Tmp_After" + strGallerySaveCard1Tmp);
            Debug.Log("strGallerySaveCard2Tmp_After" + strGallerySaveCard2Tmp);

            // The intro popup opens one second later; the "firstPop" binding makes its OK button
            // call resetPopUp.
            StartCoroutine("scFirstPopUp");
        }
        else
        {
            // With the unlimited purchase, neither the ticket counts nor the saved stamina are
            // loaded. The ticket icons and ad entry are hidden and the gauge is pinned full.
            // startGameStart checks the same purchase and spends nothing.
            if (PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "1")
            {
                goDango.SetActive(false);
                goSenbei.SetActive(false);
                goPowerGauge.GetComponent<UISprite>().fillAmount = 1f;
                goPowerText.GetComponent<UILabel>().text = "∞";
                goKaifukuAds.SetActive(false);
            }
            else if (PlayerPrefs.GetString("FirstKidou") == "1")
            {
                AppManager.instance.iKaifukuTicketNum = PlayerPrefs.GetInt("kaifuku_ticket_dango");
                AppManager.instance.iKaifukuSenbeiTicketNum = PlayerPrefs.GetInt("kaifuku_ticket_senbei");

                //団子と煎餅の反映
                goDangoNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuTicketNum.ToString();
                goSenbeiNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuSenbeiTicketNum.ToString();

                //保存済みのスタミナをゲージに反映
                float fPowerTmp = PlayerPrefs.GetFloat("Sutamina");
                goPowerGauge.GetComponent<UISprite>().fillAmount = setMarumeProccese(fPowerTmp);

                //%数値を反映
                float fPowerPercent = goPowerGauge.GetComponent<UISprite>().fillAmount * 100;
                goPowerText.GetComponent<UILabel>().text = fPowerPercent.ToString() + "/100";

                //日付保存
                if (AppManager.instance.iYear != PlayerPrefs.GetInt("BeforeYear"))
                {
                    PlayerPrefs.SetInt("BeforeYear", AppManager.instance.iYear);
                }
                if (AppManager.instance.iMonth != PlayerPrefs.GetInt("BeforeMonth"))
                {
                    PlayerPrefs.SetInt("BeforeMonth", AppManager.instance.iMonth);
                }
                if (AppManager.instance.iDay != PlayerPrefs.GetInt("BeforeDay"))
                {
                    PlayerPrefs.SetInt("BeforeDay", AppManager.instance.iDay);
                }

                // The flag defaults to 1 when the key is missing, so the ad appears only when 0
                // has been stored under this key. Setting it back to 1 at once limits it to one
                // showing per stored 0.
                if (PlayerPrefs.GetInt("iLoginTelvovoAdShow", 1) == 0)
                {
                    StartCoroutine("showAds");
                    PlayerPrefs.SetInt("iLoginTelvovoAdShow", 1);
                }
            }
        }
    }

    /// <summary>
    /// シーン移行前のmypageは初めてプレイした場合に起動するポップアップだからそこのみ機能してればいい
    /// </summary>
    /// <returns></returns>
    IEnumerator scFirstPopUp()
    {
        yield return new WaitForSeconds(1.0f);

        setPopUp("You need 'Spiritual Stamina' to play this game.", "OK", "");
        // The "firstPop" key binds the OK root that setPopUp left in goTmp to resetPopUp, which
        // closes the popup and restores the header.
        setPopUpBtnAddFunc("firstPop", "", "");
    }

    IEnumerator showAds()
    {
        yield return new WaitForSeconds(1.0f);
        mTelvovoAds.showAds();
    }

    /// <summary>
    /// Activates the overlay before the four-second fade in scGoToTitle, then plays the button
    /// sound.
    /// </summary>
    public void moveTitleScene()
    {
        goAllNotActive.SetActive(true);

        AudioManager.instance._Play("button");
        StartCoroutine("scGoToTitle");
    }

    //titleからmypageへ移行処理
    //メインメニューみたいなもの
    IEnumerator scMakeTitle()
    {
        // Waits 3.5 seconds and ends with no further effect.
        yield return new WaitForSeconds(3.5f);

    }

    /// <summary>
    /// Reverses the first step of a transition by hiding the overlay and the fade-in object
    /// together.
    /// </summary>
    public void touchAvailable()
    {
        goAllNotActive.SetActive(false);
        goFadeIn.SetActive(false);
    }

    /// <summary>
    /// 次のシーンへ
    /// </summary>
    /// <param name="strNextSceneName">Enum.</param>
    IEnumerator scGoToNextScene(string[] strNextSceneName)
    {
        // The arguments are {scene name, fade seconds as text}. With {"X", "1.5"}, _StopEffect
        // gets 1.5 for "title", goFade's TweenAlpha runs 1.5 s, and after 1.5 s "X" goes to
        // AppManager before "Load" is requested. Stamina is rounded and saved first, so the next
        // scene reads the current gauge.
        AudioManager.instance._Play("button");

        float fPowerNow = goPowerGauge.GetComponent<UISprite>().fillAmount;
        fPowerNow = setMarumeProccese(fPowerNow);
        PlayerPrefs.SetFloat("Sutamina", fPowerNow);
        PlayerPrefs.Save();

        AudioManager.instance._StopEffect("title", float.Parse(strNextSceneName[1]));

        // Any scene change made this way clears the gallery new-mark, both on screen and in
        // PlayerPrefs.
        goGalleryNew.SetActive(false);
        PlayerPrefs.SetString("GalleryNew", "0");

        goAllNotActive.SetActive(true);
        goFade.SetActive(true);
        // Giving the tween the same duration as the wait that follows keeps the fade and the scene
        // switch in step.
        goFade.GetComponent<TweenAlpha>().duration = float.Parse(strNextSceneName[1]);
        yield return new WaitForSeconds(float.Parse(strNextSceneName[1]));
        AppManager.instance.strLoadScene = strNextSceneName[0].ToString();
        AppManager.instance.setMoveScene("Load");
    }

    /// <summary>
    /// ArchiveItem内容表示設定
    /// </summary>
    void setArchiveMenu()
    {
        goArchiveMenu.SetActive(true);
        goPopUpBack.SetActive(true);
        goArchiveMenu.transform.Find("Scroll View").GetComponent<UIScrollView>().ResetPosition();
        // "ArchiveItem" holds one "0"/"1" character per item, and character i drives child "Btn"+i
        // under Scroll View/BtnBase, so the first character controls Btn0. Only the first 14
        // characters are read. For example, "11000000000000" unlocks Btn0 and Btn1 and shows
        // "Completion rate：2/14".
        int iClearCount = 0;
        string strArchiveSave = PlayerPrefs.GetString("ArchiveItem");

        if (strArchiveSave == null)
        {
            goArchiveCompRitu.GetComponent<UILabel>().text = "Completion rate：0/14";
        }
        else
        {
            // An empty string skips the loop and shows "0/14". A string shorter than 14 leaves the
            // remaining buttons as they were, and characters other than "0" or "1" leave their
            // button unchanged.
            for (int i = 0; i < strArchiveSave.Length; i++)
            {
                if (i > 13)
                {
                    break;
                }
                if (strArchiveSave.Substring(i, 1) == "1")
                {
                    goTmp = goArchiveMenu.transform.Find("Scroll View").gameObject;
                    goTmp2 = goTmp.transform.Find("BtnBase").gameObject;
                    // Each Btn child from Btn0 to Btn13 must exist under BtnBase; a missing one
                    // makes Find return null and the .gameObject access throw.
                    goTmp3 = goTmp2.transform.Find("Btn" + i).gameObject;
                    goTmp3.transform.Find("Lock").gameObject.SetActive(false);
                    goTmp3.transform.Find("itemTitle").gameObject.SetActive(true);
                    iClearCount++;
                }
                else if (strArchiveSave.Substring(i, 1) == "0")
                {
                    goTmp = goArchiveMenu.transform.Find("Scroll View").gameObject;
                    goTmp2 = goTmp.transform.Find("BtnBase").gameObject;
                    goTmp3 = goTmp2.transform.Find("Btn" + i).gameObject;
                    goTmp3.transform.Find("Lock").gameObject.SetActive(true);
                    goTmp3.transform.Find("itemTitle").gameObject.SetActive(false);
                }
            }

            goArchiveCompRitu.GetComponent<UILabel>().text = "Completion rate：" + iClearCount + "/14";
        }
    }

    /// <summary>
    /// Closes the archive list and its backdrop.
    /// </summary>
    public void resetArchiveMenu()
    {
        AudioManager.instance._Play("cancel");

        goArchiveMenu.SetActive(false);
        goPopUpBack.SetActive(false);
    }

    void openArchiveMenu()
    {
        // Clears the archive new-mark in PlayerPrefs and on screen before the list is built, so
        // the mark does not return on the next Start.
        AudioManager.instance._Play("button");

        //ニューマーク削除
        PlayerPrefs.SetString("ArchiveNew", "0");
        goArchiveNew.SetActive(false);

        setArchiveMenu();
    }


    /// <summary>
    /// setStgSelectMenu either opens the menu or shows the resume popup, binding that popup's
    /// buttons before the unlock passes reuse goTmp. The passes run in both cases, so the menu is
    /// current whenever it appears later.
    /// </summary>
    void openStgSelectMenu()
    {
        AudioManager.instance._Play("button");

        setStgSelectMenu();
        makeEDSelect();
        makeStgSelect();

        goTmp = goStgSelectMenu.transform.Find("Scroll View").gameObject;
        goTmp.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// 詳細
    /// </summary>
    /// <param name="strArrArgs">String arguments.</param>
    protected void showArchiveItem(string[] strArrArgs)
    {
        // strArrArgs[0] is the item number as text, "1" to "14". The list is hidden and its scroll
        // reset before the detail panel replaces it.
        AudioManager.instance._Play("button");

        goArchiveMenu.SetActive(false);
        goArchiveMenu.transform.Find("Scroll View").GetComponent<UIScrollView>().ResetPosition();
        makeArchiveItemDetail(strArrArgs[0]);
    }


    /// <summary>
    /// ArchiveItemDetail削除
    /// </summary>
    protected void resetArchiveItemDetaili()
    {
        // Returns to the list by showing it again and destroying the detail panel, then clears the
        // field so a later call starts fresh.
        AudioManager.instance._Play("cancel");

        //アイテム詳画面削除
        goArchiveMenu.SetActive(true);

        Destroy(goArchiveItemDetail);
        goArchiveItemDetail = null;
    }

    protected void resetStgSelectMenu()
    {
        AudioManager.instance._Play("cancel");

        goStgSelectMenu.SetActive(false);
        goPopUpBack.SetActive(false);
    }

    protected void makeArchiveItemDetail(string strTargetArchiveItemNum)
    {
        //詳細パネルを表示
        setMiddleObj("Archive/ArchiveItemDetail", ref goArchiveItemDetail);
        // The body text goes to the Logtext label under the panel's Scroll View, while
        // ArchiveImage and ArchiveTitleText get the sprite and the title.
        goTmp = goArchiveItemDetail.gameObject.transform.Find("Scroll View").gameObject;
        goTmp2 = goTmp.gameObject.transform.Find("Logtext").gameObject;

        // Keys run "1" to "14". Items 5 to 12 share the sprite archive_05 and differ only in their
        // text, and any other key leaves the panel with the prefab's own contents.
        switch (strTargetArchiveItemNum)
        {
            case "1":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_01";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "A ripped photo of a baby";
                goTmp2.GetComponent<UILabel>().text = "A photo of my babyhood is ripped in half. I don't know why.";
                break;

            case "2":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_02";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "A photo of a baby";
                goTmp2.GetComponent<UILabel>().text = "A photo of me and Yuma in our babyhood. The date is 16 years ago, June.";
                break;

            case "3":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_03";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "A trimmed family photo";
                goTmp2.GetComponent<UILabel>().text = "A photo I found at Sagara's house.Somehow it's partly trimmed.";
                break;

            case "4":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_04";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "A family photo";
                goTmp2.GetComponent<UILabel>().text = "A photo of Sagara's family. It looks pretty old. The date is 22 years ago.";
                break;

            case "5":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_05";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "??? 's diary : 23 years ago, November 10";
                goTmp2.GetComponent<UILabel>().text = "??? 's diary : 23 years ago, November 10. Finally we'll have a wedding party tomorrow. I'm sure Mayuko in a wedding dress will be beautiful like a flower. I'm really glad to have her as my wife. So I have to try to become a good husband.";
                break;

            case "6":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_05";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "??? 's diary : 22 years ago, June 19";
                goTmp2.GetComponent<UILabel>().text = "??? 's diary : 22 years ago, June 19. My wife looked gloomy, so I asked what happened. But she said just\"I''m okay.\"I was too busy to notice her problems. Apparently the people around Mayuko are so stern with her. I should''ve noticed it earlier... I haven''t been a good husband. I swore that I''d become her good husband.I'm the one who can protect Mayuko. Yes, I need to protect her.";
                break;

            case "7":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_05";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "??? 's diary : 17 years ago, November 2";
                goTmp2.GetComponent<UILabel>().text = "??? 's diary : 17 years ago, November 2. Today, Mayuko told me that she's pregnat. When I heard the news, I was like an idiot. I couldn't say anything because it didn't seem real to me. And then, I hold her tight and cried. She wen't through a hard time. Now she has our baby. Our baby is in her body. How wonderful it is! We'll be busy from now on, but we can help each other.";
                break;

            case "8":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_05";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, February 18";
                goTmp2.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, February 18. When I got home, Mayuko was sewing something. She had a terrible morning sickness but now she got better. So she can do housework and stuff like before. I asked what she's sewing. Mayuko answered it was a charm for our baby. I looked at the charm. It had two bells on the string. I heard Mayuko's parents made their children charms. Mayuko is also sewing the charm with love for her baby. I felt my heart get warm.";
                break;

            case "9":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_05";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, June 21";
                goTmp2.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, June 21. Finally, Our babies were born. The long-awaited babies. Doctor said that it was a hard labor, but Mayuko endured. I was only able to see my babies for a short time though, I held them in my arms. They were surprisingly tiny and light. If I touched them even a little strongly, they could be crushed. But their birth cries were loud and strong. I really felt my big love for them. Shuji visited us and gave us his blessing. I wanted Makoto to see them...but I have no choice for now. Maybe I'll have another chance one day. Mayuko and I had prepared our baby's names beforehand. For boy and for girl. Mai Sahara is for the girl. We'll give her this name with our wishes.";
                break;

            case "10":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_05";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, July 7";
                goTmp2.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, July 7. No...I can't believe it. It's not acceptable! They're going to hold the ceremony!? Why? Why? Why...? Why are they so cruel? What can I do for this? I wanted to pray for god but I knew the god wouldn't help me because \"their god\"is\"Yotsume God\".";
                break;

            case "11":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_05";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, October 5";
                goTmp2.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, October 5. I hate myself. I couldn't help my wife and our child. I can't hold the suvived one in my arms either. Is she okay now? I wanna believe that she is okay. If I didn't believe it, I would bite off my tongue and would choose going to heaven where my wife and my boy are waiting for me. Why did my young brother do such a terrible thing? When did I make a mistake? No matter how deeply I regret, it's just too late. My boy is gone. He disappeared. I'm sure this is the curse of Yotsume God. It's a karma that humans created. But I'll never give up. Never. I won't give up until I get back my dear family from them.";
                break;

            case "12":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_05";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, October 29";
                goTmp2.GetComponent<UILabel>().text = "??? 's diary : 16 years ago, October 29. I wonder how long I've been locked up here… In this windowless room, I've been given just a little water and food and have been questioned whenever I'm awake. It's an ages-old karma of Yotsume and Sagara… Receiving the karma, I'm going to die soon… Please forgive me being selfish to my last breath. I promised Mayuko to protect our children… Please forgive me for placing the responsibility on you.  Although you chose the freedom, I shackled you… Please forgive me, Makoto. Forgive me for selfishly wishing that you and Mai will be happy. My brother and my daughter, I love you so much. Please be happy---";
                break;

            case "13":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_06";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "A wedding photography";
                goTmp2.GetComponent<UILabel>().text = "A wedding photography of Souichi and Mayuko. They look happy. The date is 23 years ago.";
                break;

            case "14":
                goArchiveItemDetail.transform.Find("ArchiveImage").gameObject.GetComponent<UISprite>().spriteName = "archive_07";
                goArchiveItemDetail.transform.Find("ArchiveTitleText").gameObject.GetComponent<UILabel>().text = "The rewinding the time Book";
                goTmp2.GetComponent<UILabel>().text = "Mirror a copy of the time, drop the blood, clap your hands and chant a spell. There's no sin in my body and mind. Please turn back the clock, Yotsume's soul.\" Please grant me the wish.";
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// ステージ選択画面リミット解除
    /// </summary>
    public void setStgSelectMenu()
    {
        // "PlayingGame" holds the stage of a game started through startGameStart, or 100 or 0 when
        // none is pending; 0 also covers a missing key. A value from 1 to 14 shows the resume
        // popup instead of the menu. Any other value does neither.
        if (PlayerPrefs.GetInt("PlayingGame") == 100 || PlayerPrefs.GetInt("PlayingGame") == 0)
        {
            goStgSelectMenu.SetActive(true);
            goPopUpBack.SetActive(true);
            goStgSelectMenu.transform.Find("Scroll View").GetComponent<UIScrollView>().ResetPosition();
        }
        else if (PlayerPrefs.GetInt("PlayingGame") > 0 && PlayerPrefs.GetInt("PlayingGame") < 15)
        {
            // Yes resumes through startGameNoDownSutamina with the stored stage. No goes to
            // resetPopUpNo, which stores 100 and then opens the menu.
            setPopUp("You have an [DISCONTINUED STAGE] data. Would you like to play from the interrupted stage without using Spiritual stamina? *If you select [NO], you must select the stage again and need to use Spiritual stamina to play it.", "YesNo", "Red");
            setPopUpBtnAddFunc("ReplayGamePop", "", "");
        }
    }

    public void setSyokika()
    {
        // Closes the stage menu and its backdrop before asking. The "Syokika" binding sends Yes to
        // All_delete and No to resetPopUp.
        AudioManager.instance._Play("button");

        goStgSelectMenu.SetActive(false);
        goPopUpBack.SetActive(false);

        setPopUp("Will you format the playing data? Gallery and Archive will return to default, too. The purchased items retain the effects.", "YesNo", "");
        setPopUpBtnAddFunc("Syokika", "", "");
    }

    public void setPopUp(string strPopMessage, string strBtnType, string strYesBtnColor)
    {
        // Overwrites goPopUp without destroying the popup it held, so callers destroy any open
        // popup first, as setKaifukuAction and startGameStart do.
        setMiddleObj("Common/PopUp", ref goPopUp);
        goPopUp.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = strPopMessage;
        // "YesNo" leaves Yes in goTmp2 and No in goTmp3 and goes on to the colour step. "OK",
        // "Kaifuku" and "Recovery" return early with their root in goTmp, so the colour argument
        // only affects "YesNo".
        if (strBtnType == "YesNo")
        {
            goPopUp.transform.Find("YesNo").gameObject.SetActive(true);
            goTmp = goPopUp.transform.Find("YesNo").gameObject;
            goTmp2 = goTmp.transform.Find("Yes").gameObject;
            goTmp3 = goTmp.transform.Find("No").gameObject;
        }
        else if (strBtnType == "OK")
        {
            goPopUp.transform.Find("OK").gameObject.SetActive(true);
            goTmp = goPopUp.transform.Find("OK").gameObject;
            return;
        }
        else if (strBtnType == "Kaifuku")
        {
            goPopUp.transform.Find("Kaifuku").gameObject.SetActive(true);
            goTmp = goPopUp.transform.Find("Kaifuku").gameObject;
            return;
        }
        else if (strBtnType == "Recovery")
        {
            goPopUp.transform.Find("Recovery").gameObject.SetActive(true);
            goTmp = goPopUp.transform.Find("Recovery").gameObject;
            goTmp2 = goTmp.transform.Find("Recovery100").gameObject;
            goTmp3 = goTmp.transform.Find("Recovery20").gameObject;

            //Dangoはなくなったら選択不可
            if (AppManager.instance.iKaifukuTicketNum == 0)
            {
                // A zero dango count dims Recovery100 to alpha 120 of 255 and disables its
                // collider. The senbei check sits in the else branch and runs only while dango
                // tickets remain: 0 dango and 2 senbei dims Recovery100 only, while 3 dango and 0
                // senbei dims Recovery20.
                goTmp2.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
                goTmp2.GetComponent<BoxCollider>().enabled = false;
            }
            else if (AppManager.instance.iKaifukuSenbeiTicketNum == 0)
            {
                goTmp3.GetComponent<UISprite>().color = new Color32(255, 255, 255, 120);
                goTmp3.GetComponent<BoxCollider>().enabled = false;
            }
            return;
        }

        // Any colour other than "Red" swaps in the button_yes and button_no_red sprites; "Red"
        // keeps the prefab's own sprites.
        if (strYesBtnColor == "Red")
        {

        }
        else
        {
            goTmp2.GetComponent<UISprite>().spriteName = "button_yes";
            goTmp3.GetComponent<UISprite>().spriteName = "button_no_red";
        }
    }

    public void setPopUpBtnAddFunc(string strPopUpKey, string strTarget = "", string strTarget2 = "")
    {
        // Each key binds the buttons that setPopUp just stored to handler names of this class.
        // Where needed, strTarget and strTarget2 are passed through as the handler's string[]. An
        // unknown key binds nothing.
        switch (strPopUpKey)
        {
            case "ReplayGamePop":
                // The stored stage number is read again here, so the resume handler receives the
                // same value that setStgSelectMenu tested.
                MyMethod.setBm(ref goTmp2, "startGameNoDownSutamina", MyDT.EnumBtnTarget.SceneManager, new string[] { PlayerPrefs.GetInt("PlayingGame").ToString() }, false);
                MyMethod.setBm(ref goTmp3, "resetPopUpNo", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);

                //使用テキストだけのバツ見せてるだけ
                goPopUp.transform.Find("batu").gameObject.SetActive(true);
                break;

            case "NotEnoughPower":
                MyMethod.setBm(ref goTmp2, "setKaifukuAction", MyDT.EnumBtnTarget.SceneManager, new string[] { strTarget, strTarget2 }, false);
                MyMethod.setBm(ref goTmp3, "resetPopUp", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                break;

            case "SShatena":
                MyMethod.setBm(ref goTmp2, "showShopMenu", MyDT.EnumBtnTarget.SceneManager, new string[] { strTarget, strTarget2 }, false);
                MyMethod.setBm(ref goTmp3, "resetPopUp", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                break;

            case "SSExplainAfter":
                MyMethod.setBm(ref goTmp, "resetPopUpSSAfter", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                break;

            case "HintAfter":
                MyMethod.setBm(ref goTmp, "resetPopUpStgSelect", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                break;

            case "firstPop":
                MyMethod.setBm(ref goTmp, "resetPopUp", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                break;

            case "Syokika":
                MyMethod.setBm(ref goTmp2, "All_delete", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                MyMethod.setBm(ref goTmp3, "resetPopUp", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                break;

            case "ShokikaAfter":
                MyMethod.setBm(ref goTmp, "resetPopUp", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                break;

            // The binding key is spelled "Recovory", while the setPopUp type is "Recovery".
            // Recovery100 passes "1.0" and Recovery20 passes "0.2", and startRecovoryPower uses
            // that string both as the amount to add and to pick which ticket to spend.
            case "Recovory":
                MyMethod.setBm(ref goTmp2, "startRecovoryPower", MyDT.EnumBtnTarget.SceneManager, new string[] { "1.0" }, false);
                MyMethod.setBm(ref goTmp3, "startRecovoryPower", MyDT.EnumBtnTarget.SceneManager, new string[] { "0.2" }, false);

                goPopUp.transform.Find("batu").gameObject.SetActive(true);
                break;

            case "RecovoryAfter":
                MyMethod.setBm(ref goTmp, "resetPopUpStgSelect", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                break;

            // The stage number and cost from startGamePop are passed through, so Yes hands
            // startGameStart the same pair that built the message.
            case "startGamePop":
                MyMethod.setBm(ref goTmp2, "startGameStart", MyDT.EnumBtnTarget.SceneManager, new string[] { strTarget, strTarget2 }, false);
                MyMethod.setBm(ref goTmp3, "resetPopUpStgSelect", MyDT.EnumBtnTarget.SceneManager, new string[] { "" }, false);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Calls Application.Quit, which has no effect when running in the Unity editor.
    /// </summary>
    void ctrlSaikidou()
    {
        //ゲームを終了
        Application.Quit();
    }

    /// <summary>
    /// ポップアップで「リカバーする」を押した時の処理
    /// </summary>
    void setKaifukuAction()
    {
        // Both counts at zero leads to the shop. Otherwise the not-enough popup is destroyed and
        // replaced by the item choice, where setPopUp dims the button for an empty ticket.
        AudioManager.instance._Play("button");

        //団子か煎餅が所持数が0だったら
        if (AppManager.instance.iKaifukuTicketNum == 0 && AppManager.instance.iKaifukuSenbeiTicketNum == 0)
        {
            //ショップメニューに移動
            showShopMenu();
        }
        else
        {
            Destroy(goPopUp);
            goPopUp = null;

            //回復アイテムのポップアップ
            setPopUp("Will you recover you Spiritual stamina by using items?", "Recovery", "");
            setPopUpBtnAddFunc("Recovory", "", "");
        }
    }

    /// <summary>
    /// ゲームスタート
    /// 
    /// ほぼ常時、親スクリプトからstrArrArgsが送られてくる
    /// </summary>
    /// <param name="strTargetGameNum">リストを取得し、ボタンの名前を取出し、0がステージ番号1がそのステージの消費スタミナ</param>
    IEnumerator startGameStart(string[] strTargetGameNum)
    {
        // bGameStartFlg stays true for the whole coroutine and is cleared on both exits: the
        // not-enough return and the end after the scene request.
        AppManager.instance.bGameStartFlg = true;

        // Only the exact stored value "0" triggers spending; any other value, "1" included, starts
        // the stage without touching the gauge.
        if (PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "0")
        {
            float fPowerCurrent = goPowerGauge.GetComponent<UISprite>().fillAmount;
            fPowerCurrent = setMarumeProccese(fPowerCurrent);
            // strTargetGameNum[1] is the cost as a fraction. With a gauge of 0.5, a cost of "0.2"
            // passes. With a gauge of 0.1 it fails: the confirmation is replaced by the not-enough
            // popup and the coroutine ends without a scene change.
            if (fPowerCurrent < float.Parse(strTargetGameNum[1]))
            {
                AudioManager.instance._Play("button");

                Destroy(goPopUp);
                goPopUp = null;

                setPopUp("You don't have enough Spiritual stamina to play stories. Will you recover Spiritual stamina right away?", "YesNo", "Red");
                setPopUpBtnAddFunc("NotEnoughPower", "", "");

                AppManager.instance.bGameStartFlg = false;
                yield break;
            }
            else
            {
                //消費スタミナをゲージから引く
                goPowerGauge.GetComponent<UISprite>().fillAmount -= (float.Parse(strTargetGameNum[1]));

                //maruni
                float fPowerNow = goPowerGauge.GetComponent<UISprite>().fillAmount;
                // For example, 0.5 minus 0.2 may leave a near value such as 0.29999998, which
                // rounds to 0.3, is saved and flushed, and then shows as "30/100".
                fPowerNow = setMarumeProccese(fPowerNow);
                PlayerPrefs.SetFloat("Sutamina", fPowerNow);
                PlayerPrefs.Save();

                //そのnumを100倍してgoPowerText.GetComponent<UILabel>().textに表示数値として進呈する
                fPowerNow = fPowerNow * 100;


                goPowerText.GetComponent<UILabel>().text = fPowerNow.ToString() + "/100";
            }

        }

        // Until 100 or 0 is stored here again, setStgSelectMenu will offer to resume this stage.
        PlayerPrefs.SetInt("PlayingGame", int.Parse(strTargetGameNum[0]));

        //次のシーン（Gameシーン）に切り替え
        AudioManager.instance._Play("start");
        AudioManager.instance._StopEffect("title", 3);

        goAllNotActive.SetActive(true);
        goFade.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        // The stage number reaches AppManager only after the four-second wait, and "Start" is the
        // name handed to the Load scene.
        AppManager.instance.iChallengeStgNum = int.Parse(strTargetGameNum[0]);
        AppManager.instance.strLoadScene = "Start";
        AppManager.instance.setMoveScene("Load");
        AppManager.instance.bGameStartFlg = false;
    }

    IEnumerator startGameNoDownSutamina(string[] strTargetGameNum)
    {
        // Resume path: the same fade and load as startGameStart, but with no stamina check, no
        // deduction and no write to "PlayingGame". The gauge is saved after the wait only to keep
        // its current value.
        AppManager.instance.bGameStartFlg = true;
        //中断データがあるのでスタミナを消費せずにそのまま始める

        AudioManager.instance._Play("start");
        AudioManager.instance._StopEffect("title", 3);

        goAllNotActive.SetActive(true);
        goFade.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        float fPowerNow = goPowerGauge.GetComponent<UISprite>().fillAmount;
        fPowerNow = setMarumeProccese(fPowerNow);
        PlayerPrefs.SetFloat("Sutamina", fPowerNow);
        PlayerPrefs.Save();

        AppManager.instance.iChallengeStgNum = int.Parse(strTargetGameNum[0]);
        AppManager.instance.strLoadScene = "Start";
        AppManager.instance.setMoveScene("Load");
        AppManager.instance.bGameStartFlg = false;
    }

    IEnumerator startEnding(string[] strTargetGameNum)
    {
        // Replays an ending: sets bEndingFlg and the ending number from strTargetGameNum[0], then
        // loads "Game" instead of "Start". No stamina is checked or spent.
        AppManager.instance.bGameStartFlg = true;
        //次のシーン（Gameシーン）に切り替え
        AudioManager.instance._Play("start");
        AudioManager.instance._StopEffect("title", 3);

        goAllNotActive.SetActive(true);
        goFade.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        float fPowerNow = goPowerGauge.GetComponent<UISprite>().fillAmount;
        fPowerNow = setMarumeProccese(fPowerNow);
        PlayerPrefs.SetFloat("Sutamina", fPowerNow);
        PlayerPrefs.Save();

        AppManager.instance.bEndingFlg = true;
        AppManager.instance.iEndingNum = int.Parse(strTargetGameNum[0]);
        AppManager.instance.strLoadScene = "Game";
        AppManager.instance.setMoveScene("Load");
        AppManager.instance.bGameStartFlg = false;
    }

    /// <summary>
    /// EDセレクトのカバー外していくよ
    /// </summary>
    void makeEDSelect()
    {
        // "EndingFlg" holds one "0"/"1" character per ending, and character i unlocks child
        // "ED"+(i+1), so "110000000000" unlocks ED1 and ED2. This pass only unlocks; relocking is
        // left to resetEDCover.
        int iClearCount = 0;
        string strEDSave = PlayerPrefs.GetString("EndingFlg");

        //EDの数が何個クリアされたか取得するためにcountを作る
        //EDは12個分だからそれに達したらブレイクすれば重複処理も起こらない
        for (int i = 0; i < strEDSave.Length; i++)
        {
            if (i > 11)
            {
                break;
            }
            if (strEDSave.Substring(i, 1) == "1")
            {
                goTmp = goStgSelectMenu.transform.Find("Scroll View").gameObject;
                goTmp2 = goTmp.transform.Find("BtnBase").gameObject;
                goTmp3 = goTmp2.transform.Find("ED" + (i + 1)).gameObject;
                goTmp3.transform.Find("Lock").gameObject.SetActive(false);
                goTmp3.transform.Find("StgTitle").gameObject.SetActive(true);
                iClearCount++;
            }
        }

        // Reads the lock objects' current state, so it reflects this pass and any earlier one. An
        // unlocked ED6 shows goDammy2's title and an unlocked ED7 shows goDammy's; if both are
        // locked, nothing changes. No title is hidden here.
        if (goED6.transform.Find("Lock").gameObject.activeSelf && goED7.transform.Find("Lock").gameObject.activeSelf)
        {

        }
        else if (!goED6.transform.Find("Lock").gameObject.activeSelf && !goED7.transform.Find("Lock").gameObject.activeSelf)
        {
            goDammy2.transform.Find("StgTitle").gameObject.SetActive(true);
            goDammy.transform.Find("StgTitle").gameObject.SetActive(true);
        }
        else if (!goED6.transform.Find("Lock").gameObject.activeSelf && goED7.transform.Find("Lock").gameObject.activeSelf)
        {
            goDammy2.transform.Find("StgTitle").gameObject.SetActive(true);
        }
        else if (goED6.transform.Find("Lock").gameObject.activeSelf && !goED7.transform.Find("Lock").gameObject.activeSelf)
        {
            goDammy.transform.Find("StgTitle").gameObject.SetActive(true);
        }
    }

    public void makeStgSelect()
    {
        // The case is the number of cleared stages plus one. For example, ClearStgNum 3 gives case
        // 4 and unlocks stages 1 to 4, and a missing key gives 0, so case 1 opens stage 1. Each
        // case only removes locks and shows titles; none relocks.
        switch (PlayerPrefs.GetInt("ClearStgNum") + 1)
        {
            case 1:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 2:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 3:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 4:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 5:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 6:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg6Btn.transform.Find("Lock").gameObject.SetActive(false);

                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg6Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 7:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg6Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg7Btn.transform.Find("Lock").gameObject.SetActive(false);

                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg6Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg7Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 8:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg6Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg7Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg8Btn.transform.Find("Lock").gameObject.SetActive(false);

                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg6Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg7Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg8Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 9:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg6Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg7Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg8Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg9Btn.transform.Find("Lock").gameObject.SetActive(false);

                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg6Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg7Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg8Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg9Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 10:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg6Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg7Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg8Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg9Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg10Btn.transform.Find("Lock").gameObject.SetActive(false);

                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg6Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg7Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg8Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg9Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg10Btn.transform.Find("StgTitle").gameObject.SetActive(true);

                break;
            case 11:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg6Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg7Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg8Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg9Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg10Btn.transform.Find("Lock").gameObject.SetActive(false);

                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg6Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg7Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg8Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg9Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg10Btn.transform.Find("StgTitle").gameObject.SetActive(true);

                //分岐ストーリーだったらステージ12解禁
                if (PlayerPrefs.GetString("BunkiStg") == "12")
                {
                    // Cases 11 and 12 behave the same: they open stages 1 to 10, and stage 12 only
                    // when "BunkiStg" is "12". Stage 11 is never opened by this switch.
                    goStg12Btn.transform.Find("Lock").gameObject.SetActive(false);
                    goStg12Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                }

                break;
            case 12:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg6Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg7Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg8Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg9Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg10Btn.transform.Find("Lock").gameObject.SetActive(false);

                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg6Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg7Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg8Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg9Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg10Btn.transform.Find("StgTitle").gameObject.SetActive(true);

                //分岐ストーリーだったらステージ12解禁
                if (PlayerPrefs.GetString("BunkiStg") == "12")
                {
                    goStg12Btn.transform.Find("Lock").gameObject.SetActive(false);
                    goStg12Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                }

                break;
            case 13:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg6Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg7Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg8Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg9Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg10Btn.transform.Find("Lock").gameObject.SetActive(false);
                // From case 13 on, stages 12 and 13 open without checking "BunkiStg".
                goStg12Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg13Btn.transform.Find("Lock").gameObject.SetActive(false);

                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg6Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg7Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg8Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg9Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg10Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg12Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg13Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            case 14:
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg2Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg3Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg4Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg5Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg6Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg7Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg8Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg9Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg10Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg12Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg13Btn.transform.Find("Lock").gameObject.SetActive(false);
                goStg14Btn.transform.Find("Lock").gameObject.SetActive(false);

                goStg1Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg2Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg3Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg4Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg5Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg6Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg7Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg8Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg9Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg10Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg12Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg13Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                goStg14Btn.transform.Find("StgTitle").gameObject.SetActive(true);
                break;
            default:
                // Reached for totals outside 1 to 14, such as a negative count or one of 14 or
                // more. It removes stage 1's lock only and does not show its title.
                goStg1Btn.transform.Find("Lock").gameObject.SetActive(false);
                break;
        }

        //11は任意で解除できる
        if (PlayerPrefs.GetString("Stg11Clear") == "1")
        {
            // Stage 11 depends only on "Stg11Clear" being "1", not on the cleared count.
            goStg11Btn.transform.Find("Lock").gameObject.SetActive(false);
            goStg11Btn.transform.Find("StgTitle").gameObject.SetActive(true);
        }

    }


    /// <summary>
    /// For objects that need no reference, such as effects. The instance is parented to goMiddleObj
    /// and not kept, and tmpNull then clears goTmp, goTmp2 and goTmp3, so this must not run between
    /// setPopUp and setPopUpBtnAddFunc.
    /// </summary>
    public void setMiddleObj(string strPrefabPath)
    {
        goTmp = MyMethod.setInstantiate(strPrefabPath);
        MyMethod.setParrent(ref goTmp, ref goMiddleObj);
        tmpNull();
    }
    /// <summary>
    /// Stores the new instance into the caller's field through ref and also returns it; any object
    /// the field held before is left in place, not destroyed.
    /// </summary>
    public GameObject setMiddleObj(string strPrefabPath, ref GameObject goObj)
    {
        goObj = MyMethod.setInstantiate(strPrefabPath);
        MyMethod.setParrent(ref goObj, ref goMiddleObj);
        return goObj;
    }

    /// <summary>
    /// Same pattern as the ref overload of setMiddleObj, with goTopObj as the parent.
    /// </summary>
    protected GameObject setTopObj(string strPrefabPath, ref GameObject goObj)
    {
        goObj = MyMethod.setInstantiate(strPrefabPath);
        MyMethod.setParrent(ref goObj, ref goTopObj);
        return goObj;
    }

    /// <summary>
    /// Same pattern again, with goPannel as the parent.
    /// </summary>
    protected GameObject setPanelObj(string strPrefabPath, ref GameObject goObj)
    {
        goObj = MyMethod.setInstantiate(strPrefabPath);
        MyMethod.setParrent(ref goObj, ref goPannel);
        return goObj;
    }

    void setRecovoryPowerAds()
    {
        // Limits ad-based recovery to three views per half day, taking the current time from
        // BaseNTP.Instance.GetNow's callback. The overlay stays on until that callback finishes.
        goAllNotActive.SetActive(true);
        BaseNTP.Instance.GetNow((System.DateTime? now) =>
        {
            // A null time means the lookup failed, so the error popup is shown and no ad is
            // offered.
            if (now.HasValue)
            {
                var lastTimeString = PlayerPrefs.GetString("AdsLastTimeRecovery", "");
                int adsCounted = PlayerPrefs.GetInt("AdsWatchedCount", 0);

                DateTime lastTime = new DateTime();
                // The last view time is stored as DateTime text and parsed back. A missing or
                // unreadable value goes to the final branch.
                if (!string.IsNullOrEmpty(lastTimeString) && DateTime.TryParse(lastTimeString, out lastTime))
                {
                    if (lastTime.Date == now.Value.Date)
                    {
                        // Both times fall in the same half (hours 0–11 or 12–23) of the same date,
                        // so the saved count applies. With a last view at 09:10 and now 10:30, a
                        // count of 3 shows "AM Play ends", while a count of 2 offers the ad.
                        if ((ConvertToAmPm(lastTime) && ConvertToAmPm(now.Value)) || (!ConvertToAmPm(lastTime) && !ConvertToAmPm(now.Value)))
                        {
                            if (adsCounted >= 3)
                            {
                                var am_pm_now = (ConvertToAmPm(now.Value)) ? "AM" : "PM";
                                ShowPopupOk(am_pm_now + " Play ends\nPlease wait to the next time!", null);
                            }
                            else
                            {
                                ShowWatchAds(now.Value);
                            }
                        }else
                        {
                            // Same date but the other half, for example a last view at 09:10 and
                            // now 13:00: the counter restarts at 0 before the ad is offered.
                            PlayerPrefs.SetInt("AdsWatchedCount", 0);
                            PlayerPrefs.Save();
                            ShowWatchAds(now.Value);
                        }
                    }
                    else
                    {
                        // A different calendar date also restarts the counter at 0.
                        PlayerPrefs.SetInt("AdsWatchedCount", 0);
                        PlayerPrefs.Save();
                        ShowWatchAds(now.Value);
                    }
                }
                else
                {
                    // With no usable saved time, the current time is stored at once, before any ad
                    // is watched, and the count is left as it is.
                    PlayerPrefs.SetString("AdsLastTimeRecovery", now.ToString());
                    PlayerPrefs.Save();
                    ShowWatchAds(now.Value);
                }
            }
            else
            {
                ShowPopupError("Cannot get data!\nPlease, Check internet connection", null);
            }
            // Runs at the end of the callback on every path, so the overlay comes off whether an
            // ad offer, a limit message or an error popup follows.
            goAllNotActive.SetActive(false);
        }, false);
        
    }

    /// <summary>
    /// リカバーする(ダンゴか煎餅イラスト、バツ)
    /// </summary>
    public void setRecovoryPower()
    {
        // Ignored while the shared popup slot is in use, so repeated taps on the gauge cannot
        // stack popups.
        if (goPopUp != null)
        {
            return;
        }
        AudioManager.instance._Play("button");

        // With at least one ticket of either kind, the item popup opens only when the gauge is not
        // exactly 1; a full gauge only plays the button sound. With no tickets the shop opens
        // instead.
        if (AppManager.instance.iKaifukuTicketNum != 0 || AppManager.instance.iKaifukuSenbeiTicketNum != 0)
        {
            if (goPowerGauge.GetComponent<UISprite>().fillAmount != 1)
            {
                //リカバーアイテム使用で回復
                setPopUp("Will you recover you Spiritual stamina by using items?", "Recovery", "");
                setPopUpBtnAddFunc("Recovory", "", "");
            }
        }
        else
        {
            //回復アイテムを持っていない場合はショップへ
            showShopMenu();
        }
    }


    /// <summary>
    /// Builds its own popup outside goPopUp and wires it with NGUI listeners. YesButton is called
    /// without a null check and the popup stays open after Yes, so the Yes action has to close or
    /// replace it. No runs the optional action and destroys the popup.
    /// </summary>
    void ShowPopupYesNo(string content, Action YesButton, Action NoButton)
    {
        var popup = NGUITools.AddChild(goMiddleObj, Resources.Load("Common/PopUp") as GameObject);
        popup.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = content;
        popup.transform.Find("YesNo").gameObject.SetActive(true);
        UIEventListener.Get(popup.transform.Find("YesNo/Yes").gameObject).onClick = delegate (GameObject sender)
        {
            YesButton();
        };
        UIEventListener.Get(popup.transform.Find("YesNo/No").gameObject).onClick = delegate (GameObject sender)
        {
            if (NoButton != null)
            {
                NoButton();
            }
            NGUITools.Destroy(popup);
        };
    }

    /// <summary>
    /// OK runs the optional action and then destroys this popup; goPopUp is not touched.
    /// </summary>
    void ShowPopupOk(string content, Action OKButton)
    {
        var popup = NGUITools.AddChild(goMiddleObj, Resources.Load("Common/PopUp") as GameObject);
        popup.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = content;
        var okObj = popup.transform.Find("OK").gameObject;
        okObj.SetActive(true);
        UIEventListener.Get(okObj).onClick = delegate (GameObject sender)
        {
            if (OKButton != null)
            {
                OKButton();
            }
            NGUITools.Destroy(popup);
        };
    }

    /// <summary>
    /// Uses the "batu" close object as the only button. Closing runs the optional action and
    /// destroys the popup.
    /// </summary>
    void ShowPopupError(string content, Action CloseButton)
    {
        var popup = NGUITools.AddChild(goMiddleObj, Resources.Load("Common/PopUp") as GameObject);
        popup.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = content;
        var closeObj = popup.transform.Find("batu").gameObject;
        closeObj.SetActive(true);
        UIEventListener.Get(closeObj).onClick = delegate (GameObject sender)
        {
            if (CloseButton != null)
            {
                CloseButton();
            }
            NGUITools.Destroy(popup);
        };
    }

    void ShowWatchAds(DateTime now)
    {
        // The now value captured by the lambdas below is what gets saved as the last view time
        // when the ad finishes, not the moment it finished.
        var popup = NGUITools.AddChild(goMiddleObj, Resources.Load("Common/PopUp") as GameObject);
        popup.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = "If you watch video ad, Your Sutamina will recovery 3%\nDo you want to watch ad?\n※You can watch max 3 times on AM time and 3 times on PM time";
        popup.transform.Find("YesNo").gameObject.SetActive(true);
        UIEventListener.Get(popup.transform.Find("YesNo/Yes").gameObject).onClick = delegate (GameObject sender)
        {
            // Finished counts the view, stores the time, adds 0.03 to the gauge through
            // setKaifukuPower and closes this popup. Started schedules the reset of
            // bMovieRewardPlaying.
            TelvovoAdsManager.Instance.MovieAdsCallBack = (MovieAdsStatus status) =>
            {
                if (status == MovieAdsStatus.Finished)
                {
                    int adsCounted = PlayerPrefs.GetInt("AdsWatchedCount", 0);
                    adsCounted++;
                    PlayerPrefs.SetInt("AdsWatchedCount", adsCounted);
                    PlayerPrefs.SetString("AdsLastTimeRecovery", now.ToString());
                    PlayerPrefs.Save();

                    setKaifukuPower();
                    NGUITools.Destroy(popup);
                }
                if (status == MovieAdsStatus.Started)
                {
                    //skip reward in 0.5s to skip state
                    StartCoroutine(_Wait_A_Second());
                }
            };
            TelvovoAdsManager.Instance.PlayMovieAds();
            // The flag is raised right after the ad is asked to play, and _Wait_A_Second clears it
            // 0.5 s after the ad reports Started.
            AppManager.instance.bMovieRewardPlaying = true;
        };
        // No just closes this popup without touching the count or the saved time.
        UIEventListener.Get(popup.transform.Find("YesNo/No").gameObject).onClick = delegate (GameObject sender)
        {
            NGUITools.Destroy(popup);
        };
    }

    IEnumerator _Wait_A_Second()
    {
        yield return new WaitForSeconds(0.5f);
        AppManager.instance.bMovieRewardPlaying = false;
    }

    //true = AM, false = PM
    bool ConvertToAmPm(System.DateTime date)
    {
        // Hours 0 to 11 count as AM, so 11:59 gives true and 12:00 gives false.
        if (date.Hour <= 11)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 回復してください表示
    /// </summary>
    /// <param name="strArrArgs">回復量（"1.0"は団子、"0.2"は煎餅）</param>
    public void startRecovoryPower(string[] strArrArgs)
    {
        //maruni
        AudioManager.instance._Play("get");
        // The flash effect uses the setMiddleObj overload that keeps no reference, and it runs
        // before setPopUp because that overload clears goTmp, goTmp2 and goTmp3.
        goParticle.SetActive(true);
        setMiddleObj("Effect/FlashOne");

        // The item popup is replaced by the success popup before the tickets change. Its OK
        // returns to the stage select through resetPopUpStgSelect.
        Destroy(goPopUp);
        goPopUp = null;
        setPopUp("Your Spiritual stamina had recovered!", "OK", "");
        setPopUpBtnAddFunc("RecovoryAfter", "", "");

        //アイテム回復の場合引かれる数は必ず1
        if (strArrArgs[0] == "1.0")
        {
            // The argument string picks the ticket here and supplies the amount below. "1.0"
            // spends a dango and "0.2" a senbei, and each new count is written to PlayerPrefs and
            // its label.
            AppManager.instance.iKaifukuTicketNum--;
            PlayerPrefs.SetInt("kaifuku_ticket_dango", AppManager.instance.iKaifukuTicketNum);
            goDangoNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuTicketNum.ToString();
        }
        else if (strArrArgs[0] == "0.2")
        {
            AppManager.instance.iKaifukuSenbeiTicketNum--;
            PlayerPrefs.SetInt("kaifuku_ticket_senbei", AppManager.instance.iKaifukuSenbeiTicketNum);
            goSenbeiNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuSenbeiTicketNum.ToString();
        }

        // For example, a gauge of 0.3 plus "0.2" gives 0.5, which is saved and shown as "50/100";
        // PlayerPrefs.Save runs after the label update.
        goPowerGauge.GetComponent<UISprite>().fillAmount += (float.Parse(strArrArgs[0]));

        float fPowerNow = goPowerGauge.GetComponent<UISprite>().fillAmount;
        fPowerNow = setMarumeProccese(fPowerNow);
        PlayerPrefs.SetFloat("Sutamina", fPowerNow);
        fPowerNow = fPowerNow * 100;
        goPowerText.GetComponent<UILabel>().text = fPowerNow.ToString() + "/100";
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Rounds to two decimals only when the value's text is longer than three characters. "0.5" and
    /// "1" pass through unchanged, "0.47" rounds to itself, and a float sum printed as "0.2999999"
    /// becomes 0.3.
    /// </summary>
    float setMarumeProccese(float fTargetNum)
    {
        //数値分岐処理 --
        if (fTargetNum.ToString().Length > 3)
        {
            //2桁丸め込み
            fTargetNum = (float)System.Math.Round(fTargetNum, 2);
            return fTargetNum;
        }
        else
        {
            return fTargetNum;
        }
    }

    /// <summary>
    /// gauge数値保持
    /// </summary>
    void savePower()
    {
        // Shared by the quit and pause hooks. It calls PlayerPrefs.Save so the rounded gauge value
        // reaches disk even if the app is stopped while paused.
        float fPowerNow = goPowerGauge.GetComponent<UISprite>().fillAmount;
        fPowerNow = setMarumeProccese(fPowerNow);

        PlayerPrefs.SetFloat("Sutamina", fPowerNow);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// gauge数値保持(アプリケーション起動終了)
    /// </summary>
    void OnApplicationQuit()
    {
        savePower();
    }

    /// <summary>
    /// gauge数値保持(アプリケーションを閉じる)
    /// </summary>
    /// <param name="bStatus">If set to <c>true</c> b status.</param>
    void OnApplicationPause(bool bStatus)
    {
        // Only the pausing call (true) saves; resuming passes false and does nothing.
        if (bStatus)
        {
            savePower();
        }
    }

    /// <summary>
    /// 初期化ボタンを押した時の システム
    /// </summary>
    public void All_delete()
    {
        //--------
        string eventName = "Mypage_Relese";

        // Sends a "Mypage_Relese" analytics event carrying iProfileNum under "SyokikaBtn" before
        // anything is reset.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("SyokikaBtn", AppManager.instance.iProfileNum);

        Analytics.CustomEvent(eventName, parameters);
        //--------

        AudioManager.instance._Play("button");

        Destroy(goPopUp);
        goPopUp = null;

        // The confirmation replaces the Yes/No popup first, so the keys below are cleared while it
        // shows. Its OK closes through resetPopUp.
        setPopUp("Your game data has formatted.", "OK", "");
        setPopUpBtnAddFunc("ShokikaAfter", "", "");

        // With these keys deleted, GetInt returns 0: the stage select falls to case 1, which opens
        // stage 1 only, and no interrupted stage is offered.
        PlayerPrefs.DeleteKey("ClearStgNum");
        PlayerPrefs.DeleteKey("PlayingGame");
        //アーカイブニューフラグ
        PlayerPrefs.SetString("ArchiveNew", "");
        //ギャラリーニューフラグ
        PlayerPrefs.SetString("GalleryNew", "");

        // The flag strings return to "0" strings of the lengths the screens read: 14 archive items
        // and 12 endings, plus 9 characters for each gallery string. The purchase keys are not
        // touched.
        PlayerPrefs.SetString("ArchiveItem", "00000000000000");
        PlayerPrefs.SetString("EndingFlg", "000000000000");

        PlayerPrefs.SetString("GalleryCard1Flg", "000000000");
        PlayerPrefs.SetString("GalleryCard2Flg", "000000000");

        PlayerPrefs.SetString("Stg11Clear", "");
        PlayerPrefs.SetString("BunkiStg", "");
        PlayerPrefs.SetString("item33get", "");
        PlayerPrefs.SetString("item28get", "");
        PlayerPrefs.SetString("IwaBroken", "");
        PlayerPrefs.SetString("KagamiGet", "");
        PlayerPrefs.SetString("Stg1Voice", "");
        //-------- Low Cost Plus
        PlayerPrefs.SetString("soredemoSiritai", "");
        //-------- Low Cost Plus

        PlayerPrefs.Save();

        // makeStgSelect reads only the "Stg11Clear" key emptied above, not this in-memory flag.
        AppManager.instance.bStg11Clear = true;

        //ステージ、ED表示リセット
        resetStgCover();
        // The unlock passes never relock, so the on-screen locks are restored here to match the
        // cleared data.
        resetEDCover();
    }

    public void resetStgCover()
    {
        // Relocks stages 2 to 14, stage 11 included. Stage 1 stays open, and any StgTitle objects
        // shown earlier stay visible.
        goStg2Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg3Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg4Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg5Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg6Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg7Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg8Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg9Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg10Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg11Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg12Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg13Btn.transform.Find("Lock").gameObject.SetActive(true);
        goStg14Btn.transform.Find("Lock").gameObject.SetActive(true);
    }

    public void resetEDCover()
    {
        // Relocks all twelve endings; the titles that makeEDSelect showed are left as they are.
        goED1.transform.Find("Lock").gameObject.SetActive(true);
        goED2.transform.Find("Lock").gameObject.SetActive(true);
        goED3.transform.Find("Lock").gameObject.SetActive(true);
        goED4.transform.Find("Lock").gameObject.SetActive(true);
        goED5.transform.Find("Lock").gameObject.SetActive(true);
        goED6.transform.Find("Lock").gameObject.SetActive(true);
        goED7.transform.Find("Lock").gameObject.SetActive(true);
        goED8.transform.Find("Lock").gameObject.SetActive(true);
        goED9.transform.Find("Lock").gameObject.SetActive(true);
        goED10.transform.Find("Lock").gameObject.SetActive(true);
        goED11.transform.Find("Lock").gameObject.SetActive(true);
        goED12.transform.Find("Lock").gameObject.SetActive(true);
    }

    /// <summary>
    /// デバック用
    /// </summary>
    public void All_kaihou()
    {
        AudioManager.instance._Play("button");

        // Marks every archive item, ending and gallery card as obtained and sets ClearStgNum to
        // 13. makeStgSelect turns that into case 14, which opens every numbered stage except 11,
        // and stage 11 opens through "Stg11Clear". Only the last value goes through PPManager, and
        // PlayerPrefs.Save is not called here.
        PlayerPrefs.SetString("ArchiveItem", "11111111111111");
        PlayerPrefs.SetString("EndingFlg", "111111111111");
        PlayerPrefs.SetString("GalleryCard1Flg", "111111111");
        PlayerPrefs.SetString("GalleryCard2Flg", "111111111");
        PlayerPrefs.SetString("Stg11Clear", "1");

        PPManager.instance.setPP("ClearStgNum", 13);
    }


    void resetPopUpStgSelect()
    {
        // Returns from a popup to a rebuilt stage select. It turns the backdrop and menu on and
        // reruns both unlock passes, so the current data shows. It also restores the header, hides
        // the particle effect and clears the popup slot.
        AudioManager.instance._Play("cancel");

        goPopUpBack.SetActive(true);
        goStgSelectMenu.SetActive(true);
        makeEDSelect();
        makeStgSelect();
        goHeaderBack.SetActive(true);
        if (goParticle.activeSelf)
        {
            goParticle.SetActive(false);
        }
        Destroy(goPopUp);
        goPopUp = null;
    }

    void resetPopUpNo()
    {
        AudioManager.instance._Play("cancel");

        // Storing 100 makes setStgSelectMenu read "nothing pending" and open the menu. tmpNull and
        // the popup destroy come after the rebuild, which reused goTmp.
        PlayerPrefs.SetInt("PlayingGame", 100);
        setStgSelectMenu();
        makeEDSelect();
        makeStgSelect();

        goTmp = goStgSelectMenu.transform.Find("Scroll View").gameObject;
        goTmp.GetComponent<UIScrollView>().ResetPosition();

        tmpNull();
        Destroy(goPopUp);
        goPopUp = null;
    }



    void resetPopUp()
    {
        // Generic close: restores the header, hides the particle, gray screen and backdrop if
        // shown, and clears the popup slot. It reopens no menu.
        AudioManager.instance._Play("cancel");

        goHeaderBack.SetActive(true);
        if (goParticle.activeSelf)
        {
            goParticle.SetActive(false);
        }

        if (goGrayScreen.activeSelf)
        {
            goGrayScreen.SetActive(false);
        }

        if (goPopUpBack.activeSelf)
        {
            goPopUpBack.SetActive(false);
        }

        Destroy(goPopUp);
        goPopUp = null;
    }

    void resetPopUpHint()
    {
        AudioManager.instance._Play("cancel");

        //ヒントを見る時に表示していたポップアップ
        Destroy(goPopUp);
        goPopUp = null;
    }

    void resetPopUpSSAfter()
    {
        // Reopens the shop that showSSExplain hid, then hides the particle effect and clears the
        // popup slot.
        AudioManager.instance._Play("cancel");

        showShopMenu();
        if (goParticle.activeSelf)
        {
            goParticle.SetActive(false);
        }
        Destroy(goPopUp);
        goPopUp = null;
    }

    /// <summary>
    /// Clears the scratch references shared by setPopUp, setPopUpBtnAddFunc and the unlock passes.
    /// </summary>
    protected void tmpNull()
    {
        goTmp = null;
        goTmp2 = null;
        goTmp3 = null;
    }

    /// <summary>
    /// 残機を確認しよっか。
    /// </summary>
    /// <param name="strArrArgs">String arguments.</param>
    void startGamePop(string[] strArrArgs)
    {
        // The arguments are {stage number, cost fraction}. With the unlimited purchase the
        // confirmation is skipped and startGameStart runs at once; the string-name StartCoroutine
        // passes the whole array as its single argument.
        if (PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "1")
        {
            goStgSelectMenu.SetActive(false);
            goPopUpBack.SetActive(false);
            StartCoroutine("startGameStart", strArrArgs);
        }
        else
        {
            AudioManager.instance._Play("button");

            goStgSelectMenu.SetActive(false);
            goPopUpBack.SetActive(false);
            // For {"3", "0.2"} the message joins the stage 3 title, "Spiritual stamina", 20 and
            // the closing sentence, with no spaces added between the parts.
            setPopUp(makeStgTitleText(strArrArgs[0]) + "Spiritual stamina" + (float.Parse(strArrArgs[1]) * 100) + "Use Spiritual stamina to play the game.", "YesNo", "Red");
            setPopUpBtnAddFunc("startGamePop", strArrArgs[0], strArrArgs[1]);

            // Raises the popup's GrayScreen to depth 9 and hides the header; resetPopUpStgSelect
            // and resetPopUp show the header again.
            goPopUp.transform.Find("GrayScreen").gameObject.GetComponent<UISprite>().depth = 9;

            goHeaderBack.SetActive(false);
        }
    }

    string makeStgTitleText(string strStgNum)
    {
        // Maps "1" to "14" to the stage titles used in the confirmation text; any other value
        // yields an empty string.
        string strReturn = "";

        switch(strStgNum)
        {
            case "1":
                strReturn = "Yotsume Shrine";
                break;
            case "2":
                strReturn = "The purification fountain";
                break;
            case "3":
                strReturn = "Ryumon-gate";
                break;
            case "4":
                strReturn = "Tokyo";
                break;
            case "5":
                strReturn = "The Sagara";
                break;
            case "6":
                strReturn = "A scroll";
                break;
            case "7":
                strReturn = "A brush and ink";
                break;
            case "8":
                strReturn = "An effigy";
                break;
            case "9":
                strReturn = "Shigen-gaeri";
                break;
            case "10":
                strReturn = "Yotsume God";
                break;
            case "11":
                strReturn = "The farewell";
                break;
            case "12":
                strReturn = "The past of Sagara";
                break;
            case "13":
                strReturn = "Yuma";
                break;
            case "14":
                strReturn = "Tagata";
                break;
        }

        return strReturn;
    }

    void call_history()
    {
        
    }

    void showShopMenu()
    {
        //AdView出さないようにする
        AdsManager.instance.ApplicationPauseAdView = false;

        //--------
        string eventName = "Mypage_Relese";

        // Logs a "Mypage_Relese" event with "showShopMenu" set to "1", then closes any open shared
        // popup before showing the shop.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("showShopMenu", "1");

        Analytics.CustomEvent(eventName, parameters);
        //--------

        AudioManager.instance._Play("button");

        //ポップアップが開いていたら閉じる
        if (goPopUp != null)
        {
            Destroy(goPopUp);
            goPopUp = null;
        }
        

        goKakinMenu.SetActive(true);
        goGrayScreen.SetActive(true);

        // The labels are not in item order: label 2 takes strItem6Price, and labels 3 to 6 take
        // strItem2Price to strItem5Price. chkKakinPurchased then overwrites the owned ones, and
        // chkAllNonActiveBtn may mark the set as owned.
        goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItem1Price;
        goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItem6Price;
        goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItem2Price;
        goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItem3Price;
        goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItem4Price;
        goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItem5Price;

        chkKakinPurchased();

        chkAllNonActiveBtn();
    }

    void closeShopMenu()
    {
        // Turns the ad view back on only while the no-ad flag is false, undoing the switch-off in
        // showShopMenu.
        AudioManager.instance._Play("cancel");

        //AdView出してたら戻す
        if (!AppManager.instance.bkakinNoAd)
        {
            AdsManager.instance.ApplicationPauseAdView = true;
        }
        
        goKakinMenu.SetActive(false);
        goGrayScreen.SetActive(false);
    }

    void showSS()
    {
        // Puts a new SSSet under goMiddleObj into goSSSet. "Lockmoji" hides only when "EndingFlg"
        // is exactly twelve "1" characters, and closeSS later destroys whatever goSSSet holds.
        AudioManager.instance._Play("button");

        setMiddleObj("Common/SSSet", ref goSSSet);
        if (PlayerPrefs.GetString("EndingFlg") == "111111111111")
        {
            goSSSet.transform.Find("Lockmoji").gameObject.SetActive(false);
        }

        goGrayScreen.SetActive(true);
    }

    void showSSExplain()
    {
        // Hides the shop and shows the explanation; its OK (resetPopUpSSAfter) reopens the shop.
        AudioManager.instance._Play("button");

        goKakinMenu.SetActive(false);

        setPopUp("◆What's The Special Short Stories?\n◆ It's an additional content that is for fans who want to enjoy Yotsudme God more. Please go to SHOP and press [Buy Stories]! After you watch all the endings, the Special Short Stories will be released.\nWe have a special set that contains the background stories of the 9 characters.", "OK", "");
        setPopUpBtnAddFunc("SSExplainAfter", "", "");
    }

    void closeSS()
    {
        // Destroys the panel that goSSSet refers to at this moment, clears the field and hides the
        // gray screen.
        AudioManager.instance._Play("cancel");

        Destroy(goSSSet);
        goSSSet = null;
        goGrayScreen.SetActive(false);
    }

    void showHint(string[] strArrArgs)
    {

        // strArrArgs[0] is the entry name: ED1 to ED12 except ED6, or Stg10, Stg11, Stg12 or
        // Stg14. Each shows a one-line hint whose OK returns to the stage select through
        // resetPopUpStgSelect. Other names show no popup.
        AudioManager.instance._Play("button");

        goStgSelectMenu.SetActive(false);

        switch (strArrArgs[0])
        {
            case "ED1":
                setPopUp("The way for a fool who forgot the promise.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED2":
                setPopUp("The way for a person who wasn't able to answer what was the most important thing for her.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED3":
                setPopUp("The way for a person who shook everything from her mind.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "Stg10":
                setPopUp("The way for a person who bravely tries to pursue the truth and replied 'two times' to the voice that asked for help.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED4":
                setPopUp("The way for a merciful, stupid person who forgot the promise.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED5":
                setPopUp("The way for a person who didn't know how to resist.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "Stg11":
                setPopUp("The way for a person who devoted the 'copy'.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED7":
                setPopUp("The way for a person who knew the truth and lost the place after watching ED3 and ED6.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "Stg12":
                setPopUp("The way for a person who solved the mystery of 'Protection' after watching ED3, ED5, ED6 and ED7.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED8":
                setPopUp("The way for a person with independence.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED9":
                setPopUp("The way for a person who lives together with it.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "Stg14":
                setPopUp("The way for a person in front of the 'mirror' after watching ED8 or ED9.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED10":
                setPopUp("The way for a person who didn't know how to resist.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED11":
                setPopUp("Gain the saint sword before you stand in front of the 'mirror'. The way will open with the 'copy'.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            case "ED12":
                setPopUp("Gain the saint sword before you stand in front of the 'mirror'. The way will open with the 'copy'.", "OK", "");
                setPopUpBtnAddFunc("HintAfter", "", "");
                break;

            default:
                break;
        }
    }

    void showSShatena()
    {
        AudioManager.instance._Play("button");

        // Owners go straight to the SSSet panel; everyone else gets a Yes/No whose Yes opens the
        // shop.
        if (PPManager.instance.getPPPurchase("yotumegami_eng_short_story") == "1")
        {
            setMiddleObj("Common/SSSet", ref goSSSet);
        }
        else
        {
            setPopUp("You can buy Special Short Stories at SHOP. Would you like to go to SHOP?", "YesNo", "");
            setPopUpBtnAddFunc("SShatena", "", "");
        }
    }

    /// <summary>
    /// ショートストーリーへ移行
    /// </summary>
    /// <returns>The move to short story.</returns>
    /// <param name="strArrArgs">String arguments.</param>
    protected IEnumerator scGoToShortStory(string[] strArrArgs)
    {
        // strArrArgs[0] is a profile number. After a three-second fade-out prefab it is stored
        // with bProfileFlg, and "Game" is loaded. int.Parse throws on non-numeric text. Stamina is
        // not saved on this path.
        goAllNotActive.SetActive(true);
        setMiddleObj("Common/FadeOut");
        AudioManager.instance._Play("button");

        yield return new WaitForSeconds(3.0f);

        AppManager.instance.iProfileNum = int.Parse(strArrArgs[0]);
        AppManager.instance.bProfileFlg = true;
        AppManager.instance.strLoadScene = "Game";
        AppManager.instance.setMoveScene("Load");
    }

    //DEBUG START ------------------------------

    //デバック用 meter減らない
    void debugPuratina()
    {
        // GameObject.Find returns only active objects, so "Gauge" and "GaugeText" must be active
        // when this runs.
        GameObject.Find("Gauge").GetComponent<UISprite>().fillAmount = 1f;
        GameObject.Find("GaugeText").GetComponent<UILabel>().text = "∞";

        //--------------
        PPManager.instance.setPPPurchase("yotumegami_eng_platinum_set");
        PPManager.instance.setPPPurchase("yotumegami_eng_mugen_odango");
        PPManager.instance.setPPPurchase("yotumegami_eng_short_story");
        PPManager.instance.setPPPurchase("yotumegami_eng_skip");
        PPManager.instance.setPPPurchase("yotumegami_eng_noad");

        // Every price string is replaced by strItemPurchased, so all six shop items show as owned.
        AppManager.instance.strItem1Price = AppManager.instance.strItemPurchased;
        AppManager.instance.strItem2Price = AppManager.instance.strItemPurchased;
        AppManager.instance.strItem3Price = AppManager.instance.strItemPurchased;
        AppManager.instance.strItem4Price = AppManager.instance.strItemPurchased;
        AppManager.instance.strItem5Price = AppManager.instance.strItemPurchased;
        AppManager.instance.strItem6Price = AppManager.instance.strItemPurchased;

        goDango.SetActive(false);
        goSenbei.SetActive(false);


        goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
        goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
        goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
        goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
        goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
        goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

        // Disables the colliders on all six lock objects, so no shop button takes further taps.
        goKakinBtn1Lock.transform.GetComponent<BoxCollider>().enabled = false;
        goKakinBtn2Lock.transform.GetComponent<BoxCollider>().enabled = false;
        goKakinBtn3Lock.transform.GetComponent<BoxCollider>().enabled = false;
        goKakinBtn4Lock.transform.GetComponent<BoxCollider>().enabled = false;
        goKakinBtn5Lock.transform.GetComponent<BoxCollider>().enabled = false;
        goKakinBtn6Lock.transform.GetComponent<BoxCollider>().enabled = false;

        goSSSet.transform.Find("Lock").gameObject.SetActive(false);
    }

    void debugMugenDango()
    {
        // Sets the in-memory flag and the purchase key together: chkAllNonActiveBtn reads the
        // flag, while Start and startGameStart read the key.
        AppManager.instance.bMugenDango = true;
        PPManager.instance.setPPPurchase("yotumegami_eng_mugen_odango");

        GameObject.Find("Gauge").GetComponent<UISprite>().fillAmount = 1f;
        GameObject.Find("GaugeText").GetComponent<UILabel>().text = "∞";

        GameObject.Find("Dango").SetActive(false);
        GameObject.Find("Senbei").SetActive(false);

        AppManager.instance.strItem2Price = AppManager.instance.strItemPurchased;

        goKakinBtn2Lock.transform.GetComponent<BoxCollider>().enabled = false;
        goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
        goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
    }

    void debugSS()
    {
        // The short story maps to label 4 and button 4, matching chkKakinPurchased.
        PPManager.instance.setPPPurchase("yotumegami_eng_short_story");
        AppManager.instance.strItem3Price = AppManager.instance.strItemPurchased;

        goKakinBtn4Lock.transform.GetComponent<BoxCollider>().enabled = false;
        goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
        goSSSet.transform.Find("Lock").gameObject.SetActive(false);
    }

    void debugNoAd()
    {
        // The no-ad item maps to label 6 and button 6; the flag it raises is what closeShopMenu
        // and chkAllNonActiveBtn read.
        PPManager.instance.setPPPurchase("yotumegami_eng_noad");
        AppManager.instance.strItem5Price = AppManager.instance.strItemPurchased;

        goKakinBtn6Lock.transform.GetComponent<BoxCollider>().enabled = false;
        goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

        if (!AppManager.instance.bkakinNoAd)
        {
            AppManager.instance.bkakinNoAd = true;
        }
    }

    void debugSkip()
    {
        // The skip item maps to label 5 and button 5; the flag is what chkAllNonActiveBtn reads.
        AppManager.instance.bkakinSkipBtn = true;
        PPManager.instance.setPPPurchase("yotumegami_eng_skip");
        AppManager.instance.strItem4Price = AppManager.instance.strItemPurchased;

        goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

        goKakinBtn5Lock.transform.GetComponent<BoxCollider>().enabled = false;
    }

    void debugDango()
    {
        // Adds one dango ticket and writes it to PlayerPrefs without calling Save; the label is
        // found by the name "DangoKazu".
        AppManager.instance.iKaifukuTicketNum += 1;
        GameObject.Find("DangoKazu").GetComponent<UILabel>().text = AppManager.instance.iKaifukuTicketNum.ToString();
        PlayerPrefs.SetInt("kaifuku_ticket_dango", AppManager.instance.iKaifukuTicketNum);
    }
    //DEBUG END ------------------------------

    /// <summary>
    /// FirstKidou=""の時のDEFAULTのユーザー保存データ作成
    /// </summary>
    void initSavePrefs()
    {
        // Writes first-launch defaults: "0" unlock strings of the lengths the screens read, "0"
        // purchase flags, a stamina value and zeroed date parts. Save flushes them at once.
        PlayerPrefs.SetString("ArchiveItem", "00000000000000");
        PlayerPrefs.SetString("EndingFlg", "000000000000");//clear
        PlayerPrefs.SetString("GalleryCard1Flg", "000000000");
        PlayerPrefs.SetString("GalleryCard2Flg", "000000000");
        PlayerPrefs.SetString("Stg11Clear", "0");

        //サブスクリプション
        PlayerPrefs.SetString("yotumegami_eng_mugen_odango", "0");
        //短編
        PlayerPrefs.SetString("yotumegami_eng_short_story", "0");
        //シキタリスキップ
        PlayerPrefs.SetString("yotumegami_eng_skip", "0");
        //広告削除
        PlayerPrefs.SetString("yotumegami_eng_noad", "0");

        //スタミナゲージ満タン
        PlayerPrefs.SetFloat("Sutamina", 100);

        //日付保存
        PlayerPrefs.SetInt("BeforeYear", 0);
        PlayerPrefs.SetInt("BeforeMonth", 0);
        PlayerPrefs.SetInt("BeforeDay", 0);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// kakin購入したものによって状態を維持する関数
    /// </summary>
    void chkKakinPurchased()
    {
        // Item-to-button map: the platinum set covers all six, unlimited dango covers labels and
        // buttons 2 and 3, the short story 4, skip 5 and no-ad 6. It only disables buttons and
        // marks labels, never the reverse.
        if (PPManager.instance.getPPPurchase("yotumegami_eng_platinum_set") == "1")
        {
            //プラチナセット
            goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

            goKakinBtn1Lock.GetComponent<BoxCollider>().enabled = false;
            goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
            goKakinBtn3Lock.GetComponent<BoxCollider>().enabled = false;
            goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
            goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
            goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            if (PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "1")
            {
                goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

                goKakinBtn2Lock.transform.GetComponent<BoxCollider>().enabled = false;
                goKakinBtn3Lock.transform.GetComponent<BoxCollider>().enabled = false;
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_short_story") == "1")
            {
                goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                goKakinBtn4Lock.transform.GetComponent<BoxCollider>().enabled = false;
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_skip") == "1")
            {
                goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                goKakinBtn5Lock.transform.GetComponent<BoxCollider>().enabled = false;
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_noad") == "1")
            {
                goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                goKakinBtn6Lock.transform.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// 全アイテム購入済みならプラチナセットのボタンを無効化
    /// </summary>
    void chkAllNonActiveBtn()
    {
        // Needs the three in-memory flags (no-ad, skip, unlimited dango), the short-story key and
        // a false bPlatinaSet. Then the set's label reads as owned and its button takes no taps.
        if (AppManager.instance.bkakinNoAd && AppManager.instance.bkakinSkipBtn && AppManager.instance.bMugenDango && PPManager.instance.getPPPurchase("yotumegami_eng_short_story") == "1" && !AppManager.instance.bPlatinaSet)
        {
            goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goKakinBtn1Lock.transform.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// あり管詳細ボタン
    /// </summary>
    void showArisuDetail()
    {
        // Opens the detail panel over the gray screen; closeArisuDetail reverses both and clears
        // the field.
        AudioManager.instance._Play("button");
        setMiddleObj("Common/arisuDetail", ref goArisuDetail);
        goGrayScreen.SetActive(true);
    }

    /// <summary>
    /// あり管詳細閉じる
    /// </summary>
    void closeArisuDetail()
    {
        AudioManager.instance._Play("cancel");
        goGrayScreen.SetActive(false);
        Destroy(goArisuDetail);
        goArisuDetail = null;
    }

    public IEnumerator scGoToTitle()
    {
        // The same four-second fade as the game starts, then "Title" is loaded through the "Load"
        // scene. Stamina is not saved here.
        goAllNotActive.SetActive(true);
        goFade.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        AppManager.instance.strLoadScene = "Title";
        AppManager.instance.setMoveScene("Load");
    }

    void shoPopUpAppGetMovie()
    {
        // Creates the ForHintToMove panel only while the popup slot is free, so repeated taps do
        // not stack it.
        if ( goPopUp == null ) setMiddleObj( "Common/ForHintToMove", ref goPopUp );
    }

    void moveAppGetLink()
    {
        // Opens the external page with Application.OpenURL, then destroys the panel held in
        // goPopUp and clears the slot.
        Application.OpenURL ("http://appget.com/c/capture/194517/yotsumegami/");
        Destroy( goPopUp );
        goPopUp = null;
    }

    void showMovie()
    {
    }

    public void ctrlPopUpAfterMovieCM()
    {
        // Expects goPopUp to hold the ForHintToMove panel with PopUpMessage, ToHint and show
        // children. It swaps the message and the buttons, and an empty slot throws.
        goPopUp.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = "Thank you for watching the movie!";
        goPopUp.transform.Find("ToHint").gameObject.SetActive(true);
        goPopUp.transform.Find("show").gameObject.SetActive(false);
    }

    public void ShowInternetPopup(Action Retry)
    {
        // Retry runs before the popup is destroyed and is called without a null check, so it must
        // not be null.
        var popup = NGUITools.AddChild(goMiddleObj, Resources.Load("Common/PopUp") as GameObject);
        popup.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = "There is no internet connection.\nPlease check the internet connection";
        popup.transform.Find("OK").gameObject.SetActive(true);
        UIEventListener.Get(popup.transform.Find("OK").gameObject).onClick = delegate (GameObject sender)
        {
            Retry();
            NGUITools.Destroy(popup);
        };
    }

    /// <summary>
    /// Adds 3 points (0.03 of a full gauge) to the gauge and shows the result. Example: a gauge of
    /// 0.47 becomes about 0.5, labelled "50/100". Nothing is saved here. The new value reaches
    /// PlayerPrefs at the next savePower or game start, which read the gauge.
    /// </summary>
    public void setKaifukuPower()
    {
        float fPowerNow = goPowerGauge.GetComponent<UISprite>().fillAmount;

        //加算式
        fPowerNow += 0.03f;
        goPowerGauge.GetComponent<UISprite>().fillAmount = setMarumeProccese(fPowerNow);

        // The label is computed from the sprite's stored value, so it shows what the gauge holds
        // after rounding.
        float fPowerPercent = goPowerGauge.GetComponent<UISprite>().fillAmount * 100;
        goPowerText.GetComponent<UILabel>().text = fPowerPercent.ToString() + "/100";
    }
}
