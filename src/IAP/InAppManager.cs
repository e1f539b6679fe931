using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace IAP
{
    public class InAppManager: MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so the store connection outlives this component and later instances skip
        /// re-initialising.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        /// <summary>
        /// Columns are the general product id, the id used on both stores, and the weight as text,
        /// which is parsed when reporting the purchase.
        /// </summary>
        public static readonly string[,] pSkinSet = new string[,]{
            {"pur_skinset1", "pur_skinset1_spore3d", "4"},
            {"pur_skinset2", "pur_skinset2_spore3d", "8"},
            {"pur_skinset3", "pur_skinset3_spore3d", "12"}
            };
        public static readonly string[,] pStarterPack = new string[,]{
            {"pur_starterpack1", "pur_starterpack1_spore3d", "2"}
            };

        public const string pMoney5000 = "pur_money_5000";
        public const string pMoney5000AtSite = "pur_money_5000_spore3d";

        public const string pMoney25000 = "pur_money_25000";
        public const string pMoney25000AtSite = "pur_money_25000_spore3d";

        public const string pSpecMoney5 = "pur_specmoney_5";
        public const string pSpecMoney5AtSite = "pur_specmoney_5_spore3d";

        public const string pSpecMoney25 = "pur_specmoney_25";
        public const string pSpecMoney25AtSite = "pur_specmoney_25_spore3d";

        public const string pNoAds = "pur_no_ads";
        public const string pNoAdsAtSite = "pur_no_ads_spore3d";

        public const string pRareLootbox5 = "pur_rarelb_5";
        public const string pRareLootbox5AtSite = "pur_rarelb_5_spore3d";

        public const string pRareLootbox25 = "pur_rarelb_25";
        public const string pRareLootbox25AtSite = "pur_rarelb_25_spore3d";

        public const string pDifferentLootbox15 = "pur_differentlb_15";
        public const string pDifferentLootbox15AtSite = "pur_differentlb_15_spore3d";

        public const string pDifferentLootbox75 = "pur_differentlb_75";
        public const string pDifferentLootbox75AtSite = "pur_differentlb_75_spore3d";

        void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
            // The guard holds a realtimeSinceStartup value, which restarts at each launch. A value
            // left from the last session could otherwise block buying.
            PlayerPrefs.DeleteKey("Pur_DoubleClick");
        }

        public void InitializePurchasing() 
        {
           // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.
            builder.AddProduct(pMoney5000, ProductType.Consumable, new IDs(){
                { pMoney5000AtSite, AppleAppStore.Name },
                { pMoney5000AtSite, GooglePlay.Name }
                });

            builder.AddProduct(pMoney25000, ProductType.Consumable, new IDs(){
                { pMoney25000AtSite, AppleAppStore.Name },
                { pMoney25000AtSite, GooglePlay.Name }
                });

            builder.AddProduct(pSpecMoney5, ProductType.Consumable, new IDs(){
                { pSpecMoney5AtSite, AppleAppStore.Name },
                { pSpecMoney5AtSite, GooglePlay.Name }
                });

            builder.AddProduct(pSpecMoney25, ProductType.Consumable, new IDs(){
                { pSpecMoney25AtSite, AppleAppStore.Name },
                { pSpecMoney25AtSite, GooglePlay.Name }
                });
            
            builder.AddProduct(pNoAds, ProductType.NonConsumable, new IDs(){
                { pNoAdsAtSite, AppleAppStore.Name },
                { pNoAdsAtSite, GooglePlay.Name }
                });

            builder.AddProduct(pRareLootbox5, ProductType.Consumable, new IDs(){
                { pRareLootbox5AtSite, AppleAppStore.Name },
                { pRareLootbox5AtSite, GooglePlay.Name }
                });
            builder.AddProduct(pRareLootbox25, ProductType.Consumable, new IDs(){
                { pRareLootbox25AtSite, AppleAppStore.Name },
                { pRareLootbox25AtSite, GooglePlay.Name }
                });
            builder.AddProduct(pDifferentLootbox15, ProductType.Consumable, new IDs(){
                { pDifferentLootbox15AtSite, AppleAppStore.Name },
                { pDifferentLootbox15AtSite, GooglePlay.Name }
                });
            builder.AddProduct(pDifferentLootbox75, ProductType.Consumable, new IDs(){
                { pDifferentLootbox75AtSite, AppleAppStore.Name },
                { pDifferentLootbox75AtSite, GooglePlay.Name }
                });

                // Skin sets and starter packs are registered as non-consumables, so the stores
                // treat them as one-time purchases.
                for (int i=0; i<pSkinSet.GetLength(0); i++)
                {
                    builder.AddProduct(pSkinSet[i,0], ProductType.NonConsumable, new IDs(){
                        { pSkinSet[i,1], AppleAppStore.Name },
                        { pSkinSet[i,1], GooglePlay.Name }
                        });
                }
                for (int i=0; i<pStarterPack.GetLength(0); i++)
                {
                    builder.AddProduct(pStarterPack[i,0], ProductType.NonConsumable, new IDs(){
                        { pStarterPack[i,1], AppleAppStore.Name },
                        { pStarterPack[i,1], GooglePlay.Name }
                        });
                }

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }


        public void BuyProductID(string productId)
        {
            // Clicks within 2 seconds of the last attempt are ignored. The guard is set before
            // checking availability, so a failed attempt also starts the wait.
            if (PlayerPrefs.GetFloat("Pur_DoubleClick") > Time.realtimeSinceStartup) return;
            PlayerPrefs.SetFloat("Pur_DoubleClick", Time.realtimeSinceStartup+2f);

            // Any exception from the purchase call is swallowed, and the caller gets no signal.
            try
            {
                if (IsInitialized())
                {
                    Product product = m_StoreController.products.WithID(productId);

                    if (product != null && product.availableToPurchase)
                    {
                        m_StoreController.InitiatePurchase(product);
                    }else
                    {
                    }
                }else
                {
                }
            }catch
            {
            }
        }


        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... stop restoring.
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
                apple.RestoreTransactions((result) => {} );
            }else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
            }
        }

        // --- IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        } 

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Ordinal comparison, so ids must match exactly, including case.
            if (String.Equals(args.purchasedProduct.definition.id, pMoney5000, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.PlayerData.AddPlayerDNA(5000);

                // The number passed is the purchase weight reported to listeners. For these packs
                // it grows with pack size: 1 for 5000 and 4 for 25000.
                DelegatesManager.OnPlayerBoughtInAppPurchase(1);
            }else
            if (String.Equals(args.purchasedProduct.definition.id, pMoney25000, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.PlayerData.AddPlayerDNA(25000);

                DelegatesManager.OnPlayerBoughtInAppPurchase(4);
            }else
            if (String.Equals(args.purchasedProduct.definition.id, pSpecMoney5, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.PlayerData.AddLVLPoints(5);

                DelegatesManager.OnPlayerBoughtInAppPurchase(1);
            }else
            if (String.Equals(args.purchasedProduct.definition.id, pSpecMoney25, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.PlayerData.AddLVLPoints(25);

                DelegatesManager.OnPlayerBoughtInAppPurchase(4);
            }else

            if (String.Equals(args.purchasedProduct.definition.id, pRareLootbox5, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type3, 5);

                DelegatesManager.OnPlayerBoughtInAppPurchase(1);
            }else
            if (String.Equals(args.purchasedProduct.definition.id, pRareLootbox25, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type3, 25);

                DelegatesManager.OnPlayerBoughtInAppPurchase(4);
            }else
            if (String.Equals(args.purchasedProduct.definition.id, pDifferentLootbox15, StringComparison.Ordinal))
            {
                // 5 of each of three types, which makes the 15 in the name. The 75 pack gives 25
                // of each.
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type1, 5);
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type2, 5);
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type3, 5);

                DelegatesManager.OnPlayerBoughtInAppPurchase(2);
            }else
            if (String.Equals(args.purchasedProduct.definition.id, pDifferentLootbox75, StringComparison.Ordinal))
            {
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type1, 25);
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type2, 25);
                MI_Menu.Link.player.LootboxData.Give(LootboxManager.eType.Type3, 25);

                DelegatesManager.OnPlayerBoughtInAppPurchase(7);
            }else
            if (String.Equals(args.purchasedProduct.definition.id, pNoAds, StringComparison.Ordinal))
            {
                // Kept in PlayerPrefs so the purchase persists beyond this session, while the
                // banner call below covers the current session.
                PlayerPrefs.SetInt("Data_NoAds", 315);
                AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Session, new TimeSpan());

                DelegatesManager.OnPlayerBoughtInAppPurchase(1);
            }

            // SkinSet
            for (int i=0; i<pSkinSet.GetLength(0); i++)
            {
                if (String.Equals(args.purchasedProduct.definition.id, pSkinSet[i,0], StringComparison.Ordinal))
                {
                    int weight = 1;
                    // TryParse overwrites the starting 1, so text that fails to parse reports a
                    // weight of 0.
                    Int32.TryParse(pSkinSet[i,2], out weight);
                    MI_Menu.Link.Store.subInAppPurchases.GiveIAPSet(i);

                    DelegatesManager.OnPlayerBoughtInAppPurchase(weight);
                }
            }
            // StarterPack
            for (int i=0; i<pStarterPack.GetLength(0); i++)
            {
                if (String.Equals(args.purchasedProduct.definition.id, pStarterPack[i,0], StringComparison.Ordinal))
                {
                    int weight = 1;
                    Int32.TryParse(pStarterPack[i,2], out weight);
                    MI_Menu.Link.Store.subInAppPurchases.GiveIAPStarterPack(i);

                    DelegatesManager.OnPlayerBoughtInAppPurchase(weight);
                }
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
        }
    }
}
