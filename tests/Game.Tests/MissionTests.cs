/*
 * Play-mode tests for a single mission. They cover the gun-selection panel and its timed rental,
 * the level manager's enemy groups and kill count, and the mission clock and player death ending
 * in game over. They also cover mission completion feeding the series progress and the main-menu
 * credit, the pause menu, the weapon switch and the spawn point. Each test builds its scene
 * through the GameTest helpers (Mission, Find, Text, Load, Engine) and reads results back from
 * PlayerPrefs and UI text. Mission(returning: true) is the path that shows gun selection, while a
 * plain Mission() is expected to start play at once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    /// <summary>
    /// Label of the button at index i, read from its child Text; the tests use indices 0 and 2.
    /// </summary>
    static string ButtonText(GunSelectionScript gs, int i)
    {
        return gs.Buttons[i].GetComponentInChildren<Text>().text;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GunSelection_ShowsTimesAndStartsOnlyAGunWithTime(bool paused)
    {
        // With returning: true the panel lists each gun's remaining rental time, and a gun with
        // 00:00 left shows "not available".
        GamePlayController gp = Mission(returning: true);
        GunSelectionScript gs = Find<GunSelectionScript>();
        Assert.Equal(new[] { "REMAINING 05:00", "REMAINING 00:00" }, new[] { gs.ShotGunText.text, gs.MP5Text.text });
        Assert.Equal(new[] { "Select Gun", "not available" }, new[] { ButtonText(gs, 0), ButtonText(gs, 2) });

        // Choosing a gun with no time left must neither start the countdown nor open the loading
        // panel.
        gs.SelectGun("Sniper F");
        Engine.Step();
        Assert.False(gs.isTimeStart || gs.LoadingPanel.activeSelf);

        // The paused case checks that a pause taken before choosing still lets the countdown run
        // and leaves Time.timeScale at 1 once play starts.
        if (paused) gp.Hud("pause");
        gs.SelectGun("Sniper AK47");
        Engine.Step();
        Assert.Equal("5", gs.LoadingCounter.text);
        // The loading counter starts at 5 and reads "Let's Go" after 5.5 s, but the game starts
        // only after a further 2.5 s, 8 s in all.
        Engine.Run(5.5f);
        Assert.Equal("Let's Go", gs.LoadingCounter.text);
        Assert.False(gp.isGameStarted);
        Engine.Run(2.5f);
        Assert.True(gp.isGameStarted);
        Assert.False(gs.GunSelectionPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FirstMission_StartsAtOnceWithTheSniperAK47()
    {
        // A plain Mission() skips gun selection: play starts immediately with the Sniper AK47, the
        // first of the four weapons, active.
        GamePlayController gp = Mission();
        Assert.True(gp.isGameStarted);
        Assert.Equal("Sniper AK47", Find<GunSelectionScript>().currentSelectedGun);
        Engine.Run(0.5f);
        Assert.Equal(new[] { true, false, false, false }, Find<PlayerWeapons>().weaponOrder.Select(w => w.activeSelf));
    }

    [Fact]
    public void RentalCountdown_RunsDownIsStoredAndStopsAtZero()
    {
        // gunTime: 2 gives the AK47 two seconds of rental, so the stored "_Time" value drops to
        // about 1 after 1 s and to exactly 0 by 2.5 s.
        Mission(returning: true, gunTime: 2);
        GunSelectionScript gs = Find<GunSelectionScript>();
        gs.SelectGun("Sniper AK47");
        Engine.Run(1);
        Assert.InRange(PlayerPrefs.GetFloat("Sniper AK47_Time"), 0.9f, 1.1f);
        Engine.Run(1.5f);
        Assert.False(gs.isTimeStart);
        Assert.Equal(0, PlayerPrefs.GetFloat("Sniper AK47_Time"));
        // A gun whose time runs out turns its button back to "not available" while the panel is
        // open.
        Assert.Equal("not available", ButtonText(gs, 0));
    }

    [Fact]
    public void LevelFlow_OpensGroupsInTurnAndTheLastKillCompletesTheLevel()
    {
        Mission();
        uh_LevelManager lm = Find<uh_LevelManager>();
        // Level index 0 has three enemies in two groups: only group 0 and this level's root are
        // active at first, and level index 1 stays hidden.
        uh_LevelManager.LevelSteps level = lm.TotalLevel[0].Level;
        Assert.Equal("3 Enemy left", Text("EnemiesLeft"));
        Assert.True(level.CurrentLevel.activeSelf && level.Enemies[0].activeSelf);
        Assert.False(level.Enemies[1].activeSelf || lm.TotalLevel[1].Level.CurrentLevel.activeSelf);
        Engine.Run(5.5f);
        Assert.Equal(level.PlayerPosition[0].position, Find<NavMeshAgent>().destination);
        // At level index 0 the enemies are not alerted once the first move to PlayerPosition[0] is
        // under way.
        Assert.DoesNotContain(Object.FindObjectsOfType<SniperEnemies>(), e => e.isAlert);

        // Two kills clear group 0, which activates group 1 and sends the agent to
        // PlayerPosition[1]. The third kill reaches zero and marks the level completed with
        // GameStatus "GameUp".
        lm.EnemyDie();
        lm.EnemyDie();
        Assert.True(level.Enemies[1].activeSelf);
        Assert.Equal("1 Enemy left", Text("EnemiesLeft"));
        Assert.Equal(level.PlayerPosition[1].position, Find<NavMeshAgent>().destination);
        lm.EnemyDie();
        Assert.Equal("0 Enemy left", Text("EnemiesLeft"));
        Assert.Equal("true", PlayerPrefs.GetString("Level_Completed"));
        Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
    }

    [Fact]
    public void LevelFlow_FromLevelIndexOne_AlertsTheEnemies()
    {
        PlayerPrefs.SetString("GPSeries", "Daily");
        // Daily_Level 2 selects TotalLevel[1], the second entry, as the active level.
        PlayerPrefs.SetInt("Daily_Level", 2);
        PlayerPrefs.SetFloat("GPTime", 60);
        Mission();
        Assert.True(Find<uh_LevelManager>().TotalLevel[1].Level.CurrentLevel.activeSelf);
        Engine.Run(5);
        Assert.All(Object.FindObjectsOfType<SniperEnemies>(), e => Assert.True(e.isAlert));
    }

    [Fact]
    public void Clock_RunsOutToGameOverAndBackToMain_ThenRunsInTheNextMission()
    {
        PlayerPrefs.SetString("GPSeries", "Daily");
        PlayerPrefs.SetInt("Daily_Level", 1);
        // A 2-second GPTime is expected to end the mission by 1.5 s, with the daily mission
        // recorded as "NotDone".
        PlayerPrefs.SetFloat("GPTime", 2);
        GamePlayController gp = Mission();
        Engine.Run(1.5f);
        Assert.True(GamePlayController.isOver);
        Assert.Equal(new[] { "GameOver", "NotDone" }, new[] { PlayerPrefs.GetString("GameStatus"), PlayerPrefs.GetString("DailyMission") });
        // The game-over texts appear within the next 4 s and the Main scene with its GameOver
        // panel within 2 s more.
        Engine.Run(4);
        Assert.Equal("Game Over", gp.LevelStatusText.text);
        Assert.Equal("You have failed to complete the mission \n be sharp next time", gp.LevelStatusMsg.text);
        Engine.Run(2);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.NotNull(Find<GameOver>());

        // isOver is static and so outlives the scene; loading a fresh mission checks that its
        // clock still counts down.
        PlayerPrefs.SetFloat("GPTime", 60);
        Load("GamePlay");
        gp = Find<GamePlayController>();
        float time = gp.time;
        Engine.Run(1);
        Assert.True(gp.time < time);
    }

    [Fact]
    public void PlayerDead_EndsTheGame()
    {
        GamePlayController gp = Mission();
        gp.PlayerDead();
        // The game stops and shows "Game Over" about 2 s after PlayerDead.
        Engine.Run(2.1f);
        Assert.False(gp.isGameStarted);
        Assert.Equal("Game Over", gp.LevelStatusText.text);
    }

    [Fact]
    public void MissionComplete_ProgressesTheSeriesAndIsCreditedOnTheMainMenu()
    {
        PlayerPrefs.SetString("GPSeries", "Daily");
        PlayerPrefs.SetInt("Daily_Level", 2);
        PlayerPrefs.SetInt("Daily_LevelComp", 3);
        PlayerPrefs.SetFloat("GPTime", 60);
        GamePlayController gp = Mission();
        // addScoreBonus(50, 200) stores 50 as score and 200 as level bonus. Completing Daily level
        // 2 with LevelComp 3 raises LevelComp to 4.
        gp.addScoreBonus(50, 200);
        gp.LevelCompleted();
        Engine.Run(4);
        Assert.Equal("Mission Complete", gp.LevelStatusText.text);
        Assert.Equal("Well done Soldier...\n let's move on to the next mission!", gp.LevelStatusMsg.text);
        Engine.Run(4);
        Assert.Equal(new[] { "true", "Done" }, new[] { PlayerPrefs.GetString("Level_Completed"), PlayerPrefs.GetString("DailyMission") });
        Assert.Equal(4, PlayerPrefs.GetInt("Daily_LevelComp"));
        Assert.Equal("Main", Application.loadedLevelName);

        Engine.Run(1);
        Assert.NotNull(Find<GameUp>());
        // Main menu shows GameUp about 1 s later and credits the 200 bonus: 1000 starting cash
        // plus 200 gives 1200. GameStatus is then reset to "NONE".
        Assert.Equal(new[] { 1200, 50 }, new[] { PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetInt("player_score") });
        Assert.Equal("NONE", PlayerPrefs.GetString("GameStatus"));
        // The doubled reward adds the stored 200 bonus again (1200 to 1400), although 100 is
        // passed.
        IntegrationManager.Instance.ShowUnityAds_RewardedVideo("doubleReward", 100);
        Engine.Run(1);
        Assert.Equal(1400, PlayerPrefs.GetInt("total_cash"));

        // A second completion with no new score leaves player_score at 50.
        Mission().LevelCompleted();
        Engine.Run(9);
        Assert.NotNull(Find<GameUp>());
        Assert.Equal(50, PlayerPrefs.GetInt("player_score"));
    }

    [Theory]
    [InlineData("Daily", 5, 6, 2)]
    [InlineData("Support", 3, 4, 5)]
    [InlineData("Support", 10, 11, 2)]
    [InlineData("Primary", 20, 21, 21)]
    [InlineData("Secondary", 3, 5, 5)]
    public void MissionComplete_AdvancesOnlyOneAheadAndResetsAtTheCap(string series, int level, int completed, int expected)
    {
        PlayerPrefs.SetString("GPSeries", series);
        PlayerPrefs.SetInt(series + "_Level", level);
        PlayerPrefs.SetInt(series + "_LevelComp", completed);
        Mission(returning: true).LevelCompleted();
        Engine.Run(8);
        Assert.Equal(expected, PlayerPrefs.GetInt(series + "_LevelComp"));
        Assert.Equal("true", PlayerPrefs.GetString("Level2_Completed"));
        // Only the Support series is expected to set GameContracts to 1.
        Assert.Equal(series == "Support" ? 1 : 0, PlayerPrefs.GetInt("GameContracts"));
    }

    [Fact]
    public void Hud_ShowsHitsScoresBonusesAndGrenades()
    {
        PlayerPrefs.SetInt("GrenadeCount", 2);
        GamePlayController gp = Mission(returning: true);
        Assert.Equal("2 Grenade", Text("Grenades"));
        gp.getHitPoint("Head");
        Assert.Equal("Head Shot", Text("Hit"));
        gp.getHitScore(7);
        Assert.Equal("7", Text("Score"));
        // Each addScoreBonus adds its first argument to the score and its second to LevelBonus,
        // and addBonus adds to LevelBonus only: score 10+10 = 20, bonus 5+5+3 = 13.
        gp.addScoreBonus(10, 5);
        gp.addScoreBonus(10, 5);
        gp.addBonus(3);
        Assert.Equal("20", Text("Score"));
        Assert.Equal(new[] { 20, 13 }, new[] { PlayerPrefs.GetInt("PlayerGameScore"), PlayerPrefs.GetInt("LevelBonus") });
        gp.UpdatePressText(4);
        Assert.Equal("4 Enemy left", Text("EnemiesLeft"));

        GunStoreController store = GunStoreController.Instance;
        // Three grenades are consumed from a stock of two; the count is expected to stop at 0 and
        // hide the grenade button.
        store.ConsumeGrenade();
        store.ConsumeGrenade();
        store.ConsumeGrenade();
        gp.UpdateGrenateText();
        Assert.Equal(0, store.GetGrenadeCount());
        Assert.False(gp.GrenateButton.activeSelf);
        Assert.Equal(new[] { 2500, 0 }, new[] { store.GetSkinPrice("Sniper K"), store.GetSkinPrice("Sniper X") });
    }

    [Fact]
    public void Pause_StopsTimeThenReplaysOrReturnsToMain()
    {
        GamePlayController gp = Mission();
        gp.Hud("pause");
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.True(gp.getPauseStatus());
        // While paused the mission clock must not move.
        float time = gp.time;
        Engine.Run(1);
        Assert.Equal(time, gp.time);

        // "replay" shows the Loading screen and within 0.1 s a new GamePlayController, with time
        // scale back to 1.
        gp.pauseButtonsAction("replay");
        Assert.NotNull(Find<Loading>());
        Engine.Run(0.1f);
        Assert.NotSame(gp, Find<GamePlayController>());
        Assert.Equal(1, Time.timeScale);

        gp = Find<GamePlayController>();
        // Pause status is set by hand before the HUD pause so that "main" runs from the paused
        // state; it ends on Main with GameStatus "NONE" and the main menu fully visible.
        gp.setPauseStatus(true);
        gp.Hud("pause");
        gp.pauseButtonsAction("main");
        Engine.Run(0.5f);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal("NONE", PlayerPrefs.GetString("GameStatus"));
        Assert.Equal(1, Alpha("MainMenu"));
    }

    [Fact]
    public void Weapons_AllLoadTheChosenIsTakenTheOthersRemoved()
    {
        Mission();
        Engine.Run(0.5f);
        InGameController game = Find<InGameController>();
        PlayerWeapons weapons = Find<PlayerWeapons>();
        // ChangeWeapon activates the next weapon (index 1). After 2 s a second call leaves
        // currentWeapon at 1 and heldWeapons holding only that slot.
        game.ChangeWeapon();
        Assert.Equal(new[] { false, true, false, false }, weapons.weaponOrder.Select(w => w.activeSelf));
        Engine.Run(2);
        game.ChangeWeapon();
        Assert.Equal(1, weapons.currentWeapon);
        Assert.Equal(new[] { false, true, false, false }, weapons.heldWeapons);
    }

    [Fact]
    public void Spawn_PutsThePlayerOnOneOfItsPoints()
    {
        Mission(returning: true);
        PlayerPositionSwitcher player = Find<PlayerPositionSwitcher>();
        // The player's position must equal exactly one of its randomPoints.
        Assert.Contains(player.randomPoints, p => p.position.Equals(player.transform.position));
    }
}
