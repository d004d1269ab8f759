/*
 * A short-lived hit box. Each time it is enabled it lives 0.5 s. On touching an object tagged
 * Animal, it passes that object to act and switches itself off.
 */
using UnityEngine;
using UnityEngine.Events;

public class WeaponTrigger : MonoBehaviour
{
	public UnityAction<GameObject> act;

	private float liveTimer;

	void OnEnable()
	{
		liveTimer = 0.5f;	
	}

	void OnTriggerEnter(Collider coll)
	{
		if (coll.tag == "Animal")
		{
			act(coll.gameObject);

			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (liveTimer > 0)
		{
			liveTimer -= Time.deltaTime;
			if (liveTimer <= 0)
				gameObject.SetActive(false);
		}
	}
}
