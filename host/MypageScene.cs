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
            Add<CompleteProject.PurchaseM>(Obj("PurchaseM"));
        }

        static void Start()
        {
            Add<StartManager>(Obj("SceneManager", "SceneManager"));
        }
    }
}
