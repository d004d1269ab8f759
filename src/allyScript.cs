/*
 * Controls a horse that is either wild or an ally of the player. A wild horse randomly switches
 * between standing and wandering around its start point. An ally follows the player and, while
 * within 100 units of them, chases and strikes an aggressive BotController animal. OnTriggerStay
 * and OnTriggerExit set and clear that target, and Update reads it every frame.
 */
using UnityEngine;

public class allyScript : MonoBehaviour
{
    /// <summary>
    /// Chooses between the ally branch and the wild-wandering branch in Update.
    /// </summary>
    public bool isAlly;
    public bool needFight;
    public int lvlNeed;
    public float turnSpeed;
    private bool changeRot;
    private bool changeStand;
    private bool changeWalkRot;
    public Animation anim;
    private GameObject pl;
    private GameObject enemy;
    public float damage;
    private Vector3 startPos;
    public Texture[] horseTexture;
    public SkinnedMeshRenderer mat;
    public string[] stayAnims;
    public bool iFuckedWithYou;
    public bool iAmYourChild;

    private void Start()
    {
        pl = GameObject.Find("Player");
        startPos = transform.position;
        // Only a roll of 1 starts the horse walking, so about one in ten begins in motion; the
        // other rolls leave changeStand false.
        int standRoll = Random.Range(0, 10);
        if (standRoll == 0)
        {
            changeStand = false;
        }
        if (standRoll == 1)
        {
            changeStand = true;
        }
        // Gives each horse a random texture from horseTexture, which must not be empty.
        mat.material.mainTexture = horseTexture[Random.Range(0, horseTexture.Length)];
        // A child also gets the bool declared just above set to true and is drawn at 0.6 scale.
        if (iAmYourChild)
        {
            iFuckedWithYou = true;
            transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
    }

    private void Update()
    {
        // Zeroes pitch and roll every frame so the LookRotation calls below never tilt the body.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        if (isAlly)
        {
            // The enemy is pursued only while the player is within 100 units; farther away, the
            // horse falls back to plain following.
            if (enemy != null && Vector3.Distance(transform.position, pl.transform.position) < 100)
            {
                // The target must still be aggressive and alive; otherwise it is dropped and the
                // horse returns to the player.
                if (enemy.GetComponent<BotController>().agressive && enemy.GetComponent<BotController>().healthCurrent > 0)
                {
                    transform.rotation = Quaternion.LookRotation(enemy.transform.position - transform.position, Vector3.up);
                    if (Vector3.Distance(transform.position, enemy.transform.position) > 3)
                    {
                        anim.CrossFade("WalkFoward");
                        // Chasing speed is 1.7 × 6 = 10.2 units per second, against 1.7 when there
                        // is nothing to fight.
                        transform.position += transform.forward * 1.7f * 6f * Time.deltaTime;
                    }
                    else
                    {
                        anim.CrossFade("Hop");
                        // Within 3 units, each frame has a 1-in-100 chance to hit, so at 60 frames
                        // per second hits land about 0.6 times a second.
                        int hitRoll = Random.Range(0, 100);
                        if (hitRoll == 0)
                        {
                            enemy.GetComponent<BotController>().healthCurrent -= damage;
                        }
                    }
                }
                else
                {
                    enemy = null;
                    transform.rotation = Quaternion.LookRotation(pl.transform.position - transform.position, Vector3.up);
                    // The horse follows when more than 8 units away; closer in, it plays a random
                    // stay animation once the walk animation has stopped.
                    if (Vector3.Distance(transform.position, pl.transform.position) > 8)
                    {
                        transform.position += transform.forward * 1.7f * 6f * Time.deltaTime;
                        anim.CrossFade("WalkFoward");
                    }
                    else if (!anim.IsPlaying("WalkFoward"))
                    {
                        anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
                    }
                }
            }
            else
            {
                transform.rotation = Quaternion.LookRotation(pl.transform.position - transform.position, Vector3.up);
                if (Vector3.Distance(transform.position, pl.transform.position) > 8)
                {
                    anim.CrossFade("WalkFoward");
                    transform.position += transform.forward * 1.7f * 1f * Time.deltaTime;
                }
                else if (!anim.IsPlaying("WalkFoward"))
                {
                    anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
                }
            }
        }
        else
        {
            // Range is 0 to 200, so each frame there is a 1-in-201 chance to stop and the same
            // chance to start walking.
            int standRoll = Random.Range(0, 201);
            if (standRoll == 0)
            {
                changeStand = false;
            }
            if (standRoll == 200)
            {
                changeStand = true;
            }
            if (changeStand)
            {
                int rotRoll = Random.Range(0, 201);
                if (rotRoll == 0)
                {
                    changeRot = false;
                }
                if (rotRoll == 200)
                {
                    changeRot = true;
                }
                int walkRotRoll = Random.Range(0, 201);
                if (walkRotRoll == 0)
                {
                    changeWalkRot = false;
                }
                if (walkRotRoll == 200)
                {
                    changeWalkRot = true;
                }
                // Turning happens only while changeWalkRot is set; changeRot picks the direction,
                // at turnSpeed degrees per second.
                if (changeWalkRot)
                {
                    if (changeRot)
                    {
                        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * Time.deltaTime, 0);
                    }
                }
                anim.Play("WalkFoward");
                transform.position += transform.forward * Time.deltaTime;
                // Beyond 10 units from startPos, the horse gains an extra turn that lowers its
                // heading by twice turnSpeed degrees per second for as long as it stays out there.
                if (Vector3.Distance(transform.position, startPos) > 10)
                {
                    transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * 2 * Time.deltaTime, 0);
                }
            }
            else if (!anim.IsPlaying("WalkFoward"))
            {
                anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
            }
        }
    }

    /// <summary>
    /// Pushes away from another ally by applying the collision impulse reversed; this object needs
    /// a Rigidbody.
    /// </summary>
    private void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.CompareTag("ally"))
        {
            GetComponent<Rigidbody>().AddForce(coll.impulse * -1);
        }
    }

    /// <summary>
    /// Locks onto the first Animal carrying a BotController and keeps it until it is cleared.
    /// </summary>
    private void OnTriggerStay(Collider coll)
    {
        if (isAlly) { 
            if (coll.CompareTag("Animal")) { 
                if (enemy == null && coll.GetComponent<BotController>() != null)
            {
                enemy = coll.gameObject;
            }
            }
        }
    }

    /// <summary>
    /// Any Animal that leaves clears the target, even one that is not the current enemy.
    /// </summary>
    private void OnTriggerExit(Collider coll)
    {
        if (isAlly) { 
            if (coll.CompareTag("Animal")) { 
                enemy = null;
                }
            }
    }
}
