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
        string log = p.Do("wait 1", "send scGoToNextScene Mypage 2.0", "wait 6");
        Assert.Contains("Title->Load", log);
        Assert.Contains("Load->Mypage", log);
        Assert.Equal("Mypage", SceneManager.GetActiveScene().name);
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
}
