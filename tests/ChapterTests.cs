// Chapters 1-3, each from the Start scene's button to its result with a harmless mistake on the
// way, and the rules they rest on: the footer menus and the search gate, combining items, the
// talk menu's topics, cards and archives, and what a clear records.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChapterTests
{
    /// <summary>Chapter n's Start scene, then its button to the Game scene.</summary>
    internal static Play Start(int n)
    {
        // Sets no prefs beyond FullLengthFlags, so each chapter here runs as on a fresh save.
        var p = new Play();
        p.Do("wait 1");
        Play.FullLengthFlags();
        AppManager.instance.iChallengeStgNum = n;
        AppManager.instance.strLoadScene = "Start";
        AppManager.instance.setMoveScene("Load");
        p.Do("wait 3");
        // The Game scene must load within six seconds of the Start button.
        Assert.Contains("Load->Game", p.Do("send startGameStart", "wait 6"));
        return p;
    }

    /// <summary>Runs the actions; "read" taps the talk window until it closes or asks a question;
    /// "go PLACE" moves there through the Move menu.</summary>
    internal static string Run(Play p, params string[] actions)
    {
        // Joins each step's log with a newline, so a test can search one string for the whole
        // sequence.
        string log = "";
        foreach (string a in actions)
        {
            // "go X" taps goMoveBtn then the button X, for example "go goSandou".
            if (a.StartsWith("go ")) log += p.Do("tap goMoveBtn", "tap " + a.Substring(3), "wait 2") + "\n";
            else if (a != "read") log += p.Do(a) + "\n";
            else for (int i = 0; i < 40 && Shown("goTalkCommon") && !Shown("Question(Clone)"); i++) log += p.Do("send tapTalk", "wait 0.2") + "\n";
        }
        return log;
    }

    internal static bool Shown(string name) { return GameObject.Find(name) != null; }
    static StgBase Stg { get { return GameObject.Find("SceneManager").GetComponent<StgBase>(); } }
    /// <summary>
    /// Returns the field as object, so callers cast it or compare it with Assert.Equal, which
    /// compares lists element by element.
    /// </summary>
    internal static object Base(string field) { return typeof(StgBase).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Stg); }
    /// <summary>
    /// Throws when the talk window is closed.
    /// </summary>
    internal static string Label { get { return GameObject.Find("goTalkCommon/FullLabel").GetComponent<UILabel>().text; } }

    internal static void Cleared(string log, int stage)
    {
        Assert.Contains("Game->Load", log);
        Assert.Equal("Result", SceneManager.GetActiveScene().name);
        Assert.Equal(stage, PlayerPrefs.GetInt("ClearStgNum"));
        Assert.Equal(100, PlayerPrefs.GetInt("PlayingGame"));
        List<string> lines = UnityStandIn.Engine.LogLines;
        // Checks only the log lines before the first "Game->Load", since those belong to the
        // chapter. That line must exist in the engine log, or GetRange throws.
        Assert.DoesNotContain(lines.GetRange(0, lines.IndexOf("Game->Load")), l => l.StartsWith("ERROR"));    // in the chapter
    }

    // Stg2 at the shrine gate, its opening talk read.
    static Play Stg2()
    {
        // Goes through EndingTests.OpenGame with the chapter number set in its callback, not
        // through Start.
        var p = EndingTests.OpenGame(a => a.iChallengeStgNum = 2);
        Run(p, "wait 5", "read");
        return p;
    }

    [Fact]
    public void Stg1OpeningCardsRoomArchiveChoicesAndCardToTheClear()
    {
        var p = Start(1);
        // Two tapped openings, each read to its end, lead to the first help.
        Run(p, "wait 14", "tap goTap", "wait 9", "read", "wait 10", "tap goTap", "wait 9", "read");
        Assert.True(Shown("Help(Clone)"));
        Run(p, "tap Help(Clone)", "tap Help(Clone)/Close");
        Assert.Equal("", Run(p, "send openFooterMenu Move", "send setBgCollider Tukue").Trim());   // one place; no search yet

        // Reads each search spot in the room. The kamidana zoom gives card_syuji before the
        // hanging scroll's question.
        Run(p, "send openFooterMenu Search", "send setBgCollider Tukue", "read", "send setBgCollider Syouji", "read",
            "send setBgCollider Syasin", "read", "send setBgCollider Kamidana", "send setBgCollider bg_room_zmkamidana", "read",
            "send ctrlGetCard card_syuji 1", "read", "send setBgCollider Kakejiku", "read");
        Assert.Equal("I……", Label);
        Run(p, "send tapTalk");    // a tap doesn't pass a question; its empty answers are hidden
        Assert.Equal("I……", Label);
        // Ans3 and Ans4 show, and Ans1 is hidden.
        Assert.True(Shown("Ans3") && !Shown("Ans1"));
        Run(p, "tap Ans4", "wait 1.5", "read");    // "no" first: asked again
        Assert.Equal("I………", Label);
        // Ans3 brings up Bg23, and Ans3 again ends the chapter.
        Run(p, "tap Ans3", "wait 5", "read");
        Assert.NotNull(GameObject.Find("Bg23(Clone)"));
        string log = Run(p, "tap Ans3", "wait 1.5", "read", "wait 5");

        Cleared(log, 1);
        // A chapter 1 clear records Stg1Voice, archive index 2 and the card at index 8.
        Assert.Equal("1", Play.Pref("Stg1Voice"));
        Assert.Equal("00100000000000", Play.Pref("ArchiveItem"));
        Assert.Equal("000000001", Play.Pref("GalleryCard1Flg"));
    }

    [Fact]
    public void Stg2ApproachItemsStatuePuzzleWashingQuizAndCardToTheClear()
    {
        var p = Start(2);
        Run(p, "wait 5", "read", "send openFooterMenu Search", "send setBgCollider Toriiue", "read",
            "send ctrlGetCard card_mai 1", "read",
            "tap goMoveBtn", "tap goSandou", "wait 2", "tap goSearchBtn", "send setBgCollider Hisyaku2", "tap batu", "read",
            "tap goMoveBtn", "tap goTorii", "wait 2", "tap goFileBtn", "tap item1icon(Clone)", "tap goFullBody", "wait 1");
        Assert.Equal("Stg2 talk 369.", Label);    // an item shown to Imigo
        // Tapping item2's icon twice zooms it, item1 is chosen, and tapping the zoomed item2
        // combines them into item3.
        Run(p, "read", "tap goMoveBtn", "tap goTyouzusya", "wait 2", "tap goSearchBtn", "send setBgCollider Hisyaku1", "tap batu", "read",
            "tap goFileBtn", "tap item2icon(Clone)", "tap item2icon(Clone)", "tap item1icon(Clone)", "tap ZmItem_item2(Clone)", "tap batu", "read",
            "tap goSearchBtn", "send setBgCollider Tyouzubati", "send setBgCollider KomainuZmMigi");
        // One right send and three left sends on the statue solve the puzzle.
        for (int i = 0; i < 3; i++) Run(p, "send setBgCollider KomainuZmHidari");
        Run(p, "wait 5", "read", "tap goFileBtn", "tap item3icon(Clone)", "tap goSearchBtn", "send setBgCollider Tyouzubati",
            "send setBgCollider TyouzubatiZm", "read", "tap Ans1", "wait 1.5", "read");    // a wrong step: the quiz starts again
        Assert.Equal("\"Well… What should I do first?\"", Label);
        string log = "";
        // The correct order of answers, each read through, ends the quiz.
        foreach (string answer in new[] { "4", "3", "4", "2", "1" }) log += Run(p, "tap Ans" + answer, "wait 1.5", "read");
        log += p.Do("wait 5");

        Cleared(log, 2);
        // card_mai is index 0 of GalleryCard1Flg.
        Assert.Equal("100000000", Play.Pref("GalleryCard1Flg"));
    }

    [Fact]
    public void Stg3EyePuzzleItemsLanternsAndCardToTheClear()
    {
        var p = Start(3);
        Run(p, "wait 5", "read", "tap goSearchBtn", "send setBgCollider Tyouzubati", "send ctrlGetCard card_imigo 1", "read",
            "tap goMoveBtn", "tap goRoumon", "wait 2", "tap goSearchBtn", "send setBgCollider TourouHidari", "wait 1");
        Assert.Equal("Stg3 talk 49.", Label);    // a lantern and nothing to light it
        Run(p, "read", "send setBgCollider Roumon_Memo", "tap batu", "read",
            "tap goMoveBtn", "tap goSandou", "wait 2", "tap goSearchBtn", "send setBgCollider KomainuHidari", "send setBgCollider Un_memoue", "tap batu", "read",
            "tap goFileBtn", "tap item4icon(Clone)", "tap item4icon(Clone)", "tap item5icon(Clone)", "tap ZmItem_item4(Clone)", "tap batu", "read",
            "tap goSearchBtn", "send setBgCollider KomainuMigi");
        // '1' touches the right eye and '0' the left: "0100010" is seven touches.
        foreach (char eye in "0100010") Run(p, "send setBgCollider " + (eye == '1' ? "Zma_migime" : "Zma_hidarime"));
        Run(p, "wait 2", "read", "send setBgCollider Zma_match", "tap batu", "read",
            "tap goFileBtn", "tap item7icon(Clone)", "tap item7icon(Clone)", "tap ZmItem_item7(Clone)", "tap batu", "read",
            "tap goFileBtn", "tap item8icon(Clone)", "tap goMoveBtn", "tap goRoumon", "wait 2", "tap goSearchBtn",
            "send setBgCollider TourouHidari", "send setBgCollider TourouMigi", "wait 3");
        // After both lanterns are lit, item8 is the last item added.
        Assert.Equal(new List<string> { "Item30", "item6", "item8" }, Base("listStrItem"));
        string log = Run(p, "read", "wait 5");

        Cleared(log, 3);
        Assert.Equal("010000000", Play.Pref("GalleryCard1Flg"));
    }

    [Fact]
    public void TheFooterOpensOneMenuAtATimeOnceUnlockedAndCollidersAnswerOnlyToSearch()
    {
        var p = EndingTests.OpenGame(a => a.iChallengeStgNum = 2);
        var gm = Stg.GetComponent<GameManager>();
        p.Do("wait 5", "send openFooterMenu Search");    // greyed and locked while the opening talk runs
        Assert.False(gm.goSearchMenu.activeSelf);
        // Alpha 0.3 marks the locked button, and 1 marks it once the opening talk is read.
        Assert.Equal(0.3f, gm.goSearchBtn.GetComponent<UISprite>().color.a);
        Run(p, "read");
        Assert.Equal(1f, gm.goSearchBtn.GetComponent<UISprite>().color.a);
        // Outside Search a collider send does nothing and logs nothing.
        Assert.Equal("", Run(p, "send setBgCollider Toriiue").Trim());

        Run(p, "tap goSearchBtn", "send setBgCollider ZmKanban", "tap goSearchMenu/Reset");    // Reset closes the zoom first
        Assert.Null(Base("goZmBg") as GameObject);
        // Search itself stays open after the zoom closes.
        Assert.True((bool)Base("bSearchMenuOpen"));
        Run(p, "tap goFileBtn");
        // Opening File closes Search.
        Assert.False(gm.goSearchMenu.activeSelf);
        Assert.True(gm.goFileMenu.activeSelf);
        // Reset on the File menu plays the cancel sound and closes it.
        Assert.Contains("Audio play: cancel", Run(p, "tap goFileMenu/Reset"));
        Assert.False((bool)Base("bFileMenuOpen"));

        Run(p, "tap goMoveBtn");
        // The footer hides while the Move menu is open, and closing that menu brings the footer
        // back.
        Assert.False(gm.goFooter.activeSelf);
        Assert.True(gm.goSandou.activeSelf);
        Assert.False(gm.goRoumon.activeSelf);    // not a place of this chapter
        Run(p, "send closeFooterMenu Move SoundOn");
        Assert.True(gm.goFooter.activeSelf);
    }

    [Fact]
    public void AnItemDroppedOnAnotherCombinesOnlyTheWayTheChapterAllowsAndSelectionFollowsTheBox()
    {
        var p = Stg2();
        Run(p, "tap goMoveBtn", "tap goSandou", "wait 2", "tap goSearchBtn", "send setBgCollider Hisyaku2", "tap batu", "read",
            "tap goFileBtn", "tap item1icon(Clone)", "tap goSearchBtn");
        Assert.Equal("item1", Base("strSelectItemName"));    // kept in Search
        Run(p, "tap goMoveBtn", "tap goTyouzusya", "wait 2", "tap goSearchBtn", "send setBgCollider Hisyaku1", "tap batu", "read",
            "tap goFileBtn", "tap item1icon(Clone)", "tap item1icon(Clone)", "tap item2icon(Clone)", "tap ZmItem_item1(Clone)");
        Assert.Equal(new List<string> { "Item30", "item1", "item2" }, Base("listStrItem"));    // item2 on item1: nothing

        // The order that works: item1 chosen, then the zoomed item2 tapped.
        Run(p, "tap batu", "read", "tap goFileBtn", "tap item2icon(Clone)", "tap item1icon(Clone)", "tap ZmItem_item2(Clone)");
        // item3 replaces both parts, the selection is cleared and the box follows.
        Assert.Equal(new List<string> { "Item30", "item3" }, Base("listStrItem"));
        Assert.Equal("", Base("strSelectItemName"));
        Assert.True(Shown("item3icon(Clone)") && !Shown("item1icon(Clone)"));
        Assert.True((bool)Base("bItem3Get"));
        Run(p, "tap batu", "wait 1");
        // Closing the new item's popup gives talk 284.
        Assert.Equal("Stg2 talk 284.", Label);
    }

    [Fact]
    public void TalkMenuTopicsMarkTheStatusTheirChecksAndTheBubbleAndTheMaskClosesIt()
    {
        var p = Stg2();
        var gm = Stg.GetComponent<GameManager>();
        // The comment bubble shows before any topic is read.
        Assert.True(gm.goComment.activeSelf);
        Run(p, "tap goFullBody", "tap Talk1", "read");
        // Each character of the status marks one topic: reading Talk1 gives "1000".
        Assert.Equal("1000", Base("strImigoTalkStatus"));
        Assert.False(gm.goMask.activeSelf);
        Run(p, "tap goFullBody");
        // Only the read topic gets its check.
        Assert.True(Shown("Talk1/chk") && !Shown("Talk2/chk"));
        Run(p, "send closeTalkMenu");
        // closeTalkMenu removes the menu and the mask and brings the footer back.
        Assert.False(Shown("TalkMenu(Clone)") || gm.goMask.activeSelf);
        Assert.True(gm.goFooter.activeSelf);
        Run(p, "tap goFullBody", "tap Talk2", "read", "tap goFullBody");
        Assert.Equal("1100", Base("strImigoTalkStatus"));
        // After the second topic the bubble is hidden.
        Assert.False(gm.goComment.activeSelf);
    }

    [Fact]
    public void CardsAndArchivesSetTheirFlagsAndGoAtTheEndOfTheirTalk()
    {
        var p = Stg2();
        Run(p, "send ctrlGetCard card_mai 1");
        Assert.True(Shown("card_mai(Clone)"));
        Run(p, "read");
        Assert.False(Shown("card_mai(Clone)"));    // chkEvent at the end of its talk
        // card_mai sets index 0 of GalleryCard1Flg and marks the gallery as new.
        Assert.Equal("100000000", Play.Pref("GalleryCard1Flg"));
        Assert.Equal("1", Play.Pref("GalleryNew"));

        // A second game, in chapter 1, with archive index 2 saved beforehand.
        p = EndingTests.OpenGame(a => a.iChallengeStgNum = 1);
        PlayerPrefs.SetString("ArchiveItem", "00100000000000");
        PlayerPrefs.SetString("ArchiveNew", "");
        Run(p, "wait 14", "tap goTap", "wait 9", "read", "wait 10", "tap goTap", "wait 9", "read", "send openFooterMenu Search", "send setBgCollider Syasin", "read");
        Assert.Equal("", Play.Pref("ArchiveNew"));    // held already: no popup, no talk 55
        // The stage still sets its own archive flag.
        Assert.True((bool)Base("bArchiveItem3"));
    }
}
