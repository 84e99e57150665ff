/*
 * Tests the Mypage scene and the screens it leads to: start-up with a new or returning save, the
 * daily ad list, the stage and ending menus, paying stamina to start, the archive, recovery,
 * regeneration, saving on pause and quit, short stories, the shop, wiping and the way back to
 * Title. Every test goes through Mypage, which writes its key and value pairs to PlayerPrefs and
 * then moves on from Title. Back puts the Returning save in front of the extra pairs so that those
 * win. M, Gauge and Locked read the live MypageManager, the stamina label and a button's Lock
 * child.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MypageTests
{
    // A player back after chapters 1-3 and ending 1: the prefs Mypage, Title and the chapters leave.
    static readonly object[] Returning = {
        "FirstKidou", "1", "StartUpTime", DateTime.Now.ToBinary().ToString(), "ClearStgNum", 3, "Stg11Clear", "0",
        "ArchiveItem", "10100000000000", "ArchiveNew", "1", "GalleryNew", "1", "EndingFlg", "100000000000",
        "GalleryCard1Flg", "100000000", "GalleryCard2Flg", "000000000", "Sutamina", 0.5f,
        "kaifuku_ticket_dango", 1, "kaifuku_ticket_senbei", 2, "yotumegami_eng_mugen_odango", "0",
        "yotumegami_eng_short_story", "0", "yotumegami_eng_skip", "0", "yotumegami_eng_noad", "0" };

    /// <summary>From Title to Mypage with the given prefs (pairs of key and value) set first.</summary>
    static Play Mypage(params object[] prefs)
    {
        var p = new Play();
        // Pairs are read two at a time: the key must be a string, an int or float value goes to
        // SetInt or SetFloat, and anything else is cast to string, so an odd count or a value of
        // another type throws.
        for (int i = 0; i < prefs.Length; i += 2)
        {
            string key = (string)prefs[i];
            if (prefs[i + 1] is int n) PlayerPrefs.SetInt(key, n);
            else if (prefs[i + 1] is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetString(key, (string)prefs[i + 1]);
        }
        // Prefs are written before the scene change is sent, so Mypage finds them at its start;
        // arrival is polled for up to 30 s and asserted, then two more seconds let the scene
        // settle.
        p.Do("wait 1", "send scGoToNextScene Mypage 2.0");
        for (int i = 0; i < 300 && SceneManager.GetActiveScene().name != "Mypage"; i++) p.Do("wait 0.1");
        Assert.Equal("Mypage", SceneManager.GetActiveScene().name);
        p.Do("wait 2");
        return p;
    }
    static Play Back(params object[] more)
    {
        // Returning comes first and the extra pairs after it, and Mypage sets them in order, so a
        // later key wins: Back("Sutamina", 0.19f) stores 0.5 and then 0.19.
        var all = new object[Returning.Length + more.Length];
        Returning.CopyTo(all, 0);
        more.CopyTo(all, Returning.Length);
        return Mypage(all);
    }
    static MypageManager M { get { return GameObject.Find("SceneManager").GetComponent<MypageManager>(); } }
    static string Gauge { get { return GameObject.Find("GaugeText").GetComponent<UILabel>().text; } }
    static bool Locked(GameObject button) { return button.transform.Find("Lock").gameObject.activeSelf; }
    /// <summary>
    /// The button is found by reflection as the public field goStg, the number and Btn, so a stage
    /// without such a field fails with a null reference.
    /// </summary>
    static bool Locked(int stage) { return Locked((GameObject)typeof(MypageManager).GetField("goStg" + stage + "Btn").GetValue(M)); }

    // ---- start-up ------------------------------------------------------------------------------
    [Fact]
    public void FirstLaunchSetsDefaultsFullGaugeAndShowsTheFirstPopup()
    {
        var p = Mypage();
        // With no prefs at all, start-up must write the defaults: a full gauge, no tickets,
        // fourteen unowned archive items, twelve unset endings and the unlimited-stamina key at 0.
        Assert.Equal("100/100", Gauge);
        Assert.Equal(0, PlayerPrefs.GetInt("kaifuku_ticket_dango"));
        Assert.Equal("00000000000000", Play.Pref("ArchiveItem"));
        Assert.Equal("000000000000", Play.Pref("EndingFlg"));
        Assert.Equal("0", Play.Pref("yotumegami_eng_mugen_odango"));
        Assert.Contains("You need 'Spiritual Stamina' to play this game.", p.Do("screen"));
        Assert.Contains("Audio play: cancel", p.Do("tap PopUp(Clone)/OK"));
        Assert.Null(GameObject.Find("PopUp(Clone)"));
    }

    [Fact]
    public void ReturningPlayerGetsTicketsGaugeBadgesAndTodaysDate()
    {
        Back();
        Assert.Equal("50/100", Gauge);
        Assert.Equal("1", GameObject.Find("DangoKazu").GetComponent<UILabel>().text);
        Assert.Equal(2, AppManager.instance.iKaifukuSenbeiTicketNum);
        Assert.True(M.goArchiveNew.activeSelf);
        Assert.True(M.goGalleryNew.activeSelf);
        Assert.Equal(AppManager.instance.iDay, PlayerPrefs.GetInt("BeforeDay"));
        Assert.Equal(DateTime.Now.Year, PlayerPrefs.GetInt("BeforeYear"));
        Assert.False(GameObject.Find("AdsScrollView").transform.Find("GameObject").gameObject.activeSelf);   // shown today already
    }

    [Fact]
    public void UnlimitedStaminaShowsInfinityAndStartsWithoutChargeOrPopup()
    {
        // With the unlimited key at 1 the gauge shows infinity, the ticket and ad recovery buttons
        // are hidden, and starting stage 3 skips the stamina popup and leaves Sutamina at 0.5.
        var p = Back("yotumegami_eng_mugen_odango", "1");
        Assert.Equal("∞", Gauge);
        Assert.False(M.goDango.activeSelf);
        Assert.False(M.goSenbei.activeSelf);
        Assert.False(M.goKaifukuAds.activeSelf);
        string log = p.Do("send openStgSelectMenu", "send startGamePop 3 0.2", "screen", "wait 5");
        Assert.DoesNotContain("Use Spiritual stamina", log);
        Assert.Contains("Load->Start", log);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sutamina"));
    }

    // ---- the daily cross-promotion list ----------------------------------------------------------
    [Fact]
    public void OnANewDayTheAdListShowsItsCellsOpensLinksAndCloses()
    {
        // Setting the ad list's last day to yesterday makes it show again; it must then record
        // that it was shown and list two cells with loaded textures.
        var p = Back("iLoginTelvovoAdLastDay", DateTime.Now.AddDays(-1).ToString());
        GameObject list = GameObject.Find("AdsScrollView");
        Assert.True(list.transform.Find("GameObject").gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("iLoginTelvovoAdShow"));
        Transform grid = list.transform.Find("GameObject/Grid");
        Assert.Equal(2, grid.GetComponent<UIGrid>().GetChildList().Count);
        Assert.NotNull(grid.Find("adsItemPrefabRef(Clone)").GetComponent<UITexture>().mainTexture);
        // Each cell opens one link on Android and another on iPhone; the platform is a global
        // value, so the finally puts Android back for the tests that follow.
        Assert.Contains("OpenURL: https://example.com/android/1", p.Do("tap Grid/adsItemPrefabRef(Clone)"));
        Application.platform = RuntimePlatform.IPhonePlayer;
        try { Assert.Contains("OpenURL: https://example.com/ios/1", p.Do("tap Grid/adsItemPrefabRef(Clone)")); }
        finally { Application.platform = RuntimePlatform.Android; }
        p.Do("tap AdsScrollView/close");
        Assert.Null(GameObject.Find("AdsScrollView"));
    }

    // ---- the stage and ending list ---------------------------------------------------------------
    [Theory]
    [InlineData(3, "", "0", "1 2 3 4", "5 11 12")]
    [InlineData(10, "12", "0", "10 12", "11 13")]
    [InlineData(9, "12", "1", "10 11", "12")]
    [InlineData(12, "", "0", "12 13", "11 14")]
    public void StagesOpenByClearCountBranchAndStage11(int cleared, string bunki, string stg11, string open, string closed)
    {
        // Rows as given: 3 cleared opens 1 to 4 and keeps 5, 11 and 12 locked; 10 cleared with
        // BunkiStg 12 opens 10 and 12 but not 11 or 13; 9 cleared with BunkiStg 12 and Stg11Clear
        // 1 opens 10 and 11 but not 12; 12 cleared opens 12 and 13 but not 11 or 14.
        var p = Back("ClearStgNum", cleared, "BunkiStg", bunki, "Stg11Clear", stg11);
        p.Do("send openStgSelectMenu");
        Assert.True(M.goStgSelectMenu.activeSelf);
        foreach (string s in open.Split(' ')) Assert.False(Locked(int.Parse(s)), "stage " + s);
        foreach (string s in closed.Split(' ')) Assert.True(Locked(int.Parse(s)), "stage " + s);
    }

    [Fact]
    public void EndingsOpenByEndingFlgAndHintsReturnToTheList()
    {
        // EndingFlg holds one character per ending from ending 1, so characters 1 and 5 open ED2
        // and ED6 while ED7's stays 0; a hint popup hides the menu and its OK brings it back.
        var p = Back("EndingFlg", "010001000000");
        p.Do("send openStgSelectMenu");
        Assert.False(Locked(M.goED2));
        Assert.False(Locked(M.goED6));
        Assert.True(Locked(M.goED7));
        Assert.Contains("replied 'two times'", p.Do("send showHint Stg10", "screen"));
        Assert.False(M.goStgSelectMenu.activeSelf);
        p.Do("tap PopUp(Clone)/OK");
        Assert.True(M.goStgSelectMenu.activeSelf);
        Assert.Null(GameObject.Find("PopUp(Clone)"));
    }

    [Theory]
    [InlineData("Yes", "Load->Start")]
    [InlineData("No", "Mypage")]
    public void AnInterruptedStageIsOfferedFreeOrGivenUp(string answer, string after)
    {
        // PlayingGame 4 marks stage 4 as interrupted and Sutamina 0.1 is below the 20 stage 4
        // costs, so Yes must still start stage 4 without a charge, while No sets PlayingGame to
        // 100 and reopens the stage menu on Mypage.
        var p = Back("PlayingGame", 4, "Sutamina", 0.1f);
        Assert.Contains("[DISCONTINUED STAGE]", p.Do("send openStgSelectMenu", "screen"));
        Assert.False(M.goStgSelectMenu.activeSelf);
        string log = p.Do("tap YesNo/" + answer, "wait 5");
        if (answer == "Yes")
        {
            Assert.Contains(after, log);
            Assert.Equal(4, AppManager.instance.iChallengeStgNum);
            Assert.Equal(0.1f, PlayerPrefs.GetFloat("Sutamina"));
        }
        else
        {
            Assert.Equal(after, SceneManager.GetActiveScene().name);
            Assert.Equal(100, PlayerPrefs.GetInt("PlayingGame"));
            Assert.True(M.goStgSelectMenu.activeSelf);
        }
    }

    // ---- starting a stage ------------------------------------------------------------------------
    [Fact]
    public void StartingAStageChargesStaminaPlaysTheStageCardAndMovesToGame()
    {
        var p = Back();
        // The popup text, run together in the screen dump, includes the cost 20; Yes takes 0.5
        // down to 0.3, shown as 30/100, and records stage 4 in PlayingGame before the move.
        Assert.Contains("TokyoSpiritual stamina20Use", p.Do("send openStgSelectMenu", "send startGamePop 4 0.2", "screen"));
        p.Do("tap YesNo/Yes");
        Assert.Equal("30/100", Gauge);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Sutamina"));
        Assert.Equal(4, PlayerPrefs.GetInt("PlayingGame"));
        string log = p.Do("wait 4.5");
        Assert.Equal(4, AppManager.instance.iChallengeStgNum);
        Assert.Contains("Mypage->Load", log);
        Assert.Contains("Load->Start", log);

        // Start shows the stage card start04 at once, the circle and card set one second later and
        // the buttons only after another; startGameStart then goes through Load to Game.
        var start = GameObject.Find("SceneManager").GetComponent<StartManager>();
        Assert.Equal("start04", start.goStartTitle.GetComponent<UISprite>().spriteName);
        Assert.False(start.goBtnSet.activeSelf);
        p.Do("wait 1");
        Assert.True(start.goCricle.activeSelf);
        Assert.True(start.goStartSet.activeSelf);
        Assert.False(start.goBtnSet.activeSelf);
        p.Do("wait 1");
        Assert.True(start.goBtnSet.activeSelf);
        log = p.Do("send startGameStart", "wait 5");
        Assert.Contains("Start->Load", log);
        Assert.Contains("Load->Game", log);
    }

    [Theory]
    [InlineData(0.2f, true, 1)]
    [InlineData(0.19f, false, 1)]
    [InlineData(0.19f, false, 0)]
    public void TheCostIsPaidFromAnEqualGaugeElseRecoveryIsOffered(float gauge, bool starts, int tickets)
    {
        // Stage 2 costs 20: a gauge of exactly 0.2 starts it and ends at 0/100, while 0.19 gets
        // the shortage popup, whose Yes shows the recovery popup when a dango ticket is held and
        // the shop menu when none is.
        var p = Back("Sutamina", gauge, "kaifuku_ticket_dango", tickets, "kaifuku_ticket_senbei", 0);
        string log = p.Do("send openStgSelectMenu", "send startGamePop 2 0.2", "tap YesNo/Yes", "screen");
        Assert.Equal(starts, AppManager.instance.bGameStartFlg);
        if (starts) { Assert.Equal("0/100", Gauge); return; }
        Assert.Contains("You don't have enough Spiritual stamina", log);
        p.Do("tap YesNo/Yes");
        Assert.Equal(tickets == 0, M.goKakinMenu.activeSelf);
        Assert.Equal(tickets != 0, GameObject.Find("PopUp(Clone)/Recovery") != null);
    }

    [Fact]
    public void ReplayingAnEndingMovesToGameWithoutCharge()
    {
        // Ending 5's flag is set; replaying it must set the ending flag and number and move to
        // Game with Sutamina still 0.5.
        var p = Back("EndingFlg", "000010000000");
        string log = p.Do("send openStgSelectMenu", "send startEnding 5", "wait 5");
        Assert.True(AppManager.instance.bEndingFlg);
        Assert.Equal(5, AppManager.instance.iEndingNum);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sutamina"));
        Assert.Contains("Load->Game", log);
    }

    // ---- archive ---------------------------------------------------------------------------------
    [Fact]
    public void TheArchiveShowsOwnedItemsTheRateAndADetail()
    {
        var p = Back();
        // Returning owns characters 0 and 2 of ArchiveItem, hence 2/14, and Btn2 below is open
        // while Btn1 is locked; opening the archive sets ArchiveNew to 0 and hides its badge.
        string screen = p.Do("send openArchiveMenu", "screen");
        Assert.Contains("Completion rate：2/14", screen);
        Assert.Equal("0", Play.Pref("ArchiveNew"));
        Assert.False(M.goArchiveNew.activeSelf);
        Transform items = M.goArchiveMenu.transform.Find("Scroll View/BtnBase");
        Assert.False(items.Find("Btn2/Lock").gameObject.activeSelf);
        Assert.True(items.Find("Btn1/Lock").gameObject.activeSelf);
        // Showing item 3 hides the menu while its detail is up; resetArchiveItemDetaili removes
        // the detail and brings the menu back.
        screen = p.Do("send showArchiveItem 3", "screen");
        Assert.Contains("ArchiveImage [archive_03]", screen);
        Assert.Contains("A trimmed family photo", screen);
        Assert.False(M.goArchiveMenu.activeSelf);
        p.Do("send resetArchiveItemDetaili");
        Assert.Null(GameObject.Find("ArchiveItemDetail(Clone)"));
        Assert.True(M.goArchiveMenu.activeSelf);
        p.Do("send resetArchiveMenu");
        Assert.False(M.goArchiveMenu.activeSelf);
    }

    // ---- stamina ---------------------------------------------------------------------------------
    [Fact]
    public void ADangoFillsTheGaugeAndSpendsTheTicket()
    {
        var p = Back("kaifuku_ticket_senbei", 0);
        p.Do("send setRecovoryPower");
        p.Do("tap Recovery/Recovery20");   // none left: its collider is off and takes no tap
        Assert.Equal("50/100", Gauge);
        Assert.Equal(0, PlayerPrefs.GetInt("kaifuku_ticket_senbei"));
        // The dango fills the gauge to 100 from wherever it was and spends the one ticket; with a
        // full gauge setRecovoryPower opens no popup.
        Assert.Contains("Your Spiritual stamina had recovered!", p.Do("tap Recovery/Recovery100", "screen"));
        Assert.Equal("100/100", Gauge);
        Assert.Equal(0, PlayerPrefs.GetInt("kaifuku_ticket_dango"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Sutamina"));
        p.Do("tap PopUp(Clone)/OK", "send setRecovoryPower");
        Assert.Null(GameObject.Find("PopUp(Clone)"));   // a full gauge offers nothing
    }

    [Fact]
    public void ASenbeiAddsTwentyAndIsSavedOnTheGaugeScale()
    {
        // Saved as 50 (percent), the ad's +3 read it back as a full gauge.
        var p = Back();
        // From 50 the senbei gives 70 and leaves one of the two tickets; each ad recovery then
        // adds 3, giving 73 and then 76.
        p.Do("send setRecovoryPower", "tap Recovery/Recovery20");
        Assert.Equal("70/100", Gauge);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("Sutamina"));
        Assert.Equal(1, AppManager.instance.iKaifukuSenbeiTicketNum);
        p.Do("tap PopUp(Clone)/OK", "send setRecovoryPowerAds", "tap YesNo/Yes", "wait 1");
        Assert.Equal("73/100", Gauge);
        p.Do("send setRecovoryPowerAds", "tap YesNo/Yes", "wait 1");
        Assert.Equal("76/100", Gauge);   // the second ad adds to the first
    }

    [Fact]
    public void StaminaRegeneratesFromStartUpTimeExceptWhileAGameStarts()
    {
        // StartUpTime is stored as the decimal form of DateTime.ToBinary. While bGameStartFlg is
        // set, the gauge must hold at 50 for 6 s despite the hour that has passed. Once it is
        // cleared, the gauge must reach 56 within 5 s and be saved as 0.56, and StartUpTime must
        // move to within the last minute.
        var p = Back("StartUpTime", DateTime.Now.AddHours(-1).ToBinary().ToString());
        AppManager.instance.bGameStartFlg = true;
        p.Do("wait 6");
        Assert.Equal("50/100", Gauge);
        AppManager.instance.bGameStartFlg = false;
        p.Do("wait 5");
        Assert.Equal("56/100", Gauge);
        Assert.Equal(0.56f, PlayerPrefs.GetFloat("Sutamina"));
        Assert.True(DateTime.FromBinary(long.Parse(Play.Pref("StartUpTime"))) > DateTime.Now.AddMinutes(-1));
    }

    [Fact]
    public void PauseAndQuitSaveTheGauge()
    {
        var p = Back();
        // Zeroing the saved value shows whether an event writes: resume must not, while pause and
        // quit must each save the gauge the scene still holds, 0.5.
        PlayerPrefs.SetFloat("Sutamina", 0f);
        p.Do("resume");
        Assert.Equal(0f, PlayerPrefs.GetFloat("Sutamina"));
        p.Do("pause");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sutamina"));
        PlayerPrefs.SetFloat("Sutamina", 0f);
        p.Do("quit");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sutamina"));
    }

    // ---- short stories, shop, wipe, title --------------------------------------------------------
    [Fact]
    public void ShortStoriesOfferTheShopUntilBoughtAndStartAProfile()
    {
        // All twelve endings are set. Without the short-story purchase showSShatena offers the
        // shop; with its key at 1 it opens the short-story set instead, with the lock text hidden,
        // and scGoToShortStory 3 starts profile 3 in Game.
        var p = Back("EndingFlg", "111111111111");
        Assert.Contains("You can buy Special Short Stories at SHOP", p.Do("send showSShatena", "screen"));
        p.Do("tap YesNo/Yes");
        Assert.True(M.goKakinMenu.activeSelf);
        p.Do("send showSSExplain");
        Assert.False(M.goKakinMenu.activeSelf);
        p.Do("tap PopUp(Clone)/OK", "send closeShopMenu");
        PlayerPrefs.SetString("yotumegami_eng_short_story", "1");
        p.Do("send showSShatena");
        Assert.NotNull(GameObject.Find("SSSet(Clone)"));
        p.Do("send closeSS", "send showSS");
        Assert.False(GameObject.Find("SSSet(Clone)").transform.Find("Lockmoji").gameObject.activeSelf);
        string log = p.Do("send closeSS", "send scGoToShortStory 3", "wait 4");
        Assert.Equal(3, AppManager.instance.iProfileNum);
        Assert.True(AppManager.instance.bProfileFlg);
        Assert.Contains("Load->Game", log);
    }

    [Fact]
    public void TheShopShowsPricesAndLocksWhatIsBought()
    {
        var p = Back("yotumegami_eng_skip", "1");
        AppManager.instance.strItem1Price = "$9";   // PurchaseM sets them once per run, from the store
        // Item 1 shows the price set above; item 5 shows Purchased, as the skip key is 1, and its
        // lock collider is off while item 4's stays on.
        string screen = p.Do("send showShopMenu", "screen");
        Assert.Contains("PlaceLabel1 \"$9\"", screen);
        Assert.Contains("PlaceLabel5 \"Purchased\"", screen);
        Assert.False(M.goKakinBtn5Lock.GetComponent<BoxCollider>().enabled);
        Assert.True(M.goKakinBtn4Lock.GetComponent<BoxCollider>().enabled);
        p.Do("send closeShopMenu");
        Assert.False(M.goKakinMenu.activeSelf);
        // The debug block is no button of the game: no purchase without the store.
        Assert.Contains("Host: refused", p.Do("send debugNoAd"));
        Assert.Equal("0", Play.Pref("yotumegami_eng_noad"));
    }

    [Fact]
    public void WipingResetsProgressButKeepsTicketsAndPurchases()
    {
        // Wiping must zero the clear count, PlayingGame and ArchiveItem and lock stage 2 again,
        // while the no-ad purchase and the dango ticket stay as they were.
        var p = Back("PlayingGame", 100, "yotumegami_eng_noad", "1");
        p.Do("send openStgSelectMenu");
        Assert.False(Locked(2));
        p.Do("send setSyokika");
        Assert.Contains("Your game data has formatted.", p.Do("tap YesNo/Yes", "screen"));
        Assert.Equal(0, PlayerPrefs.GetInt("ClearStgNum"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayingGame"));
        Assert.Equal("00000000000000", Play.Pref("ArchiveItem"));
        Assert.Equal("1", Play.Pref("yotumegami_eng_noad"));
        Assert.Equal(1, PlayerPrefs.GetInt("kaifuku_ticket_dango"));
        Assert.True(Locked(2));
    }

    [Fact]
    public void MoveTitleSceneGoesBackToTitle()
    {
        var p = Back();
        string log = p.Do("send moveTitleScene", "wait 5");
        Assert.Contains("Load->Title", log);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        // The second Title's singletons remove themselves in Awake and get no Start: a scene change is handled once.
        log = p.Do("send scGoToNextScene Mypage 2.0", "wait 9");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Load->Mypage"));
    }
}
