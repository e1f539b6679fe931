public class Abilities
{
    public enum eType
    {
        Strengthening
    }

    /// <summary>
    /// Indexed by eType: 1 when the ability is owned, 0 when not.
    /// </summary>
    public int[] AbilityStatus = new int[Helper.EnumUtil.GetCountEnumElements<eType>()];
    public eType selectedAbility;

    private Player _player;

    public Abilities(Player player)
    {
        _player = player;
    }

    public void GiveAbility(eType type)
    {
        AbilityStatus[(int)type] = 1;
        _player.PlayerData.SavePlayerAbilities();
    }

    /// <summary>
    /// Moves the selection to the first owned ability when the selected one is not owned.
    /// </summary>
    public void UpdateAbilitiesStatus()
    {
        if (AbilityStatus[(int)selectedAbility] == 1)
        {
            return;
        }

        for (int i = 0; i < AbilityStatus.Length; i++)
        {
            if (AbilityStatus[i] == 1)
            {
                selectedAbility = (eType)i;
                return;
            }
        }
    }
}
