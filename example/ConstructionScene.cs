/*
 * The "construction" scene (build index 2), run by gGame, and its six level prefabs.
 * Layout (metres, +Z forward; ground top at y = 0):
 *   Player (tag "Player", CharacterController height 2, radius 0.5) at (0, 1, 0).
 *   Level 1: "Uroz1".."Uroz3", level 4: "Uroz1".."Uroz4" (tag "Uroz", 1 m boxes) at (-6 or 6 for odd or even k, 0.5, 10k).
 *   Level 3: "car1" (CarController) at (0, 0, -6); checkpoints "Checkpoint1".."Checkpoint32" (gPoint id i,
 *     trigger: odd ids a 4x2x1 box, even ids a sphere of radius 1) at (0, 1, 5i); their markers "p1".."p32" at (3, 0, 5i).
 *   Traffic: waypoints WP1 (30,0,0) -> WP2 (70,0,0) -> WP3 (70,0,40) -> WP4 (30,0,40) -> WP1;
 *     TrafficCar1 at (32,0,0) heading for WP1, TrafficCar2 at (70,0,38) heading for WP3;
 *     "BrakeZone" (breakzone trigger 8x2x10) at (70, 1, 20) on the WP2 -> WP3 leg.
 * Buttons tapped with "click NAME": ButtonPlay (Game SetPause false, hides the tutorial), ButtonPause
 * (Game SetPause true, shows the pause screen), ButtonResume (hides it, Game SetPause false),
 * ButtonMenu (Game LoadMenu), ButtonLevels (Game LoadLevelsMenu), ButtonRestart / ButtonRetry
 * (Game ReloadLevel). `dotnet run --project example construction N` plays level N.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

internal static class ConstructionScene
{
    static GameObject[] levels;

    internal static void BuildAssets()
    {
        levels = new GameObject[6];
        for (int n = 1; n <= 6; n++) levels[n - 1] = Make.Obj("Level" + n);
        for (int k = 1; k <= 4; k++)
        {
            Vector3 pos = new Vector3(k % 2 == 1 ? -6 : 6, 0.5f, 10 * k);
            if (k <= 3) Uroz("Uroz" + k, levels[0].transform, pos);
            Uroz("Uroz" + k, levels[3].transform, pos);
        }

        Transform l3 = levels[2].transform;
        Make.Add<CarController>("car1", l3, new Vector3(0, 0, -6));
        for (int i = 1; i <= 32; i++)
        {
            GameObject cp = Make.Obj("Checkpoint" + i, l3, new Vector3(0, 1, 5 * i));
            if (i % 2 == 1) { var box = cp.AddComponent<BoxCollider>(); box.size = new Vector3(4, 2, 1); box.isTrigger = true; }
            else { var sphere = cp.AddComponent<SphereCollider>(); sphere.radius = 1; sphere.isTrigger = true; }
            cp.AddComponent<gPoint>().id = i;
            Make.Obj("p" + i, l3, new Vector3(3, 0, 5 * i));
        }
    }

    internal static void Build()
    {
        var ground = Make.Add<BoxCollider>("Ground", null, new Vector3(0, -0.5f, 0));
        ground.size = new Vector3(400, 1, 400);

        GameObject player = Make.Obj("Player", null, new Vector3(0, 1, 0));
        player.tag = "Player";
        var cc = player.AddComponent<CharacterController>();
        cc.center = Vector3.zero; cc.height = 2; cc.radius = 0.5f;

        Transform canvas = Make.Add<Canvas>("Canvas").transform;
        GameObject screenGame = Make.Obj("ScreenGame", canvas);
        Text score = Make.Text("TextScore", screenGame.transform, "Score: 0");
        Text time = Make.Text("TextTime", screenGame.transform, "Time: 0");
        Make.Inactive(time.gameObject);
        Button pause = Make.Button("ButtonPause", screenGame.transform);

        GameObject screenPause = Make.Inactive(Make.Obj("ScreenPause", canvas));
        Make.Text("PauseTitle", screenPause.transform, "PAUSE");
        Button resume = Make.Button("ButtonResume", screenPause.transform);
        Button menu = Make.Button("ButtonMenu", screenPause.transform);
        Button restart = Make.Button("ButtonRestart", screenPause.transform);

        GameObject screenWin = Make.Inactive(Make.Obj("ScreenWin", canvas));
        Make.Text("WinTitle", screenWin.transform, "LEVEL COMPLETE");
        Make.Image("stars", screenWin.transform);
        Button levelsMenu = Make.Button("ButtonLevels", screenWin.transform);

        GameObject screenLose = Make.Inactive(Make.Obj("ScreenLose", canvas));
        Make.Text("LoseTitle", screenLose.transform, "LEVEL FAILED");
        Button retry = Make.Button("ButtonRetry", screenLose.transform);

        GameObject screenTut = Make.Obj("ScreenTut", canvas);
        foreach (string n in new[] { "Title", "TitleSh", "Txt", "TxtSh" }) Make.Text(n, screenTut.transform);
        Button play = Make.Button("ButtonPlay", screenTut.transform);

        var wps = new WP[4];
        Vector3[] wpPos = { new Vector3(30, 0, 0), new Vector3(70, 0, 0), new Vector3(70, 0, 40), new Vector3(30, 0, 40) };
        for (int i = 0; i < 4; i++)
        {
            wps[i] = Make.Add<WP>("WP" + (i + 1), null, wpPos[i]);
            wps[i].tag = "WP";
        }
        for (int i = 0; i < 4; i++) wps[i].next_wps = new List<Transform> { wps[(i + 1) % 4].transform };
        TrafficCar("TrafficCar1", new Vector3(32, 0, 0), wps[0]);
        TrafficCar("TrafficCar2", new Vector3(70, 0, 38), wps[2]);
        var brake = Make.Add<BoxCollider>("BrakeZone", null, new Vector3(70, 1, 20));
        brake.size = new Vector3(8, 2, 10);
        brake.isTrigger = true;
        brake.gameObject.AddComponent<breakzone>();

        var game = Make.Add<gGame>("Game");
        game.stars = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        game.tutStr = new[]
        {
            "Clear the site of all rubble.",
            "Score 185 points.",
            "Guide the truck through the checkpoints and score 200 points.",
            "Clear the site of all rubble.",
            "Score 125 points.",
            "Score 250 points before the time runs out.",
        };
        game.level = levels;
        game.player = player;
        game.screenGame = screenGame;
        game.screenPause = screenPause;
        game.screenWin = screenWin;
        game.screenLose = screenLose;
        game.screenTut = screenTut;
        game.textScore = score.gameObject;
        game.textTime = time.gameObject;

        // The buttons' On Click, as the editor wires them.
        play.onClick.AddListener(() => { game.SetPause(false); screenTut.SetActive(false); });
        pause.onClick.AddListener(() => { game.SetPause(true); screenPause.SetActive(true); });
        resume.onClick.AddListener(() => { screenPause.SetActive(false); game.SetPause(false); });
        menu.onClick.AddListener(game.LoadMenu);
        levelsMenu.onClick.AddListener(game.LoadLevelsMenu);
        restart.onClick.AddListener(game.ReloadLevel);
        retry.onClick.AddListener(game.ReloadLevel);
    }

    static void Uroz(string name, Transform level, Vector3 pos)
    {
        var box = Make.Add<BoxCollider>(name, level, pos);
        box.gameObject.tag = "Uroz";
    }

    static void TrafficCar(string name, Vector3 pos, WP start)
    {
        GameObject go = Make.Obj(name, null, pos);
        go.tag = "car";
        go.AddComponent<NavMeshAgent>();
        var body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        var box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.75f, 0);
        box.size = new Vector3(2, 1.5f, 4);
        box.isTrigger = true;
        var car = go.AddComponent<Car>();
        car.current_wp = start.transform;
        car.health = 100;
    }
}
