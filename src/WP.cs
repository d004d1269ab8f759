/*
 * Node of the traffic waypoint graph: Car picks its next target at random from next_wps.
 */
using UnityEngine;
using System.Collections.Generic;
public class WP : MonoBehaviour {

	public List<Transform> next_wps; //list of next waypoints
		  
	public Transform[] prev_wps; //previous waypoints
	/// <summary>
	/// In the editor, a green line is drawn to each next waypoint, lifted 5 units so it shows above
	/// the road.
	/// </summary>
	void OnDrawGizmos() //draw lines to the next waypoints
	{
		foreach (Transform tr in next_wps) {
			if (tr != null) {
				Gizmos.color=Color.green;

				Vector3 v = transform.position;

				Gizmos.DrawLine(new Vector3(v.x, transform.position.y + 5f, transform.position.z),
				                new Vector3(tr.position.x,tr.position.y + 5f,tr.position.z));

			}
		}
	}
}
