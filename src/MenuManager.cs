/*
 * Runs the menu scene. It loads level progress, hides the lock overlays for opened levels, and
 * shows either the mode panel or the level list according to the "lvls" flag that
 * GameManager.LoadMenu writes. It starts the game scene for a chosen level or for survival mode by
 * writing LevelCurrent and GAMEMODE, which GameManager reads on load. After ads report loaded, it
 * waits five real seconds, hides the loading text and shows the "startgame" placement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

    #region Objects/Vars

    public GameObject textLoading;
    public GameObject not;
    public GameObject modes;
    public GameObject lvls;


    public PlayerData playerInfo;

    /// <summary>
    /// With MaxOpenLevel 3, the loop hides locked[1] and locked[2]. locked[0] is never touched, and
    /// the array needs at least MaxOpenLevel entries.
    /// </summary>
    public GameObject[] locked;

    [System.Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int GAMEMODE;
    }

    #endregion


    #region Save/Load
    void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("GAMEMODE", playerInfo.GAMEMODE);
    }
    #endregion
    /// <summary>
    /// A level above MaxOpenLevel is ignored. An opened level sets GAMEMODE to 0 and makes the
    /// chosen level current before the game scene loads.
    /// </summary>
    public void LoadLevel(int levelID)
    {
        if (levelID <= PlayerPrefs.GetInt("MaxOpenLevel", 1))
        {
            PlayerPrefs.SetInt("lvls", 0);
            playerInfo.GAMEMODE = 0;
            playerInfo.LevelCurrent = levelID;
            SavePlayerData();
            textLoading.SetActive(true);
            Debug.Log("Level " + levelID + " loaded");
            Application.LoadLevel("game");

        }
    }

    /// <summary>
    /// Survival mode only changes GAMEMODE to 1 and keeps the saved LevelCurrent.
    /// </summary>
    public void LoadSurvival()
    {
        Debug.Log("SURVIVAL MODE ACTIVATED");
        playerInfo.GAMEMODE = 1;
        SavePlayerData();
        textLoading.SetActive(true);
        Application.LoadLevel("game");
        LANRIDORFlurry.Instance.pSetEventStr("Start Mode Survival");
    }

    #region Menu
    void Start () {
        LoadPlayerData();
        int modeLoad = PlayerPrefs.GetInt("lvls", 0);
        if (modeLoad == 0)
        {
            modes.SetActive(true);
            lvls.SetActive(false);
        }
        else
        {
            modes.SetActive(false);
            lvls.SetActive(true);
        }
        // The flag is cleared after it is read, so later menu visits show the mode panel unless
        // LoadMenu sets it again.
        PlayerPrefs.SetInt("lvls", 0);
        textLoading.SetActive(true);

        GBNHZinit.AddOnLoadListener(OnAdsLoaded);
    }

    void OnAdsLoaded(bool ok) {
        StartCoroutine(AdsWaiter());
    }

    /// <summary>
    /// Real-time waiting keeps the delay running even when the time scale is 0.
    /// </summary>
    IEnumerator AdsWaiter()
    {
        yield return new WaitForSecondsRealtime(5);
        textLoading.SetActive(false);
        GBNHZshow.Show("startgame");
    }

    /// <summary>
    /// Removing the listener keeps the ad callback from reaching this manager after it is
    /// destroyed.
    /// </summary>
    void OnDestroy() {
        GBNHZinit.RemoveOnLoadListener(OnAdsLoaded);
    }
    #endregion
    void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("LevelCurrent"))
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        if (PlayerPrefs.HasKey("LevelEnded"))
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");

        if (PlayerPrefs.HasKey("GAMEMODE"))
            playerInfo.GAMEMODE = PlayerPrefs.GetInt("GAMEMODE");

        int maxOpenLevel = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        // If LevelCurrent is 5 and the stored maximum is 3, the maximum becomes 5 and is saved; a
        // lower LevelCurrent never lowers it.
        if (playerInfo.LevelCurrent >= maxOpenLevel)
        {
            maxOpenLevel = playerInfo.LevelCurrent;
            PlayerPrefs.SetInt("MaxOpenLevel", maxOpenLevel);
        }
        for (int i = 1; i < maxOpenLevel; i++)
        {
            locked[i].SetActive(false);
        }
    }

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
}
