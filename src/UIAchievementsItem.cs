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
	}
}
