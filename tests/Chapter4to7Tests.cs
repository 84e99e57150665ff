// Chapters 4-7, each from the Start scene's button to its result (or ending 1) with a harmless
// mistake on the way that the chapter's code checks.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static ChapterTests;

public class Chapter4to7Tests
{
    /// <summary>
    /// Hides the ChapterTests.Start that using static brings in, so it calls that one by class name
    /// rather than itself; then it waits 5 and reads once.
    /// </summary>
    static Play Start(int n)
    {
        Play p = ChapterTests.Start(n);
        Run(p, "wait 5", "read");
        return p;
    }

    [Fact]
    public void Stg4RoomArchiveMakotoCardAndChoicesToTheClear()
    {
        var p = Start(4);
        Assert.Equal("I…", Label);
        Run(p, "tap Ans4", "wait 1.5", "read");
        // Before a search is started, touching Makoto prints nothing.
        Assert.Equal("", Run(p, "send setBgCollider Makoto").Trim());    // no search yet
        // Searches the desk, TV and Makoto, gets Makoto's card, picks item 30 from the file and
        // touches Makoto with it.
        Run(p, "tap goSearchBtn", "send setBgCollider Tukue", "read", "send setBgCollider TV", "read", "send setBgCollider Makoto", "read",
            "send ctrlGetCard card_makoto 1", "read", "tap goFileBtn", "tap item30icon(Clone)", "tap goSearchBtn", "send setBgCollider Makoto");
        GameObject makoto = ((GameObject)Base("goBg")).transform.Find("Makoto").gameObject;
        Assert.False(makoto.activeSelf);    // the charm shown to Makoto: it hides, then comes back
        Run(p, "read");
        Assert.True(makoto.activeSelf);
        Run(p, "send setBgCollider Tana", "read", "read");
        Assert.Equal("I……", Label);
        Run(p, "tap Ans2", "wait 1.5", "read", "tap Ans4", "wait 1.5", "read");

        Cleared(p.Do("wait 5"), 4);
        // By the chapter 4 clear, the first of fourteen archive flags and the sixth of nine
        // gallery flags are set.
        Assert.Equal("10000000000000", Play.Pref("ArchiveItem"));
        Assert.Equal("000001000", Play.Pref("GalleryCard1Flg"));
    }

    [Fact]
    public void Stg5TalkAndChoiceToTheClear()
    {
        var p = Start(5);
        Assert.Equal("……", Label);
        Run(p, "send setItemGousei item4");    // nothing selected: no combining
        // The list still holds only Item30, so nothing was used up or added.
        Assert.Equal(new List<string> { "Item30" }, Base("listStrItem"));
        Run(p, "tap Ans4", "wait 1.5", "read");
        // The answer starts the colour tween on goBg.
        Assert.True(((GameObject)Base("goBg")).GetComponent<TweenColor>().enabled);
        Cleared(p.Do("wait 5"), 5);
    }

