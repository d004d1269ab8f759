/*
 * Runs one game session. Instance finds or creates the single GameManager. Awake loads saved
 * progress from PlayerPrefs into playerInfo and into the PlayerController on the same object.
 * Update keeps the HUD currency and XP bar current and resumes time whenever it is frozen while
 * isPause is false. Win, Lose and the level-change methods switch screens and save progress before
 * loading the "menu" or "game" scene. The "lvls", "LevelCurrent", "GAMEMODE" and "MaxOpenLevel"
 * keys are shared with MenuManager.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

    private static GameManager _instance;
    /// <summary>
    /// Returns the cached manager, else the first one found in the scene, else a new object named
    /// GameManager with this component added; the new one has no screens or texts assigned.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
                if (_instance == null)
                {
                    GameObject singleton = new GameObject("GameManager");
                    _instance = singleton.AddComponent<GameManager>();
                }
            }
            return _instance;
        }
    }

    #region Objects/Vars

    #region System

    public enum GameState { Play, Pause, Win, Lose };

    /// <summary>
    /// Read from the "tutor" key; it stays 0 until SaveTutor writes 1, and while it is 0
    /// LoadPlayerData shows totObj and pauses.
    /// </summary>
    private int tutor;

    #endregion

    public GameObject screenGame;
    public GameObject screenPause;
    public GameObject screenWin;
    public GameObject screenLose;
    public GameObject TextTowerAttack;
    public GameObject bntGold;

    public GameState gameState = GameState.Play;

    public GameObject PL;

    public string gameURL;

    public Text CurrentLoseMoney;

    /// <summary>
    /// Update only keeps a zero time scale while this is true, so any code that freezes time must
    /// also set it.
    /// </summary>
    public bool isPause = false;

    /// <summary>
    /// Set by SetJoy; nothing else in this class reads it.
    /// </summary>
    public Vector2 JoyPos;

    private int pauseCounter = 0;

    private int mapCounter = 0;

    private int shopCounter = 0;

    #endregion

    void Awake()
    {
        ChangeState("Play");
        LoadPlayerData();
        PlayerController.Instance.PlayerHunterModeOff();
    }
    public void IsPauseTrue()
    {
        isPause = true;
    }
    public void IsPauseFalse()
    {
        isPause = false;
    }
    public void SetJoy(Vector2 v)
    {
        JoyPos = v;
    }


    #region InGame-Menu

    /// <summary>
    /// LoadPlayerData and SavePlayerData move several of these fields to and from PlayerPrefs keys
    /// of the same names.
    /// </summary>
    [System.Serializable]
    public struct PlayerData
    {
        public int XP;
        public int PLEVEL;
        public int PHEALTH;
        public int PENERGY;
        public int PFOOD;

        public int MyAlly;
        public int MyChildren;
        public int allyAmount;
        public int childAmount;
        public int xpCurrency;
        public int LevelCurrent;
        public int LevelEnded;
        public int GameMode;
    }
    public PlayerData playerInfo;

    public UnityEngine.UI.Text CurrencyText;
    public UnityEngine.UI.Image xpBar;

    #endregion
    #region Totem
    public GameObject totObj;
    #endregion
    #region ADS
    

    #endregion
    #region PlayerSkins
    PlayerType playerType;
    #endregion

    /// <summary>
    /// The XP bar fills toward 250 + 250 * PLEVEL, so at PLEVEL 1 with XP 250 the fill is 250 / 500
    /// = 0.5; Image clamps values above the threshold to a full bar.
    /// </summary>
    void Update()
    {
        // This undoes a frozen time scale left by any code that did not also set isPause, and
        // brings sound back to full volume.
        if (Time.timeScale == 0 && isPause == false)
        {
            Time.timeScale = 1;
            AudioListener.volume = 1f;
        }

        CurrencyText.text = playerInfo.xpCurrency.ToString();
        xpBar.fillAmount = (float)playerInfo.XP / (250 + playerInfo.PLEVEL * 250);
    }

    /// <summary>
    /// Maps "Pause" to the "pause" placement and "Shop" to the "upgrade" placement; any other
    /// string shows nothing.
    /// </summary>
    public void AdsCounter(string type)
    {
        if (type == "Pause")
            GBNHZshow.Show("pause");
        else if (type == "Shop")
            GBNHZshow.Show("upgrade");
    }

    /// <summary>
    /// Only "Play" sets the time scale back to 1; the other three states freeze time and set
    /// isPause. An unknown string logs a warning and leaves the state unchanged.
    /// </summary>
    public void ChangeState(string state)
    {
        switch (state)
        {
            case "Play":
                gameState = GameState.Play;
                Time.timeScale = 1;
                isPause = false;
                break;
            case "Pause":
                gameState = GameState.Pause;
                Time.timeScale = 0;
                isPause = true;
                break;
            case "Win":
                gameState = GameState.Win;
                Time.timeScale = 0;
                isPause = true;
                break;
            case "Lose":
                gameState = GameState.Lose;
                Time.timeScale = 0;
                isPause = true;
                break;
            default:
                Debug.LogWarning("STATE NOT FOUND!");
                break;
        }

    }
    /// <summary>
    /// Writes the "lvls" flag as 0 for 0 and as 1 for any other value. MenuManager.Start reads it
    /// to show the mode panel or the level list. The time scale is reset before loading because
    /// Time.timeScale carries over into the next scene.
    /// </summary>
    public void LoadMenu(int lvls)
    {
        if(lvls == 0)
        {
            PlayerPrefs.SetInt("lvls", 0);
            SavePlayerData();
            Time.timeScale = 1;
            Application.LoadLevel("menu");
        }
        else
        {
            PlayerPrefs.SetInt("lvls", 1);
            SavePlayerData();
            Time.timeScale = 1;
            Application.LoadLevel("menu");
        }
    }


    /// <summary>
    /// Deletes currency, gold, upgrade, skill, skin-coin and nest keys and then reloads the game
    /// scene, so LoadPlayerData starts from defaults (xpCurrency 0, stat maxima 100). Keys not
    /// listed here, such as LevelCurrent, XP and PLEVEL, are kept.
    /// </summary>
    public void LevelRestart()
    {
        PlayerPrefs.DeleteKey("xpCurrency");
        PlayerPrefs.DeleteKey("currentGold");
        PlayerPrefs.DeleteKey("healthLvl");
        PlayerPrefs.DeleteKey("agilityLvl");
        PlayerPrefs.DeleteKey("foodLvl");
        PlayerPrefs.DeleteKey("waterLvl");
        PlayerPrefs.DeleteKey("Skill_0_lvl");
        PlayerPrefs.DeleteKey("Skill_1_lvl");
        PlayerPrefs.DeleteKey("Skill_2_lvl");
        PlayerPrefs.DeleteKey("Skill_3_lvl");
        PlayerPrefs.DeleteKey("Skill_4_lvl");
        PlayerPrefs.DeleteKey("CustomSkinCoin0");
        PlayerPrefs.DeleteKey("CustomSkinCoin1");
        PlayerPrefs.DeleteKey("CustomSkinCoin2");
        PlayerPrefs.DeleteKey("CustomSkinCoin3");
        PlayerPrefs.DeleteKey("CustomSkinCoin4");
        PlayerPrefs.DeleteKey("Nest (9)");
        PlayerPrefs.DeleteKey("Nest (8)");
        PlayerPrefs.DeleteKey("Nest (7)");
        PlayerPrefs.DeleteKey("Nest (6)");
        PlayerPrefs.DeleteKey("Nest (5)");
        PlayerPrefs.DeleteKey("Nest (4)");
        PlayerPrefs.DeleteKey("Nest (3)");
        PlayerPrefs.DeleteKey("Nest (2)");
        PlayerPrefs.DeleteKey("Nest (1)");
        PlayerPrefs.DeleteKey("Nest");
        Time.timeScale = 1;
        Application.LoadLevel("game");
    }

    /// <summary>
    /// Advances LevelCurrent unless it is already 10, so at level 10 the same level is reloaded, or
    /// Win has already advanced it.
    /// The second save stores the advanced value.
    /// </summary>
    public void LevelNext()
    {
        if (playerInfo.LevelCurrent != 10 && gameState != GameState.Win)
        {
            SavePlayerData();
            playerInfo.LevelCurrent++;
        }
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel("game");
    }

    /// <summary>
    /// Winning level 3 sets LevelEnded to 3 and LevelCurrent to 4. SavePlayerData then raises
    /// MaxOpenLevel to 4 if it was lower, which unlocks that level in the menu; winning level 10 keeps
    /// it current. isPause keeps the world frozen under the win screen. ADS_Timer stores
    /// Time.time modulo 180, a value from 0 up to but not including 180.
    /// </summary>
    public void Win()
    {
        playerInfo.LevelEnded = playerInfo.LevelCurrent;
        if (playerInfo.LevelCurrent < 10)
            playerInfo.LevelCurrent++;
        SavePlayerData();
        gameState = GameState.Win;
        Time.timeScale = 0;
        isPause = true;
        screenGame.SetActive(false);
        screenWin.SetActive(true);
        PlayerPrefs.SetFloat("ADS_Timer", Time.time % 180);
        // ВЫПОЛНЯЕТ ДЕЙСТВИЯ ПРИ ПОБЕДЕ
    }
    /// <summary>
    /// Logs the loss and shows the "lose" placement. It then sets isPause without changing the time
    /// scale and sets the totem score to current currency plus 100. GameObject.Find throws if no
    /// object named soundWin exists.
    /// </summary>
    public void Lose()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Lose Level Survival");
        GBNHZshow.Show("lose");
        gameState = GameState.Lose;
        isPause = true;
        PlayerController.Instance.scoresTotem = playerInfo.xpCurrency + 100;
        Debug.Log("Lose");
        screenGame.SetActive(false);
        screenLose.SetActive(true);
        GameObject.Find("soundWin").GetComponent<AudioSource>().mute = true;
    }

    #region SaveLoad

    /// <summary>
    /// Fields read behind HasKey keep their current values when the key is missing. The others fall
    /// back to 0 or to the default given. A PlayerController and an UpgradeManager must be on this
    /// same object.
    /// </summary>
    public void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("currentGold"))
            PlayerController.Instance.goldCurrent = PlayerPrefs.GetInt("currentGold");
        if (PlayerPrefs.HasKey("LevelCurrent"))
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        if (PlayerPrefs.HasKey("LevelEnded"))
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        if (PlayerPrefs.HasKey("GAMEMODE"))
            playerInfo.GameMode = PlayerPrefs.GetInt("GAMEMODE");
        if (!PlayerPrefs.HasKey("xpCurrency"))
        {
            PlayerPrefs.SetInt("xpCurrency", 0);
        }
        playerInfo.XP = PlayerPrefs.GetInt("XP");
        playerInfo.allyAmount = PlayerPrefs.GetInt("allyAmount");
        playerInfo.childAmount = PlayerPrefs.GetInt("childAmount");
        playerInfo.MyAlly = PlayerPrefs.GetInt("MyAlly");
        playerInfo.MyChildren = PlayerPrefs.GetInt("MyChildren");
        playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL", 1);
        playerInfo.xpCurrency = PlayerPrefs.GetInt("xpCurrency");
        playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY", 50);
        tutor = PlayerPrefs.GetInt("tutor", 0);
        // The kill counters are reset to 0 on every load.
        PlayerPrefs.SetInt("DogKills", 0);
        PlayerPrefs.SetInt("RavenKills", 0);
        // Each stat maximum is 100 + 20 * its upgrade level, for example healthLvl 3 gives 160.
        // The current value is then filled to that maximum.
        GetComponent<PlayerController>().healthMax = 100 + 20 * PlayerPrefs.GetInt("healthLvl");
        GetComponent<PlayerController>().healthCurrent = GetComponent<PlayerController>().healthMax;
        GetComponent<PlayerController>().foodMax = 100 + 20 * PlayerPrefs.GetInt("foodLvl");
        GetComponent<PlayerController>().foodCurrent = GetComponent<PlayerController>().foodMax;
        GetComponent<PlayerController>().energyMax = 100 + 20 * PlayerPrefs.GetInt("agilityLvl");
        GetComponent<PlayerController>().energyCurrent = GetComponent<PlayerController>().energyMax;
        // Regeneration grows by 0.5 per level, for example Skill_4_lvl 4 gives 2.
        GetComponent<PlayerController>().regenerationSpeed = 0.5f * PlayerPrefs.GetInt("Skill_4_lvl"); 
        // A tutor value of 0 means the tutorial has not been saved as done, so totObj is shown and
        // the game pauses.
        if (tutor == 0)
        {
            totObj.SetActive(true);
            ChangeState("Pause");
        }
        else
        {
            totObj.SetActive(false);
            ChangeState("Play");
        }


        // Skill_0_lvl adds 10 percent per level and Horn is used as a whole multiplier, so
        // Skill_0_lvl 5 with Horn 1 gives 1.5 * 2 = 3.
        GetComponent<PlayerController>().dmg_multiplier = (1 + PlayerPrefs.GetInt("Skill_0_lvl", 0) / 10f) * (1 + PlayerPrefs.GetInt("Horn", 0));
    }
    /// <summary>
    /// Marks the tutorial as done. If "money" is still 0 and the grant component is enabled, the
    /// grant runs once; getMoney sets "money" to 100, so later calls skip it. PlayerPrefs.Save then
    /// writes everything to disk.
    /// </summary>
    public void SaveTutor()
    {
        PlayerPrefs.SetInt("tutor", 1);
        int moneyForTest = PlayerPrefs.GetInt("money",0);

        if(moneyForTest == 0 && GetComponent<IfYouBuyItIGiveYouMoney>().enabled == true)
        {
            GetComponent<IfYouBuyItIGiveYouMoney>().getMoney();
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// LevelCurrent is saved before MaxOpenLevel is raised, and MaxOpenLevel only ever goes up.
    /// Upgrade values are saved by the UpgradeManager on this object.
    /// </summary>
    public void SavePlayerData()
    {
        PlayerPrefs.SetInt("currentGold", PlayerController.Instance.goldCurrent);
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);

        PlayerPrefs.SetInt("MyChildren", playerInfo.MyChildren);
        PlayerPrefs.SetInt("MyAlly", playerInfo.MyAlly);
        PlayerPrefs.SetInt("allyAmount", playerInfo.allyAmount);
        PlayerPrefs.SetInt("childAmount", playerInfo.childAmount);

        PlayerPrefs.SetInt("XP", playerInfo.XP);
        PlayerPrefs.SetInt("PLEVEL", playerInfo.PLEVEL);
        PlayerPrefs.SetInt("xpCurrency", playerInfo.xpCurrency);

        GetComponent<UpgradeManager>().SavePP();
        int maxLevel = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        if (playerInfo.LevelCurrent > maxLevel)
            PlayerPrefs.SetInt("MaxOpenLevel", playerInfo.LevelCurrent);
    }
    #endregion

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
}
