/*
 * Pops up a notification panel for earned achievements, completed round tasks and new ranks, each
 * DelegatesManager event filling the panel and starting the Show animation. The panel hides itself
 * 3.5 seconds after showing. Achievements arriving while a notification is visible wait in a list
 * until ShowNextAchievInQuaue is called; task and rank events replace the current content at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;

/// <summary>
/// A pending achievement and the level whose description is shown.
/// </summary>
internal class AchievementVisibleQueue
{
	public Achievement.eType Type;
	public int Level;

	public AchievementVisibleQueue(Achievement.eType type, int Level)
	{
		this.Type = type;
		this.Level = Level;
	}
}
public class UINotification : MonoBehaviour
{
	private const float HideTime = 3.5f;

	public Sprite sprBackIcon;

	[Space(10)]
	public Image backIcon;
	public Image Icon;
	public Text Name;
	public Text Description;
	public Image OkIcon;

	private Animator animator;
	private bool IsAlreadyVisible = false;
	/// <summary>
	/// int.MaxValue means no pending hide, far above HideTime.
	/// </summary>
	private float autoHideTimer = int.MaxValue;
	private List<AchievementVisibleQueue> QuaueOnVisible = new List<AchievementVisibleQueue>();

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	private void Show(Achievement.eType Achiev, int level)
	{

		backIcon.gameObject.SetActive(true);
		// Sibling order sets draw order: index 2 draws the tick after the first two siblings,
		// while index 0 draws it behind the rest.
		OkIcon.transform.SetSiblingIndex(2);

		backIcon.sprite = sprBackIcon;
		Name.text = AchievementsManager.Link.GetName(Achiev);
		Description.text = AchievementsManager.Link.GetDescription(Achiev,level);
		Icon.sprite = AchievementsManager.Link.GetIcon(Achiev);

		PlayShowAnimation();
	}

	private void Show(ActualTask task)
	{
		backIcon.gameObject.SetActive(false);
		OkIcon.transform.SetSiblingIndex(0);

		Name.text = "COMPLETED";
		Description.text = RoundTasksManager.Link.GetDescription(task);
		

		PlayShowAnimation();
	}
	
	private void Show(int newRank)
	{
		backIcon.gameObject.SetActive(true);
		OkIcon.transform.SetSiblingIndex(2);
		
		backIcon.sprite = RanksAndPerksManager.Link.sprRanksBack.Available;
		Icon.sprite = RanksAndPerksManager.Link.sprRanksIcon[newRank].Active;
		
		Name.text = "CONGRATULATION";
		Description.text = "You have received a new rank";

		PlayShowAnimation();
	}

	private void PlayShowAnimation()
	{
		gameObject.SetActive(true);
		animator.SetTrigger("Show");
		autoHideTimer = HideTime;
		IsAlreadyVisible = true;
	}

	public void Hide()
	{
		if (!IsAlreadyVisible)
		{
			return;
		}
		animator.SetTrigger("Hide");
		// Resetting the timer keeps Update from calling Hide again until the next show.
		autoHideTimer = int.MaxValue;
		IsAlreadyVisible = false;
	}

	void Update()
	{
		autoHideTimer -= Time.deltaTime;
		if (autoHideTimer <= 0 && autoHideTimer <= HideTime)
		{
			Hide();
		}
	}

	public void ShowNextAchievInQuaue()
	{
		// Takes only the oldest entry; the break right after Remove ends the loop before the
		// changed list is enumerated again, and an empty list does nothing.
		foreach(AchievementVisibleQueue achiev in this.QuaueOnVisible)
		{
			Show(achiev.Type, achiev.Level);
			this.QuaueOnVisible.Remove(achiev);
			break;
		}
	}

	private void OnPlayerReceivedAchievement(Achievement.eType Achiev, int level)
	{
		if (!IsAlreadyVisible)
			Show(Achiev, level);
		else
			QuaueOnVisible.Add(new AchievementVisibleQueue(Achiev, level));
	}

	void OnEnable()
	{
		DelegatesManager.OnPlayerReceivedAchievement += OnPlayerReceivedAchievement;
		// The method group Show binds to the overload matching each event's parameters.
		DelegatesManager.OnPlayerCompletedTask += Show;
		DelegatesManager.OnPlayerReceivedRank += Show;
	}

	void OnDisable()
	{
		DelegatesManager.OnPlayerReceivedAchievement -= OnPlayerReceivedAchievement;
		DelegatesManager.OnPlayerCompletedTask -= Show;
		DelegatesManager.OnPlayerReceivedRank -= Show;
	}

}
