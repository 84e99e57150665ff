// The host's scene builders: what each scene holds in place of the engine's scene files. Each
// manager goes on its object with the name and tag the code looks up, with the Inspector values the
// code needs, and a blank placeholder for each reference field Unity would have filled.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace Host
{
    public static partial class Scenes
    {
        static string ntpServer;
        static bool registered;

        /// <summary>The ad configuration that ships beside the host (stubs/ads/).</summary>
        public static string AdsUrl { get { return new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ads") + "/").AbsoluteUri; } }

        public static void Register(string ntp)
        {
            ntpServer = ntp;
            if (registered) return;
            registered = true;
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                switch (scene.name)
                {
                    case "Title": Title(); break;
                    case "Load": Add<LoadManager>(Obj("LoadManager")); break;
                    case "Mypage": Mypage(); break;
                    case "Start": Start(); break;
                    case "Game": Game(); break;
                    case "Result": Result(); break;
                    case "Gallery": Gallery(); break;
                    default: Debug.LogError("Host: no scene named " + scene.name); break;
                }
            };
        }

        static void Title()
        {
            Add<AppManager>(Obj("AppManager", "AppManager"));
            Add<AudioManager>(Obj("AudioManager"));
            Add<BaseNTP>(Obj("BaseNTP"), n => n.strNtpServer = ntpServer);
            Add<TelvovoAdsManager>(Obj("TelvovoAdsManager"), t => t.S3URL = AdsUrl);
            Add<AdsManager>(Obj("AdsManager"));
            Social();
            Add<TimeManager>(Obj("TimeManager"));
            Add<QualityManager>(Obj("QualityManager"));
            Add<TitleManager>(Obj("SceneManager", "SceneManager"), t =>
            {
                // The title-after set starts hidden; Mai and Imigo in it show by the endings seen.
                t.goTitleAfterSet = Obj("goTitleAfterSet");
                t.goTitleAfterSet.transform.parent = t.transform;
                foreach (string chara in new[] { "Mai", "Imigo" })
                {
                    GameObject c = Obj(chara);
                    c.transform.parent = t.goTitleAfterSet.transform;
                    Obj("Eye").transform.parent = c.transform;
                    c.transform.Find("Eye").gameObject.AddComponent<UISprite>();
                    c.SetActive(false);
                }
                t.goTitleAfterSet.SetActive(false);
            });
        }

        // ---- helpers ----------------------------------------------------------------------------
        /// <summary>The SocialManager of a scene, with the store links and share values every scene gives it.</summary>
        static void Social()
        {
            Add<SocialManager>(Obj("SocialManager", "SocialManager"), s =>
            {
                s.Android_URL = "https://play.google.com/store/apps/details?id=" + Application.identifier;
                s.iOS_URL = "https://apps.apple.com/app/id0000000000";
                s.PushText[0] = "Share text";
                s.PicturePath[0] = AppPackage.SharePicture;
            });
        }

        public static GameObject Obj(string name, string tag = "Untagged")
        {
            return new GameObject(name) { tag = tag };
        }

        /// <summary>Adds a component as a scene holds it: its reference fields filled with blank
        /// placeholders, then the given Inspector values, then Awake.</summary>
        public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
        {
            return Engine.AddComponent<T>(go, c => { set?.Invoke(c); Fill(c); });
        }

        static void Fill(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized) continue;
                    object v = f.GetValue(c);
                    if (v is UnityEngine.Object o && o != null) continue;
                    if (f.FieldType == typeof(GameObject)) f.SetValue(c, Placeholder(c, f.Name));
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                        f.SetValue(c, Placeholder(c, f.Name).GetComponent(f.FieldType));
                    else if (v is GameObject[] arr)
                        for (int i = 0; i < arr.Length; i++) if (arr[i] == null) arr[i] = Placeholder(c, f.Name + i);
                }
        }

        static GameObject Placeholder(Component owner, string name)
        {
            var go = new GameObject(name) { isPlaceholder = true };
            go.transform.parent = owner.transform;
            return go;
        }

        /// <summary>A blank placeholder child, active or not as the scene saves it.</summary>
        static GameObject Child(GameObject parent, string name, bool active)
        {
            GameObject go = Placeholder(parent.transform, name);
            go.SetActive(active);
            return go;
        }

        /// <summary>The power gauge and the snack counts of a manager (Mypage, Result): loose
        /// placeholders that PurchaseM finds by name when a purchase lands.</summary>
        static void Counters(Component m)
        {
            string[] fields = { "goPowerGauge", "goPowerText", "goDango", "goSenbei", "goDangoNum" };
            string[] names = { "Gauge", "GaugeText", "Dango", "Senbei", "DangoKazu" };
            for (int i = 0; i < fields.Length; i++)
                m.GetType().GetField(fields[i]).SetValue(m, new GameObject(names[i]) { isPlaceholder = true });
        }
    }
}
