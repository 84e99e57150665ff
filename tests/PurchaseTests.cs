/*
 * Drives a session from Title to Mypage and checks in-app purchasing against the store, the saved
 * purchase flags and the purchase database. Mypage gives each test a fresh session on the Mypage
 * scene, Rows reads the database rows straight from the file, and History asks the game for its
 * purchase history and returns the back log text. One test seeds the database through Play's
 * before hook, which runs on the new directory before the session starts, so the game finds the
 * rows on launch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    /// <summary>A session taken from Title to Mypage.</summary>
    public static Play Mypage(Action<string> before = null)
    {
        var p = new Play(before: before);
        // The 12 s wait lets the move from Title finish, and the assert stops the test at once if
        // Mypage was not reached.
        p.Do("wait 1", AdsTests.ToMypage, "wait 12");
        Assert.Equal("Mypage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return p;
    }

    /// <summary>
    /// A new DataService is opened on each call, so every call reads the file as it is at that
    /// moment.
    /// </summary>
    static List<PurchaseData> Rows() { return new DataService("PurchaseDatabase.bytes").GetListPurchasedData(); }

    static string History(Play p)
    {
        p.Do("send call_history");
        return GameObject.Find("BackLog(Clone)/Scroll View/Logtext").GetComponent<UILabel>().text;
    }

    [Fact]
    public void StoreStartsWithSixPricedProductsAndAnUnpaidPurchaseGrantsNothing()
    {
        var p = Mypage();
        AppManager a = AppManager.instance;
        // Each product's price, in the store's order, is what the shop shows.
        var store = (IStoreController)typeof(CompleteProject.PurchaseM).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(GameObject.Find("SceneManager").GetComponent<CompleteProject.PurchaseM>());
        // The controller is a private field of PurchaseM, so it is read by reflection. Its
        // products come in store order, so the six price fields must match it position by
        // position.
        Assert.Equal(store.products.all.Select(pr => pr.metadata.localizedPriceString),
            new[] { a.strItem1Price, a.strItem2Price, a.strItem3Price, a.strItem4Price, a.strItem5Price, a.strItem6Price });
        // Without AnswerPaidForTest the store declines the buy and nothing is granted: the button
        // flag is cleared, the purchase pref stays "0", the skip flag stays off and no row is
        // written.
        Assert.Contains("Purchase declined: yotumegami_eng_skip", p.Do("send buyProductBtn yotumegami_eng_skip"));
        Assert.False(GameObject.Find("SceneManager").GetComponent<CompleteProject.PurchaseM>().bBuyBtn);
        Assert.Equal("0", PPManager.instance.getPPPurchase("yotumegami_eng_skip"));
        Assert.False(a.bkakinSkipBtn);
        Assert.Empty(Rows());
    }

    [Fact]
    public void APaidPurchaseIsRecordedAsFailedWhenTheReceiptCheckRefusesIt()
    {
        var p = Mypage();
        // With this set, the purchase goes on to receipt validation, which refuses it. The row is
        // kept with Fail status and no content is unlocked.
        UnityPurchasing.AnswerPaidForTest = true;
        string log = p.Do("send buyProductBtn yotumegami_eng_noad");
        Assert.Contains("Invalid receipt, not unlocking content", log);
        Assert.Contains("Validation_Fail_Receipt_Step_01", log);
        PurchaseData row = Assert.Single(Rows());
        Assert.Equal(("yotumegami_eng_noad", "500", "JPY", (int)StatusPurchase.Fail),
            (row.ProductID, row.LocalizedPrice, row.IsoCurrencyCode, row.Status));
        Assert.Equal("0", PPManager.instance.getPPPurchase("yotumegami_eng_noad"));
        Assert.False(AppManager.instance.bkakinNoAd);
        Assert.Contains("yotumegami_eng_noad --|-- ×", History(p));
    }

    [Fact]
    public void TheStoreAnswersThePurchaseMOfTheSceneOnScreen()
    {
        var p = Mypage();
        p.Do("send scGoToNextScene Result 2.0", "wait 10");
        Assert.Equal("Result", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        var pm = GameObject.Find("PurchaseM").GetComponent<CompleteProject.PurchaseM>();
        pm.buyProductBtn(new[] { "yotumegami_eng_skip" });
        Assert.False(pm.bBuyBtn);   // cleared by its own OnPurchaseFailed
    }

    [Fact]
    public void HistoryListsEachRowWithItsStatusMark()
    {
        var p = Mypage(dir =>
        {
            Directory.CreateDirectory(Path.Combine(dir, "persistent"));
            using (var db = new SQLite.SQLiteConnection(Path.Combine(dir, "persistent", "PurchaseDatabase.bytes")))
            {
                db.CreateTable<PurchaseData>();
                for (int i = 0; i < 3; i++) db.Insert(new PurchaseData { TransactionID = "t" + i, PurchaseDate = "d" + i, ProductID = "item" + i, Status = i });
            }
        });
        // Each row prints as its transaction and date, then its product and a mark, then a blank
        // line. Statuses 0, 1 and 2 give △, × and ○.
        Assert.Equal("t0 --|-- d0\nitem0 --|-- △\n\nt1 --|-- d1\nitem1 --|-- ×\n\nt2 --|-- d2\nitem2 --|-- ○\n\n", History(p));
    }
}
