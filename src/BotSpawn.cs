/*
 * Spawns a random prefab from Resources/Bots on a fixed interval while the player is of ground
 * type.
 */
using UnityEngine;

public class BotSpawn : MonoBehaviour
{
    public string[] PrefabNames = { "Dog" };

    public float TimeSpawn;
    public float TimeSpawnMax;

    GameObject g;

    public void SpawnBot()
    {
        Debug.Log("Spawnnn");
        Object pf = Resources.Load("Bots/" + PrefabNames[Random.Range(0, PrefabNames.Length)]);
        // The y term is added to the current position, so spawn height is twice this y plus 5: at
        // y 3 the bot appears at 11.
        g = Instantiate(pf, transform.position + new Vector3(20, transform.position.y + 5, 0), Quaternion.Euler(new Vector3(0, Random.Range(0, 359), 0))) as GameObject;
        g.name = pf.name;
    }

    void Update()
    {
        if (PlayerController.Instance.playerType == PlayerType.Ground)
        {
            TimeSpawn += Time.unscaledDeltaTime;

            if (TimeSpawn >= TimeSpawnMax)
            {
                TimeSpawn = 0;
                SpawnBot();
            }
        }
    }
}
