/*
 * Tests the gallery scene: opening it from Title or Mypage with set card flags, showing a
 * character, cycling faces, the locks, the tabs, help, hints and the jump to a short story.
 * ToGallery writes the flags to PlayerPrefs after the first second and before Goto sends the scene
 * change. Goto waits up to 20 s for the named scene and asserts it, and most checks then call
 * GalleryManager's own methods by name and read its objects through Gm, Shown and Sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GalleryTests
{
    // Card flags by slot: 1 both illustrations, 2 the first, 3 locked (only the second set), 4 the first.
    const string Card1 = "110100000", Card2 = "101000000";

    // Opens the gallery with the given card flags, by the scene button of Title or Mypage.
    static Play ToGallery(bool throughMypage = false)
    {
        var p = new Play();
        p.Do("wait 1");
        PlayerPrefs.SetString("FirstKidou", "1");
        PlayerPrefs.SetString("GalleryCard1Flg", Card1);
        PlayerPrefs.SetString("GalleryCard2Flg", Card2);
        if (throughMypage) Goto(p, "Mypage");
        Goto(p, "Gallery");
        return p;
    }
    static void Goto(Play p, string scene)
    {
        p.Do("send scGoToNextScene " + scene + " 0.1");
        for (int i = 0; i < 20 && SceneManager.GetActiveScene().name != scene; i++) p.Do("wait 1");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }
    static GalleryManager Gm { get { return (GalleryManager)Object.FindObjectOfType(typeof(GalleryManager)); } }
    static bool Shown(string path) { return GameObject.Find(path) != null; }
    static string Sprite(GameObject go) { return go.GetComponent<UISprite>().spriteName; }

    [Fact]
    public void StartUpReadsTheProfileSheetAndMarksTheCards()
    {
        var p = ToGallery(throughMypage: true);
        Assert.Contains("Audio play: gallery (loop)", string.Join("\n", UnityStandIn.Engine.LogLines));
        Assert.Equal(41, Gm.strProfileTmpLoadText.GetLength(0));
        Assert.Equal(9, Gm.strProfileTmpLoadText.GetLength(1));
        // 4/18 counts 9 cards with two illustrations each: the three first illustrations and card
        // 1's second make 4, while card 3's second, under a lock, is left out.
        Assert.Contains("goCardCompRitu \"4/18\"", p.Do("screen"));
        // CardNum2On marks a card with both illustrations and CardNum1On one with only the first;
        // a card without the first shows Lock.
        Assert.True(Shown("Card1/CardNum2On") && !Shown("Card1/CardNum1On") && !Shown("Card1/Lock"));
        Assert.True(Shown("Card2/CardNum1On") && !Shown("Card2/CardNum2On") && !Shown("Card2/Lock"));
        Assert.True(Shown("Card3/Lock") && !Shown("Card3/CardNum1On") && !Shown("Card3/CardNum2On"));
        Assert.True(Shown("Card4/CardNum1On") && Shown("Card5/Lock"));
    }

    [Fact]
    public void AnOpenCardShowsTheCharacterAndItsFacesCycle()
    {
        var p = ToGallery();
        string log = p.Do("send showGallery 4 1 mai 4", "screen");
        Assert.Contains("goFullBody [chara04]", log);
        Assert.Contains("goFace [chara04_face01]", log);
        Assert.Contains("goEye [chara04_me1]", log);
        Assert.Contains("goName \"Name 04\"", log);
        Assert.Contains("goAge \"14\"", log);
        Assert.Contains("goEtc \"Other 04\nsecond line\"", log);
        Assert.Contains("goCharaExplain \"About character 04.\nsecond line\"", log);
        Assert.Equal(Gm.uiaFullBodyChara_04, Gm.goFace.GetComponent<UISprite>().atlas);
        Assert.Equal("chara04_me", Gm.goEye.GetComponent<UISpriteAnimation>().namePrefix);
        Assert.False(Gm.goCard2Lock.activeSelf);

        // Faces wrap round: three ups from face01 reach face04, a fourth returns to face01, and
        // down from face01 goes back to face04.
        p.Do("tap goFaceUp", "tap goFaceUp", "tap goFaceUp");
        Assert.Equal("chara04_face04", Sprite(Gm.goFace));
        p.Do("tap goFaceUp");
        Assert.Equal("chara04_face01", Sprite(Gm.goFace));
        p.Do("tap goFaceDown");
        Assert.Equal("chara04_face04", Sprite(Gm.goFace));

        // resetGalleryDetail clears the face atlas and hides the face buttons; reopening starts
        // again from face01, so the next up gives face02.
        p.Do("send resetGalleryDetail", "wait 1");
        Assert.Null(Gm.goFace.GetComponent<UISprite>().atlas);
        Assert.False(Shown("goFaceUp"));
        p.Do("send showGallery 4 1 mai 4", "tap goFaceUp");
        Assert.Equal("chara04_face02", Sprite(Gm.goFace));
    }

    [Fact]
    public void ALockedCardDoesNothingAndTheSecondIllustrationHasItsOwnLock()
    {
        var p = ToGallery();
        p.Do("send showGallery 5 3 x 4");
        Assert.False(Gm.goGalleryDetail.activeSelf);
        Assert.False(Gm.goFullBody.activeSelf);

        // Card 5 has neither flag and must open nothing; card 3 has only its second illustration,
        // so the detail and body open but the second card's lock shows and the face buttons stay
        // hidden.
        p.Do("send showGallery 3 2 imigo 3");
        Assert.True(Gm.goGalleryDetail.activeSelf);
        Assert.Equal("chara03", Sprite(Gm.goFullBody));
        Assert.True(Gm.goCard2Lock.activeSelf);
        Assert.False(Shown("goFaceUp"));
    }

    [Fact]
    public void TabsHelpHintsShortStoryAndNextScene()
    {
        var p = ToGallery();
        // setCard2 and setCard1 swap which set and which tab highlight are active; the second
        // set's picture is gallery_mai, matching the name passed to showGallery.
        p.Do("send showGallery 4 1 mai 4", "send setCard2");
        Assert.True(Gm.goCard2on.activeSelf && Gm.goCard2Set.activeSelf && !Gm.goCard1Set.activeSelf);
        Assert.Equal("gallery_mai", Sprite(GameObject.Find("goCard2Set/Setteiga")));
        p.Do("send setCard1");
        Assert.True(Gm.goCard1on.activeSelf && Gm.goCard1Set.activeSelf && !Gm.goCard2Set.activeSelf);

        p.Do("send setHelpGallery");
        Assert.True(Shown("HelpGallery(Clone)"));
        p.Do("send closeHelpGallery");
        Assert.False(Shown("HelpGallery(Clone)"));

        // The hint popup for 2 joins its chapter lines with CR LF.
        Assert.Contains("①Chapter「Roumon Gate」\r\n②Chapter「Yotsume God」", p.Do("send showHint 2", "screen"));
        p.Do("tap OK");
        Assert.False(Shown("PopUp(Clone)"));

        Goto(p, "Mypage");

        p = ToGallery();
        Assert.Contains("Load->Game", p.Do("send scGoToShortStory 3", "wait 5"));
        Assert.Equal(3, AppManager.instance.iProfileNum);
        Assert.True(AppManager.instance.bProfileFlg);
    }
}
