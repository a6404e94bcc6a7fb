using UnityEngine;
using System.Collections;

public class PopupPickup : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		// Plays the "Pick" animation after 3.5 seconds. The object is removed only through Destr.
		yield return new WaitForSeconds (3.5f);
		GetComponent<Animator> ().SetTrigger ("Pick");
	}
	
	/// <summary>
	/// Destr this instance.
	/// </summary>
	public void Destr() {
		Destroy (gameObject);
	}
}
