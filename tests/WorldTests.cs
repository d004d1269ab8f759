/*
 * Drives the running game through frame steps, taps, method clicks and a virtual joystick, then
 * checks world behaviour against saved prefs, player data, screen text and scene objects. Each
 * test starts a session with Play.Game or Play.Start, often seeding Unity's Random in the setup
 * lambda so spawns and random results repeat, then advances time with F and reads state back. The
 * helpers all go through the static Play and Example entry points: T and Kids look objects up by
 * name, Shows and Events turn screen text and analytics records into strings to match, and Go
 * steers the player toward a transform. Every test ends by asserting Play.Exceptions is empty, so
 * any exception recorded during the run fails it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
    static void F(int n) => Example.Frames(n);
    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, so T then throws a
    /// NullReferenceException instead of returning null.
    /// </summary>
    static Transform T(string n) => GameObject.Find(n).transform;
    static GameManager.PlayerData Info => Play.Gm.playerInfo;
    static PlayerController Pc => Play.Player;
    static void Gm(string m, params string[] a) => Example.Click("GameManager", m, a);
    static void Joy(float x, float y) => Gm("SetJoy", System.FormattableString.Invariant($"{x},{y}"));
    /// <summary>
    /// The leading space and trailing colon make the match exact, so " BtnNest:" does not match an
    /// entry named "BtnNestX".
    /// </summary>
    static bool Shows(string name) => Example.Screen().Contains(" " + name + ":");
    /// <summary>
    /// The dot is found by the animal's index in Pc.animals; if the animal is not in that array,
    /// IndexOf gives -1 and the lookup for "RadarDot-1" throws.
    /// </summary>
    static Color Dot(GameObject animal) => T("RadarDot" + System.Array.IndexOf(Pc.animals, animal)).GetComponent<Image>().color;
    static Transform[] Kids(string n) { Transform t = T(n); return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray(); }
    /// <summary>
    /// Each event becomes its key followed by ",name=value" for each parameter, and events are
    /// joined by ";". For example, the key Share with parameter Share=fb gives "Share,Share=fb".
    /// </summary>
    static string Events() => string.Join(";", Analytics.AnalyticsService.Events.Select(e => e.Key + string.Concat(e.Value.Select(v => "," + v.Key + "=" + v.Value))));
    /// <summary>
    /// Counts every Transform in the scene whose name matches exactly, so zero means no such object
    /// exists.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    /// <summary>
    /// Waits 35 frames before asking to fly and 30 after, so the take-off has time to finish before
    /// steering starts.
    /// </summary>
    static void Fly() { F(35); Gm("Fly"); F(30); }

    // Steers with the joystick (walking, or flying toward the target's height) until within d metres.
    static void Go(Transform to, float d, bool fly = false)
    {
        Transform p = T("Player");
        // The 3000-frame cap stops an unreachable target from hanging the test; the caller's next
        // assertions then fail instead.
        for (int i = 0; i < 3000; i++)
        {
            Vector3 v = to.position - p.position;
            float h = v.y;
            // When walking, height is ignored so a target above or below the ground still counts
            // as reached.
            if (!fly) v.y = 0;
            if (v.magnitude < d) break;
            // Turn input is the signed angle from the player's yaw to the target bearing divided
            // by 5 and clamped to ±1. Bearing 3° at yaw 0 gives (543 % 360) - 180 = 3, then 0.6;
            // bearing 90° gives 90, then 18, clamped to 1. When flying, the vertical input is the
            // height gap divided by 3, also clamped.
            Joy(Mathf.Clamp((((float)System.Math.Atan2(v.x, v.z) * Mathf.Rad2Deg - p.eulerAngles.y + 540) % 360 - 180) / 5, -1, 1), fly ? Mathf.Clamp(h / 3, -1, 1) : 1);
            F(1);
        }
        // Releases the joystick so the player stops and the next frames do not keep steering.
        Joy(0, 0);
    }

    [Fact]
    public void NestButtonThenSixSecondEggsSavedAndRewarded()
    {
        Play.Game(() => Random.InitState(1));
        Go(T("Nest"), 1.5f);
        F(2);
        Assert.True(Shows("BtnNest"));
        Pc.energyCurrent = 70;
        Example.Tap("BtnNest");
        // After 150 frames the fill bar is halfway, and nothing is saved until nesting completes.
        F(150);
        Assert.Contains("NestingFill: fill 0.5", Example.Screen());
        Assert.False(PlayerPrefs.HasKey("Nest"));
        F(160);
        Assert.True(T("Nest").Find("Eggs").gameObject.activeSelf);
        // The saved key is the nest object's name; the restore test sets "Nest (1)" and expects
        // that nest's eggs.
        Assert.Equal(1, PlayerPrefs.GetInt("Nest"));
        Assert.Equal(200, Info.xpCurrency);
        // Nesting costs half the maximum energy.
        Assert.Equal(76 - 50, Pc.energyCurrent);
        Assert.False(Shows("NestingFill") || Shows("BtnNest") || Pc.isNesting);
        // The nest stays the nearest one: laying again stops at its eggs.
        Gm("CreateEggs");
        F(2);
        Assert.False(Pc.isNesting);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void NestEggsRestoredNextSessionAndNotLaidTwice()
    {
        Play.Game(() => PlayerPrefs.SetInt("Nest (1)", 1));
        F(2);
        Assert.True(T("Nest (1)").Find("Eggs").gameObject.activeSelf);
        Assert.False(T("Nest").Find("Eggs").gameObject.activeSelf);
        Example.Click("Nest (1)", "CreateEggs");
        F(10);
        Assert.False(Shows("NestingFill") || Pc.isNesting);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ShopBuysSkinAndColourWithCurrencyAndSaves()
    {
        Play.Game(() => PlayerPrefs.SetInt("xpCurrency", 800));
        Example.Tap("BtnShop");
        F(1);
        Assert.True(Shows("Coin1") && Shows("Equip0"));
        Example.Click("Skin1", "buyTexture");
        F(1);
        // The skin costs 300 (800 to 500), and buying it also equips it, so the Coin and Equip0
        // labels are hidden.
        Assert.Equal(500, Info.xpCurrency);
        Assert.Equal(1, PlayerPrefs.GetInt("CustomSkinCoin1"));
        Assert.Equal(1, PlayerPrefs.GetInt("SkinCurrent"));
        Assert.False(Shows("Coin1") || Shows("Equip0"));
        Assert.True(Shows("Equip1"));
        // Assert.Same checks reference identity: the preview renderer must use the exact material
        // object from the shop item's array.
        Assert.Same(Play.Find<viewBuy>("Skin1").mainMaterialArray[1], Play.Find<SkinnedMeshRenderer>("HorseView").sharedMaterial);
        Example.Click("Skin0", "buyColor");
        // A colour costs 100, charged right away without waiting a frame.
        Assert.Equal(400, Info.xpCurrency);
        Assert.Equal(1, Pc.currentColor);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void SkinRefusedWithoutCurrencyOwnedSkinSelectedFree()
    {
        Play.Game(() => { PlayerPrefs.SetInt("xpCurrency", 100); PlayerPrefs.SetInt("CustomSkinCoin2", 1); });
        Example.Tap("BtnShop");
        F(1);
        Example.Click("Skin1", "buyTexture");
        // With 100 against a price of 300, the purchase is refused: no currency is spent, no
        // ownership key is written and the current skin stays 0.
        Assert.Equal(100, Info.xpCurrency);
        Assert.False(PlayerPrefs.HasKey("CustomSkinCoin1"));
        Assert.Equal(0, Pc.SkinCurrent);
        // Skin 2 is already owned through its prefs key, so selecting it is free and only
        // SkinCurrent changes.
        Example.Click("Skin2", "buyTexture");
        Assert.Equal(100, Info.xpCurrency);
        Assert.Equal(2, PlayerPrefs.GetInt("SkinCurrent"));
        Assert.True(Shows("Equip2") && !Shows("Equip0"));
        Example.Click("Skin0", "buyColor");
        // The second click finds 0 currency, so the balance and the colour stay as the first click
        // left them.
        Example.Click("Skin0", "buyColor");
        Assert.Equal(0, Info.xpCurrency);
        Assert.Equal(1, Pc.currentColor);
        // Neither the refused nor the free purchase may trigger an ad.
        Assert.Empty(GBNHZshow.Shown);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void MissionShowsGoalRewardAndProgress()
    {
        Play.Game(() => Random.InitState(2));
        F(1);
        var m = Play.Gm.GetComponent<MissionManager>();
        Gm("GetMission", "1", "x");
        F(1);
        int n = m.objectMax;
        // The object-collection mission picks a goal from 5 to 10; the reward is 100 per object,
        // so a goal of 7 shows 700.
        Assert.InRange(n, 5, 10);
        string s = Example.Screen();
        Assert.Contains($"MisText: Collected {n} objects", s);
        Assert.Contains($"MisProgress: 0/{n}", s);
        Assert.Contains($"MisCount: {n * 100}", s);
        Gm("GetMission", "2", "Wolf");
        F(1);
        n = m.killMax;
        s = Example.Screen();
        Assert.Contains($"MisText: Defent {n} Wolf", s);
        Assert.Contains($"MisProgress: 0/{n}", s);
        // Kill missions pay 125 per kill, so a goal of 2 wolves shows 250.
        Assert.Contains($"MisCount: {n * 125}", s);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void BossBeeChasesStingsDiesCompletesMissionAndStopsSpawnPoint()
    {
        Play.Game(() => { Random.InitState(2); PlayerPrefs.SetInt("Horn", 1); });
        F(1);
        Gm("GetMission", "2", "Bee");
        Assert.Equal(1, Play.Gm.GetComponent<MissionManager>().killMax);
        var bee = Play.Find<BotForBossController>("BotBee");
        Fly();
        // The flight ends 3.6 m from the bee; after landing, the walk closes to 1.4 m, within
        // reach of the swipe.
        Go(bee.transform, 3.6f, true);
        Gm("Ground");
        F(30);
        Go(bee.transform, 1.4f);
        F(1);
        Assert.Equal(Color.yellow, Dot(bee.gameObject));
        float hp = Pc.healthCurrent;
        Gm("SpellSwipe");
        F(2);
        Assert.True(bee.agressive);
        Assert.Equal(20, bee.healthCurrent);
        Assert.Equal(Color.red, Dot(bee.gameObject));
        // In the same two frames the bee loses health and stings back for 3.
        Assert.Equal(hp - 3, Pc.healthCurrent);
        // A dot product above 0.9 means the bee faces within about 26° of the player.
        Assert.True(Vector3.Dot(bee.transform.forward, (T("Player").position - bee.transform.position).normalized) > 0.9f);
        F(50);
        Gm("SpellSwipe");
        F(2);
        Assert.Equal(170, Info.XP);
        Assert.Equal(170, Info.xpCurrency);
        // Killing the boss removes its spawn point from the scene and clears the mission text.
        Assert.Null(GameObject.Find("ForestSpawnPoint"));
        Assert.Contains("MisText: No task", Example.Screen());
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void WolfTurnsOnPlayerBitesHoldsAdsAndDiesForReward()
    {
        Play.Game(() => Random.InitState(1));
        var wolf = Play.Find<WanderingBotController>("Wolf");
        // Waits up to 600 frames for the first bite, detected as health dropping below 100.
        for (int i = 0; i < 600 && Pc.healthCurrent == 100; i++) F(1);
        Assert.True(wolf.aggressive);
        Assert.Equal(95, Pc.healthCurrent);
        Assert.True(Play.Find<Image>("FadeRed").color.a > 0.9f);
        Assert.False(Pc.allowedShowIntervalAds.Value);
        Gm("PlayerAttack");
        F(2);
        Assert.Equal(1, PlayerPrefs.GetInt("WolfKills"));
        Assert.Equal(20, Info.xpCurrency);
        // Health is expected at 98 right after the kill, 3 above the bitten 95.
        Assert.Equal(98, Pc.healthCurrent);
        F(400);
        // After 400 more frames the dead wolf's object no longer exists.
        Assert.Null(GameObject.Find("Wolf"));
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void WolfAtItsBorderStopsBitingAndWandersAgain()
    {
        Play.Game(() => Random.InitState(1));
        var wolf = Play.Find<WanderingBotController>("Wolf");
        for (int i = 0; i < 600 && Pc.healthCurrent == 100; i++) F(1);
        var border = new GameObject("Border");
        border.tag = "BotBorder";
        border.transform.position = wolf.transform.position;
        // A trigger sphere tagged BotBorder, placed on the wolf, puts it at its border at once.
        border.AddComponent<SphereCollider>().isTrigger = true;
        F(2);
        Assert.False(wolf.aggressive || wolf.attacking);
        // Moving the player far away makes any later bite a failure at the 95 check.
        T("Player").position = new Vector3(0, 1, -60);
        F(300);
        Assert.Equal(95, Pc.healthCurrent);
        // More than 1 m from the border means the wolf has moved on and is wandering.
        Assert.True((wolf.transform.position - border.transform.position).magnitude > 1);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void EagleAttacksFlyingPlayerAndDiesToAttack()
    {
        Play.Game(() => Random.InitState(1));
        var eagle = Play.Find<FlyingBotController>("Eagle");
        Fly();
        Go(eagle.transform, 4, true);
        // Constant sideways input keeps the player circling near the eagle, for up to 100 frames,
        // until it attacks.
        for (int i = 0; i < 100 && !eagle.attacking; i++) { Joy(1, 0); F(1); }
        Assert.True(eagle.aggressive && eagle.attacking);
        Assert.Equal(95, Pc.healthCurrent);
        Gm("PlayerAttack");
        F(3);
        Assert.Equal(1, PlayerPrefs.GetInt("EagleKills"));
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void KillsCountPerSessionByNameAndShowOnPause()
    {
        // Stored totals of 4 and 2 are seeded, but the pause screen shows 1 and 0, so it counts
        // this session's kills only.
        Play.Game(() => { Random.InitState(1); PlayerPrefs.SetInt("RavenKills", 4); PlayerPrefs.SetInt("DogKills", 2); });
        Fly();
        GameObject raven = null;
        // The raven appears only after some frames; if it never does, the next line throws.
        for (int i = 0; i < 300 && raven == null; i++) { F(1); raven = GameObject.Find("Raven"); }
        var bot = raven.GetComponent<FlyingBotController>();
        Go(raven.transform, 4, true);
        for (int i = 0; i < 200 && !bot.attacking; i++) { Joy(1, 0); F(1); }
        Gm("PlayerAttack");
        F(3);
        Example.Tap("BtnPause");
        string s = Example.Screen();
        Assert.Contains("RavenKills: Eagle: 1", s);
        Assert.Contains("DogKills: Dog: 0", s);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void SpawnPointAndDogsSpawnOnTimers()
    {
        Play.Game(() => Random.InitState(1));
        F(45);
        Assert.Equal(0, T("RatSpawnPoint").childCount);
        // The rat appears between frames 45 and 55, and the fall-attack button created with it
        // targets it.
        F(10);
        Transform rat = T("RatSpawnPoint").GetChild(0);
        Assert.Equal("Rat", rat.name);
        Assert.Same(rat.gameObject, Play.Find<FallAttackButton>("FallAttackButton(Clone)").target);
        F(190);
        Assert.Equal(0, Count("Dog"));
        // The dog appears between frames 245 and 255, within 0.5 m of (-20, 0.4, 20).
        F(10);
        Transform dog = T("Dog");
        Assert.True((dog.position - new Vector3(-20, 0.4f, 20)).magnitude < 0.5f);
        // The dog's kill counts where the pause screen reads it.
        dog.GetComponent<NewBotController>().TakeDamage(1000);
        Example.Tap("BtnPause");
        Assert.Contains("Text DogKills: Dog: 1", Example.Screen());
        Example.Tap("BtnResume");
        Gm("Fly");
        // After 600 frames of flight no dog is left in the scene.
        F(600);
        Assert.Equal(0, Count("Dog"));
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void SpawnPointsStopAtCapCountedInStaticBots()
    {
        Play.Game(() => Random.InitState(1));
        // After 3000 frames the spawn points are at their caps: one to three rats and four to six
        // bots in all, all listed in the static BotSpawnPoint.Bots.
        F(3000);
        int rats = T("RatSpawnPoint").childCount, forest = T("ForestSpawnPoint").childCount;
        Assert.InRange(rats, 1, 3);
        Assert.InRange(rats + forest, 4, 6);
        Assert.Equal(rats + forest, BotSpawnPoint.Bots.Count);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void SpawnBotInitFillsSpawnsInRangeWithForestBots()
    {
        Play.Game(() => Random.InitState(1));
        F(5);
        Transform[] bots = Kids("_Bots");
        Assert.Equal(3, bots.Length);
        foreach (Transform b in bots)
        {
            Assert.Contains(b.name, new[] { "botHuman", "botMan" });
            // Each bot must stand within 0.2 m of a spawner's position raised by 0.1 m.
            Assert.Contains(T("SpawnBotInit").GetComponentsInChildren<SpawnBot>(), s => (s.transform.position + Vector3.up * 0.1f - b.position).magnitude < 0.2f);
        }
        // A spawner 20 m from the village centre, inside its 30 m radius, is a village one.
        var village = new GameObject("VillageSpawn");
        // A spawner added while the game runs works out on its first frame whether it is inside
        // the village.
        village.transform.position = T("VillageCenter").position + new Vector3(20, 0.3f, 0);
        var spawn = village.AddComponent<SpawnBot>();
        F(1);
        Assert.True(spawn.isInsideVillage);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void BotGenerateAddsRandomBotsUnderBotsEveryFiveSeconds()
    {
        Play.Game(() => Random.InitState(1));
        F(270);
        // The count taken at frame 270 is the baseline; one more bot is expected by frame 290 and
        // another by frame 540.
        int n = T("_Bots").childCount;
        for (int k = 1; k <= 2; k++)
        {
            F(k == 1 ? 20 : 250);
            Transform[] bots = Kids("_Bots");
            Assert.Equal(n + k, bots.Length);
            // The newest child is the last one, and it must lie within 3 m of the point (24, 0.4,
            // -10).
            Assert.InRange((bots.Last().position - new Vector3(24, 0.4f, -10)).magnitude, 0, 3);
        }
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void HerdRecruitsBearThenCubAndAlliesFollow()
    {
        Play.Game(() => { Random.InitState(1); PlayerPrefs.SetInt("allyAmount", 2); });
        for (int i = 0; i < 600 && Pc.healthCurrent == 100; i++) F(1);
        Gm("PlayerAttack");
        // The wolf is killed first so it cannot bite during recruiting; 420 frames let the scene
        // settle.
        F(420);
        Transform bear = T("Bear"), p = T("Player");
        Go(bear, 3.5f);
        F(2);
        Assert.True(Shows("BtnGetAlly"));
        Example.Tap("BtnGetAlly");
        Assert.True(bear.CompareTag("ally") && bear.GetComponent<allyScript>().isAlly);
        // Recruiting uses up the single ally point and adds one ally and one child slot.
        Assert.Equal((1, 1, 1), (Info.allyAmount, Info.MyAlly, Info.childAmount));
        Assert.Equal("Player and another bear are good friends now", Analytics.AnalyticsService.Events.Last().Key);
        // Back in range as an ally, the same bear gives a cub and is not recruited again.
        F(30);
        Assert.True(Shows("BtnGetChild"));
        Example.Tap("BtnGetChild");
        F(1);
        var cub = GameObject.Find("hChild(Clone)");
        Assert.True(cub.CompareTag("ally") && cub.GetComponent<allyScript>().iAmYourChild);
        // The cub spawns at 0.6 scale, and the neutral template it was made from keeps its
        // "neutral" tag.
        Assert.Equal(0.6f, cub.transform.localScale.x);
        Assert.Equal((1, 1, 0, 1), (Info.allyAmount, Info.MyAlly, Info.childAmount, Info.MyChildren));
        Assert.True(T("hChild").CompareTag("neutral"));
        Go(T("Nest (1)"), 1);
        F(100);
        foreach (string a in new[] { "Bear", "Horse", "hChild(Clone)" })
            Assert.InRange((T(a).position - p.position).magnitude, 0, 9);
        // The bear tilts toward the player; its mark stays right above it.
        Vector3 d = bear.Find("Mark").position - bear.position;
        Assert.Equal(0, new Vector2(d.x, d.z).magnitude, 2);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void AllyFightsAnAggressiveBotController()
    {
        Play.Game(() => { Random.InitState(1); PlayerPrefs.SetInt("allyAmount", 1); });
        F(1);
        // Only the bee is left tagged Animal, so it is the only target the ally can fight.
        foreach (GameObject a in GameObject.FindGameObjectsWithTag("Animal")) if (a.name != "BotBee") Object.Destroy(a);
        Transform bear = T("Bear");
        Go(bear, 3.5f);
        F(2);
        Example.Click("neutralToAlly", "GetOverHere");
        var bee = GameObject.Find("BotBee").GetComponent<BotForBossController>();
        bee.transform.position = bear.position + new Vector3(2, 1, 0);
        // One below maximum health marks the start state; the loop waits until any hit changes it.
        bee.healthCurrent = bee.healthMax - 1;
        for (int i = 0; i < 600 && bee.healthCurrent == bee.healthMax - 1; i++) F(1);
        // Exactly one hit of the ally's damage is expected, and that hit makes the bee aggressive.
        Assert.Equal(bee.healthMax - 1 - bear.GetComponent<allyScript>().damage, bee.healthCurrent);
        Assert.True(bee.agressive);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void RecruitRefusedWithoutAllyPoint()
    {
        Play.Game(() => Random.InitState(1));
        F(1);
        Go(T("Bear"), 3.5f);
        F(2);
        // With no ally point, the recruit button stays hidden, the herd-points text shows, and a
        // direct GetOverHere call changes nothing.
        Assert.False(Shows("BtnGetAlly"));
        Assert.Contains("TextLvl: Increase your herd points to recruit new bear", Example.Screen());
        Assert.NotNull(GameObject.Find("allyConvas(Clone)"));
        Example.Click("neutralToAlly", "GetOverHere");
        Assert.True(T("Bear").CompareTag("neutral"));
        Assert.Equal(0, Info.MyAlly);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void HudTracksPlayerCurrencyTutorialAndMarks()
    {
        // GAMEMODE 1 shows the tutorial hint and level goal; a later plain Play.Game session is
        // expected not to show the goal.
        Play.Start("game", () => { Random.InitState(1); PlayerPrefs.SetInt("GAMEMODE", 1); PlayerPrefs.SetInt("xpCurrency", 123); });
        F(2);
        Assert.True(Shows("TutorHint") && Shows("LevelGoal"));
        Assert.Equal(Color.yellow, Dot(GameObject.Find("BotBee")));
        Assert.Equal(Color.green, Dot(GameObject.Find("Wolf")));
        // The wolf's blip sits at its offset, 70 m to the radar's 150.
        Vector3 w = T("Wolf").position - T("Player").position;
        Vector3 blip = T("RadarDot" + System.Array.IndexOf(Pc.animals, GameObject.Find("Wolf"))).localPosition;
        // The blip is the horizontal offset scaled by 150/70, so a wolf 14 m east sits 30 units
        // right.
        Assert.True((blip - new Vector3(w.x, w.z, 0) * 150 / 70).magnitude < 0.01f);
        Example.Tap("BtnUpgrades");
        F(1);
        Assert.Contains("UpgradeCurrency: 123", Example.Screen());
        Gm("ChangeState", "Play");
        Joy(1, 0);
        F(18);
        Joy(0, 0);
        // After turning, the map arrow's yaw is expected to equal the player's yaw plus 180°, to
        // two decimals.
        Assert.Equal(T("Player").eulerAngles.y + 180, T("MapArrow").eulerAngles.y, 2);
        F(160);
        Assert.True(T("TutorHint").localPosition.y > 0);
        F(100);
        Assert.Null(GameObject.Find("Tutorial"));
        Transform mark = T("Nest").Find("Mark"), cam = T("Main Camera");
        // A dot product above 0.99 means the nest mark faces within about 8° of the camera.
        Assert.True(Vector3.Dot(mark.forward, (cam.position - mark.position).normalized) > 0.99f);
        Play.Game();
        F(1);
        Assert.False(Shows("LevelGoal"));
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void FlightSensorsCrashDamageAndLoseScreen()
    {
        Play.Game(() => Random.InitState(1));
        Fly();
        Assert.False(Pc.inair);
        Go(T("Rock"), 2, true);
        Assert.True(Pc.inair);
        Assert.True(Shows("BtnGround"));
        // Reaching the rock in the air costs 5 health; hitting the car costs 50 more.
        Assert.Equal(95, Pc.healthCurrent);
        Go(T("Car"), 1, true);
        Assert.Equal(45, Pc.healthCurrent);
        Go(T("Nest (1)"), 3, true);
        // Flying off and hitting the car again brings up the lose screen.
        Go(T("Car"), 1, true);
        F(2);
        string s = Example.Screen();
        Assert.Contains("LoseTitle", s);
        Assert.Contains("GoogleButtons", s);
        Assert.DoesNotContain("AmazonButtons", s);
        Gm("NewLife");
        F(25);
        // Shortly after NewLife, the health indicator is still mostly opaque.
        Assert.True(Pc.inHp.GetComponent<Image>().color.a > 0.7f);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void DayNightRunsOnUnscaledTimeAndLooksAreRandom()
    {
        Play.Start("game", () => Random.InitState(3));
        F(1000);
        var dn = Play.Find<DayAndNight>("DayAndNight");
        // After 1000 frames the cycle value t is expected near 20.
        Assert.Equal(20f, dn.t, 1);
        // Skybox exposure and ambient intensity both follow 0.6 + 0.4·cos(0.01·t); at t = 20, cos
        // 0.2 ≈ 0.980 gives about 0.992.
        float e = 0.6f + 0.4f * Mathf.Cos(dn.t * 0.01f);
        Assert.Equal(e, RenderSettings.skybox.GetFloat("_Exposure"), 4);
        Assert.Equal(e, RenderSettings.ambientIntensity, 4);
        Assert.Contains(T("Deer").Find("Body").GetComponent<SkinnedMeshRenderer>().sharedMaterial, Play.Find<RandomMaterial>("Deer").mats);
        Assert.Contains(T("Fox").Find("Body").GetComponent<SkinnedMeshRenderer>().sharedMaterial.GetTexture("_MainTex"), Play.Find<RandomTexture>("Fox").text);
        var anim = Play.Find<Animation>("Squirrel");
        string[] clips = Play.Find<panpam>("Squirrel").nameAnim;
        var played = new System.Collections.Generic.HashSet<string>();
        Example.Tap("BtnTutorDone");
        // Single throws unless exactly one listed clip is playing on each frame; more than one
        // distinct clip must play over 300 frames.
        for (int i = 0; i < 300; i++) { F(1); played.Add(clips.Single(anim.IsPlaying)); }
        Assert.True(played.Count > 1);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void AdsForPauseShopAndIntervalUnlessHurtAndAnalyticsEvents()
    {
        Play.Start("menu");
        Example.Click("ButtonMoreGames", "Event", "More");
        Example.Click("ButtonMoreGames", "Event", "Share", "fb");
        Example.Click("ButtonMoreGames", "Event", "Buy", "item", "horn");
        Assert.Equal("More;Share,Share=fb;Buy,item=horn", Events());
        Play.Game(() => { Random.InitState(1); PlayerPrefs.SetInt("XP", 600); PlayerPrefs.SetInt("xpCurrency", 300); });
        F(2);
        // Only the level event, raised from the seeded 600 XP, is expected, so the menu events are
        // no longer listed.
        Assert.Equal("Reach Xp Level,Reach Xp Level=2", Events());
        Example.Tap("BtnPause");
        Example.Tap("BtnResume");
        Example.Tap("BtnShop");
        Example.Click("Skin1", "buyTexture");
        float delay = GBNHZinit.IntervalDelay;
        // The static delay is shortened so an interval ad comes up within the 110 frames, and it
        // is restored in finally so later tests keep the old value.
        GBNHZinit.IntervalDelay = 2;
        try
        {
            F(110);
            // Ads are expected in this order: pause, then the shop purchase, then the interval.
            Assert.Equal(new[] { "pause", "upgrade", "interval" }, GBNHZshow.Shown);
            for (int i = 0; i < 600 && Pc.healthCurrent == 100; i++) F(1);
            int n = GBNHZshow.Shown.Count;
            F(300);
            // Once the player has been bitten, no further ads may be shown during the next 300
            // frames.
            Assert.Equal(n, GBNHZshow.Shown.Count);
        }
        finally { GBNHZinit.IntervalDelay = delay; }
        Assert.Empty(Play.Exceptions);
    }
}
