/*
 * Watches the ground under this object with a short downward raycast and adjusts the player's
 * state from it. If the player counts as grounded but nothing is below for about one second, it
 * calls Fly. While airborne, it re-checks every half second and shows btnGRND only above ground
 * that is not water. Each frame it resets walking speed and nearly stops it on water.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyTrigger : MonoBehaviour {
	public List<GameObject> inTrigger;

	public GameObject btnGRND;

	private float inAirTimer;
	private float checkGroundTimer;

	private GameObject player;

	void Start () {
		inTrigger = new List<GameObject>();
		player = PlayerController.Instance.player;
		inAirTimer = 0;

	}
	
	// Update is called once per frame
	void Update () {
	
		if (PlayerController.Instance.isGround && RaycastDown() == string.Empty)
		{
			inAirTimer += Time.deltaTime;
			if (inAirTimer > 0.99f)
				PlayerController.Instance.Fly();
		}else if(!PlayerController.Instance.isGround)
		{
			inAirTimer = 0;
			checkGroundTimer -= Time.deltaTime;
			if (checkGroundTimer <= 0)
			{
				checkGroundTimer = 0.5f;
				if (RaycastDown() == "water" || RaycastDown() == string.Empty)
					btnGRND.SetActive(false);
				else btnGRND.SetActive(true);
			}
		}

		// Reset every frame, so the water slowdown below lasts only while the ray still reports
		// water.
		player.GetComponent<WalkingControl>().movementSpeed = 0.03f;
		if (PlayerController.Instance.isGround && RaycastDown() == "water")
			player.GetComponent<WalkingControl>().movementSpeed = 0.00001f;
	}

	private string RaycastDown()
	{
		Ray ray = new Ray(transform.position, new Vector3(0f, -0.5f, 0f));
		RaycastHit hit;
		int layerMask = 1 << 11;
		layerMask = ~layerMask;
		Debug.DrawLine(ray.origin, ray.origin + ray.direction, Color.red);

		// The ray reaches 0.5 units and ignores layer 11; an empty string means nothing was hit.
		if (Physics.Raycast(ray, out hit, 0.5f, layerMask))
		{
			return hit.collider.gameObject.tag;
		}

		return string.Empty;
	}
}
