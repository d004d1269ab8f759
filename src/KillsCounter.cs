/*
 * Each time it is enabled, refreshes the dog and eagle labels from the saved kill counts, showing
 * 0 when unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillsCounter : MonoBehaviour
{
	public Text DogText;
	public Text RavenText;

	void OnEnable()
	{
		DogText.text = "Dog: " + PlayerPrefs.GetInt("DogKills");
		RavenText.text = "Eagle: " + PlayerPrefs.GetInt("RavenKills");

	}
}
