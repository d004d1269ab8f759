/*
 * Drives a traffic car over a graph of WP waypoints with a NavMeshAgent. Start picks a random
 * waypoint when none is assigned and destroys the car if its agent has an area mask of zero.
 * Update calls next_wp every 0.2 seconds. For civil cars, next_wp moves on to a random entry of
 * the current waypoint's next_wps once the agent is within RemainingDistanceLimit of its target.
 * It also sets speed to 4 inside a brake zone and 8 outside. Trigger hits reduce health.
 */
using UnityEngine;
using UnityEngine.AI;

public class Car : MonoBehaviour {
	public enum BotType{Civil, Criminal, Police}
	public Transform current_wp;

	public bool inBrakeZone=false;
	
	public float speedRotation;
	public WP[] wp;
	public GameObject car;
	public Vector3 target;

	public Vector3 target2;
	public int health;
	float distance;
	Vector3 direction;
	GameObject NPC;
	public bool cop;
	public AudioSource migalka_sound;
	public GameObject migalka_red, migalka_blue;
	int migalka_t;
	bool oneshot;
	public GameObject prefab;
	public bool spawncop;


	Transform tr;
	public BotType botType = BotType.Civil;

	float[] RDLs = new float[3]{4f,8f,6f};
	public float meleeRange = 3f;
	public float rotationSpeed = 10f;
	public float speedMove = 0.1f;
	public NavMeshAgent agent;
	public int i;

	public float tt;

	void Start () {
		
		wp = FindObjectsOfType<WP>();
		if (current_wp == null) {

			current_wp = wp [Random.Range (0, wp.Length)].transform;

		} 

		
		

		agent = GetComponent<NavMeshAgent>();
		agent.enabled = false;
		agent.enabled = true;
		agent.updateRotation = true;
		
		
		
		tr = transform;
		// A mask of zero lets the agent walk on no NavMesh area, so the car is removed.
		if (agent.areaMask == 0) {
			Destroy (gameObject);
		}


		if (botType == Car.BotType.Civil) {
			// RDLs[0] is 4, so civil cars pick their next waypoint when within 4 units of the
			// current one.
			RemainingDistanceLimit = RDLs [0];
			agent.acceleration = 40;
		}
		
	}



	void OnTriggerEnter(Collider other){

		if (other.name == "collider") {
			health -= 3;
				}


		if(other.tag == "car"){
			health -= 60;
			// Slows the agent by the other car's rigidbody velocity; the other car must carry a
			// Rigidbody.
			agent.velocity -=other.transform.GetComponent<Rigidbody>().velocity;

		}
		
}

	void CloserWP () //the closest waypoint to start at
	{
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("WP"); //all waypoints ("WP" tag)
		// Waypoints 9990 or more units away are never chosen; with no tagged waypoints current_wp
		// stays unchanged.
		float distance = 9990; //start with very big number 
		for (int i =0; i <gos.Length;i++){
			if (Vector3.Distance(gos[i].transform.position, gameObject.transform.position) < distance) {
				distance = Vector3.Distance(gos[i].transform.position, gameObject.transform.position);
				current_wp = gos[i].transform; //look for closest waypoint in list and put it in current_wp
			}
		}
		agent.SetDestination(current_wp.position);
	}
	

	bool IsInMeleeRangeOf(Transform target){
        float d = Vector3.Distance(transform.position, target.position);
        return d < meleeRange;
	}
	
	void MoveTowards(Transform target){
		agent.SetDestination(target.transform.position);

	}
	
	void RotateTowards(Transform target){
		Vector3 vectorToTarget = (target.position - transform.position).normalized;
		{
		    Quaternion newRotation = Quaternion.LookRotation(vectorToTarget);
		    transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * rotationSpeed);
		}
	}


	void FixedUpdate(){

		migalka_t++;
		}

	

	float RemainingDistanceLimit = 0;

	
	
	void next_wp() //picking a random next waypoint and setting it as destination
	{

		if (botType == Car.BotType.Civil) { 
		// A waypoint with an empty next_wps list is a dead end: the car stays on its current
		// target.
		if (agent.remainingDistance < RemainingDistanceLimit && current_wp.GetComponent<WP> ().next_wps.Count > 0) {
			
				int ex = Random.Range(0, current_wp.GetComponent<WP>().next_wps.Count);

				Transform n_wp = current_wp.GetComponent<WP> ().next_wps [ex].transform;

				
				current_wp = n_wp; 

				agent.SetDestination (current_wp.transform.position);

			
		}

		// Speed is only set for civil cars, since this check sits inside the civil branch.
		if (inBrakeZone) {
		
			agent.speed = 4;
		
	} else { 

			agent.speed = 8;

		}

		}

	}

	float ChaseTimer = 0f;
	
	// Update is called once per frame
	void Update () {


		ChaseTimer += Time.deltaTime;

		distance = direction.magnitude;
		// Throttles waypoint and speed updates to about five per second instead of every frame.
		if (ChaseTimer > 0.2f) {
			next_wp ();
			ChaseTimer = 0f;
		}

	}

	float lifeDistance = 40f;
	
}
