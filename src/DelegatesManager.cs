using System;

/// <summary>
/// Game-wide events. They are raised without null checks, so each starts as an empty delegate.
/// </summary>
public static class DelegatesManager
{
    public static Action<string> OnPulseUIElement = delegate { };
    public static Action<Game.ActualTask> OnPlayerCompletedTask = delegate { };
    public static Action<int> OnPlayerBoughtInAppPurchase = delegate { };
    public static Action OnPlayerOpenedBonusChest = delegate { };
    public static Action<LootboxManager.eType> OnPlayerReceivedLootbox = delegate { };
    public static Action OnLootboxIconPulsed = delegate { };
    public static Action<Achievement.eType, int> OnPlayerReceivedAchievement = delegate { };
    public static Action<int> OnPlayerReceivedRank = delegate { };
}

/// <summary>
/// Currency display events. They start null and are checked before being raised.
/// </summary>
public static class GameInterfaceDelegates
{
    public static Action OnDNAUpdated;
    public static Action OnLVLUpdated;
}
