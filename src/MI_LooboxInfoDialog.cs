using UnityEngine;

/// <summary>
/// Asks before opening all loot boxes at once.
/// </summary>
public class MI_LooboxInfoDialog : MonoBehaviour
{
    public void ShowDialog()
    {
        gameObject.SetActive(true);
    }

    public void ClickOnConfirm()
    {
        gameObject.SetActive(false);
        MI_Menu.Link.OpenLootbox.AutoOpenAllLootboxes();
    }

    public void ClickOnCancel()
    {
        gameObject.SetActive(false);
        // ClickOnOpenAllLootboxes cleared the box mesh before showing this dialog.
        MI_Menu.Link.OpenLootbox.UpdateLootboxMesh();
    }
}
