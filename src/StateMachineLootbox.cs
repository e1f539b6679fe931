using UnityEngine;

/// <summary>
/// Attached to Animator states. Each entry into an Idle-tagged state notifies the lootbox
/// controller.
/// </summary>
public class StateMachineLootbox : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (stateInfo.IsTag("Idle"))
			MI_Menu.Link.OpenLootbox.OnLootboxtStartIdleAnimation();
	}
}
