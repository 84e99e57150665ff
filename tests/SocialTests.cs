/*
 * Checks what the social buttons on the Mypage scene (built by PurchaseTests.Mypage) do when their
 * SocialManager handlers are sent. Link, review and mail handlers must each log an OpenURL with
 * their address. Share handlers must log one Share call carrying the text, the store links and an
 * image path. Each test drives the scene with p.Do and asserts on the log text it returns.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SocialTests
{
    /// <summary>
    /// Both share handlers append this after the share text; the tab and two spaces before each
    /// platform tag are part of the exact match.
    /// </summary>
    const string StoreLinks = "\t  [Android]https://play.google.com/store/apps/details?id=com.example.adventure\t  [iOS]https://apps.apple.com/app/id0000000000";

    [Fact]
    public void LinksReviewAndMailOpenTheirAddresses()
    {
        var p = PurchaseTests.Mypage();
        string log = p.Do("send SocialManager.call_kiyakuURL", "send SocialManager.call_PravacyPolicy", "send SocialManager.call_DevURL",
            "send SocialManager.call_ReviewURL", "send SocialManager.Call_Mall");
        Assert.Contains("OpenURL: https://company.example/smartphone_app/RulesOnUse.html", log);
        Assert.Contains("OpenURL: https://company.example/sp/privacy/", log);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Example+Studio", log);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.adventure", log);
        Assert.Contains("OpenURL: mailto:info-appli-en@company.example?subject=%5BInquiry%3AAdventure%20%281.0%29%5D&body=%0A%0APlease", log);
        // Tapping the review link also stores 1 under the Review preference.
        Assert.Equal(1, PlayerPrefs.GetInt("Review"));
        // The inquiry button escapes its fields afresh on each tap.
        string mail = "OpenURL: mailto:info-appli-en@company.example?subject=%5BInquiry%3A1.0&body=Please%20write%20your%20inquiry%20here";
        // Two taps must log two identical URLs in a row; escaping an already escaped field would
        // turn each %5B into %255B, so the second line would differ.
        Assert.Contains(mail + "\n" + mail, p.Do("send SocialManager.call_Mail", "send SocialManager.call_Mail"));
    }

    [Fact]
    public void SharesTheBundledPictureOrAScreenshotWithTheStoreLinks()
    {
        var p = PurchaseTests.Mypage();
        string shared = Application.persistentDataPath + "/PicSNSimg.png";
        string log = p.Do("send SocialManager.call_SNS_Default", "wait 1");
        Assert.Contains("Share: text \"Share text" + StoreLinks + "\" url \"\" image \"" + shared + "\"", log);
        // The default share copies the bundled picture byte for byte to the persistent path;
        // deleting it makes the screenshot case below create the file itself.
        Assert.Equal(File.ReadAllBytes(Application.dataPath + "/assets/SocialConnectorTexture/share.png"), File.ReadAllBytes(shared));
        File.Delete(shared);
        log = p.Do("send SocialManager.call_SNS_SS_Default", "wait 1");
        Assert.Contains("CaptureScreenshot: PicSNSimg.png", log);
        Assert.Contains("image \"" + shared + "\"", log);
    }

    [Fact]
    public void ATapWhileAShareIsBeingMadeIsIgnored()
    {
        var p = PurchaseTests.Mypage();
        // The second tap arrives before the wait lets the first share finish, so only one Share
        // and no screenshot may appear.
        string log = p.Do("send SocialManager.call_SNS_Default", "send SocialManager.call_SNS_SS_Default", "wait 1");
        Assert.Single(Regex.Matches(log, "Share: "));
        Assert.DoesNotContain("CaptureScreenshot", log);
        Assert.Contains("Share: ", p.Do("send SocialManager.call_SNS_SS_Default", "wait 1"));
    }
}
