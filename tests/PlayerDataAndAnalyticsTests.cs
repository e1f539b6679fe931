/*
 * Tests of the player's saved data, the first-start kit, level-ups and Firebase analytics events.
 * Restart saves PlayerPrefs to a temporary file and starts a fresh engine from it, so assertions
 * after a restart see only what was saved. Logged formats the last event logged under a name, and
 * Part and Give reach skin elements by category index, type index and part.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using E = MonsterSkin.eSkinElement;
using S = MonsterSkinElement.eElementStatus;

namespace Tests
{
    public class PlayerDataAndAnalyticsTests : GameTest
    {
        static MonsterSkinElement[] Part(int category, int type, E part)
        {
            // Category and type are zero-based indexes, so category 1, type 2 is the Mechanic
            // Type3 set used below.
            return PrefabsMonsterSkin.Link.Skin[category].TypeElement[type].GetElements(part);
        }

        static void Give(int category, int type, E part, params int[] indexes)
        {
            foreach (int i in indexes)
                Player.Skin.GiveSkinElement(Part(category, type, part)[i]);
        }

        // The last event of that name as "name=value ...", null when none was logged.
        static string Logged(string name)
        {
            // LastOrDefault yields a pair with a null Value when no event matches, hence the null
            // check; invariant culture keeps values like 0.5 printed with a dot.
            Parameter[] p = FirebaseAnalytics.Events.LastOrDefault(e => e.Key == name).Value;
            return p == null ? null : string.Join(" ", p.Select(x => x.Name + "=" + Convert.ToString(x.Value, CultureInfo.InvariantCulture)));
        }

        // Saves PlayerPrefs to a file and starts the game again from it, as the next run does.
        static void Restart()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
            // Set before Save so the prefs go to this file, and set again after Reset so the new
            // start reads the same file.
            EngineHost.PrefsFile = file;
            PlayerPrefs.Save();
            EngineHost.Reset();
            EngineHost.PrefsFile = file;
            StartGame();
            // The file is deleted only after StartGame has loaded it.
            File.Delete(file);
        }

        [Fact]
        public void FirstStartGivesTheStartKitAndPremiumExtras()
        {
            Assert.Equal(1, PlayerPrefs.GetInt("FirstStart"));
            Assert.Equal(1, PlayerPrefs.GetInt("Settings_Sound"));
            Assert.Equal(0, Player.PlayerData.GetPlayerDNA() + Player.PlayerData.GetPlayerLVLPoints());
            foreach (E part in new[] { E.Body, E.ForeLimbs, E.HindLimbs })
                Assert.Equal(1, PlayerPrefs.GetInt("Organic_" + part + "_Type1_0"));
            Assert.Equal(S.NotBought, Part(0, 0, E.Misc)[0].Status);
            Assert.Equal(1, PlayerPrefs.GetInt("Data_Ability_Strengthening"));
            Assert.Equal(0, PlayerPrefs.GetInt("CountLootbox_0"));

            VersionControl.Version = VersionControl.eVersion.Premium;
            // Version is set back to Free in finally so that later tests start as the free version
            // even if the start fails.
            try { EngineHost.Reset(); StartGame(); }
            finally { VersionControl.Version = VersionControl.eVersion.Free; }
            // A premium first start adds 2000 DNA, 2 LVL points and one box of each type.
            Assert.Equal(2000, Player.PlayerData.GetPlayerDNA());
            Assert.Equal(2, Player.PlayerData.GetPlayerLVLPoints());
            for (int i = 0; i < 3; i++)
                Assert.Equal(1, PlayerPrefs.GetInt("CountLootbox_" + i));
        }

        [Fact]
        public void CountersShowDNAAndLVLPoints()
        {
            MI_Menu.Link.OpenLootbox.Show();
            Player.PlayerData.AddPlayerDNA(300);
            Player.PlayerData.AddLVLPoints(2);

            // Once the menu is shown, its counters update as soon as DNA and points are added,
            // without waiting a frame.
            Assert.Equal("300", Find("LootboxDNA").GetComponent<Text>().text);
            Assert.Equal("2", Find("LootboxLVLPoints").GetComponent<Text>().text);
        }

        [Fact]
        public void LevelUpGivesOnePointLogsAndPlaysItsSound()
        {
            PlayerPrefs.SetInt("Data_AccumDNAforLevel", 40);
            Player.PlayerData.AddPlayerDNA(70);
            // 99 exp stays below the level, so nothing is logged; one more exp levels up.
            Assert.False(Player.PlayerData.AddPlayerExp(99));
            Assert.Null(Logged("level_up"));
            Assert.True(Player.PlayerData.AddPlayerExp(1));

            Assert.Equal(2, Player.GetPlayerLevel());
            Assert.Equal(1, Player.PlayerData.GetPlayerLVLPoints());
            // The event records the stored accumulated DNA, and the key is then deleted.
            Assert.Equal("level=2 ActualDNA=70 ActualLVLPoints=1 AccumDNAForLevel=40", Logged("level_up"));
            Assert.False(PlayerPrefs.HasKey("Data_AccumDNAforLevel"));
            Assert.Equal("LevelUP", AudioManager.Link.sourceSound.clip.name);

            // Two levels at once still give one point.
            Assert.True(Player.PlayerData.AddPlayerExp(250));
            Assert.Equal(4, Player.GetPlayerLevel());
            Assert.Equal(2, Player.PlayerData.GetPlayerLVLPoints());
            Assert.Equal(2, Player.PlayerData.GetReceivedLVLPoints());
        }

        [Fact]
        public void SavedDataLoadsOnTheNextStart()
        {
            Give(1, 2, E.Body, 1);
            ActiveMonsterSkinElement body = Player.Skin.GetBodyIndex();
            body.SkinCategory = MonsterSkin.eSkinCategory.Mechanic;
            body.SkinType = MonsterSkin.eSkinType.Type3;
            body.SkinIndex = 1;
            Player.Skin.UpdateSkin(true);
            // A worn element that is not owned is not restored.
            PlayerPrefs.SetString("Actual_ForeLimbs", "1|2|2");
            Find("SliderSpeed").GetComponent<Slider>().value = 3.7f;
            // Slider 3.7 is saved as speed 3.
            Find("DebugImpro").GetComponent<DebugImpro>().ChangeSpeed();
            Player.ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.Damage, 2);
            Player.PlayerData.AddPlayerDNA(123);

            Restart();

            Assert.Equal(S.Bought, Part(1, 2, E.Body)[1].Status);
            body = Player.Skin.GetBodyIndex();
            Assert.Equal("Mechanic Type3 1", body.SkinCategory + " " + body.SkinType + " " + body.SkinIndex);
            Assert.Equal(MonsterSkin.eSkinCategory.Organic, Player.Skin.GetForeLimbsIndex().SkinCategory);
            Assert.Equal(0, Player.Skin.GetForeLimbsIndex().SkinIndex);
            Assert.Equal(3, Player.ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Speed));
            Assert.Equal(2, Player.ImproveParam.GetImproveParam(ImproveParams.ImproveParamTypes.Damage));
            // Ability status 1 comes from the start kit and survives the restart.
            Assert.Equal(1, Player.Abilities.AbilityStatus[0]);
            Assert.Equal(123, Player.PlayerData.GetPlayerDNA());
        }

        [Fact]
        public void CorruptSavedStatusesLoadAsZero()
        {
            // 2 is not a valid status, so these load as 0 and NotBought.
            PlayerPrefs.SetInt("Data_Ability_Strengthening", 2);
            PlayerPrefs.SetInt("Organic_Body_Type1_0", 2);
            // Keys name the type from 1 and the index from 0, so this is Part(1, 1, Misc)[1],
            // which loads as Bought.
            PlayerPrefs.SetInt("Mechanic_Misc_Type2_1", 1);

            Restart();

            Assert.Equal(0, Player.Abilities.AbilityStatus[0]);
            Assert.Equal(S.NotBought, Part(0, 0, E.Body)[0].Status);
            Assert.Equal(S.Bought, Part(1, 1, E.Misc)[1].Status);
        }

        [Fact]
        public void AnalyticsLogsEachEventWithItsParameters()
        {
            Analytics.Link.SelectGameMode("Arena");
            Assert.Equal("PlayInGameMode=Arena", Logged("GameMode"));
            // Side 0 is logged as left and 1 as right, each with the level.
            Analytics.Link.SelectPerk(2, 0);
            Assert.Equal("Level=2 SelectLeftSide=1", Logged("Perks"));
            Analytics.Link.SelectPerk(3, 1);
            Assert.Equal("Level=3 SelectRightSide=1", Logged("Perks"));

            Tap("OfferWallButton");
            // Offer wall events carry no parameters, so they read as an empty string rather than
            // null.
            Assert.Equal("", Logged("OfferWallShown"));
            Tap("AdsPrizeButton");
            Assert.Equal("", Logged("OfferWallClickOnGet"));
            PlayerPrefs.SetInt("OfferWall_CountShow", 2);
            Tap("OfferWallButton");
            Tap("IAPPrizeButton");
            Assert.Equal("", Logged("OfferWallClickOnBuy"));
        }

        [Fact]
        public void SkinPurchasesAreLoggedOnlyAtTenElements()
        {
            // With the start kit: 5 of Type1, 3 of Type2, 1 of Type3, and a Misc that does not count.
            Give(1, 0, E.Body, 0, 1);
            Give(0, 1, E.Body, 0, 1, 2);
            Give(0, 2, E.Body, 0);
            Give(0, 0, E.Misc, 0);
            Analytics.Link.MadeSkinElementPurchases();
            Assert.Null(Logged("Store"));

            Give(0, 2, E.Body, 1);
            Analytics.Link.MadeSkinElementPurchases();
            // The tenth counting element logs the event once, with a coefficient of 0.5.
            Assert.Equal("BoughtElementsCoef=0.5", Logged("Store"));

            Give(0, 2, E.Body, 2);
            Analytics.Link.MadeSkinElementPurchases();
            // The eleventh element logs no second Store event.
            Assert.Single(FirebaseAnalytics.Events, e => e.Key == "Store");
        }
    }
}
