using UnityEngine;

/// <summary>
/// Holds the player and the menus, set in the Inspector.
/// </summary>
public class MI_Menu : MonoBehaviour
{
    public static MI_Menu Link { get; private set; }

    public Player player;
    public MI_MenuOpenChest OpenChest;
    public MI_MenuOpenLootbox OpenLootbox;
    public MI_MenuStore Store;
    public MI_MenuAchievements Achievements;

    void Awake()
    {
        Link = this;
    }
}
