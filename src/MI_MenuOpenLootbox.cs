/*
 * Drives the lootbox opening screen as a small state machine advanced by button clicks and by
 * animation callbacks. A box is taken from the player's LootboxData and moved in, and each of its
 * cards is generated through LootboxManager, shown and then hidden, until the box is empty and is
 * hidden too. Four flags track the sequence: whether the current box has cards left, whether it
 * has shown any, whether a card is on screen, and whether open-all mode is running, in which each
 * card is hidden as soon as it appears and the next box is opened without input. Closing waits for
 * the idle animation before switching to the store or achievements menu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MI_MenuOpenLootbox : MonoBehaviour, IMenu
{
    public Camera LootboxCamera;

    [System.Serializable]
    public class PrizeCard
    {
        public SpriteRenderer Background;
        public SpriteRenderer Icon;
        public TextMeshPro Text;
    }
    /// <summary>
    /// Card renderers filled by UpdateCardInfo.
    /// </summary>
    public PrizeCard _PrizeCard;

    public MI_LooboxInfoDialog InfoDialog;

    public SkinnedMeshRenderer meshActionObject;
    public GameObject objActionObject;
    AnimOpenLootbox AnimatorActionObject;
    public Text txtInformationText;
    public Text txtDNAcount;
    public Text txtLVLPointscount;

    /// <summary>
    /// The player's lootbox store, taken by FirstOpen; it stays null until MI_Menu and its player
    /// exist, and the derived chest menu uses it too.
    /// </summary>
    internal LootboxData data;

    public Image imgButtonOpenLBOrNextCard;
    public Sprite sprButtonOpenLootbox;
    public Sprite sprButtonNextCardInLootbox;
    /// <summary>
    /// True when no box is open or the open box has no cards left, so the next step is to open or
    /// hide a box.
    /// </summary>
    bool isLootBoxEmpty = true;
    /// <summary>
    /// Set once a card has been shown from the current box, so an emptied box is then hidden
    /// instead of another being opened.
    /// </summary>
    bool isLootBoxHadCards = false;
    /// <summary>
    /// True while a card is on screen; the next press hides it.
    /// </summary>
    bool isLootboxShowedCard = false;
    /// <summary>
    /// Open-all mode: presses are ignored and the card callbacks chain the sequence.
    /// </summary>
    bool isAutoOpen = false;
    /// <summary>
    /// -1 means no pending close; 0 leads to the store and any other value to achievements.
    /// </summary>
    int nextMenuId = -1;

    /// <summary>
    /// Filter passed to GetNextLootbox to choose which boxes this screen opens.
    /// </summary>
    public int OpenLootboxType = 0;

    /// <summary>
    /// Runs every frame from Update and on enable, but does work only once: the first time MI_Menu
    /// and its player exist while data is still null.
    /// </summary>
    void FirstOpen()
    {
        if (MI_Menu.Link == null || MI_Menu.Link.player == null) {
            return;
        }

        if (data == null)
        {
            data = MI_Menu.Link.player.LootboxData;
            UpdateLootboxMesh();

            OnLVLUpdated();
            OnDNAUpdated();
        }
    }


    void Awake()
    {
        AnimatorActionObject = objActionObject.GetComponent<AnimOpenLootbox>();
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateLootboxMesh();
        txtInformationText.gameObject.SetActive(false);
    }

    void Update()
    {        
        FirstOpen();
    }

    public virtual void Show()
    {
        this.gameObject.SetActive(true);
        ChangeVisualLootboxStatus(true);
        LootboxCamera.gameObject.SetActive(true);

        OnLVLUpdated();
        OnDNAUpdated();
                
        // Resets the sequence so a new visit starts with no box open and no pending close.
        nextMenuId = -1;
        isLootBoxEmpty = true;
        isLootBoxHadCards = false;
        isLootboxShowedCard = false;
        isAutoOpen = false;
    }

    public virtual void Hide()
    {
        this.gameObject.SetActive(false);
        ChangeVisualLootboxStatus(false);

        // Hands any prize in progress to data before the screen closes.
        if (data != null)
        {
            data.GivePrizeAheadOfTime();
        }

        LootboxCamera.gameObject.SetActive(false);
    }

    public void ClickOnOpenLootbox()
    {
        // Presses are ignored while a card is hiding or the box is hidden; the callbacks finish
        // those steps.
        if (AnimatorActionObject.IsLootboxHideCard())
        {
            return;
        }
        if (AnimatorActionObject.IsLootboxHided())
        {
            return;
        }

        // Switches the button face to the next-card sprite for the steps after this press.
        imgButtonOpenLBOrNextCard.sprite = sprButtonNextCardInLootbox;
        OpenLootbox();
    }

    public void ClickOnCloseMenu(int nextMenu)
    {
        nextMenuId = nextMenu;

        // Forcing the Idle state on both animator layers lets the idle callback finish the close;
        // from idle the close runs at once.
        if (!AnimatorActionObject.IsLootboxIdle())
        {
            AnimatorActionObject.animator.Play("Idle");
            AnimatorActionObject.animator.Play("Idle", 1);
        }
        else
        {
            OnStartMainIdleAnimation();
        }

    }

    public void OpenLootbox()
    {
        // Ignored while the box moves in or a card is appearing, and during open-all mode, which
        // drives itself.
        if (AnimatorActionObject.IsLootboxMoving() || AnimatorActionObject.IsLootboxShowingCard())
        {
            return;
        }

        if (isAutoOpen)
        {
            return;
        }

        // Restores normal speed after open-all mode ran at 3.5.
        AnimatorActionObject.animator.speed = 1.0f;

        if (isLootboxShowedCard)
        {
            OnPrizeCardStartHide();
            isLootboxShowedCard = false;
        }
        else if (isLootBoxEmpty)
        {
            // An emptied box that showed cards is hidden first; a new box is opened only when none
            // has shown cards.
            if (isLootBoxHadCards)
            {
                isLootBoxHadCards = false;
                HideLootbox();
            }
            else
            {
                // -1 means the player has no matching box, in which case the press does nothing.
                int nextLootbox = data.GetNextLootbox(OpenLootboxType);

                if (nextLootbox != -1)
                {

                    data.Open((LootboxManager.eType)nextLootbox);
                    SetLootboxMesh(nextLootbox);
                    isLootBoxEmpty = false;

                    // Turning the object off and on restarts its Animator from the default state
                    // before the move animation.
                    AnimatorActionObject.gameObject.SetActive(false);
                    AnimatorActionObject.gameObject.SetActive(true);

                    AnimatorActionObject.AnimationMoveLootbox();
                }
            }
        }
        else if (!isLootBoxEmpty && AnimatorActionObject.IsOpened)
        {
            // Shows the next card of the open box once the animator reports it open.
            ShowCard();
        }
    }

    public void AutoOpenAllLootboxes()
    {
        // Open-all starts only from idle and not while already running.
        if (!AnimatorActionObject.IsLootboxIdle())
        {
            return;
        }

        if (isAutoOpen)
        {
            return;
        }

        // Plays every animation at 3.5 times speed until OpenLootbox resets it.
        AnimatorActionObject.animator.speed = 3.5f;

        int nextLootbox = data.GetNextLootbox(OpenLootboxType);

        if (nextLootbox != -1)
        {
            // Set only when a box was found, so with no matching box the mode stays off.
            isAutoOpen = true;
            data.Open((LootboxManager.eType)nextLootbox);
            SetLootboxMesh(nextLootbox);

            AnimatorActionObject.gameObject.SetActive(false);
            AnimatorActionObject.gameObject.SetActive(true);

            AnimatorActionObject.AnimationMoveLootbox();
        }
    }

    public void HideLootbox()
    {
        AnimatorActionObject.AnimationHideLootbox();
    }

    public void ShowCard()
    {
        // The type of the opened box is read from PlayerPrefs and passed to LootboxManager to roll
        // this card's prize.
        int chestType = PlayerPrefs.GetInt("OpenLootbox_LootboxType");
        LootboxManager.Link.GeneratePrize((LootboxManager.eType)chestType);

        isLootboxShowedCard = true;
        isLootBoxHadCards = true;

        // Takes one card from the opened box; the count checked below is what remains after this
        // card.
        data.TakeCardInOppenedLootbox();

        AnimatorActionObject.AnimationShowCard();
        UpdateCardInfo();

        // E.g. a box holding one card is empty after this call, so the next step hides it.
        if (data.GetCountCardInOppenedLootbox() < 1)
        {
            isLootBoxEmpty = true;
        }
        else
        {
            isLootBoxEmpty = false;
        }

    }

    public void UpdateCardInfo()
    {
        LootboxManager.ePrizeType prizeType = LootboxManager.Link.GetActualPrizeType();

        if (prizeType != LootboxManager.ePrizeType.SkinElement)
        {
            // Prize sprites are indexed by the prize type's enum value.
            _PrizeCard.Icon.sprite = LootboxManager.Link.sprPrizeIcon[(int)(prizeType)];
            _PrizeCard.Background.sprite = LootboxManager.Link.sprPrizeBackground[(int)(prizeType)];

            // A value of 1 or less shows no number, so a single LVL point shows just the icon.
            if (LootboxManager.Link.GetActualPrizeValue() > 1)
            {
                _PrizeCard.Text.text = LootboxManager.Link.GetActualPrizeValue().ToString();
            }
            else
            {
                _PrizeCard.Text.text = string.Empty;
            }

            _PrizeCard.Text.fontSize = 100;
            _PrizeCard.Text.alignment = TextAlignmentOptions.Center;
        }
        else
        {
            ActiveMonsterSkinElement element = LootboxManager.Link.GetActualPrizeSkinElement();
            Sprite prizeIcon;

            // The icon comes from the skin prefabs, looked up by category, type and part; any part
            // other than body and limbs uses the Misc list.
            switch (LootboxManager.Link.GetActualSkinPart())
            {
                case MonsterSkin.eSkinElement.Body:
                    prizeIcon = PrefabsMonsterSkin.Link.Skin[(int)(element.SkinCategory)].TypeElement[(int)(element.SkinType)].Body[element.SkinIndex].Icon;
                    break;
                case MonsterSkin.eSkinElement.ForeLimbs:
                    prizeIcon = PrefabsMonsterSkin.Link.Skin[(int)(element.SkinCategory)].TypeElement[(int)(element.SkinType)].ForeLimbs[element.SkinIndex].Icon;
                    break;
                case MonsterSkin.eSkinElement.HindLimbs:
                    prizeIcon = PrefabsMonsterSkin.Link.Skin[(int)(element.SkinCategory)].TypeElement[(int)(element.SkinType)].HindLimbs[element.SkinIndex].Icon;
                    break;
                default:
                    prizeIcon = PrefabsMonsterSkin.Link.Skin[(int)(element.SkinCategory)].TypeElement[(int)(element.SkinType)].Misc[element.SkinIndex].Icon;
                    break;
            }

            int countOnShop = LootboxManager.Link.GetActualPrizeValue();

            // Progress is capped at 10 for display, e.g. a value of 12 shows 10/10.
            if (countOnShop > 10) { 
                countOnShop = 10;
            }

            _PrizeCard.Icon.sprite = prizeIcon;
            _PrizeCard.Text.text = countOnShop.ToString() + "/10";
            _PrizeCard.Background.sprite = LootboxManager.Link.sprPrizeBackground[(int)(LootboxManager.ePrizeType.SkinElement)];

            _PrizeCard.Text.fontSize = 60;
            _PrizeCard.Text.alignment = TextAlignmentOptions.Left;
        }
    }

    public void SetLootboxMesh(int type)
    {
        // The chest screen keeps its own model, so both mesh methods return early for it.
        if (this is MI_MenuOpenChest) {
            return;
        }

        // -1 means no box, shown by clearing the mesh.
        if (type == -1)
        {
            meshActionObject.sharedMesh = null;
        }
        else
        {
            // The mesh index equals the lootbox type number.
            meshActionObject.sharedMesh = LootboxManager.Link.meshLootbox[type];
        }
    }

    public void UpdateLootboxMesh()
    {
        if (this is MI_MenuOpenChest) {
            return;
        }

        if (data != null)
        {
            int nextLootbox = data.GetNextLootbox(OpenLootboxType);
            SetLootboxMesh(nextLootbox);
        }
    }

    public void OnLootboxStopMoving()
    {
        // Once the box has moved in, the first card is shown without another press.
        ShowCard();
    }

    void OnPrizeCardStartHide()
    {
        // Each prize type has its own hide animation, and OnPrizeCardHided continues the sequence
        // after it.
        switch (LootboxManager.Link.GetActualPrizeType())
        {
            case LootboxManager.ePrizeType.DNA:
                AnimatorActionObject.AnimationHideCardDNA();
                break;
            case LootboxManager.ePrizeType.LVLPoints:
                AnimatorActionObject.AnimationHideCardLVLPoints();
                break;
            case LootboxManager.ePrizeType.SkinElement:
                AnimatorActionObject.AnimationHideCardSkinElement();
                break;
        }
    }

    public void OnPrizeCardHided()
    {
        if (isAutoOpen)
        {
            // In open-all mode an emptied box is replaced by the next matching one, or, when none
            // is left, the box hides and the mode ends.
            if (isLootBoxEmpty)
            {
                int nextLootbox = data.GetNextLootbox(OpenLootboxType);

                if (nextLootbox == -1)
                {
                    isLootBoxHadCards = false;
                    HideLootbox();
                    isAutoOpen = false;
                    return;
                }
                else
                {
                    // The new box skips the move animation; only its mesh is swapped before its
                    // first card is shown.
                    UpdateLootboxMesh();
                    data.Open((LootboxManager.eType)nextLootbox);
                    isLootBoxEmpty = false;
                }
            }
            ShowCard();
        }
        else {
            // In manual mode this continues right after a card hides: the next card is shown, or
            // an emptied box is hidden.
            OpenLootbox();
        }
    }

    public void OnLootboxtStartIdleAnimation()
    {
        // Called when the box returns to idle: shows the next box's mesh, restores the open button
        // and tells the player when no boxes remain.
        UpdateLootboxMesh();
        imgButtonOpenLBOrNextCard.sprite = sprButtonOpenLootbox;

        if (!data.IsPlayerHaveAnyLootbox())
        {
            txtInformationText.text = "All your loot boxes are empty";
            txtInformationText.gameObject.SetActive(true);
        }
        else
        {
            txtInformationText.gameObject.SetActive(false);
        }
    }

    public virtual void OnPrizeCardShowed()
    {
        // In open-all mode a card starts hiding as soon as it is shown; the chest screen overrides
        // this to grant its prize.
        if (isAutoOpen)
        {
            OnPrizeCardStartHide();
            isLootboxShowedCard = false;
        }
    }



    void OnDNAUpdated()
    {
        txtDNAcount.text = MI_Menu.Link.player.PlayerData.GetPlayerDNA().ToString();
    }

    void OnLVLUpdated()
    {
        txtLVLPointscount.text = MI_Menu.Link.player.PlayerData.GetPlayerLVLPoints().ToString();
    }

    void OnEnable()
    {
        FirstOpen();
        UpdateLootboxMesh();

        // Subscriptions are paired with OnDisable, so the counters refresh only while the screen
        // is active and no handler is added twice.
        GameInterfaceDelegates.OnDNAUpdated += OnDNAUpdated;
        GameInterfaceDelegates.OnLVLUpdated += OnLVLUpdated;
    }

    void OnDisable()
    {
        GameInterfaceDelegates.OnDNAUpdated -= OnDNAUpdated;
        GameInterfaceDelegates.OnLVLUpdated -= OnLVLUpdated;
    }

    public void ChangeVisualLootboxStatus(bool status)
    {
        AnimatorActionObject.gameObject.SetActive(status);
    }

    public void ClickOnOpenAllLootboxes()
    {
        if (!AnimatorActionObject.IsLootboxIdle())
        {
            return;
        }

        if (isAutoOpen)
        {
            return;
        }

        // Clears the box model while InfoDialog is shown.
        SetLootboxMesh(-1);
        InfoDialog.ShowDialog();
    }

    public void OnStartMainIdleAnimation()
    {
        // Only a close requested through ClickOnCloseMenu navigates; ordinary returns to idle do
        // nothing.
        if (nextMenuId != -1)
        {
            if (nextMenuId == 0)
            {
                MI_Menu.Link.Store.Show();
                MI_Menu.Link.Store.ShowSkinPanelTab(0);
            }
            else
            {
                MI_Menu.Link.Achievements.Show();
            }

            AudioManager.Link.playButtonClick();
            this.Hide();
        }
    }

    public void SetOpenLootboxType(int type)
    {
        OpenLootboxType = type;
    }
}
