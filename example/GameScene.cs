/*
 * Builds the game's whole scene in code. Build loads remote settings when a file is given and then
 * passes BuildObjects to EngineHost.BuildScene, which creates the managers, the player and the
 * menus in a fixed order. Objects made earlier are handed to builders that run later: the player
 * goes to the menu, the achievement data goes to the achievements UI, and the in-app manager goes
 * to the offer wall. Each builder creates a root object, fills its serialized fields with children
 * made by Add, Child and Button, and returns menus already deactivated. Animator controllers are
 * written as compact state strings that Controller parses, and Triggers then attaches named
 * triggers to them.
 */
using System;
using System.Collections.Generic;
using Game;
using IAP;
using OfferWall;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    // The game's scene, built in code as Unity would load it: the real components with their
    // serialized fields wired, the data the inspector would hold and blank named placeholders for
    // sprites, meshes and audio clips.
    public static class GameScene
    {
        /// <summary>
        /// With a null file no remote settings are loaded. When a file is given, it is loaded
        /// before BuildScene is called.
        /// </summary>
        public static void Build(string remoteSettingsFile)
        {
            if (remoteSettingsFile != null)
                EngineHost.LoadRemoteSettings(remoteSettingsFile);
            EngineHost.BuildScene(BuildObjects);
        }

        /// <summary>
        /// The order of creation matters wherever a later step uses an earlier result. The player
        /// must exist before MI_Menu.player is set, achievementsManager.Achievements must be filled
        /// before BuildAchievements reads it, and inApp must exist before BuildOfferWall takes it.
        /// </summary>
        static void BuildObjects()
        {
            Add<Analytics>("Analytics");

            AudioManager audio = Add<AudioManager>("AudioManager");
            // Reflection gives every public field of type AudioClip a clip named after that field.
            // Array fields have type AudioClip[], so they don't match here and are filled by the
            // lines below.
            foreach (var field in typeof(AudioManager).GetFields())
            {
                if (field.FieldType == typeof(AudioClip)) field.SetValue(audio, new AudioClip { name = field.Name });
            }
            // MonsterAttack holds one clip and RandomMonsterSounds an empty array, so both fields
            // hold an array rather than null.
            audio.MonsterAttack = new[] { new AudioClip { name = "MonsterAttack" } };
            audio.RandomMonsterSounds = new AudioClip[0];
            // Both audio sources are children of the AudioManager object, one for music and one
            // for sound.
            audio.sourceBackground = Add<AudioSource>("Music", audio.transform);
            audio.sourceSound = Add<AudioSource>("Sound", audio.transform);

            Add<AdsManager>("AdsManager");
            Add<DailyRewardController>("DailyRewardController");
            Add<PrefabsMonsterSkin>("PrefabsMonsterSkin").Skin = SkinCatalogue();

            LootboxManager lootboxes = Add<LootboxManager>("LootboxManager");
            // Icons and backgrounds are listed in the same order (DNA, LVL points, skin element),
            // so one index selects the matching pair.
            lootboxes.sprPrizeIcon = Sprites("PrizeIconDNA", "PrizeIconLVLPoints", "PrizeIconSkinElement");
            lootboxes.sprPrizeBackground = Sprites("PrizeBackDNA", "PrizeBackLVLPoints", "PrizeBackSkinElement");
            lootboxes.meshLootbox = new[] { new Mesh { name = "Lootbox1" }, new Mesh { name = "Lootbox2" }, new Mesh { name = "Lootbox3" } };

            RanksAndPerksManager ranks = Add<RanksAndPerksManager>("RanksAndPerksManager");
            ranks.sprPerksBack = SprTypes("PerksBack");
            ranks.sprRanksBack = SprTypes("RanksBack");
            ranks.sprPerksDelimiters = SprTypes("PerksDelimiter");
            ranks.sprRanksDelimiters = SprTypes("RanksDelimiter");
            // The arrays are sized by the manager's own MAX_COUNT constants. Each perk gets two
            // sprites per state, so perk 2's Active array holds "Perk2_0Active" and
            // "Perk2_1Active".
            ranks.sprPerksIcon = new RanksAndPerksManager.SprPerksTypes[RanksAndPerksManager.MAX_COUNT_PERKS];
            ranks.sprRanksIcon = new RanksAndPerksManager.SprTypes[RanksAndPerksManager.MAX_COUNT_RANKS];
            for (int i = 0; i < ranks.sprPerksIcon.Length; i++)
            {
                ranks.sprPerksIcon[i] = new RanksAndPerksManager.SprPerksTypes
                {
                    Active = Sprites("Perk" + i + "_0Active", "Perk" + i + "_1Active"),
                    Available = Sprites("Perk" + i + "_0Available", "Perk" + i + "_1Available"),
                    InActive = Sprites("Perk" + i + "_0InActive", "Perk" + i + "_1InActive")
                };
            }
            // Each rank gets three sprites from SprTypes, for example "Rank0Active",
            // "Rank0Available" and "Rank0InActive".
            for (int i = 0; i < ranks.sprRanksIcon.Length; i++)
                ranks.sprRanksIcon[i] = SprTypes("Rank" + i);

            // Eleven tasks, Task1 to Task11, each with a description in which %value% marks where
            // a number goes. Task10's description contains no %value%.
            Add<RoundTasksManager>("RoundTasksManager").Tasks = new[]
            {
                Task(RoundTasksManager.eTask.Task1, "Travel %value% miles without dying"),
                Task(RoundTasksManager.eTask.Task2, "Eat %value% NPC"),
                Task(RoundTasksManager.eTask.Task3, "Eat %value% eggs"),
                Task(RoundTasksManager.eTask.Task4, "Eat %value% dropping worms"),
                Task(RoundTasksManager.eTask.Task5, "Find and activate %value% secrets"),
                Task(RoundTasksManager.eTask.Task6, "Make your eyes big and deal %value% damage to the enemy"),
                Task(RoundTasksManager.eTask.Task7, "Deal %value% damage to a large enemy"),
                Task(RoundTasksManager.eTask.Task8, "Die from a %value%"),
                Task(RoundTasksManager.eTask.Task9, "Survive an NPC attack of %value% damage with half your health"),
                Task(RoundTasksManager.eTask.Task10, "Use an item"),
                Task(RoundTasksManager.eTask.Task11, "Jump %value% times from the highest point of the blue bridge")
            };

            BuildNotification();
            AchievementsManager achievementsManager = Add<AchievementsManager>("AchievementsManager");
            // Each call takes the bonus DNA and then the goals as trailing params; "Treasure
            // hunter" has goals 1, 5 and 20 and a bonus of 500. The global:: prefix names the
            // Achievement type directly, because inside this class the name Achievement also
            // refers to the helper method below.
            achievementsManager.Achievements = new[]
            {
                Achievement(global::Achievement.eType.OpenedBonusChest, "Treasure hunter", "Open %value% bonus chests", 500, 1, 5, 20),
                Achievement(global::Achievement.eType.CompletedTask, "Task master", "Complete %value% round tasks", 300, 1, 10, 50),
                Achievement(global::Achievement.eType.BoughtInAppPurchase, "Supporter", "Make purchases worth %value%", 1000, 1, 5, 10)
            };

            // The player object is tagged "Player" and gets physics, an Animator with one idle
            // state, MainObject and Player. The Player component is kept so it can be handed to
            // MI_Menu.
            GameObject playerObject = new GameObject("Player");
            playerObject.tag = "Player";
            playerObject.AddComponent<Rigidbody>();
            playerObject.AddComponent<BoxCollider>();
            playerObject.AddComponent<Animator>().runtimeAnimatorController = Controller("Idle:Idle:1");
            playerObject.AddComponent<MainObject>();
            Player player = playerObject.AddComponent<Player>();

            InAppManager inApp = Add<InAppManager>("InAppManager");

            // GI_UIElements and GI_Menu are created as children of GameInterface and stored on its
            // GameInterface component.
            GameObject gameInterface = new GameObject("GameInterface");
            gameInterface.AddComponent<GameInterface>();
            gameInterface.GetComponent<GameInterface>().GI_UIElements = Add<GI_UIElements>("GI_UIElements", gameInterface.transform);
            gameInterface.GetComponent<GameInterface>().GI_Menu = Add<GI_Menu>("GI_Menu", gameInterface.transform);
            Add<EditorStartSceneController>("EditorStartSceneController");

            // Each of the four submenus is built and deactivated by its own builder before MI_Menu
            // stores it.
            MI_Menu menu = Add<MI_Menu>("MI_Menu");
            menu.player = player;
            menu.Store = BuildStore();
            menu.Achievements = BuildAchievements(achievementsManager.Achievements);
            menu.OpenLootbox = BuildOpenLootbox();
            menu.OpenChest = BuildOpenChest();
            // The offer wall is referenced only through the main menu's button, whose click calls
            // its Show.
            BuildMainMenu(BuildOfferWall(inApp));
            BuildRecommendation();
            BuildLootboxReceived();
            BuildDebugImpro();
        }

        /// <summary>
        /// Builds the store with three skin panel tabs, a child for the store monster and a new
        /// InAppPurchases object, then hides it.
        /// </summary>
        static MI_MenuStore BuildStore()
        {
            MI_MenuStore store = Add<MI_MenuStore>("Store");
            store.SkinPanelTabs = new[] { Child("SkinPanelTab0", store), Child("SkinPanelTab1", store), Child("SkinPanelTab2", store) };
            store.objStoreMonster = Child("StoreMonster", store);
            store.subInAppPurchases = new MI_MenuStore.InAppPurchases();
            store.gameObject.SetActive(false);
            return store;
        }

        /// <summary>
        /// Builds one UI item per entry of data, in the same order, each named "Achievement" plus
        /// its type. Each item gets one progress image per goal, so an achievement with goals 1, 5
        /// and 20 gets Progress0 to Progress2. Each item's GrabBonus button calls that item's own
        /// method.
        /// </summary>
        static MI_MenuAchievements BuildAchievements(Achievement[] data)
        {
            MI_MenuAchievements achievements = Add<MI_MenuAchievements>("Achievements");
            achievements.Items = Array.ConvertAll(data, achievement =>
            {
                string name = "Achievement" + achievement.Type;
                UIAchievementsItem item = Add<UIAchievementsItem>(name, achievements.transform);
                item.AchievType = achievement.Type;
                item.txtName = Add<Text>(name + "Name", item.transform);
                item.txtDescription = Add<Text>(name + "Description", item.transform);
                item.imgIcon = Add<Image>(name + "Icon", item.transform);
                item.imgProgressItems = new List<Image>();
                for (int i = 0; i < achievement.Goals.Length; i++)
                    item.imgProgressItems.Add(Add<Image>(name + "Progress" + i, item.transform));
                item.txtPickUp = Add<Text>(name + "PickUp", item.transform);
                Button("GrabBonus" + achievement.Type, item.transform, item.GrabBonus);
                return item;
            });
            achievements.gameObject.SetActive(false);
            return achievements;
        }

        static MI_MenuOpenLootbox BuildOpenLootbox()
        {
            MI_MenuOpenLootbox lootboxMenu = Add<MI_MenuOpenLootbox>("OpenLootbox");
            Transform parent = lootboxMenu.transform;
            // The lootbox camera is created at the root, not under the menu, and starts inactive.
            lootboxMenu.LootboxCamera = Add<Camera>("LootboxCamera");
            lootboxMenu.LootboxCamera.gameObject.SetActive(false);

            // The lootbox object has no parent; the menu reaches it only through objActionObject
            // and meshActionObject.
            GameObject lootbox = new GameObject("Lootbox");
            lootboxMenu.meshActionObject = lootbox.AddComponent<SkinnedMeshRenderer>();
            Animator animator = lootbox.AddComponent<Animator>();
            // Each state string reads as name:tag:length:next:events.
            // "MoveLootbox:MoveLootbox:1:Opened:1=Event_LootboxStopMoving" is a one-second state
            // that goes on to Opened and fires Event_LootboxStopMoving at time 1. The three
            // HidePrizeCard states share one tag and differ only in the pulse event they fire at
            // 0.5.
            animator.runtimeAnimatorController = Controller(
                "Idle:Idle:1::0=Event_StartMainIdleAnimation",
                "MoveLootbox:MoveLootbox:1:Opened:1=Event_LootboxStopMoving",
                "Opened:Opened:1",
                "ShowCard:ShowCard:1::1=Event_PrizeCardShowed",
                "CardIdle:CardIdle:1",
                "HidePrizeCardDNA:HidePrizeCard:1::0.5=UIPulseDNA,1=Event_PrizeCardHided",
                "HidePrizeCardLVL:HidePrizeCard:1::0.5=UIPulseLVLPoints,1=Event_PrizeCardHided",
                "HidePrizeCardElement:HidePrizeCard:1::0.5=UIPulseStoreButton,1=Event_PrizeCardHided",
                "HideLootbox:HideLootbox:1:Idle:1=Event_OnLootboxHided");
            // Each entry is trigger=state. Most triggers share the name of their state, but
            // ShowPrizeCard leads to ShowCard and IdlePrizeCard leads to CardIdle.
            Triggers(animator, "MoveLootbox=MoveLootbox", "ShowPrizeCard=ShowCard", "IdlePrizeCard=CardIdle",
                "HidePrizeCardDNA=HidePrizeCardDNA", "HidePrizeCardLVL=HidePrizeCardLVL",
                "HidePrizeCardElement=HidePrizeCardElement", "HideLootbox=HideLootbox");
            // This line needs the controller assigned on the lines above; the behaviour is added
            // to that controller's list.
            animator.runtimeAnimatorController.Behaviours.Add(new StateMachineLootbox());
            lootbox.AddComponent<AnimOpenLootbox>().animator = animator;
            lootboxMenu.objActionObject = lootbox;
            lootboxMenu._PrizeCard = PrizeCard("Card", lootbox.transform);
            lootbox.SetActive(false);

            Texts(lootboxMenu, "Lootbox");
            lootboxMenu.sprButtonOpenLootbox = Sprite("ButtonOpenLootbox");
            lootboxMenu.sprButtonNextCardInLootbox = Sprite("ButtonNextCard");
            // The Image is added to the open button itself and starts with the open-lootbox
            // sprite.
            Button openButton = Button("OpenLootboxButton", parent, lootboxMenu.ClickOnOpenLootbox);
            lootboxMenu.imgButtonOpenLBOrNextCard = openButton.gameObject.AddComponent<Image>();
            lootboxMenu.imgButtonOpenLBOrNextCard.sprite = lootboxMenu.sprButtonOpenLootbox;
            Button("OpenAllLootboxesButton", parent, lootboxMenu.ClickOnOpenAllLootboxes);
            // The two close buttons differ only in the number they pass: 0 for the store and 1 for
            // achievements.
            Button("LootboxToStoreButton", parent, () => lootboxMenu.ClickOnCloseMenu(0));
            Button("LootboxToAchievementsButton", parent, () => lootboxMenu.ClickOnCloseMenu(1));
            // Creates one button per LootboxManager.eType value. Because a foreach variable is
            // fresh on each pass, each lambda keeps its own type. A click sets the type as an int
            // and then refreshes the mesh.
            foreach (LootboxManager.eType type in Enum.GetValues(typeof(LootboxManager.eType)))
            {
                Button("Lootbox" + type + "Button", parent, () =>
                {
                    lootboxMenu.SetOpenLootboxType((int)type);
                    lootboxMenu.UpdateLootboxMesh();
                });
            }

            // The info dialog is a child of the lootbox menu, wired to confirm and cancel, and
            // starts hidden.
            MI_LooboxInfoDialog dialog = Add<MI_LooboxInfoDialog>("LootboxInfoDialog", parent);
            Button("InfoDialogConfirm", dialog.transform, dialog.ClickOnConfirm);
            Button("InfoDialogCancel", dialog.transform, dialog.ClickOnCancel);
            dialog.gameObject.SetActive(false);
            lootboxMenu.InfoDialog = dialog;

            lootboxMenu.gameObject.SetActive(false);
            return lootboxMenu;
        }

        static MI_MenuOpenChest BuildOpenChest()
        {
            MI_MenuOpenChest chestMenu = Add<MI_MenuOpenChest>("OpenChest");
            Transform parent = chestMenu.transform;
            // One camera serves as both SceneCamera and LootboxCamera.
            chestMenu.SceneCamera = Add<Camera>("ChestCamera");
            chestMenu.SceneCamera.gameObject.SetActive(false);
            chestMenu.LootboxCamera = chestMenu.SceneCamera;

            // Unlike the lootbox, the chest is a child of the menu, and it is stored as both
            // objChest and objActionObject.
            GameObject chest = new GameObject("Chest");
            chest.transform.SetParent(parent);
            Animator animator = chest.AddComponent<Animator>();
            // MoveChest fires AnimationOpenChest at its end, and OpenChest fires
            // Event_OnShowedPrizeCard. The ResetToDefault trigger leads back to Idle.
            animator.runtimeAnimatorController = Controller(
                "Idle:Idle:1",
                "MoveChest:MoveChest:1::1=AnimationOpenChest",
                "OpenChest:OpenChest:1::1=Event_OnShowedPrizeCard");
            Triggers(animator, "MoveChest=MoveChest", "OpenChest=OpenChest", "ResetToDefault=Idle");
            chest.AddComponent<AnimOpenChest>();
            chestMenu.objChest = chest;
            chestMenu.objActionObject = chest;
            chestMenu._PrizeCard = PrizeCard("ChestCard", chest.transform);
            // A Button on the chest object itself makes a tap on the chest call TapToChest.
            Button tapChest = chest.AddComponent<Button>();
            tapChest.onClick.AddListener(chestMenu.TapToChest);

            // Texts accepts this chest menu where an MI_MenuOpenLootbox is expected. The
            // information text can only be set after Texts has created it.
            Texts(chestMenu, "Chest");
            chestMenu.txtInformationText.text = "Tap the chest";
            // The ads button and the perk button both call ClickOnButtonRewardMoreChest.
            chestMenu.objAdsButton = Button("ChestAdsButton", parent, chestMenu.ClickOnButtonRewardMoreChest).gameObject;
            chestMenu.objAdditButton = Button("ChestPerkButton", parent, chestMenu.ClickOnButtonRewardMoreChest).gameObject;
            chestMenu.objStoreButton = Button("ChestStoreButton", parent, chestMenu.ClickOnButtonBackToStore).gameObject;

            chestMenu.gameObject.SetActive(false);
            return chestMenu;
        }

        static MI_MenuOfferWall BuildOfferWall(InAppManager inApp)
        {
            MI_MenuOfferWall offerWall = Add<MI_MenuOfferWall>("OfferWall");
            offerWall.IAPManager = inApp;
            // Three prizes for watching ads: 500 DNA, 2 LVL points and 1 Lootbox2.
            offerWall.PrizeForAds = new[]
            {
                new PrizeForAds { Type = PrizeForAds.PrizeType.DNA, Count = 500 },
                new PrizeForAds { Type = PrizeForAds.PrizeType.LVLPoint, Count = 2 },
                new PrizeForAds { Type = PrizeForAds.PrizeType.Lootbox2, Count = 1 }
            };
            // Each purchasable prize is tied to a product identifier constant of InAppManager,
            // such as pMoney5000 for the 5000 DNA offer.
            offerWall.PrizeIAP = new[]
            {
                new PrizeIAP { Type = PrizeIAP.PrizeType.DNA, Count = 5000, Icon = Sprite("OfferDNA"), Identifier = InAppManager.pMoney5000 },
                new PrizeIAP { Type = PrizeIAP.PrizeType.LVLPoint, Count = 5, Icon = Sprite("OfferLVL"), Identifier = InAppManager.pSpecMoney5 },
                new PrizeIAP { Type = PrizeIAP.PrizeType.Lootbox, Count = 5, Icon = Sprite("OfferLootboxes"), Identifier = InAppManager.pRareLootbox5 }
            };
            // Index 0 of SubMenu is the ads prize panel and index 1 the IAP prize panel.
            offerWall.SubMenu = new[] { SubMenu("AdsPrize", offerWall.transform), SubMenu("IAPPrize", offerWall.transform) };
            offerWall.gameObject.SetActive(false);
            return offerWall;
        }

        static void BuildMainMenu(MI_MenuOfferWall offerWall)
        {
            // The main menu root carries the TakeScreenShot component.
            GameObject mainMenu = new GameObject("MainMenu", typeof(RectTransform));
            mainMenu.AddComponent<TakeScreenShot>();
            BonusChestManager bonusChest = Add<BonusChestManager>("BonusChest", mainMenu.transform);
            bonusChest.animatorMainMenu = Add<Animator>("MainMenuChest", bonusChest.transform);
            bonusChest.animatorMainMenu.runtimeAnimatorController = Controller("Idle:Idle:1");
            // The chest timer uses TMPro's TextMeshPro component, unlike the UI Text used in most
            // menus.
            bonusChest.textChestTimer = Add<TMPro.TextMeshPro>("ChestTimer", bonusChest.transform);
            // Creates three GameRecommendation.UIPulse objects named "DNAPulse", "LVLPointsPulse"
            // and "StoreButtonPulse". Their Name values (DNA, LVLPoints, StoreButton) match the
            // suffixes of the UIPulse events fired by the lootbox's HidePrizeCard states.
            foreach (string name in new[] { "DNA", "LVLPoints", "StoreButton" })
            {
                GameRecommendation.UIPulse pulse = Add<GameRecommendation.UIPulse>(name + "Pulse", mainMenu.transform);
                pulse.Name = name;
                pulse.CurvePulse = PulseCurve();
            }
            Button offerWallButton = Button("OfferWallButton", mainMenu.transform, offerWall.Show);
            // This UIPulse is a different type from GameRecommendation.UIPulse above, but it uses
            // the same curve.
            offerWallButton.gameObject.AddComponent<UIPulse>().CurvePulse = PulseCurve();
            SpriteRenderer healthBar = Add<SpriteRenderer>("HealthBar", mainMenu.transform);
            // The health bar sprite renderer is sized 2 by 0.25 and driven by FillSpriteRenderer.
            healthBar.size = new Vector2(2, 0.25f);
            healthBar.gameObject.AddComponent<FillSpriteRenderer>();
        }

        static void BuildRecommendation()
        {
            RecommendationMenu recommendation = Add<RecommendationMenu>("Recommendation");
            // The CanvasGroup is created on the recommendation object itself and stored in its
            // field.
            recommendation.CanvasGroup = recommendation.gameObject.AddComponent<CanvasGroup>();
            recommendation.txtText = Add<Text>("RecommendationText", recommendation.transform);
            recommendation.imgIcon = Add<Image>("RecommendationIcon", recommendation.transform);
            Button("RecommendationTry", recommendation.transform, recommendation.ClickOnTry);
            Button("RecommendationCancel", recommendation.transform, recommendation.ClickOnCancel);
        }

        static void BuildNotification()
        {
            GameObject notificationObject = new GameObject("Notification", typeof(RectTransform));
            Animator animator = notificationObject.AddComponent<Animator>();
            // Show and Hide each last 0.5 s. Hide goes on to Hidden and fires
            // ShowNextAchievInQuaue at 0.5, at the end of the hide.
            animator.runtimeAnimatorController = Controller("Hidden:Hidden:1", "Show:Show:0.5", "Hide:Hide:0.5:Hidden:0.5=ShowNextAchievInQuaue");
            Triggers(animator, "Show=Show", "Hide=Hide");
            UINotification notification = notificationObject.AddComponent<UINotification>();
            notification.sprBackIcon = Sprite("NotificationBack");
            notification.backIcon = Add<Image>("NotificationBack", notificationObject.transform);
            notification.Icon = Add<Image>("NotificationIcon", notificationObject.transform);
            notification.OkIcon = Add<Image>("NotificationOk", notificationObject.transform);
            notification.Name = Add<Text>("NotificationName", notificationObject.transform);
            notification.Description = Add<Text>("NotificationDescription", notificationObject.transform);
        }

        static void BuildLootboxReceived()
        {
            // The 3D lootbox visual has a SkinnedMeshRenderer with no mesh assigned. Its three
            // hide states share the Hide tag and all lead to Hidden.
            GameObject visual = new GameObject("ReceivedLootbox3D");
            SkinnedMeshRenderer mesh = visual.AddComponent<SkinnedMeshRenderer>();
            Animator visualAnimator = visual.AddComponent<Animator>();
            visualAnimator.runtimeAnimatorController = Controller("Hidden:Hidden:1", "Show:Show:1",
                "HideType1:Hide:0.5:Hidden", "HideType2:Hide:0.5:Hidden", "HideType3:Hide:0.5:Hidden");
            Triggers(visualAnimator, "Show=Show", "HideType1=HideType1", "HideType2=HideType2", "HideType3=HideType3");
            visual.SetActive(false);

            GameObject ui = new GameObject("LootboxReceived", typeof(RectTransform));
            Animator uiAnimator = ui.AddComponent<Animator>();
            // ShowGetLootbox fires UIPulseLootbox halfway through, at 0.5. HideGetLootbox returns
            // to Hidden, and the three Pulse states have no next state.
            uiAnimator.runtimeAnimatorController = Controller("Hidden:Hidden:1", "ShowGetLootbox:Show:1::0.5=UIPulseLootbox",
                "HideGetLootbox:Hide:0.5:Hidden", "PulseLootbox1:Pulse:0.5", "PulseLootbox2:Pulse:0.5", "PulseLootbox3:Pulse:0.5");
            Triggers(uiAnimator, "ShowGetLootbox=ShowGetLootbox", "HideGetLootbox=HideGetLootbox",
                "PulseLootbox1=PulseLootbox1", "PulseLootbox2=PulseLootbox2", "PulseLootbox3=PulseLootbox3");
            // UILootboxAnimation receives the 3D renderer, the 3D animator and the UI animator, so
            // it can drive both objects.
            UILootboxAnimation animation = ui.AddComponent<UILootboxAnimation>();
            animation.meshrenderer3DLootbox = mesh;
            animation.animVisual3DLootbox = visualAnimator;
            animation.animInterface = uiAnimator;
        }

        static void BuildDebugImpro()
        {
            // Five sliders and one text, all children of DebugImpro.
            DebugImpro debug = Add<DebugImpro>("DebugImpro");
            debug.sliderBody = Add<Slider>("SliderBody", debug.transform);
            debug.sliderFL = Add<Slider>("SliderFL", debug.transform);
            debug.sliderHL = Add<Slider>("SliderHL", debug.transform);
            debug.sliderSpeed = Add<Slider>("SliderSpeed", debug.transform);
            debug.sliderDamage = Add<Slider>("SliderDamage", debug.transform);
            debug.txtDebugSpeedDamage = Add<Text>("DebugSpeedDamage", debug.transform);
        }

        // Two categories of three types, each with three elements of every part.
        static MonsterSkinCategory[] SkinCatalogue()
        {
            // The array sizes come from GameConstants, so the catalogue's shape follows those
            // constants.
            MonsterSkinCategory[] categories = new MonsterSkinCategory[GameConstants.FORM_COUNT_CATEGORIES];
            for (int c = 0; c < categories.Length; c++)
            {
                categories[c] = new MonsterSkinCategory { TypeElement = new MonsterSkinTypeElement[GameConstants.FORM_COUNT_TYPES_IN_CATEGORY] };
                for (int t = 0; t < categories[c].TypeElement.Length; t++)
                {
                    // part captures the loop variables c and t. It is called four times within the
                    // same iteration, so it always sees the current category and type. Identifier
                    // is only the index, so identifiers repeat across categories, types and parts.
                    // The icon name joins the three enum names and the index, separated by
                    // underscores, and ends in a part name such as Body.
                    Func<MonsterSkin.eSkinElement, MonsterSkinElement[]> part = p =>
                    {
                        MonsterSkinElement[] elements = new MonsterSkinElement[GameConstants.FORM_COUNT_ELEMENTS_IN_TYPE];
                        for (int i = 0; i < elements.Length; i++)
                        {
                            elements[i] = new MonsterSkinElement
                            {
                                Category = (MonsterSkin.eSkinCategory)c,
                                PartType = p,
                                Type = (MonsterSkin.eSkinType)t,
                                Identifier = i.ToString(),
                                Icon = Sprite((MonsterSkin.eSkinCategory)c + "_" + (MonsterSkin.eSkinType)t + "_" + p + "_" + i)
                            };
                        }
                        return elements;
                    };
                    categories[c].TypeElement[t] = new MonsterSkinTypeElement
                    {
                        Body = part(MonsterSkin.eSkinElement.Body),
                        ForeLimbs = part(MonsterSkin.eSkinElement.ForeLimbs),
                        HindLimbs = part(MonsterSkin.eSkinElement.HindLimbs),
                        Misc = part(MonsterSkin.eSkinElement.Misc)
                    };
                }
            }
            return categories;
        }

        static RoundTasksManager.Task Task(RoundTasksManager.eTask id, string description)
        {
            // Pairs a task id with its description, keeping the list above short.
            return new RoundTasksManager.Task { TaskID = id, Description = description };
        }

        static Achievement Achievement(Achievement.eType type, string name, string description, int bonusDNA, params int[] goals)
        {
            // The goals array is stored as passed, and the icon sprite is named "Achievement" plus
            // the type.
            return new Achievement { Type = type, Name = name, Description = description, Icon = Sprite("Achievement" + type), Goals = goals, BonusDNA = bonusDNA };
        }

        /// <summary>
        /// Creates the background, icon and text as children of parent, with names prefixed by
        /// name. The lootbox uses the prefix "Card" and the chest "ChestCard".
        /// </summary>
        static MI_MenuOpenLootbox.PrizeCard PrizeCard(string name, Transform parent)
        {
            return new MI_MenuOpenLootbox.PrizeCard
            {
                Background = Add<SpriteRenderer>(name + "Background", parent),
                Icon = Add<SpriteRenderer>(name + "Icon", parent),
                Text = Add<TMPro.TextMeshPro>(name + "Text", parent)
            };
        }

        /// <summary>
        /// Both the lootbox and the chest menus get their three texts here, with names prefixed
        /// "Lootbox" or "Chest".
        /// </summary>
        static void Texts(MI_MenuOpenLootbox menu, string prefix)
        {
            menu.txtInformationText = Add<Text>(prefix + "InfoText", menu.transform);
            menu.txtDNAcount = Add<Text>(prefix + "DNA", menu.transform);
            menu.txtLVLPointscount = Add<Text>(prefix + "LVLPoints", menu.transform);
        }

        /// <summary>
        /// The action button is created with no listener, because Button skips AddListener when
        /// onClick is null.
        /// </summary>
        static SubMenu SubMenu(string name, Transform parent)
        {
            GameObject menu = Child(name, parent);
            return new SubMenu
            {
                Menu = menu,
                Text = Add<TMPro.TextMeshProUGUI>(name + "Text", menu.transform),
                ActionButton = Button(name + "Button", menu.transform, null),
                Image = Add<Image>(name + "Image", menu.transform)
            };
        }

        // Animator controllers, in Unity an asset. A state is "name:tag:length[:next[:time=event,...]]".
        static RuntimeAnimatorController Controller(params string[] states)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            foreach (string state in states)
            {
                // "Hide:Hide:0.5:Hidden" gives next = Hidden and no events. In
                // "Idle:Idle:1::0=Event_StartMainIdleAnimation" the empty fourth part gives next =
                // null, and there is one event at time 0. Floats are parsed with the invariant
                // culture, so "0.5" reads the same under any locale. An event entry without '='
                // throws.
                string[] parts = state.Split(':');
                string next = parts.Length > 3 && parts[3].Length > 0 ? parts[3] : null;
                AnimationEvent[] events = parts.Length > 4 ? Array.ConvertAll(parts[4].Split(','), e =>
                    new AnimationEvent(float.Parse(e.Split('=')[0], System.Globalization.CultureInfo.InvariantCulture), e.Split('=')[1])) : new AnimationEvent[0];
                controller.AddState(parts[0], parts[1], float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture), next, events);
            }
            return controller;
        }

        /// <summary>
        /// Each "trigger=state" entry is split at '='. The animator's controller must already be
        /// set, so this is always called after Controller.
        /// </summary>
        static void Triggers(Animator animator, params string[] triggers)
        {
            foreach (string trigger in triggers)
                animator.runtimeAnimatorController.AddTrigger(trigger.Split('=')[0], trigger.Split('=')[1]);
        }

        static AnimationCurve PulseCurve()
        {
            // Scale rises from 1 at time 0 to 1.2 at 0.5 and returns to 1 at time 1.
            return new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.2f), new Keyframe(1, 1));
        }

        /// <summary>
        /// Every object, including managers, is created with a RectTransform. With no parent it
        /// stays at the scene root. The return value is the added component, not the GameObject.
        /// </summary>
        static T Add<T>(string name, Transform parent = null) where T : Component
        {
            GameObject obj = new GameObject(name, typeof(RectTransform));
            if (parent != null) obj.transform.SetParent(parent);
            return obj.AddComponent<T>();
        }

        static GameObject Child(string name, Component parent)
        {
            return Child(name, parent.transform);
        }

        static GameObject Child(string name, Transform parent)
        {
            // Like Add, but it returns the bare GameObject and always sets a parent.
            GameObject obj = new GameObject(name, typeof(RectTransform));
            obj.transform.SetParent(parent);
            return obj;
        }

        static Button Button(string name, Transform parent, UnityAction onClick)
        {
            Button button = Add<Button>(name, parent);
            // A null onClick gives a button with no listener, which SubMenu relies on.
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        static Sprite Sprite(string name)
        {
            // Each call makes a new 1x1 texture and a sprite covering it with pivot (0,0), so the
            // name is the only thing that tells sprites apart.
            Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0, 0));
            sprite.name = name;
            return sprite;
        }

        static Sprite[] Sprites(params string[] names)
        {
            return Array.ConvertAll(names, Sprite);
        }

        static RanksAndPerksManager.SprTypes SprTypes(string name)
        {
            // The three states are named by suffix: "Active", "Available" and "InActive".
            return new RanksAndPerksManager.SprTypes { Active = Sprite(name + "Active"), Available = Sprite(name + "Available"), InActive = Sprite(name + "InActive") };
        }
    }
}
