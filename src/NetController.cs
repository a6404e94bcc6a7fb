/*
 * Stops a floating pickup on contact by zeroing the speed its PickupController moves with.
 */
using UnityEngine;

public class NetController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("Pickup")) {
			if(other.GetComponent<PickupController>()){
				other.GetComponent<PickupController>().speed = 0f;
			}
		}
	}
}
