/*
 * Shows the achievements menu and calls UpdateItem on every item each time Show runs.
 */
using UnityEngine;

public class MI_MenuAchievements : MonoBehaviour, IMenu
{
    public UIAchievementsItem[] Items;

    public void Show()
    {
        gameObject.SetActive(true);
        foreach (UIAchievementsItem item in Items)
        {
            item.UpdateItem();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
