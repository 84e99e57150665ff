/*
 * Tests single game components, most of them started with an example command: equipment, the ad
 * lists, summed file sizes, the movie reward popup, idle animations, the title scene's settings
 * and the tag helpers. Each test makes a fresh Play and drives it with text commands such as
 * waits, taps and sends. It then checks the text Do returns and live objects looked up by name,
 * while AdsDir and Answer supply the files and HTTP replies the ad and file-size tests read.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Host;
using MyLib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

public class ComponentTests
{
    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    // Runs n tenths of a second and counts those after which the condition holds.
    static int Samples(Play p, int n, Func<bool> holds)
    {
        int count = 0;
        for (int i = 0; i < n; i++)
        {
            // The check runs after each wait, so n samples span n times 0.1 s of play; a holds
            // that also resets what it reads, as the eye test's does, counts each event once.
            p.Do("wait 0.1");
            if (holds()) count++;
        }
        return count;
    }

    [Fact]
    public void EquipmentIsEquippedAtStartAndOnClickAndShownInItsSlot()
    {
        var p = new Play();
        Assert.Contains("Can't resolve the item ID of 9", p.Do("wait 1", "example equip", "wait 0.2"));
        Assert.Null(Find<EquipItems>("Player"));
        string screen = p.Do("screen");
        Assert.Contains("WeaponSlot \"Sword\"", screen);
        Assert.Contains("ShieldSlot \"\"", screen);
        Assert.Contains("BodySlot \"Armor\"", screen);

        var equipment = Find<InvEquipment>("Player");
        // The three slots are read before and after EquipRandom; Single then demands exactly one
        // item present afterwards that was absent before, so the random pick must land in one of
        // these slots and change it.
        var slots = new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body };
        InvGameItem[] before = slots.Select(equipment.GetItem).ToArray();
        p.Do("tap EquipRandom", "wait 0.2");
        InvGameItem[] after = slots.Select(equipment.GetItem).ToArray();
        InvGameItem added = after.Single(i => i != null && !before.Contains(i));
        Assert.Contains("Slot \"" + added.baseItem.name + "\"", p.Do("screen"));
        foreach (InvGameItem item in after.Where(i => i != null))
            Assert.InRange(item.itemLevel, item.baseItem.minItemLevel, item.baseItem.maxItemLevel);
    }

    /// <summary>
    /// Builds the ads folder under the Play's directory: ads.json with two scroll ads only when
    /// withList is set, list.json always, and two copies of a bundled test image as banner.png and
    /// banner2.png. File.Copy throws when a target exists, so this suits one call per Play; the
    /// returned file URI ends in a slash so file names can be appended.
    /// </summary>
    static string AdsDir(Play p, bool withList)
    {
        string dir = Path.Combine(p.Dir, "ads");
        Directory.CreateDirectory(dir);
        if (withList) File.WriteAllText(Path.Combine(dir, "ads.json"), "{\"ScrollAds\":[{\"image\":\"kangoku_eng.png\"},{\"image\":\"banner.png\"}],\"MovieAds\":[]}");
        File.WriteAllText(Path.Combine(dir, "list.json"), "[{\"image\":\"banner.png\"},{\"image\":\"banner2.png\"}]");
        foreach (string png in new[] { "banner.png", "banner2.png" })
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "kangoku_eng.png"), Path.Combine(dir, png));
        return new Uri(dir + "/").AbsoluteUri;
    }

    [Fact]
    public void AdListsAndTheirImagesLoadFromTheirFolder()
    {
        var p = new Play();
        string log = p.Do("wait 1", "example ads " + AdsDir(p, true), "wait 2");
        Assert.Contains("Host: controller has 2 scroll ads, images kangoku_eng.png, banner.png", log);
        Assert.Contains("Host: data has 2 ads, 2 images", log);
        Assert.DoesNotContain("ERROR", log);
    }

    [Fact]
    public void AdControllerFallsBackToTheBundledListWhenItsFetchFails()
    {
        var p = new Play();
        // Without ads.json the read fails and is logged, yet the controller must end with two
        // scroll ads and a texture for tasokareHotel_eng.png, a file not in this folder, so both
        // come from the bundled list.
        string log = p.Do("wait 1", "example ads " + AdsDir(p, false), "wait 2");
        Assert.Contains("ERROR: Cannot read", log);
        var c = TelvovoAdsManagerController.Instance;
        Assert.Equal(2, c.ArrayScrollAds.Count);
        Assert.NotNull(c.oDictTexture["tasokareHotel_eng.png"]);
    }

    [Fact]
    public void FileSizesAreSummedInMegabytesAndAFailedOneCountsZero()
    {
        var p = new Play();
        var server = new HttpListener();
        // Listening on port 0 makes the system pick a free port; the listener is stopped at once
        // so the HttpListener can bind that port number.
        var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        server.BeginGetContext(Answer, server);
        try
        {
            var net = Scenes.Add<NetworkExtensions>(Scenes.Obj("Net"));
            double total = -1;
            string url = "http://127.0.0.1:" + port + "/";
            // 1048576 bytes is 1 MB and 524288 is 0.5 MB, while the missing path gets a 404 that
            // must count as zero, so the sum expected is 1.5; total stays -1 until the callback
            // runs.
            net.StartCoroutine(net._SendRequestGetFileSize(new[] { url + "1048576", url + "missing", url + "524288" }, mb => total = mb));
            for (int i = 0; i < 200 && total < 0; i++) p.Do("wait 0.5");
            Assert.Equal(1.5, total);
        }
        finally { server.Close(); }
    }

    // Answers HEAD /N with Content-Length N, anything else with 404.
    static void Answer(IAsyncResult ar)
    {
        var server = (HttpListener)ar.AsyncState;
        HttpListenerContext ctx;
        // Once the listener is closed, EndGetContext on the pending accept throws; returning here
        // ends the chain without asking for another request.
        try { ctx = server.EndGetContext(ar); } catch (Exception) { return; }
        server.BeginGetContext(Answer, server);
        if (long.TryParse(ctx.Request.Url.AbsolutePath.Trim('/'), out long n)) ctx.Response.ContentLength64 = n;
        else ctx.Response.StatusCode = 404;
        ctx.Response.Close();
    }

    [Fact]
    public void MovieRewardPopupOpensUnderBottomObjAndTheLatestCloses()
    {
        var p = new Play();
        p.Do("wait 1", "example movie");
        AppManager.instance.iHintItemNo = 3;
        Assert.Contains("    HintText [Garally_CM2_3]", p.Do("tap MovieADFinished", "screen"));
        p.Do("tap MovieADClose");
        Assert.Empty(Engine.Children(GameObject.Find("BottomObj")));
        // Only the latest popup is remembered, so closing after two opens leaves the first.
        p.Do("tap MovieADFinished", "tap MovieADFinished", "tap MovieADClose");
        Assert.Single(Engine.Children(GameObject.Find("BottomObj")));
    }

    [Fact]
    public void EyeBlinksEveryOneToFiveSecondsHandShakesAndWindowCloses()
    {
        var p = new Play();
        p.Do("wait 1", "example parts", "wait 0.1");
        var anim = Find<UISpriteAnimation>("Eye");
        // The predicate reads the animation's enabled flag and then turns it off, so each blink
        // counts once; 200 samples are 20 s, and one blink every 1 to 5 s gives 4 to 20, with one
        // more allowed at the top.
        Assert.InRange(Samples(p, 200, () => { bool on = anim.enabled; anim.enabled = false; return on; }), 4, 21);

        var hand = Find<HandBuru>("Hand");
        var tween = Find<TweenPosition>("Hand");
        hand.fIntervalQ = 1f;
        p.Do("wait 1.1");
        Assert.Equal(0, Samples(p, 30, () => tween.enabled));
        hand.fIntervalQ = 0.4f;
        Assert.InRange(Samples(p, 30, () => tween.enabled), 5, 30);

        p.Do("tap CloseWindow");
        Assert.Null(GameObject.Find("Window"));
    }

    [Fact]
    public void TitleSetsTheFrameRateAndKeepsOneTimeManager()
    {
        Application.targetFrameRate = 0;
        QualitySettings.vSyncCount = 0;
        var p = new Play();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1, QualitySettings.vSyncCount);

        TimeManager tm = TimeManager.instance;
        // Reloading Title must keep the first TimeManager and leave a single root object of that
        // name, so the new scene's copy does not survive.
        AppManager.instance.setMoveScene("Title");
        p.Do("wait 1");
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Same(tm, TimeManager.instance);
        Assert.Single(Engine.Roots(), g => g.name == "TimeManager");
        tm.startAdCount(5);
        Assert.False(tm.IsInvoking("countTime"));
        tm.startAdCount(0);
        Assert.True(tm.IsInvoking("countTime"));
    }

    [Fact]
    public void TagHelpersActOnTheActiveObjectsOfATag()
    {
        var p = new Play();
        // Three objects get the ItemIcon tag and the last is deactivated, showing that
        // setDestroyTag reaches only active ones; after the wait Unity's overloaded == reports the
        // two destroyed ones as null.
        GameObject[] icons = Enumerable.Range(0, 3).Select(i => Scenes.Obj("icon" + i, "ItemIcon")).ToArray();
        icons[2].SetActive(false);
        MyMethod.setDestroyTag("ItemIcon");
        p.Do("wait 0.1");
        Assert.Equal(new[] { true, true, false }, icons.Select(i => i == null));

        var target = Scenes.Add<TweenPosition>(Scenes.Obj("Omikuji", "TargetTwp"), t => { t.to = new Vector3(0f, 10f, 0f); t.enabled = false; });
        MyMethod.setTweenPTag("TargetTwp");
        p.Do("wait 0.5");
        Assert.InRange(target.transform.localPosition.y, 4f, 6f);
        // Stopping must put the object back at y 0 and disable the tween, not just halt it where
        // it is.
        MyMethod.stopTweenPTag("TargetTwp");
        p.Do("wait 0.5");
        Assert.Equal(0f, target.transform.localPosition.y);
        Assert.False(target.enabled);

        var fade = Scenes.Add<TweenAlpha>(Scenes.Obj("Archive05", "Archive"), t => t.to = 1f);
        MyMethod.setTweenLongTag("Archive");
        p.Do("wait 2.5");
        Assert.InRange(fade.gameObject.GetComponent<TweenAlpha>().value, 0.45f, 0.55f);
        MyMethod.setOffTag("Archive");
        Assert.False(fade.gameObject.activeSelf);
    }
}
