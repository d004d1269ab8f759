/*
 * The world of the "game" scene and the prefabs it spawns. Positions (metres, +Z forward; the Player
 * starts at (0,1,0) facing +Z):
 *   Ground: four BoxColliders (layer 12) with tops at y=0 covering x,z in [-300,300] around the water.
 *   Water (tag "water", layer 4): box top y=0, x in [-10,10], z in [30,50].
 *   Berry (tag "food", trigger r 0.5) (0,0.5,6);  Rock (tag "CanDamage") box x 10.5..13.5, y 0..20, z 23.5..26.5;
 *   Car (tag "Auto", trigger) (-40,1,-20).
 *   _Bots (0,0,0): parent of what SpawnBot and BotGenerate create.
 *   Walking bots have their pivot at the capsule's centre, r above the ground (so spawners sit at that height):
 *   SpawnBotInit (0,0,0): VillageCenter (-150,0,150), radius 30 m (VillageRadiusSqr 900);
 *     SpawnBot (40,0.3,30), SpawnBot (1) (-60,0.3,-40), SpawnBot (2) (0,0.3,-90); bots appear 0.1 m above them.
 *   BotSpawnPoints: RatSpawnPoint (-5,0.3,18) [Rat] (clear of the Eagle's sense trigger, which a fall attack's ray would hit); ForestSpawnPoint (-15,0.3,25) [Raven (spawns 10 m up), Frog].
 *   BotSpawn (-40,-2.3,20): its dogs appear at (-20,0.4,20) (position + (20, y + 5, 0)).
 *   BotGenerate (20,0.4,-10): bots appear 2.2..6.6 m along +X of it.
 *   Nest (5,0,0), Nest (1) (-20,0,-15), Nest (2) (25,0,60): trigger r 3, Mark (lookatCam) 2.5 m up, inactive Eggs.
 *   Bear (neutral) (-3,0,3) with Mark (iAmYourMarck) 3 m up; hChild (cub template, neutral) (250,0,-250).
 *   Horse (WalkingBotController, ally) (4,0,-6).  BotBee (boss) (-12,1,9), its SpawnPoint = ForestSpawnPoint.
 *   Wolf (wandering enemy) (-6,0.5,10);  Eagle (flying, senses 6 m) (8,4,10).
 *   DayAndNight (0,0,0); Deer (RandomMaterial) (-25,0,5); Fox (RandomTexture) (18,0,8); Squirrel (panpam) (-2,0,8).
 */
using UnityEngine;
using UnityEngine.UI;

internal static class GameWorld
{
    internal static FallAttackButton FallAttackButtonPrefab;
    internal static GameObject AllyConvas;
    internal static Material[] BotMaterials;
    internal static GameObject HChild;
    static GameObject rat, frog, raven;

    internal static void BuildAssets()
    {
        BotMaterials = new Material[3];
        for (int i = 0; i < 3; i++) BotMaterials[i] = new Material { name = "BotMaterial" + i };

        EngineHost.AddResource("Bots/Dog", Walker("Dog", 0.4f, true, 10, 3, BotMaterials[2]));
        EngineHost.AddResource("botHuman", Walker("botHuman", 0.4f, false, 10, 0, null));
        EngineHost.AddResource("botMan", Walker("botMan", 0.4f, false, 10, 0, null));

        Button b = Make.Button("FallAttackButton", null);
        FallAttackButtonPrefab = b.gameObject.AddComponent<FallAttackButton>();
        FallAttackButtonPrefab.smallTarget = Make.Image("SmallTarget", b.transform);
        FallAttackButtonPrefab.bigTarget = Make.Image("BigTarget", b.transform);
        FallAttackButtonPrefab.txtTap = Make.Text("TxtTap", b.transform, "TAP!");

        // BotSpawnPoint prefabs; FallAttackController makes buttons for Rat and Frog.
        rat = Walker("Rat", 0.3f, false, 5, 0, BotMaterials[1]);
        frog = Walker("Frog", 0.3f, false, 5, 0, BotMaterials[1]);
        raven = Flyer("Raven", BotMaterials[0]);

        AllyConvas = Make.Obj("allyConvas");
        AllyConvas.AddComponent<Canvas>();
        Make.Image("AllyIcon", AllyConvas.transform);
    }

