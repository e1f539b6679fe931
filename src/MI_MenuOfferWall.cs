/*
 * Shows a two-panel offer menu that alternates between a free reward for watching a rewarded video
 * and a paid in-app offer. A PlayerPrefs counter read in Show picks the panel: shows 0 and 1 fill
 * the ad panel from PrizeForAds, shows 2 and 3 fill the purchase panel from PrizeIAP, and the
 * counter then wraps to 0. The ad path saves the chosen prize index in PlayerPrefs before the
 * video starts, and the reward callback reads it back to credit the player. The purchase path
 * hands the product identifier to the InAppManager.
 */
using Helper;
using IAP;
using OfferWall;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Menu: In this menu, the player can receive various rewards for watching a video or buying.
/// </summary>
public class MI_MenuOfferWall : MonoBehaviour, IMenu
{
    /// <summary>
    /// Reference to the InAppManager to be able to buy certain items for real money that can be bought in this menu.
    /// </summary>
    public InAppManager IAPManager;
    /// <summary>
    /// Pool of rewards for watching a video; an entry's array index is its ID, which adsRewardPrize
    /// uses to look it up again.
    /// </summary>
    public PrizeForAds[] PrizeForAds;
    public PrizeIAP[] PrizeIAP;
    /// <summary>
    /// Index 0 is the ad-reward panel and index 1 the purchase panel; Show uses both, so the array
    /// needs at least two entries.
    /// </summary>
    public SubMenu[] SubMenu;

    /// <summary>
    /// Hide this menu.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Show this menu and generate new rewards.
    /// </summary>
    public void Show()
    {
        // Counts an offer wall view through Analytics before any sub-menu is built.
        Analytics.Link.ShowOfferWall();

        gameObject.SetActive(true);
        // Both panels start hidden so that only the one chosen below is visible.
        SubMenu[0].Menu.SetActive(false);
        SubMenu[1].Menu.SetActive(false);

        // A missing key reads as 0, so the first show picks the ad panel.
        if (PlayerPrefs.GetInt("OfferWall_CountShow") < 2)
        {
            PrizeForAds prize = GetRandomPrizeForAds();
            SubMenu[0].Menu.SetActive(true);
            // The size is set on every show because the lootbox case below enlarges it to 120 for
            // a bare icon.
            SubMenu[0].Text.fontSize = 56;

            if (prize.Type == OfferWall.PrizeForAds.PrizeType.DNA)
            {
                SubMenu[0].Text.text = prize.Count + " <sprite name=DNAIcon>";
            }
            else if (prize.Type == OfferWall.PrizeForAds.PrizeType.LVLPoint)
            {
                SubMenu[0].Text.text = prize.Count + " <sprite name=LVLIcon>";
            }
            else
            {
                SubMenu[0].Text.text = " <sprite name=Lootbox2>";
                SubMenu[0].Text.fontSize = 120;
            }

            // Clears listeners from earlier shows so one click triggers only the current prize.
            SubMenu[0].ActionButton.onClick.RemoveAllListeners();
            SubMenu[0].ActionButton.onClick.AddListener(() => OnClickGetPrize(prize.ID));
        }
        else if (PlayerPrefs.GetInt("OfferWall_CountShow") < 4)
        {
            PrizeIAP prize = GetRandomPrizeIAP();
            SubMenu[1].Menu.SetActive(true);

            if (prize.Type == OfferWall.PrizeIAP.PrizeType.DNA)
            {
                SubMenu[1].Text.text = prize.Count + " DNA";
            }
            else if (prize.Type == OfferWall.PrizeIAP.PrizeType.LVLPoint)
            {
                SubMenu[1].Text.text = prize.Count + " LVL";
            }
            else
            {
                SubMenu[1].Text.text = prize.Count + " lootboxes";
            }

            SubMenu[1].Image.sprite = prize.Icon;

            SubMenu[1].ActionButton.onClick.RemoveAllListeners();
            SubMenu[1].ActionButton.onClick.AddListener(() => OnClickBuyPrize(prize.Identifier));
        }

        // Trace: the counter goes 0, 1, 2, 3, and at 3 the key is deleted so the next show reads 0
        // again, giving two ad offers and then two purchase offers per cycle.
        if (PlayerPrefs.GetInt("OfferWall_CountShow") == 3)
        {
            PlayerPrefs.DeleteKey("OfferWall_CountShow");
        }
        else
        {
            PlayerPrefs.SetInt("OfferWall_CountShow", PlayerPrefs.GetInt("OfferWall_CountShow") + 1);
        }
    }

    private PrizeForAds GetRandomPrizeForAds()
    {
        PrizeForAds temp;

        List<int> chancesArray = new List<int>();

        // Every entry gets the same weight of 10, so no prize is favoured over another.
        for (int i = 0; i < PrizeForAds.Length; i++)
        {
            chancesArray.Add(10);
        }

        int randomElementIndex = RandomDistrib.GetRandomElementIndex(chancesArray);

        temp = PrizeForAds[randomElementIndex];
        // Records the picked index so the button listener can pass it to OnClickGetPrize.
        temp.ID = randomElementIndex;

        return temp;
    }

    private PrizeIAP GetRandomPrizeIAP()
    {
        PrizeIAP temp;

        List<int> chancesArray = new List<int>();

        for (int i = 0; i < PrizeIAP.Length; i++)
        {
            chancesArray.Add(10);
        }

        int randomElementIndex = RandomDistrib.GetRandomElementIndex(chancesArray);

        temp = PrizeIAP[randomElementIndex];
        temp.ID = randomElementIndex;

        return temp;
    }

    public void OnClickGetPrize(int prizeID)
    {
        Analytics.Link.ClickOfferWall(0);
        // Saved in PlayerPrefs so the rewarded-video callback, which takes no arguments, knows
        // which prize to grant.
        PlayerPrefs.SetInt("OfferWall_Prize", prizeID);
        Hide();

        // In the editor the reward is granted at once without showing a video.
        if (Application.isEditor)
        {
            adsRewardPrize();
        }
        else
        {
            AdsManager.Instance.ShowRewardedVideo(adsRewardPrize);
        }
    }

    private void adsRewardPrize()
    {
        int activeOfferWallIndex = PlayerPrefs.GetInt("OfferWall_Prize");

        // Rejects a stored index outside the pool, e.g. -1 or a value not smaller than
        // PrizeForAds.Length.
        if (activeOfferWallIndex < 0 || activeOfferWallIndex >= PrizeForAds.Length)
        {
            return;
        }

        // The player is found through its Player tag at the moment the reward is granted.
        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        PrizeForAds temp = PrizeForAds[activeOfferWallIndex];

        if (temp.Type == OfferWall.PrizeForAds.PrizeType.DNA)
        {
            player.PlayerData.AddPlayerDNA(temp.Count);
        }
        else if (temp.Type == OfferWall.PrizeForAds.PrizeType.LVLPoint)
        {
            player.PlayerData.AddLVLPoints(temp.Count);
        }
        else if (temp.Type == OfferWall.PrizeForAds.PrizeType.Lootbox2)
        {
            player.LootboxData.Give(LootboxManager.eType.Type2);
        }
    }

    public void OnClickBuyPrize(string identifier)
    {
        // 1 marks a purchase click, against 0 for the ad click.
        Analytics.Link.ClickOfferWall(1);

        IAPManager.BuyProductID(identifier);
    }
}
