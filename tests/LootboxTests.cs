/*
 * Tests of the loot box menu and of the box and prize data behind it. The constructor subscribes
 * Paying to the static DelegatesManager.OnPulseUIElement event, so every card pulse adds that
 * card's prize to running totals in this instance. AssertPaid then compares those totals with the
 * player's saved DNA, LVL points and skin discount prefs. Each test gives boxes, shows the menu,
 * taps buttons and advances time with Program.Wait, so the menu's animation delays decide when a
 * tap is accepted.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LootboxTests : GameTest, IDisposable
    {
        /// <summary>
        /// Running totals filled only by Paying: cards counts pulses, and the other three sum prize
        /// values by element name.
        /// </summary>
        int cards, dna, lvl, skin;

        public LootboxTests()
        {
            // xUnit makes a new instance per test and the event is static, so Dispose must remove
            // this handler or it stays attached in later tests.
            DelegatesManager.OnPulseUIElement += Paying;
        }

        public void Dispose()
        {
            DelegatesManager.OnPulseUIElement -= Paying;
        }

        // A card's pulse comes just before its prize is paid.
        void Paying(string element)
        {
            // The pulse comes before payment, so this still reads the pending card's value; once
            // it is paid the value reads -1, as AssertPaid checks.
            int value = LootboxManager.Link.GetActualPrizeValue();
            cards++;
            // Any element name other than DNA or LVLPoints counts as a skin prize, which matches
            // the ePrizeType names the last test passes in.
            if (element == "DNA") dna += value;
            else if (element == "LVLPoints") lvl += value;
            else skin += value;
        }

        static int Discounts()
        {
            // Skin prizes are paid as discounts under keys with this prefix, so the sum over every
            // such key is the total skin value paid.
            return EngineHost.Prefs.Where(p => p.Key.StartsWith("Data_SkinDiscount_")).Sum(p => (int)p.Value);
        }

        /// <summary>
        /// Checks the number of cards, each total against what was paid, and that no prize is left
        /// pending (-1).
        /// </summary>
        void AssertPaid(int count)
        {
            Assert.Equal(count, cards);
            Assert.Equal(dna, Player.PlayerData.GetPlayerDNA());
            Assert.Equal(lvl, Player.PlayerData.GetPlayerLVLPoints());
            Assert.Equal(skin, Discounts());
            Assert.Equal(-1, LootboxManager.Link.GetActualPrizeValue());
        }

        static MI_MenuOpenLootbox Menu
        {
            get { return MI_Menu.Link.OpenLootbox; }
        }

        static string State(string name)
        {
            return Find(name).GetComponent<Animator>().CurrentStateName;
        }

        void ShowMenu(int type, int count)
        {
            // Gives count boxes of that type before showing the menu; the 0.1 s wait lets the
            // shown menu settle before the first tap.
            Player.LootboxData.Give((LootboxManager.eType)type, count);
            Menu.Show();
            Menu.SetOpenLootboxType(type);
            Program.Wait(0.1f);
        }

        [Fact]
        public void TappingOpensTheBoxCardByCardAndPaysEach()
        {
            // A type-0 box holds two cards, so this test reveals and pays exactly two.
            ShowMenu(0, 1);
            Tap("OpenLootboxButton");
            // Opening takes the box from the saved count at once, before any card is shown.
            Assert.Equal(0, PlayerPrefs.GetInt("CountLootbox_0"));
            Program.Wait(0.5f);
            Tap("OpenLootboxButton"); // ignored while the box moves
            // Both cards remain, so the tap made during the opening animation took none.
            Assert.Equal(2, Player.LootboxData.GetCountCardInOppenedLootbox());
            Program.Wait(2);
            Assert.Equal("CardIdle", State("Lootbox"));
            Tap("OpenLootboxButton");
            Program.Wait(0.5f);
            Tap("OpenLootboxButton"); // ignored while the card hides
            // The first card is taken and paid, and the second tap, made while it hides, took
            // nothing.
            Assert.Equal(1, Player.LootboxData.GetCountCardInOppenedLootbox());
            Assert.Equal(1, cards);
            Program.Wait(2);
            Tap("OpenLootboxButton");
            Program.Wait(2.5f);

            // The 2.5 s wait lets the last card finish, after which the menu reports that no boxes
            // are left.
            AssertPaid(2);
            Assert.True(Find("LootboxInfoText").activeSelf);
            Assert.Equal("All your loot boxes are empty", Menu.txtInformationText.text);
        }

        [Fact]
        public void OpenAllPaysEveryCardOfTheChosenTypeFast()
        {
            // One type-0 box plus two type-1 boxes; only the chosen type 1 is opened, three cards
            // each, so six are paid.
            Player.LootboxData.Give(LootboxManager.eType.Type1);
            ShowMenu(1, 2);
            Tap("OpenAllLootboxesButton");
            Assert.True(Find("LootboxInfoDialog").activeSelf);
            Tap("InfoDialogConfirm");
            Assert.False(Find("LootboxInfoDialog").activeSelf);
            // 14 s of clips at 3.5x
            Program.Wait(4.5f);

            // The type-0 box is left in place, and the animator is back in Idle.
            AssertPaid(6);
            Assert.Equal(0, PlayerPrefs.GetInt("CountLootbox_1"));
            Assert.Equal(1, PlayerPrefs.GetInt("CountLootbox_0"));
            Assert.Equal("Idle", State("Lootbox"));
        }

        [Fact]
        public void OpenAllLeavesTheNextTapToOpenABox()
        {
            Player.LootboxData.Give(LootboxManager.eType.Type1);
            ShowMenu(1, 1);
            // Open-all with no boxes of the chosen type must leave the menu free for the later
            // single open.
            Menu.SetOpenLootboxType(2); // none of this type: nothing opens, nothing locks
            Tap("OpenAllLootboxesButton");
            Tap("InfoDialogConfirm");
            Menu.SetOpenLootboxType(1);
            Tap("OpenAllLootboxesButton");
            Tap("InfoDialogConfirm");
            Program.Wait(3.5f);
            Menu.SetOpenLootboxType(0);
            // Only the tap is made here, so the three payments counted are the type-1 box's cards;
            // the type-0 box is already taken from its count.
            Tap("OpenLootboxButton");

            AssertPaid(3);
            Assert.Equal(0, PlayerPrefs.GetInt("CountLootbox_0"));
        }

        [Fact]
        public void TypeButtonsChooseTheBoxShownAndOpened()
        {
            Player.LootboxData.Give(LootboxManager.eType.Type3);
            ShowMenu(0, 1);
            // The buttons and meshes are numbered from 1 but the prefs keys from 0, so Type3 uses
            // CountLootbox_2.
            Tap("LootboxType3Button");
            Assert.Equal("Lootbox3", Menu.meshActionObject.sharedMesh.name);
            Tap("OpenLootboxButton");
            Assert.Equal(0, PlayerPrefs.GetInt("CountLootbox_2"));
            Assert.Equal(1, PlayerPrefs.GetInt("CountLootbox_0"));
        }

        [Fact]
        public void OpenAllCancelledOpensNothing()
        {
            // Cancel in the dialog closes it and keeps type 0 selected, with its box still counted
            // and no card paid.
            ShowMenu(0, 1);
            Tap("OpenAllLootboxesButton");
            Tap("InfoDialogCancel");
            Program.Wait(3);

            Assert.False(Find("LootboxInfoDialog").activeSelf);
            Assert.Equal("Lootbox1", Menu.meshActionObject.sharedMesh.name);
            Assert.Equal(1, PlayerPrefs.GetInt("CountLootbox_0"));
            Assert.Equal(0, cards);
        }

        [Fact]
        public void LeavingForTheStoreShowsItsFirstTab()
        {
            // Zero boxes are given; leaving for the store does not depend on having any.
            ShowMenu(0, 0);
            Tap("LootboxToStoreButton");

            Assert.True(Find("Store").activeSelf);
            Assert.True(Find("SkinPanelTab0").activeSelf);
            Assert.False(Find("SkinPanelTab1").activeSelf);
            Assert.False(Find("OpenLootbox").activeSelf);
        }

        [Fact]
        public void LeavingDuringACardGoesToAchievementsAndPaysIt()
        {
            ShowMenu(0, 1);
            Tap("OpenLootboxButton");
            // After 2.5 s the first card is shown with its prize still pending.
            Program.Wait(2.5f);
            int value = LootboxManager.Link.GetActualPrizeValue();
            Tap("LootboxToAchievementsButton");
            Program.Wait(0.1f);

            Assert.True(Find("Achievements").activeSelf);
            Assert.False(Find("OpenLootbox").activeSelf);
            // Everything starts at zero, so whichever prize type the card has, the sum of the
            // three totals equals its value.
            Assert.Equal(value, Player.PlayerData.GetPlayerDNA() + Player.PlayerData.GetPlayerLVLPoints() + Discounts());
            Assert.Equal(-1, LootboxManager.Link.GetActualPrizeValue());
        }

        [Fact]
        public void AReceivedBoxIsShownAndHiddenAfterThreeSeconds()
        {
            Player.LootboxData.Give(LootboxManager.eType.Type3);
            // Giving a box alone shows the received box on the next frame, without the menu.
            EngineHost.Frame(1f / 60);
            Assert.True(Find("ReceivedLootbox3D").activeSelf);
            Assert.Equal("Lootbox3", Find("ReceivedLootbox3D").GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
            Program.Wait(2.8f);
            Assert.Equal("Show", State("ReceivedLootbox3D"));
            Assert.Equal("PulseLootbox3", State("LootboxReceived"));
            // The hide states start between 2.8 s and 3.2 s after the box was received.
            Program.Wait(0.4f);
            Assert.Equal("HideType3", State("ReceivedLootbox3D"));
            Assert.Equal("HideGetLootbox", State("LootboxReceived"));
        }

        [Fact]
        public void BoxesAreCountedInPrefsAndHoldTwoToFourCards()
        {
            LootboxData data = Player.LootboxData;
            Assert.False(data.IsPlayerHaveAnyLootbox());
            data.Give(LootboxManager.eType.Type3, 2);
            Assert.True(data.IsPlayerHaveAnyLootbox());
            // Returns -1 here even though two boxes of type 2 are held.
            Assert.Equal(-1, data.GetNextLootbox(0));
            for (int type = 0; type < 3; type++)
            {
                data.Give((LootboxManager.eType)type);
                data.Open((LootboxManager.eType)type);
                // Type t holds t + 2 cards, so 2, 3 and 4 for types 0 to 2, and the opened type is
                // saved in prefs.
                Assert.Equal(type + 2, data.GetCountCardInOppenedLootbox());
                Assert.Equal(type, PlayerPrefs.GetInt("OpenLootbox_LootboxType"));
            }
            // The type-2 box given in the loop was opened, so the two given earlier remain.
            Assert.Equal(2, PlayerPrefs.GetInt("CountLootbox_2"));
        }

        [Fact]
        public void PrizesKeepTheBoxBoundsAndAreShownAndPaidOnce()
        {
            // Rows are box types and columns the prize type's integer value; each value drawn must
            // lie within its low and high bounds.
            int[,] low = { { 100, 1, 1 }, { 200, 1, 2 }, { 500, 1, 3 } };
            int[,] high = { { 299, 1, 2 }, { 599, 2, 3 }, { 999, 3, 5 } };
            LootboxManager boxes = LootboxManager.Link;
            MI_MenuOpenLootbox.PrizeCard card = Menu._PrizeCard;
            int seen = 0;
            for (int i = 0; i < 900; i++)
            {
                boxes.GeneratePrize((LootboxManager.eType)(i % 3));
                LootboxManager.ePrizeType type = boxes.GetActualPrizeType();
                int value = boxes.GetActualPrizeValue();
                // One bit per prize type, so seen ends at 7 only if all three types came up in the
                // 900 draws.
                seen |= 1 << (int)type;
                Assert.InRange(value, low[i % 3, (int)type], high[i % 3, (int)type]);
                Menu.UpdateCardInfo();
                Assert.Equal("PrizeBack" + type, card.Background.sprite.name);
                // A value of 1 shows no number; skin prizes show the value over 10.
                string text = value > 1 ? value.ToString() : "";
                Assert.Equal(type == LootboxManager.ePrizeType.SkinElement ? value + "/10" : text, card.Text.text);

                // Paying is called here by hand because GeneratePrize raises no pulse.
                Paying(type.ToString());
                // The first call pays the pending prize; the second finds it paid and adds
                // nothing, so the 900 totals still match.
                Player.LootboxData.GivePrizeAheadOfTime();
                Player.LootboxData.GivePrizeAheadOfTime(); // finds it paid
            }
            Assert.Equal(7, seen);
            AssertPaid(900);
        }
    }
}
