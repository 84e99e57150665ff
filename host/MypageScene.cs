// The host's builders for the Mypage scene and the stage start screen ("Start").
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Mypage()
        {
            // The daily cross-promotion list: its panel "GameObject" stays hidden until showAds.
            GameObject ads = Obj("AdsScrollView");
            Obj("close").transform.parent = ads.transform;
            GameObject panel = Child(ads, "GameObject", false);
            var list = Add<AdsScrollViewController>(ads, a => a.go_Grid = panel.transform.Find("Grid").GetComponent<UIGrid>());
            Add<btnSet>(ads);

            GameObject sm = Obj("SceneManager", "SceneManager");
            var mypage = Add<MypageManager>(sm, m =>
            {
                m.mTelvovoAds = list;
                Counters(m);
                // What shows inside a menu is its child; the ending buttons are the ones the list finds by name.
                m.goStgSelectMenu = Placeholder(m, "goStgSelectMenu");
                m.goArchiveMenu = Placeholder(m, "goArchiveMenu");
                m.goKakinMenu = Placeholder(m, "goKakinMenu");
                m.goArchiveCompRitu = m.goArchiveMenu.transform.Find("CompRitu").gameObject;
                Transform buttons = m.goStgSelectMenu.transform.Find("Scroll View/BtnBase");
                for (int i = 1; i <= 12; i++) Field(m, "goED" + i, buttons.Find("ED" + i));
                for (int i = 1; i <= 6; i++)
                {
                    Field(m, "goPlaceLabel" + i, m.goKakinMenu.transform.Find("PlaceLabel" + i));
                    Field(m, "goKakinBtn" + i + "Lock", m.goKakinMenu.transform.Find("Btn" + i + "Lock"));
                }
            });
            // What the scene shows only when asked for.
            foreach (GameObject go in new[] { mypage.goStgSelectMenu, mypage.goArchiveMenu, mypage.goPopUpBack, mypage.goGrayScreen,
                mypage.goParticle, mypage.goKakinMenu, mypage.goArchiveNew, mypage.goGalleryNew, mypage.goFade })
                go.SetActive(false);
            Add<NtpTimeManager>(Obj("NtpTimeManager"));
            // The shop's buttons (buyProductBtn) and its history button (call_history) are scene buttons.
            Add<CompleteProject.PurchaseM>(sm);
            Add<kakinMenuManager>(sm);
            Social();
        }

        static void Field(Component c, string name, Transform value)
        {
            c.GetType().GetField(name).SetValue(c, value.gameObject);
        }

        static void Start()
        {
            var start = Add<StartManager>(Obj("SceneManager", "SceneManager"));
            // Shown in turn by the stage card's animation, or by the start button.
            foreach (GameObject go in new[] { start.goCricle, start.goStartSet, start.goFlash, start.goBtnSet, start.goFade })
                go.SetActive(false);
        }
    }
}
