/*
 * Sells six in-app products through Unity IAP and grants them on the Mypage and Result scenes. A
 * purchase starts at buyProductBtn or buyProduct and goes to the store through BuyProductID. The
 * store answers in ProcessPurchase, which checks the receipt locally and records it through
 * DataService. ProcessPurchase then hands the receipt to ValidationReceipt of the PurchaseVerify
 * component on the same object; on success ProcessPurchase_GetItem sets AppManager flags,
 * PPManager records and scene labels, and chkKakinPurchasedBox redraws the shop. The store
 * transaction stays pending until that check answers, and Start must have run first, because it
 * finds the scene manager, opens the database and initializes the store.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;  
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using com.adjust.sdk;

namespace CompleteProject
{
    /// <summary>
    /// Is itself the IStoreListener handed to UnityPurchasing.Initialize, so OnInitialized,
    /// ProcessPurchase and OnPurchaseFailed are called on this instance, while receipt checking
    /// goes through ValidationReceipt of a PurchaseVerify component.
    /// </summary>
    public class PurchaseM : PurchaseVerify, IStoreListener 
    {
        public UILabel uilConfirm;

        /// <summary>
        /// Each PurchaseM initializes the store in its Start, so the store's callbacks reach the
        /// PurchaseM of the scene on screen. Both fields are set together in OnInitialized.
        /// </summary>
        private IStoreController m_StoreController;
        private IExtensionProvider m_StoreExtensionProvider;

        /// <summary>
        /// General product IDs passed to AddProduct and compared by ProcessPurchase_GetItem and
        /// BuyProductIDTmp; the comparison with a purchase's store-specific ID works only because
        /// each of these strings equals its counterpart in the Product ID region below.
        /// </summary>
        private static string noconsumable_item_1 = "yotumegami_eng_platinum_set";
        private static string noconsumable_item_2 = "yotumegami_eng_mugen_odango";
        private static string noconsumable_item_3 = "yotumegami_eng_short_story";
        private static string noconsumable_item_4 = "yotumegami_eng_skip";
        private static string noconsumable_item_5 = "yotumegami_eng_noad";
        private static string consumable_item_6 = "yotumegami_eng_odango";

        #region Product ID

        /// <summary>
        /// Store-specific IDs registered under both AppleAppStore.Name and GooglePlay.Name, so both
        /// stores use the same string per product; changing one here without its general ID above
        /// would make ProcessPurchase_GetItem match no branch.
        /// </summary>
        private static string noconsumable_itemID_01 = "yotumegami_eng_platinum_set";
        private static string noconsumable_itemID_02 = "yotumegami_eng_mugen_odango";
        private static string noconsumable_itemID_03 = "yotumegami_eng_short_story";
        private static string noconsumable_itemID_04 = "yotumegami_eng_skip";
        private static string noconsumable_itemID_05 = "yotumegami_eng_noad";
        private static string consumable_itemID_06 = "yotumegami_eng_odango";
        #endregion

                

        #region button and status default

        /// <summary>
        /// Set true only by buyProductBtn and cleared by ProcessPurchase and OnPurchaseFailed;
        /// setAdjust sends revenue only while it is still true at the moment the grant runs.
        /// </summary>
        public bool bBuyBtn = false;

        private GameObject goTmp;
        private GameObject goTmp2;
        /// <summary>
        /// Only one of these two is looked up in Start, according to the active scene name; every
        /// later use sits behind the same scene-name check, so the other one stays null.
        /// </summary>
        private MypageManager MyPageMng;
        private ResultManager ResultMng;
        private bool bDangoFlg = false;



        // Variable that determines the pending purchase

        private Dictionary<string, Product> PendingProduct;
        #endregion

        #region Start

        /// <summary>
        /// Runs once per instance when its scene starts; the manager lookup, the store
        /// initialization and the database setup here are all needed before a purchase can be
        /// granted.
        /// </summary>
        void Start()
        {
            // The shop labels and lock buttons live on the object named SceneManager, whose
            // component type depends on the scene; in any other scene neither manager is found and
            // the grant code only changes flags, records and named objects.
            if (SceneManager.GetActiveScene().name == "Mypage")
            {
                MyPageMng = GameObject.Find("SceneManager").GetComponent<MypageManager>();
            }
            else if (SceneManager.GetActiveScene().name == "Result")
            {
                ResultMng = GameObject.Find("SceneManager").GetComponent<ResultManager>();
            }
            // A PurchaseM in a later scene initializes the store again and becomes its listener.
            if (m_StoreController == null)
            {
                this.InitializePurchasing();
            }
            
            // SE setting
            AudioManager.instance._SetData("button", enumSoundType.SE, false, 0.7f, false);

            // A new DataService is created on every Start.
            mDataService = new DataService("PurchaseDatabase.bytes");
            // Opens the purchase database that ProcessPurchase, ValidationReceipt and
            // ProcessPurchase_GetItem later write to through mDataService.
            mDataService.InitSQLite();

        }

        #endregion

        #region Initialized Purchase

        /// <summary>
        /// Registers the five non-consumables and the one consumable with the store and starts the
        /// asynchronous store setup; a second call after OnInitialized returns at once.
        /// </summary>
        public void InitializePurchasing()
        {
            if (IsInitialized()) { return; }

            // Created only on this path, so UpdatePendingProduct relies on InitializePurchasing
            // having run before it is reached.
            PendingProduct = new Dictionary<string, Product>();

            // The standard module picks the store of the running platform, so the same builder
            // serves Apple and Google builds.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            
            // fill google key            
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

            // Add non-consumable product
            builder.AddProduct(noconsumable_item_1, ProductType.NonConsumable, new IDs()
            {
                { noconsumable_itemID_01 , AppleAppStore.Name, GooglePlay.Name }
            });
            builder.AddProduct(noconsumable_item_2, ProductType.NonConsumable, new IDs()
            {
                { noconsumable_itemID_02 , AppleAppStore.Name, GooglePlay.Name }
            });
            builder.AddProduct(noconsumable_item_3, ProductType.NonConsumable, new IDs()
            {
                { noconsumable_itemID_03 , AppleAppStore.Name, GooglePlay.Name }
            });
            builder.AddProduct(noconsumable_item_4, ProductType.NonConsumable, new IDs()
            {
                { noconsumable_itemID_04 , AppleAppStore.Name, GooglePlay.Name }
            });
            builder.AddProduct(noconsumable_item_5, ProductType.NonConsumable, new IDs()
            {
                { noconsumable_itemID_05 , AppleAppStore.Name, GooglePlay.Name }
            });
 
            // Add consumable product
            builder.AddProduct(consumable_item_6, ProductType.Consumable, new IDs()
            {
                { consumable_itemID_06 , AppleAppStore.Name, GooglePlay.Name }
            });

            // Initialization finishes later in OnInitialized or OnInitializeFailed; until
            // OnInitialized runs, IsInitialized is false and BuyProductID, RestorePurchases and
            // ConfirmPendingPurchase return without acting.
            UnityPurchasing.Initialize(this, builder);
        }
        #endregion

        #region BuyProductID

        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyConsumable()
        {
        }

        public void BuyNonConsumable()
        {
        }

        public void BuySubscription()
        {
        }

        // do buying
        public void buyProduct(string[] sArry)
        {
            // Plays the button sound set up in Start, logs the tap, then asks the store for the
            // product; only sArry[0] is read, and an empty array throws IndexOutOfRangeException
            // here because nothing in this method catches it.
            AudioManager.instance._Play("button");

            // The product ID becomes the parameter key, so tapping the consumable sends event
            // "ShopBtn" with { "yotumegami_eng_odango": "1" }.
            setUnityAnalytics(sArry[0]);


            BuyProductID(sArry[0]);
        }

        /// <summary>
        /// Reports revenue to Adjust under the event token of the bought product, but only when
        /// bBuyBtn is still true at this point; ProcessPurchase clears it before it calls
        /// ValidationReceipt.
        /// </summary>
        private void setAdjust(string strAdjustID, string price, string Currency, string TransactionId)
        {
            if( !bBuyBtn)
            {
                return;
            }
            var adjustEvent = new AdjustEvent(strAdjustID);
            // price is LocalizedPrice, which ProcessPurchase made with decimal.ToString, so
            // parsing uses the same culture; for example 1.99m becomes "1.99" and then revenue
            // 1.99 in the given ISO currency.
            adjustEvent.setRevenue(double.Parse(price), Currency);
            Adjust.trackEvent(adjustEvent);
        }

        /// <summary>
        /// Applies the same flags, saved records and UI changes as ProcessPurchase_GetItem, but
        /// with no try/catch, no Adjust event, no banner hiding and no database update.
        /// </summary>
        private void BuyProductIDTmp(string strItemId)
        {
            if (string.Equals(strItemId, noconsumable_item_1, StringComparison.Ordinal))
            {
                if ( !AppManager.instance.bkakinNoAd )
                {
                    AppManager.instance.bkakinNoAd = true;
                }

                AppManager.instance.bMugenDango = true;
                AppManager.instance.bPlatinaSet = true;

                AppManager.instance.bkakinSkipBtn = true;

                // GameObject.Find returns null when no active object has that name, so in a scene
                // without Gauge this line throws.
                GameObject.Find("Gauge").GetComponent<UISprite>().fillAmount = 1f;
                GameObject.Find("GaugeText").GetComponent<UILabel>().text = "∞";

                // Marks every non-consumable as bought in PPManager; chkKakinPurchasedBox later
                // reads these records back as "1" to redraw the labels.
                PPManager.instance.setPPPurchase("yotumegami_eng_platinum_set");
                PPManager.instance.setPPPurchase("yotumegami_eng_mugen_odango");
                PPManager.instance.setPPPurchase("yotumegami_eng_short_story");
                PPManager.instance.setPPPurchase("yotumegami_eng_skip");
                PPManager.instance.setPPPurchase("yotumegami_eng_noad");

                // fill price
                AppManager.instance.strItem1Price = AppManager.instance.strItemPurchased;
                // Together with the line above, all six price slots, even the consumable's, now
                // hold strItemPurchased, which replaces the store prices OnInitialized put there.
                AppManager.instance.strItem2Price = AppManager.instance.strItemPurchased;
                AppManager.instance.strItem3Price = AppManager.instance.strItemPurchased;
                AppManager.instance.strItem4Price = AppManager.instance.strItemPurchased;
                AppManager.instance.strItem5Price = AppManager.instance.strItemPurchased;
                AppManager.instance.strItem6Price = AppManager.instance.strItemPurchased;

                // Labels 1 to 6 and lock buttons 1 to 6 are the shop slots; the platinum set fills
                // all of them and disables every lock collider so no slot can be tapped again.
                if (SceneManager.GetActiveScene().name == "Mypage")
                {
                    MyPageMng.goDango.SetActive(false);
                    MyPageMng.goSenbei.SetActive(false);
                    MyPageMng.goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

                    MyPageMng.goKakinBtn1Lock.GetComponent<BoxCollider>().enabled = false;
                    MyPageMng.goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
                    MyPageMng.goKakinBtn3Lock.GetComponent<BoxCollider>().enabled = false;
                    MyPageMng.goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
                    MyPageMng.goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
                    MyPageMng.goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;

                    // Only Mypage has goSSSet, so on Result the set's lock stays as it is.
                    MyPageMng.goSSSet.transform.Find("Lock").gameObject.SetActive(false);
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {
                    ResultMng.goDango.SetActive(false);
                    ResultMng.goSenbei.SetActive(false);
                    ResultMng.goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

                    ResultMng.goKakinBtn1Lock.GetComponent<BoxCollider>().enabled = false;
                    ResultMng.goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
                    ResultMng.goKakinBtn3Lock.GetComponent<BoxCollider>().enabled = false;
                    ResultMng.goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
                    ResultMng.goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
                    ResultMng.goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;
                }

            }

            // These are independent ifs rather than else-ifs; since the IDs differ at most one
            // branch runs, and an ID that matches none goes straight to chkKakinPurchasedBox.
            if (string.Equals(strItemId, noconsumable_item_2, StringComparison.Ordinal))
            {
                AppManager.instance.bMugenDango = true;

                PPManager.instance.setPPPurchase("yotumegami_eng_mugen_odango");

                GameObject.Find("Gauge").GetComponent<UISprite>().fillAmount = 1f;
                GameObject.Find("GaugeText").GetComponent<UILabel>().text = "∞";

                // GameObject.Find only finds active objects, so if Dango or Senbei is already
                // hidden, for example after the platinum set, the call returns null and SetActive
                // throws.
                GameObject.Find("Dango").SetActive(false);
                GameObject.Find("Senbei").SetActive(false);

                AppManager.instance.strItem2Price = AppManager.instance.strItemPurchased;

                if (SceneManager.GetActiveScene().name == "Mypage")
                {
                    MyPageMng.goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
                    MyPageMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {
                    ResultMng.goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
                    ResultMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }
            }

            // The short story uses shop slot 4, not 3: slot 3's label is written by the mugen
            // odango branch, and slot 3's lock is only disabled by the platinum set.
            if (string.Equals(strItemId, noconsumable_item_3, StringComparison.Ordinal))
            {
                PPManager.instance.setPPPurchase("yotumegami_eng_short_story");

                AppManager.instance.strItem3Price = AppManager.instance.strItemPurchased;

                if (SceneManager.GetActiveScene().name == "Mypage")
                {
                    MyPageMng.goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
                    MyPageMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goSSSet.transform.Find("Lock").gameObject.SetActive(false);
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {

                    ResultMng.goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
                    ResultMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }

            }

            // The skip item occupies slot 5 of the labels and locks, one past its product number.
            if (string.Equals(strItemId, noconsumable_item_4, StringComparison.Ordinal))
            {
                AppManager.instance.bkakinSkipBtn = true;

                PPManager.instance.setPPPurchase("yotumegami_eng_skip");

                AppManager.instance.strItem4Price = AppManager.instance.strItemPurchased;

                if (SceneManager.GetActiveScene().name == "Mypage")
                {
                    MyPageMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {
                    ResultMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
                }

            }
            // The noad item occupies slot 6; its AppManager flag is only set inside the two scene
            // branches.
            if (string.Equals(strItemId, noconsumable_item_5, StringComparison.Ordinal))
            {
                PPManager.instance.setPPPurchase("yotumegami_eng_noad");

                AppManager.instance.strItem5Price = AppManager.instance.strItemPurchased;

                if (SceneManager.GetActiveScene().name == "Mypage")
                {
                    MyPageMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;


                    if ( ! AppManager.instance.bkakinNoAd )
                    {
                        AppManager.instance.bkakinNoAd = true;
                    }
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {
                    ResultMng.goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;
                    ResultMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

                    if ( !AppManager.instance.bkakinNoAd)
                    {
                        AppManager.instance.bkakinNoAd = true;
                    }
                }
            }
            // The consumable adds one ticket each time and stays purchasable, so it changes no
            // label or lock.
            if (string.Equals(strItemId, consumable_item_6, StringComparison.Ordinal))
            {
                // For example 3 tickets become 4, and the same count is shown on DangoKazu and
                // saved below.
                AppManager.instance.iKaifukuTicketNum = AppManager.instance.iKaifukuTicketNum + 1;
                GameObject.Find("DangoKazu").GetComponent<UILabel>().text = AppManager.instance.iKaifukuTicketNum.ToString();

                // Persists the count under "kaifuku_ticket_dango" so it survives a restart
                // independently of PPManager.
                PlayerPrefs.SetInt("kaifuku_ticket_dango", AppManager.instance.iKaifukuTicketNum);
            }

            // Redraws the shop from the saved PPManager records, so slots already bought earlier
            // stay marked after any grant.
            chkKakinPurchasedBox();
        }

        /// <summary>
        /// Starts a store purchase only if the store is ready and the product is available; in any
        /// other case, or on an exception, nothing happens and no callback follows, so bBuyBtn
        /// keeps whatever value buyProductBtn gave it.
        /// </summary>
        private void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            try
            {
                // products.WithID looks up the general ID, which equals the store-specific ID for
                // every product here.
                if (IsInitialized())
                {
                    // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                    Product product = m_StoreController.products.WithID(productId);

                    // If the look up found a product for this device's store and that product is ready to be sold ... 
                    if (product != null && product.availableToPurchase)
                    {
                        // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                        m_StoreController.InitiatePurchase(product);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region RestorePurchases
        //Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        //Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // Without a finished initialization no restore starts and the caller gets no
                // signal; on Google builds the method also does nothing because only Apple players
                // enter the branch below.
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                // Begin the asynchronous process of restoring purchases. Previously purchased products
                // are delivered through ProcessPurchase.
                apple.RestoreTransactions((result) => {
                });
            }
        }
        #endregion

        #region purchase callback        

        // If you want to disable the buttons and load the shop info, this is the function.

        //  Google Play: Call OnInitializedComplete
        //  Apple App Store: Call OnInitializedComplete
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;

            // Prices are read by position in products.all, so slot k holds the price of the
            // product at index k - 1; a later purchase overwrites its slots with strItemPurchased.
            AppManager.instance.strItem1Price = controller.products.all[0].metadata.localizedPriceString;
            AppManager.instance.strItem2Price = controller.products.all[1].metadata.localizedPriceString;
            AppManager.instance.strItem3Price = controller.products.all[2].metadata.localizedPriceString;
            AppManager.instance.strItem4Price = controller.products.all[3].metadata.localizedPriceString;
            AppManager.instance.strItem5Price = controller.products.all[4].metadata.localizedPriceString;
            AppManager.instance.strItem6Price = controller.products.all[5].metadata.localizedPriceString;
        }

        //  Google Play: Call OnInitializeFailed
        //  Apple App Store: Call OnInitializeFailed
        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        // check the product purchased to notice the purchase information
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Builds the record that is saved and sent for server checking; Status starts as
            // Pending and is stored as an int.
            PurchaseData data = new PurchaseData
            {
                TransactionID = args.purchasedProduct.transactionID,
                ProductID = args.purchasedProduct.definition.storeSpecificId,
                IsoCurrencyCode = args.purchasedProduct.metadata.isoCurrencyCode,
                LocalizedPrice = args.purchasedProduct.metadata.localizedPrice.ToString(),
                Receipt = args.purchasedProduct.receipt,
                Status = (int)StatusPurchase.Pending
            };

            // Stays true unless the local validator throws IAPSecurityException; any other
            // exception from Validate is not caught here.
            bool validPurchase = true;

            // Unity IAP's validation logic is only included on these platforms.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);


            // Prepare the validator with the secrets we prepared in the Editor obfuscation window.
            try
            {
                // On Google Play, result has a single product ID.
                // On Apple stores, receipts contain multiple products.

                var result = validator.Validate(args.purchasedProduct.receipt);
                // For informational purposes, we list the receipt(s)
                Debug.Log("--- Step 01 : Receipt is valid ---");
                //fill data and insert data
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    Debug.Log("--- transactionID : " + productReceipt.transactionID + " --- purchaseDate : " + productReceipt.purchaseDate + " --- productID : " + productReceipt.productID);
                    // On Apple one receipt can list several transactions, so only the entry whose
                    // transaction ID equals this purchase supplies PurchaseDate; if none matches,
                    // PurchaseDate keeps its initial value.
                    if (productReceipt.transactionID == data.TransactionID)
                    {
                        data.PurchaseDate = productReceipt.purchaseDate.ToString();
                    }
                }

            }
            catch (IAPSecurityException)
            {
                Debug.Log("--- Step 02 : Invalid receipt, not unlocking content ---");
                validPurchase = false;
            }
            // Cleared before ValidationReceipt is called, so setAdjust in the later grant sends
            // revenue only if bBuyBtn has become true again in the meantime.
            bBuyBtn = false;
            if (validPurchase)
            {
                // save database to offline can check later with server
                mDataService.InsertPurchaseDataToDB(data);

                // items are granted once the server has verified the receipt;
                // the purchase stays pending until then
                ValidationReceipt(args.purchasedProduct, data);

                // Pending keeps the store transaction open until ConfirmPendingPurchase is called
                // in the ValidationReceipt callback, so a purchase whose grant never finishes is
                // delivered again by the store.
                return PurchaseProcessingResult.Pending;

            }
            else
            {
                // The failed record is still saved so the local database holds every transaction
                // the store delivered.
                data.Status = (int)StatusPurchase.Fail;
                mDataService.InsertPurchaseDataToDB(data);
                setUnityAnalytics("Validation_Fail_Receipt_Step_01");
                // Complete closes the transaction at once, so an invalid receipt grants nothing
                // and is not delivered again.
                return PurchaseProcessingResult.Complete;
            }
            
        }

        /// <summary>
        /// Sends the record for the server check like ValidationReceipt but only logs in the
        /// callback, granting nothing and leaving the store transaction open.
        /// </summary>
        private void ValidationReceiptButDoNothing(Product product, PurchaseData data)
        {
            // GetComponent<PurchaseVerify> returns a PurchaseVerify on this GameObject, which can
            // be this PurchaseM itself since it derives from PurchaseVerify.
            base.gameObject.GetComponent<PurchaseVerify>().ValidationReceipt(data, (bResult) =>
            {

                Debug.Log("--- done ---");
            });

        }

        /// <summary>
        /// Waits for the server check of the saved record and decides the end of the transaction:
        /// success grants the items, failure marks the record as Fail, and both then confirm the
        /// pending purchase.
        /// </summary>
        private void ValidationReceipt(Product product, PurchaseData data)
        {
            // bResult is the outcome of the server check; the code after the if/else runs only
            // when the grant succeeded or the check failed.
            base.gameObject.GetComponent<PurchaseVerify>().ValidationReceipt(data, (bResult) => {

                //validate success
                if (bResult)
                {
                    // A grant that fails leaves the purchase pending, so the store delivers it
                    // again on a later start.
                    if (!ProcessPurchase_GetItem(data))
                    {
                        return;
                    }
                }
                else
                {
                    //validate fail
                    mDataService.UpdateStatusOfTransaction(product.transactionID, StatusPurchase.Fail);
                }

                //after processing product, call confirm pending purchase
                m_StoreController.ConfirmPendingPurchase(product);
            });
            
        }

        /// <summary>
        /// Grants the product named by the record's ProductID and marks the transaction as Success
        /// in the database; it returns false when ProductID is empty or any step throws, which
        /// makes ValidationReceipt leave the purchase pending.
        /// </summary>
        private bool ProcessPurchase_GetItem(PurchaseData args)
        {
            // An empty ProductID means there is nothing to match against the item IDs, so the
            // grant stops before any change.
            if (string.IsNullOrEmpty(args.ProductID))
            {
                Debug.Log("ERROR >> ProcessPurchase_GetItem mProductImteID = null");
                return false;
            }

            // ProductID came from definition.storeSpecificId, which is compared with the general
            // IDs below; this holds because both ID sets in this class are identical.
            string strItemId = args.ProductID;
            string price = args.LocalizedPrice;
            string Currency = args.IsoCurrencyCode;
            string TransactionID = args.TransactionID;

            try
            {

                #region checkProductItem
                if (String.Equals(strItemId, noconsumable_item_1, StringComparison.Ordinal))
                {
                    // Each product reports under its own Adjust event token, numbered like the
                    // item constants.
                    setAdjust("ADJUST_EVENT_TOKEN_1", price, Currency, TransactionID);

                    // remove banner view
                    if ( !AppManager.instance.bkakinNoAd)
                    {
                        AppManager.instance.bkakinNoAd = true;
                        // The banner is hidden only when the flag changes from false to true, so a
                        // restore of an already ad-free account does not touch the banner.
                        AdsManager.instance.bannerView.Hide();
                    }

                    
                    AppManager.instance.bMugenDango = true;
                    AppManager.instance.bPlatinaSet = true;

                    AppManager.instance.bkakinSkipBtn = true;

                    // A missing Gauge or GaugeText makes Find return null, the next call throws,
                    // and the catch below returns false so the purchase stays pending.
                    GameObject.Find("Gauge").GetComponent<UISprite>().fillAmount = 1f;
                    GameObject.Find("GaugeText").GetComponent<UILabel>().text = "∞";

                    PPManager.instance.setPPPurchase("yotumegami_eng_platinum_set");
                    PPManager.instance.setPPPurchase("yotumegami_eng_mugen_odango");
                    PPManager.instance.setPPPurchase("yotumegami_eng_short_story");
                    PPManager.instance.setPPPurchase("yotumegami_eng_skip");
                    PPManager.instance.setPPPurchase("yotumegami_eng_noad");

                    // fill price
                    AppManager.instance.strItem1Price = AppManager.instance.strItemPurchased;
                    AppManager.instance.strItem2Price = AppManager.instance.strItemPurchased;
                    AppManager.instance.strItem3Price = AppManager.instance.strItemPurchased;
                    AppManager.instance.strItem4Price = AppManager.instance.strItemPurchased;
                    AppManager.instance.strItem5Price = AppManager.instance.strItemPurchased;
                    AppManager.instance.strItem6Price = AppManager.instance.strItemPurchased;

                    if (SceneManager.GetActiveScene().name == "Mypage")
                    {
                        MyPageMng.goDango.SetActive(false);
                        MyPageMng.goSenbei.SetActive(false);
                        MyPageMng.goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        MyPageMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        MyPageMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        MyPageMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        MyPageMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        MyPageMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

                        MyPageMng.goKakinBtn1Lock.GetComponent<BoxCollider>().enabled = false;
                        MyPageMng.goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
                        MyPageMng.goKakinBtn3Lock.GetComponent<BoxCollider>().enabled = false;
                        MyPageMng.goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
                        MyPageMng.goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
                        MyPageMng.goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;

                        MyPageMng.goSSSet.transform.Find("Lock").gameObject.SetActive(false);
                    }
                    else if (SceneManager.GetActiveScene().name == "Result")
                    {
                        ResultMng.goDango.SetActive(false);
                        ResultMng.goSenbei.SetActive(false);
                        ResultMng.goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        ResultMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        ResultMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        ResultMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        ResultMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        ResultMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

                        ResultMng.goKakinBtn1Lock.GetComponent<BoxCollider>().enabled = false;
                        ResultMng.goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
                        ResultMng.goKakinBtn3Lock.GetComponent<BoxCollider>().enabled = false;
                        ResultMng.goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
                        ResultMng.goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
                        ResultMng.goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;
                    }
                }

                // Grants the mugen odango item: sets its flag, fills the gauge, hides Dango and
                // Senbei, and marks shop slots 2 and 3.
                if (String.Equals(strItemId, noconsumable_item_2, StringComparison.Ordinal))
                {
                    setAdjust("ADJUST_EVENT_TOKEN_2", price, Currency, TransactionID);

                    AppManager.instance.bMugenDango = true;

                    PPManager.instance.setPPPurchase("yotumegami_eng_mugen_odango");

                    GameObject.Find("Gauge").GetComponent<UISprite>().fillAmount = 1f;
                    GameObject.Find("GaugeText").GetComponent<UILabel>().text = "∞";

                    // Find only sees active objects, so a Dango already hidden by an earlier grant
                    // makes this throw and the catch returns false.
                    GameObject.Find("Dango").SetActive(false);
                    GameObject.Find("Senbei").SetActive(false);

                    AppManager.instance.strItem2Price = AppManager.instance.strItemPurchased;

                    if (SceneManager.GetActiveScene().name == "Mypage")
                    {
                        MyPageMng.goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
                        MyPageMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        MyPageMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    }

                    else if (SceneManager.GetActiveScene().name == "Result")
                    {
                        ResultMng.goKakinBtn2Lock.GetComponent<BoxCollider>().enabled = false;
                        ResultMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        ResultMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    }
                }

                if (String.Equals(strItemId, noconsumable_item_3, StringComparison.Ordinal))
                {
                    setAdjust("ADJUST_EVENT_TOKEN_3", price, Currency, TransactionID);

                    PPManager.instance.setPPPurchase("yotumegami_eng_short_story");

                    AppManager.instance.strItem3Price = AppManager.instance.strItemPurchased;

                    if (SceneManager.GetActiveScene().name == "Mypage")
                    {
                        // Slot 4 belongs to the short story; Mypage also opens the short story
                        // set, while Result only unlocks the button.
                        MyPageMng.goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
                        MyPageMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        MyPageMng.goSSSet.transform.Find("Lock").gameObject.SetActive(false);
                    }

                    else if (SceneManager.GetActiveScene().name == "Result")
                    {

                        ResultMng.goKakinBtn4Lock.GetComponent<BoxCollider>().enabled = false;
                        ResultMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    }

                }

                if (String.Equals(strItemId, noconsumable_item_4, StringComparison.Ordinal))
                {
                    setAdjust("ADJUST_EVENT_TOKEN_4", price, Currency, TransactionID);

                    AppManager.instance.bkakinSkipBtn = true;

                    PPManager.instance.setPPPurchase("yotumegami_eng_skip");

                    AppManager.instance.strItem4Price = AppManager.instance.strItemPurchased;

                    if (SceneManager.GetActiveScene().name == "Mypage")
                    {
                        MyPageMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        MyPageMng.goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
                    }

                    else if (SceneManager.GetActiveScene().name == "Result")
                    {

                        ResultMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        ResultMng.goKakinBtn5Lock.GetComponent<BoxCollider>().enabled = false;
                    }

                }
                if (String.Equals(strItemId, noconsumable_item_5, StringComparison.Ordinal))
                {
                    setAdjust("ADJUST_EVENT_TOKEN_5", price, Currency, TransactionID);

                    PPManager.instance.setPPPurchase("yotumegami_eng_noad");

                    AppManager.instance.strItem5Price = AppManager.instance.strItemPurchased;

                    // bkakinNoAd and the banner change only inside the Mypage and Result branches;
                    // in any other scene only the saved record and the price slot change.
                    if (SceneManager.GetActiveScene().name == "Mypage")
                    {
                        MyPageMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                        MyPageMng.goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;

                        if ( !AppManager.instance.bkakinNoAd )
                        {
                            AppManager.instance.bkakinNoAd = true;
                            AdsManager.instance.bannerView.Hide();
                        }
                    }

                    else if (SceneManager.GetActiveScene().name == "Result")
                    {
                        ResultMng.goKakinBtn6Lock.GetComponent<BoxCollider>().enabled = false;
                        ResultMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;

                        if ( !AppManager.instance.bkakinNoAd)
                        {
                            AppManager.instance.bkakinNoAd = true;
                            AdsManager.instance.bannerView.Hide();
                        }
                    }
                }
                if (String.Equals(strItemId, consumable_item_6, StringComparison.Ordinal))
                {
                    setAdjust("ADJUST_EVENT_TOKEN_6", price, Currency, TransactionID);

                    // Adds exactly one ticket per processed transaction; for example a count of 0
                    // becomes 1, shown on DangoKazu and saved in PlayerPrefs.
                    AppManager.instance.iKaifukuTicketNum = AppManager.instance.iKaifukuTicketNum + 1;
                    GameObject.Find("DangoKazu").GetComponent<UILabel>().text = AppManager.instance.iKaifukuTicketNum.ToString();

                    PlayerPrefs.SetInt("kaifuku_ticket_dango", AppManager.instance.iKaifukuTicketNum);
                }

                #endregion
                // Reached only when no step above threw, so a Success status means the flags and
                // records were set; an ID matching no branch also reaches it.
                mDataService.UpdateStatusOfTransaction(TransactionID, StatusPurchase.Success);

                // Runs after the status update, redrawing all bought slots from PPManager.
                chkKakinPurchasedBox();

            }
            catch(Exception e)
            {
                Debug.Log("ERROR >> ProcessPurchase_GetItem Exception : " + e);

                // Only an extra log line for this exception type; every exception ends the same
                // way, with false.
                if (e is IndexOutOfRangeException)
                {
                    Debug.Log("ERROR >> ProcessPurchase_GetItem IndexOutOfRangeException");

                }
                // False tells ValidationReceipt not to confirm, so the store keeps the transaction
                // pending and delivers it again later.
                return false;
            }

            // True lets ValidationReceipt confirm the pending purchase with the store.
            return true;
        }

        #endregion

        #region setUnityAnalytics

        /// <summary>
        /// Sends one "ShopBtn" custom event whose single parameter has the given name as key and
        /// "1" as value, so each product or failure step is counted under its own key.
        /// </summary>
        private void setUnityAnalytics(string strTargetName)
        {
            string strEventName = "ShopBtn";
            var param = new Dictionary<string, object>();
            param.Add(strTargetName, "1");

            UnityEngine.Analytics.Analytics.CustomEvent(strEventName, param);
        }

        #endregion

        #region purchase check and none active button

        /// <summary>
        /// Rewrites the shop labels for every non-consumable whose PPManager record reads "1", then
        /// lets chkAllNonActiveBtn decide about slot 1; it changes labels only, not lock colliders.
        /// </summary>
        private void chkKakinPurchasedBox()
        {
            // The platinum set covers every slot, so this branch writes all six labels and skips
            // chkAllNonActiveBtn.
            if (PPManager.instance.getPPPurchase("yotumegami_eng_platinum_set") == "1")
            {

                if (SceneManager.GetActiveScene().name == "Mypage")
                {
                    MyPageMng.goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {
                    ResultMng.goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_mugen_odango") == "1")
            {
                if (SceneManager.GetActiveScene().name == "Mypage")
                {

                    MyPageMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {

                    ResultMng.goPlaceLabel2.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goPlaceLabel3.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }
                // Each bought single item rechecks whether all four together now complete the
                // platinum slot.
                chkAllNonActiveBtn();
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_short_story") == "1")
            {
                if (SceneManager.GetActiveScene().name == "Mypage")
                {

                    MyPageMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {

                    ResultMng.goPlaceLabel4.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }
                chkAllNonActiveBtn();
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_skip") == "1")
            {
                if (SceneManager.GetActiveScene().name == "Mypage")
                {

                    MyPageMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {

                    ResultMng.goPlaceLabel5.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }
                chkAllNonActiveBtn();
            }

            if (PPManager.instance.getPPPurchase("yotumegami_eng_noad") == "1")
            {

                if (SceneManager.GetActiveScene().name == "Mypage")
                {

                    MyPageMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {

                    ResultMng.goPlaceLabel6.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                }
                chkAllNonActiveBtn();
            }
        }

        //  Google Play: Call OnPurchaseFailed
        //  Apple App Store: Call OnPurchaseFailed
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Clears the flag so a later grant for this product sends no Adjust event; nothing
            // else is reset.
            bBuyBtn = false;
        }

        /// <summary>
        /// Treats slot 1 as bought when all four single non-consumables are owned without the
        /// platinum set, writing the purchased text and disabling the slot 1 lock.
        /// </summary>
        private void chkAllNonActiveBtn()
        {
            // For example noad, skip and mugen flags true, a short story record of "1" and
            // bPlatinaSet false lock slot 1; if any one is missing, or the set itself was bought,
            // nothing changes here.
            if (AppManager.instance.bkakinNoAd && AppManager.instance.bkakinSkipBtn && AppManager.instance.bMugenDango && PPManager.instance.getPPPurchase("yotumegami_eng_short_story") == "1" && AppManager.instance.bPlatinaSet == false)
            {
                if (SceneManager.GetActiveScene().name == "Mypage")
                {
                    MyPageMng.goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    MyPageMng.goKakinBtn1Lock.GetComponent<BoxCollider>().enabled = false;
                }

                else if (SceneManager.GetActiveScene().name == "Result")
                {
                    ResultMng.goPlaceLabel1.GetComponent<UILabel>().text = AppManager.instance.strItemPurchased;
                    ResultMng.goKakinBtn1Lock.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        #endregion

        #region nextScene

        /// <summary>
        /// Sets the target scene before moving, so strLoadScene already holds "Title" when
        /// setMoveScene switches to "Load".
        /// </summary>
        public void nextScene()
        {
            AppManager.instance.strLoadScene = "Title";
            // load scene
            AppManager.instance.setMoveScene("Load");
        }
        #endregion

        // Variable that determines the pending purchase
        #region For Pending Prudoct

        #region ConfirmPendingPurchase

        public bool ConfirmPendingPurchase(Product product)
        {
            // Returns false without confirming when the store is not ready or the device reports
            // no network, so the caller can retry later; true means the confirm was sent.
            if (!IsInitialized())
            {
                return false;
            }

            if (!hasNetworkConnection())
            {
                return false;
            }

            // The store closes the transaction first, and then the local pending table drops its
            // entry for the same transaction ID.
            m_StoreController.ConfirmPendingPurchase(product);

            UpdatePendingProduct(product.transactionID, product, PurchaseProcessingResult.Complete);

            return true;
        }

        #endregion

        #region UpdatePendingProduct

        /// <summary>
        /// Keeps PendingProduct keyed by transaction ID: Pending adds or replaces the entry,
        /// Complete removes it, and any other result leaves the table unchanged.
        /// </summary>
        private void UpdatePendingProduct(string transactionId, Product product, PurchaseProcessingResult result)
        {
            // Products without a receipt are never entered into or removed from the table.
            if (!product.hasReceipt)
            {
                return;
            }

            if (result == PurchaseProcessingResult.Pending)
            {
                // Removing first lets Add succeed on a duplicate transaction ID, which would
                // otherwise throw ArgumentException; the newer Product replaces the older one.
                if (PendingProduct.ContainsKey(transactionId))
                {
                    PendingProduct.Remove(transactionId);
                }

                PendingProduct.Add(transactionId, product);
            }
            else if (result == PurchaseProcessingResult.Complete)
            {
                if (PendingProduct.ContainsKey(transactionId))
                {
                    PendingProduct.Remove(transactionId);
                }
            }
        }

        #endregion
        
        #region HasNetworkConnection

        /// <summary>
        /// Reports only whether the device has a carrier or local-area connection, not whether the
        /// store can actually be reached.
        /// </summary>
        private static bool hasNetworkConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        #endregion

        #endregion

        #region featuring call Purchase button
        
        /// <summary>
        /// The entry point for shop buttons: it marks the purchase as started by a tap, which
        /// setAdjust requires, and then runs the same flow as buyProduct.
        /// </summary>
        public void buyProductBtn(string[] ItemID)
        {
            bBuyBtn = true; 
            buyProduct(ItemID);
        }
        #endregion

        /// <summary>
        /// Replaced with a new DataService on every Start, so each PurchaseM writes through its own
        /// instance.
        /// </summary>
        private DataService mDataService;

    }
}
