/*
 * Runs one construction-site level. Start loads saved progress from PlayerPrefs, instantiates the
 * prefab for the saved current level, sets its score goal and timer, and opens paused with the
 * tutorial text. While unpaused, Update counts frames, ticks the countdown and checks the level's
 * win or lose rule on every 30th frame. Win turns remaining time into 0–3 stars, keeps the best
 * star count per level and saves progress. Both Win and Lose show their screen and pause by
 * setting Time.timeScale to zero.
 */
using UnityEngine;

public class gGame : MonoBehaviour {
	public Sprite[] stars;
	public string[] tutStr;
	int p_currentLevel = 1;
    int p_endedLevel;
    int p_maxLevel = 6;
    public int p_Score;
	int p_ScoreNeed;
    int p_Money;
	public bool moveTrans = true;
	public bool m_moveUp = true;
    public int p_Time;
	int p_TimeNeed;
	int p_levelStars;
	float myTimer;
	bool pause;
    public GameObject[] level;
    public GameObject player;
    int tt;
	public float moveUp;
	public float moveDown;
	public float moveRot;
    public GameObject screenGame, screenPause, screenWin, screenLose, screenTut;
    public GameObject textScore, textTime;
	public float m_lpedal;
	public float m_rpedal;
	public float m_wheel;
    
    void Start () {
		// Keeps the device screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		LoadPlayerData();	
		LoadLevel(p_currentLevel);
		// The score loaded from PlayerPrefs is discarded here, so every level starts at zero.
		p_Score = 0;
		// Levels 1 and 4 keep p_ScoreNeed at 0; they are won by clearing all "Uroz"-tagged objects
		// instead.
		p_TimeNeed = 300;
		myTimer = p_TimeNeed;

		if(p_currentLevel == 2){
			p_ScoreNeed = 185;	
		}
		if(p_currentLevel == 3){
			p_ScoreNeed = 200;	
		}
		if(p_currentLevel == 5){
			p_ScoreNeed = 125;
		}
		if(p_currentLevel == 6){
			p_ScoreNeed = 250;
			p_TimeNeed = 240;
			myTimer = p_TimeNeed;
			textTime.SetActive(true);
		}
        Debug.Log("p_currentLevel@");
        Debug.Log(p_currentLevel);  

        if (p_currentLevel == 2 || p_currentLevel == 3 || p_currentLevel == 5 || p_currentLevel == 6){
				textScore.GetComponent<UnityEngine.UI.Text>().text = "Score: " + p_Score.ToString()+"/"+p_ScoreNeed.ToString();
		} else {
				textScore.GetComponent<UnityEngine.UI.Text>().text = "Score: " + p_Score.ToString();
		}
		// The level starts frozen on the tutorial screen until something calls SetPause(false).
		SetPause(true);	
		Tutorial();
	}
	void Tutorial(){
		screenTut.transform.FindChild("Title").GetComponent<UnityEngine.UI.Text>().text = "LEVEL "+p_currentLevel.ToString();
		screenTut.transform.FindChild("TitleSh").GetComponent<UnityEngine.UI.Text>().text = "LEVEL "+p_currentLevel.ToString();
		// tutStr is indexed from zero, so it needs at least as many entries as the current level
		// number.
		screenTut.transform.FindChild("Txt").GetComponent<UnityEngine.UI.Text>().text = tutStr[p_currentLevel-1];
		screenTut.transform.FindChild("TxtSh").GetComponent<UnityEngine.UI.Text>().text = tutStr[p_currentLevel-1];
	}
	
	void Update () {
		if(!pause){
            // Frame counter used to throttle the text refresh (every 5 frames) and the rule checks
            // (every 30 frames).
            tt++;
			TimerUpd();
            this.PlayerController();
			CheckGameRules(p_currentLevel);
		}
	}
	void TimerUpd(){
		if(p_currentLevel == 6){
			myTimer -= Time.deltaTime;
			if(myTimer <= 0){
				myTimer = 0;
			}

			if(tt % 5 == 0){
				p_Time = (int)myTimer;
				// Shows whole seconds and hundredths, e.g. myTimer 123.456 gives "123:45".
				string s = p_Time.ToString()+":"+((int)((myTimer % 1) * 100)).ToString();
				
				textTime.GetComponent<UnityEngine.UI.Text>().text = "Time: " + s;
			}
		} else {
			// Levels without a visible timer still count down from 300 seconds, because p_Time
			// drives the star rating in Win.
			myTimer -= Time.deltaTime;

			if(myTimer <= 0){
				myTimer = 0;
			}		
			if(tt % 5 == 0){
				p_Time = (int)myTimer;
			}
		}
	}
	void CheckGameRules(int id){
		// Because the check waits on tt modulo 30, a win or loss can register up to 29 frames
		// late.
		if(tt%30 == 0){
			if(id == 1){
				if(GameObject.FindGameObjectsWithTag("Uroz").Length == 0){
                    Debug.Log("Level 1 completed");
                    Win();
				}
			}
			if(id == 2){
				if(p_Score >= p_ScoreNeed){
                    Debug.Log("Level 2 completed");
                    Win();
				}
			}
			if(id == 3){
				if(p_Score >= p_ScoreNeed){
                    Debug.Log("Level 3 completed");
                    Win();
				}
				// Level 3 is lost when car1's route index, advanced by gPoint checkpoints, reaches
				// 32.
				if(GameObject.Find("car1").GetComponent<CarController>().botPoint == 32){
					Lose();
				}
			}
			if(id == 4){
				if(GameObject.FindGameObjectsWithTag("Uroz").Length == 0){
                    Debug.Log("Level 4 completed");
                    Win();
				}
			}
			if(id == 5){
				if(p_Score >= p_ScoreNeed){
                    Debug.Log("Level 5 completed");
                    Win();
				}
			}
			if(id == 6){
				if(p_Score >= p_ScoreNeed && p_Time > 0){
                    Debug.Log("Level 6 completed");
                    Win();
				}
				// In level 6 a zero timer means a loss, and the win check above also requires
				// p_Time above zero.
				if(p_Time <= 0){
					Lose();
				}
			}				
		}
	}
	public int GetLevel(){
		return p_currentLevel;
	}
	
