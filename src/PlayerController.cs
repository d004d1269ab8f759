/*
 * Runs the player's survival loop: health, energy and food bars, switching between walking and
 * flying, attacks, turbo, levelling, and death and respawn. Awake places the player, loads saved
 * data through the GameManager on the same object and fills the stats; Start caches the
 * FlyingControl and WalkingControl and begins on the ground. Each frame Update ticks the timers,
 * the HUD and the death check, then calls UpdateStats only while the game state is Play. Fly,
 * Ground and PlayerTurbo all work on fc.flyingSpeed, with savedFlyingSpeed holding the flying
 * value while grounded. The food and melee actions read the target that PTC and PTCBack last
 * recorded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public bool isNesting;

    public bool isNonFood = true;

    /// <summary>
    /// Factor for fc.flyingSpeed while turbo is active; Update divides by it again when the turbo
    /// expires, so both sides must use the same value.
    /// </summary>
    private const float TURBO_MULTIPLIER = 2.3f;

    private static PlayerController _instance;

    public PlayerType playerType;

    /// <summary>
    /// Set on the frame health first reaches zero so gm.Lose runs only once; the death coroutine
    /// clears it after the respawn fade.
    /// </summary>
    private bool oneDeath;

    public GameObject player;
    public GameObject textLoading;

    public float runSpeed;
    public float runSpeed_multiplier = 1f;
    public float runSpeed_multiplierBefore;
    public float speedFocus;
    public float turnSpeed;
    public float attackSpeed;
    public Transform trForward;
    public Transform trCenter;
    public int scoresToNewLife;
    #region total
    public Text textTotem;
    public int scoresTotem;
    public bool isGround;
    public GameObject btnGRND;
    public GameObject btnFly;
    public GameObject btnTurbo;
    public GameObject btnAttack;
    public GameObject TurboBottom;
    public float speedTimer; //attack speed
    public GameObject textDeath;
    public GameObject trails;
    #endregion

    public int SkinCurrent;
    public float healthMax; //hp max
    public float healthCurrent; //hp current
    public float energyMax;
    public float energyCurrent;
    public float foodMax;
    public float foodCurrent;
    public float timeTurbo;
    public float timeTurboMax;

    public float regenerationSpeed = 1f;
    public float dmg_multiplier = 1f;

    public float timeLeft = 20f;
    public float timeLeftt;
    public float timeFromDamage;
    public float timeToShowAds;
    public float LoadTime = 1f;

    public bool isADS;
    public bool isTurbo;
    public bool isAnimator;
    int hpCheck;
    public int Damage;
    public int defaultDamage;
    public int goldCurrent;
    public Image barHealth;
    public Image barEnergy;
    public Image barFood;
    public Image barFat;
    public int countAds;
    SP_upgradeMenu SP;
    public Text counterLEVEL;
    public PlayerTriggerCollider PTC;
    public PlayerTriggerCollider PTCBack;
    public GameObject btnFood;
    public Animator animator;
    public Animation animationCrow;
    public Text TEXTMISS;
    public Text TEXTINFO;
    public Text textGold;

    Vector3 trforlocalscale;

    GameManager gm;
    
    
    float maxspeed;
    float eattimer;
    float XPtimer;
    
    float eatf;
    float XPf;
    float attacktimer;
    float attackf;
    float attackfBack;
    float attackfull;
    float tenergy;
    bool swimbool;
    float t;
    float energyTimer;
    /// <summary>
    /// Shared with GBNHZshow.StartInterval in Start; Update sets it back to true once
    /// timeFromDamage has run out.
    /// </summary>
    public GBNHZshowInterval.BoolWrapper allowedShowIntervalAds = new GBNHZshowInterval.BoolWrapper(true);
    float regenerationTimer;
    float trft;
    float oot;

    /// <summary>
    /// Flying speed stored by Ground and restored by Fly, so a landing and take-off pair keeps the
    /// previous airborne speed.
    /// </summary>
    float savedFlyingSpeed = 1;

    float jumpf;
    public float jumptimer;
    public bool inair;
	public Transform trJump;
    public float jumpSpeed;
    
    public fadeStats inHp;
    public fadeStats ibEn;
    public fadeStats inFd;
    public fadeStats inWt;
    public GameObject[] animals;
    public Button btnHeal;
    public Button btnSwipe;
    public Button btnBeckAttack;
    public GameObject btnDown;
    public Transform stPos;
    public GBNHZshow lanridor;
    public CharacterController controller;
    public Material[] botMaterials;
    public AudioClip fallAttackSound;
    public ProgressBar nestingBar;
    public Nest nearestNest;
    public GameObject nestButton;
    public int currentWofs;
    public int currentEat;
    public int currentLevel;
    public int currentHair;
    public int currentBear;
    public int currentColor;
    public int currentHorse;
    public int currentChild;
    public int currentFox;
    public int currentStag;

    public bool isFly;

    private Vector3 vel;
    private bool isJump;
    public string[] stayAnims;
    public GameObject FadeDeath;
    public Image FaderImage;
    float alpha, times;
    bool bload;

    public static PlayerController Instance
    {
        get
        {
            // If _instance hasn't been set yet, we grab it from the scene!
            // This will only happen the first time this reference is used.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<PlayerController>();
                if (_instance == null)
                {
                    // Fallback when no PlayerController exists in the scene; the new component has
                    // none of the inspector references filled in.
                    GameObject newGO = new GameObject("PlayerController");
                    _instance = newGO.AddComponent<PlayerController>();
                }
            }

            return _instance;
        }
    }

    public void CreateEggs() {
        nearestNest.CreateEggs();
    }

    public void SoundPlay(string s)
    {
        GameObject.Find(s).GetComponent<AudioSource>().Play();
    }

    public int GetPLEVEL()
    {
        return gm.playerInfo.PLEVEL;
    }

    public void SetPLEVEL(int x)
    {
        gm.playerInfo.PLEVEL = x;
    }
    public void SpellHeal()
    {
        // Costs 80 energy and restores half of healthMax, capped at the maximum: with healthMax
        // 100 and 70 health the sum is 120, clamped to 100.
        if (energyCurrent >= 80)
        {
            healthCurrent += healthMax / 2;
            energyCurrent -= 80;

            if (energyCurrent < 0)
                energyCurrent = 0;

            if (healthCurrent > healthMax)
                healthCurrent = healthMax;
        }

    }
    public void SpellBeckAttack()
    {
        // Allowed only while no eat, front-swipe or full attack timer is running. It costs 25
        // energy and hits whatever PTCBack last recorded as an Animal.
        if (eatf == 0 && attackf == 0 && attackfull == 0 && energyCurrent >= 25)
        {
            SoundPlay("soundPlayerAttack");
            energyCurrent -= 25;
            if (energyCurrent < 0)
                energyCurrent = 0;

            // attacktimer is 0.8 from Awake, so the 0.2 threshold below passes whenever
            // attacktimer keeps that value.
            attackfBack = attacktimer;

            if (attackfBack > 0.2f && PTCBack.coltag == "Animal")
            {
                if (PTCBack.colobj != null)
                {
                    // Double damage scaled by dmg_multiplier: Damage 10 with multiplier 1 removes
                    // 20 health.
                    PTCBack.colobj.GetComponent<BotController>().healthCurrent -= Damage * 2 * dmg_multiplier;
                }
                SoundPlay("soundPunch");
            }

            print("hey, set animator here");
        }
    }
    public void SpellSwipe()
    {
        // Costs 45 energy and sets attackf, which Update counts down. While attackf is above zero,
        // further swipes and back attacks are refused.
        if (energyCurrent >= 45 && eatf == 0 && attackf == 0)
        {
            SoundPlay("soundPlayerAttack");
            energyCurrent -= 45;
            if (energyCurrent < 0)
                energyCurrent = 0;

            attackf = attacktimer;

            if (attackf > 0.2f && PTC.coltag == "Animal")
            {
                if (PTC.colobj != null)
                {
                    PTC.colobj.GetComponent<BotController>().healthCurrent -= Damage * 2 * dmg_multiplier;
                }
                SoundPlay("soundPunch");
            }

            print("hey, set animator here");
            // Lunges the player forward at attackSpeed, whether or not a target was hit.
            player.GetComponent<Rigidbody>().velocity = (player.transform.forward) * attackSpeed;

        }
    }

    public void Fly() 
    {
        // Take-off is refused while nesting.
        if (Instance.isNesting)
        {
            return;
        }
        
        playerType = PlayerType.Bird;
        StartCoroutine(ChangeFlyingState(false));
        if (isAnimator)
        {
            animator.SetBool("Landing", true);
        }
        else
        {
            animationCrow.Play("fly");
        }

        // Restores the speed that Ground saved before it slowed flight to 0.3.
        fc.flyingSpeed = savedFlyingSpeed;
    }
    public void Ground() 
    {
        playerType = PlayerType.Ground;
        StartCoroutine(ChangeFlyingState(true));
        if (isAnimator)
        {
            animator.SetBool("Landing", false); 
        }
        else
        {
            animationCrow.Play("Crow");
        }

        // The current speed is saved before it is overwritten, so a turbo-boosted value is carried
        // into savedFlyingSpeed; Update later divides that saved value when the turbo ends.
        savedFlyingSpeed = fc.flyingSpeed;
        fc.flyingSpeed = 0.3f;
    }

    private IEnumerator ChangeFlyingState(bool isGrounded)
    {
        // Buttons and controllers switch 0.6 s after the animation starts. If Fly and Ground are
        // called within that window, both coroutines run and the one that finishes last decides
        // the state.
        yield return new WaitForSeconds(0.6f);
        isGround = isGrounded;
        btnTurbo.SetActive(!isGrounded);
        btnFly.SetActive(isGrounded);
        // Exactly one of the flying and walking controllers is left enabled and active.
        fc.enabled = !isGrounded;
        fc.active = !isGrounded;
        wc.enabled = isGrounded;
        wc.active = isGrounded;
    }
	
	public void PlayerHunterModeOn()
	{	
		isHunting = true;
		
		// Index 0 of botMaterials turns blue and every other material turns red;
		// PlayerHunterModeOff resets them all to white.
		for(int i = 0; i <botMaterials.Length; i++)
		{
			if (i > 0)
			{
				botMaterials[i].color = Color.red;
			}
			else
			{
				botMaterials[i].color = Color.blue;
			}
		}
	}
	public void PlayerHunterModeOff()
	{
		isHunting = false;

		for(int i = 0; i <botMaterials.Length; i++)
		{
			botMaterials[i].color = Color.white;
		}
	}
	
	public void PlayerFall(GameObject target)
	{
		player.GetComponent<AudioSource>().clip = fallAttackSound;
		player.GetComponent<AudioSource>().Play();
		// Hands the target to FlyingControl's fall handling and costs 10 energy, floored at zero.
		player.GetComponent<FlyingControl> ().fallObject = target;
		player.GetComponent<FlyingControl> ().fall = true;
		energyCurrent = Mathf.Max (0, energyCurrent - 10);
	}
	public void PlayerAttack()
	{
		// The weapon trigger calls OnTriggered for each enemy it touches while active, dealing the
		// current Damage through NewBotController.TakeDamage.
		weaponTrigger.act = OnTriggered;
		weaponTrigger.gameObject.SetActive (true);
		
		if(isAnimator)
		{
            animator.SetTrigger ("Attack");
		}
		else
		{
			animationCrow.Play ("attack");
		}
		
		energyCurrent = Mathf.Max (0, energyCurrent - 5);
	}
	void OnTriggered(GameObject enemy)
	{
		enemy.GetComponent<NewBotController> ().TakeDamage (Damage);
	}
	public void PlayerTurbo()
	{
		// Only works off the ground. Each press refills timeTurbo, but the speed is multiplied
		// only when turbo is not already on, so repeated presses extend the boost without stacking
		// it: speed 10 becomes 23, not 52.9.
		if (playerType != PlayerType.Ground)
		{
			energyCurrent = Mathf.Max (0, energyCurrent - 15);
			timeTurbo = timeTurboMax;
			if (!isTurbo)
				fc.flyingSpeed *= TURBO_MULTIPLIER;
			isTurbo = true;
			trails.SetActive (true);
		}
	}
	public void PlayerFood()
	{
		// Works only when the front trigger's last recorded object is food. It adds 10 food, which
		// Update clamps to foodMax, and clears the trigger so the same item is not eaten twice.
		if (PTC.coltag == "food")
		{
            animator.SetTrigger("Eat");
			Destroy(PTC.colobj);
			foodCurrent += 10;
			PTC.colobj = null;
			PTC.coltag = null;
			btnFood.SetActive(false);
		}
	}

    public bool isHunting;
    public FlyingControl fc;
    public WalkingControl wc;
    public WeaponTrigger weaponTrigger;
    public WanderingBotController currentBot;
    float XPforRun;
    int txt;
    bool ColliderCheck;
    bool EatfCheck;
    bool XPCheck;
    bool DestroyCheck;
    bool DestroyCheckXP;
    public bool isNektar;
    public bool isDew;
    Rigidbody rbpl;

    private void Start()
    {
        fc = player.GetComponent<FlyingControl>();
        wc = player.GetComponent<WalkingControl>();
        controller = GetComponent<CharacterController>();

        // Skill level from PlayerPrefs adds a thirtieth each: level 3 gives 0.6 + 0.1 = 0.7.
        runSpeed_multiplier = 0.6f + PlayerPrefs.GetInt("Skill_1_lvl") / 30f;

        // Starting on the ground also stores the inspector flying speed in savedFlyingSpeed for
        // the first Fly.
        Ground();

        // Snapshot of the inspector damage that Update restores whenever speedTimer is at zero.
        defaultDamage = Damage;
        timeLeftt = timeLeft;

        // Paired with StopInterval in OnDestroy.
        GBNHZshow.StartInterval("interval", allowedShowIntervalAds);
    }

    private void OnDestroy()
    {
        GBNHZshow.StopInterval("interval");
    }

    private void UpdateDebug()
    {
    }

    private void Awake()
    {
        SkinCurrent = PlayerPrefs.GetInt("SkinCurrent", 0);
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;
        jumptimer = 0.8f;
        maxspeed = runSpeed;
        trforlocalscale = trForward.localScale;

        // Collected once at start and read by Radar by index; animals spawned later are not
        // included.
        animals = GameObject.FindGameObjectsWithTag("Animal");
        player.GetComponent<Rigidbody>().useGravity = true;
        gm = GetComponent<GameManager>();

        if (!isAnimator)
        {
            animationCrow = GameObject.Find("raven").GetComponent<Animation>();
        }
        rbpl = player.GetComponent<Rigidbody>();

        eattimer = 2;
        XPtimer = 2;
        attacktimer = 0.8f;
        // Must run before the stats below are filled, because it supplies the PLEVEL and PENERGY
        // values they use.
        gm.LoadPlayerData ();

        // A death saved by Update's Lose path makes the next load restart the level and clear the
        // flag.
        if (PlayerPrefs.GetInt("Dead") == 1)
        {
            PlayerPrefs.SetInt("Dead", 0);
            GameManager.Instance.LevelRestart();
        }

        healthCurrent = healthMax;
        energyCurrent = energyMax;
        foodCurrent = foodMax;

        // Keeps the level at least 1; UpdateStats derives the XP threshold from it.
        if (gm.playerInfo.PLEVEL <= 1)
        {
            gm.playerInfo.PLEVEL = 1;
        }

        if (healthCurrent <= 0)
        {
            healthCurrent = healthMax;
            energyCurrent = gm.playerInfo.PENERGY;
            foodCurrent = foodMax;
            print("hey, set animator here");
            if (gm.playerInfo.PLEVEL <= 1)
            {
                gm.playerInfo.PLEVEL = 1;
            }
        }
    }

    public void NewLife()
    {
        StartCoroutine(death());
    }

    /// <summary>
    /// Respawns in steps: the sound and red fade after 0.3 s, full stats and resumed play after 0.1
    /// s more, then after 3.5 s the fade image is hidden and oneDeath is cleared so the next death
    /// is detected.
    /// </summary>
    IEnumerator death()
    {
        yield return new WaitForSeconds(0.3f);
        SoundPlay("soundRespawn");
        FadeDeath.GetComponent<FadeRed>().StartFade();

        yield return new WaitForSeconds(0.1f);
        healthCurrent = healthMax;
        energyCurrent = energyMax;
        foodCurrent = foodMax;
        PlayerPrefs.SetInt("Dead", 0);

        GameManager.Instance.screenGame.SetActive(true);
        gm.screenLose.SetActive(false);

        GameManager.Instance.gameState = GameManager.GameState.Play;
        // Restores normal time, which Update's turbo countdown does not depend on because it uses
        // unscaled time.
        Time.timeScale = 1;

        yield return new WaitForSeconds(3.5f);
        FadeDeath.GetComponent<Image>().enabled = false;
        oneDeath = false;

        LANRIDORFlurry.Instance.pSetEventKeyVal("Death", "Killed");
    }

    public void WINWIN()
    {
        SoundPlay("soundWin");
        GameObject.Find("GameMenu").SetActive(false);
        gm.Win();
    }

    public void AddGold()
    {
        isNonFood = true;

        // Dew gives 50 xpCurrency and nectar 75. Both can be paid in one call if both flags are
        // set, and each payment advances countAds, which wraps from 4 back to 0.
        if (isDew)
        {
            GameManager.Instance.playerInfo.xpCurrency += 50;
            isDew = false;
            SoundPlay("soundLvl");
            GameManager.Instance.bntGold.SetActive(false);
            countAds += 1;
            if (countAds >= 4)
            {
                countAds = 0;
            }
        }

        if (isNektar)
        {
            GameManager.Instance.playerInfo.xpCurrency += 75;
            isNektar = false;
            SoundPlay("soundLvl");
            countAds += 1;
            GameManager.Instance.bntGold.SetActive(false);
            if (countAds >= 4)
            {
                countAds = 0;
            }
        }
    }

    private void UpdateMissionCheck()
    {
    }
    
    private void Loading()
    {
        FaderImage.raycastTarget = true;
        times += 0.001f;
    }
    
    private void Update()
	{
        // Once this countdown reaches zero, interval ads are allowed again.
        timeFromDamage -= Time.deltaTime;

        if (timeFromDamage <= 0)
        {
            allowedShowIntervalAds.Value = true;
        }

        timeToShowAds += Time.deltaTime;
        // Shows an ad when the accumulated time reaches the configured interval delay, isADS is on
        // and the interval rate is positive, then restarts the count.
        if (timeToShowAds >= GBNHZinit.GetDelay("interval") && isADS == true && GBNHZinit.GetRate("interval") > 0)
        {
            GBNHZshow.ShowNow();
            timeToShowAds = 0f;
        }
        
        if (PTC.coltag == "food" && playerType == PlayerType.Ground)
        {
            btnFood.SetActive(true);
        }

        textGold.text = goldCurrent.ToString();


        // A grounded player falling faster than 3 units/s switches to flight, and the downward
        // speed is cut to 0.5.
        if (rbpl.velocity.y <= -3 && playerType == PlayerType.Ground)
        {
            Fly();
            rbpl.velocity = new Vector3(rbpl.velocity.x, -0.5f, rbpl.velocity.z);
        }

        if (isTurbo)
        {
            // Unscaled time keeps the turbo counting down even when Time.timeScale is 0.
            timeTurbo -= Time.unscaledDeltaTime;
            if ( timeTurbo <= 0)
            {
                trails.SetActive(false);
                // While grounded, the boosted speed sits in savedFlyingSpeed, so that value is
                // reduced instead: flying at 10, turbo gives 23, landing saves 23, and expiry
                // brings the saved speed back to 10.
                if (playerType == PlayerType.Ground)
                    savedFlyingSpeed /= TURBO_MULTIPLIER;
                else
                    fc.flyingSpeed /= TURBO_MULTIPLIER;
				isTurbo = false;
            }
        }

        // The down button appears only below a height of -16 and only while not grounded.
        if (player.transform.position.y > -16)
        {
            btnDown.SetActive(false);
        }
        else if (playerType != PlayerType.Ground)
        {
            btnDown.SetActive(true);
        }

        // At 25% health or less, each new drop below the last recorded value flashes the health
        // indicator. With healthMax 100, a fall from 30 to 20 triggers it, regeneration to 21 does
        // not, and a later fall to 18 does.
        if (healthCurrent * 100 / healthMax <= 25)
        {
            if (hpCheck > healthCurrent)
            {
                inHp.sas = 3;
                hpCheck = (int)healthCurrent;
            }

        }
        else
        {
            hpCheck = (int)healthCurrent;
        }

        // Saving Dead makes the next Awake restart the level if the session ends before a respawn.
        if (healthCurrent <= 0 && oneDeath == false)
        {
            oneDeath = true;
            PlayerPrefs.SetInt("Dead", 1);
            gm.Lose();
        }

        #region Update_player_HUD
        
        if (speedTimer > 0)
        {
            speedTimer -= Time.deltaTime;
        }
        else
        {
            speedTimer = 0;
            // Runs on every frame while the timer is at zero, so any temporary Damage boost lasts
            // only as long as speedTimer.
            Damage = defaultDamage;
        }

        if (attackf > 0)
        {
            attackf -= Time.deltaTime;
        }
        else
        {
            attackf = 0;
        }

        barHealth.fillAmount = healthCurrent / healthMax;
        barEnergy.fillAmount = energyCurrent / energyMax;
        barFood.fillAmount = foodCurrent / foodMax;

        // Clamped after the bars are drawn, so regeneration or food overshoot is trimmed here
        // rather than where it was added.
        if (healthCurrent > healthMax)
            healthCurrent = healthMax;
        if (energyCurrent > energyMax)
            energyCurrent = energyMax;
        if (foodCurrent > foodMax)
            foodCurrent = foodMax;
        #endregion



        #region update_stats
        if (gm.gameState == GameManager.GameState.Play)
        {
            UpdateStats();
            UpdateMissionCheck();
            UpdateDebug();
        }
        #endregion

    }
    void UpdateStats()
    {
        // For one frame each second the forward transform is flattened to depth 0.01; it is
        // restored on the next frame.
        trForward.localScale = trforlocalscale;
        trft += Time.deltaTime;
        if (trft > 1)
        {
            trft = 0;
            trForward.localScale = new Vector3(trforlocalscale.x, trforlocalscale.y, 0.01f);
        }

        // Level up needs XP above 250 + 250 × PLEVEL: at level 2 the threshold is 750. XP is reset
        // to 0, so any excess is dropped, and every third level grants one more child.
        if (gm.playerInfo.XP > 250 + (gm.playerInfo.PLEVEL * 250))
        {
            SoundPlay("soundLvl");
            PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") + 1);
            gm.playerInfo.PLEVEL += 1;
            LANRIDORFlurry.Instance.pSetEventKeyVal("Reach Xp Level", gm.playerInfo.PLEVEL.ToString());

            if(gm.playerInfo.PLEVEL % 3 == 0)
            {
                gm.playerInfo.childAmount += 1;
            }

            currentLevel += 1;
            gm.playerInfo.XP = 0;
        }

        energyTimer += Time.deltaTime;
        if (energyTimer > 1f)
        {
            energyTimer = 0f;
            // One energy per second, never above energyMax.
            energyCurrent = Mathf.Min(energyMax, energyCurrent + 1);
        }

        regenerationTimer += Time.deltaTime;
        if (regenerationTimer > 3f)
        {
            regenerationTimer = 0f;
            // Adds regenerationSpeed every 3 s with no cap here; Update clamps it to healthMax.
            healthCurrent += regenerationSpeed;
        }

        t += Time.deltaTime;
        if (t > 4f)
        {
            t = 0;
            // Food drops by 2 every 4 s, so 100 food lasts about 200 s. At zero, each tick instead
            // costs 3 health and flashes the red fade.
            foodCurrent -= 2;
            if (foodCurrent <= 0)
            {
                healthCurrent -= 3;
                inFd.sas = 3;
                GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                foodCurrent = 0;
            }
        }
        counterLEVEL.text = gm.playerInfo.PLEVEL.ToString();
    }
    public void FixedUpdate()
    {
        if (gm.gameState == GameManager.GameState.Play)
        {
        }
    }
}
