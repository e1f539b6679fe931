/*
 * Loads the player's saved abilities, skins, improvement parameters, rank and perks from
 * PlayerPrefs into the Player object and writes them back on request. The constructor runs every
 * loader once. Currency, experience and counters are not cached: each getter reads PlayerPrefs
 * directly and each setter writes it, so the stored value is the only copy. Adding experience also
 * detects level-ups, which grant points, report analytics and play a sound.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Управляет всеми данными игрока, , сохраняет их в памяти.
/// </summary>
public class PlayerData
{

    private Player _player;

    /// <summary>
    /// The player reference is stored before any loader runs, because each loader writes into the
    /// player's components.
    /// </summary>
    public PlayerData(Player player)
    {
        this._player = player;
        
        // Skins load first, and LoadAllSkinData finishes by restoring the active skin selection
        // after every element status has been set.
        LoadAllSkinData();
        LoadPlayerAbilities();
        LoadSelectAbility();
        LoadPlayerImproveParams();
        LoadPlayerRankAndPerks();
    }

    #region ABILITIES

    /// <summary>
    /// Reads one stored status per ability enum member, with index i used for both the name list
    /// and AbilityStatus, then lets Abilities refresh from the new values.
    /// </summary>
    private void LoadPlayerAbilities()
    {
        List<string> abilitiesNames = Helper.EnumUtil.GetStringValues<Abilities.eType>();
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<Abilities.eType>(); i++)
        {
            // Missing keys give 0, and ValidateValue turns any stored value above 1 into 0, so 2
            // becomes 0 while 1 stays 1.
            int actualStatus = ValidateValue(PlayerPrefs.GetInt("Data_Ability_" + abilitiesNames[i]), 1);
            _player.Abilities.AbilityStatus[i] = actualStatus;
        }
        _player.Abilities.UpdateAbilitiesStatus();
    }

    /// <summary>
    /// Сохраняет данные по способностям игрока.
    /// </summary>
    public void SavePlayerAbilities()
    {
        List<string> abilitiesNames = Helper.EnumUtil.GetStringValues<Abilities.eType>();
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<Abilities.eType>(); i++)
        {
            int status = _player.Abilities.AbilityStatus[i];
            PlayerPrefs.SetInt("Data_Ability_" + abilitiesNames[i], status);
        }
    }

    #endregion

    #region IMPROVE PARAMS
    /// <summary>
    /// Missing improvement keys read as 0, and the stored values are not range-checked.
    /// </summary>
    private void LoadPlayerImproveParams()
    {
        List<string> improvesNames = Helper.EnumUtil.GetStringValues<ImproveParams.ImproveParamTypes>();
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<ImproveParams.ImproveParamTypes>(); i++)
        {
            int actualStatus = PlayerPrefs.GetInt("Data_ImproveParam_" + improvesNames[i]);
            _player.ImproveParam.ImproveParam[(ImproveParams.ImproveParamTypes)i] = actualStatus;
        }
    }

    /// <summary>
    /// Сохраняет данные по улучшениям
    /// </summary>
    public void SavePlayerImproveParams()
    {
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<ImproveParams.ImproveParamTypes>(); i++)
        {
            // The key is built by concatenating the enum value as text after the prefix.
            PlayerPrefs.SetInt("Data_ImproveParam_" + (ImproveParams.ImproveParamTypes)(i), _player.ImproveParam.GetImproveParam((ImproveParams.ImproveParamTypes)i));
        }
    }
    #endregion

    #region RANKS & Perks

    /// <summary>
    /// Restores rank and step count, then the two-slot perk choice for each of the MAX_COUNT_PERKS
    /// levels; missing keys give 0.
    /// </summary>
    public void LoadPlayerRankAndPerks()
    {
        _player.Ranks.SetRank(PlayerPrefs.GetInt("Data_Rank", 0)); //0+
        _player.Ranks.SetStep(PlayerPrefs.GetInt("Data_RankSteps", 0), false);
        for (int loopPerkLevel = 0; loopPerkLevel < RanksAndPerksManager.MAX_COUNT_PERKS; loopPerkLevel++)
        {
            for (int loopPerkSlot = 0; loopPerkSlot < 2; loopPerkSlot++)
            {
                // Keys look like Data_Perk_3_1 for level 3, slot 1.
                _player.Perks.SelectedPerks[loopPerkLevel, loopPerkSlot] = PlayerPrefs.GetInt("Data_Perk_" + loopPerkLevel + "_" + loopPerkSlot, 0);
            }
        }
    }

    /// <summary>
    /// Only stores the two numbers; the player's rank state is not changed here.
    /// </summary>
    public void SaveRanks(int actualRank, int actualStep)
    {
        PlayerPrefs.SetInt("Data_Rank", actualRank);
        PlayerPrefs.SetInt("Data_RankSteps", actualStep);
    }

    /// <summary>
    /// Writes only the two slots of one perk level, so perkLevel must be a valid row of
    /// SelectedPerks.
    /// </summary>
    public void SavePerks(int perkLevel)
    {
        for (int loopPerkSlot = 0; loopPerkSlot < 2; loopPerkSlot++)
        {
            PlayerPrefs.SetInt("Data_Perk_" + perkLevel + "_" + loopPerkSlot, _player.Perks.SelectedPerks[perkLevel, loopPerkSlot]);
        }
    }
    #endregion

    #region SKINS

    /// <summary>
    /// Walks every category and type of the skin registry and sets each fore limb, body, hind limb
    /// and misc element's status from its saved key, capped by ValidateValue so values above 1
    /// become 0.
    /// </summary>
    void LoadAllSkinData()
    {
        foreach (MonsterSkinCategory skinCategory in PrefabsMonsterSkin.Link.Skin)
        {
            foreach (MonsterSkinTypeElement skinType in skinCategory.TypeElement)
            {
                for (int loopElement = 0; loopElement < skinType.ForeLimbs.Length; loopElement++)
                {
                    int savedStatus = ValidateValue(PlayerPrefs.GetInt(GetSkinDataKey(skinType.ForeLimbs[loopElement])), 1);
                    skinType.ForeLimbs[loopElement].Status = (MonsterSkinElement.eElementStatus)savedStatus;
                }
                for (int loopElement = 0; loopElement < skinType.Body.Length; loopElement++)
                {
                    int savedStatus = ValidateValue(PlayerPrefs.GetInt(GetSkinDataKey(skinType.Body[loopElement])), 1);
                    skinType.Body[loopElement].Status = (MonsterSkinElement.eElementStatus)savedStatus;
                }
                for (int loopElement = 0; loopElement < skinType.HindLimbs.Length; loopElement++)
                {
                    int savedStatus = ValidateValue(PlayerPrefs.GetInt(GetSkinDataKey(skinType.HindLimbs[loopElement])), 1);
                    skinType.HindLimbs[loopElement].Status = (MonsterSkinElement.eElementStatus)savedStatus;
                }
                for (int loopElement = 0; loopElement < skinType.Misc.Length; loopElement++)
                {
                    int savedStatus = ValidateValue(PlayerPrefs.GetInt(GetSkinDataKey(skinType.Misc[loopElement])), 1);
                    skinType.Misc[loopElement].Status = (MonsterSkinElement.eElementStatus)savedStatus;
                }
            }
        }

        LoadAllActualSkinElement();
    }

    /// <summary>
    /// The status is stored as its enum index; a negative index from GetEnumElementIndex means
    /// nothing is written.
    /// </summary>
    public void SaveSkinElement(MonsterSkinElement element)
    {
        int savedStatus = Helper.EnumUtil.GetEnumElementIndex(element.Status);
        if (savedStatus >= 0)
            PlayerPrefs.SetInt(GetSkinDataKey(element), savedStatus);
    }

    /// <summary>
    /// Save all skin elements
    /// </summary>
    void SaveAllSkinData()
    {
        foreach (MonsterSkinCategory skinCategory in PrefabsMonsterSkin.Link.Skin)
        {
            foreach (MonsterSkinTypeElement skinType in skinCategory.TypeElement)
            {
                for (int loopElement = 0; loopElement < skinType.ForeLimbs.Length; loopElement++)
                    SaveSkinElement(skinType.ForeLimbs[loopElement]);
                for (int loopElement = 0; loopElement < skinType.Body.Length; loopElement++)
                    SaveSkinElement(skinType.Body[loopElement]);
                for (int loopElement = 0; loopElement < skinType.HindLimbs.Length; loopElement++)
                    SaveSkinElement(skinType.HindLimbs[loopElement]);
            }
        }
    }

    /// <summary>
    /// Joins the element's category, part type, type and identifier with underscores; loading and
    /// saving use this same key.
    /// </summary>
    private string GetSkinDataKey(MonsterSkinElement element)
    {
        return element.Category + "_" + element.PartType + "_" + element.Type + "_" + element.Identifier;
    }

    /// <summary>
    /// Prefixes the skin slot name, for example Actual_Body.
    /// </summary>
    private string GetActualSkinDataKey(MonsterSkin.eSkinElement element)
    {
        return "Actual_" + element;
    }

    #endregion

    #region Money

    /// <summary>
    /// A missing key reads as 0.
    /// </summary>
    public int GetPlayerLVLPoints()
    {
        return PlayerPrefs.GetInt("Data_MoneyLVL");
    }

    /// <summary>
    /// Writes first, then raises OnLVLUpdated only when it has subscribers, so listeners read the
    /// new value.
    /// </summary>
    public void SetPlayerLVLPoints(int newLVLPoints)
    {
        PlayerPrefs.SetInt("Data_MoneyLVL", newLVLPoints);
        if (GameInterfaceDelegates.OnLVLUpdated != null)
            GameInterfaceDelegates.OnLVLUpdated();
    }

    /// <summary>
    /// Read-modify-write on the stored total: 3 stored plus 2 gives 5 and fires the update event.
    /// </summary>
    public void AddLVLPoints(int addLVLPoints)
    {
        SetPlayerLVLPoints(PlayerPrefs.GetInt("Data_MoneyLVL") + addLVLPoints);
    }

    /// <summary>
    /// Возвращает количество Очков жизни игрока.
    /// </summary>
    public int GetPlayerDNA()
    {
        return PlayerPrefs.GetInt("Data_MoneyDNA");
    }

    /// <summary>
    /// Same pattern as level points, raising OnDNAUpdated after the write.
    /// </summary>
    public void SetPlayerDNA(int newDNA)
    {
        PlayerPrefs.SetInt("Data_MoneyDNA", newDNA);
        if (GameInterfaceDelegates.OnDNAUpdated != null)
            GameInterfaceDelegates.OnDNAUpdated();
    }

    public void AddPlayerDNA(int addDNA)
    {
        SetPlayerDNA(PlayerPrefs.GetInt("Data_MoneyDNA") + addDNA);
    }
    #endregion

    #region Exp

    /// <summary>
    /// Возвращает текущий накопленный опыт игрока.
    /// </summary>
    public int GetPlayerExp()
    {
        return PlayerPrefs.GetInt("Data_Exp", 0);
    }

    /// <summary>
    /// Добавляет опыт игроку. Метод возвращает true, если уровень игрока был
    /// повышен после добавления опыта.
    /// </summary>
    public bool AddPlayerExp(int exp)
    {
        // Level is read before and after the write, so the comparison detects a rise caused by
        // this experience.
        int oldLevel = _player.GetPlayerLevel();
        PlayerPrefs.SetInt("Data_Exp", GetPlayerExp() + exp);

        if (_player.GetPlayerLevel() > oldLevel)
        {
            // One level point is granted and counted as received per call that raises the level.
            AddLVLPoints(1); 
            AddReceiveLVLPoints(1);
            int spendAccum = PlayerPrefs.GetInt("Data_AccumDNAforLevel");
            // Reports the new level (oldLevel + 1), current DNA, level points and the DNA
            // accumulated since the last level, then clears that accumulator so it restarts from
            // 0.
            Analytics.Link.LevelUP(oldLevel+1, GetPlayerDNA(), GetPlayerLVLPoints(), spendAccum);
            PlayerPrefs.DeleteKey("Data_AccumDNAforLevel"); //сброс аккумулятора
            AudioManager.Link.playLevelUP();
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Returns value when it is at most maximum and 0 otherwise; negatives pass through, so (5, 2)
    /// gives 0 and (-1, 2) gives -1.
    /// </summary>
    private int ValidateValue(int value, int maximum = 2)
    {
        int res = 0;
        if (value <= maximum)
        {
            res = value;
        }

        return res;
    }

    #region Abilities

    public void SaveSelectAbility()
    {
        PlayerPrefs.SetInt("Data_SelectedAbility", (int)_player.Abilities.selectedAbility);
    }

    public void LoadSelectAbility()
    {
        // A missing key gives 0, which casts to the eType value 0.
        _player.Abilities.selectedAbility = (Abilities.eType) PlayerPrefs.GetInt("Data_SelectedAbility");
    }

    #endregion

    #region Actual Skin Element

    /// <summary>
    /// Stores the player's current element for the given slot as category|type|index, such as
    /// 2|1|4; a slot with no matching case leaves the string empty and nothing is written.
    /// </summary>
    public void SaveActualSkinElement(MonsterSkin.eSkinElement elementType, ActiveMonsterSkinElement skinElement)
    {
        string valueElement = string.Empty;
        switch (elementType)
        {
            case MonsterSkin.eSkinElement.ForeLimbs:
                valueElement = (int)_player.Skin.GetForeLimbsIndex().SkinCategory + "|" + (int)_player.Skin.GetForeLimbsIndex().SkinType + "|" + _player.Skin.GetForeLimbsIndex().SkinIndex;
                break;
            case MonsterSkin.eSkinElement.Body:
                valueElement = (int)_player.Skin.GetBodyIndex().SkinCategory + "|" + (int)_player.Skin.GetBodyIndex().SkinType + "|" + _player.Skin.GetBodyIndex().SkinIndex;
                break;
            case MonsterSkin.eSkinElement.HindLimbs:
                valueElement = (int)_player.Skin.GetHindLimbsIndex().SkinCategory + "|" + (int)_player.Skin.GetHindLimbsIndex().SkinType + "|" + _player.Skin.GetHindLimbsIndex().SkinIndex;
                break;
            case MonsterSkin.eSkinElement.Misc:
                valueElement = (int)_player.Skin.GetMiscIndex().SkinCategory + "|" + (int)_player.Skin.GetMiscIndex().SkinType + "|" + _player.Skin.GetMiscIndex().SkinIndex;
                break;
        }
        if (valueElement.Length > 0)
        {
            PlayerPrefs.SetString(GetActualSkinDataKey(elementType), valueElement);
        }
    }

    /// <summary>
    /// For each skin slot, reads the saved category|type|index string and applies it only if the
    /// player owns that element, then rebuilds the skin once at the end.
    /// </summary>
    private void LoadAllActualSkinElement()
    {
        for (int loopElementType = 0; loopElementType < Helper.EnumUtil.GetCountEnumElements<MonsterSkin.eSkinElement>(); loopElementType++)
        {
            string savedValue = PlayerPrefs.GetString(GetActualSkinDataKey((MonsterSkin.eSkinElement)loopElementType));
            string[] spltSavedValue = savedValue.Split('|');
            // A missing key gives an empty string, which splits into one part and is skipped,
            // leaving the current active element.
            if (spltSavedValue.Length < 3)
            {
                continue;
            }

            int[] parsedValue = new int[spltSavedValue.Length];
            for (int loopParse = 0; loopParse < parsedValue.Length; loopParse++)
            {
                parsedValue[loopParse] = 0;
                // A part that fails to parse stays 0, so 1|x|3 becomes category 1, type 0, index
                // 3.
                int.TryParse(spltSavedValue[loopParse], out parsedValue[loopParse]);
            }

            if (_player.Skin.IsElementBought((MonsterSkin.eSkinElement)loopElementType,
                (MonsterSkin.eSkinCategory)parsedValue[0], (MonsterSkin.eSkinType)parsedValue[1], parsedValue[2]))
            {
                _player.Skin.ActiveSkinElement[loopElementType].SkinCategory = (MonsterSkin.eSkinCategory)parsedValue[0];
                _player.Skin.ActiveSkinElement[loopElementType].SkinType = (MonsterSkin.eSkinType)parsedValue[1];
                _player.Skin.ActiveSkinElement[loopElementType].SkinIndex = parsedValue[2];
            }
        }
        _player.Skin.UpdateSkin(false);
    }

    #endregion

    /// <summary>
    /// OpenLevel(0) runs on every call; the rest runs only until the FirstStart flag is stored as
    /// 1.
    /// </summary>
    public void LoadFirstStartData()
    {
        _player.Perks.OpenLevel(0);
        if (PlayerPrefs.GetInt("FirstStart") == 1)
        {
            return;
        }
        // The flag is set before the defaults, so a second call returns early even within the same
        // session.
        PlayerPrefs.SetInt("FirstStart", 1);
        PlayerPrefs.SetInt("Data_MoneyDNA", 0);
        PlayerPrefs.SetInt("Data_MoneyLVL", 0);
        PlayerPrefs.SetInt("Data_Exp", 0);
        PlayerPrefs.SetInt("Settings_Sound", 1);
        if (VersionControl.Version == VersionControl.eVersion.Premium)
        {
            // Premium overwrites the zero balances just written and adds one to each of three
            // lootbox counters.
            PlayerPrefs.SetInt("Data_MoneyDNA", 2000);
            PlayerPrefs.SetInt("Data_MoneyLVL", 2);
            PlayerPrefs.SetInt("CountLootbox_0", 1);
            PlayerPrefs.SetInt("CountLootbox_1", 1);
            PlayerPrefs.SetInt("CountLootbox_2", 1);
        }

        // Gives the body, fore limb and hind limb start kit elements and the Strengthening
        // ability.
        _player.Skin.GiveSkinElement(PrefabsMonsterSkin.Link.GetStartKitElement(MonsterSkin.eSkinElement.Body));
        _player.Skin.GiveSkinElement(PrefabsMonsterSkin.Link.GetStartKitElement(MonsterSkin.eSkinElement.ForeLimbs));
        _player.Skin.GiveSkinElement(PrefabsMonsterSkin.Link.GetStartKitElement(MonsterSkin.eSkinElement.HindLimbs));
        _player.Abilities.GiveAbility(Abilities.eType.Strengthening);

    }

    /// <summary>
    /// Running total of all level points granted, kept apart from the spendable balance in
    /// Data_MoneyLVL.
    /// </summary>
    public void AddReceiveLVLPoints(int countReceive)
	{
		PlayerPrefs.SetInt("Data_ReceivedLVLPoints", PlayerPrefs.GetInt("Data_ReceivedLVLPoints") + countReceive);
	}

	public int GetReceivedLVLPoints()
	{
		return PlayerPrefs.GetInt("Data_ReceivedLVLPoints");
	}
}
