/*
 * Give adds boxes and raises OnPlayerReceivedLootbox. Open takes one away, records its type as
 * OpenLootbox_LootboxType and sets how many cards may be taken. GivePrize pays the prize
 * LootboxManager drew and then marks it paid by writing -1 to LootboxPrize_Value. Because that
 * mark is stored, GivePrizeAheadOfTime pays a stored prize once, and later calls do nothing until
 * a new prize is drawn.
 */
using UnityEngine;

/// <summary>
/// The player's loot boxes: the count owned of each type is kept in PlayerPrefs CountLootbox_<type
/// index>, and the cards left in the opened box in memory.
/// </summary>
public class LootboxData
{
    /// <summary>
    /// Cards in one box, by box type.
    /// </summary>
    private static readonly int[] CountCardInLootbox = { 2, 3, 4 };

    private Player _player;
    private int countCardInOppenedLootbox;

    public LootboxData(Player player)
    {
        this._player = player;
    }

    public void Give(LootboxManager.eType type, int count = 1)
    {
        PlayerPrefs.SetInt("CountLootbox_" + (int)type, PlayerPrefs.GetInt("CountLootbox_" + (int)type) + count);
        DelegatesManager.OnPlayerReceivedLootbox(type);
    }

    /// <summary>
    /// Returns the type passed in when at least one box of it is owned, else -1; with
    /// CountLootbox_2 at 0, a call with 2 gives -1.
    /// </summary>
    public int GetNextLootbox(int type)
    {
        if (PlayerPrefs.GetInt("CountLootbox_" + type) > 0)
        {
            return type;
        }

        return -1;
    }

    public bool IsPlayerHaveAnyLootbox()
    {
        // Types are checked by their int index, matching how GetNextLootbox builds its key.
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<LootboxManager.eType>(); i++)
        {
            if (GetNextLootbox(i) != -1)
            {
                return true;
            }
        }

        return false;
    }

    public void Open(LootboxManager.eType type)
    {
        // Callers should know a box of this type is owned, as the count is lowered without a
        // check.
        PlayerPrefs.SetInt("CountLootbox_" + (int)type, PlayerPrefs.GetInt("CountLootbox_" + (int)type) - 1);
        PlayerPrefs.SetInt("OpenLootbox_LootboxType", (int)type);
        // The card count comes from the type's index, so Type3 allows 4 cards.
        countCardInOppenedLootbox = CountCardInLootbox[(int)type];
    }

    public void TakeCardInOppenedLootbox()
    {
        countCardInOppenedLootbox--;
    }

    public int GetCountCardInOppenedLootbox()
    {
        return countCardInOppenedLootbox;
    }

    public void GivePrize(LootboxManager.ePrizeType prizeType, int value)
    {
        // A value of -1 marks the actual prize as already paid.
        if (value == -1)
        {
            return;
        }

        switch (prizeType)
        {
            case LootboxManager.ePrizeType.DNA:
                _player.PlayerData.AddPlayerDNA(value);
                break;
            case LootboxManager.ePrizeType.LVLPoints:
                _player.PlayerData.AddLVLPoints(value);
                _player.PlayerData.AddReceiveLVLPoints(value);
                break;
            case LootboxManager.ePrizeType.SkinElement:
                // Reads the element that GeneratePrize stored and then clears it; value here is a
                // discount count added for that element.
                AddSkinElementDiscount(LootboxManager.Link.GetActualSkinPart(), LootboxManager.Link.GetActualPrizeSkinElement(), value);
                LootboxManager.Link.ResetActualPrizeSkinElement();
                break;
        }

        // Runs for every prize type, so the prize is marked paid even for a type the switch does
        // not handle.
        PlayerPrefs.SetInt("LootboxPrize_Value", -1);
    }

    public void GivePrizeAheadOfTime()
    {
        GivePrize(LootboxManager.Link.GetActualPrizeType(), LootboxManager.Link.GetActualPrizeValue());
    }

    public void AddSkinElementDiscount(MonsterSkin.eSkinElement part, ActiveMonsterSkinElement element, int count)
    {
        // One counter per exact element, such as Data_SkinDiscount_Body_Organic_Type1_0; repeated
        // discounts add up.
        string key = "Data_SkinDiscount_" + part + "_" + element.SkinCategory + "_" + element.SkinType + "_" + element.SkinIndex;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + count);
    }
}
