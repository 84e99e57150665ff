// What every test stands on: a host session on a fresh data directory, the same one the host
// program drives, with the engine's state in reach. Tests run one at a time (the engine is one).
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly Session Session;
    public readonly string Dir;

    public Play(string ntp = "127.0.0.1", Action<string> before = null)
    {
        Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        before?.Invoke(Dir);
        Session = new Session(Dir, ntp);
    }

    public string Do(params string[] actions)
    {
        string all = "";
        foreach (string a in actions) all += Session.Do(a) + "\n";
        return all;
    }

    public static string Pref(string key) { return PlayerPrefs.GetString(key); }

    /// <summary>The flag strings Mypage writes full length on first launch, for a test that opens
    /// a later scene without passing Mypage.</summary>
    public static void FullLengthFlags()
    {
        PlayerPrefs.SetString("ArchiveItem", "00000000000000");
        PlayerPrefs.SetString("EndingFlg", "000000000000");
        PlayerPrefs.SetString("GalleryCard1Flg", "000000000");
        PlayerPrefs.SetString("GalleryCard2Flg", "000000000");
    }
}
