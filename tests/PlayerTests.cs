/*
 * Exercises the player in the game scene: walking and flying, stats over time, levelling, attacks
 * and spells, food, hunting, and the upgrade and skill-point menus. Each test starts the game with
 * the tutorial done and Random seeded with 1, so random draws repeat from run to run. It then taps
 * HUD buttons or calls GameManager methods by name, and reads the player, the saved PlayerPrefs
 * and the screen text. Frames are 0.02 s each.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static PlayerController P { get { return Play.Player; } }
    static GameManager.PlayerData Info { get { return Play.Gm.playerInfo; } }

    static void G(System.Action prefs = null)
    {
        Play.Game(() => { Random.InitState(1); if (prefs != null) prefs(); });
        Example.Frames(1);
    }

    static void Set(string key, int v) { PlayerPrefs.SetInt(key, v); }
    static void C(string method, params string[] args) { Example.Click("GameManager", method, args); }
    /// <summary>
    /// GameObject.Find returns only active objects, so this also tells whether a button is shown.
    /// </summary>
    static bool Active(string name) { return GameObject.Find(name) != null; }
    static Vector3 Pos { get { return P.player.transform.position; } set { P.player.transform.position = value; } }
    static void NoWolf() { Object.Destroy(GameObject.Find("Wolf")); }

    static BotController BeeAt(float z)
    {
        GameObject bee = GameObject.Find("BotBee");
        bee.transform.position = new Vector3(0, 1, z);
        // The two frames let the triggers notice the move before the bee is attacked.
        Example.Frames(2);
        return bee.GetComponent<BotController>();
    }

    [Fact]
    public void JoystickWalksAndWaterSlows()
    {
        G();
        C("SetJoy", "0,1");
        // 100 frames (2 s) of forward input move the player between 1.2 and 2.5 units. From z 29,
        // 150 frames move it less than about one unit, because water slows the walk there.
        Example.Frames(100);
        Assert.InRange(Pos.z, 1.2f, 2.5f);
        Pos = new Vector3(0, 1, 29);
        Example.Frames(150);
        Assert.InRange(Pos.z, 29.5f, 30.2f);
        Assert.Equal(PlayerType.Ground, P.playerType);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void NoGroundUnderPlayerTakesOffAfterASecond()
    {
        G();
        Example.Frames(40);
        Pos = new Vector3(0, 10, 0);
        // After 45 frames (0.9 s) without ground the player is still Ground; by 55 frames (1.1 s)
        // it has taken off as a Bird.
        Example.Frames(45);
        Assert.Equal(PlayerType.Ground, P.playerType);
        Example.Frames(10);
        Assert.Equal(PlayerType.Bird, P.playerType);
        Example.Frames(40);
        Assert.False(P.isGround);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void FlyTurboAndLandShowGroundButtonOverGroundOnly()
    {
        G();
        Example.Tap("BtnFly");
        Example.Frames(40);
        Assert.False(P.isGround);
        // While flying, BtnFly gives way to BtnTurbo and BtnGround. BtnGround shows only over
        // ground: it is hidden around z 32 to 48 and back past z 60.
        Assert.True(Active("BtnTurbo") && Active("BtnGround") && !Active("BtnFly"));
        Example.Frames(140);
        Assert.InRange(Pos.z, 32f, 48f);
        Assert.False(Active("BtnGround"));
        float z = Pos.z;
        Example.Tap("BtnTurbo");
        // Turbo costs 15 energy, shows the trails and covers 5 to 6 units in 10 frames; 150 frames
        // later it has ended and flyingSpeed is back to 1.
        Assert.Equal(85, P.energyCurrent);
        Assert.True(P.trails.activeSelf);
        Example.Frames(10);
        Assert.InRange(Pos.z - z, 5f, 6f);
        Example.Frames(150);
        Assert.False(P.isTurbo || P.trails.activeSelf);
        Assert.Equal(1f, P.fc.flyingSpeed, 3);
        Assert.True(Pos.z > 60 && Active("BtnGround"));
        Example.Tap("BtnGround");
        Example.Frames(31);
        Assert.True(P.isGround && Active("BtnFly") && !Active("BtnTurbo"));
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void TurboOnlyWhileFlying()
    {
        G();
        Example.Frames(40);
        C("PlayerTurbo");
        Assert.False(P.isTurbo || P.trails.activeSelf);
        Assert.Equal(100, P.energyCurrent);
        // Turbo twice, land before it ends and fly again: the speed is back to normal.
        Example.Tap("BtnFly");
        Example.Frames(40);
        Example.Tap("BtnTurbo");
        Example.Tap("BtnTurbo");
        Example.Tap("BtnGround");
        Example.Frames(200);
        Example.Tap("BtnFly");
        Example.Frames(40);
        Assert.Equal(1f, P.fc.flyingSpeed, 3);
    }

    [Fact]
    public void StatsChangeOverTimeAndStarvingHurts()
    {
        G();
        NoWolf();
        P.energyCurrent = 50; P.healthCurrent = 50; P.regenerationSpeed = 2;
        Example.Frames(140);
        // With regenerationSpeed 2, energy has gained 2 by 140 frames (2.8 s) while health is
        // unchanged. By 206 frames (about 4.1 s) energy has gained 4, health 2, and food has
        // dropped 2.
        Assert.Equal(52, P.energyCurrent);
        Assert.Equal(50, P.healthCurrent);
        Example.Frames(66);
        Assert.Equal(54, P.energyCurrent);
        Assert.Equal(52, P.healthCurrent);
        Assert.Equal(98, P.foodCurrent);
        Assert.Contains("Image BarEnergy: fill 0.54", Example.Screen());
        P.foodCurrent = 1;
        Example.Frames(200);
        Assert.Equal(0, P.foodCurrent);
        // At 0 food, health gains one step of 2 but loses 3 to starving over these 200 frames, and
        // the red fade shows at more than half alpha.
        Assert.Equal(52 + 2 - 3, P.healthCurrent);
        Assert.True(Play.Find<UnityEngine.UI.Image>("FadeRed").color.a > 0.5f);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void XpOverThresholdLevelsUpWithCubEveryThirdLevel()
    {
        G(() => { Set("PLEVEL", 2); Set("XP", 750); });
        Example.Frames(2);
        // At PLEVEL 2, 750 XP does not level up but 751 does. XP resets to 0, one skill point is
        // added, and reaching level 3 adds a cub.
        Assert.Equal(2, Info.PLEVEL);
        Play.Gm.playerInfo.XP = 751;
        Example.Frames(1);
        Assert.Equal(3, Info.PLEVEL);
        Assert.Equal(0, Info.XP);
        Assert.Equal(1, Info.childAmount);
        Assert.Equal(1, PlayerPrefs.GetInt("AvailableSkillPoints"));
        Play.Gm.playerInfo.XP = 1001;
        Example.Frames(1);
        // At level 3, 1001 XP levels up again; level 4 adds a skill point but no cub, since cubs
        // come every third level.
        Assert.Equal(4, Info.PLEVEL);
        Assert.Equal(1, Info.childAmount);
        Assert.Equal(2, PlayerPrefs.GetInt("AvailableSkillPoints"));
        Assert.Contains("Text CounterLevel: 4", Example.Screen());
    }

    [Fact]
    public void AttackBeckAttackHealAndCooldown()
    {
        G();
        var wolf = GameObject.Find("Wolf").GetComponent<NewBotController>();
        wolf.transform.position = new Vector3(0, 0.5f, 1.5f);
        Example.Frames(2);
        Example.Tap("BtnAttack");
        Example.Frames(2);
        // The wolf 1.5 units ahead dies to one attack, which pays 20 currency and costs 5 energy.
        Assert.True(wolf.health <= 0);
        Assert.Equal(20, Info.xpCurrency);
        Assert.Equal(95, P.energyCurrent);
        BotController bee = BeeAt(-1.5f);
        Example.Tap("BtnBeckAttack");
        // The bee 1.5 units behind is hit by the beck attack, leaving its health at 40, while
        // energy drops 25 to 70. The button then cools down, with its fill at 0.99 one frame in.
        Assert.Equal(40, bee.healthCurrent);
        Assert.Equal(70, P.energyCurrent);
        Example.Frames(1);
        Assert.False(Play.Find<UnityEngine.UI.Button>("BtnBeckAttack").interactable);
        Assert.Contains("Image BtnBeckAttackCd: fill 0.99", Example.Screen());
        P.healthCurrent = 40; P.energyCurrent = 100;
        C("SpellHeal");
        // Heal adds 50 health for 80 energy: health goes from 40 to 90 and energy from 100 to 20;
        // at 79 energy it is refused.
        Assert.Equal(90, P.healthCurrent);
        Assert.Equal(20, P.energyCurrent);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void SwipeWorksAgainOnceItsTimerHasRun()
    {
        G();
        NoWolf();
        BotController bee = BeeAt(1.5f);
        C("SpellSwipe");
        // Swipe leaves the bee ahead at 40 health and costs 45 energy, 100 to 55; once its
        // 50-frame timer has run, a second swipe takes the bee to 20.
        Assert.Equal(40, bee.healthCurrent);
        Assert.Equal(55, P.energyCurrent);
        Example.Frames(50);
        BeeAt(1.5f);
        C("SpellSwipe");
        Assert.Equal(20, bee.healthCurrent);
        Assert.Equal(11, P.energyCurrent);
    }

    [Fact]
    public void HealRefusedUnder80Energy()
    {
        G();
        P.healthCurrent = 40; P.energyCurrent = 79;
        C("SpellHeal");
        Assert.Equal(40, P.healthCurrent);
        Assert.Equal(79, P.energyCurrent);
    }

    [Fact]
    public void CoolingDownSkillButtonIgnoresTaps()
    {
        G();
        Example.Tap("BtnBeckAttack");
        Example.Frames(1);
        Example.Tap("BtnBeckAttack");
        // The tap during cooldown is ignored, so only one 25-energy cost is taken; 155 frames (3.1
        // s) later the button works again.
        Assert.Equal(75, P.energyCurrent);
        Example.Frames(155);
        float e = P.energyCurrent;
        Example.Tap("BtnBeckAttack");
        Assert.Equal(e - 25, P.energyCurrent);
    }

    [Fact]
    public void EatFoodSeenByTrigger()
    {
        G();
        NoWolf();
        C("SetJoy", "0,1");
        // 260 frames (5.2 s) of walking bring the player to the berry, whose trigger shows
        // BtnFood. Eating hides the button at once and adds 10 food, and the berry is gone a frame
        // later.
        Example.Frames(260);
        C("SetJoy", "0,0");
        Assert.True(Active("BtnFood"));
        P.foodCurrent = 50;
        Example.Tap("BtnFood");
        Assert.False(Active("BtnFood"));
        Example.Frames(1);
        Assert.Equal(60, P.foodCurrent);
        Assert.False(Active("Berry"));
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void HuntingColoursBotsAndFallAttackKillsRat()
    {
        G();
        C("PlayerHunterModeOn");
        // Hunter mode colours the bot materials, index 0 blue and index 2 red; turning it off sets
        // index 0 back to white.
        Assert.Equal(Color.blue, P.botMaterials[0].color);
        Assert.Equal(Color.red, P.botMaterials[2].color);
        C("Fly");
        Example.Frames(60);
        GameObject rat = GameObject.Find("Rat");
        Assert.NotNull(rat.GetComponent<NewBotController>().button);
        // A heading at which the ray to the rat starts on the surface of the player's PTC trigger.
        P.player.transform.rotation = Quaternion.Euler(0, 15, 0);
        Example.Click("FallAttackButton(Clone)", "Attack");
        // The fall attack costs 10 energy; within 20 frames the rat is destroyed, RatKills is 1
        // and 20 currency is paid.
        Assert.Equal(90, P.energyCurrent);
        Example.Frames(20);
        Assert.True(rat == null);
        Assert.Equal(1, PlayerPrefs.GetInt("RatKills"));
        Assert.Equal(20, Info.xpCurrency);
        C("PlayerHunterModeOff");
        Assert.Equal(Color.white, P.botMaterials[0].color);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void AddGoldGivesDewAndNectar()
    {
        G();
        P.isDew = true;
        C("AddGold");
        // With isDew set, AddGold pays 50; with isNektar also set, two more calls bring the total
        // to 125, which the HUD shows after a frame.
        Assert.Equal(50, Info.xpCurrency);
        P.isNektar = true;
        C("AddGold");
        C("AddGold");
        Example.Frames(1);
        Assert.Contains("Text CurrencyText: 125", Example.Screen());
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void UpgradesBuyStatsAndSkills()
    {
        G(() => { Set("xpCurrency", 2000); Set("PLEVEL", 5); });
        Example.Tap("BtnUpgrades");
        Example.Frames(1);
        // At PLEVEL 5 the health upgrade costs 250 and the heal skill s1 costs 1000, so 2000 falls
        // to 750 and is saved; health max rises above 100 and health is refilled to it.
        Assert.Contains("Text UpgHealthCost: 250", Example.Screen());
        C("UpgradeButton", "hp");
        C("UpgradeButton", "s1");
        Example.Frames(1);
        Assert.Equal(750, Info.xpCurrency);
        Assert.Equal(1, PlayerPrefs.GetInt("healthLvl"));
        Assert.Equal(1, PlayerPrefs.GetInt("skillHeal"));
        Assert.Equal(750, PlayerPrefs.GetInt("xpCurrency"));
        Assert.True(P.healthMax > 100 && P.healthCurrent == P.healthMax);
        string s = Example.Screen();
        // The next health level costs 400, and one of ten levels fills the bar to 0.10; once heal
        // is bought, its cost text goes and BtnHeal shows.
        Assert.Contains("Text UpgHealthCost: 400", s);
        Assert.Contains("Image UpgHealthBar: fill 0.10", s);
        Assert.DoesNotContain("HealCost", s);
        Assert.True(Active("BtnHeal"));
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void UpgradesRefusedWithoutCurrencyLevelOrRoom()
    {
        G(() => { Set("xpCurrency", 200); Set("PLEVEL", 4); Set("foodLvl", 10); });
        C("UpgradeButton", "hp");
        Example.Tap("BtnSkills");
        Example.Tap("BtnUpDamage");
        Assert.Equal(200, Info.xpCurrency);
        Assert.Equal(0, PlayerPrefs.GetInt("Skill_0_lvl"));
        Play.Gm.playerInfo.xpCurrency = 20000;
        // Even with 20000 currency, s1 is refused at PLEVEL 4, fd at foodLvl 10 and Horn at PLEVEL
        // 25, so nothing is spent or changed.
        C("UpgradeButton", "s1");
        C("UpgradeButton", "fd");
        Play.Gm.playerInfo.PLEVEL = 25;
        C("UpgradeButton", "Horn");
        Assert.Equal(20000, Info.xpCurrency);
        Assert.False(Active("BtnHeal"));
        Assert.Equal(10, PlayerPrefs.GetInt("foodLvl"));
        Assert.Equal(1f, P.dmg_multiplier);
    }

    [Fact]
    public void HornDoublesDamageAtOnceAndAfterReload()
    {
        G(() => { Set("xpCurrency", 10000); Set("PLEVEL", 26); });
        // At PLEVEL 26 Horn takes the whole 10000 and doubles damage at once; the doubling
        // survives a scene reload, and a second Horn is refused.
        C("UpgradeButton", "Horn");
        Assert.Equal(0, Info.xpCurrency);
        Assert.Equal(2f, P.dmg_multiplier);
        Application.LoadLevel("game");
        Example.Frames(2);
        Assert.Equal(2f, P.dmg_multiplier);
        Play.Gm.playerInfo.xpCurrency = 10000;
        C("UpgradeButton", "Horn");
        Assert.Equal(10000, Info.xpCurrency);
    }

    [Fact]
    public void SavedRegenLevelSetsRegenerationAtStart()
    {
        G(() => Set("Skill_4_lvl", 4));
        // Each regeneration skill level adds 0.5, so level 4 gives 2.
        Assert.Equal(2f, P.regenerationSpeed);
    }

    [Fact]
    public void SkillPointMenuUpgradesAndBuysExp()
    {
        G(() => Set("xpCurrency", 1750));
        Example.Tap("BtnSkills");
        // The first damage level needs 250 and the second 400, after which 550 is shown; herd,
        // dash, speed and regen take 250 each, which leaves 100 of the 1750.
        Assert.Contains("Text SpNeedDamage: 250", Example.Screen());
        Example.Tap("BtnUpDamage");
        Example.Tap("BtnUpDamage");
        Example.Tap("BtnUpHerd");
        Example.Tap("BtnUpDash");
        Example.Tap("BtnUpSpeed");
        Example.Tap("BtnUpRegen");
        Assert.Equal(1750 - 250 - 400 - 4 * 250, Info.xpCurrency);
        // One level each gives regeneration 0.5, run speed 1.1, cooldown 0.95 and one ally; two
        // damage levels give 1.2.
        Assert.Equal(0.5f, P.regenerationSpeed);
        Assert.Equal(1.2f, P.dmg_multiplier, 3);
        Assert.Equal(1.1f, P.runSpeed_multiplier, 3);
        Assert.Equal(0.95f, Play.Find<btnCd>("BtnBeckAttackCd").CD_multiplier, 3);
        Assert.Equal(1, Info.allyAmount);
        Assert.Equal(2, PlayerPrefs.GetInt("Skill_0_lvl"));
        Assert.Contains("Text SpNeedDamage: 550", Example.Screen());
        // BTN_BuyExp turns the remaining 100 currency into one skill point.
        Example.Click("SP_upgradeMenu", "BTN_BuyExp");
        Assert.Equal(0, Info.xpCurrency);
        Assert.Equal(1, PlayerPrefs.GetInt("AvailableSkillPoints"));
        Assert.Empty(Play.Exceptions);
    }
}
