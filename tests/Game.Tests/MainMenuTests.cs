/*
 * Drives the Main scene through the public methods of GameController, GunStoreUICnotroller and
 * GunSkinUI, then checks the results in PlayerPrefs, in header texts and CanvasGroup alphas found
 * by object name, and in which objects are active. PlayerPrefs written before Load act as a saved
 * game that the scene reads as it starts. Written after Load, they only change what later calls
 * see. Engine.Step and Engine.Run advance frames wherever a fade, a counter, a key release or a
 * scene load finishes only after the call. Static state of the ad stubs is set to choose which
 * network pays a reward, and is put back in a finally block.
 */
using System.Linq;
using ChartboostSDK;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void Start_DrawsTheDefaultHeaderAndOpensTheMainMenu()
    {
        Load("Main");
        // Nothing is set before the load, so these are the starting values the scene writes. The
        // XP text 0/100 shows that the level-1 threshold is 100.
        Assert.Equal(new[] { 1000, 100, 10, 10, 0, 1 }, new[] { "total_cash", "total_gold", "curr_energy", "total_energy", "curr_xp", "curr_lvl" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(new[] { "1000", "100", "0/100", "1" }, new[] { "Cash", "Gold", "XP", "Level" }.Select(Text));
        Assert.Equal("false", PlayerPrefs.GetString("Level2_Completed"));
        Assert.Equal(1, Alpha("MainMenu"));
        Assert.True(UM_AdManager.IsBannerShown(1));
    }

    [Fact]
    public void ReturnFromMission_OpensTheResultScreenAndRoutesByCompletion()
    {
        // A finished mission leaves these values, so the load opens on the game-over result with
        // the store page and the tutorial popup showing.
        PlayerPrefs.SetString("Level_Completed", "true");
        PlayerPrefs.SetString("GameStatus", "GameOver");
        Load("Main");
        Assert.NotNull(Find<GameOver>());
        Assert.Equal(GameController.MenuStae.gameOver, Find<GameController>().currnetMenu);
        Assert.Equal(1, Alpha("StorePage"));
        Assert.NotNull(GameObject.Find("TutorialPopUp"));

        Find<GameController>().DisableTutorialPopUp();
        Assert.Null(GameObject.Find("TutorialPopUp"));
        // With GameStatus NONE the tutorial popup stays closed. Level_Completed true on its own
        // still routes to the store page.
        PlayerPrefs.SetString("GameStatus", "NONE");
        Load("Main");
        Assert.Null(GameObject.Find("TutorialPopUp"));
        Assert.Equal(1, Alpha("StorePage"));

        // Once Level2_Completed is also true, the load goes to the main menu instead of the store.
        PlayerPrefs.SetString("Level2_Completed", "true");
        Load("Main");
        Assert.Equal(1, Alpha("MainMenu"));
    }

    [Fact]
    public void Menus_FadeEaseTheCameraAndGoBack()
    {
        Load("Main");
        GameController gc = Find<GameController>();
        gc.OpenMenu("StorePage");
        // One second of frames lets the fade and the camera ease finish. The camera's distance to
        // CamTranforms[3] must round to 0.00 at two decimal places.
        Engine.Run(1);
        Assert.Equal(new[] { 0f, 1f }, new[] { Alpha("MainMenu"), Alpha("StorePage") });
        Assert.Equal("Weapon Loadout", Text("Title"));
        Assert.Equal(0, (Camera.main.transform.position - gc.CamTranforms[3].transform.position).magnitude, 2);

        // Back walks the chain store page, then mission selection, then main menu, one step per
        // call, each step followed by frames for its fade.
        gc.Back();
        Engine.Run(0.2f);
        Assert.Equal("Mission Selection", Text("Title"));
        Assert.Equal(1, Alpha("MissionSelection"));
        gc.Back();
        Engine.Run(0.2f);
        Assert.Equal(1, Alpha("MainMenu"));

        // Of the three entries in Tasks, only the named one (here the second) is shown at alpha 1.
        gc.OpenTask("SupportTask");
        Assert.Equal(new[] { 0f, 1f, 0f }, gc.Tasks.Select(t => t.GetComponent<CanvasGroup>().alpha));
    }

    [Fact]
    public void StateSetters_SetTheMenuStateAndStepBackOnce()
    {
        Load("Main");
        GameController gc = Find<GameController>();
        gc.settingState();
        Assert.Equal(GameController.MenuStae.stting, gc.currnetMenu);
        gc.TaskState();
        // prvState steps back one state: after settingState then TaskState, it returns to stting.
        gc.prvState();
        Assert.Equal(GameController.MenuStae.stting, gc.currnetMenu);
        // Besides setting the state, this activates the moreGameButton object.
        gc.MoreGameButton();
        Assert.True(gc.moreGameButton.activeSelf);
        Assert.Equal(GameController.MenuStae.moreHame, gc.currnetMenu);
        gc.GameAchState();
        Assert.Equal(GameController.MenuStae.gameAchiement, gc.currnetMenu);
        gc.PurchaseTimeState();
        Assert.Equal(GameController.MenuStae.purchasetime, gc.currnetMenu);
        gc.ExiState();
        Assert.Equal(GameController.MenuStae.exit, gc.currnetMenu);
    }

    [Fact]
    public void Escape_OpensOneExitPopupWhoseButtonQuits()
    {
        Load("Main");
        // A release counts for one frame only, so each release is followed by a Step for the scene
        // to see it. Two Escapes and a Back must still leave a single exit popup.
        Engine.ReleaseKey(KeyCode.Escape);
        Engine.Step();
        Engine.ReleaseKey(KeyCode.Escape);
        Engine.Step();
        Find<GameController>().Back();
        PopUp exit = Assert.Single(Object.FindObjectsOfType<PopUp>());
        Assert.Equal("Exit", exit.name);
        Assert.Equal("Do you want to exit?", exit.MessageText.text);
        // The popup's button ends in Application.Quit, which in the stub sets
        // Engine.QuitRequested.
        exit.ButtonPressed();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Back_OnTheMainMenu_OpensTheExitPopup()
    {
        Load("Main");
        Find<GameController>().Back();
        Assert.NotNull(GameObject.Find("Exit"));
    }

    [Fact]
    public void Counters_CountUpThenStoreTheNewTotal()
    {
        Load("Main");
        GameController gc = Find<GameController>();
        gc.UpdateCash(250);
        gc.UpdateGold(30);
        // After one frame the count is still running: the cash text is cyan and the store still
        // holds the old 1000.
        Engine.Step();
        Assert.Equal(Color.cyan, gc.cashTxt.color);
        Assert.Equal(1000, PlayerPrefs.GetInt("total_cash"));
        // A second update during a count adds to it: 1000 + 250 + 100 = 1350 cash and 100 + 30 +
        // 20 = 150 gold, once a second of frames has run.
        gc.UpdateCash(100);
        gc.UpdateGold(20);
        Engine.Run(1);
        Assert.Equal(new[] { 1350, 150 }, new[] { PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetInt("total_gold") });
        Assert.Equal(new[] { "1350", "150" }, new[] { Text("Cash"), Text("Gold") });
        Assert.Equal(Color.white, gc.goldTxt.color);
    }

    [Fact]
    public void XpLevelScoreAndEnergy_UpdateTheHeader()
    {
        Load("Main");
        GameController gc = Find<GameController>();
        // 130 XP at level 1 passes the threshold of 100, so the level becomes 2 with 30 XP left,
        // shown against the level-2 threshold of 200.
        gc.UpdateXP(130);
        Assert.Equal(new[] { 2, 30 }, new[] { PlayerPrefs.GetInt("curr_lvl"), PlayerPrefs.GetInt("curr_xp") });
        Assert.Equal("30/200", Text("XP"));
        // Adds the given amount to the level (2 to 3) and shows that amount in the callback text.
        gc.UpdateLevel(1);
        Assert.Equal("Level 1 Up", Text("Callback"));
        Assert.Equal("3", Text("Level"));
        gc.UpdateScore(40);
        Assert.Equal("40", Text("Score"));
        // 10 energy minus 3 leaves 7, and the bar fills 7 of total_energy 10, which is 0.7.
        gc.UpdateEnergy(-3);
        Assert.Equal(7, PlayerPrefs.GetInt("curr_energy"));
        Assert.Equal(0.7f, gc.energyBar.fillAmount, 3);
    }

    [Fact]
    public void UpdateXP_KeepsTheLevelBelowTheThresholdAndRisesOneLevelAGain()
    {
        Load("Main");
        // 99 stays under 100, so there is no level-up. Adding 131 makes 230, which rises only one
        // level: 230 − 100 leaves 130, which is under the level-2 threshold of 200.
        Find<GameController>().UpdateXP(99);
        Assert.Equal(1, PlayerPrefs.GetInt("curr_lvl"));
        Assert.Equal("99/100", Text("XP"));
        Find<GameController>().UpdateXP(131);
        Assert.Equal(2, PlayerPrefs.GetInt("curr_lvl"));
        Assert.Equal("130/200", Text("XP"));
    }

    [Fact]
    public void Spending_IsRefusedAboveTheTotal()
    {
        Load("Main");
        GameController gc = Find<GameController>();
        // Spending more than the total returns false and leaves the total untouched. Spending
        // exactly the total is allowed and brings it down to 0.
        Assert.False(gc.buyFromCash(1001));
        Assert.False(gc.buyFromGold(101));
        Assert.Equal(new[] { 1000, 100 }, new[] { PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetInt("total_gold") });
        Assert.True(gc.buyFromCash(1000));
        Assert.True(gc.buyFromGold(40));
        Assert.Equal(new[] { "0", "60" }, new[] { Text("Cash"), Text("Gold") });
    }

    [Fact]
    public void FreeCashButton_OpensTheFreeCashPopup()
    {
        Load("Main");
        Find<GameController>().freeCashButton();
        Assert.Equal("PopUps", GameObject.Find("FreeCash").transform.parent.name);
    }

    [Fact]
    public void GunStore_SellsPlayTimeAndGrenades()
    {
        Load("Main");
        GunStoreUICnotroller store = Find<GunStoreUICnotroller>();
        // Play time on Sniper AK47 costs 500 of the starting 1000, and the gun then shows 05:00,
        // which is 300 seconds.
        store.AddGunTime("Sniper AK47");
        Assert.Equal(500, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal("REMAINING 05:00", Text("Sniper AK47"));
        Assert.Equal("WEAPON PLAY TIME ADDED ON Sniper AK47", Text("ItemName"));
        // A grenade costs 200, so cash goes from 500 to 300 and the header Cash text follows.
        store.AddGunTime("Grenade");
        Assert.Equal("Total grenade 2", Text("Grenades"));
        Assert.Equal("300", Text("Cash"));

        // DisableThis closes the PurchaseTimeUp confirmation. OpenSkinPanel shows SkinPanel and
        // hides StorePage.
        store.DisableThis();
        Assert.Null(GameObject.Find("PurchaseTimeUp"));
        store.OpenSkinPanel();
        Assert.NotNull(GameObject.Find("SkinPanel"));
        Assert.Null(GameObject.Find("StorePage"));
    }

    [Fact]
    public void GunStore_WithTooLittleCashOrAnUnknownGun_ChargesNothing()
    {
        Load("Main");
        PlayerPrefs.SetInt("total_cash", 400);
        GunStoreUICnotroller store = Find<GunStoreUICnotroller>();
        // Sniper F costs more than the 400 held, so the NotEnoughMoney popup opens and the gun's
        // time stays 0.
        store.AddGunTime("Sniper F");
        Assert.NotNull(GameObject.Find("NotEnoughMoney"));
        Assert.Equal(0, PlayerPrefs.GetFloat("Sniper F_Time"));
        // An unknown gun name charges nothing. Only the grenade's 200 comes out of the 400.
        store.AddGunTime("Sniper X");
        store.AddGunTime("Grenade");
        Assert.Equal(new[] { 200, 2 }, new[] { PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetInt("GrenadeCount") });
        store.DisableStore();
        Assert.Null(GameObject.Find("StorePage"));
    }

    [Fact]
    public void GunStore_RoundsTheWholeTimeBeforeSplittingIt()
    {
        // Set before the load so the store draws them as it starts. Rounding the whole time first
        // turns 119.6 into 120 s, which is 02:00, and 65.4 into 65 s, which is 01:05.
        PlayerPrefs.SetFloat("Sniper K_Time", 119.6f);
        PlayerPrefs.SetFloat("Sniper F_Time", 65.4f);
        Load("Main");
        Assert.Equal(new[] { "REMAINING 02:00", "REMAINING 01:05" }, new[] { Text("Sniper K"), Text("Sniper F") });
    }

    [Fact]
    public void PlayButton_NeedsAGunWithMoreThanASecond()
    {
        Load("Main");
        // One second of play time does not count as a usable gun, so Play shows the
        // empty-inventory message. With 1.5 seconds, GamePlay loads.
        PlayerPrefs.SetFloat("Sniper assault_Time", 1);
        GunStoreUICnotroller store = Find<GunStoreUICnotroller>();
        store.PlayButtonPressed();
        // Scene loads happen at the end of a frame, so a frame runs before loadedLevelName is
        // checked.
        Engine.Run(0.1f);
        Assert.Equal("Inventory should not be Empty!", Text("ItemName"));
        Assert.Equal("Main", Application.loadedLevelName);

        PlayerPrefs.SetFloat("Sniper assault_Time", 1.5f);
        store.PlayButtonPressed();
        Engine.Run(0.1f);
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void StoreRewardVideo_FallsBackToHeyzapThenChartboostThenNotAvailable()
    {
        Load("Main");
        GunStoreUICnotroller store = Find<GunStoreUICnotroller>();
        IntegrationManager.Instance.ShowUnityAds_RewardedVideo("Cash", 100);
        // With Unity Ads marked uninitialized and a Heyzap ad fetched, a click pays 500 cash,
        // taking 1000 to 1500.
        Advertisement.isInitialized = false;
        try
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
            HZIncentivizedAd.Fetch();
            store.RewardVideoClicked();
            Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));

            // After a Chartboost rewarded video is cached, the next click pays another 500 and
            // leaves Chartboost with no cached video.
            Chartboost.cacheRewardedVideo(CBLocation.Default);
            store.RewardVideoClicked();
            Assert.Equal(2000, PlayerPrefs.GetInt("total_cash"));
            Assert.False(Chartboost.hasRewardedVideo(CBLocation.Default));

            // After HZIncentivizedAd.Show, with no Chartboost video cached either, the click only
            // opens the VideoNotAvaible popup.
            HZIncentivizedAd.Show();
            store.RewardVideoClicked();
            Assert.NotNull(GameObject.Find("VideoNotAvaible"));
        }
        finally
        {
            // Advertisement.isInitialized is static and outlives the test, so it is restored even
            // when an assertion fails.
            Advertisement.isInitialized = true;
        }
    }

    [Fact]
    public void SkinShop_ChoosesBuysSetsToDefaultAndEquips()
    {
        Load("Main");
        PlayerPrefs.SetString("Sniper F_Skin", "NON");
        PlayerPrefs.SetInt("total_cash", 5000);
        Find<GunStoreUICnotroller>().OpenSkinPanel();
        // One frame runs so the newly opened panel can start before it is used.
        Engine.Step();
        GunSkinUI skin = Find<GunSkinUI>();
        // Choosing Sniper F lights the second of four checkboxes and dims the rest to 0.5, and
        // shows index 1 of the sprite arrays. A skin stored as NON is offered for sale with its
        // price and the Buy button.
        skin.GunSelectionPressed("Sniper F");
        Assert.Equal(new[] { 0.5f, 1f, 0.5f, 0.5f }, skin.checkBox.Select(c => c.color.a));
        Assert.Same(skin.PurchaseSprite[1], skin.GunBg.sprite);
        Assert.Equal("PRICE: 2000", Text("SkinPrice"));
        Assert.True(skin.BuyButton.activeSelf && !skin.EquipButton.activeSelf);

        // Buying charges the 2000 price (5000 to 3000), stores ApplySkin and hides Buy, Equip and
        // the price label.
        skin.SkinBuy();
        Assert.Equal(3000, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal("3000", Text("Cash"));
        Assert.Equal("ApplySkin", PlayerPrefs.GetString("Sniper F_Skin"));
        Assert.False(skin.BuyButton.activeSelf || skin.EquipButton.activeSelf || skin.PriceLable.activeSelf);

        // SetDefault keeps the skin owned: the default sprite shows and Equip, not Buy, is
        // offered. Equiped then stores ApplySkin again.
        skin.SetToDefault();
        Assert.Equal("SetDefault", PlayerPrefs.GetString("Sniper F_Skin"));
        Assert.Same(skin.DefaultSprite[1], skin.GunBg.sprite);
        Assert.True(skin.EquipButton.activeSelf && !skin.BuyButton.activeSelf);

        skin.Equiped();
        Assert.Equal("ApplySkin", PlayerPrefs.GetString("Sniper F_Skin"));
        Assert.Equal("Skin Applied on Sniper F Successful", Text("ItemName"));

        // DisableThis deactivates the skin panel and brings the store page back.
        skin.DisableThis();
        Assert.False(skin.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("StorePage"));
    }

    [Fact]
    public void SkinShop_RefusesAPoorBuyerAndIgnoresDefaultWithNoGun()
    {
        Load("Main");
        PlayerPrefs.SetString("Sniper K_Skin", "NON");
        Find<GunStoreUICnotroller>().OpenSkinPanel();
        Engine.Step();
        GunSkinUI skin = Find<GunSkinUI>();
        // With no gun chosen yet, SetToDefault changes nothing visible and GunBg keeps no sprite.
        skin.SetToDefault();
        Assert.Null(skin.GunBg.sprite);
        skin.GunSelectionPressed("Sniper K");
        // Sniper K's skin costs more than the starting 1000, so the purchase is refused: the skin
        // stays NON, cash is unchanged and NotEnoughMoney opens.
        skin.SkinBuy();
        Assert.Equal("NON", PlayerPrefs.GetString("Sniper K_Skin"));
        Assert.Equal(1000, PlayerPrefs.GetInt("total_cash"));
        Assert.NotNull(GameObject.Find("NotEnoughMoney"));
    }
}
