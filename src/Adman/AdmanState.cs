/*
 * Playback and loading states of an Adman ad. The explicit values fix each state's number from 0
 * to 17, so reordering the members doesn't change them.
 */
using UnityEngine;

namespace Adman {
	public enum AdmanState {
		Initial           = 0,
		FetchingInfo      = 1,
		FirstQuartile     = 2,
		Midpoint          = 3,
		SecondQuartile    = 4,
		ThirdQuartile     = 5,
		ReadyForPlayback  = 6,
		MissingAd         = 7,
		PlaybackAction    = 8,
		Playing           = 9,
		Rewind            = 10,
		Paused            = 11,
		Impression        = 12,
		PlaybackStarted   = 13,
		PlaybackResumed   = 14,
		PlaybackStopped   = 15,
		PlaybackCompleted = 16,
		Error             = 17
	}
}
