/*
 * Runs the screen shown after a stage is cleared: it plays the clear music, shows the stage's
 * result title, and reads the stamina gauge and the two recovery-ticket counts from PlayerPrefs.
 * The gauge sprite's fillAmount, from 0 to 1 and shown as a value out of 100, is the working
 * stamina value. Starting the next stage takes a per-stage cost from it; tickets and rewarded
 * video ads refill it, and the shop menu is offered when neither is available. Popups come from
 * one shared prefab under goMiddleObj: setPopUp fills goPopUp and the goTmp fields, then
 * setPopUpBtnAddFunc binds those buttons to methods by name. Advancing moves AppManager's stage
 * number before the player confirms, and the cancel paths restore the number saved in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

/// <summary>
/// Start, OnApplicationPause and OnApplicationQuit are Unity callbacks; several other methods here
/// are reached only through button bindings that name them by string in setPopUpBtnAddFunc.
/// </summary>
public class ResultManager : MonoBehaviour
{
    public GameObject goTopObj;
    public GameObject goBottomObj;
    /// <summary>
    /// Parent for every popup, help page, effect and consent screen created at run time, through
    /// setMiddleObj or NGUITools.AddChild.
    /// </summary>
    public GameObject goMiddleObj;
    /// <summary>
    /// Switched on before each scene change and by moveTitleScene, and switched off again only by
    /// touchAvailable.
    /// </summary>
    public GameObject goAllNotActive;
    public GameObject goMask;
    GameObject goSceneFadeOut;
    public GameObject goOverRay;
    public GameObject goBlackScreen;
    public GameObject goPopUpBack;
    public GameObject goFadeIn;
    public GameObject goFade;
    public GameObject goPowerText;
    /// <summary>
    /// The one popup the screen tracks, built by setPopUp; setRecovoryPower does nothing while it
    /// is set, and handlers destroy and null it before opening another. The ad and no-internet
    /// popups are locals and are never stored here.
    /// </summary>
    GameObject goPopUp;
    /// <summary>
    /// Scratch handles filled by setPopUp: the button group or single button, then the first and
    /// second buttons inside it. setPopUpBtnAddFunc reads them, and tmpNull clears all three.
    /// </summary>
    GameObject goTmp;
    GameObject goTmp2;
    GameObject goTmp3;
    GameObject goHelp;
    /// <summary>
    /// Its fillAmount is the stamina value itself; every cost, refill and save reads and writes
    /// this sprite rather than a separate number.
    /// </summary>
    public GameObject goPowerGauge;
    public GameObject goResultTitle;
    public GameObject goResultBlood;
    public GameObject goParticle;
    public GameObject goDangoNum;
    public GameObject goSenbeiNum;
    /// <summary>
    /// Number of the help page last shown; starts at 0 and is set to 1 when the help closes at page
    /// 5.
    /// </summary>
    int iHelpCounter;
    /// <summary>
    /// Stage number as it was when the scene started; cancel paths copy it back into AppManager
    /// after setStgNum has moved it forward.
    /// </summary>
    int iBeforClearStgNum;
    public GameObject goDango;
    public GameObject goSenbei;
    public GameObject goNendNetiveAd;
    /// <summary>
    /// Price labels for the six shop buttons; showShopMenu fills them in a mixed order, with label
    /// 2 taking item 6's price and labels 3 to 6 taking items 2 to 5.
    /// </summary>
    public GameObject goPlaceLabel1;
    public GameObject goPlaceLabel2;
    public GameObject goPlaceLabel3;
    public GameObject goPlaceLabel4;
    public GameObject goPlaceLabel5;
    public GameObject goPlaceLabel6;
    public GameObject goKakinMenu;
    public GameObject goGrayScreen;
    /// <summary>
    /// Colliders on these lock objects are turned off for items already owned.
    /// </summary>
    public GameObject goKakinBtn1Lock;
    public GameObject goKakinBtn2Lock;
    public GameObject goKakinBtn3Lock;
    public GameObject goKakinBtn4Lock;
    public GameObject goKakinBtn5Lock;
    public GameObject goKakinBtn6Lock;
    public GameObject goOnegai;
    public GameObject goKojinDoui;
    /// <summary>
    /// The stage number is captured before anything can change it, the sounds are registered before
    /// _ALLSoundStop and _Play use them, and the ad offer is checked last.
    /// </summary>
    void Start()
    {
        iBeforClearStgNum = AppManager.instance.iChallengeStgNum;

        //set BGM/SE start here
        AudioManager.instance._SetData("stageclear", enumSoundType.BGM, false, 1f, false);
        AudioManager.instance._SetData("cancel", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("button", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("pera", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("start", enumSoundType.SE, false, 1f, false);
        AudioManager.instance._SetData("get", enumSoundType.SE, false, 1f, false);

        //sound all stop
        AudioManager.instance._ALLSoundStop();

        //play bgm
        AudioManager.instance._Play("stageclear");

        //set stage result
        setStgResult(AppManager.instance.iChallengeStgNum);


        // The purchase flag is compared as the strings "0" and "1"; any other value leaves the
        // gauge, text and ticket labels at their scene defaults.
        if (PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "0")
        {
            // Ticket counts are loaded into AppManager so that other methods here can test and
            // decrement them.
            AppManager.instance.iKaifukuTicketNum = PlayerPrefs.GetInt("kaifuku_ticket_dango");
            AppManager.instance.iKaifukuSenbeiTicketNum = PlayerPrefs.GetInt("kaifuku_ticket_senbei");
            goDangoNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuTicketNum.ToString();
            goSenbeiNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuSenbeiTicketNum.ToString();

            float fNowNum = 0.0f;
            fNowNum = PlayerPrefs.GetFloat("Sutamina");
            // Rounded on load, so a stored 0.45 stays 0.45 and is shown as 45/100.
            goPowerGauge.GetComponent<UISprite>().fillAmount = setMarumeProccese(fNowNum);
            float fPercentNum = goPowerGauge.GetComponent<UISprite>().fillAmount * 100.0f;
            goPowerText.GetComponent<UILabel>().text = fPercentNum.ToString() + "/100";
        }
        else if (PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "1")
        {
            // Unlimited stamina: the gauge is shown full with an infinity sign, and the ticket
            // icons are hidden.
            goPowerText.GetComponent<UILabel>().text = "∞";
            goPowerGauge.GetComponent<UISprite>().fillAmount = 1;
            goDango.SetActive(false);
            goSenbei.SetActive(false);
        }

        // chkMovieShow runs only when ads are on, so the daily stamp is not used up while
        // bkakinNoAd is set; it still runs, and stamps the date, when bMugenDango is set, though
        // the offer is then skipped.
        if (!AppManager.instance.bkakinNoAd && chkMovieShow() && !AppManager.instance.bMugenDango)
        {
            StartCoroutine("scMovieStart");
        }
    }
    /// <summary>
    /// Waits three seconds after the screen opens, then offers the rice-cracker ad; Yes goes to
    /// showMovie and No to resetPopUp.
    /// </summary>
    IEnumerator scMovieStart()
    {
        yield return new WaitForSeconds(3.0f);
        setPopUp("Would you like to watch an advertisement movie to gain a rice cracker?", "YesNo", "");
        setPopUpBtnAddFunc("Movie");
    }
    /// <summary>
    /// The offer popup is removed before the ad starts so that ctrlPopUpAfterMovieCM can put its
    /// own popup into goPopUp.
    /// </summary>
    void showMovie()
    {
        Destroy(goPopUp);
        goPopUp = null;
        StartCoroutine("scMoviePR");
    }
    IEnumerator scMoviePR()
    {
        // Shows the Common/onegai prefab and turns off AdsManager's pause ad view, then waits four
        // seconds before playing the ad.
        setMiddleObj("Common/onegai",ref goOnegai);

        AdsManager.instance.ApplicationPauseAdView = false;

        yield return new WaitForSeconds(4.0f);

        // MovieAdsCallBack holds one assigned delegate, so this replaces any handler ShowWatchAds
        // set earlier. Only Finished grants the reward, while every status turns the pause ad view
        // back on unless ads were bought off.
        TelvovoAdsManager.Instance.MovieAdsCallBack = (MovieAdsStatus status) =>
        {
            // 成功したら受け取る処理
            switch (status)
            {
                case MovieAdsStatus.Finished:
                    ctrlPopUpAfterMovieCM();
                    break;
            }
            if (!AppManager.instance.bkakinNoAd)
            {
                AdsManager.instance.ApplicationPauseAdView = true;
            }
        };

        Debug.Log("PlayMovieAds");
        TelvovoAdsManager.Instance.PlayMovieAds();
    }
    /// <summary>
    /// Returns true and stores the current year, month and day when the year, else the month, else
    /// the day is greater than its stored value; each part is tested alone. On first run the stored
    /// values read as 0, so the year test passes. Otherwise there is a one-in-four chance through
    /// setLotteryGimmik(4), which stores nothing.
    /// </summary>
    public bool chkMovieShow()
    {
        if (AppManager.instance.iYear > PlayerPrefs.GetInt("BeforeYear"))
        {
            PlayerPrefs.SetInt("BeforeYear", AppManager.instance.iYear);
            PlayerPrefs.SetInt("BeforeMonth", AppManager.instance.iMonth);
            PlayerPrefs.SetInt("BeforeDay", AppManager.instance.iDay);
            return true;
        }
        else if (AppManager.instance.iMonth > PlayerPrefs.GetInt("BeforeMonth"))
        {
            PlayerPrefs.SetInt("BeforeYear", AppManager.instance.iYear);
            PlayerPrefs.SetInt("BeforeMonth", AppManager.instance.iMonth);
            PlayerPrefs.SetInt("BeforeDay", AppManager.instance.iDay);
            return true;
        }
        else if (AppManager.instance.iDay > PlayerPrefs.GetInt("BeforeDay"))
        {
            PlayerPrefs.SetInt("BeforeYear", AppManager.instance.iYear);
            PlayerPrefs.SetInt("BeforeMonth", AppManager.instance.iMonth);
            PlayerPrefs.SetInt("BeforeDay", AppManager.instance.iDay);
            return true;
        }
        else if (setLotteryGimmik(4))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Random.Range with int arguments leaves out the upper bound, so it picks 0 to iLotteryNum - 1
    /// and hits 1 with a chance of one in iLotteryNum: 25% for 4, and never for 1 or less.
    /// </summary>
    protected bool setLotteryGimmik(int iLotteryNum)
    {
        if (UnityEngine.Random.Range(0, iLotteryNum) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// The blocker is shown first; scGoToTitle then fades and, after four seconds, loads the title
    /// through the Load scene.
    /// </summary>
    public void moveTitleScene()
    {
        goAllNotActive.SetActive(true);

        AudioManager.instance._Play("button");

        StartCoroutine("scGoToTitle");
    }
    IEnumerator scMakeTitle()
    {
        yield return new WaitForSeconds(3.5f);
    }
    /// <summary>
    /// Hides the blocker and the fade-in so the screen takes taps again.
    /// </summary>
    public void touchAvailable()
    {
        goAllNotActive.SetActive(false);
        goFadeIn.SetActive(false);
    }
    /// <summary>
    /// Saves the rounded gauge before the four-second fade so stamina survives the scene change.
    /// Only the first array element is used as the target scene, so the array must not be empty.
    /// </summary>
    IEnumerator scGoToNextScene(string[] strNextSceneName)
    {
        AudioManager.instance._Play("button");

        goAllNotActive.SetActive(true);
        goFade.SetActive(true);

        float fNowNum = goPowerGauge.GetComponent<UISprite>().fillAmount;
        fNowNum = setMarumeProccese(fNowNum);
        PlayerPrefs.SetFloat("Sutamina", fNowNum);
        PlayerPrefs.Save();

        yield return new WaitForSeconds(4.0f);
        AppManager.instance.strLoadScene = strNextSceneName[0].ToString();
        AppManager.instance.setMoveScene("Load");
    }
    /// <summary>
    /// bGameStartFlg stays true through the whole start sequence and is cleared on the low-stamina
    /// exit and after the Load scene is requested.
    /// </summary>
    IEnumerator startGameStart()
    {
        AppManager.instance.bGameStartFlg = true;

        if (PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "0")
        {
            float fNowNum = goPowerGauge.GetComponent<UISprite>().fillAmount;
            fNowNum = setMarumeProccese(fNowNum);
            // Example: a gauge of 0.15 at stage 2, which costs 0.2, gives the recovery offer,
            // whose Yes runs setKaifukuAction. Stage numbers outside 2 to 14 cost 0 and always
            // pass.
            if (fNowNum < chkUsePower())
            {
                AudioManager.instance._Play("button");
                Destroy(goPopUp);
                goPopUp = null;
                setPopUp("You don't have enough Spiritual stamina. Will you recover Spiritual stamina right away?", "YesNo", "Red");
                setPopUpBtnAddFunc("NotEnoughPower");
                AppManager.instance.bGameStartFlg = false;
                yield break;
            }

            // Example: 0.45 at stage 6 minus 0.25 leaves about 0.2, which is rounded to 0.2, saved
            // and shown as 20/100.
            goPowerGauge.GetComponent<UISprite>().fillAmount -= chkUsePower();
            float fRemainNum = goPowerGauge.GetComponent<UISprite>().fillAmount;
            fRemainNum = setMarumeProccese(fRemainNum);
            PlayerPrefs.SetFloat("Sutamina", fRemainNum);

            PlayerPrefs.Save();
            float fPercentNum = fRemainNum * 100.0f;
            goPowerText.GetComponent<UILabel>().text = fPercentNum.ToString() + "/100";
        }


        AudioManager.instance._Play("start");
        goAllNotActive.SetActive(true);
        goFade.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        AppManager.instance.strLoadScene = "Start";
        AppManager.instance.setMoveScene("Load");
        AppManager.instance.bGameStartFlg = false;
    }
    /// <summary>
    /// Moves AppManager's stage number to the next stage only while fewer than 14 stages are
    /// cleared. At stage 10 the saved BunkiStg choice "11" or "12" picks that stage; otherwise the
    /// number goes up by one, so 10 with no choice becomes 11 and 5 becomes 6.
    /// </summary>
    private void setStgNum()
    {
        if (PPManager.instance.iClearStgNum < 14)
        {
            if (AppManager.instance.iChallengeStgNum == 10 && PlayerPrefs.GetString("BunkiStg") == "11")
            {
                AppManager.instance.iChallengeStgNum = 11;
            }
            else if (AppManager.instance.iChallengeStgNum == 10 && PlayerPrefs.GetString("BunkiStg") == "12")
            {
                AppManager.instance.iChallengeStgNum = 12;
            }
            else
            {
                AppManager.instance.iChallengeStgNum = AppManager.instance.iChallengeStgNum + 1;
            }
        }
    }
    /// <summary>
    /// Cost of AppManager's current stage as a fraction of a full gauge: 0.2 for stages 2 to 5, 0.3
    /// for stage 10, 0.25 for 6 to 9 and 11 to 14, and 0 for any other number.
    /// </summary>
    private float chkUsePower()
    {
        float fReturntNum = 0;
        switch (AppManager.instance.iChallengeStgNum)
        {
            case 2:
                fReturntNum = 0.2f;
                break;
            case 3:
                fReturntNum = 0.2f;
                break;
            case 4:
                fReturntNum = 0.2f;
                break;
            case 5:
                fReturntNum = 0.2f;
                break;
            case 6:
                fReturntNum = 0.25f;
                break;
            case 7:
                fReturntNum = 0.25f;
                break;
            case 8:
                fReturntNum = 0.25f;
                break;
            case 9:
                fReturntNum = 0.25f;
                break;
            case 10:
                fReturntNum = 0.3f;
                break;
            case 11:
                fReturntNum = 0.25f;
                break;
            case 12:
                fReturntNum = 0.25f;
                break;
            case 13:
                fReturntNum = 0.25f;
                break;
            case 14:
                fReturntNum = 0.25f;
                break;
        }
        return fReturntNum;
    }
    /// <summary>
    /// Display name of AppManager's current stage for the confirm popup; empty for numbers outside
    /// 2 to 14.
    /// </summary>
    private string makeStgTitleText()
    {
        string strReturn = "";
        switch (AppManager.instance.iChallengeStgNum)
        {
            case 2:
                strReturn = "The purification fountain";
                break;
            case 3:
                strReturn = "Ryumon-gate";
                break;
            case 4:
                strReturn = "Tokyo";
                break;
            case 5:
                strReturn = "The Sagara";
                break;
            case 6:
                strReturn = "A scroll";
                break;
            case 7:
                strReturn = "A brush and ink";
                break;
            case 8:
                strReturn = "An effigy";
                break;
            case 9:
                strReturn = "Shigen-gaeri";
                break;
            case 10:
                strReturn = "Yotsume God";
                break;
            case 11:
                strReturn = "The farewell";
                break;
            case 12:
                strReturn = "The past of Sagara";
                break;
            case 13:
                strReturn = "Yuma";
                break;
            case 14:
                strReturn = "Tagata";
                break;
        }
        return strReturn;
    }
    /// <summary>
    /// Stores the new object in the caller's field as well as returning it, so the caller can later
    /// destroy it through that field.
    /// </summary>
    public GameObject setMiddleObj(string strPrefabPath, ref GameObject goObj)
    {
        goObj = MyLib.MyMethod.setInstantiate(strPrefabPath);
        MyLib.MyMethod.setParrent(ref goObj, ref goMiddleObj);
        return goObj;
    }
    /// <summary>
    /// Picks the refill route: with any ticket and a gauge below full, the item popup; with no
    /// tickets, the ad route gated by network time; with tickets but a full gauge, nothing after
    /// the button sound.
    /// </summary>
    public void setRecovoryPower()
    {
        if (goPopUp != null)
        {
            return;
        }
        AudioManager.instance._Play("button");
        if (AppManager.instance.iKaifukuTicketNum != 0 || AppManager.instance.iKaifukuSenbeiTicketNum != 0)
        {
            if (goPowerGauge.GetComponent<UISprite>().fillAmount != 1f)
            {
                setPopUp("Will you recover you Spiritual stamina by using items?", "Recovery", "");
                setPopUpBtnAddFunc("Recovory");
                return;
            }
        }
        if (AppManager.instance.iKaifukuTicketNum == 0 && AppManager.instance.iKaifukuSenbeiTicketNum == 0)
        {
            // The ad limit is timed with BaseNTP's time, not the device clock; when no time comes
            // back the shop menu is shown instead of an ad.
            BaseNTP.Instance.GetNow(now =>
            {
                if (now.HasValue)
                {
                    // ローカルで保存したもの
                    var lastTimeString = PlayerPrefs.GetString("AdsLastTimeRecovery", "");
                    int watchedCount = PlayerPrefs.GetInt("AdsWatchedCount", 0);
                    DateTime parsedDate = default;

                    // Ads are limited to three per half day. On the same date and in the same
                    // AM/PM half, three or more watched opens the shop; a new half or a new date
                    // resets the count to 0 and offers an ad. A missing or unreadable stored time
                    // offers an ad without a reset. Example: last ad at 10:00 and now 14:00 on the
                    // same date, so the count resets.
                    if (!string.IsNullOrEmpty(lastTimeString) && DateTime.TryParse(lastTimeString, out parsedDate))
                    {
                        // 同日であるか
                        if (parsedDate.Date == now.Value.Date)
                        {
                            // Both true or both false means the two times fall in the same half of
                            // the day.
                            if (ConvertToAmPm(parsedDate) && ConvertToAmPm(now.Value) ||
                                (!ConvertToAmPm(parsedDate) && !ConvertToAmPm(now.Value)))
                            {
                                if (watchedCount >= 3)
                                {
                                    showShopMenu();
                                }
                                else
                                {
                                    // watch ads
                                    ShowWatchAds();
                                }
                            }
                            else
                            {
                                // reset watchCount
                                PlayerPrefs.SetInt("AdsWatchedCount", 0);
                                // watch ads
                                ShowWatchAds();
                            }
                        }
                        else
                        {
                            // reset watchCount
                            PlayerPrefs.SetInt("AdsWatchedCount", 0);

                            ShowWatchAds();
                        }
                    }
                    else
                    {
                        ShowWatchAds();
                    }

                }
                else
                {
                    // no internet
                    showShopMenu();
                }
            }, false);
        }
    }
    #region ad recovery
    /// <summary>
    /// Builds its own popup from the same prefab and keeps it in a local rather than goPopUp, so
    /// the goPopUp guard in setRecovoryPower does not see it. Yes plays a rewarded ad; No opens the
    /// shop and closes this popup.
    /// </summary>
    private void ShowWatchAds()
    {
        GameObject popup = NGUITools.AddChild(goMiddleObj, Resources.Load("Common/PopUp") as GameObject);
        popup.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = "If you watch video ad, You will recovery 3%\nDo you want to watch ad?";
        popup.transform.Find("YesNo").gameObject.SetActive(true);

        UIEventListener.Get(popup.transform.Find("YesNo/Yes").gameObject).onClick = delegate (GameObject go)
        {

            // Replaces the shared MovieAdsCallBack. Only Finished counts toward the limit, stores
            // the time, adds 3% through setKaifukuPower and closes the popup; any other status
            // leaves the popup open for another try.
            TelvovoAdsManager.Instance.MovieAdsCallBack = (status) =>
            {
                switch (status)
                {
                    case MovieAdsStatus.Finished:
                        int currentCount = PlayerPrefs.GetInt("AdsWatchedCount", 0);
                        currentCount += 1;
                        PlayerPrefs.SetInt("AdsWatchedCount", currentCount);
                        // Written with DateTime.ToString in the current culture and read back in
                        // setRecovoryPower with DateTime.TryParse, which also uses the current
                        // culture.
                        PlayerPrefs.SetString("AdsLastTimeRecovery", BaseNTP.Instance.DateTime.ToString());

                        setKaifukuPower();
                        NGUITools.Destroy(popup);
                        break;
                }
            };
            TelvovoAdsManager.Instance.PlayMovieAds();
        };

        UIEventListener.Get(popup.transform.Find("YesNo/No").gameObject).onClick = delegate (GameObject go)
        {
            showShopMenu();

            NGUITools.Destroy(popup);
        };
    }
    /// <summary>
    /// True for hours 0 to 11 and false for 12 to 23, so 11:59 counts as AM and 12:00 as PM.
    /// </summary>
    bool ConvertToAmPm(DateTime date)
    {

        if (date.Hour <= 11)
        {
            // AM
            return true;
        }
        else
        {
            //PM
            return false;
        }
    }
    #endregion
    /// <summary>
    /// Labels get prices first, then chkKakinPurchased and chkAllNonActiveBtn overwrite the ones
    /// already owned, so these calls must stay in this order. The pause ad view is off while the
    /// menu is open and comes back in closeShopMenu.
    /// </summary>
    void showShopMenu()
    {
        AdsManager.instance.ApplicationPauseAdView = false;

        // Sends the Result_Relese analytics event with showShopMenu set to "1" each time the menu
        // opens.
        string eventName = "Result_Relese";
        var properties = new Dictionary<string, object>();
        properties.Add("showShopMenu", "1");
        Analytics.CustomEvent(eventName, properties);

        AudioManager.instance._Play("button");
        // Any open goPopUp is destroyed; a local popup from ShowWatchAds is closed by its own
        // handler instead.
        if (goPopUp != null)
        {
            Destroy(goPopUp);
            goPopUp = null;
        }

        goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItem1Price;
        goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItem6Price;
        goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItem2Price;
        goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItem3Price;
        goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItem4Price;
        goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItem5Price;
        goKakinMenu.SetActive(true);
        goGrayScreen.SetActive(true);
        chkKakinPurchased();
        chkAllNonActiveBtn();
    }
    void closeShopMenu()
    {
        // The pause ad view comes back only when ads have not been bought off.
        if (!AppManager.instance.bkakinNoAd)
        {
            AdsManager.instance.ApplicationPauseAdView = true;
        }

        AudioManager.instance._Play("cancel");
        goKakinMenu.SetActive(false);
        goGrayScreen.SetActive(false);
    }
    /// <summary>
    /// The argument "1.0" uses one dango ticket and "0.2" one rice-cracker ticket; the same text is
    /// parsed and added to the gauge. Example: 0.35 plus 0.2 gives 0.55, saved and shown as 55/100.
    /// </summary>
    public void startRecovoryPower(string[] strArrArgs)
    {
        AudioManager.instance._Play("get");
        goParticle.SetActive(true);
        // The string overload of setMiddleObj nulls goTmp, goTmp2 and goTmp3, so the flash must be
        // created before setPopUp fills them for the OK binding.
        setMiddleObj("Effect/FlashOne");

        Destroy(goPopUp);
        goPopUp = null;
        setPopUp("Your Spiritual stamina had recovered!", "OK", "");
        setPopUpBtnAddFunc("RecovoryAfter");
        if (strArrArgs[0] == "1.0")
        {
            AppManager.instance.iKaifukuTicketNum -= 1;
            PlayerPrefs.SetInt("kaifuku_ticket_dango", AppManager.instance.iKaifukuTicketNum);
            goDangoNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuTicketNum.ToString();
        }
        else if (strArrArgs[0] == "0.2")
        {
            AppManager.instance.iKaifukuSenbeiTicketNum -= 1;
            PlayerPrefs.SetInt("kaifuku_ticket_senbei", AppManager.instance.iKaifukuSenbeiTicketNum);
            goSenbeiNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuSenbeiTicketNum.ToString();
        }
        // The invariant culture keeps "0.2" parsed as 0.2 on devices that use a comma for
        // decimals.
        goPowerGauge.GetComponent<UISprite>().fillAmount += float.Parse(strArrArgs[0], CultureInfo.InvariantCulture);
        float fNowNum = goPowerGauge.GetComponent<UISprite>().fillAmount;
        fNowNum = setMarumeProccese(fNowNum);
        float fPercentNum = fNowNum * 100.0f;
        goPowerText.GetComponent<UILabel>().text = fPercentNum.ToString() + "/100";
        PlayerPrefs.SetFloat("Sutamina", fNowNum);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Rounds to two decimals only when the value's default text is longer than three characters:
    /// 0.2 and 1 come back unchanged, while 0.123 becomes 0.12. This trims float noise such as
    /// 0.19999999 back to 0.2 before a value is saved or shown.
    /// </summary>
    private float setMarumeProccese(float fTargetNum)
    {
        if (fTargetNum.ToString().Length > 3)
        {
            fTargetNum = (float)Math.Round(fTargetNum, 2);
            return fTargetNum;
        }
        else
        {
            return fTargetNum;
        }
    }
    /// <summary>
    /// Writes the rounded gauge to Sutamina and flushes PlayerPrefs to disk.
    /// </summary>
    private void savePower()
    {
        float fNowNum = goPowerGauge.GetComponent<UISprite>().fillAmount;
        fNowNum = setMarumeProccese(fNowNum);
        PlayerPrefs.SetFloat("Sutamina", fNowNum);
        PlayerPrefs.Save();
    }
    private void OnApplicationQuit()
    {
        savePower();
    }
    /// <summary>
    /// Only going into pause, with bStatus true, saves; resuming does not.
    /// </summary>
    private void OnApplicationPause(bool bStatus)
    {
        if (bStatus)
        {
            savePower();
        }
    }
    /// <summary>
    /// Removes every PlayerPrefs key, including stamina, ticket counts and the ad and daily-offer
    /// records.
    /// </summary>
    public void All_delete()
    {
        AudioManager.instance._Play("button");
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// Writes fourteen '1' characters to ArchiveItem and sets ClearStgNum to 14, which stops
    /// setStgNum from advancing.
    /// </summary>
    public void All_kaihou()
    {
        AudioManager.instance._Play("button");
        PlayerPrefs.SetString("ArchiveItem", "11111111111111");
        PPManager.instance.setPP("ClearStgNum", 14);
    }
    public void showHelpPopUp()
    {
        setMiddleObj("Common/Help", ref goHelp);
    }
    public void closeHelpPopUpSetting()
    {
        AudioManager.instance._Play("cancel");
        Destroy(goHelp);
        goHelp = null;
    }
    /// <summary>
    /// Each tap moves to sprite help1, help2 and so on, starting from a counter of 0. The sprite is
    /// set before the check, so the tap that reaches 5 closes the help, frees unused assets and
    /// sets the counter to 1. closeHelpPopUpSetting leaves the counter alone.
    /// </summary>
    public void setNextHelp()
    {
        iHelpCounter++;
        goHelp.GetComponent<UISprite>().spriteName = "help" + iHelpCounter.ToString();
        AudioManager.instance._Play("pera");
        if (iHelpCounter == 5)
        {
            Destroy(goHelp);
            goHelp = null;
            Resources.UnloadUnusedAssets();
            iHelpCounter = 1;
        }
    }
    /// <summary>
    /// Stage numbers below 10 get a leading zero: 3 becomes sprite start03, and 12 becomes start12.
    /// </summary>
    private void setStgResult(int iChallengeStgNum)
    {
        if (iChallengeStgNum < 10)
        {
            goResultTitle.GetComponent<UISprite>().spriteName = "start0" + iChallengeStgNum.ToString();
        }
        else
        {
            goResultTitle.GetComponent<UISprite>().spriteName = "start" + iChallengeStgNum.ToString();
        }
    }
    /// <summary>
    /// Makes a new popup in goPopUp without destroying an old one, so callers destroy any open
    /// popup first. YesNo and Recovery fill goTmp, goTmp2 and goTmp3; OK and Kaifuku fill only
    /// goTmp.
    /// </summary>
    private void setPopUp(string strPopMessage, string strBtnType, string strYesBtnColor)
    {
        setMiddleObj("Common/PopUp", ref goPopUp);

        goPopUp.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = strPopMessage;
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
            // Only one button is dimmed to alpha 120 of 255 and made untappable: the dango one
            // when its count is zero, otherwise the rice-cracker one when that count is zero.
            if (AppManager.instance.iKaifukuTicketNum == 0)
            {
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

        // Only YesNo gets here. "Red" keeps the prefab's own Yes/No sprites; any other value swaps
        // in button_yes and button_no_red.
        if (strYesBtnColor == "Red")
        {
            return;
        }
        goTmp2.GetComponent<UISprite>().spriteName = "button_yes";
        goTmp3.GetComponent<UISprite>().spriteName = "button_no_red";

    }
    /// <summary>
    /// Must run right after setPopUp, since it binds the goTmp fields that call left. Handlers are
    /// named only as strings, so the compiler does not catch a rename of startGameStart,
    /// resetPopUp, startRecovoryPower, setKaifukuAction or showMovie. An unknown key binds nothing.
    /// </summary>
    private void setPopUpBtnAddFunc(string strPopUpKey, string strTarget = "", string strTarget2 = "")
    {
        if (strPopUpKey == "startNextBtn")
        {
            MyLib.MyMethod.setBm(ref goTmp2, "startGameStart", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "" });
            MyLib.MyMethod.setBm(ref goTmp3, "resetPopUp", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "" });
        }
        else if (strPopUpKey == "Recovory")
        {
            MyLib.MyMethod.setBm(ref goTmp2, "startRecovoryPower", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "1.0" });
            MyLib.MyMethod.setBm(ref goTmp3, "startRecovoryPower", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "0.2" });
            // The Recovory key also shows the popup's batu child.
            goPopUp.transform.Find("batu").gameObject.SetActive(true);
        }
        else if (strPopUpKey == "RecovoryAfter")
        {
            MyLib.MyMethod.setBm(ref goTmp, "resetPopUp", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "" });
        }
        else if (strPopUpKey == "NotEnoughPower")
        {
            MyLib.MyMethod.setBm(ref goTmp2, "setKaifukuAction", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { strTarget, strTarget2 });
            MyLib.MyMethod.setBm(ref goTmp3, "resetPopUp", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "" });
        }
        else if (strPopUpKey == "Movie")
        {
            MyLib.MyMethod.setBm(ref goTmp2, "showMovie", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "" });
            MyLib.MyMethod.setBm(ref goTmp3, "resetPopUp", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "" });
        }
        else if (strPopUpKey == "MoveAfter")
        {
            MyLib.MyMethod.setBm(ref goTmp, "resetPopUp", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[] { "" });
        }
    }
    /// <summary>
    /// Yes on the low-stamina popup. With no tickets it opens the shop and restores the stage
    /// number; otherwise it swaps in the item-recovery choice and leaves the number as is, and the
    /// OK after a recovery runs resetPopUp, which restores it.
    /// </summary>
    private void setKaifukuAction()
    {
        if (AppManager.instance.iKaifukuTicketNum == 0 && AppManager.instance.iKaifukuSenbeiTicketNum == 0)
        {
            showShopMenu();
            AppManager.instance.iChallengeStgNum = iBeforClearStgNum;
        }
        else
        {
            Destroy(goPopUp);
            goPopUp = null;

            setPopUp("Will you recover you Spiritual stamina by using items?", "Recovery", "");
            setPopUpBtnAddFunc("Recovory");
        }
    }
    /// <summary>
    /// setStgNum runs first, so the confirm text shows the title and cost of the next stage, and No
    /// runs resetPopUp to put the old number back. Example: from stage 5 the popup names A scroll
    /// with a cost of 25.
    /// </summary>
    private void startNextBtn()
    {
        AudioManager.instance._Play("button");
        setStgNum();

        if (PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "1")
        {
            StartCoroutine("startGameStart");
        }
        else
        {
            // The message is the stage title, a line break, then the cost as a percentage placed
            // between the two text parts.
            setPopUp(makeStgTitleText() + "\r\n" + "Spiritual stamina" + chkUsePower() * 100 + "Use Spiritual stamina to play the stories.", "YesNo", "Red");
            setPopUpBtnAddFunc("startNextBtn");
        }

    }
    /// <summary>
    /// Shared cancel and OK handler: it also hides the recovery particle and restores the stage
    /// number saved in Start.
    /// </summary>
    private void resetPopUp()
    {
        AudioManager.instance._Play("cancel");
        goParticle.SetActive(false);
        AppManager.instance.iChallengeStgNum = iBeforClearStgNum;
        Destroy(goPopUp);
        goPopUp = null;
    }
    /// <summary>
    /// Creates a throwaway object under goMiddleObj and keeps no reference to it; tmpNull then
    /// clears all three scratch fields, wiping any popup buttons stored there.
    /// </summary>
    protected void setMiddleObj(string strPrefabPath)
    {
        goTmp = MyLib.MyMethod.setInstantiate(strPrefabPath);
        MyLib.MyMethod.setParrent(ref goTmp, ref goMiddleObj);
        tmpNull();
    }
    protected void tmpNull()
    {
        goTmp = null;
        goTmp2 = null;
        goTmp3 = null;
    }
    /// <summary>
    /// The count is read again from PlayerPrefs before one is added, so the saved value, not
    /// AppManager's copy, is the base.
    /// </summary>
    public void ctrlPopUpAfterMovieCM()
    {
        setPopUp("You got a rice cracker!", "OK", "");
        setPopUpBtnAddFunc("MoveAfter");
        AppManager.instance.iKaifukuSenbeiTicketNum = PlayerPrefs.GetInt("kaifuku_ticket_senbei");
        AppManager.instance.iKaifukuSenbeiTicketNum = AppManager.instance.iKaifukuSenbeiTicketNum + 1;
        goSenbeiNum.GetComponent<UILabel>().text = AppManager.instance.iKaifukuSenbeiTicketNum.ToString();
        PlayerPrefs.SetInt("kaifuku_ticket_senbei", AppManager.instance.iKaifukuSenbeiTicketNum);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// The platinum set marks all six items as owned. Without it each product marks its own:
    /// unlimited dango labels 2 and 3, short story 4, skip 5 and no-ad 6. Label 1 is left to
    /// chkAllNonActiveBtn.
    /// </summary>
    private void chkKakinPurchased()
    {
        if (PPManager.instance.getPPPurchase("yotumegami_eng_platinum_set") == "1")
        {
            goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            // With its collider off, the lock object takes no more taps.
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
                goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
                goKakinBtn3Lock.GetComponent<BoxCollider>().enabled = false;
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_short_story") == "1")
            {
                goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_skip") == "1")
            {
                goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_noad") == "1")
            {
                goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Marks button 1 as owned when the ad-removal, skip and unlimited-dango flags and the
    /// short-story purchase are all set but the platinum-set flag is not.
    /// </summary>
    private void chkAllNonActiveBtn()
    {
        if (AppManager.instance.bkakinNoAd && AppManager.instance.bkakinSkipBtn && AppManager.instance.bMugenDango && PPManager.instance.getPPPurchase("yotumegami_eng_short_story") == "1" && !AppManager.instance.bPlatinaSet)
        {
            goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
            goKakinBtn1Lock.GetComponent<BoxCollider>().enabled = false;
            return;
        }
    }
    /// <summary>
    /// The native ad object is hidden while the consent screen is open and shown again by
    /// resetKojinDouiPopUp, in both cases only when ads are on.
    /// </summary>
    private void openKojinDouiPopUp()
    {
        if (!AppManager.instance.bkakinNoAd)
        {
            goNendNetiveAd.SetActive(false);
        }

        setMiddleObj("Common/KojinDoui", ref goKojinDoui);
    }
    private void resetKojinDouiPopUp()
    {
        Destroy(goKojinDoui);
        goKojinDoui = null;
        if (!AppManager.instance.bkakinNoAd)
        {
            goNendNetiveAd.SetActive(true);
        }
    }

	#region login to increse Power
	/// <summary>
	/// Blocks and fades, then after four seconds asks for the Load scene with Title as the target.
	/// </summary>
	public IEnumerator scGoToTitle()
    {
        goAllNotActive.SetActive(true);
        goFade.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        AppManager.instance.strLoadScene = "Title";
        AppManager.instance.setMoveScene("Load");
    }
    /// <summary>
    /// Makes a separate popup that is not stored in goPopUp; OK calls Retry first and then destroys
    /// the popup, so Retry must not be null.
    /// </summary>
    public void ShowInternetPopup(Action Retry)
    {
        GameObject popup = NGUITools.AddChild(goMiddleObj, Resources.Load("Common/PopUp") as GameObject);
        popup.transform.Find("PopUpMessage").gameObject.GetComponent<UILabel>().text = "There is no internet connection.\nPlease check the internet connection";
        popup.transform.Find("OK").gameObject.SetActive(true);

        UIEventListener.Get(popup.transform.Find("OK").gameObject).onClick = delegate (GameObject go)
        {
            Retry();
            NGUITools.Destroy(popup);
        };
    }
    /// <summary>
    /// Starts from the gauge, so 0.5 shown gives 0.53, and a second ad 0.56. Nothing is written
    /// here; the new value reaches PlayerPrefs on the next save, pause, quit or scene change.
    /// </summary>
    public void setKaifukuPower()
    {
        float fNowNum = 0.0f;
        fNowNum = goPowerGauge.GetComponent<UISprite>().fillAmount;
        fNowNum = fNowNum + 0.03f;
        // The sum is rounded before it goes back into the sprite, so float noise from adding 0.03
        // never reaches the label.
        goPowerGauge.GetComponent<UISprite>().fillAmount = setMarumeProccese(fNowNum);
        float fPercentNum = goPowerGauge.GetComponent<UISprite>().fillAmount * 100.0f;
        goPowerText.GetComponent<UILabel>().text = fPercentNum.ToString() + "/100";
    }
	#endregion
}
