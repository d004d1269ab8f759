/*
 * Lets the player lay eggs in a nest once, remembered across sessions under a PlayerPrefs key
 * equal to the object's name. The trigger marks this nest as PlayerController's nearestNest while
 * the player is inside. While the player is grounded, Update then shows the nest button within
 * squared distance 8. CreateEggs runs a six-second coroutine that locks walking, fills nestingBar,
 * shows the eggs and saves the flag. It then charges half of max food and energy and awards 200
 * XP.
 */
using UnityEngine;
using System.Collections;

public class Nest : MonoBehaviour {

	public GameObject mark;
	public GameObject eggs;
	public bool withEggs = false;
	public bool near = false;
	GameObject player;
	
	// Use this for initialization
	void Start () {
		player = PlayerController.Instance.player;
		// The name is the save key, so each nest needs a distinct object name.
		if (PlayerPrefs.GetInt(gameObject.name, 0) == 1) {
			withEggs = true;
			eggs.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (!withEggs && near && PlayerController.Instance.isGround)
		{
			if ((player.transform.position - transform.position).sqrMagnitude < 8)
			{
				PlayerController.Instance.nestButton.SetActive(true);
			}
			else
				PlayerController.Instance.nestButton.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider coll) {
		if (coll.tag == "Player") {
			PlayerController.Instance.nearestNest = this;
			near = true;
		}
	}

	void OnTriggerExit(Collider coll) {
		if (coll.tag == "Player") {
			PlayerController.Instance.nearestNest = null;
			near = false;
		}
	}

	public void CreateEggs()
	{
		if (!withEggs) {
			StartCoroutine(CreateEggsCoroutine());
		}
	}
	
	IEnumerator CreateEggsCoroutine() {

		PlayerController.Instance.wc.enabled = false;
		PlayerController.Instance.isNesting = true;
		withEggs = true;
		PlayerController.Instance.nestButton.SetActive(false);
		GetComponent<SphereCollider>().enabled = false;

		for (int i = 0; i < 60; ++i) {
			// The bar advances by i/60 every 0.1 s up to 59/60; the final value of 1 then hides
			// it.
			PlayerController.Instance.nestingBar.UpdateValue(i / 60f);
			yield return new WaitForSeconds(0.1f);
		}
		PlayerController.Instance.nestingBar.UpdateValue(1);
		eggs.SetActive(true);
		PlayerController.Instance.wc.enabled = true;
		PlayerController.Instance.isNesting = false;
		
		PlayerPrefs.SetInt(gameObject.name, 1);
		// Costs clamp at zero, e.g. food 30 of max 100 drops to 0, not -20.
		PlayerController.Instance.foodCurrent = Mathf.Max(0, PlayerController.Instance.foodCurrent - PlayerController.Instance.foodMax * 0.5f);
		PlayerController.Instance.energyCurrent = Mathf.Max(0, PlayerController.Instance.energyCurrent - PlayerController.Instance.energyMax * 0.5f);
		GameManager.Instance.playerInfo.xpCurrency += 200;
	}
}
