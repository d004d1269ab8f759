/*
 * Each frame gives this object only the yaw of the object named Player, turned 180 degrees; for
 * example, a yaw of 30 gives 210.
 */
using UnityEngine;

public class Map_ArrowRotator : MonoBehaviour {
    Transform playerTransform;
    // Use this for initialization
    void Start () {
        playerTransform = GameObject.Find("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
        this.transform.eulerAngles = new Vector3(0, playerTransform.eulerAngles.y+180, 0);
    }
}
