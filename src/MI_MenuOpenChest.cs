/*
 * Runs the bonus-chest screen, a variant of the lootbox screen that replaces its open flow with a
 * single chest tap. Show arms the chest when the daily reward is due; TapToChest rolls a prize
 * into PlayerPrefs, restarts the daily timer and plays the open animation. When the prize card has
 * been shown, OnPrizeCardShowed credits the prize and shows one follow-up button: a free extra
 * chest from a perk, a rewarded ad, or a link to the store. Either extra-chest path ends in
 * adsRewardChestForAds, which re-arms and closes the chest for another tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class MI_MenuOpenChest : MI_MenuOpenLootbox
{
    public GameObject objChest;
    public Camera SceneCamera;

    private AnimOpenChest AnimatorChest;
    public GameObject objAdsButton;
    public GameObject objAdditButton;
    public GameObject objStoreButton;
    Player _player;
    /// <summary>
    /// Blocks repeat taps until ResetChestStatus closes the chest again.
    /// </summary>
    bool isOpened;
    /// <summary>
    /// Set once an ad is requested, so the ad button is offered at most once per Show.
    /// </summary>
    bool isHasWatchedAds;    
    bool isCanOpenChest;

    void Awake()
    {
        // The chest's animation controller sits on objActionObject, a field of the base class.
        AnimatorChest = objActionObject.GetComponent<AnimOpenChest>();
        objAdsButton.SetActive(false);
        objStoreButton.SetActive(false);
        objAdditButton.SetActive(false);
    }

    void Start()
    {
        txtInformationText.gameObject.SetActive(true);
    }

    public override void Show()
    {
        // This override does not call the base Show, so the base flags and LootboxCamera are left
        // alone and SceneCamera is used instead.
        _player = MI_Menu.Link.player;
        this.gameObject.SetActive(true);
        SceneCamera.gameObject.SetActive(true);
        txtInformationText.gameObject.SetActive(true);
        isOpened = false;
        AnimatorChest.AnimationResetToDefault();
        isHasWatchedAds = false;

        // isCanOpenChest is not cleared in Show but in TapToChest, so a granted chest waits until
        // it is opened and the next one needs the daily reward, the perk or an ad.
        if (DailyRewardController.Instance.CanRewardNow()) { 
            isCanOpenChest = true;
        }
    }

    public override void Hide()
    {
        this.gameObject.SetActive(false);
        SceneCamera.gameObject.SetActive(false);

        // Hands any prize in progress to data, as the base Hide would, since this override does
        // not call it.
        if (data != null)
        {
            data.GivePrizeAheadOfTime();
        }
    }

    public void GivePrize()
    {
        // The stored type is checked against the enum size before it is cast.
        if (PlayerPrefs.GetInt("LootboxPrize_Type") > Helper.EnumUtil.GetCountEnumElements<LootboxManager.ePrizeType>())
        {
            return;
        }

        LootboxManager.ePrizeType prizetype = (LootboxManager.ePrizeType)PlayerPrefs.GetInt("LootboxPrize_Type");
        int value = PlayerPrefs.GetInt("LootboxPrize_Value");

        // -1 is the marker ResetPrizeValue writes, so a prize already credited is not credited
        // again.
        if (value == -1)
        {
            return;
        }

        switch (prizetype)
        {
            case LootboxManager.ePrizeType.DNA:
                _player.PlayerData.AddPlayerDNA(value);
                break;
            case LootboxManager.ePrizeType.LVLPoints:
                _player.PlayerData.AddLVLPoints(value);
                // LVL points are added both to the balance and to a received total.
                _player.PlayerData.AddReceiveLVLPoints(value);
                break;
            case LootboxManager.ePrizeType.SkinElement:
                // Skin prizes use the part and element that GeneratePrize saved in LootboxManager,
                // add the value as a discount toward that element, then clear the saved element.
                MonsterSkin.eSkinElement partType = LootboxManager.Link.GetActualSkinPart();
                ActiveMonsterSkinElement element = LootboxManager.Link.GetActualPrizeSkinElement();
                _player.LootboxData.AddSkinElementDiscount(partType, element, value);
                LootboxManager.Link.ResetActualPrizeSkinElement();
                break;
        }

        ResetPrizeValue();
    }

    public void ClickOnButtonRewardMoreChest()
    {
        // The perk chest is free once the stored unix time has passed; a missing key reads as 0,
        // so the first use is available at once.
        if (_player.Perks.IsHaveAdditionalChest() && PlayerPrefs.GetInt("Ranks_AdditionalChestTime") < TimeManager.GetUnixTime())
        {
            // Starts a one-hour cooldown (3600 seconds) and grants the chest without an ad.
            PlayerPrefs.SetInt("Ranks_AdditionalChestTime", TimeManager.GetUnixTime() + 3600);
            adsRewardChestForAds();
        }
        else
        {
            // Otherwise a rewarded video grants the chest through the callback.
            AdsManager.Instance.ShowRewardedVideo(adsRewardChestForAds);
            isHasWatchedAds = true;
        }

        // All follow-up buttons are hidden whichever path was taken.
        objAdsButton.SetActive(false);
        objStoreButton.SetActive(false);
        objAdditButton.SetActive(false);
    }

    public void ClickOnButtonBackToStore()
    {
        MI_Menu.Link.Store.Show();
        MI_Menu.Link.Store.ShowSkinPanelTab(0);
        MI_Menu.Link.OpenChest.Hide();
        AudioManager.Link.playButtonClick();
    }

    public void adsRewardChestForAds()
    {
        isCanOpenChest = true;
        ResetChestStatus();
    }

    public void TapToChest()
    {
        if (isOpened)
        {
            return;
        }

        if (!isCanOpenChest)
        {
            return;
        }

        GeneratePrize();

        // The daily reward is consumed by this tap even when the chest was armed by the perk or an
        // ad.
        DailyRewardController.Instance.ResetNextRewardTime();
        AnimatorChest.AnimationMoveChest();
        txtInformationText.gameObject.SetActive(false);
        DelegatesManager.OnPlayerOpenedBonusChest();
        isOpened = true;
        isCanOpenChest = false;
    }

    void GeneratePrize()
    {
        // The int overload excludes the upper bound, so chance is 0 to 100: 0–69 gives DNA, 70–89
        // a skin element, 90–100 one LVL point.
        int chance = Random.Range(0, 100 + 1);

        GeneratedSkinElement recievedSkinElement = MonsterSkin.GenerateRandomSkinElement();
        ActiveMonsterSkinElement element = recievedSkinElement.element;
        MonsterSkin.eSkinElement partType = recievedSkinElement.partType;

        // With no skin element available the 70–89 band falls back to DNA; e.g. chance 85 and a
        // null element gives DNA.
        if (chance < 70 || (chance < 90 && element == null))
        {
            PlayerPrefs.SetInt("LootboxPrize_Type", (int)LootboxManager.ePrizeType.DNA);
            // Integer Random.Range gives 1000 to 1999.
            PlayerPrefs.SetInt("LootboxPrize_Value", Random.Range(1000, 2000));
        }
        else if (chance < 90)
        {
            PlayerPrefs.SetInt("LootboxPrize_Type", (int)LootboxManager.ePrizeType.SkinElement);
            // Gives 3 to 5 units toward the generated skin element.
            PlayerPrefs.SetInt("LootboxPrize_Value", Random.Range(3, 6));
            LootboxManager.Link.SetActualPrizeSkinElement(partType, element);
        }
        else if (chance <= 100)
        {
            PlayerPrefs.SetInt("LootboxPrize_Type", (int)LootboxManager.ePrizeType.LVLPoints);
            PlayerPrefs.SetInt("LootboxPrize_Value", 1);
        }

        // Fills the prize card through the base UpdateCardInfo before the card is shown.
        UpdateCardInfo();
    }

    public void ResetPrizeValue()
    {
        // A value of -1 together with a missing type key marks that no prize is pending.
        PlayerPrefs.SetInt("LootboxPrize_Value", -1);
        PlayerPrefs.DeleteKey("LootboxPrize_Type");
    }

    public override void OnPrizeCardShowed()
    {
        GivePrize();

        // The perk button takes precedence; the ad button appears only if no ad was requested
        // since Show and a rewarded ad reports loading; otherwise the store button is offered.
        if (_player.Perks.IsHaveAdditionalChest() && PlayerPrefs.GetInt("Ranks_AdditionalChestTime") < TimeManager.GetUnixTime())
        {
            objAdditButton.SetActive(true);
        } else if (!isHasWatchedAds &&  AdsManager.Instance != null && AdsManager.Instance.isRewardedAdsLoading())
        {
            objAdsButton.SetActive(true);
        }
        else
        {
            objStoreButton.SetActive(true);
        }
    }

    void ResetChestStatus()
    {
        // Returns the chest to its closed state and shows the hint again so it can be tapped.
        txtInformationText.gameObject.SetActive(true);
        AnimatorChest.AnimationResetToDefault();
        isOpened = false;
    }
}
