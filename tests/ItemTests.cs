/*
 * Tests ItemManager in a chapter's Game scene: zooming an item, free and held slots, usable items
 * and choosing slots. The tests fill ItemManager's arrays and flags directly and call its methods,
 * rather than playing the chapter, then read GameManager's objects to see the result.
 */
using MyLib;
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>A chapter's Game scene (chapter 6, whose talk 624 hands over item14), its ItemManager.</summary>
    static ItemManager Open(out GameManager gm, out Play p)
    {
        p = EndingTests.OpenGame(a => a.iChallengeStgNum = 6);
        GameObject sm = GameObject.Find("SceneManager");
        gm = sm.GetComponent<GameManager>();
        return sm.GetComponent<ItemManager>();
    }

    [Fact]
    public void AChapterZoomsTheItemItGetsOneAtATimeAndClosingTheZoomRemovesIt()
    {
        ItemManager im = Open(out GameManager gm, out Play p);

        im.setZmItem("item14");    // as Stg6's talk 624 does, then it binds the zoom's close button
        GameObject batu = im.goZmItem.transform.Find("batu").gameObject;
        MyMethod.setBm(ref batu, "destroyZmItem", MyLib.MyDT.EnumBtnTarget.SceneManager, new string[0], false);
        Assert.Equal("ZmItem_item14(Clone)", im.goZmItem.name);
        Assert.Same(gm.goMiddleObj.transform, im.goZmItem.transform.parent);
        im.setZmItem("item10");    // refused while one is zoomed
        Assert.Equal("item14", im.strNowZmItemName);
        Assert.Null(GameObject.Find("ZmItem_item10(Clone)"));

        // The close is replayed by hand: the background and flag are set as if a zoom were open,
        // execZmItemOut is called and bZmItemSelect cleared, then one wait lets the zoom be
        // removed.
        gm.goZmItemBg.SetActive(true);
        gm.bZmItem = true;
        im.execZmItemOut();
        gm.bZmItemSelect = false;    // StgBase's destroyZmItem clears it after execZmItemOut
        p.Do("wait 0.1");
        Assert.Null(GameObject.Find("ZmItem_item14(Clone)"));
        Assert.False(gm.goZmItemBg.activeSelf || gm.bZmItem);
        Assert.Null(im.strNowZmItemName);
        im.setZmItem("item10");
        Assert.NotNull(GameObject.Find("ZmItem_item10(Clone)"));
    }

    [Fact]
    public void SlotsCountFromOneWithZeroForNoneOrFullAndAnItemGotButNotHeldIsUsed()
    {
        ItemManager im = Open(out _, out _);
        Assert.Equal(1, im.getItemNo());
        im.strArrItemHave[0] = "item1";
        im.strArrItemHave[1] = "";    // an emptied slot is free again
        im.strArrItemHave[2] = "item2";
        // Slots count from 1: with item1, an empty string and item2 in the first three, the first
        // free slot is 2 and item2 sits in slot 3, while an item not held gives 0, as does a full
        // set of slots below.
        Assert.Equal(2, im.getItemNo());
        Assert.Equal(3, im.chkTargetItemNum("item2"));
        Assert.Equal(0, im.chkTargetItemNum("item3"));
        for (int i = 0; i < im.strArrItemHave.Length; i++) im.strArrItemHave[i] = "item" + (i + 1);
        Assert.Equal(0, im.getItemNo());

        im.strArrItemGet[0] = "item1";
        im.strArrItemGet[1] = "item9";
        // An item counts as usable when it is in strArrItemGet but not in strArrItemHave: item9 is
        // got but not held, item1 is held, and item10 is neither.
        Assert.True(im.chkTargetItemGet("item9") && im.chkTargetItemHave("item1"));
        Assert.True(im.chkTargetItemUse("item9"));
        Assert.False(im.chkTargetItemUse("item1") || im.chkTargetItemUse("item10"));
    }

    [Fact]
    public void ChoosingASlotShowsItsFrameAndChoosingOthersOffKeepsOnlyTheNamedItem()
    {
        ItemManager im = Open(out GameManager gm, out _);
        im.strArrItemHave[0] = "item1";
        im.strArrItemHave[2] = "item3";
        // Choices take slot numbers from 1 as strings, while goArrItemSelectBg counts from 0, so
        // slot 3's frame is index 2.
        im.setItemChoiceOnOff(new[] { "1" }, true);
        im.setItemChoiceOnOff(new[] { "3" }, true);
        Assert.True(im.chkTargetItemChoice("item1") && im.chkTargetItemChoice("item3"));

        im.setOtherItemChoiceoff("item3");
        Assert.False(im.chkTargetItemChoice("item1") || gm.goArrItemSelectBg[0].activeSelf);
        Assert.True(im.chkTargetItemChoice("item3") && gm.goArrItemSelectBg[2].activeSelf);
        im.setItemChoiceOnOff(new[] { "3" }, false);
        Assert.False(im.chkAllItemChoice() || gm.goArrItemSelectBg[2].activeSelf);
    }
}
