/*
 * The "game" scene (build index 3): the GameManager object (GameManager, PlayerController,
 * UpgradeManager, MissionManager, IfYouBuyItIGiveYouMoney), the Player (layer 11, which the ground
 * raycasts skip) with its triggers, the world (GameWorld.Build), the camera, the HUD canvas with
 * its screens, the upgrade / skill-point / skin panels (inactive until opened), FallAttackController
 * and the sound objects that the code finds by name.
 * Click targets: GameManager (SetJoy x,y, PlayerAttack, Fly, Ground, PlayerTurbo, PlayerFood,
 * SpellHeal, SpellSwipe, SpellBeckAttack, PlayerHunterModeOn, AddGold, CreateEggs, WINWIN, UpgradeButton NAME,
 * GetMission ID NAME, ChangeState NAME, LoadMenu N, LevelRestart, LevelNext, SaveTutor),
 * neutralToAlly GetOverHere, BtnHealCd / BtnSwipeCd / BtnBeckAttackCd SetTimer N,
 * SP_upgradeMenu BTN_UpgradeSkill N / BTN_BuyExp, Skin0..Skin2 buyTexture / buyColor,
 * FallAttackButton(Clone) Attack. Buttons tapped with "click NAME": BtnUpgrades, BtnSkills, BtnShop,
 * BtnPause, BtnResume, CloseUpgradePanel / CloseSP_upgradeMenu / CloseShopPanel, BtnUpDamage ..
 * BtnUpRegen, BtnHeal, BtnSwipe, BtnBeckAttack, BtnFly, BtnGround, BtnTurbo, BtnAttack, BtnFood,
 * BtnNest (CreateEggs), BtnGold (AddGold), BtnGetAlly / BtnGetChild (neutralToAlly GetOverHere);
 * BtnDown and BtnSearch have no On Click. A new game starts paused under the tutorial: tap
 * BtnTutorDone (SaveTutor, ChangeState Play).
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole "game" scene hierarchy in one pass and then wires the pieces together. The
/// manager components share one root object, the player gets its child triggers, the world comes
/// from GameWorld.Build, and the camera becomes a child of the player. After that come the HUD, the
/// pause, win and lose screens and three panels; button listeners are added as each group is built,
/// and most component fields are assigned in a final cross-reference block once every target
/// exists. GameWorld.BuildAssets must run before this, because its prefab, materials and canvas are
/// read here, and GameWorld.Build must run before the final block, which reads HChild.
/// </summary>
internal static class GameScene
{
    /// <summary>
    /// SetLayer applies this to the player and every child added under it before that call, the
    /// camera included; objects made by GameWorld.Build are not children of the player and keep
    /// their own layers.
    /// </summary>
    const int PlayerLayer = 11;

    internal static void Build()
    {
        // 1. Managers; GameManager's Awake comes before PlayerController's.
        GameObject gmObj = Make.Obj("GameManager");
        // All four manager components sit on gmObj, and neutralToAlly later receives gmObj itself
        // through nta.plGm.
        var gm = gmObj.AddComponent<GameManager>();
        var pc = gmObj.AddComponent<PlayerController>();
        var um = gmObj.AddComponent<UpgradeManager>();
        var mm = gmObj.AddComponent<MissionManager>();
        gmObj.AddComponent<IfYouBuyItIGiveYouMoney>();
        Make.Add<LANRIDORFlurry>("LANRIDORFlurry");

        // 2. The player at stPos (0, 1, 0) facing +Z.
        Transform stPos = Make.Obj("StartPos", null, new Vector3(0, 1, 0)).transform;
        GameObject player = Make.Obj("Player", null, new Vector3(0, 1, 0));
        player.tag = "Player";
        // eatSound gets a new, empty AudioClip, as do the other sounds set up in this scene.
        player.AddComponent<FlyingControl>().eatSound = new AudioClip();
        player.AddComponent<WalkingControl>();
        // If the CharacterController were not already on the player, cc would be null and the next
        // line would throw.
        var cc = player.GetComponent<CharacterController>();   // added by FlyingControl's [RequireComponent]
        // A height of 2 with a zero centre spans local y -1 to +1, so at a world y of 1 the
        // capsule's bottom rests on the ground top at y 0.
        cc.center = Vector3.zero; cc.height = 2f; cc.radius = 0.5f;
        player.AddComponent<Rigidbody>().useGravity = true;
        player.AddComponent<DamageCol>();
        var animator = player.AddComponent<Animator>();
        Transform pt = player.transform;

        // PTC sits 1 m ahead and PTCBack 1 m behind, each with a 1 m radius; both are later handed
        // to pc.
        var ptc = Trigger("PTC", pt, new Vector3(0, 0, 1), 1f).gameObject.AddComponent<PlayerTriggerCollider>();
        var ptcBack = Trigger("PTCBack", pt, new Vector3(0, 0, -1), 1f).gameObject.AddComponent<PlayerTriggerCollider>();
        // The weapon trigger shares PTC's spot but starts inactive.
        var weapon = Trigger("WeaponTrigger", pt, new Vector3(0, 0, 1), 1f).gameObject.AddComponent<WeaponTrigger>();
        Make.Inactive(weapon.gameObject);
        // Placed at -0.9, just above the capsule's bottom at -1.
        var flyTrigger = Make.Add<FlyTrigger>("FlyTrigger", pt, new Vector3(0, -0.9f, 0));
        // With a radius of 0.2 at local y -1, it spans world y -0.2 to 0.2 around the ground top
        // while the player stands at y 1.
        Trigger("airChecker", pt, new Vector3(0, -1, 0), 0.2f).gameObject.AddComponent<airChecker>();
        var rayPlace = Make.Add<RayCastPlace>("RayCastPlace", pt);
        // A 3 m sphere centred on the player; its neutralToAlly also backs BtnGetAlly and
        // BtnGetChild.
        var nta = Trigger("neutralToAlly", pt, Vector3.zero, 3f).gameObject.AddComponent<neutralToAlly>();
        Make.Obj("BeeBig", pt);
        // trForward stays 1 m ahead of the player in local space and is handed to pc.
        Transform trForward = Make.Obj("trForward", pt, new Vector3(0, 0, 1)).transform;
        GameObject trails = Make.Inactive(Make.Obj("Trails", pt));

        // 3. The world around the player.
        GameWorld.Build();

        // 4. The camera follows the player as its child, behind and above it.
        GameObject cam = Make.Obj("Main Camera", pt, new Vector3(0, 3, -6));
        // The MainCamera tag is the one Camera.main looks for.
        cam.tag = "MainCamera";
        // Pitched 20 degrees down from its spot 3 m up and 6 m behind, so the view tilts toward
        // the player.
        cam.transform.localRotation = Quaternion.Euler(20, 0, 0);
        cam.AddComponent<Camera>();
        // This runs after the camera and all triggers are parented, so every one of them also ends
        // up on PlayerLayer.
        SetLayer(pt, PlayerLayer);

        // 5. HUD.
        Transform canvas = Make.Add<Canvas>("Canvas").transform;
        Transform screenGame = Make.Obj("ScreenGame", canvas).transform;
        // gameMenu holds the action buttons; it is also the parent of the three buttons that open
        // the panels.
        Transform gameMenu = Make.Obj("GameMenu", screenGame).transform;
        Image barHealth = Make.Image("BarHealth", screenGame);
        Image barEnergy = Make.Image("BarEnergy", screenGame);
        Image barFood = Make.Image("BarFood", screenGame);
        Text counterLevel = Make.Text("CounterLevel", screenGame, "1");
        Text textGold = Make.Text("TextGold", screenGame, "0");
        Text textTotem = Make.Text("TextTotem", screenGame, "0");
        Text currency = Make.Text("CurrencyText", screenGame, "0");
        Image xpBar = Make.Image("XpBar", screenGame, 0f);
        Transform misWindow = Make.Obj("MissionWindow", screenGame).transform;
        Text misText = Make.Text("MisText", misWindow);
        Text misProgress = Make.Text("MisProgress", misWindow);
        Text misCount = Make.Text("MisCount", misWindow);
        Button misBtn = Make.Button("BtnMission", screenGame);

        // Of these ten buttons only BtnFly and BtnAttack start active.
        GameObject btnGround = Make.Inactive(Make.Button("BtnGround", gameMenu).gameObject);
        GameObject btnFly = Make.Button("BtnFly", gameMenu).gameObject;
        GameObject btnTurbo = Make.Inactive(Make.Button("BtnTurbo", gameMenu).gameObject);
        GameObject btnAttack = Make.Button("BtnAttack", gameMenu).gameObject;
        GameObject btnFood = Make.Inactive(Make.Button("BtnFood", gameMenu).gameObject);
        GameObject btnDown = Make.Inactive(Make.Button("BtnDown", gameMenu).gameObject);
        GameObject btnNest = Make.Inactive(Make.Button("BtnNest", gameMenu).gameObject);
        GameObject btnGold = Make.Inactive(Make.Button("BtnGold", gameMenu).gameObject);
        GameObject btnGetAlly = Make.Inactive(Make.Button("BtnGetAlly", gameMenu).gameObject);
        GameObject btnGetChild = Make.Inactive(Make.Button("BtnGetChild", gameMenu).gameObject);
        // Skill buttons; heal, swipe and search appear once bought in the upgrade panel.
        Button btnHeal = SkillButton("BtnHeal", gameMenu, 80);
        Button btnSwipe = SkillButton("BtnSwipe", gameMenu, 45);
        Button btnBeck = SkillButton("BtnBeckAttack", gameMenu, 25);
        GameObject btnSearch = Make.Button("BtnSearch", gameMenu).gameObject;
        // BtnBeckAttack stays visible from the start, while heal, swipe and search are also passed
        // to um for later.
        Make.Inactive(btnHeal.gameObject); Make.Inactive(btnSwipe.gameObject); Make.Inactive(btnSearch);
        // GetChild(0) depends on SkillButton adding the cooldown image as the button's first
        // child; the spell call comes before SetTimer, which gets 10 here and 3 for the other two.
        OnClick(btnHeal, () => { pc.SpellHeal(); btnHeal.transform.GetChild(0).GetComponent<btnCd>().SetTimer(10); });
        OnClick(btnSwipe, () => { pc.SpellSwipe(); btnSwipe.transform.GetChild(0).GetComponent<btnCd>().SetTimer(3); });
        OnClick(btnBeck, () => { pc.SpellBeckAttack(); btnBeck.transform.GetChild(0).GetComponent<btnCd>().SetTimer(3); });

        // These four fadeStats go to pc as inHp, ibEn, inFd and inWt.
        var inHp = Make.Image("InHp", screenGame).gameObject.AddComponent<fadeStats>();
        var inEn = Make.Image("InEn", screenGame).gameObject.AddComponent<fadeStats>();
        var inFd = Make.Image("InFd", screenGame).gameObject.AddComponent<fadeStats>();
        var inWt = Make.Image("InWt", screenGame).gameObject.AddComponent<fadeStats>();

        var radar = Make.Image("Radar", screenGame).gameObject.AddComponent<Radar>();
        // The array length of 8 matches the eight RadarDot images made as children of the radar.
        radar.gr = new GameObject[8];
        for (int i = 0; i < 8; i++) radar.gr[i] = Make.Image("RadarDot" + i, radar.transform).gameObject;
        Make.Image("MapArrow", screenGame).gameObject.AddComponent<Map_ArrowRotator>();
        // iDontNeed only receives gm here.
        Make.Text("LevelGoal", screenGame, "Win the level").gameObject.AddComponent<iDontNeed>().gm = gm;
        Text textLvl = Make.Text("TextLvl", screenGame);
        // Hidden at the start and handed to gm as TextTowerAttack.
        GameObject towerAttack = Make.Inactive(Make.Text("TextTowerAttack", screenGame, "The tower is under attack!").gameObject);

        var nestingBar = Make.Obj("NestingBar", screenGame).AddComponent<ProgressBar>();
        // The bar's fill image is a child of the bar, so hiding the bar on the next line hides
        // both.
        nestingBar.imag = Make.Image("NestingFill", nestingBar.transform, 0f);
        Make.Inactive(nestingBar.gameObject);

        // The FadeRed on FadeRed is not stored, and its Image stays enabled, unlike the next two.
        Fade("FadeRed", canvas);
        var fadeDeath = Fade("FadeDeath", canvas);
        var fadeToSex = Fade("FadeToSex", canvas);
        // FadeDeath and FadeToSex keep their FadeRed components but start with their Images
        // disabled.
        foreach (var f in new[] { fadeDeath, fadeToSex }) f.GetComponent<Image>().enabled = false;
        Image fader = Make.Image("Fader", canvas);
        fader.color = new Color(0, 0, 0, 0);
        // A transparent black overlay; with raycastTarget off it does not catch taps meant for the
        // buttons beneath it.
        fader.raycastTarget = false;

        GameObject tutorial = Make.Obj("Tutorial", canvas);
        var hint = Make.Text("TutorHint", tutorial.transform, "Move with the joystick, tap to attack").gameObject.AddComponent<TutorSc>();
        // iMustKillMyParent is set to true on the hint's TutorSc.
        hint.iMustKillMyParent = true;
        // The tutorial starts active; this button calls SaveTutor and ChangeState("Play") in that
        // order, then hides the tutorial.
        OnClick(Make.Button("BtnTutorDone", tutorial.transform), () => { gm.SaveTutor(); gm.ChangeState("Play"); tutorial.SetActive(false); });

        Transform screenPause = Make.Obj("ScreenPause", canvas).transform;
        var kills = Make.Add<KillsCounter>("KillsPanel", screenPause);
        // KillsCounter's two texts are children of the panel inside the pause screen.
        kills.DogText = Make.Text("DogKills", kills.transform);
        kills.RavenText = Make.Text("RavenKills", kills.transform);
        Transform screenWin = Make.Obj("ScreenWin", canvas).transform;
        Make.Text("WinTitle", screenWin, "YOU WIN");
        Transform screenLose = Make.Obj("ScreenLose", canvas).transform;
        Make.Text("LoseTitle", screenLose, "YOU DIED");
        Text loseMoney = Make.Text("CurrentLoseMoney", screenLose, "0");
        var loseMenu = screenLose.gameObject.AddComponent<LoseMenu>();
        // Make.Set fills these LoseMenu fields by name, so the strings must match the field names
        // exactly.
        Make.Set(loseMenu, "googleGameObject", Make.Button("GoogleButtons", screenLose).gameObject);
        Make.Set(loseMenu, "amazonGameObject", Make.Button("AmazonButtons", screenLose).gameObject);
        // The three screens are hidden only after their children are built.
        foreach (Transform s in new[] { screenPause, screenWin, screenLose }) Make.Inactive(s.gameObject);

        // 6. Panels that the player opens.
        Transform upg = Make.Obj("UpgradePanel", canvas).transform;
        um.barHealthUpgrade = Make.Image("UpgHealthBar", upg, 0f);
        um.barWaterUpgrade = Make.Image("UpgWaterBar", upg, 0f);
        um.barAgilityUpgrade = Make.Image("UpgAgilityBar", upg, 0f);
        um.barFoodUpgrade = Make.Image("UpgFoodBar", upg, 0f);
        um.healthCountText = Make.Text("UpgHealthCost", upg);
        um.waterCountText = Make.Text("UpgWaterCost", upg);
        um.agilityCountText = Make.Text("UpgAgilityCost", upg);
        um.foodCountText = Make.Text("UpgFoodCost", upg);
        // The cost texts are in heal, swipe, search order, the same order as the btnHeal, btnSwipe
        // and btnSearch fields set on um below; each text is a child of its Buy button.
        um.SkillsCostTexts = new[]
        {
            Make.Text("HealCost", Make.Button("BuyHeal", upg).transform, "1000").gameObject,
            Make.Text("SwipeCost", Make.Button("BuySwipe", upg).transform, "7000").gameObject,
            Make.Text("SearchCost", Make.Button("BuySearch", upg).transform, "3000").gameObject,
        };
        // imurroryou only receives gm here.
        Make.Text("UpgradeCurrency", upg).gameObject.AddComponent<imurroryou>().gm = gm;
        um.btnHeal = btnHeal.gameObject; um.btnSwipe = btnSwipe.gameObject; um.btnSearch = btnSearch;
        Make.Inactive(upg.gameObject);

        var sp = Make.Add<SP_upgradeMenu>("SP_upgradeMenu", canvas);
        Transform spt = sp.transform;
        // Each text, button and bar is a direct child of the skill-point panel.
        sp.Text_AvailableSkillPoints = Make.Text("SpAvailable", spt);
        sp.Text_SpNeedDamage = Make.Text("SpNeedDamage", spt);
        sp.Text_SpNeedSpeed = Make.Text("SpNeedSpeed", spt);
        sp.Text_SpNeedDash = Make.Text("SpNeedDash", spt);
        sp.Text_SpNeedHerd = Make.Text("SpNeedHerd", spt);
        sp.Text_SpNeedRegen = Make.Text("SpNeedRegen", spt);
        sp.HerdMaxAmount = Make.Text("HerdMax", spt);
        sp.Button_UpgradeDamage = Make.Button("BtnUpDamage", spt);
        sp.Button_UpgradeSpeed = Make.Button("BtnUpSpeed", spt);
        sp.Button_UpgradeDash = Make.Button("BtnUpDash", spt);
        sp.Button_UpgradeHerd = Make.Button("BtnUpHerd", spt);
        sp.Button_UpgradeRegen = Make.Button("BtnUpRegen", spt);
        sp.Bar_Damage = Make.Image("BarDamage", spt, 0f);
        sp.Bar_Speed = Make.Image("BarSpeed", spt, 0f);
        sp.Bar_Dash = Make.Image("BarDash", spt, 0f);
        sp.Bar_Herd = Make.Image("BarHerd", spt, 0f);
        sp.Bar_Regen = Make.Image("BarRegen", spt, 0f);
        Make.Inactive(sp.gameObject);

        Transform shop = Make.Obj("ShopPanel", canvas).transform;
        var horseView = Make.Add<SkinnedMeshRenderer>("HorseView", shop);
        // Indexed by skin id: skin 0 costs 0, skin 1 costs 300 and skin 2 costs 500, and each Coin
        // text shows its own price.
        int[] prices = { 0, 300, 500 };
        var sprites = new Sprite[3];
        var mains = new Material[3];
        var seconds = new Material[3];
        // All three viewBuy components share these same sprite and material arrays.
        for (int i = 0; i < 3; i++) { sprites[i] = new Sprite(); mains[i] = new Material(); seconds[i] = new Material(); }
        var skins = new viewBuy[3];
        var equip = new GameObject[3];
        // The skins are built in one loop and configured in a second, so every viewBuy can get the
        // full equip array of three images.
        for (int i = 0; i < 3; i++)
        {
            skins[i] = Make.Image("Skin" + i, shop).gameObject.AddComponent<viewBuy>();
            equip[i] = Make.Image("Equip" + i, skins[i].transform).gameObject;
        }
        for (int i = 0; i < 3; i++)
        {
            viewBuy v = skins[i];
            v.id = i;
            v.spArray = sprites; v.mainMaterialArray = mains; v.secondMaterialArray = seconds;
            v.horseView = horseView;
            v.textureCount = prices;
            // Each viewBuy gets its own bought array of three, which is not shared with the
            // others.
            v.bought = new bool[3];
            v.colorCount = 100;
            v.MyCoin = Make.Text("Coin" + i, v.transform, prices[i].ToString()).gameObject;
            v.equip = equip;
            v.gm = gm;
        }
        Make.Inactive(shop.gameObject);

        // Buttons whose On Click opens and closes the panels and the pause screen, as the editor wires them.
        OnClick(Make.Button("BtnUpgrades", gameMenu), () => upg.gameObject.SetActive(true));
        OnClick(Make.Button("BtnSkills", gameMenu), () => sp.gameObject.SetActive(true));
        OnClick(Make.Button("BtnShop", gameMenu), () => shop.gameObject.SetActive(true));
        // Pausing calls ChangeState("Pause") first, then AdsCounter("Pause"), and only then shows
        // the screen.
        OnClick(Make.Button("BtnPause", gameMenu), () => { gm.ChangeState("Pause"); gm.AdsCounter("Pause"); screenPause.gameObject.SetActive(true); });
        OnClick(Make.Button("BtnResume", screenPause), () => { screenPause.gameObject.SetActive(false); gm.ChangeState("Play"); });
        foreach (Transform panel in new[] { upg, spt, shop })
            OnClick(Make.Button("Close" + panel.name, panel), () => panel.gameObject.SetActive(false));
        Button[] spButtons = { sp.Button_UpgradeDamage, sp.Button_UpgradeSpeed, sp.Button_UpgradeDash, sp.Button_UpgradeHerd, sp.Button_UpgradeRegen };
        for (int i = 0; i < spButtons.Length; i++)
        {
            // Copying i matters because a C# for loop shares one variable across iterations;
            // without the copy, every lambda would read its final value of 5.
            int index = i;
            OnClick(spButtons[i], () => sp.BTN_UpgradeSkill(index));
        }
        // BtnGetAlly and BtnGetChild both call the same nta.GetOverHere.
        var hud = new (GameObject, UnityEngine.Events.UnityAction)[]
        {
            (btnFly, pc.Fly), (btnGround, pc.Ground), (btnTurbo, pc.PlayerTurbo), (btnAttack, pc.PlayerAttack), (btnFood, pc.PlayerFood),
            (btnNest, pc.CreateEggs), (btnGold, pc.AddGold), (btnGetAlly, nta.GetOverHere), (btnGetChild, nta.GetOverHere),
        };
        // These buttons are kept as GameObjects, so their Button is looked up before the listener
        // is added.
        foreach (var (button, call) in hud) OnClick(button.GetComponent<Button>(), call);

        // 7. Fall-attack marks.
        var fall = Make.Add<FallAttackController>("FallAttackController", canvas);
        // The hint starts inactive.
        fall.hintObject = Make.Inactive(Make.Text("FallAttackHint", fall.transform, "Tap the target!").gameObject);
        // This prefab is assigned in GameWorld.BuildAssets and stays null if that has not run.
        fall.attackButtonPrefab = GameWorld.FallAttackButtonPrefab;

        // 8. Sounds found by name.
        Transform sounds = Make.Obj("Sounds").transform;
        // Each name becomes its own AudioSource under Sounds, with a new, empty clip.
        foreach (string s in new[] { "soundLvl", "soundWin", "soundPlayerAttack", "soundPunch", "soundRespawn",
                                     "soundMissionActive", "soundBoarAttack", "soundFoxDie", "soundBoarDie" })
            Make.Add<AudioSource>(s, sounds).clip = new AudioClip();

        // Cross references.
        gm.screenGame = screenGame.gameObject;
        gm.screenPause = screenPause.gameObject;
        gm.screenWin = screenWin.gameObject;
        gm.screenLose = screenLose.gameObject;
        gm.TextTowerAttack = towerAttack;
        gm.bntGold = btnGold;
        gm.PL = player;
        gm.gameURL = "https://example.com/more-games";
        gm.CurrentLoseMoney = loseMoney;
        gm.CurrencyText = currency;
        gm.xpBar = xpBar;
        gm.totObj = tutorial;

        // mm gets the mission texts, the window and the button, all built under screenGame.
        mm.misText = misText; mm.misProgress = misProgress; mm.misCountText = misCount;
        mm.misWindow = misWindow.gameObject; mm.misBtn = misBtn.gameObject;

        pc.player = player;
        pc.stPos = stPos;
        pc.trForward = trForward;
        pc.trails = trails;
        pc.PTC = ptc; pc.PTCBack = ptcBack;
        pc.weaponTrigger = weapon;
        // The Animator passed to pc is the one added to the player itself.
        pc.animator = animator; pc.isAnimator = true;
        pc.btnFood = btnFood; pc.btnGRND = btnGround; pc.btnFly = btnFly; pc.btnTurbo = btnTurbo;
        pc.btnAttack = btnAttack; pc.btnDown = btnDown; pc.nestButton = btnNest; pc.nestingBar = nestingBar;
        pc.btnHeal = btnHeal; pc.btnSwipe = btnSwipe; pc.btnBeckAttack = btnBeck;
        pc.barHealth = barHealth; pc.barEnergy = barEnergy; pc.barFood = barFood;
        pc.counterLEVEL = counterLevel; pc.textGold = textGold; pc.textTotem = textTotem;
        pc.inHp = inHp; pc.ibEn = inEn; pc.inFd = inFd; pc.inWt = inWt;
        pc.FadeDeath = fadeDeath.gameObject; pc.FaderImage = fader;
        // These materials are also created in GameWorld.BuildAssets.
        pc.botMaterials = GameWorld.BotMaterials;
        pc.fallAttackSound = new AudioClip();
        // runSpeed 5, attackSpeed 5, turnSpeed 2, Damage 10 and timeTurboMax 3 are the values pc
        // starts with.
        pc.runSpeed = 5f; pc.attackSpeed = 5f; pc.turnSpeed = 2f;
        pc.Damage = 10; pc.timeTurboMax = 3f;
        pc.isADS = true;

        // FlyTrigger and RayCastPlace both get the same Ground button that pc holds as btnGRND.
        flyTrigger.btnGRND = btnGround;
        rayPlace.btnGrnd = btnGround;
        nta.btnGetAlly = btnGetAlly; nta.btnGetChild = btnGetChild;
        nta.plGm = gmObj;
        // HChild is set by GameWorld.Build in step 3, so it exists by this point.
        nta.hChild = GameWorld.HChild;
        nta.fadeToSex = fadeToSex;
        nta.textLvl = textLvl.gameObject;
        nta.allyConvas = GameWorld.AllyConvas;
    }

    /// <summary>
    /// Adds a trigger sphere of the given radius at a local position under the parent and returns
    /// it so callers can add their components.
    /// </summary>
    static SphereCollider Trigger(string name, Transform parent, Vector3 pos, float radius)
    {
        var c = Make.Add<SphereCollider>(name, parent, pos);
        c.isTrigger = true;
        c.radius = radius;
        return c;
    }

    // A screen flash, transparent red until StartFade.
    static FadeRed Fade(string name, Transform parent)
    {
        Image im = Make.Image(name, parent);
        im.color = new Color(1, 0, 0, 0);
        return im.gameObject.AddComponent<FadeRed>();
    }

    // A skill button whose child shows the cooldown (btnCd); energy is what the spell costs.
    static Button SkillButton(string name, Transform parent, int energy)
    {
        // The cooldown image is the first child added, which is what the click handlers'
        // GetChild(0) relies on.
        Button b = Make.Button(name, parent);
        Image cd = Make.Image(name + "Cd", b.transform, 0f);
        // The cooldown overlay starts disabled; its btnCd gets startTimer 1 and the spell's energy
        // value.
        cd.enabled = false;
        var c = cd.gameObject.AddComponent<btnCd>();
        c.energy = energy;
        c.startTimer = 1f;
        return b;
    }

    static void OnClick(Button b, UnityEngine.Events.UnityAction call)
    {
        // Adds to the button's existing listeners, so calling it twice on one button runs both
        // calls.
        b.onClick.AddListener(call);
    }

    static void SetLayer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        // Recurses depth first over every descendant, so nested children get the layer as well as
        // direct ones.
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i), layer);
    }
}
