/*
 * Describes one spawnable prefab: its Resources name, its relative weight for SpawnBot's weighted
 * pick, whether it counts as food or water, and where it may appear; constructors default to
 * forest-only and non-food.
 */
using UnityEngine;

public class BotToSpawn {

    public string NameInResources;
    public bool isFoodOrWater;
    public bool Village;
    public bool Forest;
    public int ChanceWeight;

    public BotToSpawn(string nameInResources, int chanceweight)
    {
        this.NameInResources = nameInResources;
        this.ChanceWeight = chanceweight;
        isFoodOrWater = false;
        Village = false;
        Forest = true;
    }

    public BotToSpawn(string nameInResources, int chanceweight, bool isfood)
    {
        this.NameInResources = nameInResources;
        isFoodOrWater = isfood;
        this.ChanceWeight = chanceweight;
        Village = false;
        Forest = true;
    }

    /// <summary>
    /// True makes the entry village-only and false makes it forest-only, never both.
    /// </summary>
    public BotToSpawn(string nameInResources, int chanceweight, bool isfood, bool isVillageOnly)
    {
        this.NameInResources = nameInResources;
        isFoodOrWater = isfood;
        this.ChanceWeight = chanceweight;
        this.Village = isVillageOnly;
        Forest = !isVillageOnly;
    }


    /// <summary>
    /// Sets both area flags independently, so an entry can appear in both areas or in neither.
    /// </summary>
    public BotToSpawn(string nameInResources, int chanceweight, bool isfood, bool isVillage, bool inForest)
    {
        this.NameInResources = nameInResources;
        isFoodOrWater = isfood;
        this.ChanceWeight = chanceweight;
        Village = isVillage;
        Forest = inForest;
    }

    



}
