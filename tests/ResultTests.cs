/*
 * Checks the Result scene that is reached after a chapter clear: the start-up display, the
 * next-stage cost and its recovery paths, the stage branch after chapter 10, the movie offer and
 * its daily chance, the ad limit in each half day, the help and consent popups, and the saving of
 * the gauge. AfterClear builds a fresh session, sets prefs and the challenge stage, then moves to
 * Result through Goto and settles the offer. Tests read state through the screen dump, PlayerPrefs
 * and AppManager. Stamina is kept as a fraction and shown out of 100, so 0.45 appears as "45/100".
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ResultTests
{
    // Comes to Result as after a clear: network time from the title button, the prefs and the
    // chapter number as the game leaves them, then the move. The first visit of a day offers the
    // movie after 3 s; `offer` false declines it.
    static Play AfterClear(int stage, Action prefs = null, bool offer = false)
    {
        var p = new Play();
        p.Do("wait 1");
        prefs?.Invoke();
        PPManager.instance.getPP("ClearStgNum");
        // Result treats this stage as the one just cleared, and the next stage is one more, so 3
        // leads to 4 and 5 leads to 6.
        AppManager.instance.iChallengeStgNum = stage;
        Goto(p, "Result");
        // Four seconds is past the offer's 3 s delay, so the tap No that follows finds the offer
        // when it is shown.
        p.Do("wait 4");
        if (!offer) p.Do("tap No");
        return p;
    }
    static void Goto(Play p, string scene)
    {
        p.Do("send scGoToNextScene " + scene + " 0.1");
        // Polls one second at a time, for up to 20 s, until the scene is active, so a move that
        // never arrives fails here.
        for (int i = 0; i < 20 && SceneManager.GetActiveScene().name != scene; i++) p.Do("wait 1");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Looked up on every use, so it follows the ResultManager of the scene that is loaded now.
    /// </summary>
    static ResultManager Rm { get { return (ResultManager)UnityEngine.Object.FindObjectOfType(typeof(ResultManager)); } }
    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden popup counts as not shown.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void StartUpShowsTheChapterTicketsAndGaugeOrInfinity()
    {
        string log = AfterClear(3, () => { PlayerPrefs.SetFloat("Sutamina", 0.45f); PlayerPrefs.SetInt("kaifuku_ticket_dango", 2); PlayerPrefs.SetInt("kaifuku_ticket_senbei", 1); }).Do("screen");
        Assert.Contains("goResultTitle [start03]", log);
        Assert.Contains("GaugeText \"45/100\"", log);
        Assert.Contains("DangoKazu \"2\"", log);
        Assert.Contains("goSenbeiNum \"1\"", log);
        Assert.Contains("Audio play: stageclear", string.Join("\n", UnityStandIn.Engine.LogLines));

        log = AfterClear(12, () => PlayerPrefs.SetString("yotumegami_eng_mugen_odango", "1")).Do("screen");
        Assert.Contains("goResultTitle [start12]", log);
        Assert.Contains("GaugeText \"∞\"", log);
        // With the unlimited purchase the ticket counts are not shown at all.
        Assert.False(Shown("Dango") || Shown("Senbei"));
    }

    [Fact]
    public void NextStageChargesTheCostAndGoesThroughLoadToStart()
    {
        var p = AfterClear(3, () => PlayerPrefs.SetFloat("Sutamina", 0.5f));
        Assert.Contains("Tokyo\r\nSpiritual stamina20Use", p.Do("send startNextBtn", "screen"));
        // Yes pays the cost of 20, so 0.5 becomes 0.3 and the stage moves from 3 to 4.
        string log = p.Do("tap Yes", "wait 6", "screen");
        Assert.Contains("Result->Load", log);
        Assert.Contains("Load->Start", log);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Sutamina"));
        Assert.Equal(4, AppManager.instance.iChallengeStgNum);

        // With the unlimited purchase there is no cost and no popup.
        p = AfterClear(5, () => PlayerPrefs.SetString("yotumegami_eng_mugen_odango", "1"));
        Assert.Contains("Load->Start", p.Do("send startNextBtn", "wait 6"));
        Assert.Equal(6, AppManager.instance.iChallengeStgNum);
    }

    [Fact]
    public void NotEnoughPowerOffersRecoveryAndCancelRestoresTheStage()
    {
        var p = AfterClear(3, () => PlayerPrefs.SetFloat("Sutamina", 0.1f));
        p.Do("send startNextBtn", "tap Yes");
        // 0.1 is below the cost of 20, so Yes leads to the shortage popup instead of the move.
        Assert.Contains("You don't have enough Spiritual stamina", p.Do("screen"));
        p.Do("tap No");
        // Declining puts back stage 3, which startNextBtn had already moved ahead, and leaves the
        // start flag off.
        Assert.Equal(3, AppManager.instance.iChallengeStgNum);
        Assert.False(AppManager.instance.bGameStartFlg);

        // Yes without items: the shop, and the stage back as it was.
        p.Do("send startNextBtn", "tap Yes", "tap Yes");
        Assert.True(Shown("goKakinMenu"));
        Assert.Equal(3, AppManager.instance.iChallengeStgNum);
        Assert.Equal("Result", SceneManager.GetActiveScene().name);

        // Yes with a rice cracker: the recovery popup; the cracker adds 20.
        p = AfterClear(3, () => { PlayerPrefs.SetFloat("Sutamina", 0.1f); PlayerPrefs.SetInt("kaifuku_ticket_senbei", 1); });
        // Recovery20 uses the single cracker: 0.1 plus 20 gives 0.3, and the cracker count drops
        // to 0.
        p.Do("send startNextBtn", "tap Yes", "tap Yes", "tap Recovery20");
        Assert.Contains("Your Spiritual stamina had recovered!", p.Do("screen"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Sutamina"));
        Assert.Equal(0, PlayerPrefs.GetInt("kaifuku_ticket_senbei"));
    }

    [Fact]
    public void AfterChapterTenTheBranchPicksTheNextStage()
    {
        var p = AfterClear(10);
        // Each pass sets the branch, checks the stage that startNextBtn picks, then declines so
        // that stage 10 is back for the next pass. An empty branch falls to 11.
        foreach (var (branch, next) in new[] { ("11", 11), ("12", 12), ("", 11) })
        {
            PlayerPrefs.SetString("BunkiStg", branch);
            p.Do("send startNextBtn");
            Assert.Equal(next, AppManager.instance.iChallengeStgNum);
            p.Do("tap No");
            Assert.Equal(10, AppManager.instance.iChallengeStgNum);
        }
        // With every chapter cleared the stage stays.
        PPManager.instance.setPP("ClearStgNum", 14);
        p.Do("send startNextBtn");
        Assert.Equal(10, AppManager.instance.iChallengeStgNum);
    }

    [Fact]
    public void TheMovieOfferGivesARiceCrackerWhenTheAdFinishes()
    {
        // With offer true the first-visit offer is left open for the test to answer.
        var p = AfterClear(2, offer: true);
        Assert.Contains("Would you like to watch an advertisement movie", p.Do("screen"));
        string log = p.Do("tap Yes", "wait 5", "screen");
        Assert.Contains("PlayMovieAds", log);
        Assert.Contains("You got a rice cracker!", log);
        Assert.Contains("goSenbeiNum \"1\"", log);
        Assert.Equal(1, PlayerPrefs.GetInt("kaifuku_ticket_senbei"));
    }

    [Fact]
    public void TheOfferIsSureOnANewDayAndOneInFourOtherwise()
    {
        AfterClear(2);
        var a = AppManager.instance;
        // A last visit dated in an earlier month makes today a new day, so chkMovieShow answers
        // true and stores today's month and day.
        PlayerPrefs.SetInt("BeforeYear", a.iYear); PlayerPrefs.SetInt("BeforeMonth", a.iMonth - 1); PlayerPrefs.SetInt("BeforeDay", 31);
        Assert.True(Rm.chkMovieShow());
        Assert.Equal(a.iMonth, PlayerPrefs.GetInt("BeforeMonth"));
        Assert.Equal(a.iDay, PlayerPrefs.GetInt("BeforeDay"));
        int shown = 0;
        // It is the same day now, so each call is a one-in-four draw. 400 draws average 100, and
        // the range allows 40 either side.
        for (int i = 0; i < 400; i++) if (Rm.chkMovieShow()) shown++;
        Assert.InRange(shown, 60, 140);
        // The draws leave the stored date as it was.
        Assert.Equal(a.iDay, PlayerPrefs.GetInt("BeforeDay"));
    }

    [Fact]
    public void RecoveryWithoutItemsShowsAnAdThatAddsThree()
    {
        var p = AfterClear(3, () => PlayerPrefs.SetFloat("Sutamina", 0.5f));
        Assert.Contains("If you watch video ad, You will recovery 3%", p.Do("send setRecovoryPower", "screen"));
        // Each ad adds 3 to the gauge and one to AdsWatchedCount: 50 becomes 53, then 56.
        Assert.Contains("GaugeText \"53/100\"", p.Do("tap Yes", "wait 0.2", "screen"));
        Assert.Equal(1, PlayerPrefs.GetInt("AdsWatchedCount"));
        Assert.Contains("GaugeText \"56/100\"", p.Do("send setRecovoryPower", "tap Yes", "wait 0.2", "screen"));
        p.Do("send setRecovoryPower", "tap No");
        Assert.True(Shown("goKakinMenu"));
        p.Do("send closeShopMenu");
        Assert.False(Shown("goKakinMenu"));
    }

    [Fact]
    public void AdsAreLimitedToThreeInEachHalfDay()
    {
        var p = AfterClear(3, () => PlayerPrefs.SetFloat("Sutamina", 0.5f));
        DateTime now = BaseNTP.Instance.DateTime;
        // Three watched this half: the shop instead.
        PlayerPrefs.SetString("AdsLastTimeRecovery", now.ToString());
        PlayerPrefs.SetInt("AdsWatchedCount", 3);
        p.Do("send setRecovoryPower");
        Assert.True(Shown("goKakinMenu"));
        p.Do("send closeShopMenu");
        // Three in the other half of today: the count starts again.
        PlayerPrefs.SetString("AdsLastTimeRecovery", now.AddHours(now.Hour <= 11 ? 12 : -12).ToString());
        p.Do("send setRecovoryPower");
        Assert.Equal(0, PlayerPrefs.GetInt("AdsWatchedCount"));
        p.Do("tap Yes", "wait 1");
        // From yesterday: three more ads, then the shop.
        PlayerPrefs.SetString("AdsLastTimeRecovery", now.AddDays(-1).ToString());
        // Each pass sends, accepts and waits out one ad, so the count is 3 when the loop ends.
        for (int i = 0; i < 3; i++) p.Do("send setRecovoryPower", "tap Yes", "wait 1");
        Assert.Equal(3, PlayerPrefs.GetInt("AdsWatchedCount"));
        p.Do("send setRecovoryPower");
        Assert.True(Shown("goKakinMenu"));
    }

    [Fact]
    public void HelpConsentTitleAndOtherScenes()
    {
        var p = AfterClear(3, () => PlayerPrefs.SetFloat("Sutamina", 0.5f));
        p.Do("send showHelpPopUp", "send setNextHelp");
        // The first setNextHelp after opening shows help1, and four more close the popup.
        Assert.Equal("help1", GameObject.Find("Help(Clone)").GetComponent<UISprite>().spriteName);
        p.Do("send setNextHelp", "send setNextHelp", "send setNextHelp", "send setNextHelp");
        Assert.False(Shown("Help(Clone)"));
        p.Do("send showHelpPopUp", "send closeHelpPopUpSetting");
        Assert.False(Shown("Help(Clone)"));

        // While the consent popup is open the native ad is hidden, and the reset brings the ad
        // back.
        p.Do("send openKojinDouiPopUp");
        Assert.True(Shown("KojinDoui(Clone)"));
        Assert.False(Shown("goNendNetiveAd"));
        p.Do("send resetKojinDouiPopUp");
        Assert.False(Shown("KojinDoui(Clone)"));
        Assert.True(Shown("goNendNetiveAd"));

        p.Do("send setRecovoryPower", "tap Yes", "send scGoToNextScene Mypage 1");
        // The 3 from the ad is saved as the move is sent: 0.5 becomes 0.53.
        Assert.Equal(0.53f, PlayerPrefs.GetFloat("Sutamina"));
        Assert.Contains("Load->Mypage", p.Do("wait 6"));
        p = AfterClear(3);
        Assert.Contains("Load->Title", p.Do("send moveTitleScene", "wait 6"));
    }

    [Theory]
    [InlineData("pause")]
    [InlineData("quit")]
    public void TheGaugeIsSavedOnPauseAndQuit(string leave)
    {
        var p = AfterClear(3, () => PlayerPrefs.SetFloat("Sutamina", 0.5f));
        Assert.Contains("GaugeText \"53/100\"", p.Do("send setRecovoryPower", "tap Yes", "screen"));
        // The gauge shows 53 at once, but the pref keeps 0.5 until the pause or quit writes it.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sutamina"));
        p.Do(leave);
        Assert.Equal(0.53f, PlayerPrefs.GetFloat("Sutamina"));
    }

    [Fact]
    public void StaminaRegeneratesAndTheInternetPopupRetries()
    {
        var p = AfterClear(3, () => PlayerPrefs.SetFloat("Sutamina", 0.5f));
        // Over 620 s of game time the gauge regains one point, going from 50 to 51.
        Assert.Contains("GaugeText \"51/100\"", p.Do("wait 620", "screen"));

        // Network time lost: the popup; its OK asks again once the server answers.
        p = new Play();
        p.Do("wait 1");
        Goto(p, "Mypage");
        // Switching the time server and then pausing and resuming makes the time lookup fail
        // before Result loads.
        BaseNTP.Instance.strNtpServer = "127.0.0.2";
        p.Do("pause", "resume");
        Goto(p, "Result");
        p.Do("wait 12");
        Assert.Contains("There is no internet connection", p.Do("screen"));
        BaseNTP.Instance.strNtpServer = "127.0.0.1";
        // With the first server back, OK asks again, and the popup stays gone after the wait.
        p.Do("tap OK", "wait 12");
        Assert.DoesNotContain("There is no internet connection", p.Do("screen"));
    }
}
