/*
 * Gender values for analytics; None comes first, so it is the default value.
 */
using UnityEngine;

namespace Analytics {
	public enum UserGender
	{
		None,
		Male,
		Female
	}
}
