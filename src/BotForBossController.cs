/*
 * Drives a roaming bot that wanders, chases and bites the player object found as "BeeBig", and
 * awards experience when it dies; only the bee type gets animations and an attack sound here.
 * Awake caches scene objects and squares the two range fields. While the game is in play, Update
 * moves the bot by its current state, rolls random state changes, checks ranges against the player
 * and runs the death sequence. ChangeState is where state and animation switch together.
 * OnTriggerEnter turns the bot at borders and can mark it dead, after which Update only counts
 * down to destruction.
 */
using UnityEngine;

public class BotForBossController : BotController
{
    /// <summary>
    /// Chooses the animation, sound and XP branches below; only SPIDER and BEE have behaviour of
    /// their own in this class.
    /// </summary>
    public int botType = 0;


    const int RAT = 1;
    const int RABBIT = 2;
    const int ALCATRAZ = 3;
    const int STAG = 4;
    const int MAGPIE = 5;
    const int RAVEN = 6;
    const int SPIDER = 7;
    const int BEE = 8;
    const int BEATLE = 9;
    const int ANT = 10;
    /// <summary>
    /// Entered as plain distances but squared in Awake so they can be compared with sqrMagnitude;
    /// for example 4 becomes 16.
    /// </summary>
    public float distToFollow;
    public float distToAttack;
    public float speedAnimal;

    public float healthMax;
    const int AIDLE = 0;
    const int ARUN = 1;
    const int AWALK = 2;
    const int AATTACK = 7;
    public int state;
    public GameObject head;
    float runSpeed;
    float turnSpeed;
    bool isDead;
    Animation anim;
    bool rt;
    GameManager gm;
    Vector3 tv;
    Quaternion tq;
    public bool moveback = false;
    bool fly = false;
    /// <summary>
    /// Squared horizontal distance (120 units) beyond which an Animal-tagged bot is removed.
    /// </summary>
    const int DISTTODESTROYSQR = 14400;
    /// <summary>
    /// Seconds a dead bot lingers before Destroy.
    /// </summary>
    const float DEADTIMER = 30;
    float distSqr;
    float distSqrXZ;
    int tmp_s;
    /// <summary>
    /// Countdown between bite checks, reset to 1.5 s after each check.
    /// </summary>
    float timeAttack;
    float deadTimer;
    Transform trPlayer;
    Transform trThis;
    PlayerController plc;
    public GameObject SpawnPoint;
    public bool isBoss;
    /// <summary>
    /// When true, the bot is exempt from the distance-based destruction.
    /// </summary>
    public bool iNeed;

