using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BonusChestTests : GameTest
    {
        static MI_MenuOpenChest Menu
        {
            get { return MI_Menu.Link.OpenChest; }
        }

        static void Show()
        {
            Menu.Show();
            EngineHost.Frame(1f / 60);
        }

        static string Saved()
        {
            // Each entry prints with its key and value, so any added, removed or changed pref
            // gives a different string.
            return string.Join(",", EngineHost.Prefs);
        }

        static bool Active(string name)
        {
            return Find(name).activeSelf;
        }

        static string Text(string name)
        {
            return Find(name).GetComponent<TMPro.TextMeshPro>().text;
        }

        static void Open()
        {
            Tap("Chest");
            Program.Wait(2.5f);
        }

        [Fact]
        public void TappingTheChestPaysThePrize()
        {
            Show();
            Open();

            Assert.Equal(-1, PlayerPrefs.GetInt("LootboxPrize_Value"));
            // The prize kind is drawn at random, so any of the three payouts meets the check.
            Assert.True(Player.PlayerData.GetPlayerDNA() > 0 || Player.PlayerData.GetPlayerLVLPoints() > 0
                || EngineHost.Prefs.Any(p => p.Key.StartsWith("Data_SkinDiscount_")));
            Assert.False(DailyRewardController.Instance.CanRewardNow());
            Assert.True(Active("ChestAdsButton"));
            Assert.False(Active("ChestInfoText"));
            Assert.Equal(1, PlayerPrefs.GetInt("Achievement_Progress_OpenedBonusChest"));

            // Neither a second tap nor the menu shown again opens another chest.
            string saved = Saved();
            Open();
            Menu.Hide();
            Show();
            Open();
            Assert.Equal(saved, Saved());
        }

        [Fact]
        public void AnAdGivesOneMoreChestThenTheStoreIsOffered()
        {
            Show();
            Open();
            Tap("ChestAdsButton");
            Assert.False(Active("ChestAdsButton"));
            Assert.True(Active("ChestInfoText"));
            string saved = Saved();
            Open();

            Assert.NotEqual(saved, Saved());
            Assert.Equal(-1, PlayerPrefs.GetInt("LootboxPrize_Value"));
            Assert.False(Active("ChestAdsButton"));
            Assert.True(Active("ChestStoreButton"));

            Tap("ChestStoreButton");
            Assert.True(Active("Store"));
            Assert.False(Active("OpenChest"));
            Assert.False(Active("ChestCamera"));
        }

        [Fact]
        public void ThePerkGivesAFreeChestOncePerHour()
        {
            Player.Perks.SelectedPerks[1, 0] = 2;
            Show();
            Open();
            Assert.True(Active("ChestPerkButton"));
            Assert.False(Active("ChestAdsButton"));

            Tap("ChestPerkButton");
            // The stored time is compared with now plus 3500 s: a time one hour (3600 s) ahead
            // passes with 100 s to spare.
            Assert.True(PlayerPrefs.GetInt("Ranks_AdditionalChestTime") > TimeManager.GetUnixTime() + 3500);
            string saved = Saved();
            Open();
            Assert.NotEqual(saved, Saved());
            // The perk waits an hour, so an ad is offered next.
            Assert.False(Active("ChestPerkButton"));
            Assert.True(Active("ChestAdsButton"));
        }

        [Fact]
        public void EachPrizeKindIsPaid()
        {
            // Seeds whose first draw gives DNA (25), a skin element (73) and a level point (91).
            AdsManager.Instance.RewardedVideoReady = false;
            Show();
            // The seed is set after Show and before Open, so it fixes the draw made when the chest
            // is tapped.
            Random.InitState(1);
            Open();
            int dna = Player.PlayerData.GetPlayerDNA();
            Assert.InRange(dna, 1000, 1999);
            Assert.Equal(dna.ToString(), Text("ChestCardText"));

            // Deleting the key makes the daily reward due again; without this, the next Open would
            // store nothing, as the first test shows.
            PlayerPrefs.DeleteKey("DailyReward_NextTime");
            Show();
            Random.InitState(0);
            Open();
            Assert.InRange((int)EngineHost.Prefs.Single(p => p.Key.StartsWith("Data_SkinDiscount_")).Value, 3, 5);
            Assert.EndsWith("/10", Text("ChestCardText"));

            PlayerPrefs.DeleteKey("DailyReward_NextTime");
            Show();
            Random.InitState(8);
            Open();
            Assert.Equal(1, Player.PlayerData.GetPlayerLVLPoints());
            // DNA is unchanged from the first opening, so the third opening paid only the level
            // point.
            Assert.Equal(dna, Player.PlayerData.GetPlayerDNA());
            // No ad loaded: the store is offered.
            Assert.True(Active("ChestStoreButton"));
        }

        [Fact]
        public void APrizeLeftUnpaidIsPaidWhenTheMenuCloses()
        {
            // An unpaid prize of type 1 and value 3 is stored before the menu shows; the assertion
            // below reads it as three level points.
            PlayerPrefs.SetInt("LootboxPrize_Type", 1);
            PlayerPrefs.SetInt("LootboxPrize_Value", 3);
            Menu.Show();
            Menu.Hide();
            Assert.Equal(3, Player.PlayerData.GetPlayerLVLPoints());
            // A second Hide leaves the count at 3, so the prize is paid only once.
            Menu.Hide();
            Assert.Equal(3, Player.PlayerData.GetPlayerLVLPoints());
        }

        [Fact]
        public void TheMainMenuChestCountsDownWhileNoRewardIsDue()
        {
            Animator chest = Find("MainMenuChest").GetComponent<Animator>();
            Assert.False(Active("ChestTimer"));
            DailyRewardController.Instance.ResetNextRewardTime();
            EngineHost.Frame(1f / 60);
            Assert.True(Active("ChestTimer"));
            // Just under 24 hours remain, so the text starts with 23:59:5 when 1 to 10 seconds
            // have passed, for example 23:59:58 after 2.
            Assert.StartsWith("23:59:5", Text("ChestTimer"));
            Assert.True(chest.GetBool("IsOpened"));

            // With the next-reward key gone a reward is due, so after one frame the chest's
            // IsOpened flag is cleared.
            PlayerPrefs.DeleteKey("DailyReward_NextTime");
            EngineHost.Frame(1f / 60);
            Assert.False(chest.GetBool("IsOpened"));
        }
    }
}
