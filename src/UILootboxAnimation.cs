/*
 * Plays the lootbox reward animation whenever the player receives a lootbox, swapping in that
 * type's mesh, and hides it again three seconds later from Update. Lootbox types are 1-based here:
 * the received enum value plus one.
 */
using UnityEngine;

public class UILootboxAnimation : MonoBehaviour
{
    public int DEBUGlbtype = 1;

    public SkinnedMeshRenderer meshrenderer3DLootbox;

    public Animator animVisual3DLootbox;
    public Animator animInterface;

    private float hideTimer;
    private bool isShow;
    private int showType;

    void OnEnable()
    {
        DelegatesManager.OnPlayerReceivedLootbox += VisualGiveLootbox;
    }

    void OnDisable()
    {
        DelegatesManager.OnPlayerReceivedLootbox -= VisualGiveLootbox;
    }

    void Update()
    {
        if (hideTimer > 0) hideTimer -= Time.deltaTime;
        // Hides once when the timer has run out while shown; clearing isShow stops repeated calls.
        if (hideTimer <= 0 && isShow) 
        {
            HideGetLootbox(showType);
        }
    }

    private void VisualGiveLootbox(LootboxManager.eType type)
    {
        ShowGetLootbox(((int)type) + 1);
    }

    public void ShowGetLootbox(int lootboxType)
    {
        // The 1-based type picks meshLootbox entry lootboxType - 1.
        meshrenderer3DLootbox.sharedMesh = LootboxManager.Link.meshLootbox[lootboxType - 1];

        animVisual3DLootbox.gameObject.SetActive(true);
        animVisual3DLootbox.SetTrigger("Show");

        animInterface.SetTrigger("ShowGetLootbox");

        showType = lootboxType;
        isShow = true;

        hideTimer = 3;
    }

    public void HideGetLootbox(int lootboxType)
    {
        // Only types 1 to 3 have hide triggers, HideType1 to HideType3; other values return
        // without clearing isShow.
        if (lootboxType < 1 || lootboxType > 3)
        {
            return;
        }

        animVisual3DLootbox.SetTrigger("HideType" + lootboxType);
        animInterface.SetTrigger("HideGetLootbox");

        isShow = false;
    }

    public void UIPulseLootbox()
    {
        animInterface.SetTrigger("PulseLootbox" + showType);
        DelegatesManager.OnLootboxIconPulsed();
    }
}
