public class Perks
{
    /// <summary>
    /// Indexed [level, slot]: 0 closed, 1 open to choose, 2 chosen.
    /// </summary>
    public int[,] SelectedPerks = new int[RanksAndPerksManager.MAX_COUNT_PERKS, 2];

    private Player _player;

    public Perks(Player player)
    {
        _player = player;
    }

    /// <summary>
    /// Opens the closed slots of the level that have a perk; a slot with an empty description
    /// stays closed.
    /// </summary>
    public void OpenLevel(int level)
    {
        for (int slot = 0; slot < SelectedPerks.GetLength(1); slot++)
        {
            if (SelectedPerks[level, slot] == 0 && !string.IsNullOrEmpty(RanksAndPerksManager.GetPerkDescription(level, slot)))
            {
                SelectedPerks[level, slot] = 1;
            }
        }
        _player.PlayerData.SavePerks(level);
    }

    /// <summary>
    /// True when the "+1 chest" perk (level 1, slot 0) is chosen.
    /// </summary>
    public bool IsHaveAdditionalChest()
    {
        return SelectedPerks[1, 0] == 2;
    }
}
