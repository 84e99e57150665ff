using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

/// <summary>A script of the tests' own on StgBase, with a talk table of its own (ending 99),
/// that notes what StgBase hands it.</summary>
public class TalkProbe : StgBase
{
    public readonly List<string> Seen = new List<string>();
    public bool EndingComp { get { return bEndingComp; } }
    public void Talk(int n) { ctrlTalk(n); }
    public IEnumerator GoToEnding(int n) { return scGoToEnding(n); }
    public void Bgm(string name) { setBGM(name); }

    protected override void AwakeStg() { }
    protected override void StartStg()
    {
        AudioManager.instance._SetData("youki", enumSoundType.BGM, false, 1f, true);
        setEDCsvData();
    }
    protected override void setNextTalkOpt(string[] no) { Seen.Add("line " + no[0]); }
    protected override bool chkEndingFlg(string[] no) { return no[0] == "9"; }
    protected override void setEndTalkOption(string[] option)
    {
        Seen.Add("end " + string.Join(",", option));
        base.setEndTalkOption(option);
    }
    protected override void scAutoFadeMoveTalkOpt(int no) { Seen.Add("opt " + no); }
    protected override void setCharaTap(string[] chara) { Seen.Add("tap " + chara[0]); }
    protected override void setObjOpteBg10() { Seen.Add("bg 10 seen before " + bFirstShowPlaceBg10); }
    IEnumerator setQuestionAns(string[] answer)
    {
        Seen.Add("answer " + answer[0] + " to " + GC_GameManager.uilFullLabel.text);
        yield break;
    }

    public static TalkProbe Open(out Play p)
    {
        string table = Path.Combine(Engine.ResourcesDir, "CSV", "Talk", "ED99.csv");
        File.WriteAllLines(table, new[] {
            "No,Name,Chara,Bg,Still,End,Fade,Next,Move,Text,Ans",
            "1,Imigo,40,,,,,,,Typed one letter at a time.,",
            "2,,,,,E,1.5,5,10,Two.,",
            "5,,,,,Q,,,,I……,||Yes|No",
            "9,,,10,,,,,,Nine.," });
        p = EndingTests.OpenGame(a => { a.bEndingFlg = true; a.iEndingNum = 99; });
        var probe = GameObject.Find("SceneManager").AddComponent<TalkProbe>();
        p.Do("wait 0.1");
        File.Delete(table);
        return probe;
    }
}

public class GameTests
{
    [Fact]
    public void TheGameSceneRunsTheEndingMypageChoseAndItsButtons()
    {
        var p = EndingTests.ToMypage();
        string log = p.Do("send startEnding 3", "wait 6");
        Assert.Contains("Analytics: StartEnding_Relese {EndingNum3=3}", log);
        GameObject sm = GameObject.Find("SceneManager");
        Assert.NotNull(sm.GetComponent<ED3>());
        var gm = sm.GetComponent<GameManager>();

        p.Do("send setSEOnOff");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("establish_sound1", gm.uisSound.spriteName);
        Assert.Contains("Audio play: button", p.Do("send setSEOnOff"));
        Assert.Equal(1f, AudioListener.volume);

        p.Do("send setTextSpeedUp");
        Assert.Equal(0.01f, gm.goTyperText.GetComponent<TypingText>().fIntervalQ);

        p.Do("send shoPopUpAppGetMovie", "send ctrlPopUpAfterMovieCM");
        Assert.Contains("Thank you for watching the movie!", p.Do("screen"));
        Assert.Contains("OpenURL: http://appget.com/c/capture/194210/", p.Do("tap ToHint"));
        Assert.Contains("Audio play: cancel", p.Do("send resetPopUpHint"));
        Assert.Null(GameObject.Find("ForHintToMove(Clone)"));

        p.Do("send touchAvailable");
        Assert.False(gm.goAllNotActive.activeSelf);

        log = p.Do("send moveTitleScene", "wait 6");
        Assert.Contains("Load->Title", log);
        Assert.False(AppManager.instance.bEndingFlg);   // left midway, the ending is over
    }

