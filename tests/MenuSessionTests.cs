/*
 * Drives whole sessions across the menu, game and construction scenes. It covers what saved
 * PlayerPrefs open in the menu, the game manager's states, the win and death flows, and the
 * construction levels' goals, timers, checkpoints and traffic. Each test writes prefs in the start
 * callback before the scene's objects start. It then runs frames, taps buttons or calls methods by
 * name, and reads the prefs, the scene objects or the screen text. At 0.02 s a frame, 250 frames
 * are 5 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuSessionTests
{
    /// <summary>
    /// Gives -1 for a missing key, so a test can tell a key that was never written from one saved
    /// as 0.
    /// </summary>
    static int P(string k) => PlayerPrefs.GetInt(k, -1);
    static void Set(string k, int v) => PlayerPrefs.SetInt(k, v);
    static void C(string o, string m, params string[] a) => Example.Click(o, m, a);
    static string S => Example.Screen();
    static MenuManager Menu => Object.FindObjectOfType<MenuManager>();
    static GameManager.GameState State => Play.Gm.gameState;
    static gGame G => Play.Find<gGame>("Game");
    /// <summary>
    /// The sprite on the win screen's stars image; tests compare it with the entries of gGame.stars
    /// to read how many stars are shown.
    /// </summary>
    static Sprite Stars => G.screenWin.transform.FindChild("stars").GetComponent<Image>().sprite;

    static void Go(string scene, System.Action prefs = null)
    {
        Play.Start(scene, prefs);
        Example.Frames(1);
    }

    static void Game(System.Action prefs = null)
    {
        Play.Game(prefs);
        Example.Frames(1);
    }

    static void Level(int n, System.Action prefs = null)
    {
        // pclevel chooses the construction level before the scene starts; tapping ButtonPlay
        // closes the intro, which keeps time stopped until then.
        Go("construction", () => { Set("pclevel", n); prefs?.Invoke(); });
        Example.Tap("ButtonPlay");
    }

    // The player's truck reaches checkpoint i, one after another.
    static void Drive(params int[] ids)
    {
        // Checkpoint i sits at z = 5 i, so Drive(1, 3, 2) visits z 5, 15 and 10; two frames at
        // each spot let the trigger register before the next move.
        foreach (int i in ids) { GameObject.Find("Player").transform.position = new Vector3(0, 1, 5 * i); Example.Frames(2); }
    }

    [Fact]
    public void MenuOpensSavedLevelsAndHidesLoadingAfterAds()
    {
        Go("menu", () => Set("MaxOpenLevel", 3));
        Assert.True(Menu.modes.activeSelf);
        Assert.False(Menu.lvls.activeSelf);
        // locked[i] covers level i + 1: with MaxOpenLevel 3, levels 2 and 3 are open and level 4
        // stays locked.
        Assert.Equal(new[] { false, false, true }, Menu.locked.Skip(1).Take(3).Select(l => l.activeSelf));
        // At 245 frames (4.9 s) the loading text is still shown and GBNHZshow.Shown is empty; by
        // 255 frames (5.1 s) the text is gone and startgame has been recorded once.
        Example.Frames(245);
        Assert.Contains("Text TextLoading", S);
        Assert.Empty(GBNHZshow.Shown);
        Example.Frames(10);
        Assert.DoesNotContain("Text TextLoading", S);
        Assert.Equal(new[] { "startgame" }, GBNHZshow.Shown);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void LvlsFlagShowsListOnceAndLevelCurrentRaisesMax()
    {
        Go("menu", () => { Set("lvls", 1); Set("LevelCurrent", 5); Set("MaxOpenLevel", 3); });
        Assert.True(Menu.lvls.activeSelf);
        Assert.False(Menu.modes.activeSelf);
        // The lvls flag opens the level list for one visit only: it is reset to 0 once read.
        Assert.Equal(0, P("lvls"));
        // A saved LevelCurrent above MaxOpenLevel raises the maximum: 5 over 3 gives 5, which
        // opens level 5 (locked[4]) and leaves level 6 locked. A lower LevelCurrent on the next
        // visit does not lower it.
        Assert.Equal(5, P("MaxOpenLevel"));
        Assert.False(Menu.locked[4].activeSelf);
        Assert.True(Menu.locked[5].activeSelf);
        Set("LevelCurrent", 2);
        Application.LoadLevel("menu");
        Example.Frames(1);
        Assert.True(Menu.modes.activeSelf);
        Assert.Equal(5, P("MaxOpenLevel"));
    }

    [Fact]
    public void OpenedLevelStartsGameLockedIgnored()
    {
        Go("menu", () => Set("MaxOpenLevel", 3));
        Example.Tap("ButtonLevels");
        Assert.Contains("Text LvlsTitle", S);
        Assert.DoesNotContain("ButtonSurvival", S);
        // Level 4 is above MaxOpenLevel, so the tap neither leaves the menu nor writes
        // LevelCurrent.
        Example.Tap("Level4");
        Example.Frames(1);
        Assert.NotNull(Menu);
        Assert.False(PlayerPrefs.HasKey("LevelCurrent"));
        Example.Tap("Level3");
        Example.Frames(1);
        Assert.Null(Menu);
        Assert.Equal(0, P("GAMEMODE"));
        Assert.Equal(3, Play.Gm.playerInfo.LevelCurrent);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void SurvivalSavesModeAndStartsGame()
    {
        Go("menu", () => Set("LevelCurrent", 2));
        Example.Tap("ButtonSurvival");
        // The menu's console stops listening when the menu goes.
        Assert.DoesNotContain("in a log handler", Example.Run("frames 5"));
        Assert.Equal(1, P("GAMEMODE"));
        // Survival keeps the saved level, 2, and saves mode 1, while choosing a level saves mode
        // 0.
        Assert.Equal(2, P("LevelCurrent"));
        Assert.Contains(Analytics.AnalyticsService.Events, e => e.Key == "Start Mode Survival");
        Assert.Equal(1, Play.Gm.playerInfo.GameMode);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void MoreGamesOpensUrl()
    {
        Go("menu");
        Assert.Contains("OpenURL: https://example.com/more-games", Example.Run("click ButtonMoreGames"));
        Assert.Equal("More Games", Analytics.AnalyticsService.Events.Last().Key);
        Game();
        Assert.Contains("OpenURL: https://c.d", Example.Run("click GameManager OpenGameURL https://c.d"));
    }

    [Fact]
    public void SessionLoadsSavedProgressIntoHud()
    {
        Game(() => { Set("xpCurrency", 1234); Set("XP", 250); Set("PLEVEL", 1); Set("healthLvl", 3); Set("LevelCurrent", 4); Set("allyAmount", 2); });
        Example.Frames(2);
        // The currency text shows xpCurrency as it is, and 250 XP at PLEVEL 1 fills half the bar.
        // healthLvl 3 gives 160 health: 100 plus 20 per level, just as healthLvl 2 gives 140 in
        // the death test.
        Assert.Contains("Text CurrencyText: 1234", S);
        Assert.Contains("Image XpBar: fill 0.50", S);
        Assert.Equal(160, Play.Player.healthCurrent);
        Assert.Equal(4, Play.Gm.playerInfo.LevelCurrent);
        Assert.Equal(2, Play.Gm.playerInfo.allyAmount);
        Assert.Equal(GameManager.GameState.Play, State);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void TutorialPausesFirstGameThenGrantsAndPauseWorks()
    {
        Go("game");
        Example.Frames(5);
        // Without the tutor pref, the first game opens the tutorial with time stopped; finishing
        // it saves tutor = 1, restarts time and grants 100000 currency.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Text TutorHint", S);
        Example.Tap("BtnTutorDone");
        Example.Frames(1);
        Assert.Equal(1, P("tutor"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Text CurrencyText: 100000", S);
        Example.Tap("BtnPause");
        Example.Frames(5);
        // Pause records pause in GBNHZshow.Shown and has stopped time five frames later, while
        // resume sets Play and time 1 at once, with no frames run.
        Assert.Equal(GameManager.GameState.Pause, State);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("pause", GBNHZshow.Shown);
        Example.Tap("BtnResume");
        Assert.Equal(GameManager.GameState.Play, State);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void TutorialGrantGivenOnlyOnce()
    {
        // The first taps come after the scene's objects have started.
        Play.Start("game");
        Example.Tap("BtnTutorDone");
        C("GameManager", "UpgradeButton", "fd");
        C("GameManager", "SaveTutor");
        Assert.Equal(100000 - 200, Play.Gm.playerInfo.xpCurrency);
        // With a saved money pref, or with IfYouBuyItIGiveYouMoney disabled, the tutorial tap
        // grants nothing.
        Go("game", () => Set("money", 100));
        Example.Tap("BtnTutorDone");
        Assert.Equal(0, Play.Gm.playerInfo.xpCurrency);
        Go("game");
        Play.Gm.GetComponent<IfYouBuyItIGiveYouMoney>().enabled = false;
        Example.Tap("BtnTutorDone");
        Assert.Equal(0, Play.Gm.playerInfo.xpCurrency);
    }

    [Fact]
    public void UnknownStateIgnoredAndTimeResumesOnlyWithoutPause()
    {
        Game();
        C("GameManager", "ChangeState", "Win");
        // An unknown state name logs STATE NOT FOUND and leaves the state at Win with time
        // stopped; IsPauseFalse then restarts time.
        Assert.Contains("STATE NOT FOUND!", Example.Run("click GameManager ChangeState Jump"));
        Example.Frames(5);
        Assert.Equal(GameManager.GameState.Win, State);
        Assert.Equal(0f, Time.timeScale);
        C("GameManager", "IsPauseFalse");
        Example.Frames(1);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WinAdvancesLevelAndMenuOpensIt()
    {
        Game(() => { Set("LevelCurrent", 3); Set("MaxOpenLevel", 3); });
        C("GameManager", "WINWIN");
        // Winning level 3 records 3 in LevelEnded, moves LevelCurrent to 4 and raises MaxOpenLevel
        // to 4. The win screen then replaces the HUD and time stops.
        Assert.Equal(4, P("LevelCurrent"));
        Assert.Equal(3, P("LevelEnded"));
        Assert.Equal(4, P("MaxOpenLevel"));
        Assert.Contains("Text WinTitle: YOU WIN", S);
        Assert.DoesNotContain("CurrencyText", S);
        Example.Frames(5);
        Assert.Equal(0f, Time.timeScale);
        // The next level is the one Win opened.
        C("GameManager", "LevelNext");
        Example.Frames(1);
        // LevelNext loads level 4, the level Win already moved to, and does not add another step.
        Assert.Equal(4, Play.Gm.playerInfo.LevelCurrent);
        C("GameManager", "LoadMenu", "1");
        Example.Frames(2);
        // LoadMenu with 1 opens the level list, where level 4 is open (locked[3]) and level 5 is
        // still locked.
        Assert.True(Menu.lvls.activeSelf);
        Assert.False(Menu.locked[3].activeSelf);
        Assert.True(Menu.locked[4].activeSelf);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void WinAtTenKeepsTenAndMenuOpens()
    {
        Game(() => { Set("LevelCurrent", 10); Set("MaxOpenLevel", 10); });
        C("GameManager", "WINWIN");
        // LevelCurrent stops at 10 on a win, and LevelNext below also stops it at 10.
        Assert.Equal(10, P("LevelCurrent"));
        C("GameManager", "LoadMenu", "1");
        Example.Frames(2);
        Assert.True(Menu.lvls.activeSelf);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void LevelNextAdvancesButStopsAtTen()
    {
        Game(() => Set("LevelCurrent", 4));
        GameManager old = Play.Gm;
        C("GameManager", "ChangeState", "Pause");
        C("GameManager", "LevelNext");
        Example.Frames(1);
        // LevelNext reloads the scene, so the old GameManager is destroyed and compares equal to
        // null under Unity's object equality; time runs again even though the game was paused.
        Assert.True(old == null);
        Assert.Equal(5, Play.Gm.playerInfo.LevelCurrent);
        Assert.Equal(1f, Time.timeScale);
        Game(() => Set("LevelCurrent", 10));
        C("GameManager", "LevelNext");
        Example.Frames(1);
        Assert.Equal(10, P("LevelCurrent"));
        C("GameManager", "LoadMenu", "0");
        Example.Frames(2);
        Assert.True(Menu.modes.activeSelf);
    }

    [Fact]
    public void DeathLosesNewLifeResumesRestartClearsProgress()
    {
        Game(() => { Set("xpCurrency", 40); Set("healthLvl", 2); Set("LevelCurrent", 4); });
        // Zero health ends the run on the next frame. The lose screen shows, lose is recorded in
        // GBNHZshow.Shown, Dead is saved as 1 and scoresTotem is 140.
        Play.Player.healthCurrent = 0;
        Example.Frames(1);
        Assert.Contains("Text LoseTitle: YOU DIED", S);
        Assert.Contains("lose", GBNHZshow.Shown);
        Assert.Equal(140, Play.Player.scoresTotem);
        Assert.Equal(1, P("Dead"));
        C("GameManager", "NewLife");
        // NewLife clears Dead, and within 30 frames health is back to 140 and the game is in Play,
        // with the 40 currency kept.
        Example.Frames(30);
        Assert.Equal(0, P("Dead"));
        Assert.Equal(140, Play.Player.healthCurrent);
        Assert.Contains("Text CurrencyText: 40", S);
        Assert.False(Play.Gm.screenLose.activeSelf);
        Assert.Equal(GameManager.GameState.Play, State);
        C("GameManager", "LevelRestart");
        Example.Frames(3);
        // LevelRestart clears what was bought, setting currency to 0 and health back to the base
        // 100, but keeps level 4.
        Assert.Equal(0, P("Dead"));
        Assert.Equal(0, Play.Gm.playerInfo.xpCurrency);
        Assert.Equal(100, Play.Player.healthMax);
        Assert.Equal(4, Play.Gm.playerInfo.LevelCurrent);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ConstructionLevelWaitsThenWinsByGoalWithStars()
    {
        Go("construction", () => Set("pclevel", 2));
        Example.Frames(20);
        // The intro shows level 2's goal of 185 points and keeps time stopped until ButtonPlay is
        // tapped.
        Assert.Contains("Text Title: LEVEL 2", S);
        Assert.Contains("Text Txt: Score 185 points.", S);
        Assert.Equal(0f, Time.timeScale);
        Example.Tap("ButtonPlay");
        Assert.DoesNotContain("Text Title", S);
        Example.Tap("ButtonPause");
        Example.Frames(5);
        Assert.Contains("Text PauseTitle: PAUSE", S);
        Assert.Equal(0f, Time.timeScale);
        Example.Tap("ButtonResume");
        Assert.Equal(1f, Time.timeScale);
        C("Game", "AddScore", "185");
        // A score of exactly 185 of 185 wins within 30 frames. lvl2 saves three stars, pelevel
        // records 2, and the win screen shows stars[3] with time stopped.
        Assert.Contains("Text TextScore: Score: 185/185", S);
        Example.Frames(30);
        Assert.True(G.screenWin.activeSelf);
        Assert.Equal(3, P("lvl2"));
        Assert.Equal(2, P("pelevel"));
        Assert.Same(G.stars[3], Stars);
        Assert.Equal(0f, Time.timeScale);
        Example.Tap("ButtonLevels");
        Example.Frames(1);
        Assert.NotNull(Menu);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void Level1WonOnceRubbleClearedAndReloads()
    {
        Level(1);
        Example.Frames(30);
        Assert.False(G.screenWin.activeSelf);
        // Level 1 is won only once every object tagged Uroz is gone; ReloadLevel brings back all
        // three.
        foreach (GameObject u in GameObject.FindGameObjectsWithTag("Uroz")) Object.Destroy(u);
        Example.Frames(30);
        Assert.True(G.screenWin.activeSelf);
        C("Game", "ReloadLevel");
        Example.Frames(2);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Uroz").Length);
        Assert.False(G.screenWin.activeSelf);
    }

    [Fact]
    public void WorseResultKeepsBestStars()
    {
        Level(5, () => Set("lvl5", 3));
        // After 10500 frames (210 s), scoring 125 shows two stars, but the best result already
        // saved in lvl5, 3, is kept.
        Example.Frames(10500);
        C("Game", "AddScore", "125");
        Example.Frames(30);
        Assert.Same(G.stars[2], Stars);
        Assert.Equal(3, P("lvl5"));
    }

    [Fact]
    public void Level6LostWhenTimerRunsOut()
    {
        Level(6);
        // At 11900 frames (238 s) level 6's time has not run out; by 12000 frames (240 s) the lose
        // screen is shown.
        Example.Frames(11900);
        Assert.False(G.screenLose.activeSelf);
        Example.Frames(100);
        Assert.True(G.screenLose.activeSelf);
        Example.Tap("ButtonRetry");
        Example.Frames(2);
        Assert.Contains("Text Title: LEVEL 6", S);
        Assert.False(G.screenLose.activeSelf);
    }

    [Fact]
    public void CheckpointsCountOnlyInOrder()
    {
        Level(3);
        var car = Play.Find<CarController>("car1");
        // Reaching checkpoint 2 first does not count; of 1, 3, 2 only 1 and 2 count, so botPoint
        // is 2.
        Drive(2);
        Assert.Equal(0, car.botPoint);
        Drive(1, 3, 2);
        Assert.Equal(2, car.botPoint);
        Assert.Equal(new Vector3(3, 0, 10), car.botPT);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void Level3LostAtLastCheckpoint()
    {
        Level(3);
        // Checkpoints 1 to 31 leave the level running; reaching 32 shows the lose screen.
        Drive(Enumerable.Range(1, 31).ToArray());
        Example.Frames(30);
        Assert.False(G.screenLose.activeSelf);
        Drive(32);
        Example.Frames(30);
        Assert.True(G.screenLose.activeSelf);
    }

    [Fact]
    public void TrafficFollowsWaypointsBrakesInZoneAndHits()
    {
        Go("construction");
        // The construction scene starts with time stopped, so SetPause false is needed before the
        // traffic can move.
        C("Game", "SetPause", "false");
        Car c1 = Play.Find<Car>("TrafficCar1"), c2 = Play.Find<Car>("TrafficCar2");
        Example.Frames(20);
        // After 20 frames TrafficCar1 heads for WP2 at speed 8. After 400 more (8 s) it heads for
        // WP3 inside a brake zone at half speed, 4. After another 250 frames it is out of the zone
        // and back at 8.
        Assert.Equal("WP2", c1.current_wp.name);
        Assert.Equal(8f, c1.agent.speed);
        Example.Frames(380);
        Assert.Equal("WP3", c1.current_wp.name);
        Assert.True(c1.inBrakeZone);
        Assert.Equal(4f, c1.agent.speed);
        Example.Frames(250);
        Assert.False(c1.inBrakeZone);
        Assert.Equal(8f, c1.agent.speed);
        // Placing both cars on one spot makes them collide, and each ends at 40 health.
        c2.transform.position = c1.transform.position;
        Example.Frames(1);
        Assert.Equal(40, c1.health);
        Assert.Equal(40, c2.health);
        Assert.Empty(Play.Exceptions);
    }
}
