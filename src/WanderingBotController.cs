/*
 * Drives a ground animal that wanders around a start point and turns on the player when they come
 * close. The Walking coroutine alternates random walks and pauses. When canAttack holds and the
 * grounded player is near, Walking sets aggressive and ends. Update then chases the player and
 * starts the Attacking coroutine within reach. It falls back to Walking when the player leaves the
 * ground, and OnTriggerEnter does the same when the animal reaches a BotBorder. While alive, the
 * animal is moved by Update along its facing at the speed the coroutines and TakeDamage set.
 */
using System.Collections;
using UnityEngine;

public class WanderingBotController : NewBotController
{
    /// <summary>
    /// The start point is the centre the walks return to; Update moves it to the current spot when
    /// the player leaving the ground ends an aggression.
    /// </summary>
    private void Start ()
    {
        pl = GameObject.Find ("Player");
        sound = GetComponent<AudioSource> ();
        startPos = transform.position;
        StartCoroutine (Walking ());
    }

    private IEnumerator Walking ()
    {
        while (true)
        {
            // Beyond 10 units from startPos the next walk heads straight home; otherwise it takes
            // a random heading.
            if (Vector3.Distance (transform.position, startPos) > 10)
            {
                Vector3 toStart = startPos - transform.position;
                transform.rotation = Quaternion.LookRotation (toStart.normalized);
            }
            else
            {
                transform.rotation = Quaternion.Euler (0, Random.Range (0f, 360f), 0);
            }
            speed = 1;
            anim.CrossFade ("walk");
            // Each leg lasts 0.5 to 4.5 seconds at speed 1 and is followed by a pause of 0.5 to
            // 2.5 seconds.
            yield return new WaitForSeconds (Random.Range (0.5f, 4.5f));
            speed = 0;
            anim.CrossFade ("idle");
            // Aggression is checked only during pauses. The player must be grounded, within 3
            // units in height and closer than about 14.1 units, because the squared distance must
            // be under 200.
            if (canAttack && PlayerController.Instance.isGround)
            {
                if (Mathf.Abs (transform.position.y - pl.transform.position.y) < 3)
                {
                    if ((transform.position - pl.transform.position).sqrMagnitude < 200)
                    {
                        aggressive = true;
                        // Ending the coroutine leaves speed at 0, and Update's aggressive branch
                        // takes over movement from here.
                        yield break;
                    }
                }
            }
            yield return new WaitForSeconds (Random.Range (0.5f, 2.5f));
        }
    }

    /// <summary>
    /// Each cycle deals damage once, flashes the red fade, sets timeFromDamage to 10 and clears
    /// allowedShowIntervalAds. With attackTime 3 and a 1-second attack clip, it waits 1 second,
    /// then idles 2, so hits land every 3 seconds.
    /// </summary>
    private IEnumerator Attacking ()
    {
        while (true)
        {
            anim.CrossFade ("attack");
            PlaySound (SoundAttack);
            GameObject.Find ("FadeRed").GetComponent<FadeRed> ().StartFade ();
            PlayerController.Instance.healthCurrent -= damage;
            PlayerController.Instance.timeFromDamage = 10;
            PlayerController.Instance.allowedShowIntervalAds.Value = false;
            Vector3 dir = pl.transform.position - transform.position;
            // The animal keeps its pitch toward the player, but its roll is set to zero.
            dir = Quaternion.LookRotation (dir.normalized).eulerAngles;
            transform.rotation = Quaternion.Euler (dir.x, dir.y, 0);
            yield return new WaitForSeconds (anim["attack"].length);
            anim.CrossFade ("idle");
            yield return new WaitForSeconds (attackTime - anim["attack"].length);
        }
    }

    /// <summary>
    /// Reaching a BotBorder turns an animal that can attack by 180 degrees; if it was aggressive,
    /// it stops chasing and resumes Walking around its existing start point.
    /// </summary>
    private void OnTriggerEnter (Collider col)
    {
        if (canAttack && col.gameObject.CompareTag ("BotBorder"))
        {
            transform.rotation = Quaternion.Euler (0, transform.rotation.eulerAngles.y + 180, 0);
            if (aggressive)
            {
                StopAllCoroutines ();
                attacking = false;
                StartCoroutine (Walking ());
            }
            aggressive = false;
        }
        // Water removes the animal whether or not it can attack.
        if (col.gameObject.CompareTag ("water"))
        {
            Destroy (gameObject);
        }
    }

    /// <summary>
    /// TakeDamage handles death by setting isDead and an 8-second deathAnimTimer; this countdown
    /// removes the body when the time runs out.
    /// </summary>
    private void Update ()
    {
        if (deathAnimTimer > 0)
        {
            deathAnimTimer -= Time.deltaTime;
            if (deathAnimTimer <= 0)
            {
                Destroy (gameObject);
            }
        }
        if (!isDead)
        {
            if (aggressive)
            {
                // A player off the ground ends the aggression and makes the current spot the new
                // wandering centre.
                if (!PlayerController.Instance.isGround)
                {
                    aggressive = false;
                    StopAllCoroutines ();
                    startPos = transform.position;
                    StartCoroutine (Walking ());
                }
                else
                {
                    Vector3 toPlayer = pl.transform.position - transform.position;
                    // Attacks start within about 1.41 units (squared distance under 2), and
                    // chasing resumes beyond about 2.45 (squared distance at least 6). Between the
                    // two the current action continues, so neither one is restarted every frame.
                    if (toPlayer.sqrMagnitude < 2 && !attacking)
                    {
                        StartCoroutine (Attacking ());
                        attacking = true;
                        speed = 0;
                    }
                    else if (toPlayer.sqrMagnitude >= 6)
                    {
                        // Stopping all coroutines ends Attacking; Walking already ended when the
                        // aggression began.
                        StopAllCoroutines ();
                        attacking = false;
                        anim.CrossFade ("walk");
                        speed = 2;
                        transform.rotation = Quaternion.LookRotation (toPlayer.normalized);
                    }
                }
            }
            transform.position += transform.forward * Time.deltaTime * speed;
            // Animals that fall below a height of -15 are removed.
            if (transform.position.y < -15)
            {
                Destroy (gameObject);
            }
        }
        else
        {
            // Holds the rotation saved at death so the body keeps its facing during the death
            // animation.
            transform.rotation = savedOnDeath;
        }
    }
}