    [Fact]
    public void TheEndingFlagWinsOverTheShortStoryWhichWinsOverTheChapter()
    {
        var p = EndingTests.OpenGame(a => { a.bEndingFlg = a.bProfileFlg = true; a.iEndingNum = 2; a.iProfileNum = 4; a.iChallengeStgNum = 6; });
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent<ED2>());
        EndingTests.OpenGame(a => a.bEndingFlg = false, p);
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent<Profile4>());
        EndingTests.OpenGame(a => a.bProfileFlg = false, p);
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent<Stg6>());
        string log = string.Join("\n", Engine.LogLines);
        Assert.Contains("StartProfile_Relese {ProfileNum4=4}", log);
        Assert.Contains("StartStg_Relese {StgNum6=6}", log);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    public void EachShortStoryPlaysItsTableAndGoesBackToMypage(int n)
    {
        var p = EndingTests.ToMypage();
        p.Do("send scGoToShortStory " + n, "wait 5");
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent(typeof(GameManager).Assembly.GetType("Profile" + n)));
        Assert.Equal(EndingTests.TableTexts("Profile" + n), EndingTests.PlayUntil(p, () => SceneManager.GetActiveScene().name == "Mypage"));
        Assert.False(AppManager.instance.bProfileFlg);
    }

    [Fact]
    public void ABlockRunsToItsEndLineThenItsOptionsAndAQuestionWaitsForItsAnswer()
    {
        TalkProbe probe = TalkProbe.Open(out Play p);
        var gm = probe.GetComponent<GameManager>();
        probe.Talk(1);
        p.Do("wait 2");
        Assert.Equal("Imigo", gm.UilNameRabel.text);
        Assert.Same(gm.uiaFullBodyChara_40, gm.goFullBody.GetComponent<UISprite>().atlas);
        p.Do("tap goFullBody", "send tapTalk", "wait 1", "send tapTalk", "wait 0.5");
        Assert.Equal(new[] { "line 1", "tap 40", "line 2", "end 2,1.5,5,10,,,," }, probe.Seen);
        Assert.Null(GameObject.Find("goTalkCommon"));

        p.Do("wait 1.5");    // after the fade: background 10, the hook, then talk 5, a question
        Assert.NotNull(GameObject.Find("Bg10(Clone)"));
        Assert.Equal(new[] { "bg 10 seen before False", "line 5", "opt 2" }, probe.Seen.Skip(4));
        p.Do("wait 1", "send tapTalk");
        Assert.Null(GameObject.Find("Ans1"));
        Assert.Equal("Yes", GameObject.Find("Ans3").GetComponent<UILabel>().text);
        p.Do("tap Ans4");
        Assert.Equal("answer 4 to I……", probe.Seen.Last());

        probe.Talk(9);    // the script takes over at talk 9: the talk stops
        p.Do("wait 1", "send tapTalk");
        Assert.Null(GameObject.Find("goTalkCommon"));
        Assert.Equal(new[] { "bg 10 seen before True", "line 9" }, probe.Seen.Skip(8));
    }

    [Fact]
    public void LinesTypeAtTheTypingSpeedAndSetTextSpeedUpHurriesThem()
    {
        TalkProbe probe = TalkProbe.Open(out Play p);
        UILabel label = probe.GetComponent<GameManager>().uilFullLabel;
        probe.Talk(1);
        p.Do("wait 0.5");
        Assert.InRange(label.text.Length, 6, 10);   // a letter each 0.05 s (two frames)
        p.Do("send setTextSpeedUp", "wait 0.7");    // then one each frame
        Assert.Equal("Typed one letter at a time.", label.text);
    }

    [Fact]
    public void ReachingAnEndingFlagsItFreesTheSoundsAndOpensTheEnding()
    {
        TalkProbe probe = TalkProbe.Open(out Play p);
        Assert.False(probe.EndingComp);
        probe.Bgm("youki");
        Assert.True(AudioManager.instance.isPlaySound("youki"));
        probe.Bgm("no");    // silence
        Assert.False(AudioManager.instance.isPlaySound("youki"));
        probe.StartCoroutine(probe.GoToEnding(3));
        p.Do("wait 6");
        Assert.Equal("001000000000", Play.Pref("EndingFlg"));
        Assert.Equal(100, PlayerPrefs.GetInt("PlayingGame"));
        GameObject sm = GameObject.Find("SceneManager");
        Assert.NotNull(sm.GetComponent<ED3>());
        AudioManager.instance._SetData("youki", enumSoundType.BGM, false, 0.5f, true);
        Assert.Equal(0.5f, AudioManager.instance._ReturnSoundVolume("youki"));   // freed: it registers anew
        Assert.True(sm.AddComponent<TalkProbe>().EndingComp);
    }
}
