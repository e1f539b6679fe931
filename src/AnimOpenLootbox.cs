/*
 * Wraps the lootbox Animator. Menu code fires triggers to move the box, show and hide the prize
 * card and hide the box, and reads state tags to learn where the animation is. Animation events
 * call back into the menu's open-lootbox controller, which drives the opening sequence. The pulse
 * methods also grant the current prize from LootboxManager. Start caches the Animator and
 * controller, so the methods need it to have run.
 */
using UnityEngine;

public class AnimOpenLootbox : MonoBehaviour {

	private MI_MenuOpenLootbox Controller;

	public Animator animator;
	public bool IsOpened = false;

	// Use this for initialization
	void Start () {
		// Replaces any Animator assigned in the inspector with the one on this object.
		animator = GetComponent<Animator>();

		Controller = MI_Menu.Link.OpenLootbox;
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void AnimationMoveLootbox()
	{
		if (IsLootboxMoving()) return;

		animator.SetTrigger("MoveLootbox");
		// IsOpened is set as soon as the move trigger fires. Nothing in this class clears it.
		IsOpened = true;
	}

	public void AnimationHideLootbox()
	{		
		animator.SetTrigger("HideLootbox");
	}

	public void AnimationShowCard()
	{
		// Skips the trigger while a ShowCard-tagged state plays, so a second call cannot restart
		// the card.
		if (IsLootboxShowingCard()) return;

		animator.SetTrigger("ShowPrizeCard");
	}

	public void Event_PrizeCardShowed()
	{
		// The idle-card trigger is set before the controller is notified.
		animator.SetTrigger("IdlePrizeCard");

		Controller.OnPrizeCardShowed();
	}

	public void AnimationHideCardDNA()
	{
		animator.SetTrigger("HidePrizeCardDNA");
	}

	public void AnimationHideCardLVLPoints()
	{
		animator.SetTrigger("HidePrizeCardLVL");
	}

	public void AnimationHideCardSkinElement()
	{
		animator.SetTrigger("HidePrizeCardElement");
	}

	public void UIPulseDNA()
	{
		DelegatesManager.OnPulseUIElement("DNA");

		// Each pulse method grants the prize type that matches its UI element, using the value
		// LootboxManager returns at that moment.
		Controller.data.GivePrize(LootboxManager.ePrizeType.DNA, 
			LootboxManager.Link.GetActualPrizeValue());
	}

	public void UIPulseLVLPoints()
	{
		DelegatesManager.OnPulseUIElement("LVLPoints");

		Controller.data.GivePrize(LootboxManager.ePrizeType.LVLPoints,
			LootboxManager.Link.GetActualPrizeValue());
	}

	public void UIPulseStoreButton()
	{
		DelegatesManager.OnPulseUIElement("StoreButton");

		Controller.data.GivePrize(LootboxManager.ePrizeType.SkinElement,
			LootboxManager.Link.GetActualPrizeValue());
	}

	public bool IsLootboxMoving()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("MoveLootbox"))
			return true;

		return false;
	}

	public bool IsLootboxIdle()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
			return true;

		return false;
	}

	public bool IsLootboxShowingCard()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("ShowCard"))
			return true;

		return false;
	}

	public bool IsLootboxHideCard()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("HidePrizeCard"))
			return true;

		return false;
	}

	public bool IsLootboxHided()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("HideLootbox"))
			return true;

		return false;
	}

	//CALLBACKS
	public void Event_LootboxStopMoving()
	{
		Controller.OnLootboxStopMoving();
	}

	public void Event_PrizeCardHided()
	{
		Controller.OnPrizeCardHided();
	}

	public void Event_OnLootboxHided()
	{
		Controller.SetLootboxMesh(-1);
	}

	public void Event_StartMainIdleAnimation()
	{
		Controller.OnStartMainIdleAnimation();
	}
}
