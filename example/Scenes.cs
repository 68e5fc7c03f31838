/*
 * Builds the menu and game scenes in code. Register binds each scene name to a builder method that
 * Host can call. Each builder creates GameObjects with Make, attaches components, and sets
 * serialized fields by reflection through Fill and Add, which take alternating field-name and
 * value pairs. Label, Picture, Model, Press and Solid each pair Make with one common component.
 * Anything a field refers to must exist before the Add or Fill that sets it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.cyvalio.cricket;
using com.cyvalio.utils;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The menu and game scenes as Unity's scene files would hold them: the objects and their components, the
/// Inspector's field values and button bindings, and blank placeholder art.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The builders are passed as delegates; no object is created until Host invokes one.
        Host.RegisterScene(Const.MENUSCENE, Menu);
        Host.RegisterScene(Const.GAMESCENE, Game);
    }

    static void Menu()
    {
        GameObject canvas = Make("Canvas");
        GameObject screens = Make("ScreenController", canvas);
        // The animator is kept so its clips can be bound after the popups exist.
        Animator animator = screens.AddComponent<Animator>();
        GameObject main = Make("MainMenu", canvas);
        GameObject popup = Make("ChallengePP", canvas);
        GameObject endless = Make("endless_mode_popup", canvas);
        Label("EndlessInfo", endless, "ENDLESS MODE: bat on until your wicket falls");
        // The loading screen starts inactive.
        GameObject loading = Make("LoadingScreen", canvas, false);
        Label("LoadingText", loading, "LOADING...");
        // Labels created inline are parented as given: Stars and Coins go under MainMenu, and
        // StoreCoins under a new StoreHeader.
        Add<ScreenController>(screens, "challengeInfoPopup", popup, "bailsText", Label("Stars", main),
            "storeCoinsText", Label("StoreCoins", Make("StoreHeader", canvas)), "mainmenuCoinsText", Label("Coins", main),
            "loadingScreen", loading, "endlessInfoPopup", endless, "lights", Model("Lights", null));
        // The clips of the menu's animator that show and hide the popups.
        animator.clips["ChallengeOpen"] = () => popup.SetActive(true);
        animator.clips["ChallengeClose"] = () => popup.SetActive(false);
        animator.clips["EndlessEnter"] = () => endless.SetActive(true);
        animator.clips["EndlessExit"] = () => endless.SetActive(false);
        // The three bail pictures start inactive.
        Add<PopupChallengeDetails>(popup, "indexText", Label("ChallengeNumber", popup), "targetText", Label("ChallengeTarget", popup),
            "messageText", Label("ChallengeMessage", popup), "rewardCoins", Label("ChallengeReward", popup),
            "bails", new[] { Picture("Bail1", popup, false), Picture("Bail2", popup, false), Picture("Bail3", popup, false) });

        // Strip and Challenge are built without a parent and handed to Host.Prefab. The objects it
        // returns are configured and stored as horizontalStrip and challengeItem.
        GameObject strip = Host.Prefab(Make("Strip"));
        strip.AddComponent<MenuHorizontalPanel>();
        GameObject item = Host.Prefab(Make("Challenge"));
        item.AddComponent<Image>();
        item.AddComponent<Button>();
        Label("ChallengeNoTxt", item);
        GameObject bells = Make("Bells", item);
        Picture("Bells1", bells);
        Picture("Bells2", bells);
        Picture("Bells3", bells);
        Picture("Bg2", item);
        Picture("Bg3", item);
        // The BellRequired holder starts inactive, with its BellsNeeded label beneath it.
        Label("BellsNeeded", Make("BellRequired", item, false));
        item.AddComponent<ChallengeMenuItem>();
        Add<MenuChallengesContainer>(Make("Challenges", canvas), "horizontalStrip", strip, "challengeItem", item);

        GameObject settings = Make("SettingsScreen", canvas);
        Add<SettingsScreen>(settings, "effectsToggle", Picture("EffectsOff", settings), "musicsToggle", Picture("MusicOff", settings),
            "effectsText", Label("EffectsValue", settings), "musicText", Label("MusicValue", settings));

        GameObject room = Make("DressingRoom", canvas);
        DressingRoom dressingRoom = room.AddComponent<DressingRoom>();
        GameObject selection = Make("ItemSelection", room);
        GameObject clothes = Make("ClothesView", selection);
        GameObject helmets = Make("HelmetsView", selection);
        GameObject bats = Make("BatsView", selection);
        GameObject guards = Make("GuardsView", selection);
        // The shelves are built from the same store text resource that DataController copies into
        // a new save.
        Store store = JsonUtility.FromJson<Store>(Resources.Load<TextAsset>("store").text);
        // Fill is used instead of Add because dressingRoom must exist first. Its purchase methods
        // are bound into the shelves within this same call.
        Fill(dressingRoom, "m_helmet", Model("HelmetModel", room), "m_batsman", Model("BatsmanModel", room),
            "m_guards", Model("GuardsModel", room), "m_bat", Model("BatModel", room),
            "m_categoryMenu", Make("CategoryMenu", room), "m_itemSelection", selection, "m_currentSelectionTitle", Label("CategoryTitle", selection),
            "m_clotheslView", clothes, "m_helmetsView", helmets, "m_batsView", bats, "m_guardsView", guards,
            "clothesCategoryHolder", Shelf(clothes, STORE_CATEGORY.CLOTHES, store.clothes, "Cloth", dressingRoom.purchaseCloth, dressingRoom),
            "helmetsCategoryHolder", Shelf(helmets, STORE_CATEGORY.HELMET, store.helmets, "Helmet", dressingRoom.purchaseHelemet, dressingRoom),
            "batsCategoryHolder", Shelf(bats, STORE_CATEGORY.BAT, store.bats, "Bat", dressingRoom.purchaseBat, dressingRoom),
            "guardsCategoryHolder", Shelf(guards, STORE_CATEGORY.GUARDS, store.guards, "Guard", dressingRoom.purchaseGuard, dressingRoom),
            "priceLabel", Label("InAppPrice", clothes));

        Make("MenuScreen", canvas).AddComponent<MenuScreen>();
        GameObject showcase = Make("Showcase");
        // These indexes stand in for Inspector values: helmet 1, cloth 2, guard 1, bat 2.
        Add<CustomSkinLoader>(showcase, "helmetIndex", 1, "clothIndex", 2, "guardIndex", 1, "batIndex", 2,
            "helmet", Model("ShowcaseHelmet", showcase), "player", Model("ShowcaseBody", showcase),
            "protections", Model("ShowcaseGuards", showcase), "bat", Model("ShowcaseBat", showcase));
        // Both scenes create their own ad, leaderboard and analytics objects.
        Services();
        Make("InAppManager").AddComponent<InAppManager>();
    }

    static void Game()
    {
        GameObject canvas = Make("InGameMenu");
        canvas.AddComponent<Animator>();
        canvas.AddComponent<SaveScreenshot>();
        InGameMenu menu = canvas.AddComponent<InGameMenu>();
        GameObject hud = Make("HUD", canvas);
        GameObject runs = Make("RunsNeededPanel", hud);
        GameObject balls = Make("BallsLeftPanel", hud);
        GameObject markers = Make("BallMarkers", hud);
        // Six labels, Mark1 to Mark6, fill the ballScores array.
        var marks = new TextMeshProUGUI[6];
        for (int i = 0; i < marks.Length; i++)
        {
            marks[i] = Label("Mark" + (i + 1), markers);
        }
        // toRemoveInEndlessMode gets the runs-needed and balls-left panels.
        InGameActiveHUD activeHud = Add<InGameActiveHUD>(hud, "remainingScoreText", Label("RunsNeeded", runs), "ballsRemainingText", Label("BallsLeft", balls),
            "mainScore", Label("MainScore", hud), "overs", Label("Overs", hud), "playerScore", Label("PlayerScore", hud), "ballScores", marks,
            "ballIndicator", Make("Meter", hud).AddComponent<Slider>(), "toRemoveInEndlessMode", new[] { runs, balls },
            "backgroundSlider", Picture("MeterBackground", hud).GetComponent<Image>());
        GameObject pre = Make("PreGameMenu", canvas);
        Add<PreGameMenu>(pre, "target1", Label("Target1", pre), "target2", Label("Target2", pre), "target3", Label("Target3", pre),
            "message", Label("PreGameMessage", pre));
        GameObject over = Make("GameOverMenu", canvas);
        GameObject win = Make("WinScreen", over);
        GameOverMenu gameOver = Add<GameOverMenu>(over, "gameWinMessage", Label("WinMessage", win), "gameWinCoins", Label("WinCoins", win),
            "gameLoseMessage", Label("LoseMessage", Make("LoseScreen", over)));
        GameObject revive = Make("Revive", canvas);
        // The menu was added earlier so its ReviveCancel and ShowAdAndContinue methods can be
        // bound to the revive buttons built here.
        Fill(menu, "activeGameHUD", activeHud, "gameOverHUD", gameOver, "gameStartHUD", pre,
            "reviveCancel", Press("ReviveCancel", revive, menu.ReviveCancel), "reviveShowAd", Press("ReviveShowAd", revive, menu.ShowAdAndContinue),
            "endlessScoreText", Label("EndlessScore", Make("EndlessEnd", canvas)));

        GameObject tutorial = Make("TutorialScreen", canvas);
        TutorialScreen tutorialScreen = tutorial.AddComponent<TutorialScreen>();
        // Press returns the Button, so its gameObject becomes the tip.
        GameObject tip1 = Press("Tip1", tutorial, tutorialScreen.CloseTutorialScreen1).gameObject;
        Label("Tip1Text", tip1, "Tap to swing as the ball reaches you");
        GameObject tip2 = Press("Tip2", tutorial, tutorialScreen.CloseTutorial).gameObject;
        tip2.AddComponent<Image>();
        Label("Tip2Text", tip2, "Hit into the gaps for runs, over the rope for six");
        Fill(tutorialScreen, "tutorialScreen1", tip1, "tutorialScreen2", tip2);

        GameObject rig = Make("CameraRig");
        rig.AddComponent<Animator>();
        Add<CameraController>(rig, "mainCamera", Make("MainCamera", rig).AddComponent<Camera>());

        GameObject player = Make("Player");
        GameObject idle = Make("IdleMan", player);
        idle.AddComponent<Animation>();
        // Shooter starts inactive, and the hitting bat lives under it.
        GameObject shooter = Make("Shooter", player, false);
        shooter.AddComponent<Animation>();
        GameObject bat = Model("Bat", shooter);
        // Ball.Touched matches this tag to detect a bat contact.
        bat.tag = "Bat";
        bat.AddComponent<Collider>();
        // The same object serves as m_hitting_bat and carries the Bat component.
        Add<Player>(player, "bat", bat.AddComponent<Bat>(), "idleMan", idle, "shooter", shooter,
            "m_idle_helmet", Model("IdleHelmet", idle), "m_hitting_helmet", Model("HittingHelmet", shooter),
            "m_idle_player", Model("IdleBody", idle), "m_hitting_player", Model("HittingBody", shooter),
            "m_idle_protections", Model("IdleGuards", idle), "m_hitting_protections", Model("HittingGuards", shooter),
            "m_idle_bat", Model("IdleBat", idle), "m_hitting_bat", bat);

        GameObject ball = Make("Ball");
        // The position is set before Ball is added at the end of this method, so Ball.Awake
        // records it as startPosition. The Rigidbody is added here for the same reason.
        ball.transform.position = new Vector3(0, 1, 18);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        GameObject stumps = Make("Stumps");
        var stumpList = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            // Stump colliders are solid and tagged "Stumps", which makes Ball end the play.
            GameObject stump = Solid("Stump" + i, "Stumps", false, stumps);
            stump.AddComponent<Rigidbody>();
            stumpList.Add(stump);
        }
        Add<Stumps>(stumps, "objects", stumpList);
        Solid("Pitch", "Pitch", false, null);
        Solid("Ground", "Ground", false, null);
        // Triggers tagged RunCollider make Ball report a non-boundary score contact.
        Solid("Run1", "RunCollider", true, null);
        Solid("Run2", "RunCollider", true, null);
        Solid("Run3", "RunCollider", true, null);
        // A Boundary trigger makes Ball report its score contact with true.
        Solid("Boundary", "Boundary", true, null);
        // The Wall is solid, and touching it runs Ball's miss callback.
        Solid("Wall", "Wall", false, null);
        // Untagged objects fall through Ball's tag switch and trigger nothing there.
        GameObject fielder = Solid("Fielder", "Untagged", true, null);
        fielder.AddComponent<Animator>();
        fielder.AddComponent<Fielder>();
        GameObject collectible = Solid("Collectible", "Untagged", true, null);
        collectible.AddComponent<Renderer>().material = Resources.Load<Material>("Materials/Collectible");
        collectible.AddComponent<CollectibleBehavior>();
        Services();
        // MatchController is added last, once the ball and tutorial it refers to exist.
        Add<MatchController>(Make("MatchController"), "ball", ball.AddComponent<Ball>(), "tutorialScreen", tutorialScreen);
    }

    // One store button per item of store.json, bound to its purchase; the real-cash jersey's to PurchaseInappCloth.
    static UIStoreCategory Shelf(GameObject view, STORE_CATEGORY category, List<StoreItem> items, string name, Action<int> buy, DressingRoom room)
    {
        // The holder is named e.g. "ClothItems"; its buttons are named by item id, e.g. "Cloth3".
        GameObject holder = Make(name + "Items", view);
        foreach (StoreItem storeItem in items)
        {
            // Copied into locals so each button's listener keeps this item's id and flag.
            int id = storeItem.id;
            bool inApp = storeItem.only_real_cash_purchase;
            // A real-cash item calls PurchaseInappCloth and never the coin purchase.
            GameObject button = Press(name + id, holder, () => { if (inApp) room.PurchaseInappCloth(); else buy(id); }).gameObject;
            button.AddComponent<UIStoreItem>();
            Label("Text", button);
            Picture("CoinIcon", button);
        }
        return Add<UIStoreCategory>(holder, "category", category);
    }

    static void Services()
    {
        Make("AdManager").AddComponent<AdManager>();
        Make("LeaderboardManager").AddComponent<LeaderboardManager>();
        Make("AnalyticsManager").AddComponent<AnalyticsManager>();
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        // Activity is set after parenting, so inactive objects such as LoadingScreen stay off.
        go.SetActive(active);
        return go;
    }

    // What the Inspector does: fills the component's serialized fields by name.
    static T Fill<T>(T component, params object[] fields) where T : Component
    {
        // Fields must come in name-value pairs. A name not found on T makes GetField return null,
        // and the SetValue call then throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    /// <summary>
    /// AddComponent followed by Fill, so the fields are set before Add returns.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component => Fill(go.AddComponent<T>(), fields);

    static TextMeshProUGUI Label(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject Picture(string name, GameObject parent, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Image>();
        return go;
    }

    static GameObject Model(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        // The material path is "Materials/" plus the object's name: Model("Bat", …) loads
        // "Materials/Bat".
        go.AddComponent<Renderer>().material = Resources.Load<Material>("Materials/" + name);
        return go;
    }

    static Button Press(string name, GameObject parent, UnityAction action)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(action);
        return button;
    }

    static GameObject Solid(string name, string tag, bool trigger, GameObject parent)
    {
        GameObject go = Make(name, parent);
        go.tag = tag;
        // Trigger colliders reach Ball through OnTriggerEnter, solid ones through
        // OnCollisionEnter.
        go.AddComponent<Collider>().isTrigger = trigger;
        return go;
    }
}
