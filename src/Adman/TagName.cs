/*
 * Element names used by Adman, such as Creative and MediaFiles.
 */
using UnityEngine;

namespace Adman {
	public enum TagName {
		CompanionAds,
		Duration,
		Impression,
		Creative,
		TrackingEvents,
		StaticResource,
		MediaFiles,
		Extensions
	}
}
