/*
 * Drives a flying bot that wanders around a home point until the player enters its trigger, then
 * chases and repeatedly attacks. Walking alternates random soaring and landing phases. Update
 * steers toward an offset point near the player, starts Attacking within squared distance 1 and
 * switches back to chasing at speed 10 from squared distance 6. If the player is grounded or
 * leaves the trigger, aggression ends and wandering restarts from a new home. Once dead, the bot
 * sinks 0.5 units per frame.
 */
using UnityEngine;
using System.Collections;

public class FlyingBotController : NewBotController {
	private Vector3 playerTargetOffset;
	// Use this for initialization
	public float distance;
	void Start () {
	
		pl = GameObject.Find("Player");
		sound = GetComponent<AudioSource>();
		startPos = transform.position;
		StartCoroutine(Walking());
	}
	
	IEnumerator Walking() {
		while(true) {
			
			// Beyond freedomDistance it heads back toward startPos; otherwise it picks a random
			// heading.
			if(Vector3.Distance(transform.position, startPos) > freedomDistance) {
				Vector3 dir = startPos-transform.position;
				transform.rotation = Quaternion.LookRotation(dir.normalized);

			}
			else {
				transform.rotation = Quaternion.Euler(0,Random.Range(0f, 360f), 0);
			}
			
			speed = 1;
			animator.SetBool("IsSoaring", true);
			animator.SetBool("Landing", false);
			yield return new WaitForSeconds(Random.Range(0.5f, 4.5f));
			speed = 0;
			animator.SetBool("IsSoaring", false);
			animator.SetBool("Landing", true);
			yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
		}
	}
	
	IEnumerator Attacking()
	{
		while (true)
		{
			animator.SetTrigger("Attack");
			PlaySound(SoundAttack);
			print("attack");
			GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
			// Each loop applies damage scaled by dmg_multiplier and then waits 2.5 s in total,
			// e.g. damage 10 with multiplier 1 removes 10 health every 2.5 s.
			PlayerController.Instance.healthCurrent -= damage * PlayerController.Instance.dmg_multiplier;
			PlayerController.Instance.timeFromDamage = 10;
			PlayerController.Instance.allowedShowIntervalAds.Value = false;
			yield return new WaitForSeconds(1.5f);
			animator.SetBool("IsSoaring", true);
			animator.SetBool("Landing", false);
			yield return new WaitForSeconds(1f);
		}
	}
	
	void Update () {
	
		if(!isDead) {
			if(aggressive) {

				if(PlayerController.Instance.isGround)
				{
					aggressive = false;
					StopAllCoroutines();
					// Home is placed 11 units above the bot, so wandering steers it back toward
					// that point once it is farther than freedomDistance away.
					startPos = transform.position+new Vector3(0,11,0);
					StartCoroutine(Walking());
					return;
				}

				Vector3 dir = (pl.transform.position + playerTargetOffset) - transform.position;
				distance = dir.sqrMagnitude;
				if(dir.sqrMagnitude < 1 && !attacking) {
					print("close");
					StartCoroutine(Attacking());
					attacking = true;
					// E.g. runSpeed_multiplier 1 gives 5 × 1.2 = 6. Between squared distances 1
					// and 6, speed and running coroutines are left as they are.
					speed = 5 * (1 + 0.2f * PlayerController.Instance.runSpeed_multiplier);
				}
				else if (dir.sqrMagnitude >= 6)
				{
					StopAllCoroutines();
					attacking = false;
					animator.SetBool("IsSoaring", true);
					animator.SetBool("Landing", false);
					speed = 10;
					Debug.DrawRay(transform.position, transform.position+dir);
				}
				
				transform.rotation = Quaternion.LookRotation(dir.normalized);
			}

			transform.position += transform.forward * Time.deltaTime*speed;
		}
		else {
			transform.position -= new Vector3(0,0.5f,0);
		}
	}
	
	void OnTriggerEnter(Collider coll) {
		if(coll.tag == "Player") {
			aggressive = true;
			// The offset is 0.2 to 0.6 units to a random side of the player plus 2 units along the
			// player's forward, fixed at the moment of entry.
			playerTargetOffset = coll.gameObject.transform.right* UnityEngine.Random.Range(0.2f,0.6f)*(UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f ? 1:-1) + coll.gameObject.transform.forward*2;
		}
	}
	
	void OnTriggerExit(Collider coll) {
		if(coll.tag == "Player") {
			aggressive = false;
			StopAllCoroutines();
			startPos = transform.position;
			StartCoroutine(Walking());
		}
	}
}
