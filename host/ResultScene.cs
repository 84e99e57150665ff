// The host's builders for the Result scene and the Gallery scene.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Result()
        {
            GameObject sm = Obj("SceneManager", "SceneManager");
            Add<ResultManager>(sm, m =>
            {
                Counters(m);
                // The shop, with its price labels and buttons, and its screen start hidden.
                m.goKakinMenu = Child(sm, "goKakinMenu", false);
                m.goGrayScreen = Child(sm, "goGrayScreen", false);
                for (int i = 1; i <= 6; i++)
                    foreach (string f in new[] { "goPlaceLabel" + i, "goKakinBtn" + i + "Lock" })
                        typeof(ResultManager).GetField(f).SetValue(m, Child(m.goKakinMenu, f, true));
            });
            Add<NtpTimeManager>(Obj("NtpTimeManager"));
            Add<CompleteProject.PurchaseM>(Obj("PurchaseM"));
        }

        static void Gallery()
        {
            GameObject sm = Obj("SceneManager", "SceneManager");
            Add<GalleryManager>(sm, m =>
            {
                // Nine card slots, each locked, with neither illustration marked.
                m.goGalleryMenu = Child(sm, "goGalleryMenu", true);
                for (int i = 1; i <= 9; i++)
                {
                    GameObject card = Child(m.goGalleryMenu, "Card" + i, true);
                    foreach (string part in new[] { "Lock", "CardNum1On", "CardNum2On" })
                        Child(card, part, part == "Lock").GetComponent<UISprite>().spriteName = part;
                }
                // The detail panel and what it holds, hidden until a card opens; illustration 1's tab is on.
                GameObject detail = m.goGalleryDetail = Child(sm, "goGalleryDetail", false);
                foreach (string f in new[] { "goFullBody", "goFace", "goEye", "goName", "goNameRoma", "goBrithDay", "goSeiza", "goAge",
                    "goHobby", "goFavoriteFood", "goEtc", "goCharaExplain", "goCard1on", "goCard1off", "goCard2on", "goCard2off",
                    "goCard1Set", "goCard2Set", "goCard2Lock", "goFaceUp", "goFaceDown" })
                    typeof(GalleryManager).GetField(f).SetValue(m, Child(detail, f, true));
                foreach (GameObject go in new[] { m.goFullBody, m.goCard1off, m.goCard2on, m.goCard2Set, m.goFaceUp, m.goFaceDown }) go.SetActive(false);
                m.goCard2Lock.GetComponent<UISprite>().spriteName = "Lock";
            });
        }
    }
}
