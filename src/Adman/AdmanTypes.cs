/*
 * Callback signatures for Adman: state changes, success with AdmanData, error text, banner values
 * and playback progress as position and length.
 */
using UnityEngine;

namespace Adman {
	public delegate void BannerEmptyDelegate();

	public delegate void StateChangedDelegate(AdmanState state);

	public delegate void OnSuccessDelegate(AdmanData data);

	public delegate void OnErrorDelegate(string msg);

	public delegate void BannerStringDelegate(string val);

	public delegate void ChangeProgressDelegate(float position, float length);
}
