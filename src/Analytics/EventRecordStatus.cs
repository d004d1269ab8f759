/*
 * Outcomes of recording an analytics event: recorded, failed, delayed, or limited by a count.
 */
using UnityEngine;

namespace Analytics {
	public enum EventRecordStatus
	{
		Failed,
		Recorded,
		UniqueCountExceeded,
		ParamsCountExceeded,
		LogCountExceeded,
		LoggingDelayed
	}
}
