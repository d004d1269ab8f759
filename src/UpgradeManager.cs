/*
 * Runs the upgrade shop, where four stat levels and four one-time unlocks are bought with the
 * xpCurrency held by the GameManager on this same object. Awake loads levels and unlock flags from
 * PlayerPrefs and shows the skill buttons already owned. Update redraws the bars and prices from
 * the levels every frame. Shop buttons call UpgradeButton with a string key; it spends currency,
 * raises a level or a flag, then calls SavePP, which writes the new stat maxima to the
 * PlayerController and saves every value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour
{
    public Image barHealthUpgrade;
    public Image barWaterUpgrade;
    public Image barAgilityUpgrade;
    public Image barFoodUpgrade;

    /// <summary>
    /// Levels start at 0; UpgradeButton raises health, agility and food by one per purchase and
    /// stops at 10.
    /// </summary>
    public int healthLvl;
    public int agilityLvl;
    public int foodLvl;
    public int waterLvl;

    /// <summary>
    /// Prices for the next level, recomputed from the levels in every Update.
    /// </summary>
    public int healthCount;
    public int waterCount;
    public int agilityCount;
    public int foodCount;

    public Text healthCountText;
    public Text waterCountText;
    public Text agilityCountText;
    public Text foodCountText;
    /// <summary>
    /// Unlock flags kept as 0 or 1 under PlayerPrefs keys of the same names; Horn also doubles
    /// damage in SavePP.
    /// </summary>
    private int skillHeal;
    private int skillSwipe;
    private int skillSearch;
    private int Horn;
    public GameObject btnHeal;//кнопка хил
    public GameObject btnSwipe;//кнопка свайп
    public GameObject btnSearch;//вызываем стаю
    public GameObject btnHealClose;//кнопка хил не куплена
    public GameObject btnSwipeClose;//кнопка свайп не куплена
    public GameObject btnSearchClose;//вызываем стаю не куплена
    public GameObject btnHornClose; //Рог не куплен
    public GameObject btnHealOpen;
    public GameObject btnSwipeOpen;
    public GameObject btnSearchOpen;
    public GameObject btnHornOpen;
    private GameManager gm;

    /// <summary>
    /// Price labels for heal, swipe and search at indices 0, 1 and 2, hidden once the matching
    /// skill is owned.
    /// </summary>
    public GameObject[] SkillsCostTexts;//текса цены скилла

    /// <summary>
    /// Takes the GameManager before loading because UpgradeButton reads currency and player level
    /// from its playerInfo.
    /// </summary>
    private void Awake ()
    {
        gm = GetComponent<GameManager> ();
        LoadPP ();
    }

    /// <summary>
    /// Missing PlayerPrefs keys read as 0, so a new save starts at level 0 with nothing unlocked.
    /// This only restores values and buttons; the PlayerController maxima change only when SavePP
    /// runs.
    /// </summary>
    private void LoadPP ()
    {
        healthLvl = PlayerPrefs.GetInt ("healthLvl");
        agilityLvl = PlayerPrefs.GetInt ("agilityLvl");
        foodLvl = PlayerPrefs.GetInt ("foodLvl");
        waterLvl = PlayerPrefs.GetInt ("waterLvl");
        skillHeal = PlayerPrefs.GetInt ("skillHeal");
        skillSwipe = PlayerPrefs.GetInt ("skillSwipe");
        skillSearch = PlayerPrefs.GetInt ("skillSearch");
        Horn = PlayerPrefs.GetInt ("Horn");
        // Only turns owned skill buttons on; unowned ones keep whatever active state they already
        // have.
        if (skillHeal == 1)
        {
            btnHeal.SetActive (true);
        }
        if (skillSwipe == 1)
        {
            btnSwipe.SetActive (true);
        }
        if (skillSearch == 1)
        {
            btnSearch.SetActive (true);
        }
        SkillsCostTextDisabler ();
    }

    /// <summary>
    /// Applies the levels to the PlayerController before writing PlayerPrefs, so a caller that
    /// reads a maximum right afterwards, as UpgradeButton does, sees the new value.
    /// </summary>
    public void SavePP ()
    {
        // Each level adds 100 to the maximum: health level 3 gives 100 + 300 = 400.
        GetComponent<PlayerController> ().healthMax = 100 + 100 * healthLvl;
        GetComponent<PlayerController> ().foodMax = 100 + 100 * foodLvl;
        GetComponent<PlayerController> ().energyMax = 100 + 100 * agilityLvl;
        // Damage grows 10% per Skill_0_lvl level and doubles once Horn is 1: Skill_0_lvl 2 with
        // Horn 1 gives 1.2 × 2 = 2.4.
        GetComponent<PlayerController> ().dmg_multiplier = (1 + PlayerPrefs.GetInt ("Skill_0_lvl") / 10f) * (1 + Horn);
        PlayerPrefs.SetInt ("healthLvl", healthLvl);
        PlayerPrefs.SetInt ("agilityLvl", agilityLvl);
        PlayerPrefs.SetInt ("foodLvl", foodLvl);
        PlayerPrefs.SetInt ("waterLvl", waterLvl);
        PlayerPrefs.SetInt ("skillHeal", skillHeal);
        PlayerPrefs.SetInt ("skillSwipe", skillSwipe);
        PlayerPrefs.SetInt ("skillSearch", skillSearch);
        PlayerPrefs.SetInt ("Horn", Horn);
        // Currency is saved here too, so each purchase stores the reduced balance together with
        // what was bought.
        PlayerPrefs.SetInt ("xpCurrency", GameManager.Instance.playerInfo.xpCurrency);
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Bar fill is level / 10, so level 4 shows 0.4 and level 10 a full bar.
    /// </summary>
    private void Update ()
    {
        barHealthUpgrade.fillAmount = healthLvl / 10f;
        barWaterUpgrade.fillAmount = waterLvl / 10f;
        barAgilityUpgrade.fillAmount = agilityLvl / 10f;
        barFoodUpgrade.fillAmount = foodLvl / 10f;
        // Prices rise linearly: health at level 3 costs 250 + 450 = 700, while water, agility and
        // food at level 3 cost 200 + 300 = 500.
        healthCount = 250 + 150 * healthLvl;
        waterCount = 200 + 100 * waterLvl;
        agilityCount = 200 + 100 * agilityLvl;
        foodCount = 200 + 100 * foodLvl;
        // From level 10 on, the label reads "bought" instead of a price.
        if (healthLvl < 10)
        {
            healthCountText.text = healthCount.ToString ();
        }
        else
        {
            healthCountText.text = "bought";
        }
        if (waterLvl < 10)
        {
            waterCountText.text = waterCount.ToString ();
        }
        else
        {
            waterCountText.text = "bought";
        }
        if (agilityLvl < 10)
        {
            agilityCountText.text = agilityCount.ToString ();
        }
        else
        {
            agilityCountText.text = "bought";
        }
        if (foodLvl < 10)
        {
            foodCountText.text = foodCount.ToString ();
        }
        else
        {
            foodCountText.text = "bought";
        }
    }

    /// <summary>
    /// Hides the price label of each owned skill; the Horn has no label here.
    /// </summary>
    private void SkillsCostTextDisabler()
    {
        if (skillHeal == 1)
        {
            SkillsCostTexts[0].SetActive (false);
        }
        if (skillSwipe == 1)
        {
            SkillsCostTexts[1].SetActive (false);
        }
        if (skillSearch == 1)
        {
            SkillsCostTexts[2].SetActive (false);
        }
    }

    /// <summary>
    /// varName chooses the purchase: "hp", "ag", "fd", "s1", "s2", "s3" or "Horn". Any other value,
    /// or a failed check on level, cap, ownership or currency, spends nothing.
    /// </summary>
    public void UpgradeButton (string varName)
    {
        // The price checked is the one Update last computed, which is also the figure shown on the
        // label.
        if (varName == "hp" && healthLvl < 10 && gm.playerInfo.xpCurrency >= healthCount)
        {
            gm.playerInfo.xpCurrency -= healthCount;
            gm.AdsCounter ("Shop");
            healthLvl++;
            SavePP ();
            // Runs after SavePP, so the refill uses the raised healthMax: going from level 2 to 3
            // refills health to 400.
            gm.GetComponent<PlayerController> ().healthCurrent = gm.GetComponent<PlayerController> ().healthMax;
            LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Upgrade", "health", healthLvl.ToString ());
        }
        if (varName == "ag" && agilityLvl < 10 && gm.playerInfo.xpCurrency >= agilityCount)
        {
            gm.playerInfo.xpCurrency -= agilityCount;
            gm.AdsCounter ("Shop");
            agilityLvl++;
            SavePP ();
            gm.GetComponent<PlayerController> ().energyCurrent = gm.GetComponent<PlayerController> ().energyMax;
            LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Upgrade", "agility", agilityLvl.ToString ());
        }
        if (varName == "fd" && foodLvl < 10 && gm.playerInfo.xpCurrency >= foodCount)
        {
            gm.playerInfo.xpCurrency -= foodCount;
            gm.AdsCounter ("Shop");
            foodLvl++;
            SavePP ();
            gm.GetComponent<PlayerController> ().foodCurrent = gm.GetComponent<PlayerController> ().foodMax;
            LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Upgrade", "food", foodLvl.ToString ());
        }
        // Skills need player level 5. Heal costs 1000, swipe 7000 and search 3000, and each can be
        // bought once because its flag must still be 0.
        if (varName == "s1" && gm.playerInfo.PLEVEL >= 5 && skillHeal == 0 && gm.playerInfo.xpCurrency >= 1000)
        {
            gm.playerInfo.xpCurrency -= 1000;
            skillHeal = 1;
            btnHeal.SetActive (true);
            SavePP ();
            LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Skill", "heal", skillHeal.ToString ());
        }
        if (varName == "s2" && gm.playerInfo.PLEVEL >= 5 && skillSwipe == 0 && gm.playerInfo.xpCurrency >= 7000)
        {
            gm.playerInfo.xpCurrency -= 7000;
            skillSwipe = 1;
            btnSwipe.SetActive (true);
            SavePP ();
            LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Skill", "swipe", skillSwipe.ToString ());
        }
        if (varName == "s3" && gm.playerInfo.PLEVEL >= 5 && skillSearch == 0 && gm.playerInfo.xpCurrency >= 3000)
        {
            gm.playerInfo.xpCurrency -= 3000;
            skillSearch = 1;
            btnSearch.SetActive (true);
            SavePP ();
            LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Skill", "search", skillSearch.ToString ());
        }
        // The Horn needs player level 26 and 10000 currency and shows no button; it acts only
        // through the damage multiplier set in SavePP.
        if (varName == "Horn" && gm.playerInfo.PLEVEL >= 26 && Horn == 0 && gm.playerInfo.xpCurrency >= 10000)
        {
            gm.playerInfo.xpCurrency -= 10000;
            Horn = 1;
            SavePP ();
            LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Skill", "horn", Horn.ToString ());
        }
        // Runs on every call, so a price label disappears as soon as its skill is bought.
        SkillsCostTextDisabler ();
    }
}
