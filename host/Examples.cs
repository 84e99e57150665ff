// Examples for the components no scene of the host holds: each builds in the open scene what a
// prefab or a scene of the engine's files would hold and, where nothing in the game calls a
// component, makes the call and logs what came back. The host's `example NAME [ARG]` runs one.
using System.Collections;
using System.Linq;
using MyLib.MyDT;
using UnityEngine;

namespace Host
{
    public static class Examples
    {
        public static void Make(string[] args)
        {
            switch (args.Length == 0 ? "" : args[0])
            {
                case "equip": Equip(); break;
                case "ads": Ads(args[1]); break;
                case "movie": Movie(); break;
                case "parts": Parts(); break;
                default: Debug.LogError("Host: no example named " + string.Join(" ", args)); break;
            }
        }

        // NGUI's equipment example: an item table, a player who equips items 0 and 2 at start (and
        // 9, which the table lacks), a button that equips a random item, and a slot for each kind.
        static void Equip()
        {
            Scenes.Add<InvDatabase>(Scenes.Obj("ItemDatabase"), db => db.items.AddRange(new[]
            {
                new InvBaseItem { id16 = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 1, maxItemLevel = 10 },
                new InvBaseItem { id16 = 1, name = "Shield", slot = InvBaseItem.Slot.Shield, minItemLevel = 1, maxItemLevel = 5 },
                new InvBaseItem { id16 = 2, name = "Armor", slot = InvBaseItem.Slot.Body, minItemLevel = 2, maxItemLevel = 3 },
            }));
            GameObject player = Scenes.Obj("Player");
            InvEquipment equipment = Scenes.Add<InvEquipment>(player);
            Scenes.Add<EquipItems>(player, e => e.itemIDs = new[] { 0, 2, 9 });
            Scenes.Add<EquipRandomItem>(Scenes.Obj("EquipRandom"), e => e.equipment = equipment);
            foreach (InvBaseItem.Slot slot in new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body })
            {
                GameObject go = Scenes.Obj(slot + "Slot");
                UILabel label = go.AddComponent<UILabel>();
                Scenes.Add<UIEquipmentSlot>(go, s => { s.equipment = equipment; s.slot = slot; s.label = label; });
            }
        }

        // The ad-list loaders, on a folder URL that holds ads.json (the controller's
        // {"ScrollAds":[…],"MovieAds":[…]}) and list.json (TelvovoAdsData's array of {"image":…}).
        static void Ads(string folder)
        {
            var controller = Scenes.Add<TelvovoAdsManagerController>(Scenes.Obj("TelvovoAdsManagerController"), c => c.oAssetBundleUrl = folder + "ads.json");
            var data = Scenes.Add<TelvovoAdsData>(Scenes.Obj("TelvovoAdsData"), d => { d.oAssetBundleUrl = folder; d.oJsonName = "list.json"; });
            controller.StartCoroutine(Fetch(controller, data, folder));
        }

        static IEnumerator Fetch(TelvovoAdsManagerController controller, TelvovoAdsData data, string folder)
        {
            yield return null;
            controller.FetchData();
            yield return new WaitUntil(() => controller.ArrayScrollAds != null && data.oJSONData != null);
            yield return new WaitForSeconds(1f);
            Debug.Log("Host: controller has " + controller.ArrayScrollAds.Count + " scroll ads, images " + string.Join(", ", controller.oDictTexture.Where(kv => kv.Value != null).Select(kv => kv.Key)));
            Debug.Log("Host: data has " + data.oJSONData.Count + " ads, " + data.oArrayTexture.Count(t => t != null) + " images");
            yield return controller.StartCoroutine(controller._SendRequestGetFileSize(new[] { folder + "ads.json", folder + "list.json" }, mb => Debug.Log("Host: ad files " + mb + " MB")));
        }

        // The gallery's movie-reward popup: the object it opens under, and the buttons that reach
        // the AppManager when the reward movie ends and when the popup is closed.
        static void Movie()
        {
            Scenes.Obj("BottomObj");
            Scenes.Add<BtnMng>(Scenes.Obj("MovieADFinished"), b => { b.BtnTarget = EnumBtnTarget.AppManager; b.strFuncName = "finishedMovieAD"; });
            Scenes.Add<BtnMng>(Scenes.Obj("MovieADClose"), b => { b.BtnTarget = EnumBtnTarget.AppManager; b.strFuncName = "closePopUpObj"; });
        }

        // Speech-bubble parts: a blinking eye, a shaking hand, and a window whose close button
        // destroys it through DestoryObj, wired as the Inspector would.
        static void Parts()
        {
            GameObject eye = Scenes.Obj("Eye");
            eye.AddComponent<UISpriteAnimation>();
            Scenes.Add<EyeBlink>(eye);
            GameObject hand = Scenes.Obj("Hand");
            Scenes.Add<TweenPosition>(hand, t => { t.to = new Vector3(0f, 10f, 0f); t.duration = 0.5f; });
            Scenes.Add<HandBuru>(hand);
            GameObject window = Scenes.Obj("Window");
            window.AddComponent<UISprite>().spriteName = "window";
            DestoryObj closer = Scenes.Add<DestoryObj>(Scenes.Obj("CloseWindow"));
            UIEventListener.Get(closer.gameObject).onClick = go => closer.destoryObj(window);
        }
    }
}