	public void AddScore(int score){
		p_Score += score;
		Debug.Log(p_Score);
		if(p_currentLevel == 2 || p_currentLevel == 3 || p_currentLevel == 5 || p_currentLevel == 6){
			textScore.GetComponent<UnityEngine.UI.Text>().text = "Score: " + p_Score.ToString()+"/"+p_ScoreNeed.ToString();
		} else {
			textScore.GetComponent<UnityEngine.UI.Text>().text = "Score: " + p_Score.ToString();
		}
	}

    void PlayerController () {

    }
	
    void LoadLevel(int id){
        // Converts the 1-based level number to an array index; if the index is past the end of
        // level, nothing is spawned.
        id--;
		if(level.Length > id){
            Instantiate(level[id], Vector3.zero, Quaternion.Euler(Vector3.zero));
		} 
	}
	
	public void LoadMenu(){
		SetPause(false);
		// Both menu buttons load build scene 1, while ReloadLevel loads scene 2.
		Application.LoadLevel(1);
    }
	
	public void LoadLevelsMenu(){
		SetPause(false);
		Application.LoadLevel(1);
    }
	public void ReloadLevel(){
		SetPause(false);
		Application.LoadLevel(2);
	}
	
	void Win(){
        Debug.Log("Finished level:");
		if(p_currentLevel > p_endedLevel){
			p_endedLevel = p_currentLevel;
		}
        Debug.Log(p_currentLevel);
		// Stars come from seconds left: e.g. 120 gives 3, 85 gives 2, 60 gives 1 and 50 or less
		// gives 0, so stars needs four sprites.
		if(p_Time > 100){
			p_levelStars = 3;
		} else if(p_Time > 70){
            p_levelStars = 2;
		} else if(p_Time > 50){
            p_levelStars = 1;
		} else {
			p_levelStars = 0;
		}		
		GameObject ob = screenWin.transform.FindChild("stars").gameObject;
		if(ob != null){
			ob.GetComponent<UnityEngine.UI.Image>().sprite = stars[p_levelStars];
		}
		
		SetLevelStar(p_levelStars);
		SavePlayerData();
		screenWin.SetActive(true);
		screenPause.SetActive(false);
		screenGame.SetActive(false);
		SetPause(true);
	}

	void Lose(){
		Debug.Log("losed level:");
		Debug.Log(p_currentLevel);
		screenWin.SetActive(false);
		screenPause.SetActive(false);
		screenGame.SetActive(false);
		screenLose.SetActive(true);
		SetPause(true);
	}

	/// <summary>
	/// Freezing Time.timeScale also stops Time.deltaTime-based movement in every other script.
	/// </summary>
	public void SetPause(bool state){
		pause = state;
		if(pause){
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	public bool isPaused(){
		return pause;
	}

	/// <summary>
	/// Returns 0 when the level has no saved stars yet.
	/// </summary>
	int GetLevelStar(){
		int stars = 0;
		string sn = "lvl" + p_currentLevel.ToString();
		if(PlayerPrefs.HasKey(sn)){
			stars = PlayerPrefs.GetInt(sn);
		}
		return stars;
	}

	void SetLevelStar(int stars){
		int sint = 0;
		string sn = "lvl" + p_currentLevel.ToString();
		if(PlayerPrefs.HasKey(sn)){
			sint = PlayerPrefs.GetInt(sn);
			// Only a better result is stored: with 2 saved, a new 1 leaves 2 in place.
			if(sint < stars){
				PlayerPrefs.SetInt(sn, stars);
				Debug.Log("saved stars: ");
				Debug.Log(stars);
			}
		} else {
			PlayerPrefs.SetInt(sn, stars);
			Debug.Log("saved stars: ");
			Debug.Log(stars);
		}
	}
	
	
	/// <summary>
	/// Missing keys leave the defaults, so a fresh install starts at level 1.
	/// </summary>
	void LoadPlayerData(){
		if(PlayerPrefs.HasKey("pclevel")){
			p_currentLevel = PlayerPrefs.GetInt("pclevel");
		}
		if(PlayerPrefs.HasKey("pelevel")){
			p_endedLevel = PlayerPrefs.GetInt("pelevel");
		}
		if(PlayerPrefs.HasKey("pscore")){
			p_Score = PlayerPrefs.GetInt("pscore");
		}
		if(PlayerPrefs.HasKey("pmoney")){
			p_Money = PlayerPrefs.GetInt("pmoney");
		}			
	}
	
	void SavePlayerData(){
		// The current level is written back unchanged; only p_endedLevel records the highest level
		// won.
		PlayerPrefs.SetInt("pclevel",p_currentLevel);
		PlayerPrefs.SetInt("pelevel",p_endedLevel);
		PlayerPrefs.SetInt("pscore",p_Score);
		PlayerPrefs.SetInt("pmoney",p_Money);
		PlayerPrefs.Save();
		
		
	}

}
