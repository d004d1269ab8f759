/*
 * Spawns attack buttons for eligible bots and drives one shared hint object from their state.
 * CreateFallAttackButton makes a button only for bots named Rat, Frog, Coin, Purple or Shackle,
 * parents it under this object, links it back to the bot and records it. Update turns the hint on
 * while hunting if any recorded button still exists and shows its big marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallAttackController : MonoBehaviour
{
	public FallAttackButton attackButtonPrefab;
	public GameObject hintObject;

	private static FallAttackController _instance;
	/// <summary>
	/// Looks up a scene instance on first access and creates a new GameObject carrying this
	/// component if none exists.
	/// </summary>
	public static FallAttackController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<FallAttackController>();
				if (_instance == null)
				{
					GameObject go = new GameObject("Canvas/FallAttackController");
					_instance = go.AddComponent<FallAttackController>();
				}
			}
			return _instance;
		}
	}


	/// <summary>
	/// Buttons that destroy themselves stay here as entries that compare equal to null, which
	/// Update skips.
	/// </summary>
	private List<GameObject> allFallAttackButtons;

	void Start()
	{
		allFallAttackButtons = new List<GameObject>();
	}

	void Update()
	{
		bool show = false;
		if (PlayerController.Instance.isHunting && allFallAttackButtons.Count >= 1)
		{
			for (int i = 0; i < allFallAttackButtons.Count; ++i)
			{
				if (allFallAttackButtons[i] != null && allFallAttackButtons[i].GetComponent<FallAttackButton>().bigTarget.enabled)
				{
					show = true;
					break;
				}
			}
		}
		hintObject.SetActive(show);
	}

	public void CreateFallAttackButton(NewBotController target)
	{
		if (target.name == "Rat" || 
			target.name == "Frog" || 
			target.name == "Coin" ||
			target.name == "Purple" ||
			target.name == "Shackle") {
			FallAttackButton attackButton = Instantiate(attackButtonPrefab, Vector3.zero, Quaternion.identity);
			attackButton.target = target.gameObject;
			attackButton.transform.SetParent(transform);
			target.button = attackButton;
			allFallAttackButtons.Add(attackButton.gameObject);
		}
	}
}