    internal static void Build()
    {
        // Ground and water.
        Box("Ground", new Vector3(0, -0.5f, -135), new Vector3(600, 1, 330), 12);
        Box("Ground", new Vector3(0, -0.5f, 175), new Vector3(600, 1, 250), 12);
        Box("Ground", new Vector3(-155, -0.5f, 40), new Vector3(290, 1, 20), 12);
        Box("Ground", new Vector3(155, -0.5f, 40), new Vector3(290, 1, 20), 12);
        Box("Water", new Vector3(0, -0.5f, 40), new Vector3(20, 1, 20), 4).tag = "water";

        var berry = Make.Add<SphereCollider>("Berry", null, new Vector3(0, 0.5f, 6));
        berry.isTrigger = true; berry.tag = "food";
        Box("Rock", new Vector3(12, 10, 25), new Vector3(3, 20, 3), 0).tag = "CanDamage";
        var car = Box("Car", new Vector3(-40, 1, -20), new Vector3(4, 2, 2), 0);
        car.tag = "Auto"; car.isTrigger = true;

        // Spawners.
        Make.Obj("_Bots");
        var init = Make.Add<SpawnBotInit>("SpawnBotInit");
        init.step = 1;
        init.VillageCenter = Make.Obj("VillageCenter", init.transform, new Vector3(-150, 0, 150)).transform;
        init.VillageCenter.gameObject.AddComponent<SphereCollider>().radius = 30;
        Make.Add<SpawnBot>("SpawnBot", init.transform, new Vector3(40, 0.3f, 30));
        Make.Add<SpawnBot>("SpawnBot (1)", init.transform, new Vector3(-60, 0.3f, -40));
        Make.Add<SpawnBot>("SpawnBot (2)", init.transform, new Vector3(0, 0.3f, -90));

        SpawnPoint("RatSpawnPoint", new Vector3(-5, 0.3f, 18), 3, rat);
        var forest = SpawnPoint("ForestSpawnPoint", new Vector3(-15, 0.3f, 25), 6, raven, frog);
        Make.Add<BotSpawn>("BotSpawn", null, new Vector3(-40, -2.3f, 20)).TimeSpawnMax = 5;
        Make.Add<BotGenerate>("BotGenerate", null, new Vector3(20, 0.4f, -10)).TimeBeginGenerate = 5;

        // Nests, named as GameManager.LevelRestart clears them.
        Nest("Nest", new Vector3(5, 0, 0));
        Nest("Nest (1)", new Vector3(-20, 0, -15));
        Nest("Nest (2)", new Vector3(25, 0, 60));

        // Bears: a neutral one near the start and the cub template far away.
        var bear = Bear("Bear", new Vector3(-3, 0, 3));
        Make.Add<iAmYourMarck>("Mark", bear.transform, new Vector3(0, 3, 0));
        HChild = Bear("hChild", new Vector3(250, 0, -250));

        GameObject horse = Animal("Horse", new Vector3(4, 0, -6), false);
        var wb = horse.AddComponent<WalkingBotController>();
        wb.isAlly = true; wb.turnSpeed = 30; wb.damage = 5;
        wb.anim = horse.GetComponent<Animation>();
        wb.mat = horse.transform.Find("Body").GetComponent<SkinnedMeshRenderer>();
        wb.horseTexture = Textures();
        wb.stayAnims = new[] { "Idle", "Eat" };

        // The boss bee, hovering at the player's height.
        GameObject bee = Make.Obj("BotBee", null, new Vector3(-12, 1, 9));
        bee.tag = "Animal";
        bee.AddComponent<SphereCollider>().radius = 0.6f;
        bee.AddComponent<Rigidbody>().useGravity = false;
        bee.AddComponent<Animation>();
        var boss = bee.AddComponent<BotForBossController>();
        boss.head = Make.Obj("Head", bee.transform, new Vector3(0, 0, 0.6f));
        boss.SpawnPoint = forest.gameObject;
        boss.isBoss = true; boss.iNeed = true;
        boss.healthMax = 60; boss.distToFollow = 20; boss.distToAttack = 3; boss.speedAnimal = 0.3f;

        // Enemies near the start: one on the ground, one in the air.
        Place(Walker("Wolf", 0.5f, true, 10, 5, BotMaterials[2]), new Vector3(-6, 0.5f, 10));
        Place(Flyer("Eagle", BotMaterials[0]), new Vector3(8, 4, 10));

        // Decorations.
        Make.Add<DayAndNight>("DayAndNight");
        var deer = Make.Add<RandomMaterial>("Deer", null, new Vector3(-25, 0, 5));
        deer.mats = new[] { new Material(), new Material(), new Material() };
        deer.target = Body(deer.gameObject, null).gameObject;
        var fox = Make.Add<RandomTexture>("Fox", null, new Vector3(18, 0, 8));
        fox.text = Textures();
        fox.target = Body(fox.gameObject, null).gameObject;
        GameObject squirrel = Make.Obj("Squirrel", null, new Vector3(-2, 0, 8));
        squirrel.AddComponent<Animation>();
        squirrel.AddComponent<panpam>().nameAnim = new[] { "idle0", "brrrr", "kopito", "idle" };
    }

