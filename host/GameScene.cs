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
            GameManager gm = Add<GameManager>(sm, g =>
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
                // The mask behind a talk menu closes it; the zoom cancel button closes a zoom view.
                Add<BtnMng>(g.goMask, b => { b.strFuncName = "closeTalkMenu"; b.BtnTarget = EnumBtnTarget.SceneManager; });
                Add<BtnMng>(g.goZmBgCancel, b => { b.strFuncName = "resetBgZm"; b.BtnTarget = EnumBtnTarget.SceneManager; });

                // The footer's buttons open the Search, File (items) and Move menus, which start
                // hidden. The Move menu holds a button for each place, to moveView with its
                // background's number.
                g.goFooter = Placeholder(g, "goFooter");
                foreach (string menu in new[] { "Search", "File", "Move" })
                {
                    GameObject btn = Obj("go" + menu + "Btn");
                    btn.transform.parent = g.goFooter.transform;
                    btn.AddComponent<UISprite>();
                    Add<BtnMng>(btn, b => { b.strFuncName = "openFooterMenu"; b.strArrArg = new[] { menu, "" }; b.BtnTarget = EnumBtnTarget.SceneManager; });
                    typeof(GameManager).GetField("go" + menu + "Btn").SetValue(g, btn);
                    GameObject panel = Placeholder(g, "go" + menu + "Menu");
                    panel.SetActive(false);
                    typeof(GameManager).GetField("go" + menu + "Menu").SetValue(g, panel);
                }
                string[] places = { "goHondenmae", "goHonden", "goHaidennai", "goHaidenmae", "goEmakakesyo", "goMassya", "goTyouzusya", "goSandou", "goRoumon", "goTorii", "goHigannoniwa" };
                for (int i = 0; i < places.Length; i++)
                {
                    GameObject place = Obj(places[i]);
                    place.transform.parent = g.goMoveMenu.transform;
                    string bg = (i + 1).ToString();
                    Add<BtnMng>(place, b => { b.strFuncName = "moveView"; b.strArrArg = new[] { bg }; b.BtnTarget = EnumBtnTarget.SceneManager; });
                    typeof(GameManager).GetField(places[i]).SetValue(g, place);
                }
            });
            // The item slots' selection frames and the zoomed item's backdrop show when needed.
            foreach (GameObject go in gm.goArrItemSelectBg) go.SetActive(false);
            gm.goZmItemBg.SetActive(false);
            Add<ItemManager>(sm);
            // The zoomed-item prefabs carry the tag by which ItemManager.execZmItemOut removes them.
            for (int i = 1; i <= 34; i++) ((GameObject)Resources.Load("ZmItem/ZmItem_item" + i)).tag = "ZmItem";
            // The offering stand's zoom shows its first picture, which the chapters compare on a tap.
            ((GameObject)Resources.Load("BgZm/bg_haidennai_zmtakatuki")).GetComponent<UISprite>().spriteName = "bg_haidennai_zmtakatuki1";
            // The review popup of the ninth ending leaves its review through it.
            Social();
        }
    }
}
