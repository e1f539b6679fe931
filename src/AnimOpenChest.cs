/*
 * Drives the chest Animator through triggers and forwards the prize-card animation event to the
 * menu's open-chest controller. Start caches both, so the other methods rely on it having run.
 * Only AnimationResetToDefault checks for a missing Animator.
 */
using UnityEngine;

public class AnimOpenChest : MonoBehaviour
{

    private Animator animator;

    private MI_MenuOpenChest Controller;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();

        Controller = MI_Menu.Link.OpenChest;
    }

    public void AnimationOpenChest()
    {
        animator.SetTrigger("OpenChest");
    }

    public void AnimationMoveChest()
    {
        // While the move-tagged state is playing the trigger is skipped, so repeated calls do not
        // queue a second move.
        if (IsChestMoving()) return;

        animator.SetTrigger("MoveChest");
    }

    public void AnimationResetToDefault()
    {
        if(animator == null)
            return;

        // Resets only when layer 0 is outside an Idle-tagged state.
        if (!animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
        {
            animator.SetTrigger("ResetToDefault");
        }
    }

    public void Event_OnShowedPrizeCard()
    {
        Controller.OnPrizeCardShowed();
    }

    public bool IsChestMoving()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("MoveChest"))
            return true;

        return false;
    }

}