    /// <summary>
    /// Answer 3 leads to ending 1; answer 4 goes on through one more Ans4 to the chapter clear.
    /// </summary>
    [Theory]
    [InlineData("3")]
    [InlineData("4")]
    public void Stg6ItemChainKomainuEyesAndCardToEndingOneOrTheClear(string answer)
    {
        var p = Start(6);
        Run(p, "tap goFileBtn", "tap item30icon(Clone)", "tap goFullBody", "wait 1");
        Assert.Equal("Stg6 talk 673.", Label);    // the charm is not for Imigo
        Run(p, "read", "go goMassya", "wait 3", "read", "tap goSearchBtn", "send setBgCollider Massya_Ohagi", "tap batu", "read",
            "go goEmakakesyo", "tap goSearchBtn", "send setBgCollider Emakakejyo_Syokudai", "tap batu", "read", "send ctrlGetCard card_tagata 1", "read",
            "go goMassya", "tap goFileBtn", "tap item11icon(Clone)", "tap goSearchBtn", "send setBgCollider Massya_Rousoku", "tap batu", "read",
            "go goHaidenmae", "tap goFileBtn", "tap item13icon(Clone)", "tap goSearchBtn", "send setBgCollider ZmSaisenBako",
            "send setBgCollider Hidenmae_saisenbakosita", "send setBgCollider goen", "tap batu", "read",
            "go goEmakakesyo", "tap goFileBtn", "tap item12icon(Clone)", "tap goSearchBtn", "send setBgCollider Emakakejyo_ZmOmikuji",
            "send setBgCollider Emakakejyo_neji", "wait 3", "read", "tap batu",
            "go goTyouzusya", "wait 3", "read", "tap goFileBtn", "tap item9icon(Clone)", "tap goFullBody", "read");    // too early for the ohagi
        Assert.False((bool)Base("bItem14Get"));
        // Resets the file menu, talks again, then uses items 14 and 10 on Un_Me of KomainuHidari.
        Run(p, "tap goFileMenu/Reset", "tap goFullBody", "tap goFullBody", "tap Talk2", "read", "tap goFileBtn", "tap goFullBody", "read", "tap batu",
            "go goSandou", "tap goFileBtn", "tap item14icon(Clone)", "tap goSearchBtn", "send setBgCollider KomainuHidari", "send setBgCollider Un_Me", "read",
            "tap goFileBtn", "tap item10icon(Clone)", "tap goSearchBtn", "send setBgCollider KomainuHidari", "send setBgCollider Un_Me", "read");
        // Eight touches in order, '1' for Un_Migime and '0' for Un_Hidarime: Un_Hidarime three
        // times, Un_Migime, Un_Hidarime, Un_Migime twice, then Un_Hidarime.
        foreach (char eye in "00010110") Run(p, "send setBgCollider " + (eye == '1' ? "Un_Migime" : "Un_Hidarime"));
        Run(p, "wait 2", "read");
        Assert.Equal("I……", Label);
        // Getting card_tagata sets the third of nine gallery flags.
        Assert.Equal("001000000", Play.Pref("GalleryCard1Flg"));
        Run(p, "tap Ans" + answer, "wait 1.5", "read");

        if (answer == "4") { Cleared(Run(p, "tap Ans4", "wait 1.5", "read", "wait 5"), 6); return; }
        // With answer 3, the Game scene loads within six seconds with ED1 on the SceneManager
        // object, and the first of twelve ending flags is set.
        Assert.Contains("Load->Game", p.Do("wait 6"));
        Assert.NotNull(GameObject.Find("SceneManager").GetComponent<ED1>());
        Assert.Equal("100000000000", Play.Pref("EndingFlg"));
        AudioManager.instance._SetData("match", enumSoundType.SE, false, 0.5f, false);
        Assert.Equal(0.5f, AudioManager.instance._ReturnSoundVolume("match"));    // Stg6's sounds were freed: it registers anew
        Assert.Equal(0f, AudioManager.instance._ReturnSoundVolume("none") + AudioManager.instance._ReturnSoundLength("none"));   // past the free slots
    }

    [Fact]
    public void Stg7OmikujiDirtyClothCardAndChoicesToTheClear()
    {
        var p = Start(7);
        // Asking with Talk3 again after Ans4 gives talk 832 and stores soredemoSiritai as "1".
        Run(p, "tap goFullBody", "tap Talk3", "read", "tap Ans4", "wait 1.5", "read", "tap goFullBody", "tap Talk3", "wait 1");
        Assert.Equal("Stg7 talk 832.", Label);    // still wants to know
        Assert.Equal("1", Play.Pref("soredemoSiritai"));
        Run(p, "read", "go goTyouzusya", "tap goSearchBtn", "send setBgCollider Tenugui", "tap batu", "read",
            "go goTorii", "tap goSearchBtn", "send setBgCollider ZmKanban", "send setBgCollider bg_torii_zmkanban", "wait 1");
        Assert.StartsWith("Stg7 talk 229", Label);    // nothing to wipe it with
        // With item 16 selected, the same sign touch goes on; the Kuro card, the takatuki and the
        // omikuji follow.
        Run(p, "read", "tap goFileBtn", "tap item16icon(Clone)", "tap goSearchBtn", "send setBgCollider ZmKanban", "send setBgCollider bg_torii_zmkanban",
            "wait 3", "read", "go goHaidennai", "send ctrlGetCard card_kuro 1", "read", "tap goSearchBtn", "send setBgCollider ZmTakatuki");
        Run(p, "send setBgCollider bg_haidennai_zmtakatuki", "go goEmakakesyo", "tap goSearchBtn", "send setBgCollider Emakakejyo_ZmOmikuji",
            "send setBgCollider bg_emakakejyo_zmOmikuji", "read", "wait 6");
        Assert.Contains(": a fortune.", Label);
        Run(p, "read");
        // After the fortune is read, goZmBg's Mask child is hidden.
        Assert.False(((GameObject)Base("goZmBg")).transform.Find("Mask").gameObject.activeSelf);
        Run(p, "go goRoumon");
        Assert.True(Shown("stg7Ans"));    // the sign wiped and the offering stand turned
        Run(p, "tap goSearchBtn", "send setBgCollider stg7Ans", "read", "tap batu",
            "go goHaidennai", "tap goFileBtn", "tap item19icon(Clone)", "tap goFullBody", "read");

        Cleared(p.Do("wait 5"), 7);
        // Chapter 7 sets the fourth of nine gallery flags.
        Assert.Equal("000100000", Play.Pref("GalleryCard1Flg"));
    }
}
