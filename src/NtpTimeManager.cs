/*
 * Refills a stamina gauge on the Mypage or Result scene using NTP time. Start finds that scene's
 * manager and asks BaseNTP for the time. On success, it loads the saved timestamp and starts a
 * loop that runs every five seconds unless a game is in progress. The loop turns the seconds since
 * that timestamp into gauge fill, shows the fill out of 100 and saves it. A failed sync shows the
 * manager's internet popup, handing it GetTimeFromServer for another attempt. Each time fill is
 * granted, the timestamp moves to the current NTP time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NtpTimeManager : MonoBehaviour 
{
    System.DateTime PrefsDate;
    /// <summary>
    /// Only the field for the scene active at Start is set; the other stays null.
    /// </summary>
    MypageManager GC_MyManager;
    ResultManager GC_ResultManager;

    //*********************************
    void Start()
    {
        // ログイン時にも監視対象

        //*************************
        if(SceneManager.GetActiveScene().name == "Mypage") {
            GC_MyManager = GameObject.Find("SceneManager").GetComponent<MypageManager>();
        }
        else if(SceneManager.GetActiveScene().name == "Result") {
            GC_ResultManager = GameObject.Find("SceneManager").GetComponent<ResultManager>();
        }
        //************************

        GetTimeFromServer();
    }

    void GetTimeFromServer() {

        BaseNTP.Instance.GetNow((System.DateTime? now) => {
            if (now != null)
            {
                #region TimeGet

                getStartUpTime();

                StartCoroutine(ShowSyncDate());
                
                #endregion

            }
            else
            {
                if(GC_MyManager != null) {
                    // The popup is given this method, so it can start another sync attempt.
                    GC_MyManager.ShowInternetPopup(GetTimeFromServer);
                }
                else if(GC_ResultManager != null) {
                    GC_ResultManager.ShowInternetPopup(GetTimeFromServer);
                }
            }
        }, false);
    }

    /// <summary>
    /// 時間をチェック、
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowSyncDate() {
        while(true) {
            yield return new WaitForSeconds(5);

            if (AppManager.instance.bGameStartFlg == false) {
                //ゲームスタート中は、スタミナチャージ止める
                setKaifukuPower();
            }
        }
    }


    //*********************************** スタミナ回復処理開始
    /// <summary>
    /// スタミナ回復処理
    /// </summary>
    /// <returns></returns>
    public float setKaifukuPower() {

        //回復量差値
        float fPowervalue = (float)getRecoveryPowerValue();

        fPowervalue = setMarumeProccese(fPowervalue);

        //********************************************
        if(SceneManager.GetActiveScene().name == "Mypage") {

            // A gauge already at exactly 1 is left alone, so nothing is added or saved while it is
            // full.
            if(GC_MyManager.goPowerGauge.GetComponent<UISprite>().fillAmount != 1) {

                GC_MyManager.goPowerGauge.GetComponent<UISprite>().fillAmount += fPowervalue;

                fPowervalue = GC_MyManager.goPowerGauge.GetComponent<UISprite>().fillAmount;

                // The fill is shown as a percentage; for example, a fill of 0.37 times 100,
                // rounded to two decimals, reads "37/100".
                fPowervalue = setMarumeProccese((fPowervalue * 100));

                GC_MyManager.goPowerText.GetComponent<UILabel>().text = fPowervalue.ToString() + "/100";

                savePower();
            }

        }
        else if(SceneManager.GetActiveScene().name == "Result") {
            if(GC_ResultManager.goPowerGauge.GetComponent<UISprite>().fillAmount != 1) {

                GC_ResultManager.goPowerGauge.GetComponent<UISprite>().fillAmount += fPowervalue;

                fPowervalue = GC_ResultManager.goPowerGauge.GetComponent<UISprite>().fillAmount;

                fPowervalue = setMarumeProccese((fPowervalue * 100));

                GC_ResultManager.goPowerText.GetComponent<UILabel>().text = fPowervalue.ToString() + "/100";

                savePower();
            }
        }

        // Returns the shown percentage when a gauge was updated, and otherwise the rounded
        // increment.
        return fPowervalue;
    }

    private void savePower() {

        float sutamina_value = 0;

        if(SceneManager.GetActiveScene().name == "Mypage") {
            sutamina_value = GC_MyManager.goPowerGauge.GetComponent<UISprite>().fillAmount;
        }
        else if(SceneManager.GetActiveScene().name == "Result") {
            sutamina_value = GC_ResultManager.goPowerGauge.GetComponent<UISprite>().fillAmount;
        }

        sutamina_value = setMarumeProccese(sutamina_value);

        PlayerPrefs.SetFloat("Sutamina", sutamina_value);

        PlayerPrefs.Save();
    }
    //***********************************

    /// <summary>
    /// スタートアップ時間とappにおける差値を出力
    /// </summary>
    private double setDifferenceSeconds() {
        // Seconds from the stored timestamp to the current NTP time; 0 when they are equal.
        if(BaseNTP.Instance.DateTime == PrefsDate) {
            return 0;
        }
        else {
            return (BaseNTP.Instance.DateTime - PrefsDate).TotalSeconds;
        }
    }

    /// <summary>
    /// 回復した数値を出力する
    /// </summary>
    /// <returns>The progress value.</returns>
    public double getRecoveryPowerValue() {

        //測定回復秒数に基づいて増減させる
        //測定回復秒数は、600秒＝0.01

        int replyTime = 600;

        // Each 600 seconds gives 0.01 of fill; for example, 1800 seconds gives 1800 / 600 * 0.01 =
        // 0.03. Gaps of 600 seconds or less return 0 and leave the stored time unchanged, so short
        // gaps add up until they pass the threshold.
        if(setDifferenceSeconds() > replyTime) {

            double fProgress = System.Math.Round((setDifferenceSeconds() / replyTime) * 0.01, 2);

            // After a grant, the current NTP time is saved and reloaded into PrefsDate, so the
            // next measurement starts from now.
            saveStartUpTime();

            getStartUpTime();

            Debug.Log("--- return getRecoveryPowerValue ::: " + fProgress);

            return fProgress;
        }
        else {
            return 0;
        }
    }

    //*************************************
    //
    //  スタートアップ時間関連
    //
    //*************************************
    void saveStartUpTime() {
        // ToBinary stores the DateTime's Kind along with its ticks, and getStartUpTime restores it
        // with FromBinary.
        PlayerPrefs.SetString("StartUpTime", BaseNTP.Instance.DateTime.ToBinary().ToString());

        PlayerPrefs.Save();
    }

    void getStartUpTime() {
        string getTime = PlayerPrefs.GetString("StartUpTime");
        PrefsDate = System.DateTime.FromBinary(System.Convert.ToInt64(getTime));
    }

    private float setMarumeProccese(float fTargetNum) {

        // Rounds only when the number's text is longer than three characters; for example, 0.5
        // stays as is and 0.123 becomes 0.12.
        if(fTargetNum.ToString().Length > 3) {

            fTargetNum = (float)System.Math.Round(fTargetNum , 2);

            return fTargetNum;

        }
        else {
            return fTargetNum;
        }
    }
}
