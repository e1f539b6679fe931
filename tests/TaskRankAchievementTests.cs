/*
 * Exercises the round tasks, ranks, perks and achievements through their singletons, PlayerPrefs
 * keys and the on-screen objects found by name. The helpers join several UI fields with "|" so
 * that one Assert checks a whole notification or achievements row. Queued notifications depend on
 * time, so EngineHost.Frame and Program.Wait decide which notice is showing when a test reads it.
 * Tests start from two current tasks at rank 0, as their first asserts show.
 */
using System.IO;
using Example;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TaskRankAchievementTests : GameTest
    {
        /// <summary>
        /// Shorthand for the tasks singleton, which every test drives directly.
        /// </summary>
        static RoundTasksManager Tasks
        {
            get { return RoundTasksManager.Link; }
        }

        // The notification's name and description.
        static string Notice()
        {
            return Find("NotificationName").GetComponent<Text>().text + "|" + Find("NotificationDescription").GetComponent<Text>().text;
        }

        // An achievements row: name, description, icon, its first two goals reached and its pick-up shown.
        static string Row(string type)
        {
            // Every element of a row shares this prefix, e.g. "AchievementOpenedBonusChest" gives
            // "AchievementOpenedBonusChestName".
            string name = "Achievement" + type;
            return Find(name + "Name").GetComponent<Text>().text + "|" + Find(name + "Description").GetComponent<Text>().text + "|"
                + Find(name + "Icon").GetComponent<Image>().sprite.name + "|"
                + Find(name + "Progress0").activeSelf + "|" + Find(name + "Progress1").activeSelf + "|" + Find(name + "PickUp").activeSelf;
        }

        /// <summary>
        /// Adds each task's full MaxValue, so every current task reaches its goal in one step.
        /// </summary>
        static void CompleteAll()
        {
            foreach (ActualTask task in Tasks.ActualTasks.ToArray())
                Tasks.AddTaskStep(task.TaskID, task.MaxValue);
        }

        [Fact]
        public void CompletingATaskShowsItsNotice()
        {
            Assert.Equal(2, Tasks.ActualTasks.Count);
            ActualTask task = Tasks.ActualTasks[0];
            // One short of the goal, so the task must stay incomplete.
            Tasks.AddTaskStep(task.TaskID, task.MaxValue - 1);
            Assert.False(task.isCompleted);

            // Adding 5 overshoots the goal, and the asserts below show Value capped at MaxValue.
            // The single 1/60 s frame lets the notification appear.
            Tasks.AddTaskStep(task.TaskID, 5);
            EngineHost.Frame(1f / 60);
            Assert.True(task.isCompleted);
            Assert.Equal(task.MaxValue, task.Value);
            Assert.Equal("COMPLETED|" + Tasks.GetDescription(task), Notice());

            // A completed task takes no more steps and counts once toward the achievement.
            Tasks.AddTaskStep(task.TaskID, 1);
            // Setting past the goal is ignored as well, so Value stays at MaxValue.
            Tasks.SetTaskStep(task.TaskID, task.MaxValue + 1);
            Assert.Equal(task.MaxValue, task.Value);
            Assert.Equal(1, PlayerPrefs.GetInt("Achievement_Progress_CompletedTask"));
            // Only one of the two tasks is done, so the round is not yet complete.
            Assert.False(Tasks.IsCompletedAllTasks());

            // The achievement waits behind the task's notice.
            Program.Wait(4.5f);
            Assert.Equal("Task master|Complete 1 round tasks", Notice());
        }

        [Fact]
        public void DescriptionsFillInTheValue()
        {
            // The task's value fills the number into the text: 4 gives "Eat 4 eggs".
            Assert.Equal("Eat 4 eggs", Tasks.GetDescription(new ActualTask(RoundTasksManager.eTask.Task3, 4)));
            // These descriptions have no number, so the value (3 or 1) does not appear.
            Assert.Equal("Die from a spiky ball", Tasks.GetDescription(new ActualTask(RoundTasksManager.eTask.Task8, 3)));
            Assert.Equal("Use an item", Tasks.GetDescription(new ActualTask(RoundTasksManager.eTask.Task10, 1)));
        }

        [Fact]
        public void AwardIsARankStepPaidOnceAndTheNextRoundHasThreeTasks()
        {
            // Rank 0 needs 5 steps (see StepsReach...), so 4 steps plus one award reaches rank 1
            // exactly.
            Player.Ranks.AddStep(4);
            Tasks.AddTaskStep(Tasks.ActualTasks[0].TaskID, 999);
            // Only one of two tasks is done, so no award is paid and the saved steps stay at 4.
            Tasks.GiveAwardForTask();
            Tasks.GiveNewTasks();
            Assert.Equal(4, PlayerPrefs.GetInt("Data_RankSteps"));
            Assert.Equal(2, Tasks.ActualTasks.Count);

            CompleteAll();
            // The first call pays one step: 4 + 1 = 5 moves to rank 1 with 0 left over. The second
            // call pays nothing.
            Tasks.GiveAwardForTask();
            Tasks.GiveAwardForTask();
            Assert.Equal(1, Player.Ranks.GetRank());
            Assert.Equal(0, PlayerPrefs.GetInt("Data_RankSteps"));

            Tasks.GiveNewTasks();
            // After a rank up the next round gets three tasks, all starting incomplete.
            Assert.Equal(3, Tasks.ActualTasks.Count);
            Assert.Equal(0, Tasks.GetCountCompletedTasks());
            CompleteAll();
            Tasks.GiveAwardForTask();
            // The new round's award is again one step, this time counted toward rank 2.
            Assert.Equal(1, PlayerPrefs.GetInt("Data_RankSteps"));
        }

        [Fact]
        public void AwardAtTheLastRankIs100DNA()
        {
            Player.Ranks.SetRank(RanksAndPerksManager.MAX_COUNT_RANKS - 1);
            int dna = Player.PlayerData.GetPlayerDNA();
            CompleteAll();
            // At the last rank the award pays 100 DNA instead of a step, and only once across both
            // calls.
            Tasks.GiveAwardForTask();
            Tasks.GiveAwardForTask();
            Assert.Equal(dna + 100, Player.PlayerData.GetPlayerDNA());
            Assert.Equal(6, Player.Ranks.GetRank());
        }

        [Fact]
        public void ResetRoundProgressClearsTheSteps()
        {
            Tasks.AddTaskStep(Tasks.ActualTasks[0].TaskID, 999);
            Tasks.AddTaskStep(Tasks.ActualTasks[1].TaskID, 1);
            PlayerPrefs.SetInt("TaskTraveledDist", 3);
            Tasks.ResetRoundProgress();
            // Each task must end with value 0 and not completed.
            Assert.All(Tasks.ActualTasks, t => Assert.False(t.isCompleted || t.Value != 0));
            // The reset also deletes this stored key rather than zeroing it.
            Assert.False(PlayerPrefs.HasKey("TaskTraveledDist"));
        }

        [Fact]
        public void StepsReachTheNextRankAndOpenItsPerks()
        {
            Player.Ranks.AddStep(4);
            Assert.Equal(0, Player.Ranks.GetRank());
            // 4 + 3 = 7 steps passes rank 0's threshold of 5, leaving 2 toward the next rank.
            Player.Ranks.AddStep(3);
            EngineHost.Frame(1f / 60);

            Assert.Equal(1, PlayerPrefs.GetInt("Data_Rank"));
            Assert.Equal(2, PlayerPrefs.GetInt("Data_RankSteps"));
            Assert.Equal("CONGRATULATION|You have received a new rank", Notice());
            Assert.Equal("Rank1Active", Find("NotificationIcon").GetComponent<Image>().sprite.name);
            // Reaching rank 1 opens both perk slots of that rank.
            Assert.Equal(1, PlayerPrefs.GetInt("Data_Perk_1_0"));
            Assert.Equal(1, PlayerPrefs.GetInt("Data_Perk_1_1"));
            // Level 0's second slot has no perk and stays closed.
            Assert.Equal(1, Player.Perks.SelectedPerks[0, 0]);
            Assert.Equal(0, Player.Perks.SelectedPerks[0, 1]);
            // Slots of a rank not yet reached stay closed.
            Assert.Equal(0, Player.Perks.SelectedPerks[2, 0]);
            Assert.Equal("5000 DNA", RanksAndPerksManager.GetPerkDescription(1, 1));
        }

        [Fact]
        public void TheLastRankIsNeverPassed()
        {
            Player.Ranks.SetRank(5);
            // 30 steps from rank 5 reaches rank 6, which asserts show is the highest.
            Player.Ranks.AddStep(30);
            Assert.Equal(6, Player.Ranks.GetRank());
            // Rank 6 reports 999 steps to the next rank, yet the 5000 steps below still do not
            // advance it. The steps are only stored.
            Assert.Equal(999, RanksAndPerksManager.Link.GetStepBetweenRanks(6));
            Player.Ranks.AddStep(5000);
            Assert.Equal(6, PlayerPrefs.GetInt("Data_Rank"));
            Assert.Equal(5000, PlayerPrefs.GetInt("Data_RankSteps"));
        }

        [Fact]
        public void RemoteStepsAreTakenOnlyWhenLongEnough()
        {
            string file = Path.GetTempFileName();
            // Six values, one threshold per rank from 0 to 5, are taken.
            File.WriteAllText(file, "Ranks_CompletedTaskToNextLevel=1,2,3,4,5,6");
            EngineHost.LoadRemoteSettings(file);
            // A list of only five values is rejected, so the six values loaded first remain.
            File.WriteAllText(file, "Ranks_CompletedTaskToNextLevel=9,9,9,9,9");
            EngineHost.LoadRemoteSettings(file);
            File.Delete(file);

            // Threshold 1 at rank 0 means a single step reaches rank 1, as checked below.
            Assert.Equal(1, RanksAndPerksManager.Link.GetStepBetweenRanks(0));
            Assert.Equal(6, RanksAndPerksManager.Link.GetStepBetweenRanks(5));
            Player.Ranks.AddStep(1);
            Assert.Equal(1, Player.Ranks.GetRank());
        }

        [Fact]
        public void ASecondAchievementWaitsUntilTheFirstHides()
        {
            // Weight 5 passes the goals 1 and 5 at once.
            DelegatesManager.OnPlayerBoughtInAppPurchase(5);
            // After 3 s the goal-1 notice is showing.
            Program.Wait(3f);
            Assert.Equal("Supporter|Make purchases worth 1", Notice());
            // 1.5 s later the queued goal-5 notice has replaced it.
            Program.Wait(1.5f);
            Assert.Equal("Supporter|Make purchases worth 5", Notice());
            Assert.Equal("Show", Find("Notification").GetComponent<Animator>().CurrentStateName);
            Program.Wait(4.5f);
            // With nothing more queued, the panel ends in its Hidden state.
            Assert.Equal("Hidden", Find("Notification").GetComponent<Animator>().CurrentStateName);
        }

        [Fact]
        public void OpeningAChestEarnsTheAchievementAndGrabBonusPaysOnce()
        {
            MI_Menu.Link.OpenChest.Show();
            Program.Wait(0.1f);
            Tap("Chest");
            // 2.5 s covers the chest opening before its notice shows.
            Program.Wait(2.5f);
            Assert.Equal("Treasure hunter|Open 1 bonus chests", Notice());

            MI_Menu.Link.Achievements.Show();
            // Fields: name, the next goal's description (5), icon sprite, goal 0 reached, goal 1
            // not reached, pick-up shown.
            Assert.Equal("Treasure hunter|Open 5 bonus chests|AchievementOpenedBonusChest|True|False|True", Row("OpenedBonusChest"));
            // With no purchase made, the row shows the first goal, no goals reached and no
            // pick-up.
            Assert.Equal("Supporter|Make purchases worth 1|AchievementBoughtInAppPurchase|False|False|False", Row("BoughtInAppPurchase"));
            int dna = Player.PlayerData.GetPlayerDNA();
            Tap("GrabBonusOpenedBonusChest");
            Tap("GrabBonusOpenedBonusChest");
            Tap("GrabBonusCompletedTask");
            // The second tap on the chest button pays nothing. The task button has nothing reached
            // and pays nothing. So the total is one 500 payment.
            Assert.Equal(dna + 500, Player.PlayerData.GetPlayerDNA());
            Assert.False(Find("AchievementOpenedBonusChestPickUp").activeSelf);
        }

        [Fact]
        public void GrabBonusPaysEachLevelReached()
        {
            DelegatesManager.OnPlayerBoughtInAppPurchase(5);
            // Weight 5 reached two goals, and one tap pays for both, bringing DNA to 2000.
            Tap("GrabBonusBoughtInAppPurchase");
            Assert.Equal(2000, Player.PlayerData.GetPlayerDNA());
            DelegatesManager.OnPlayerBoughtInAppPurchase(100);
            Tap("GrabBonusBoughtInAppPurchase");
            // Weight 100 reaches one more goal, paid once as 1000. The extra tap adds nothing,
            // leaving 3000.
            Tap("GrabBonusBoughtInAppPurchase");
            Assert.Equal(3000, Player.PlayerData.GetPlayerDNA());
        }
    }
}
