/*
 * Sells upgrades for five skills whose levels are kept in PlayerPrefs as Skill_0_lvl to
 * Skill_4_lvl (damage, speed, dash, herd, regen). Each level costs 250 plus 150 per level already
 * owned, paid from GameManager's xpCurrency. UpdateWindow reads the levels and writes prices, bars
 * and button states, then saves player data; it runs from Awake, OnEnable, Start and a frame
 * counter in Update. BTN_UpgradeSkill charges, raises a level, refreshes the window and pushes the
 * new multipliers into PlayerController and every btnCd. Awake must find playerController and
 * gameManager before any of this runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SP_upgradeMenu : MonoBehaviour
{
    #region Properties
    private PlayerController playerController;
    private GameManager gameManager;

    public Text Text_AvailableSkillPoints;

    public Text Text_SpNeedDamage;
    public Text Text_SpNeedSpeed;
    public Text Text_SpNeedDash;
    public Text Text_SpNeedHerd;
    public Text Text_SpNeedRegen;
    public Text HerdMaxAmount;


    //Buttons
    public Button Button_UpgradeDamage;
    public Button Button_UpgradeSpeed;
    public Button Button_UpgradeDash;
    public Button Button_UpgradeHerd;
    public Button Button_UpgradeRegen;

    //Levels progress bars
    public Image Bar_Damage;
    public Image Bar_Speed;
    public Image Bar_Dash;
    public Image Bar_Herd;
    public Image Bar_Regen;




    public int AvailableSP;

    int UpgradeLevel_Damage;
    int UpgradeLevel_Speed;
    int UpgradeLevel_Dash;
    int UpgradeLevel_Herd;
    int UpgradeLevel_Regen;
    /// <summary>
    /// A float, so level / MAXUPGRADE divides as floats: level 3 fills a bar to 0.3, and level 10
    /// fills it completely.
    /// </summary>
    const float MAXUPGRADE = 10;


    /// <summary>
    /// Counts frames, not time: it drops by 0.01 each frame, so the first refresh comes after 100
    /// frames and later ones every 50, after the reset to 0.5.
    /// </summary>
    float update = 1;
    #endregion
    void Start()
    {
        UpdateWindow();
    }

    void Update()
    {
        if (update > 0)
        {
            update -= 0.01f;
            if (update <= 0)
            {
                update = 0.5f;
                UpdateWindow();
            }
        }
    }

    void OnEnable()
    {
        UpdateWindow();
    }

    void Awake() 
    {
        playerController = FindObjectOfType<PlayerController>();
        gameManager = FindObjectOfType<GameManager>();

        UpdateWindow();
        UpdateStatsInOtherScripts();
    }




    /// <summary>
    /// GetInt gives 0 for a missing key, so the first call stores 1.
    /// </summary>
    public void LvlUP()
    {
        PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") + 1);
    }



    void UpdateWindow() 
    {
        AvailableSP = PlayerPrefs.GetInt("AvailableSkillPoints");

        UpgradeLevel_Damage = PlayerPrefs.GetInt("Skill_0_lvl");
        UpgradeLevel_Speed = PlayerPrefs.GetInt("Skill_1_lvl");
        UpgradeLevel_Dash = PlayerPrefs.GetInt("Skill_2_lvl");
        UpgradeLevel_Herd = PlayerPrefs.GetInt("Skill_3_lvl");
        UpgradeLevel_Regen = PlayerPrefs.GetInt("Skill_4_lvl");

        Text_AvailableSkillPoints.text = "Available Skill Points (SP): " + AvailableSP;

        // Price of the next level: level 0 costs 250, and level 2 costs 2 * 150 + 250 = 550.
        Text_SpNeedDamage.text = (UpgradeLevel_Damage * 150 + 250) + "";
        Text_SpNeedSpeed.text = (UpgradeLevel_Speed * 150 + 250) + "";
        Text_SpNeedDash.text = (UpgradeLevel_Dash * 150 + 250) + "";
        Text_SpNeedHerd.text = (UpgradeLevel_Herd * 150 + 250) + "";
        Text_SpNeedRegen.text = (UpgradeLevel_Regen * 150 + 250) + "";
        HerdMaxAmount.text = UpgradeLevel_Herd.ToString();

        Bar_Damage.fillAmount = UpgradeLevel_Damage / MAXUPGRADE;
        Bar_Speed.fillAmount = UpgradeLevel_Speed / MAXUPGRADE;
        Bar_Dash.fillAmount = UpgradeLevel_Dash / MAXUPGRADE;
        Bar_Herd.fillAmount = UpgradeLevel_Herd / MAXUPGRADE;
        Bar_Regen.fillAmount = UpgradeLevel_Regen / MAXUPGRADE;

        //Damage
        if (GameManager.Instance.playerInfo.xpCurrency >= UpgradeLevel_Damage * 150 + 250 && UpgradeLevel_Damage < MAXUPGRADE)
        {
            Button_UpgradeDamage.interactable = true;
        }
        else 
        {
            Button_UpgradeDamage.interactable = false;
        }

        // Overwrites the price written above, so a skill at the cap shows MAX.
        if (UpgradeLevel_Damage >= MAXUPGRADE)
        {
            Text_SpNeedDamage.text = "MAX";
        }


        //Speed
        if (GameManager.Instance.playerInfo.xpCurrency >= UpgradeLevel_Speed * 150 + 250 && UpgradeLevel_Speed < MAXUPGRADE)
        {
            Button_UpgradeSpeed.interactable = true;
        }
        else
        {
            Button_UpgradeSpeed.interactable = false;
        }

        if (UpgradeLevel_Speed >= MAXUPGRADE)
        {
            Text_SpNeedSpeed.text = "MAX";
        }


        //Dash
        if (GameManager.Instance.playerInfo.xpCurrency >= UpgradeLevel_Dash * 150 + 250 && UpgradeLevel_Dash < MAXUPGRADE)
        {
            Button_UpgradeDash.interactable = true;
        }
        else
        {
            Button_UpgradeDash.interactable = false;
        }

        if (UpgradeLevel_Dash >= MAXUPGRADE)
        {
            Text_SpNeedDash.text = "MAX";
        }


        //Herd
        if (GameManager.Instance.playerInfo.xpCurrency >= UpgradeLevel_Herd * 150 + 250 && UpgradeLevel_Herd < MAXUPGRADE)
        {
            Button_UpgradeHerd.interactable = true;
        }
        else
        {
            Button_UpgradeHerd.interactable = false;
        }

        if (UpgradeLevel_Herd >= MAXUPGRADE)
        {
            Text_SpNeedHerd.text = "MAX";
        }


        //Regen
        if (GameManager.Instance.playerInfo.xpCurrency >= UpgradeLevel_Regen * 150 + 250 && UpgradeLevel_Regen < MAXUPGRADE)
        {
            Button_UpgradeRegen.interactable = true;
        }
        else
        {
            Button_UpgradeRegen.interactable = false;
        }

        if (UpgradeLevel_Regen >= MAXUPGRADE)
        {
            Text_SpNeedRegen.text = "MAX";
        }

        gameManager.SavePlayerData();
    }

    void UpdateStatsInOtherScripts()
    {
        // Each level adds 10% and Horn multiplies on top: level 3 with Horn 1 gives 1.3 * 2 = 2.6;
        // with no Horn key the second factor is 1.
        playerController.dmg_multiplier = (1 + PlayerPrefs.GetInt("Skill_0_lvl") * 0.1f) * (1 + PlayerPrefs.GetInt("Horn", 0));
        playerController.runSpeed_multiplier = 1 + PlayerPrefs.GetInt("Skill_1_lvl") * 0.1f;
        // Half a unit per level: level 4 gives 2, and level 0 gives 0.
        playerController.regenerationSpeed = PlayerPrefs.GetInt("Skill_4_lvl") * 0.5f;

        // Find all cooldown buttons and set their cooldown multiplier
        btnCd[] b = FindObjectsOfType<btnCd>();
        foreach (var item in b)
        {
            // Each dash level cuts cooldowns by 5%: level 2 gives 0.9, and level 10 gives 0.5.
            item.CD_multiplier = 1 - PlayerPrefs.GetInt("Skill_2_lvl") * 0.05f;
        }
    }

    public void BTN_UpgradeSkill(int index)
    {
        string skill = "Skill_" + index + "_lvl";

        // The price is read before the level rises, so going from level 2 to 3 costs 550. Funds
        // and the level cap are checked only by the button states that UpdateWindow sets.
        GameManager.Instance.playerInfo.xpCurrency -= PlayerPrefs.GetInt(skill) * 150 + 250;
        gameManager.AdsCounter("Shop");
        PlayerPrefs.SetInt(skill, PlayerPrefs.GetInt(skill) + 1);
    
        // The new level is already in PlayerPrefs, so the window and the multipliers both read it.
        UpdateWindow();
        UpdateStatsInOtherScripts();

        if (index == 3) gameManager.playerInfo.allyAmount += 1;

        FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player upgraded skill", index.ToString());
    }

    /// <summary>
    /// Trades 100 xpCurrency for one skill point; the analytics event is sent even when the
    /// purchase is refused.
    /// </summary>
    public void BTN_BuyExp()
    {
        if (gameManager.playerInfo.xpCurrency >= 100)
        {
            LvlUP();
            gameManager.playerInfo.xpCurrency -= 100;
            UpdateWindow();
        }

        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Buy Exp for money");
    }

}
