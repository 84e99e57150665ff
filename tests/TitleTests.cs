/*
 * Runs the Title scene through Play and checks four things: the start flow, the failure path
 * without network time, the intro with its ending-dependent art, and AudioManager's volume
 * handling. The second test passes an address to Play, which makes the start button find no
 * network time. In that case StartUpTime stays empty and the scene does not change. Scene state
 * and preferences are read back through SceneManager, PlayerPrefs and Play.Pref after p.Do has
 * advanced time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

public class TitleTests
{
    [Fact]
    public void StartButtonTakesNetworkTimeAndGoesThroughLoadToMypage()
    {
        var p = new Play();
        // The start message names the target scene and a delay; Title must hand over to Load
        // first, which then moves on to Mypage within the nine-second wait.
        string log = p.Do("wait 1", "send scGoToNextScene Mypage 2.0", "wait 9");
        Assert.Contains("Title->Load", log);
        Assert.Contains("Load->Mypage", log);
        Assert.Equal("Mypage", SceneManager.GetActiveScene().name);
        // StartUpTime is written only when network time was obtained, as the next test confirms by
        // finding it empty.
        Assert.NotEqual("", Play.Pref("StartUpTime"));
    }

    [Fact]
    public void WithoutNetworkTimeThePopupShowsAndTitleStays()
    {
        var p = new Play("127.0.0.2");
        p.Do("wait 1", "send scGoToNextScene Mypage 2.0", "wait 12");
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Equal("", Play.Pref("StartUpTime"));
        Assert.Contains("There is no internet connection", p.Do("screen"));
    }

    [Fact]
    public void TitlePlaysItsIntroAndShowsTheCharactersOfTheEndingsSeen()
    {
        var p = new Play();
        p.Do("wait 12");
        string log = string.Join("\n", Engine.LogLines);
        Assert.Contains("Audio play: title (loop)", log);
        Assert.Contains("Adjust: ADJUST_EVENT_TOKEN", log);
        GameObject after = GameObject.Find("goTitleAfterSet");
        Assert.NotNull(after);
        Assert.False(after.transform.Find("Mai").gameObject.activeSelf);

        // Back on the title after endings 6, 9 and 12: both characters, with their other eyes.
        PlayerPrefs.SetString("EndingFlg", "000001001001");
        // A value of 1 under this key turns on the no-ad purchase but not the skip button, as the
        // asserts below check.
        PlayerPrefs.SetString("yotumegami_eng_noad", "1");
        // Reloading the scene makes the title read the new ending flags and purchase preferences.
        SceneManager.LoadScene("Title");
        p.Do("wait 12");
        after = GameObject.Find("goTitleAfterSet");
        Assert.True(after.transform.Find("Mai").gameObject.activeSelf);
        Assert.Equal("top_yuma_2", after.transform.Find("Imigo/Eye").GetComponent<UISprite>().spriteName);
        Assert.True(AppManager.instance.bkakinNoAd);
        Assert.False(AppManager.instance.bkakinSkipBtn);
    }

    [Fact]
    public void AudioManagerRegistersPlaysAndFadesOut()
    {
        var p = new Play();
        AudioManager am = AudioManager.instance;
        Assert.Contains("Audio play: button", p.Do("send scMakeTitleAfter", "wait 1"));
        // Re-registering title as an SE at 0.5 still leaves 1.0, so the first registration's
        // settings are the ones kept.
        am._SetData("title", enumSoundType.SE, false, 0.5f, false);   // a second registration changes nothing
        Assert.Equal(1.0f, am._ReturnSoundVolume("title"));
        am._StopEffect("title", 1.0f);      // the fade-out Mypage and Start use on leaving the title
        p.Do("wait 0.5");
        float half = am._ReturnSoundVolume("title");
        // Halfway through a one-second fade the volume should be near 0.5; the wide range allows
        // for frame timing.
        Assert.InRange(half, 0.3f, 0.7f);
        p.Do("wait 1");
        Assert.Equal(1.0f, am._ReturnSoundVolume("title"));   // stopped, with its volume restored
    }
}
