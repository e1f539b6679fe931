using UnityEngine;

public class MI_MenuAchievements : MonoBehaviour, IMenu
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