    static BoxCollider Box(string name, Vector3 center, Vector3 size, int layer)
    {
        var c = Make.Add<BoxCollider>(name, null, center);
        c.size = size;
        c.gameObject.layer = layer;
        return c;
    }

    static BotSpawnPoint SpawnPoint(string name, Vector3 pos, int max, params GameObject[] prefabs)
    {
        var p = Make.Add<BotSpawnPoint>(name, null, pos);
        p.Prefabs = prefabs;
        p.Timer = 1; p.RandomInstancePercent = 100;
        p.MinInstanceDistance = 3; p.MaxInstanceDistance = 100; p.MaxBotsInSpawnPoint = max;
        return p;
    }

    static void Nest(string name, Vector3 pos)
    {
        GameObject go = Make.Obj(name, null, pos);
        var c = go.AddComponent<SphereCollider>();
        c.isTrigger = true; c.radius = 3;
        var n = go.AddComponent<Nest>();
        n.mark = Make.Add<lookatCam>("Mark", go.transform, new Vector3(0, 2.5f, 0)).gameObject;
        n.eggs = Make.Inactive(Make.Obj("Eggs", go.transform));
    }

    static GameObject Bear(string name, Vector3 pos)
    {
        GameObject go = Animal(name, pos, true);
        go.tag = "neutral";
        var sense = go.AddComponent<SphereCollider>();
        sense.isTrigger = true; sense.radius = 6; sense.enabled = false;
        var a = go.AddComponent<allyScript>();
        a.anim = go.GetComponent<Animation>();
        a.mat = go.transform.Find("Body").GetComponent<SkinnedMeshRenderer>();
        a.horseTexture = Textures();
        a.stayAnims = new[] { "Idle", "Sit" };
        a.turnSpeed = 30; a.damage = 5;
        return go;
    }

    // A bear-sized body (the capsule neutralToAlly gives back to hChild), Animation, a Body renderer.
    static GameObject Animal(string name, Vector3 pos, bool rigidbody)
    {
        GameObject go = Make.Obj(name, null, pos);
        var c = go.AddComponent<CapsuleCollider>();
        c.radius = 0.8f; c.height = 3.2f; c.center = new Vector3(0, 0.86f, 0.27f);
        if (rigidbody) go.AddComponent<Rigidbody>();
        go.AddComponent<Animation>();
        go.AddComponent<AudioSource>();
        Body(go, null);
        return go;
    }

    static SkinnedMeshRenderer Body(GameObject go, Material m)
    {
        var r = Make.Add<SkinnedMeshRenderer>("Body", go.transform);
        r.sharedMaterial = m ?? new Material();
        return r;
    }

    static Texture[] Textures() => new[] { new Texture { name = "Fur0" }, new Texture { name = "Fur1" } };

    static void Sounds(NewBotController b)
    {
        b.SoundAttack = new AudioClip { name = b.name + "Attack" };
        b.SoundGetHit = new AudioClip { name = b.name + "Hit" };
        b.SoundDeath = new AudioClip { name = b.name + "Death" };
    }

    // A walking bot; its capsule is centred on the pivot, which is placed r above the ground.
    static GameObject Walker(string name, float r, bool canAttack, float health, float damage, Material m)
    {
        GameObject go = Make.Obj(name);
        go.tag = "Animal";
        var c = go.AddComponent<CapsuleCollider>();
        c.radius = r; c.height = 2 * r;
        go.AddComponent<AudioSource>();
        var w = go.AddComponent<WanderingBotController>();
        w.anim = go.AddComponent<Animation>();
        w.canAttack = canAttack; w.health = health; w.damage = damage;
        Body(go, m);
        Sounds(w);
        return go;
    }

    static GameObject Flyer(string name, Material m)
    {
        GameObject go = Make.Obj(name);
        go.tag = "Animal";
        var c = go.AddComponent<CapsuleCollider>();
        c.radius = 0.4f; c.height = 0.8f;
        var sense = go.AddComponent<SphereCollider>();
        sense.isTrigger = true; sense.radius = 6;
        go.AddComponent<AudioSource>();
        var f = go.AddComponent<FlyingBotController>();
        f.anim = go.AddComponent<Animation>();
        f.animator = go.AddComponent<Animator>();
        f.isFly = true; f.canAttack = true; f.health = 10; f.damage = 5; f.freedomDistance = 20;
        Body(go, m);
        Sounds(f);
        return go;
    }

    static void Place(GameObject go, Vector3 pos) => go.transform.position = pos;
}
