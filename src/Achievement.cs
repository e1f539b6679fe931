using System;
using UnityEngine;

[Serializable]
public class Achievement
{
    public enum eType { OpenedBonusChest, CompletedTask, BoughtInAppPurchase }

    public eType Type;
    public string Name;
    /// <summary>
    /// %value% is replaced with the goal of the level described.
    /// </summary>
    public string Description;
    public Sprite Icon;
    /// <summary>
    /// Progress needed for each level, ascending.
    /// </summary>
    public int[] Goals;
    /// <summary>
    /// DNA paid for each level reached.
    /// </summary>
    public int BonusDNA;
}
