/*
 * Analytics logging verbosity, from None through CriticalOnly and Debug to All.
 */
using UnityEngine;

namespace Analytics {
	public enum LogLevel
	{
		None,
		CriticalOnly,
		Debug,
		All
	}
}
