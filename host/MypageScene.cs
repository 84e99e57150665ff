// The host's builders for the Mypage scene and the stage start screen ("Start").
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Mypage()
        {
            GameObject sm = Obj("SceneManager", "SceneManager");
            Add<MypageManager>(sm, m =>
            {
                m.goPowerGauge = Obj("Gauge");
                m.goPowerText = Obj("GaugeText");
                m.goDango = Obj("Dango");
                m.goSenbei = Obj("Senbei");
                m.goDangoNum = Obj("DangoKazu");
                foreach (GameObject go in new[] { m.goPowerGauge, m.goPowerText, m.goDango, m.goSenbei, m.goDangoNum }) go.isPlaceholder = true;
            });
            Add<NtpTimeManager>(Obj("NtpTimeManager"));
            // The shop's buttons (buyProductBtn) and its history button (call_history) are scene buttons.
            Add<CompleteProject.PurchaseM>(sm);
            Add<kakinMenuManager>(sm);
            Add<SocialManager>(Obj("SocialManager", "SocialManager"), s =>
            {
                s.Android_URL = "https://play.google.com/store/apps/details?id=" + Application.identifier;
                s.iOS_URL = "https://apps.apple.com/app/id0000000000";
                s.PushText[0] = "Share text";
                s.PicturePath[0] = AppPackage.SharePicture;
            });
        }

        static void Start()
        {
            Add<StartManager>(Obj("SceneManager", "SceneManager"));
        }
    }
}
