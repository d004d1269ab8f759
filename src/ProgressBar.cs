/*
 * Shows the bar and sets its fill, hiding the bar once the value reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {

	public Image imag;

	public void UpdateValue(float value)
	{
		if (!gameObject.activeInHierarchy)
			gameObject.SetActive(true);
		if (value >= 1)
		{
			gameObject.SetActive(false);
		}
		imag.fillAmount = value;
	}
}
