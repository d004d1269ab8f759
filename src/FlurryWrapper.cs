/*
 * Exposes three Event overloads that forward one, two or three strings to matching event calls on
 * LANRIDORFlurry.Instance.
 */
using UnityEngine;

public class FlurryWrapper : MonoBehaviour
{

	public void Event (string param1)
	{
		LANRIDORFlurry.Instance.pSetEventStr (param1);
	}

	public void Event (string param1, string param2)
	{
		LANRIDORFlurry.Instance.pSetEventKeyVal (param1, param2);
	}

	public void Event (string param1, string param2, string param3)
	{
		LANRIDORFlurry.Instance.pSetEventNameKeyVal (param1, param2, param3);
	}
}
