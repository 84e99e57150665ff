/*
 * Helpers shared by the Game scene tests and the tests of each ending. OpenGame reaches Game
 * through Load with chosen AppManager flags, ToMypage reaches Mypage from Title, and PlayUntil
 * taps through the talk as a player would and records each finished line. The ending tests compare
 * those lines with the table TableTexts reads, then check the title card, the archive prefs, the
 * credits and the way back to Title.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

public class EndingTests
{
    /// <summary>Opens the Game scene as the earlier screens leave it, with the given flags.</summary>
    public static Play OpenGame(System.Action<AppManager> flags, Play p = null)
    {
        // Given an existing Play, Game is reopened in it and AppManager keeps the flags earlier
        // calls set, so a later call only changes the fields that differ, as GameTests relies on;
        // flags runs after FullLengthFlags so its values win.
        p = p ?? new Play();
        p.Do("wait 1");
        Play.FullLengthFlags();
        flags(AppManager.instance);
        AppManager.instance.strLoadScene = "Game";
        AppManager.instance.setMoveScene("Load");
        p.Do("wait 1");
        return p;
    }

    /// <summary>Title's start button, then Mypage once it is up (the first network time of a run
    /// may take a while).</summary>
    public static Play ToMypage()
    {
        var p = new Play();
        p.Do("wait 1", "send scGoToNextScene Mypage 2.0");
        for (int s = 0; s < 30 && SceneManager.GetActiveScene().name != "Mypage"; s++) p.Do("wait 1");
        p.Do("wait 1");
        return p;
    }

    /// <summary>Plays as a player would, tapping the talk window and the narration cards, until
    /// `done`; returns the lines shown, in order.</summary>
    public static List<string> PlayUntil(Play p, System.Func<bool> done)
    {
        var lines = new List<string>();
        string typing = null;
        // At most 400 s of play. A line counts as typed out once the label shows the same text at
        // two checks one second apart; it is then recorded and the talk tapped on, and with no
        // label up a visible goTap card is tapped instead.
        for (int s = 0; s < 400 && !done(); s++)
        {
            p.Do("wait 1");
            GameObject label = GameObject.Find("goTalkCommon/FullLabel");
            string text = label == null ? null : label.GetComponent<UILabel>().text;
            if (text != null && text == typing)    // typed out: read, then tap
            {
                lines.Add(text);
                p.Do("send tapTalk");
            }
            else if (text == null && GameObject.Find("goTap") != null) p.Do("tap goTap");
            typing = text;
        }
        return lines;
    }

    /// <summary>The Text cells of a talk table, in order.</summary>
    public static IEnumerable<string> TableTexts(string name)
    {
        // Row one is the header and the Text cell is index 9; splitting on plain commas means a
        // comma inside a cell would shift the columns.
        return File.ReadAllLines(Path.Combine(Engine.ResourcesDir, "CSV", "Talk", name + ".csv")).Skip(1).Select(l => l.Split(',')[9]);
    }

    static bool TitleShown() { return GameObject.Find("EndingTitle(Clone)/monsyou") != null; }

    /// <summary>
    /// Each row gives the ending, the archive indexes it must award and whether credits follow;
    /// ending 7, for example, must leave ArchiveItem as 00010000000100.
    /// </summary>
    [Theory]
    [InlineData(1, new[] { 5 }, false)]
    [InlineData(2, new[] { 7 }, false)]
    [InlineData(3, new[] { 10 }, false)]
    [InlineData(4, new[] { 4 }, false)]
    [InlineData(5, new[] { 9 }, false)]
    [InlineData(6, new[] { 6 }, true)]
    [InlineData(7, new[] { 3, 11 }, false)]
    [InlineData(8, new[] { 1, 13 }, true)]
    [InlineData(9, new[] { 12, 13 }, true)]
    [InlineData(10, new int[0], false)]
    [InlineData(11, new int[0], false)]
    [InlineData(12, new int[0], true)]
    public void EachEndingPlaysItsTalksArchivesTitleAndCreditsThenGoesBackToTitle(int n, int[] archives, bool credits)
    {
        var p = OpenGame(a => { a.bEndingFlg = true; a.iEndingNum = n; });
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent(typeof(GameManager).Assembly.GetType("ED" + n)));

        Assert.Equal(TableTexts("ED" + n), PlayUntil(p, TitleShown));
        Assert.True(TitleShown());
        // Ending 1 must have no sprite name, the others ending plus two digits, such as ending07.
        Assert.Equal(n == 1 ? null : "ending" + n.ToString("00"), GameObject.Find("EndingTitle(Clone)/Title").GetComponent<UISprite>().spriteName);
        Assert.False(AppManager.instance.bEndingFlg);
        string held = new string(Enumerable.Range(0, 14).Select(i => archives.Contains(i) ? '1' : '0').ToArray());
        Assert.Equal(held, Play.Pref("ArchiveItem"));
        Assert.Equal(archives.Length > 0 ? "1" : "", Play.Pref("ArchiveNew"));

        p.Do("wait 80");
        Assert.Equal(credits, GameObject.Find("Ending(Clone)") != null);
        string log = p.Do("send setEndingTitleAfter", "wait 6");
        Assert.Contains("Game->Load", log);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain(Engine.LogLines, l => l.StartsWith("ERROR"));
    }

    [Fact]
    public void AnArchiveAlreadyHeldIsNotGivenAgain()
    {
        var p = OpenGame(a => { a.bEndingFlg = true; a.iEndingNum = 8; });
        // Set after the scene opens but before the talk: ending 8's items 1 and 13 are both held
        // already, so the string must stay as it is and ArchiveNew empty, while the talk still
        // plays to its last line.
        PlayerPrefs.SetString("ArchiveItem", "01000000000001");
        List<string> lines = PlayUntil(p, TitleShown);
        Assert.Equal("ED8 talk 35.", lines.Last());
        Assert.Equal("01000000000001", Play.Pref("ArchiveItem"));
        Assert.Equal("", Play.Pref("ArchiveNew"));
    }

    [Fact]
    public void TheReviewPopupAfterTheNinthEndingsCreditsLeavesAReview()
    {
        var p = OpenGame(a => { a.bEndingFlg = true; a.iEndingNum = 9; });
        PlayUntil(p, TitleShown);
        p.Do("wait 80");
        Assert.Contains("We'd like your reviews.", p.Do("screen"));
        string log = p.Do("tap YesNo/Yes", "wait 1");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", log);
        Assert.Equal(1, PlayerPrefs.GetInt("Review"));
        Assert.Null(GameObject.Find("PopUp(Clone)"));
    }
}
