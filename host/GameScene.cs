// The host's builder for the Game scene (chapters, endings, short stories).
using MyLib.MyDT;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Game()
        {
            GameObject sm = Obj("SceneManager", "SceneManager");
            Add<GameManager>(sm, g =>
            {
                // As many item slots as ItemManager has icon places, each with its selection frame.
                g.iItemMaxNum = 8;
                g.goArrItemSelectBg = new GameObject[8];

                // The talk window: FullLabel types the lines (uilFullLabel, the TalkObj label and
                // goTyperText are one label), NameLabel names the speaker, and a tap on the window
                // is its button "tapTalk".
                g.goTalkCommon = Obj("goTalkCommon");
                g.goTalkCommon.transform.parent = sm.transform;
                Add<BtnMng>(g.goTalkCommon, b => { b.strFuncName = "tapTalk"; b.BtnTarget = EnumBtnTarget.SceneManager; });
                g.goTyperText = Obj("FullLabel");
                g.goTyperText.transform.parent = g.goTalkCommon.transform;
                g.uilFullLabel = g.goTyperText.AddComponent<UILabel>();
                g.goTyperText.AddComponent<TypingText>();
                GameObject name = Obj("NameLabel");
                name.transform.parent = g.goTalkCommon.transform;
                g.UilNameRabel = name.AddComponent<UILabel>();
                g.goTalkCommon.SetActive(false);

                // Shown by the scripts when needed; the fade-in and the input blocker are up at the
                // start until touchAvailable.
                foreach (string hidden in new[] { "goFullBody", "goBlackScreen", "goTap", "goFade", "goOverRay", "goMask", "goComment", "goZmBgCancel" })
                {
                    GameObject go = Placeholder(g, hidden);
                    go.AddComponent<UISprite>();
                    go.SetActive(false);
                    typeof(GameManager).GetField(hidden).SetValue(g, go);
                }
            });
            Add<ItemManager>(sm);
            // The zoomed-item prefabs carry the tag by which ItemManager.execZmItemOut removes them.
            for (int i = 1; i <= 34; i++) ((GameObject)Resources.Load("ZmItem/ZmItem_item" + i)).tag = "ZmItem";
            // The review popup of the ninth ending leaves its review through it.
            Add<SocialManager>(Obj("SocialManager", "SocialManager"));
        }
    }
}
