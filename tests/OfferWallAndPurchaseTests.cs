/*
 * Tests of the offer wall and of in-app purchases, measured by what the player gains. Wealth takes
 * a snapshot of DNA, LVL points and the three box counts, and Gain subtracts an earlier snapshot
 * element by element, giving five space-separated numbers. Purchases pay only when
 * UnityPurchasing.StandInPays is set, and repeated buys within two seconds are dropped unless the
 * Pur_DoubleClick key is cleared first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IAP;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class OfferWallAndPurchaseTests : GameTest
    {
        // DNA, LVL points and boxes of types 1..3.
        static int[] Wealth()
        {
            // Order is DNA, LVL points, then CountLootbox_0 to CountLootbox_2, which fixes the
            // column order of every expected Gain string.
            return new[] { Player.PlayerData.GetPlayerDNA(), Player.PlayerData.GetPlayerLVLPoints() }
                .Concat(Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetInt("CountLootbox_" + i))).ToArray();
        }

        static string Gain(int[] before)
        {
            return string.Join(" ", Wealth().Zip(before, (a, b) => a - b));
        }

        static string Text(string name)
        {
            return Find(name).GetComponent<TMPro.TextMeshProUGUI>().text;
        }

        static void Buy(string id)
        {
            // Clearing this key lets back-to-back buys go through instead of being dropped as a
            // double click.
            PlayerPrefs.DeleteKey("Pur_DoubleClick");
            Find("InAppManager").GetComponent<InAppManager>().BuyProductID(id);
        }

        [Fact]
        public void OfferWallOffersAdsTwiceThenPurchaseTwiceThenAgain()
        {
            string shown = "";
            for (int i = 0; i < 5; i++)
            {
                Tap("OfferWallButton");
                Assert.True(Find("OfferWall").activeSelf);
                shown += (Find("AdsPrize").activeSelf ? "A" : "") + (Find("IAPPrize").activeSelf ? "I" : "");
            }
            // Each show offers one prize: two ads, then two purchases, then an ad again.
            Assert.Equal("AAIIA", shown);
        }

        // Each ad prize offered is paid once, as its text says; earlier shows leave no extra payout.
        [Fact]
        public void AdPrizeIsPaidOnceAfterItsVideoAsOffered()
        {
            var paid = new Dictionary<string, string>
            {
                { "500 <sprite name=DNAIcon>", "500 0 0 0 0" },
                { "2 <sprite name=LVLIcon>", "0 2 0 0 0" },
                { " <sprite name=Lootbox2>", "0 0 0 1 0" }
            };
            var seen = new HashSet<string>();
            // A fixed seed makes the offered prizes repeatable, so the 16 shows are sure to cover
            // all three.
            UnityEngine.Random.InitState(1);
            for (int i = 0; i < 16; i++)
            {
                Tap("OfferWallButton");
                // Shows offering the purchase are skipped.
                if (!Find("AdsPrize").activeSelf) continue;
                string text = Text("AdsPrizeText");
                int[] before = Wealth();
                Tap("AdsPrizeButton");
                Assert.False(Find("OfferWall").activeSelf);
                // The prize is paid right after the tap and the wall closes; a Lootbox2 prize adds
                // one to CountLootbox_1.
                Assert.Equal(paid[text], Gain(before));
                seen.Add(text);
            }
            Assert.Equal(3, seen.Count);
        }

        [Fact]
        public void OfferedPurchaseGoesToTheStoreAndPaysTheBundleShown()
        {
            UnityPurchasing.StandInPays = true;
            var paid = new Dictionary<string, string>
            {
                { "5000 DNA OfferDNA", "5000 0 0 0 0" },
                { "5 LVL OfferLVL", "0 5 0 0 0" },
                { "5 lootboxes OfferLootboxes", "0 0 0 0 5" }
            };
            var seen = new HashSet<string>();
            UnityEngine.Random.InitState(1);
            for (int i = 0; i < 12; i++)
            {
                // Two earlier shows make this show the purchase offer, as the AAIIA pattern shows.
                PlayerPrefs.SetInt("OfferWall_CountShow", 2);
                PlayerPrefs.DeleteKey("Pur_DoubleClick");
                Tap("OfferWallButton");
                // The text alone is not the key; the image's sprite name is appended, and 5
                // lootboxes go to CountLootbox_2.
                string offer = Text("IAPPrizeText") + " " + Find("IAPPrizeImage").GetComponent<UnityEngine.UI.Image>().sprite.name;
                int[] before = Wealth();
                Tap("IAPPrizeButton");
                Assert.Equal(paid[offer], Gain(before));
                seen.Add(offer);
            }
            Assert.Equal(3, seen.Count);
        }

        [Fact]
        public void DeclinedBuyPaysNothing()
        {
            // StandInPays is left unset here, so the buy never completes: nothing is paid and the
            // purchase counter stays 0.
            PlayerPrefs.SetInt("OfferWall_CountShow", 2);
            Tap("OfferWallButton");
            int[] before = Wealth();
            Tap("IAPPrizeButton");
            Assert.Equal("0 0 0 0 0", Gain(before));
            Assert.Equal(0, PlayerPrefs.GetInt("Achievement_Progress_BoughtInAppPurchase"));
        }

        [Fact]
        public void EachProductPaysItsGoods()
        {
            UnityPurchasing.StandInPays = true;
            int[] before = Wealth();
            foreach (string id in new[] { InAppManager.pMoney5000, InAppManager.pMoney25000, InAppManager.pSpecMoney5,
                InAppManager.pSpecMoney25, InAppManager.pRareLootbox5, InAppManager.pRareLootbox25,
                InAppManager.pDifferentLootbox15, InAppManager.pDifferentLootbox75, InAppManager.pNoAds,
                "pur_skinset1", "pur_skinset2", "pur_skinset3", "pur_starterpack1" })
                Buy(id);

            // Money 30000 + starter pack 5000, 30 + 5 LVL points, boxes of the packs and one of each.
            Assert.Equal("35000 35 31 31 61", Gain(before));
            // The no-ads product writes Data_NoAds and adds banners to the disabled ad types.
            Assert.Equal(315, PlayerPrefs.GetInt("Data_NoAds"));
            Assert.Contains(AdsManager.AdType.Banner, AdsManager.Instance.DisabledAds);
            // The three sets are the three types of every category.
            Assert.All(PrefabsMonsterSkin.Link.Skin.SelectMany(c => c.TypeElement)
                .SelectMany(t => t.Body.Concat(t.ForeLimbs).Concat(t.HindLimbs).Concat(t.Misc)),
                e => Assert.Equal(MonsterSkinElement.eElementStatus.Bought, e.Status));
            // Purchase weights: 1+4+1+4+1+4+2+7+1, sets 4+8+12, starter pack 2.
            Assert.Equal(51, PlayerPrefs.GetInt("Achievement_Progress_BoughtInAppPurchase"));
        }

        [Fact]
        public void SecondTapWithinTwoSecondsIsIgnored()
        {
            UnityPurchasing.StandInPays = true;
            InAppManager iap = Find("InAppManager").GetComponent<InAppManager>();
            iap.BuyProductID(InAppManager.pMoney5000);
            // The same buy at once is ignored, so only 5000 DNA is paid.
            iap.BuyProductID(InAppManager.pMoney5000);
            Assert.Equal(5000, Player.PlayerData.GetPlayerDNA());

            // Two seconds of play later, a buy goes through again; an unknown id is skipped.
            Example.Program.Wait(2);
            iap.BuyProductID(InAppManager.pMoney5000);
            Assert.Equal(10000, Player.PlayerData.GetPlayerDNA());
            // An unknown id pays nothing even with the double-click key cleared.
            Buy("pur_unknown");
            Assert.Equal(10000, Player.PlayerData.GetPlayerDNA());
        }

        [Fact]
        public void RestoreAsksTheStoreOnlyOnApplePlatforms()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                InAppManager iap = Find("InAppManager").GetComponent<InAppManager>();
                iap.RestorePurchases();
                // On the default platform restore writes nothing containing "restore".
                Assert.DoesNotContain("restore", output.ToString());
                Application.platform = RuntimePlatform.IPhonePlayer;
                iap.RestorePurchases();
                Application.platform = RuntimePlatform.OSXPlayer;
                iap.RestorePurchases();
                // iPhone and macOS each write the message once, so splitting on it gives three
                // pieces and a count of 2.
                Assert.Equal(2, output.ToString().Split("Store: nothing to restore").Length - 1);
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
