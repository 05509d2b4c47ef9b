/*
 * Builds each scene in code: it creates GameObjects, attaches components and fills their public
 * fields, with blank sprites, textures, clips and materials where art would be. Register ties the
 * three builders to scene names, and the small helpers keep parenting, naming and starting states
 * uniform. Objects passed through Prefab are marked as prefabs, such as the loading screen that
 * ButtonClickActions instantiates; menus are zero-alpha CanvasGroups that Program treats as
 * hidden; and popups start inactive. Object names matter because Program prints each text under
 * its object's name, and several arrays are read by position further down.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes as their scene files would: objects, components and inspector values, art
/// left as blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order of this array sets prices and pairings: index i gets skin price 1000 + 500 * i,
    /// and the four gun text fields, weapon objects and texture sets are built in this same order.
    /// </summary>
    static readonly string[] Guns = { "Sniper AK47", "Sniper assault", "Sniper F", "Sniper K" };

    public static void Register()
    {
        // Each builder is stored under the name that LoadScene calls and the load command use.
        Engine.RegisterScene("Main", MainScene);
        Engine.RegisterScene("GamePlay", GamePlayScene);
        Engine.RegisterScene("Testing", TestingScene);
    }

    /// <summary>
    /// The listed component types are attached as the object is created, so they exist before any
    /// field is set from them.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // With no parent the object stays at the scene root. Passing false keeps the local
        // position and scale as created instead of adjusting them to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The text defaults to empty, and Program.Print skips empty texts, so these appear in the
    /// output only once something sets them.
    /// </summary>
    static Text NewText(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>An object with one Text child, e.g. a popup or a button.</summary>
    static GameObject Panel(string name, Transform parent, string text, bool active = true)
    {
        GameObject go = Obj(name, parent);
        NewText(name + "Text", go.transform, text);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the same object so that marking can wrap a builder call inline.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Engine.MarkPrefab(go);
        return go;
    }

    /// <summary>
    /// Each call builds a separate root-level "Loading..." panel carrying a Loading component.
    /// </summary>
    static GameObject LoadingPrefab()
    {
        GameObject go = Panel("Loading", null, "Loading...");
        go.AddComponent<Loading>();
        return Prefab(go);
    }

    static Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(i => new Sprite()).ToArray();

    /// <summary>
    /// Point i is placed at world position (i * 10, 2, i * 5); for example, n = 3 gives (0,2,0),
    /// (10,2,5) and (20,2,10), named name0 to name2.
    /// </summary>
    static Transform[] Points(string name, Transform parent, int n) => Enumerable.Range(0, n).Select(i =>
    {
        Transform t = Obj(name + i, parent).transform;
        t.position = new Vector3(i * 10, 2, i * 5);
        return t;
    }).ToArray();

    /// <summary>
    /// Alpha 0 makes Program.Hidden treat the group and all its children as hidden until something
    /// raises it. The label child carries the group's own name.
    /// </summary>
    static GameObject Group(string name, Transform parent)
    {
        CanvasGroup g = Add<CanvasGroup>(name, parent);
        g.alpha = 0;
        NewText(name + "Label", g.transform, name);
        return g.gameObject;
    }

    static void MainScene()
    {
        GameObject popup = Obj("PopUp");
        PopUp p = popup.AddComponent<PopUp>();
        p.TitleText = NewText("PopUpTitle", popup.transform);
        p.MessageText = NewText("PopUpMessage", popup.transform);
        p.ButtonText = NewText("PopUpButton", popup.transform);
        Prefab(popup);

        IntegrationManager im = Add<IntegrationManager>("IntegrationManager");
        // Every integration flag is switched on, so each service branch of IntegrationManager has
        // its fields filled.
        im.hasUnityAds = im.hasGoogleMobileAds = im.hasHeyzappAds = im.hasChartboostAds = true;
        im.hasLocalNotification = im.hasAnalytics = im.hasInappPurchases = im.hasServices = im.NeedPopup = true;
        im.UnityAds_AndroidID = im.UnityAds_iOSID = "unity-game-id";
        im.UnityAds_zoneID = "zone";
        im.HeyzappID = "heyzap-id";
        im.AnalyticsID = "UA-000000-0";
        im.AppID = "chartboost-app-id";
        im.AppSignature = "chartboost-app-signature";
        // One settings entry is built per platform enum value, with ids derived from that value's
        // name, such as "<value>-banner".
        im.Settings = Enum.GetValues<IntegrationManager.myPlatform.typeOfPlatform>().Select(t => new IntegrationManager.myPlatform
        {
            PlatformType = t, AdmobBannerID = t + "-banner", AdmobInterstetialID = t + "-interstitial", AdmobRewardedVideoID = t + "-rewarded"
        }).ToArray();
        im.PopUpObj = popup;
        im.CanvasObj = Obj("ServicesCanvas", im.transform);
        im.HeyzappTxt = NewText("HeyzappStatus", im.CanvasObj.transform);
        im.BannerValuestatus = NewText("BannerStatus", im.CanvasObj.transform);
        im.Description = "Take the shot with me!";
        im.ShareTexture = new Texture2D(64, 64, TextureFormat.RGBA32, false);
        // Two notifications: one after 3600 seconds that rewards 100, and one after 86400 seconds
        // with no reward.
        im.notificationmanager = new[]
        {
            new IntegrationManager.NotificationManager { Description = "Your guns are waiting, soldier!", Seconds = 3600, isRewarded = true, ValueRewards = 100 },
            new IntegrationManager.NotificationManager { Description = "A new daily mission is ready.", Seconds = 86400 }
        };

        GunStoreController store = Add<GunStoreController>("GunStoreController");
        // Each gun gets 300 buy time for 500 cash, and skin prices run 1000, 1500, 2000 and 2500.
        store.AllGunsStat = Guns.Select((g, i) => new GunStoreController.GunStats
        {
            GunName = g, TotalBuyTime = 300, CashToBuyTime = 500, GunSkinPrice = 1000 + 500 * i
        }).ToArray();
        store.GrenadeCount = 2;
        store.CashToBuyGrenade = 200;

        Add<Camera>("Main Camera");
        Transform canvas = Obj("Canvas").transform;

        // The GameController and its singleton component share one object under the canvas.
        GameController gc = Add<GameController>("GameController", canvas);
        gc.gameObject.AddComponent<GameControllerSingleton>();
        // Object names become the labels Program prints, e.g. "Cash: 500" once that text is set.
        gc.cashTxt = NewText("Cash", canvas);
        gc.goldTxt = NewText("Gold", canvas);
        gc.scoreTxt = NewText("Score", canvas);
        gc.lvlTxt = NewText("Level", canvas);
        gc.xpText = NewText("XP", canvas);
        gc.UserName = NewText("Title", canvas);
        gc.callback = NewText("Callback", canvas);
        gc.xpBar = Add<Image>("XPBar", canvas);
        gc.energyBar = Add<Image>("EnergyBar", canvas);
        // Positions are used below: index 2 ("StorePage") holds the store UI, and index 4
        // ("Tasks") parents the task groups.
        gc.Menues = new[] { "MainMenu", "MissionSelection", "StorePage", "SkinPage", "Tasks", "MoreGames", "Settings" }
            .Select(n => Group(n, canvas)).ToArray();
        // The task groups sit inside the Tasks group, so they stay hidden while Tasks has alpha 0,
        // even if their own alpha is raised.
        gc.Tasks = new[] { "DailyTask", "SupportTask", "PrimaryTask" }.Select(n => Group(n, gc.Menues[4].transform)).ToArray();
        gc.CamTranforms = Points("CamPoint", null, 10).Select(t => t.gameObject).ToArray();
        gc.moreGameButton = Panel("MoreGameButton", canvas, "More Games", false);
        gc.popup = popup;
        // These three are marked as prefabs at the scene root rather than placed under the canvas.
        gc.FreeCash = Prefab(Panel("FreeCash", null, "Watch a video for free cash"));
        gc.GameUp = Prefab(Panel("GameUp", null, "Mission complete!"));
        gc.GameUp.AddComponent<GameUp>();
        gc.GameOver = Prefab(Panel("GameOver", null, "Mission failed"));
        gc.GameOver.AddComponent<GameOver>();
        gc.popUpParent = Obj("PopUps", canvas);
        gc.TutorialGuidePopUp = Panel("TutorialPopUp", canvas, "Buy play time on a gun, then press Play", false);
        gc.CashEffect = Add<ParticleSystem>("CashEffect");
        gc.GoldEffect = Add<ParticleSystem>("GoldEffect");

        Transform storePage = gc.Menues[2].transform;
        GunStoreUICnotroller ui = storePage.gameObject.AddComponent<GunStoreUICnotroller>();
        // The time texts are named after the guns and start empty.
        Text[] times = Guns.Select(g => NewText(g, storePage)).ToArray();
        ui.ShotGunText = times[0];
        ui.M4Text = times[1];
        ui.MP5Text = times[2];
        ui.AK47Text = times[3];
        ui.GrenadeText = NewText("Grenades", storePage);
        ui.NextButton = Panel("NextButton", storePage, "Next");
        // The store's popups sit beside the pages, so the skin panel shows them while the store is off.
        ui.NotEnoughMoney = Panel("NotEnoughMoney", canvas, "Not enough money!", false);
        // PurchaseTimeUp is deactivated only after its ItemName child has been added.
        ui.PurchaseTimeUp = Obj("PurchaseTimeUp", canvas);
        ui.ItemName = NewText("ItemName", ui.PurchaseTimeUp.transform);
        ui.PurchaseTimeUp.SetActive(false);
        ui.EarnedCash = Panel("EarnedCash", canvas, "You earned 500 cash!", false);
        ui.VideoNotAvaible = Panel("VideoNotAvaible", canvas, "No video available right now.", false);

        // The skin panel is a sibling of the pages under the canvas and starts inactive. It and
        // the store UI reference each other through StorePanel, ref_GunStoreUIController and
        // SkinPanel.
        GameObject skinPanel = Obj("SkinPanel", canvas);
        GunSkinUI skin = skinPanel.AddComponent<GunSkinUI>();
        skin.PriceLable = Obj("PriceLable", skinPanel.transform);
        skin.Price = NewText("SkinPrice", skin.PriceLable.transform);
        skin.GunNameText = NewText("SkinGunName", skinPanel.transform);
        skin.GunBg = Add<Image>("GunBg", skinPanel.transform);
        skin.BuyButton = Panel("BuyButton", skinPanel.transform, "Buy");
        skin.EquipButton = Panel("EquipButton", skinPanel.transform, "Equip");
        skin.DefaultSprite = Sprites(4);
        skin.PurchaseSprite = Sprites(4);
        // Four check boxes and four sprites of each kind, one per gun in Guns order.
        skin.checkBox = Enumerable.Range(0, 4).Select(i => Add<Image>("CheckBox" + i, skinPanel.transform)).ToArray();
        skin.StorePanel = storePage.gameObject;
        skin.ref_GunStoreUIController = ui;
        ui.SkinPanel = skinPanel;
        skinPanel.SetActive(false);

        // The AudioSource goes on the same object before ButtonClickActions, because its click
        // method plays through GetComponent<AudioSource>.
        ButtonClickActions clicks = Add<AudioSource>("ButtonClickActions", canvas).gameObject.AddComponent<ButtonClickActions>();
        clicks.ClickSound = new AudioClip();
        // PlaGame instantiates this prefab under CanvasObj and loads "GamePlay" through it.
        clicks.LoadingPrefab = LoadingPrefab();
        clicks.CanvasObj = canvas.gameObject;
    }

    static void GamePlayScene()
    {
        Add<Camera>("Main Camera");
        Transform canvas = Obj("Canvas").transform;

        // The NavMeshAgent is attached at creation so that gp.agent below can read it from the
        // player.
        GameObject player = Obj("Player", null, typeof(NavMeshAgent));
        // Three spawn points at the root, following the Points spacing.
        player.AddComponent<PlayerPositionSwitcher>().randomPoints = Points("SpawnPoint", null, 3);
        InputControl input = player.AddComponent<InputControl>();
        PlayerWeapons weapons = player.AddComponent<PlayerWeapons>();
        // One weapon child per gun, named as the guns, so InputControl reports gun names and
        // ChangeWeapon(i) matches Guns[i].
        weapons.weaponOrder = Guns.Select(g => Obj(g, player.transform)).ToArray();

        // The controller's own AudioSource is attached at creation; music plays through the
        // separate Music object.
        GamePlayController gp = Obj("GamePlayController", canvas, typeof(AudioSource)).AddComponent<GamePlayController>();
        gp.agent = player.GetComponent<NavMeshAgent>();
        gp.GameTimerTxt = NewText("Clock", canvas);
        gp.hitText = NewText("Hit", canvas);
        gp.targetText = NewText("Target", canvas);
        // The score text starts at "0", so it prints with the first output of the scene.
        gp.scoreTxt = NewText("Score", canvas, "0");
        gp.progressTxt = NewText("EnemiesLeft", canvas);
        gp.GrenateButton = Obj("GrenadeButton", canvas);
        gp.GrenateText = NewText("Grenades", gp.GrenateButton.transform);
        gp.blacky = Add<Image>("Blacky", canvas);
        gp.Musics = Add<AudioSource>("Music");
        gp.MissionStatusPopUp = Obj("MissionStatus", canvas, typeof(RectTransform));
        gp.LevelStatusText = NewText("MissionTitle", gp.MissionStatusPopUp.transform);
        gp.LevelStatusMsg = NewText("MissionMessage", gp.MissionStatusPopUp.transform);
        // The mission status popup is built with its title and message texts, then deactivated.
        gp.MissionStatusPopUp.SetActive(false);
        gp.LevelStatusAudios = new[] { new AudioClip(), new AudioClip() };
        gp.LevelSound = new AudioClip();
        gp.typeWriteAudio = new AudioClip();
        gp.click = new AudioClip();
        gp.CanvasObj = canvas.gameObject;
        gp.pauseMenu = Prefab(Panel("PauseMenu", null, "Paused"));
        gp.loading2 = LoadingPrefab();

        uh_LevelManager levels = Add<uh_LevelManager>("LevelManager");
        // Range(1, 2) yields 1 and 2, so two levels are built, "Level 1" and "Level 2".
        levels.TotalLevel = Enumerable.Range(1, 2).Select(Level).ToArray();
        levels.Player = player;
        levels.ref_InputControl = input;
        levels.ref_GamePlayController = gp;

        GunSelectionScript gs = Add<GunSelectionScript>("GunSelection", canvas);
        GameObject panel = Obj("GunSelectionPanel", gs.transform);
        Text[] times = Guns.Select(g => NewText(g, panel.transform)).ToArray();
        gs.ShotGunText = times[0];
        gs.M4Text = times[1];
        gs.MP5Text = times[2];
        gs.AK47Text = times[3];
        // Each button object carries a Button and an Image, with a "Select Gun" text child; only
        // the Button is kept.
        gs.Buttons = Guns.Select(g =>
        {
            GameObject b = Obj(g + " Button", panel.transform, typeof(Button), typeof(Image));
            NewText(g + " Button", b.transform, "Select Gun");
            return b.GetComponent<Button>();
        }).ToArray();
        gs.ButtonsColor = Sprites(2);
        gs.SpriteReference = Guns.Select(g => Add<Image>(g, panel.transform)).ToArray();
        gs.DefaultSprite = Sprites(4);
        gs.PurchaseSprite = Sprites(4);
        gs.LoadingPanel = Obj("LoadingPanel", panel.transform);
        gs.LoadingCounter = NewText("LoadingCounter", gs.LoadingPanel.transform);
        gs.LoadingPanel.SetActive(false);
        gs.GunSelectionPanel = panel;
        // One texture set per gun, each holding one blank material, one default texture and one
        // skin texture.
        gs.gunsTexture = Guns.Select(g => new GunSelectionScript.GunsTextures
        {
            GunName = g, Mat_Ref = new[] { new Material() }, DefaultTexture = new[] { new Texture() }, SkinTexture = new[] { new Texture() }
        }).ToArray();
        // The level manager, the gameplay controller and the in-game controller all share this one
        // gun selection script.
        gp.ref_GunSelectionScript = gs;
        levels.ref_GunSelectionScript = gs;

        InGameController game = Add<InGameController>("InGameController");
        game.inputcontroller = input;
        // The menu, camera and body components are added to the player object itself.
        game.menucontroller = player.AddComponent<MainMenu>();
        game.playerweapons = weapons;
        game.cameraconroller = player.AddComponent<CameraControl>();
        game.visiblebody = player.AddComponent<VisibleBody>();
        game.ref_GunSelectionScript = gs;
    }

    /// <summary>Level n: a start point, two enemy groups (2 and 1 enemies) and a player position per group.</summary>
    static uh_LevelManager.Levels Level(int n)
    {
        // Each level gets a root object, Level1 or Level2, that holds its start point, groups and
        // positions.
        Transform level = Obj("Level" + n).transform;
        // Group 1 gets two enemies and group 2 gets one, and PlayerPosition is built with
        // sizes.Length points, one per group.
        int[] sizes = { 2, 1 };
        return new uh_LevelManager.Levels
        {
            LevelName = "Level " + n,
            Level = new uh_LevelManager.LevelSteps
            {
                CurrentLevel = level.gameObject,
                PlayerStartingPoint = Points("Start", level, 1)[0],
                Enemies = sizes.Select((size, g) =>
                {
                    GameObject group = Obj("Group" + (g + 1), level);
                    // Enemy names restart in each group: Group1 holds Enemy1 and Enemy2, and
                    // Group2 holds Enemy1.
                    for (int e = 1; e <= size; e++) Add<SniperEnemies>("Enemy" + e, group.transform);
                    return group;
                }).ToArray(),
                PlayerPosition = Points("Position", level, sizes.Length)
            }
        };
    }

    /// <summary>
    /// The testing scene holds just two root objects, each with its component.
    /// </summary>
    static void TestingScene()
    {
        Add<testing_gameCnotroller>("testing_gameCnotroller");
        Add<testing2>("testing2");
    }
}
