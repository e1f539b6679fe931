/*
 * Holds rank and perk constants, the perk description table, the sprites for rank and perk icons,
 * and the number of completed steps needed between ranks. A single instance survives scene loads
 * and is reached through Link. Step thresholds start from built-in defaults and are replaced from
 * remote settings when a long enough list arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RanksAndPerksManager : MonoBehaviour
{
    public static int MAX_COUNT_RANKS = 7;
    public static int MAX_COUNT_PERKS = 7;
    /// <summary>
    /// One row per perk level and one column per slot; GetPerkDescription indexes it directly, so
    /// perkID must be 0 to 6 and perkSlot 0 or 1.
    /// </summary>
    private static string[,] PerksDescription =
    {
        { "Starter bonus", "" },
        { "+1 chest every 6h", "5000 DNA" },
        { "+30% experience", "-20% discount on organic items" },
        { "-15 sec to skill reload time", "+5 sec to skill duration" },
        { "+1 DNA per food eaten", "-20% discount on techno items" },
        { "+20% parameter increase from items", "+20% parameter increase from LVL point" },
        { "+3 speed increase", "+100 health increase" }
    };

    public SprTypes sprPerksBack;
    public SprTypes sprRanksBack;
    public SprTypes sprPerksDelimiters;
    public SprTypes sprRanksDelimiters;
    public SprPerksTypes[] sprPerksIcon;
    public SprTypes[] sprRanksIcon;

    /// <summary>
    /// Entry i is the step count returned by GetStepBetweenRanks for rank i.
    /// </summary>
    private int[] StepsBetweenRanks = new int[] { 5, 10, 15, 20, 25, 30 };

    public static RanksAndPerksManager Link { get; private set; }

    void Awake()
    {
        // A later duplicate destroys itself at once and returns, so Link keeps the first instance.
        if (Link)
        {
            DestroyImmediate(gameObject);
            return; //и не будем Сингелтоном
        }

        Link = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        HandleRemoteUpdate();
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    void HandleRemoteUpdate()
    {
        int[] NewStepsBetweenRanks = Helper.StringUtil.ReadDataFromStringToInt(RemoteSettings.GetString("Ranks_CompletedTaskToNextLevel"));
        // Shorter lists are ignored and the previous values kept; six entries cover the
        // transitions between seven ranks.
        if (NewStepsBetweenRanks.Length >= MAX_COUNT_RANKS - 1)
        { //да, у нас 6 шагов, 7 уровней
            StepsBetweenRanks = NewStepsBetweenRanks;
        }
    }

    public int GetStepBetweenRanks(int actualRank)
    {
        // A rank past the list, such as 6 with the six defaults, gets 999 as its threshold.
        if (actualRank >= StepsBetweenRanks.Length)
        {
            return 999;
        }
        else
        {
            return StepsBetweenRanks[actualRank];
        }
    }

    public static string GetPerkDescription(int perkID, int perkSlot)
    {
        return PerksDescription[perkID, perkSlot];
    }


    [Serializable]
    public class UIElements
    {
        public Image Background;
        public Image Icon;
        public Text Text;
    }

    [Serializable]
    public class UIDelimiter
    {
        public Image Center;
        public Image Left;
        public Image Right;
    }

    [Serializable]
    public class UIParents
    {
        public UIElements Rank;
        public UIDelimiter Delimiter;
        public UIElements[] Perks = new UIElements[2];
    }

    [Serializable]
    public class SprTypes
    {
        public Sprite Active;
        public Sprite Available;
        public Sprite InActive;
    }

    [Serializable]
    public class SprPerksTypes
    {
        public Sprite[] Active;
        public Sprite[] Available;
        public Sprite[] InActive;
    }
}
