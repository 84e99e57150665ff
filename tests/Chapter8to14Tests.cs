/*
 * Plays chapters 8 to 14 through a scripted Play session and checks their branches and endings.
 * Each test seeds PlayerPrefs, loads a chapter from the Start scene's button and replays taps,
 * sends and waits. It then reads the talk label, private StgBase fields (by reflection) and the
 * saved prefs. The helpers only build action lists: Go expands the "T" shorthand, A flattens
 * strings and arrays, and the small builders produce dial turns, bell rings, moves, item
 * selections, topics and pickups. Stg and F read whatever stage is live, so they only make sense
 * after Chapter or Start has reached the Game scene. Ended is the shared check run after a chapter
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class Chapter8to14Tests
{
    /// <summary>Sets the prefs a player back from Mypage has (full-length flag strings), then the given pairs
    /// of key and value (an int as int).</summary>
    static void Prefs(object[] more)
    {
        // Runs before the pairs are written, so a test's pair overrides any value this sets for
        // the same key.
        Play.FullLengthFlags();
        // The base pairs come first and the test's pairs after them, so a test can replace
        // FirstKidou, StartUpTime or Sutamina, because a later Set call on the same key wins.
        // StartUpTime holds the current DateTime.ToBinary value as a string, and Sutamina is
        // stored as a float.
        object[] all = new object[] { "FirstKidou", "1", "StartUpTime", DateTime.Now.ToBinary().ToString(), "Sutamina", 1f }.Concat(more).ToArray();
        // Walks key/value pairs two at a time, so the list must have an even length. An odd count
        // indexes past the end and throws.
        for (int i = 0; i < all.Length; i += 2)
        {
            // The value's boxed type picks the setter: ("ClearStgNum", 7) goes through SetInt, 1f
            // through SetFloat, and ("IwaBroken", "1") or any other value is cast to string for
            // SetString.
            if (all[i + 1] is int n) PlayerPrefs.SetInt((string)all[i], n);
            else if (all[i + 1] is float f) PlayerPrefs.SetFloat((string)all[i], f);
            else PlayerPrefs.SetString((string)all[i], (string)all[i + 1]);
        }
    }

    /// <summary>Chapter n from the Start scene's button, with the prefs given; returns as its first talk shows.</summary>
    static Play Chapter(int n, params object[] prefs)
    {
        // The Play session is created and given a second to run before the prefs are written, so
        // they are in place before Start moves to the Load scene.
        var p = new Play();
        p.Do("wait 1");
        Prefs(prefs);
        return Start(p, n);
    }
    static Play Start(Play p, int n)
    {
        // The chapter number and the target scene "Start" are set on AppManager before
        // setMoveScene("Load"), so the Load scene carries on to Start with chapter n selected.
        AppManager.instance.iChallengeStgNum = n;
        AppManager.instance.strLoadScene = "Start";
        AppManager.instance.setMoveScene("Load");
        // Three seconds reach the Start scene, and startGameStart presses its button. Ten more
        // seconds let the chapter's stage component appear.
        p.Do("wait 3", "send startGameStart", "wait 10");
        // Checks the live StgBase component's runtime type: n = 10 must give a component of type
        // Stg10.
        Assert.Equal("Stg" + n, Stg.GetType().Name);
        return p;
    }

    /// <summary>Runs the actions; "T" taps the talk window and waits a second, "T3" does it three times.</summary>
    static string Go(Play p, params string[] actions)
    {
        // Expands the shorthand into one flat list and sends it in a single Do call. Any action
        // whose first character is 'T' counts as a tap count, so real actions must begin with
        // lowercase words like "tap", "send" or "wait". An empty string would throw.
        var all = new List<string>();
        foreach (string a in actions)
        {
            if (a[0] != 'T') { all.Add(a); continue; }
            // A bare "T" gives one tap. Otherwise the digits after T are parsed, so "T5" adds five
            // pairs of "send tapTalk" and "wait 1". A non-numeric suffix throws FormatException.
            for (int i = a.Length == 1 ? 1 : int.Parse(a.Substring(1)); i > 0; i--) all.AddRange(new[] { "send tapTalk", "wait 1" });
        }
        return p.Do(all.ToArray());
    }
    static string[] Dial(int one, int two, int three)
    {
        // Each send turns one wheel by a single step, with wheel 1's sends first, then wheel 2's,
        // then wheel 3's. Dial(9, 5, 9) yields 23 sends: nine, five and nine.
        return Enumerable.Repeat("send setDaiyaruNum 1", one).Concat(Enumerable.Repeat("send setDaiyaruNum 2", two))
            .Concat(Enumerable.Repeat("send setDaiyaruNum 3", three)).ToArray();
    }
    static string[] Bells(string rightLeft)
    {
        // One ring per character: 'R' rings SuzuMigi and any other character rings SuzuHidari.
        // "RLL" gives Migi, Hidari, Hidari.
        return rightLeft.Select(c => "send setBgCollider Suzu" + (c == 'R' ? "Migi" : "Hidari")).ToArray();
    }
    /// <summary>
    /// Opens the Move menu, taps the place's button and waits three seconds for the move to finish.
    /// For example, "Torii" taps goTorii.
    /// </summary>
    static string[] MoveTo(string place) { return new[] { "tap goMoveBtn", "tap go" + place, "wait 3" }; }
    /// <summary>
    /// Goes back to Search after tapping the icon, so the item stays selected for the next collider
    /// send.
    /// </summary>
    static string[] Select(string item) { return new[] { "tap goFileBtn", "tap " + item + "icon(Clone)", "tap goSearchBtn" }; }
    /// <summary>
    /// The trailing "T" is only expanded when these actions pass through Go (or through A into Go).
    /// Handing them straight to p.Do would send a literal "T".
    /// </summary>
    static string[] Topic(int n) { return new[] { "tap goFullBody", "tap TalkMenu(Clone)/Talk" + n, "wait 1", "T" }; }
    /// <summary>
    /// The collider send brings up the item, and tapping the batu child of its ZmItem clone closes
    /// the popup, with a second for it to settle.
    /// </summary>
    static string[] Pick(string collider, string item) { return new[] { "send setBgCollider " + collider, "tap ZmItem_" + item + "(Clone)/batu", "wait 1" }; }
    /// <summary>
    /// Splices each string[] part into the result and wraps a lone string. A("T", MoveTo("Torii"))
    /// becomes "T", "tap goMoveBtn", "tap goTorii", "wait 3". A part of any other type fails the
    /// string cast.
    /// </summary>
    static string[] A(params object[] parts) { return parts.SelectMany(o => o as string[] ?? new[] { (string)o }).ToArray(); }

    /// <summary>
    /// Looked up again on every use, so it follows scene changes. It throws when no SceneManager
    /// object exists.
    /// </summary>
    static StgBase Stg { get { return GameObject.Find("SceneManager").GetComponent<StgBase>(); } }
    /// <summary>
    /// Reads a non-public instance field declared on StgBase from the live stage. An unknown name
    /// makes GetField return null and the call throw, and T must match the field's type.
    /// </summary>
    static T F<T>(string name) { return (T)typeof(StgBase).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Stg); }
    /// <summary>
    /// Returns null while the talk window is closed, unlike ChapterTests.Label, which throws then.
    /// </summary>
    static string Line() { GameObject go = GameObject.Find("goTalkCommon/FullLabel"); return go == null ? null : go.GetComponent<UILabel>().text; }
    /// <summary>
    /// Polls up to 300 times at 0.1 s, about 30 s of game time, then asserts once more so a timeout
    /// fails the test.
    /// </summary>
    static void Until(Play p, Func<bool> done) { for (int i = 0; i < 300 && !done(); i++) p.Do("wait 0.1"); Assert.True(done()); }
    static float Water()
    {
        // Scans AudioManager's private C_SoundClass array, also by reflection, for the entry whose
        // SoundName is "water" and returns its AudioSource volume.
        foreach (object c in (Array)typeof(AudioManager).GetField("C_SoundClass", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AudioManager.instance))
            if ((string)c.GetType().GetField("SoundName").GetValue(c) == "water") return ((AudioSource)c.GetType().GetField("ASource").GetValue(c)).volume;
        // No water entry gives -1, which fails any volume assertion.
        return -1f;
    }
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>Asserts the chapter went on to the Result scene or to ending n (its flag set).</summary>
    static void Ended(string log, int ending)
    {
        // Any engine log line starting with "ERROR", at any point in the run, fails the check.
        Assert.DoesNotContain(UnityStandIn.Engine.LogLines, l => l.StartsWith("ERROR"));
        // Ending 0 stands for the chapter's normal clear, which goes to the Result scene through
        // Load.
        if (ending == 0)
        {
            Assert.Contains("Load->Result", log);
            Assert.Equal("Result", Scene);
            return;
        }
        // Ending n must log its analytics event with key and value both equal to n, for example
        // "{EndingNum3=3}".
        Assert.Contains("Analytics: StartEnding_Relese {EndingNum" + ending + "=" + ending + "}", log);
        // EndingFlg is indexed from 0, so ending 3 is the character at index 2.
        Assert.Equal('1', Play.Pref("EndingFlg")[ending - 1]);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayingGame"));
    }

    [Fact]
    public void Stg8DialsOpenTheDrawerTheDaggerCutsTheVineAndTheBellsClearIt()
    {
        // ClearStgNum 7 sets up a player who has cleared chapter 7.
        var p = Chapter(8, "ClearStgNum", 7);
        // A dial of 9-5-9 opens TansuHidari, and the item17 pickup comes from Tanken inside it.
        Go(p, A("T2", "tap goSearchBtn", "send setBgCollider ZmTansu", Dial(9, 5, 9), "wait 1", "send setBgCollider TansuHidari",
            Pick("Tanken", "item17")));
        Assert.Equal("Stg8 talk 608.", Line());
        Go(p, A("T", MoveTo("Massya"), "send ctrlGetCard card_siro 1", "wait 1"));
        Assert.Equal("Stg8 talk 700.", Line());
        Assert.Equal("000010000", Play.Pref("GalleryCard1Flg"));
        // item17 is used on the right pillar's zoom, which leads to talk 619.
        Go(p, A("T", MoveTo("Torii"), Select("item17"), "send setBgCollider ZmMigiHasira", "send setBgCollider bg_torii_zmhashira_migi", "wait 3"));
        Assert.Equal("Stg8 talk 619.", Line());

        // A wrong seven rings count for nothing; leaving Search starts the bells over.
        Assert.DoesNotContain("keyopen", Go(p, A("T", MoveTo("Haidenmae"), "tap goSearchBtn", Bells("RLLLRRR"), "wait 1")));
        // RLLLRRL is the order that, rung from a fresh start, reaches talk 631.
        Go(p, A("tap goSearchMenu/Reset", "tap goSearchBtn", Bells("RLLLRRL"), "wait 2"));
        Assert.Equal("Stg8 talk 631.", Line());
        // Two taps and six seconds take the chapter on to Result.
        Ended(Go(p, "T2", "wait 6"), 0);
        // Clearing chapter 8 raises ClearStgNum from the seeded 7 to 8.
        Assert.Equal(8, PlayerPrefs.GetInt("ClearStgNum"));
    }

    [Fact]
    public void TheDialLockOpensOnItsNumberEnteredWithinOneZoom()
    {
        // Runs with no extra prefs: only the dial and zoom rules are under test here.
        var p = Chapter(8);
        // 9-5-8 leaves the drawer shut and gives talk 76 instead.
        string log = Go(p, A("T2", "tap goSearchBtn", "send setBgCollider ZmTansu", Dial(9, 5, 8), "wait 1", "send setBgCollider TansuHidari", "wait 1"));
        Assert.DoesNotContain("keyopen", log);
        Assert.Equal("Stg8 talk 76.", Line());

        // Closing the zoom turns the wheels back to 0: 9-5 then 9 after reopening is not 9-5-9.
        log = Go(p, A("T", "tap goSearchMenu/Reset", "send setBgCollider ZmTansu", Dial(9, 5, 0), "tap goSearchMenu/Reset", "send setBgCollider ZmTansu", Dial(0, 0, 9), "wait 1"));
        Assert.DoesNotContain("keyopen", log);
        // The counters after reopening hold only the turns made in the last zoom, so 0, 0, 9
        // remain.
        Assert.Equal(new[] { 0, 0, 9 }, new[] { F<int>("iDaiyaruCounterOne"), F<int>("iDaiyaruCounterTwo"), F<int>("iDaiyaruCounterThree") });

        // All three digits entered within one zoom open the lock: "keyopen" is logged, the flag is
        // set and Tanken shows inside the zoom.
        log = Go(p, A("tap goSearchMenu/Reset", "send setBgCollider ZmTansu", Dial(9, 5, 9), "wait 1"));
        Assert.Contains("keyopen", log);
        Assert.True(F<bool>("bDaiyaruLockOpen"));
        Assert.True(F<GameObject>("goZmBg").transform.Find("Tanken").gameObject.activeSelf);
    }

    /// <summary>
    /// The cases cover both key prefs set, each one missing alone, and a different family-name
    /// answer.
    /// </summary>
    [Theory]
    [InlineData("1", "1", "Ans4", 0)]    // Sahara Mai, and chapters 1 and 7 left both keys: the clear
    [InlineData("1", "1", "Ans3", 2)]    // Sara Mai
    [InlineData("1", "", "Ans4", 3)]     // chapter 7's key missing: ending 3 at talk 77
    [InlineData("", "1", "Ans4", 3)]
    public void Stg9NameQuizEndsByTheNameAndTheKeysChapters1And7Left(string voice, string siritai, string family, int ending)
    {
        var p = Chapter(9, "Stg1Voice", voice, "soredemoSiritai", siritai);
        // The opening's first tap target appears at a varying time, so it is polled for rather
        // than waited out.
        Until(p, () => GameObject.Find("goTap") != null);
        // Answers the family name, then Ans2, and reaches the confirmation.
        Go(p, "tap goTap", "wait 9", "T2", "wait 1", "tap " + family, "wait 2", "T", "wait 1", "tap Ans2", "wait 2", "T", "wait 1");
        Assert.Equal("Is it really correct?", Line());
        // No: the family name is asked again.
        Go(p, "tap Ans4", "wait 2", "T", "wait 1");
        Assert.Equal("My family name is……", Line());
        // The same answers repeated, then two Ans3 choices, run to the ending chosen by the name
        // and the two seeded prefs.
        string log = Go(p, "tap " + family, "wait 2", "T", "wait 1", "tap Ans2", "wait 2", "T", "wait 1", "tap Ans3", "wait 2", "T5", "wait 1",
            "tap Ans3", "wait 2", "T4", "wait 6");
        Ended(log, ending);
    }

    // Stg10's start to the statue's key: the board on the drawer, a wrong dial then 1-3-5, the flower, the key.
    static readonly string[] Stg10Key = A("T2", "tap goSearchBtn", Pick("HondenmaeBoard", "item18"), "T",
        MoveTo("Haidennai"), Select("item18"), "send setBgCollider ZmTansu", "send setBgCollider TansuMigi", "wait 1", "T",
        Dial(1, 3, 4), "tap goSearchMenu/Reset", "send setBgCollider ZmTansu", Dial(1, 3, 5), "wait 1", "send setBgCollider TansuMigi",
        Pick("Higanbana", "item34"), "T", Pick("KatasiroName", "item27"), "T",
        MoveTo("Hondenmae"), Select("item34"), "send setBgCollider ZmSekizouMigi", "send setBgCollider bg_hondennai_zmSekizouMigiCol", "wait 5",
        Pick("Sekizou_key", "item25"), "T");
    // With endings 3, 5, 6 and 7 seen: Kuro's third topic, Shiro's fourth, then the bell topic's item29 combined with
    // item30 into item31, which breaks the rock to the garden, where the mirror lies.
    static readonly string[] Stg10Mirror = A(MoveTo("Haidennai"), Topic(3), MoveTo("Hondenmae"), Topic(4), MoveTo("Torii"), Topic(2), "T",
        "tap ZmItem_item29(Clone)/batu", "wait 1", "T", "tap goFileBtn", "tap item30icon(Clone)", "tap item30icon(Clone)", "tap item29icon(Clone)",
        "tap ZmItem_item30(Clone)", "tap ZmItem_item31(Clone)/batu", "wait 1", "T", MoveTo("Massya"), Select("item31"),
        "send setBgCollider Massya_IwaKubomi", "send setBgCollider Massya_kubomi", "wait 1", "T4", "wait 5", "T",
        "send setBgCollider Massya_Iwa_Broken", "wait 7", "T", "tap goSearchBtn", "send setBgCollider ZmOhaka", "wait 1", "T2", Pick("kagami", "item32"), "T",
        MoveTo("Hondenmae"));

    /// <summary>
    /// Ans3 at the door gives ending 4. Ans4 starts the battle: with no item it is lost (ending 5),
    /// while item27 or item32 wins it into the clear.
    /// </summary>
    [Theory]
    [InlineData("Ans3", null, 4)]
    [InlineData("Ans4", null, 5)]
    [InlineData("Ans4", "item27", 0)]
    [InlineData("Ans4", "item32", 0)]
    public void Stg10DoorAndBattleEndIn4Or5OrTheClearByTheItemGiven(string answer, string item, int ending)
    {
        // For item32, EndingFlg "001011100000" has ones at indexes 2, 4, 5 and 6, which are
        // endings 3, 5, 6 and 7, the ones Stg10Mirror needs. IwaBroken is preset so the test can
        // see whether a run clears it.
        var p = Chapter(10, "ClearStgNum", 9, "IwaBroken", "1", "EndingFlg", item == "item32" ? "001011100000" : "000000000000");
        Go(p, Stg10Key);
        // Only the item32 case takes the mirror route, since item32 is obtained there.
        if (item == "item32") Go(p, Stg10Mirror);
        // The key item25 on Tobira, then reading the talk, reaches the question whose first line
        // is "I…".
        Go(p, A(Select("item25"), "send setBgCollider Tobira", "wait 1", "T4", "wait 1", "T5", "wait 1"));
        Assert.Equal("I…", Line());
        string log = Go(p, "tap " + answer, "wait 2");
        if (answer == "Ans4")
        {
            // After three taps the battle has begun.
            log = Go(p, "T3");
            Assert.Equal("battle_text", GameObject.Find("goSearchMenu/SearchText").GetComponent<UISprite>().spriteName);
            // Search, open since the door, can't be closed in the battle; a wrong item calls up a hand at once.
            Go(p, "tap goSearchMenu/Reset");
            Assert.NotNull(GameObject.Find("goSearchMenu"));
            // A send on the battle collider with no item chosen already logs damage.
            Assert.Contains("damage", Go(p, "send setBgCollider YotumegamiBattle"));
            // With no item, waiting lets the hands run out to ending 5.
            if (item == null) log = Go(p, "wait 22", "T2", "wait 1", "T2", "wait 6");
            else
            {
                Go(p, A(Select(item), "send setBgCollider YotumegamiBattle", "wait 1"));
                // The first 15 characters, such as "Stg10 talk 1011", tell which item's talk
                // began, whatever its line number's tail.
                Assert.Equal(item == "item27" ? "Stg10 talk 1011" : "Stg10 talk 1051", Line().Substring(0, 15));
                log = item == "item27" ? Go(p, "T5", "wait 36", "T2", "wait 6") : Go(p, "T4", "wait 6");
            }
        }
        else log += Go(p, "wait 6");
        Ended(log, ending);
        if (ending != 0)
        {
            Assert.Equal("", Play.Pref("IwaBroken"));    // not broken in this run: the key of an earlier run is cleared
            return;
        }
        Assert.Equal(10, PlayerPrefs.GetInt("ClearStgNum"));
        // Which item won the battle picks the branch: item27 leads to chapter 11 and marks
        // Stg11Clear, while item32 leads to chapter 12 and records the broken rock and the mirror.
        Assert.Equal(item == "item27" ? "11" : "12", Play.Pref("BunkiStg"));
        Assert.Equal(item == "item27" ? "1" : "", Play.Pref("Stg11Clear"));
        Assert.Equal(item == "item27" ? "" : "1", Play.Pref("IwaBroken"));
        Assert.Equal(item == "item27" ? "" : "1", Play.Pref("KagamiGet"));
    }

    [Fact]
    public void Stg10HintsAtTheSecondCardOnlyOnceAnEndingIsSeen()
    {
        // The first pass has no ending seen. The second has ending 4 seen (index 3 of EndingFlg).
        foreach (string endings in new[] { "000000000000", "000100000000" })
        {
            var p = Chapter(10, "ClearStgNum", 9, "GalleryCard1Flg", "000000001", "EndingFlg", endings);
            Go(p, A("T2", MoveTo("Emakakesyo")));
            // EmaHint exists only when some ending flag is '1'.
            Assert.Equal(endings.Contains("1"), GameObject.Find("EmaHint") != null);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Stg11TakesTheRockAndMirrorStg10Left(bool broken)
    {
        // Seeds only the two prefs Stg10's item32 clear writes, with or without them.
        Chapter(11, "IwaBroken", broken ? "1" : "", "KagamiGet", broken ? "1" : "");
        List<string> items = F<List<string>>("listStrItem");
        // An unbroken rock leaves item30 in the bag. A broken one gives item32 and opens
        // goHigannoniwa to the Move menu.
        Assert.Equal(!broken, items.Contains("item30"));
        Assert.Equal(broken, items.Contains("item32"));
        Assert.Equal(broken, F<List<GameObject>>("listGoMovePossiblePlace").Any(go => go.name == "goHigannoniwa"));
    }

    /// <summary>
    /// All topics at the three places, which these tests read before the question about leaving
    /// appears.
    /// </summary>
    static readonly string[] Stg11Menus = A(MoveTo("Tyouzusya"), Topic(1), Topic(2), MoveTo("Sandou"), Topic(1), Topic(2), MoveTo("Torii"),
        Topic(1), Topic(2), Topic(3), "wait 3");

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Stg11TalkMenusLeadToLeavingEnding6OrWithTheArchiveEnding7(bool endings3And6Seen)
    {
        // "001001000000" marks endings 3 and 6, which opens the archive route through Tobira.
        var p = Chapter(11, "ClearStgNum", 10, "BunkiStg", "11", "EndingFlg", endings3And6Seen ? "001001000000" : "000000000000");
        Go(p, "T2");
        if (endings3And6Seen)
        {
            Go(p, "tap goSearchBtn", "send setBgCollider Tobira", "wait 5", "T", "tap goSearchBtn", "send setBgCollider archive_05", "wait 1", "T", "wait 1");
            Assert.Equal("Stg11 talk 325.", Line());
            // archive_05 is stored at index 8 of ArchiveItem.
            Assert.Equal("00000000100000", Play.Pref("ArchiveItem"));
            Go(p, "T4");
        }
        // An item shown to a character: its wrong-item talk; the next tap only stands it again.
        Go(p, A(MoveTo("Torii"), "tap goFileBtn", "tap item17icon(Clone)", "tap goFullBody", "wait 1"));
        Assert.Equal("Stg11 talk 692.", Line());
        // Reset closes the File menu, so the next full-body tap opens the talk menu instead of
        // showing an item.
        Go(p, A("T", "tap goFileMenu/Reset", "tap goFullBody", Stg11Menus));
        Assert.Equal("Are you going to leave the shrine?", Line());
        // With endings 3 and 6 seen, Ans3 then Ans4 leads to ending 7. Without them, Ans4 reopens
        // Kuro's third topic, and Ans3 then leads to ending 6.
        string log = endings3And6Seen
            ? Go(p, "tap Ans3", "wait 2", "T", "wait 1", "tap Ans4", "wait 2", "T2", "wait 11", "T2", "wait 6")
            : Go(p, "tap Ans4", "wait 2", "T", "tap goFullBody", "tap TalkMenu(Clone)/Talk3", "wait 1", "T", "wait 3",
                "tap Ans3", "wait 2", "T4", "wait 11", "T2", "wait 4", "T2", "wait 6");
        Ended(log, endings3And6Seen ? 7 : 6);
    }

    [Fact]
    public void Stg12ScriptedChainRunsToTheClearWithArchive5()
    {
        // BunkiStg 12 is what Stg10's item32 clear records.
        var p = Chapter(12, "ClearStgNum", 11, "BunkiStg", "12");
        Go(p, "wait 1", "T3", "wait 6", "T2", "wait 7", "T4");    // a tap with no talk up does nothing
        // The still shown after the opening run is still_38.
        Assert.Equal("still_38(Clone)", F<GameObject>("goStill").name);
        Go(p, "wait 9", "tap goTap", "wait 7", "tap goTap", "wait 7");
        Assert.Equal("Please cleanse my body and soul.", GameObject.Find("OpeningText(Clone)/1").GetComponent<UILabel>().text);
        // The archive is given by send, and its popup and talk 325 follow.
        Go(p, "tap goTap", "wait 9", "T2", "wait 7", "T2", "wait 3", "send ctrlGetArchive archive_05", "wait 1");
        Assert.Equal("Stg12 talk 325.", Line());
        Assert.NotNull(GameObject.Find("archive_05(Clone)"));
        Ended(Go(p, "T", "wait 2", "T2", "wait 7", "T4", "wait 7", "T2", "wait 6"), 0);
        Assert.Equal("1", Play.Pref("ArchiveNew"));
        Assert.Equal("00000000100000", Play.Pref("ArchiveItem"));    // archive_05, in Stg11's slot
        Assert.Equal(12, PlayerPrefs.GetInt("ClearStgNum"));
    }

    [Theory]
    [InlineData("Ans3", 9)]
    [InlineData("Ans4", 8)]
    public void Stg13PondInTheHiganGardenAsksTwiceForEnding8Or9(string answer, int ending)
    {
        // Seeds a player who has cleared chapter 12.
        var p = Chapter(13, "ClearStgNum", 12);
        // The first pond visit is answered Ans4, which gives talk 767 rather than the ending
        // question.
        Go(p, A("wait 1", "T2", MoveTo("Higannoniwa"), "wait 1", "T", "tap goSearchBtn", "send setBgCollider ZmIke",
            "send setBgCollider bg_higannoniwa_zmike", "wait 1", "T", "wait 2", "tap Ans4", "wait 2"));
        Assert.Equal("Stg13 talk 767.", Line());
        // The second visit, answered Ans3, reaches the final question.
        Go(p, "T", "send setBgCollider ZmIke", "send setBgCollider bg_higannoniwa_zmike", "wait 1", "T", "wait 2", "tap Ans3", "wait 2", "T", "wait 2");
        Assert.Equal("I……", Line());
        // By the final question the pond's zoom has closed.
        Assert.Null(F<GameObject>("goZmBg"));
        // Ans3 gives ending 9 and Ans4 gives ending 8.
        Ended(Go(p, "tap " + answer, "wait 7"), ending);
    }

    [Fact]
    public void Stg13OonusaOnItem17GivesItem33ThatStg14HoldsAndLeavingAfterTheTalksClearsIt()
    {
        // EndingFlg has ending 8 seen (index 7).
        var p = Chapter(13, "ClearStgNum", 12, "EndingFlg", "000000010000");
        // Dropping item28 on the zoomed item17 combines them into item33.
        Go(p, A("wait 1", "T2", MoveTo("Honden"), "wait 1", "T", "tap goSearchBtn", Pick("Oonusa", "item28"), "T",
            "tap goFileBtn", "tap item17icon(Clone)", "tap item17icon(Clone)", "tap item28icon(Clone)", "tap ZmItem_item17(Clone)", "wait 3",
            "tap ZmItem_item33(Clone)/batu", "wait 1"));
        Assert.Equal("Stg13 talk 96.", Line());
        // item17 is used up, and item28 and item33 are added to the end of the list.
        Assert.Equal(new[] { "item32", "item24", "item28", "item33" }, F<List<string>>("listStrItem"));
        // Both gained items are also saved as prefs for chapter 14.
        Assert.Equal("1", Play.Pref("item28get"));
        Assert.Equal("1", Play.Pref("item33get"));
        // The basin's zoom raises the water, closing it puts it back.
        Go(p, A("T", MoveTo("Tyouzusya"), "tap goSearchBtn", "send setBgCollider Tyouzubati"));
        Assert.Equal(0.7f, Water());
        Go(p, "tap goZmBgCancel");
        Assert.Equal(0.2f, Water());
        // The same round of topics as Stg11Menus leads to the leaving question.
        Go(p, A(Topic(1), Topic(2), MoveTo("Sandou"), Topic(1), Topic(2), MoveTo("Torii"), Topic(1), Topic(2), Topic(3), "wait 3"));
        Assert.Equal("Will you get out of the shrine?", Line());
        Ended(Go(p, "tap Ans3", "wait 2", "T2", "wait 7", "T2", "wait 7", "T2", "wait 7", "T2", "wait 6"), 0);
        Assert.Equal(13, PlayerPrefs.GetInt("ClearStgNum"));

        // Starting chapter 14 on the same session shows the items it keeps, with item33 first.
        Start(p, 14);
        Assert.Equal(new[] { "item33", "item28", "item24" }, F<List<string>>("listStrItem"));
    }

    [Theory]
    [InlineData("01000000000010", "tap Ans3", 11)]
    [InlineData("01000000000010", "tap Ans4", 12)]
    [InlineData("00000000000010", "send tapTalk", 12)]
    public void Stg14BattleWonWithItem33ThenThePondGivesEnding11Or12ByTheArchives(string archives, string last, int ending)
    {
        // Ans3 gives ending 11, which needs index 1 of ArchiveItem. Ans4, or an archive string
        // without index 1 (where a plain tap ends it), gives ending 12.
        var p = Chapter(14, "ClearStgNum", 13, "item33get", "1", "ArchiveItem", archives, "EndingFlg", "000000011000", "GalleryCard1Flg", "001000000");
        Go(p, "wait 1", "T3", "wait 7", "T", "send tapTalk");
        // Search opens by itself when the battle starts.
        Assert.True(F<bool>("bSearchMenuOpen"));
        Assert.Equal("battle_text2", GameObject.Find("goSearchMenu/SearchText").GetComponent<UISprite>().spriteName);
        // A wrong item brings the third hand, and with it the hidden card, sooner.
        Go(p, A(Select("item24"), "send setBgCollider YotumegamiBattle", "wait 2.1", "send ctrlGetCard card_tagata 2", "wait 0.5"));
        // card_tagata goes to index 2 of GalleryCard2Flg.
        Assert.Equal("001000000", Play.Pref("GalleryCard2Flg"));
        // item33 on the battle collider wins, with talk 110.
        Go(p, A("send tapTalk", Select("item33"), "send setBgCollider YotumegamiBattle", "wait 1"));
        Assert.Equal("Stg14 talk 110.", Line());
        // After the battle talk the chapter moves on to the pond, whose zoom leads to the ending
        // choice.
        Go(p, "T5", "wait 7", "T2", "wait 7", "T3", "wait 7", "T2", "wait 7", "T", "tap goSearchBtn", "send setBgCollider ZmIke",
            "send setBgCollider bg_higannoniwa_zmike", "wait 1", "T", "wait 4");
        Ended(Go(p, last, "wait 7"), ending);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(5, false)]
    [InlineData(0, true)]
    public void Stg14BattleIsLostAfterFiveHandsWrongItemsBringThemSooner(int wrong, bool item33)
    {
        // item33get decides whether the bag holds item33.
        var p = Chapter(14, "ClearStgNum", 13, "item33get", item33 ? "1" : "");
        Assert.Equal(item33, F<List<string>>("listStrItem").Contains("item33"));
        // Without item33, item24 is chosen, so each battle send counts as a wrong item.
        Go(p, A("wait 1", "T3", "wait 7", "T", "send tapTalk", "tap goFileBtn", "tap " + (item33 ? "item33" : "item24") + "icon(Clone)", "tap goSearchBtn"));
        for (int i = 0; i < wrong; i++) p.Do("send setBgCollider YotumegamiBattle");
        // With item33 the single send wins the battle before the hands can finish.
        if (item33) p.Do("send setBgCollider YotumegamiBattle");
        // After eight seconds only five wrong items have brought the fifth hand and the loss
        // already.
        string log = p.Do("wait 8");
        // The fifth hand, then the loss: 6 s on the mask, then ending 10.
        Assert.Equal(wrong == 5 ? '1' : '0', Play.Pref("EndingFlg")[9]);
        // Ten more seconds let the hands finish without wrong items too.
        log += p.Do("wait 10");
        Assert.Equal(item33 ? '0' : '1', Play.Pref("EndingFlg")[9]);
        if (item33) Assert.Equal("Stg14 talk 110.", Line());
        else Ended(log, 10);
    }
}
