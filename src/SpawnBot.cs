/*
 * Acts as one invisible spawn point that SpawnBotInit calls through CreateBot. Start decides once
 * whether the point lies inside the village radius, marks which entries of the shared list it may
 * spawn and sums their weights. CreateBot picks an entry by weight and instantiates it only if no
 * other animal, or no food or water, is too close. Animals also spawn only while the scene holds
 * fewer than the radar's limit.
 */
using UnityEngine;
// bot spawner
public class SpawnBot : MonoBehaviour
{
    PlayerController plc;
    Transform pl;
    float d;
    float md;
    float t;
    float timer;
    int max;
    GameObject g;
    int rnd;
    float dhi;
    float dlow;
    Transform trBots;
    public bool isFish;
    public bool isBird;
    GameObject[] Foods;
    public bool isInsideVillage = false;

    SpawnBotInit spawnBotInit;
    bool[] AvailableBots;
    int AllChanches = 0;
    Terrain terrain;

    // Use this for initialization
    void Start()
    {
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
        terrain = FindObjectOfType<Terrain>();

        Debug.Log("Start");
        // Limit on Animal-tagged objects, taken from the radar's array length.
        max = FindObjectOfType<Radar>().gr.Length;

        timer = 1;
        dhi = 14400;
        dlow = 900;
        trBots = GameObject.Find("_Bots").transform;
        pl = GameObject.Find("Player").transform;
        // Removing the marker mesh makes the point invisible during play.
        Destroy(GetComponent<MeshRenderer>());
        Destroy(GetComponent<MeshFilter>());
        if (transform.position.y < -100) isFish = true;

        spawnBotInit = FindObjectOfType<SpawnBotInit>();
        AvailableBots = new bool[spawnBotInit.botsToSpawn.Length];


        // Compared against the squared radius that SpawnBotInit.Awake computes, which runs before
        // this Start.
        if ((transform.position - spawnBotInit.VillageCenter.transform.position).sqrMagnitude < spawnBotInit.VillageRadiusSqr) isInsideVillage = true;

        SetBotAvailability();
      

    }

    /// <summary>
    /// Called once from Start; running it again would add the weights to AllChanches a second time.
    /// </summary>
    void SetBotAvailability()
    {
        for (int i = 0; i < AvailableBots.Length; i++)
        {
            AvailableBots[i] = false;
            if (isInsideVillage)
            {
                if(spawnBotInit.botsToSpawn[i].Village) AvailableBots[i] = true;
            }
            else
            {
                if (spawnBotInit.botsToSpawn[i].Forest) AvailableBots[i] = true;
            }

            if (AvailableBots[i]) AllChanches += spawnBotInit.botsToSpawn[i].ChanceWeight;
        }
        
    }

    BotToSpawn botToSpawn;

  public  void CreateBot()
    {
        float height = 0.1f;
        Debug.Log("Create");

        // Weighted pick: each available weight is subtracted from r until r goes negative. With
        // two available weights of 3, AllChanches is 6, and an r of 4 becomes 1 and then -2,
        // choosing the second entry.
        int r = Random.Range(0, AllChanches);

        int pos = 0;

        while (r >= 0)
        {
            if (AvailableBots[pos])
            {
                r -= spawnBotInit.botsToSpawn[pos].ChanceWeight;
            }
            if (r < 0)
            {
                botToSpawn = spawnBotInit.botsToSpawn[pos];
            }
            pos++;
        }




        if (!botToSpawn.isFoodOrWater)
        {
            plc.animals = GameObject.FindGameObjectsWithTag("Animal");
            if (plc.animals.Length >= 0 && plc.animals.Length < max)
            {
                md = 9.999999e06f;
                for (int i = 0; i < plc.animals.Length; i++)
                {
                    if (plc.animals[i].activeSelf)
                    {
                        d = (plc.animals[i].transform.position - transform.position).sqrMagnitude;
                        // Distances below 0.001 are skipped, so an animal at the exact spawn point
                        // is ignored; md ends as the nearest active animal's squared distance.
                        if (d > 0.001f && d < md)
                        {
                            md = d;
                        }
                    }
                }
                // Spawns only if no active animal is within about 9.5 units (90 squared).
                if (md > 90)
                {
                    g = Instantiate(Resources.Load(botToSpawn.NameInResources) as GameObject, transform.position + new Vector3(0, height, 0), Quaternion.Euler(0, Random.Range(0, 359), 0));
                    g.transform.SetParent(trBots);
                    g.name = botToSpawn.NameInResources;
                }
            }
        }
        else
        {
            Foods = GameObject.FindGameObjectsWithTag("food");
            md = 9.999999e06f;
            for (int i = 0; i < Foods.Length; i++)
            {
                // Food and water spacing uses horizontal distance only, and a new item needs more
                // than about 2.24 units (5 squared) of clearance.
                d = (new Vector2(Foods[i].transform.position.x - transform.position.x, Foods[i].transform.position.z - transform.position.z)).sqrMagnitude;
                if (d < md) md = d;
            }
            Foods = GameObject.FindGameObjectsWithTag("water");
            for (int i = 0; i < Foods.Length; i++)
            {
                d = (new Vector2(Foods[i].transform.position.x - transform.position.x, Foods[i].transform.position.z - transform.position.z)).sqrMagnitude;
                if (d < md) md = d;
            }
            if (md > 5)
            {
                g = Instantiate(Resources.Load(botToSpawn.NameInResources) as GameObject, transform.position, Quaternion.Euler(0, Random.Range(0, 359), 0));
                g.transform.SetParent(trBots);
                g.name = botToSpawn.NameInResources;
            }
        }


    }



}
