using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BonusChestTests : GameTest
    {
        [Fact]
        public void TappingTheChestPaysThePrize()
        {
            MI_Menu.Link.OpenChest.Show();
            Program.Wait(0.1f);
            Tap("Chest");
            Program.Wait(2.5f);

            Assert.Equal(-1, PlayerPrefs.GetInt("LootboxPrize_Value"));
            Assert.True(Player.PlayerData.GetPlayerDNA() > 0 || Player.PlayerData.GetPlayerLVLPoints() > 0
                || EngineHost.Prefs.Any(p => p.Key.StartsWith("Data_SkinDiscount_")));
            Assert.False(DailyRewardController.Instance.CanRewardNow());
        }
    }
}
