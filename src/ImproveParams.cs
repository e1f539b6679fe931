/*
 * Keeps a level for each improvement parameter of a player. The constructor presets every type to
 * 0, so lookups never miss, and each change is saved through PlayerData.
 */
using System.Collections.Generic;

public class ImproveParams
{
    public enum ImproveParamTypes
    {
        Speed,
        Damage
    }

    public Dictionary<ImproveParamTypes, int> ImproveParam = new Dictionary<ImproveParamTypes, int>();

    private Player _player;

    public ImproveParams(Player player)
    {
        _player = player;
        // Casting 0..count-1 covers every member only while the enum keeps its default values
        // starting at 0.
        for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<ImproveParamTypes>(); i++)
        {
            ImproveParam[(ImproveParamTypes)i] = 0;
        }
    }

    public int GetImproveParam(ImproveParamTypes type)
    {
        return ImproveParam[type];
    }

    public void SetImproveParam(ImproveParamTypes type, int value)
    {
        ImproveParam[type] = value;
        _player.PlayerData.SavePlayerImproveParams();
    }
}
