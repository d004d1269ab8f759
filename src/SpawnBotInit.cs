/*
 * Holds the shared list of spawnable bots and the village area, and each frame asks a few child
 * spawn points in turn to create a bot when they lie at a suitable distance from the player.
 */
using UnityEngine;

public class SpawnBotInit : MonoBehaviour
{
    /// <summary>
    /// Default list of two forest-only entries with weight 3 each.
    /// </summary>
    public BotToSpawn[] botsToSpawn =
    new BotToSpawn[]
    {
        new BotToSpawn("botHuman", 3),
        new BotToSpawn("botMan", 3)

    };

    public float dist;
    public int step;
    public SpawnBot[] spawns;
    Vector3[] vspawns;
    GameObject[] gospawns;
    Transform playertr;
    float d;
    float timer;
    float t;
    int x;
    int n;
    int dhi = 14400;
    int dlow = 900;
    int rnd;

    public Transform VillageCenter;
    public float VillageRadiusSqr;



    void Awake()
    {
        // Squares the sphere collider's radius for sqrMagnitude tests and then disables the
        // collider; this runs in Awake so SpawnBot.Start can read the result.
        VillageRadiusSqr = VillageCenter.gameObject.GetComponent<SphereCollider>().radius;
        VillageRadiusSqr *= VillageRadiusSqr;
        VillageCenter.GetComponent<SphereCollider>().enabled = false;
    }

    void Start()
    {
        playertr = GameObject.Find("Player").transform;
        spawns = GetComponentsInChildren<SpawnBot>();
        n = spawns.Length - 1;
        vspawns = new Vector3[spawns.Length];
        // Positions are cached once, so the spawn points are treated as fixed.
        for (int i = 0; i < spawns.Length; i++) vspawns[i] = spawns[i].transform.position;
        gospawns = new GameObject[spawns.Length];
        for (int i = 0; i < spawns.Length; i++) gospawns[i] = spawns[i].gameObject;
    }


    void Update()
    {
        // Round-robin over step points per frame, wrapping x; a point spawns only between 30 and
        // 120 units from the player (900 and 14400 squared).
        for (int i=0; i<step; i++)
        {
            x++;
            if (x >= spawns.Length) x = 0;
            d = (vspawns[x] - playertr.position).sqrMagnitude;
            if (d > dlow && d < dhi) spawns[x].CreateBot();
        }
    }
}
