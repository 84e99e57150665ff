/*
 * Checks the ad manager through the engine's log and PlayerPrefs. PlayMovie writes an Android.json
 * ad configuration into the play's folder, points the manager's S3URL at it and fetches, then
 * plays a rewarded movie and collects the statuses the callback receives on a later frame. The
 * other tests cover the weighted network order, a repeated fetch, and when banners and resume
 * interstitials appear, including after the no-ads purchase.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class AdsTests
{
    public const string ToMypage = "send scGoToNextScene Mypage 2.0";
    const string Interstitial = "Interstitial shown: ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

    /// <summary>Loads an ad configuration of the given MovieAds entries ("Type:Percentage") at Title,
    /// plays the rewarded movie and returns the statuses reported, with the log.</summary>
    static (List<MovieAdsStatus> got, string log) PlayMovie(bool noFill, params string[] movieAds)
    {
        var p = new Play();
        string dir = Path.Combine(p.Dir, "ads");
        Directory.CreateDirectory(dir);
        // For "UnityAds:1" this writes
        // {"MovieAds":[{"Type":"UnityAds","Percentage":"1"}],"ScrollAds":[]}; each entry needs a
        // colon, or Split(':')[1] throws.
        File.WriteAllText(Path.Combine(dir, "Android.json"), "{\"MovieAds\":[" + string.Join(",", movieAds.Select(m =>
            "{\"Type\":\"" + m.Split(':')[0] + "\",\"Percentage\":\"" + m.Split(':')[1] + "\"}")) + "],\"ScrollAds\":[]}");
        // A static flag, so it is set on every call, true or false, to keep one test's value from
        // reaching the next.
        StandIns.NoAdFillForTest = noFill;
        TelvovoAdsManager ads = TelvovoAdsManager.Instance;
        ads.S3URL = new Uri(dir + "/").AbsoluteUri;
        ads.FetchData(() => { });
        p.Do("wait 1");
        var got = new List<MovieAdsStatus>();
        int from = Engine.LogLines.Count;
        ads.MovieAdsCallBack = s => got.Add(s);
        ads.PlayMovieAds();
        Assert.Empty(got); // reported through the dispatcher, on the next frame
        p.Do("wait 1");
        return (got, string.Join("\n", Engine.LogLines.Skip(from)));
    }

    [Fact]
    public void MypageMovieRewardCountsTheAdAndEndsThePlayingState()
    {
        var p = PurchaseTests.Mypage();
        string log = p.Do("send setRecovoryPowerAds", "wait 2", "tap YesNo/Yes");
        // Any of the three networks may be picked, so the pattern accepts each.
        Assert.Matches("mAbleAds:::(GoogleMovieAds|FacebookAds|UnityAds)", log);
        Assert.True(AppManager.instance.bMovieRewardPlaying);
        p.Do("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("AdsWatchedCount"));
        Assert.NotEqual("", Play.Pref("AdsLastTimeRecovery"));
        Assert.False(AppManager.instance.bMovieRewardPlaying);
        Assert.Null(GameObject.Find("YesNo/Yes"));
    }

    /// <summary>
    /// Each row gives the only config entry, the name printed between the asterisks and the line
    /// the chosen network logs; NendMovieAds is expected to end as a Google interstitial.
    /// </summary>
    [Theory]
    [InlineData("UnityAds:1", " UnityAds ", "Video ad shown: rewardedVideo")]
    [InlineData("GoogleMovieAds:1", " GoogleAds ", "Rewarded video shown")]
    [InlineData("FacebookAds:1", " FacebookAds ", "Rewarded video shown: <FACEBOOK_ANDROID_PLACEMENT_ID>")]
    [InlineData("NendMovieAds:1", " GoogleInterstitialAds ", "Interstitial shown: <ADMOB_ANDROID_INTERSTITIAL_UNIT_ID>")]
    public void EachLayerReportsStartedThenFinished(string config, string chosen, string shown)
    {
        var (got, log) = PlayMovie(false, config);
        Assert.Equal("Started Finished", string.Join(" ", got));
        Assert.Contains("******" + chosen + "******", log);
        Assert.Contains(shown, log);
    }

    [Fact]
    public void ANetworkWithoutAnEntryIsOnlyAFallbackAfterTheWeightedOnes()
    {
        // NendMovieAds weighs 100 against FacebookAds' 1, yet FacebookAds is expected to play.
        var (got, log) = PlayMovie(false, "NendMovieAds:100", "FacebookAds:1");
        Assert.Contains("mAbleAds:::FacebookAds", log);
        Assert.Equal(MovieAdsStatus.Finished, got.Last());
    }

    [Fact]
    public void WithNoNetworkReadyTheMovieFails()
    {
        var (got, log) = PlayMovie(true, "UnityAds:1", "GoogleMovieAds:1", "FacebookAds:1");
        Assert.Equal("Failed", string.Join(" ", got));
        Assert.DoesNotContain(" shown", log);
    }

    [Fact]
    public void WeightedOrderFavoursTheHeavierAndPutsZeroLast()
    {
        // With A at 3 and B at 1, A should lead 3 draws in 4 (0.75, checked within 0.7 to 0.8 over
        // 4000 draws), and C at 0 must come last every time.
        var weights = new Dictionary<string, int> { { "A", 3 }, { "B", 1 }, { "C", 0 } };
        var draws = Enumerable.Range(0, 4000).Select(_ => WeightedRandom.GetListWeightedRandom(weights)).ToList();
        Assert.All(draws, d => Assert.Equal(new[] { "A", "B", "C" }, d.OrderBy(k => k)));
        Assert.All(draws, d => Assert.Equal("C", d[2]));
        Assert.InRange(draws.Count(d => d[0] == "A") / 4000.0, 0.7, 0.8);
    }

    [Fact]
    public void ASecondFetchOnlyCallsBack()
    {
        var p = PurchaseTests.Mypage();
        int called = 0;
        int from = Engine.LogLines.Count;
        // Mypage has already fetched once, so this fetch only runs the callback and logs no
        // manager lines.
        TelvovoAdsManager.Instance.FetchData(() => called++);
        p.Do("wait 1");
        Assert.Equal(1, called);
        Assert.DoesNotContain("TelvovoAdsManager :::", string.Join("\n", Engine.LogLines.Skip(from)));
    }

    [Fact]
    public void BannerAtStartAndInterstitialOnResumeAndOnEachSceneChange()
    {
        var p = PurchaseTests.Mypage();
        string log = string.Join("\n", Engine.LogLines);
        Assert.Contains("Banner shown: <ADMOB_BANNER_UNIT_ID>", log);
        // The ad-loaded line must sit just before each scene change line, Title->Load and
        // Load->Mypage.
        Assert.Contains("HandleAdLoaded event received\nTitle->Load", log);
        Assert.Contains("HandleAdLoaded event received\nLoad->Mypage", log);
        Assert.Contains(Interstitial, p.Do("resume"));
    }

    [Fact]
    public void ResumeAdIsSkippedOnTitleWhileTheShopIsOpenAndDuringAMovie()
    {
        var p = new Play();
        // Resume shows no interstitial on Title, with the shop open on Mypage, or right after the
        // movie starts; after one more wait the movie is over and the ad shows.
        Assert.DoesNotContain(Interstitial, p.Do("wait 1", "resume"));
        p.Do(ToMypage, "wait 12", "send showShopMenu");
        Assert.DoesNotContain(Interstitial, p.Do("resume"));
        p.Do("send closeShopMenu", "send setRecovoryPowerAds", "wait 2", "tap YesNo/Yes");
        Assert.DoesNotContain(Interstitial, p.Do("resume"));
        Assert.Contains(Interstitial, p.Do("wait 1", "resume"));
    }

    [Fact]
    public void WithAdsBoughtOffNoBannerAndNoResumeAd()
    {
        var p = PurchaseTests.Mypage(dir =>
        {
            Directory.CreateDirectory(Path.Combine(dir, "persistent"));
            // Written before the game starts, in the key, type, value format PlayerPrefs reads, so
            // yotumegami_eng_noad starts as the string 1.
            File.WriteAllText(Path.Combine(dir, "persistent", "PlayerPrefs.txt"), "yotumegami_eng_noad\ts\t1\n");
        });
        Assert.DoesNotContain("Banner shown", string.Join("\n", Engine.LogLines));
        Assert.DoesNotContain(Interstitial, p.Do("resume"));
    }
}
