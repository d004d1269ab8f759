/*
 * Moves a ground bot with legacy Animation clips after picking a random texture at start. As an
 * ally, it follows the player. With an aggressive, living BotController enemy set and the player
 * within 100 units, it walks to that enemy and now and then deals damage. Otherwise it wanders,
 * randomly switching between standing and walking and between turning directions. Beyond 10 units
 * from its start it adds an extra turn.
 */
using UnityEngine;

public class WalkingBotController : MonoBehaviour {
	public bool isAlly = false;
	public bool needFight = false;
	public int lvlNeed;
	public float turnSpeed;

	private bool changeRot;
	private bool changeStand;
	private bool changeWalkRot;
	public Animation anim;
	private GameObject pl, enemy;

	public float damage;
	private Vector3 startPos;

	public Texture[] horseTexture;
	public SkinnedMeshRenderer mat;

	public string[] stayAnims;

	// Use this for initialization
	void Start () {
		pl = GameObject.Find("Player");
		startPos = transform.position;

		// Integer Random.Range excludes the max, so r is 0–9 and only r == 1 (a 1 in 10 chance)
		// starts the bot walking.
		int r = Random.Range(0,10);
		if(r==0) changeStand = false;
		if(r==1) changeStand = true;

		mat.material.mainTexture = horseTexture[Random.Range(0,horseTexture.Length)];
	}
	
	// Update is called once per frame
	void Update () {
		// Clears pitch and roll every frame so the bot stays upright.
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);

		if (isAlly) {
			if(enemy != null && Vector3.Distance(transform.position, pl.transform.position) < 100) {
				if(enemy.GetComponent<BotController>().agressive && enemy.GetComponent<BotController>().healthCurrent > 0) {
					transform.rotation = Quaternion.LookRotation(enemy.transform.position - transform.position, Vector3.up);

					if(Vector3.Distance(transform.position, enemy.transform.position) > 3) {
						anim.CrossFade("WalkFoward");
						// Chase speed is 1.7 × 6 = 10.2 units per second.
						transform.position += transform.forward*1.7f * 6 * Time.deltaTime;
					}
					else {
						anim.CrossFade ("Hop");
						// Each frame in melee range has a 1 in 100 chance to subtract damage.
						int rand = Random.Range(0, 100);
						if(rand == 0) {
							enemy.GetComponent<BotController>().healthCurrent -= damage;
						}
					}
				}
				else {
					// A dead or calm enemy is dropped, and the bot goes back to following the
					// player.
					enemy = null;

					transform.rotation = Quaternion.LookRotation(pl.transform.position - transform.position, Vector3.up);

					if(Vector3.Distance(transform.position, pl.transform.position) > 8) {
						transform.position += transform.forward*1.7f * 6 * Time.deltaTime;
						anim.CrossFade ("WalkFoward");
					}
					else if(!anim.IsPlaying("WalkFoward")) {
						anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
					}
				}

			}
			else {
				transform.rotation = Quaternion.LookRotation(pl.transform.position - transform.position, Vector3.up);
				
				// With no enemy, or with the player 100 units or more away, it follows at 1.7
				// units per second and stops within 8 units.
				if(Vector3.Distance(transform.position, pl.transform.position) > 8) {
					anim.CrossFade ("WalkFoward");
					transform.position += transform.forward*1.7f * 1 * Time.deltaTime;
				}
				else if(!anim.IsPlaying("WalkFoward")) {
					anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
				}
			}
		}
		else {
			// Range(0, 201) yields 0–200, so each flag switches to false on 0 or true on 200, a 1
			// in 201 chance each per frame, and otherwise holds.
			int r = Random.Range(0,201);
			if(r==0) changeStand = false;
			if(r==200) changeStand = true;

			if(changeStand) {
				r = Random.Range(0,201);
				if(r==0) changeRot = false;
				if(r==200) changeRot = true;

				r = Random.Range(0,201);
				if(r==0) changeWalkRot = false;
				if(r==200) changeWalkRot = true;

				if (changeWalkRot){
					if (changeRot){
						transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
					}else{
						transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * Time.deltaTime, 0);
					}
				}
				anim.Play("WalkFoward");
				transform.position += transform.forward*Time.deltaTime;

				// Beyond 10 units from startPos, an extra turn at twice turnSpeed toward
				// decreasing yaw is added on top of any wander turn.
				if (Vector3.Distance(transform.position, startPos) > 10){
					transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed*2 * Time.deltaTime, 0);
				}
			}
			else if(!anim.IsPlaying("WalkFoward")) {
				anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
			}
		}
	}
}
