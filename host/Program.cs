// The host: it does the engine's part for the game's scripts and no more. It chooses the data
// directory, registers the scene builders (Scenes.cs), loads "Title", runs the player's actions
// (from the arguments, else standard input, one a line), runs the frames and prints the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using MyLib.MyDT;
using UnityEngine;
using UnityStandIn;

namespace Host
{
    public class Session
    {
        /// <summary>Starts the game on a data directory: the scenes are registered and Title is loaded.</summary>
        public Session(string dataDir, string ntpServer = "127.0.0.1")
        {
            Engine.Reset(dataDir);
            AppPackage.Lay();
            Scenes.Register(ntpServer);
            // BaseNTP's worker thread is outside work the frames must not outrun (see Engine.Tick).
            FieldInfo running = typeof(BaseNTP).GetField("threadRunning", BindingFlags.NonPublic | BindingFlags.Instance);
            Engine.Busy.Add(() => BaseNTP.Instance != null && (bool)running.GetValue(BaseNTP.Instance));
            UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
            Engine.Tick();
        }

        /// <summary>Runs one action and returns what was logged meanwhile.</summary>
        public string Do(string action)
        {
            int from = Engine.LogLines.Count;
            string[] words = action.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length == 0 ? "" : words[0])
            {
                case "": break;
                case "wait": Engine.Run(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "send": Send(words[1], words.Skip(2).ToArray()); break;
                case "tap": Tap(string.Join(" ", words.Skip(1))); break;
                case "screen": Screen(); break;
                case "prefs": foreach (var kv in PlayerPrefs.All()) Engine.Log(kv.Key + " = " + kv.Value); break;
                case "pause": Engine.Broadcast("OnApplicationPause", true, true); Engine.Tick(); break;
                case "resume": Engine.Broadcast("OnApplicationPause", false, true); Engine.Tick(); break;
                case "quit": Quit(); break;
                case "example": Examples.Make(words.Skip(1).ToArray()); Engine.Tick(); break;
                default: Engine.Log("Host: unknown action '" + words[0] + "'"); break;
            }
            return string.Join("\n", Engine.LogLines.Skip(from));
        }

        /// <summary>What a button of the scene does: a BtnMng aimed at the "SceneManager" object, clicked;
        /// or at another target of BtnMng's, named before a dot ("SocialManager.call_kiyakuURL").</summary>
        static void Send(string method, string[] args)
        {
            string[] to = method.Split('.');
            // MypageManager's debug block grants purchases with no store: no button of the released game reaches it.
            if (to.Last().StartsWith("debug")) { Engine.Log("Host: refused, a debug method: " + method); return; }
            var go = new GameObject("HostButton");
            var bm = go.AddComponent<BtnMng>();
            bm.strFuncName = to.Last();
            bm.BtnTarget = to.Length > 1 ? (EnumBtnTarget)Enum.Parse(typeof(EnumBtnTarget), to[0]) : EnumBtnTarget.SceneManager;
            bm.strArrArg = args;
            go.SendMessage("OnClick");
            UnityEngine.Object.Destroy(go);
            Engine.Tick();
        }

        /// <summary>Clicks an object the code wired itself (setBm, UIEventListener), found by name or path.</summary>
        static void Tap(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null) { Engine.Log("Host: nothing to tap at " + path); return; }
            Collider collider = Engine.Peek<Collider>(go);
            if (collider != null && !collider.enabled) { Engine.Log("Host: the collider of " + path + " is disabled, no tap"); return; }
            go.SendMessage("OnClick");
            Engine.Tick();
        }

        /// <summary>Prints the active objects that show something (label text, sprite name), indented.</summary>
        static void Screen()
        {
            foreach (GameObject root in Engine.Roots().ToList()) Print(root, 0);
        }
        static bool Print(GameObject go, int depth, StringBuilder into = null)
        {
            if (!go.activeSelf) return false;
            var own = new StringBuilder();
            var label = Engine.Peek<UILabel>(go);
            var sprite = Engine.Peek<UISprite>(go);
            if (label != null) own.Append(" \"" + label.text + "\"");
            if (sprite != null) own.Append(" [" + sprite.spriteName + "]");
            var below = new StringBuilder();
            bool any = false;
            foreach (GameObject ch in Engine.Children(go)) any |= Print(ch, depth + 1, below);
            if (own.Length == 0 && !any) return false;
            string line = new string(' ', depth * 2) + go.name + own + "\n" + below;
            if (into != null) into.Append(line);
            else foreach (string l in line.TrimEnd('\n').Split('\n')) Engine.Log(l);
            return true;
        }

        bool quitDone;
        /// <summary>Quits as Unity does: OnApplicationQuit to every component, then the end.</summary>
        public void Quit()
        {
            if (quitDone) return;
            quitDone = true;
            Engine.Quit();
            Engine.Log("Host: quit");
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Path.GetTempPath(), "adventure-data");
            string ntp = "127.0.0.1";
            var actions = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--ntp") ntp = args[++i];
                else actions.Add(args[i]);
            }
            Engine.Echo = true;
            var session = new Session(data, ntp);
            IEnumerable<string> input = actions.Count > 0 ? actions : ReadLines(Console.In);
            foreach (string action in input)
            {
                Console.WriteLine("> " + action);
                session.Do(action);
                if (Engine.QuitRequested) break;
            }
            session.Quit();
            return 0;
        }
        static IEnumerable<string> ReadLines(TextReader r)
        {
            for (string line; (line = r.ReadLine()) != null;) yield return line;
        }
    }
}
