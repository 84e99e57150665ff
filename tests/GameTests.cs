/*
 * Tests the Game scene and the script it adds to SceneManager: an ending started from Mypage with
 * its sound, text-speed, popup and exit buttons, the order in which the ending, short-story and
 * chapter flags choose the script, short stories played through, and the typing speed. The scene
 * is reached and played with the helpers of EndingTests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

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

        // The first setSEOnOff mutes all audio through AudioListener.volume and swaps the sound
        // sprite; the second restores full volume and plays the button sound.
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
        // All flags are set first, then each reopen clears one and keeps the rest, so ending 2,
        // then short story 4, then chapter 6 must be chosen in turn.
        var p = EndingTests.OpenGame(a => { a.bEndingFlg = a.bProfileFlg = true; a.iEndingNum = 2; a.iProfileNum = 4; a.iChallengeStgNum = 6; });
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent<ED2>());
        EndingTests.OpenGame(a => a.bEndingFlg = false, p);
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent<Profile4>());
        EndingTests.OpenGame(a => a.bProfileFlg = false, p);
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent<Stg6>());
        // The log spans the whole run, so both later starts must have logged their analytics
        // events.
        string log = string.Join("\n", Engine.LogLines);
        Assert.Contains("StartProfile_Relese {ProfileNum4=4}", log);
        Assert.Contains("StartStg_Relese {StgNum6=6}", log);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void EachShortStoryPlaysItsTableAndGoesBackToMypage(int n)
    {
        var p = EndingTests.ToMypage();
        // Each short story must play every Text cell of its table in order and end back on Mypage
        // with the profile flag cleared.
        p.Do("send scGoToShortStory " + n, "wait 5");
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent(typeof(GameManager).Assembly.GetType("Profile" + n)));
        Assert.Equal(EndingTests.TableTexts("Profile" + n), EndingTests.PlayUntil(p, () => SceneManager.GetActiveScene().name == "Mypage"));
        Assert.False(AppManager.instance.bProfileFlg);
    }

    [Fact]
    public void LinesTypeAtTheTypingSpeedAndSetTextSpeedUpHurriesThem()
    {
        var p = EndingTests.OpenGame(a => a.iChallengeStgNum = 2);
        // Polls for up to 10 s until the talk label exists.
        for (int i = 0; i < 100 && GameObject.Find("goTalkCommon/FullLabel") == null; i++) p.Do("wait 0.1");
        UILabel label = GameObject.Find("goTalkCommon/FullLabel").GetComponent<UILabel>();
        p.Do("wait 0.3");
        Assert.InRange(label.text.Length, 2, 8);    // a letter each 0.05 s
        p.Do("wait 1", "send setTextSpeedUp", "send tapTalk", "wait 0.5");    // then one each frame
        Assert.Equal("Stg2 talk 30.", label.text);
    }
}
