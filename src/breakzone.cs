/*
 * Trigger volume that sets a Car's inBrakeZone flag while the car is inside it.
 */
using UnityEngine;

public class breakzone : MonoBehaviour {

	 void  OnTriggerEnter ( Collider coll  ){

		if(coll.GetComponent<Car>()){
		coll.GetComponent<Car>().inBrakeZone = true;
	}

	}

	void  OnTriggerExit ( Collider coll  ){
		
		if(coll.GetComponent<Car>()){
			coll.GetComponent<Car>().inBrakeZone = false;
		}

    }
}
