/*
 * Counts achievement progress from game events: the handlers added in OnEnable feed AddProgress,
 * which raises a PlayerPrefs counter per type and announces every newly passed goal.
 * GrabAchievementBonus later pays DNA for levels reached but not yet paid, which a second counter
 * tracks. Reached levels are not stored; each call recounts them from progress and Goals. Each
 * lookup by type needs an entry of that type in Achievements, since GetAchievement returns null
 * otherwise.
 */
using System;
using UnityEngine;
using Game;

/// <summary>
/// Counts the player's progress on each achievement in PlayerPrefs and raises
/// DelegatesManager.OnPlayerReceivedAchievement(type, level) for each goal reached, where level is
/// the 0-based index in Goals of the goal just reached.
/// </summary>
public class AchievementsManager : MonoBehaviour
{
    public static AchievementsManager Link { get; private set; }

    public Achievement[] Achievements;

    void Awake()
    {
        // The last instance to wake becomes the global reference that other code reaches through
        // Link.
        Link = this;
    }

    void OnEnable()
    {
        DelegatesManager.OnPlayerOpenedBonusChest += OnPlayerOpenedBonusChest;
        DelegatesManager.OnPlayerCompletedTask += OnPlayerCompletedTask;
        DelegatesManager.OnPlayerBoughtInAppPurchase += OnPlayerBoughtInAppPurchase;
    }

    void OnDisable()
    {
        // Removes the handlers added in OnEnable, so each enable leaves exactly one subscription
        // per event.
        DelegatesManager.OnPlayerOpenedBonusChest -= OnPlayerOpenedBonusChest;
        DelegatesManager.OnPlayerCompletedTask -= OnPlayerCompletedTask;
        DelegatesManager.OnPlayerBoughtInAppPurchase -= OnPlayerBoughtInAppPurchase;
    }

    public string GetName(Achievement.eType type)
    {
        return GetAchievement(type).Name;
    }

    public string GetDescription(Achievement.eType type, int level)
    {
        Achievement achievement = GetAchievement(type);
        // level must be a valid Goals index; with "Open %value% chests" and Goals {5, 10}, level 1
        // gives "Open 10 chests".
        return achievement.Description.Replace("%value%", achievement.Goals[level].ToString());
    }

    public Sprite GetIcon(Achievement.eType type)
    {
        return GetAchievement(type).Icon;
    }

    public void GrabAchievementBonus(Achievement.eType type)
    {
        // Pays only levels not yet paid: with 3 reached, 1 paid and BonusDNA 50, it stores 3 and
        // adds 100 DNA.
        int reachedLevels = GetCountReachedLevels(type);
        int paidLevels = GetCountPaidLevels(type);
        if (reachedLevels <= paidLevels)
        {
            return;
        }

        PlayerPrefs.SetInt("Achievement_PaidLevels_" + type, reachedLevels);
        MI_Menu.Link.player.PlayerData.AddPlayerDNA(GetAchievement(type).BonusDNA * (reachedLevels - paidLevels));
    }

    public Achievement GetAchievement(Achievement.eType type)
    {
        return Array.Find(Achievements, x => x.Type == type);
    }

    public int GetCountPaidLevels(Achievement.eType type)
    {
        return PlayerPrefs.GetInt("Achievement_PaidLevels_" + type);
    }

    public int GetCountReachedLevels(Achievement.eType type)
    {
        int progress = PlayerPrefs.GetInt("Achievement_Progress_" + type);
        int[] goals = GetAchievement(type).Goals;
        int count = 0;
        // Goals must ascend: with {1, 5, 10} and progress 7 the loop stops at 10 and returns 2.
        while (count < goals.Length && progress >= goals[count])
        {
            count++;
        }

        return count;
    }

    private void AddProgress(Achievement.eType type, int value)
    {
        // With Goals {1, 5}, progress 0 and value 5, oldLevels is 0 and newLevels is 2, so levels
        // 0 and 1 are raised.
        int oldLevels = GetCountReachedLevels(type);
        PlayerPrefs.SetInt("Achievement_Progress_" + type, PlayerPrefs.GetInt("Achievement_Progress_" + type) + value);
        int newLevels = GetCountReachedLevels(type);

        // One step may pass several goals, so each level reached is announced.
        for (int level = oldLevels; level < newLevels; level++)
        {
            DelegatesManager.OnPlayerReceivedAchievement(type, level);
        }
    }

    private void OnPlayerOpenedBonusChest()
    {
        AddProgress(Achievement.eType.OpenedBonusChest, 1);
    }

    private void OnPlayerCompletedTask(ActualTask task)
    {
        AddProgress(Achievement.eType.CompletedTask, 1);
    }

    /// <summary>
    /// The purchase weight counts as progress.
    /// </summary>
    private void OnPlayerBoughtInAppPurchase(int weight)
    {
        AddProgress(Achievement.eType.BoughtInAppPurchase, weight);
    }
}
