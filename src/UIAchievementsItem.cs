using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// Row for one achievement in the list. AchievType has to be set in the Inspector for GrabBonus to
/// claim the right bonus.
/// </summary>
public class UIAchievementsItem : MonoBehaviour
{

	public Text txtName;
	public Text txtDescription;

	public Image imgBackAchiev;
	public Image imgBackIcon;
	public Image imgIcon;
	public Image imgBackAward;
	public Image imgAward;
	public Text txtPickUp;

	public Achievement.eType AchievType;
	public List<Image> imgProgressItems;

	public void GrabBonus()
	{
		AchievementsManager.Link.GrabAchievementBonus(AchievType);
		UpdateItem();
	}

	/// <summary>
	/// Shows the first goal not yet reached (the last once all are), the goals reached and whether
	/// their bonus waits to be grabbed.
	/// </summary>
	public void UpdateItem()
	{
		AchievementsManager manager = AchievementsManager.Link;
		int reachedLevels = manager.GetCountReachedLevels(AchievType);
		int countLevels = manager.GetAchievement(AchievType).Goals.Length;

		txtName.text = manager.GetName(AchievType);
		txtDescription.text = manager.GetDescription(AchievType, Mathf.Clamp(reachedLevels, 0, countLevels - 1));
		imgIcon.sprite = manager.GetIcon(AchievType);
		for (int i = 0; i < imgProgressItems.Count; i++)
		{
			imgProgressItems[i].gameObject.SetActive(i < reachedLevels);
		}
		txtPickUp.gameObject.SetActive(reachedLevels > manager.GetCountPaidLevels(AchievType));
	}
}