    void Awake()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        trPlayer = GameObject.Find("BeeBig").transform;
        trThis = transform;
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
        deadTimer = DEADTIMER;
        healthCurrent = healthMax;
        // Squaring happens once per instance here, so any later reader must treat these fields as
        // squared distances.
        distToFollow *= distToFollow;
        distToAttack *= distToAttack;
        // The name check overrides the Inspector botType, so renaming the prefab changes
        // behaviour.
        if (name == "BotBee" || name == "BotBee(Clone)") botType = BEE;
        anim = GetComponent<Animation>();
        if (botType == BEE)
        {
            anim.Play("Fly");
        }
    }

    /// <summary>
    /// Reapplies the flying loop when the object is enabled again, since Awake runs only once per
    /// instance.
    /// </summary>
    void OnEnable()
    {
        if (botType == BEE)
        {
            anim.Play("Fly");
        }
    }

    /// <summary>
    /// Stores the new state for Update's movement branches and, for bees only, starts the matching
    /// clip; run and walk share "Fly", while idle plays "Up".
    /// </summary>
    void ChangeState(int a)
    {
        state = a;
        if (state == AIDLE)
        {
            if (botType == BEE)
            {
                anim.Play("Up");
            }
        }
        else if (state == ARUN)
        {
            if (botType == BEE)
            {
                anim.Play("Fly");
            }
        }
        else if (state == AWALK)
        {
            if (botType == BEE)
            {
                anim.Play("Fly");
            }
        }
        else if (state == AATTACK)
        {
            if (botType == BEE)
            {
                anim.Play("Atack Fly");
            }
        }
    }

    void Update()
    {
        if (gm.gameState == GameManager.GameState.Play)
        {
            if (!isDead)
            {
                if (healthCurrent > 0)
                {
                    // Aggression switches on as soon as health drops below the maximum, that is
                    // after the first hit; within this class only OnTriggerEnter clears it.
                    if (healthCurrent < healthMax) agressive = true;
                    if (state == ARUN)
                    {
                        // Run and walk both turn by turnSpeed degrees per second and move along
                        // forward at runSpeed times 5 or 3; moveback reverses the direction of
                        // travel without turning.
                        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
                        if (!moveback)
                        {
                            transform.position += transform.forward * runSpeed * 5 * Time.deltaTime;
                        }
                        else
                        {
                            transform.position -= transform.forward * runSpeed * 5 * Time.deltaTime;
                        }

                    }
                    else if (state == AWALK)
                    {
                        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
                        if (!moveback)
                        {
                            transform.position += transform.forward * runSpeed * 3 * Time.deltaTime;
                        }
                        else
                        {
                            transform.position -= transform.forward * runSpeed * 3 * Time.deltaTime;
                        }
                    }


                    // Every 12th frame draws 0..79, and only 0, 1 and 2 change state, so each of
                    // idle, run and walk has a 1 in 80 chance per check, roughly one change every
                    // 320 frames.
                    if (Time.frameCount % 12 == 0)
                    {
                        tmp_s = UnityEngine.Random.Range(0, 80);
                        if (tmp_s == 0)
                        {
                            ChangeState(AIDLE);
                        }
                        else if (tmp_s == 1)
                        {
                            ChangeState(ARUN);
                        }
                        else if (tmp_s == 2)
                        {
                            ChangeState(AWALK);

                        }
                    }
                    if (gameObject.CompareTag("Animal"))
                    {
                        distSqr = (trThis.position - trPlayer.position).sqrMagnitude;
                        // Height is dropped for the despawn test, so a bot far above or below the
                        // player is judged by map distance only.
                        distSqrXZ = (new Vector3(trThis.position.x, 0, trThis.position.z) - new Vector3(trPlayer.position.x, 0, trPlayer.position.z)).sqrMagnitude;
                        if (distSqrXZ > DISTTODESTROYSQR && !iNeed)
                        {
                            Destroy(gameObject);
                        }
                        // distSqr includes height, so following also needs the separate 1.6-unit
                        // vertical check below.
                        if (distSqr < distToFollow)
                        {
                            if (Mathf.Abs(trThis.position.y - trPlayer.position.y) < 1.6f && agressive)
                            {
                                runSpeed = speedAnimal;
                                transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0);
                                // Faces the player and then keeps only the yaw so the bot stays
                                // upright; with moveback the yaw is flipped 180 degrees to match
                                // the reversed movement.
                                transform.rotation = Quaternion.LookRotation(gm.PL.transform.position - transform.position);
                                tq = transform.rotation;

                                if (!moveback)
                                {
                                    transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0);
                                }
                                else
                                {
                                    transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);
                                }

                                // Thresholds are fractions of the squared range, so 0.75 means
                                // about 0.87 of the range: with distToAttack 4 (16 after
                                // squaring), the attack animation starts inside 12, about 3.46
                                // units.
                                if (distSqr < distToAttack * 0.75f) // for can atack
                                {
                                    ChangeState(AATTACK);
                                }


                                // The bite check runs at most once every 1.5 s, and the hit test
                                // measures from the head, not the body, against the squared attack
                                // range.
                                if (timeAttack <= 0) //atack process
                                {
                                    bool attacked = false;

                                    tmp_s = 0;
                                    if (tmp_s == 0)
                                    {
                                        Vector3 v = head.transform.position - trPlayer.position;
                                        if (v.sqrMagnitude < distToAttack)
                                        {
                                            // Each bite removes 3 from the player's health and
                                            // triggers the red screen fade found by name.
                                            plc.healthCurrent -= 3;
                                            GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                                            if (botType == BEE)
                                            {
                                                plc.SoundPlay("soundBoarAttack");
                                            }
                                            ChangeState(AATTACK);
                                            attacked = true;
                                        }
                                    }
                                    // After a miss, closing within half the squared range (about
                                    // 0.71 of the range) switches to walking; beyond ten times the
                                    // squared range (about 3.16 of it) switches to running.
                                    if (!attacked && distSqr < distToAttack * 0.5f)
                                    {
                                        ChangeState(AWALK);
                                    }

                                    if (distSqr > distToAttack * 10)
                                    {
                                        ChangeState(ARUN);

                                    }

                                    timeAttack = 1.5f;
                                }
                                else
                                {
                                    timeAttack -= Time.deltaTime;
                                }
                                // Inside the 0.75 squared threshold the speed drops to a quarter
                                // of speedAnimal; otherwise the bot moves at full speed.
                                if (distSqr < distToAttack * 0.75f)
                                {
                                    runSpeed = speedAnimal / 4;
                                }
                                else
                                {
                                    runSpeed = speedAnimal;
                                }
                            }
                            else
                            {
                                runSpeed = speedAnimal;
                            }
                        }
                        else
                        {
                            runSpeed = speedAnimal;
                        }

                    }
                    else if (gameObject.CompareTag("food"))
                    {
                        distSqr = (trThis.position - trPlayer.position).sqrMagnitude;
                        // Food bots use full 3D distance and a squared limit of 9000, about 95
                        // units.
                        if (distSqr > 9000 && !iNeed)
                        {

                            Destroy(gameObject);
                        }
                        runSpeed = speedAnimal;
                    }
                }
                else
                {
                    // Bots tagged "Comp" never enter the death sequence, so their zero-health
                    // branch repeats each frame with no effect.
                    if (!gameObject.CompareTag("Comp"))
                    {
                        // Setting isDead stops all of the above on later frames and hands control
                        // to the dead-timer branch.
                        isDead = true;
                        if (botType == SPIDER)
                        {
                            // XP and spendable currency rise together, by 35 for a spider and 45
                            // for a bee; other types award nothing but still count as a kill.
                            gm.playerInfo.XP += 35;
                            gm.playerInfo.xpCurrency += 35;
                            anim.Play("Die");
                            plc.SoundPlay("soundFoxDie");
                        }
                        else if (botType == BEE)
                        {
                            gm.playerInfo.XP += 45;
                            gm.playerInfo.xpCurrency += 45;
                            anim.Play("Down");
                            // Gravity lets the downed bee fall.
                            trThis.GetComponent<Rigidbody>().useGravity = true;

                            if (isBoss)
                            {
                                // A boss bee's death deactivates its linked spawn point.
                                SpawnPoint.SetActive(false);
                            }
                            plc.SoundPlay("soundBoarDie");
                        }


                        // The mission kill counter rises once per death, since isDead blocks this
                        // branch afterwards.
                        plc.gameObject.GetComponent<MissionManager>().killCurrent++;
                    }
                }
            }
            else
            {
                // Counts down from 30 s after a normal death, or from 3 s after a DeadForAnimal
                // trigger.
                deadTimer -= Time.deltaTime;
                if (deadTimer < 0) Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (!gameObject.CompareTag("food"))
        {
            // A border turns the bot around; setting healthMax to current health and clearing
            // aggression stops the damage check from switching aggression back on until the bot is
            // hit again.
            if (col.gameObject.CompareTag("BotBorder"))
            {
                tq = transform.rotation;
                transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);
                healthMax = healthCurrent;
                agressive = false;
            }
        }

        if (col.gameObject.CompareTag("DeadForAnimal"))
        {
            // This path skips XP and kill counting, because Update already sees isDead set.
            isDead = true;
            deadTimer = 3;
        }
    }


}
