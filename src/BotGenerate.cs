/*
 * Periodically spawns a random bot from the SpawnBotInit list near this object while the player is
 * on the ground, parenting it under "_Bots".
 */
using UnityEngine;

public class BotGenerate : MonoBehaviour
{
    public float TimeGenerate;
    public float TimeBeginGenerate;

    GameObject g;
    float h = 1.1f;
    BotToSpawn botToSpawn;
    Transform trBots;

    void Start()
    {
        trBots = GameObject.Find("_Bots").transform;
    }

    void Generate()
    {
        BotToSpawn[] botsToSpawn = FindObjectOfType<SpawnBotInit>().botsToSpawn;
        // Uniform pick that ignores ChanceWeight and the village/forest flags.
        botToSpawn = botsToSpawn[Random.Range(0, botsToSpawn.Length)];
        // Offset along world x of 2.2 to 6.6 units (h is 1.1), with a random yaw.
        g = Instantiate(Resources.Load(botToSpawn.NameInResources) as GameObject, transform.position + new Vector3(Random.Range(2 * h, 6 * h), 0, 0), Quaternion.Euler(0, Random.Range(0, 359), 0));
        g.transform.SetParent(trBots);
        g.name = botToSpawn.NameInResources;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerController.Instance.isGround)
        {
            // Unscaled time keeps counting when the time scale changes; TimeBeginGenerate acts as
            // the interval.
            TimeGenerate += Time.unscaledDeltaTime;

            if (TimeGenerate >= TimeBeginGenerate)
            {
                TimeGenerate = 0;
                Generate();
            }
        }
    }
}
