/*
 * Runs the hook's cast and reel cycle. Drop detaches it from its holder, enables physics and shows
 * a line back to the player. Landing on water freezes it and attaches nearby pickups, while first
 * hitting anything other than the player or a pickup puts it back and returns the player's hand.
 * On water, holding Attack reels it in; within 2 units of the player it is restored to its start
 * parent and local pose, and each attached child is sent AddItem. Child 0 is what RotateHook tilts
 * and child 1 holds the splash particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HookController : MonoBehaviour {

	private InventoryController inventory;
	private ParticleSystem splashes;
	private PlayerController player;
	private LineRenderer _lr;
	private Rigidbody _rb;
	private Collider _col;

	public GameObject splash;

	public bool droped;
	public bool onwater;
	public bool translate;
	public bool canPickup;
	/// <summary>
	/// Local pose and parent saved in Start let both the reel-in and a failed cast put the hook
	/// back.
	/// </summary>
	private Vector3 startPos;
	private Vector3 startRotation;
	private Transform startTrans;
	// Use this for initialization
	void Start () {
		startPos = transform.localPosition;
		startRotation = transform.localEulerAngles;
		startTrans = transform.parent;
		splashes = transform.GetChild(1).GetComponent<ParticleSystem> ();
		player = GetComponentInParent<PlayerController> ();
		_rb = GetComponent<Rigidbody> ();
		_col = GetComponent<Collider> ();
		_lr = GetComponent<LineRenderer> ();
		_lr.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (droped) {
			_lr.SetPosition (0, transform.position);
			// The line runs to a point 0.3 right of and 0.4 above the player.
			_lr.SetPosition (1, player.transform.position + player.transform.right * 0.3f + Vector3.up * 0.4f);
			if (onwater) {
				if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown ("Attack")) {
					translate = true;
					splashes.gameObject.SetActive (true);
					splashes.Play ();
				} 
				if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp ("Attack")) {
					translate = false;
					splashes.Stop ();
				}
			}
		}
		if (translate) {
			// Moves 6.5 units per second toward the player's x and z while keeping its own height.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z), Time.deltaTime * 6.5f);
			if (Vector3.Distance (transform.position, player.transform.position) < 2f) {
				canPickup = true;
				splashes.gameObject.SetActive (false);
				translate = false;
				StartCoroutine (RotateHook (0f));
				transform.SetParent (startTrans);
				transform.localPosition = startPos;
				transform.localEulerAngles = startRotation;
				_rb.isKinematic = true;
				_col.isTrigger = true; 
				droped = false;
				_lr.enabled = false;
				AddLoot ();
			}
		}

	}

	void AddLoot () {
		// Children from the last down to index 2 are caught pickups; with 5 children, indices 4, 3
		// and 2 get AddItem.
		for (int i = transform.childCount; i > 2; i--) {
			transform.GetChild(i-1).SendMessage ("AddItem");
		}
	}
	public void Drop (float force) {
		_rb.isKinematic = false;
		// Forward impulse is force times 20, e.g. 0.5 gives 10, plus one unit up.
		_rb.AddForce (player.transform.forward * force * 20 + Vector3.up, ForceMode.Impulse);
		_col.isTrigger = false;
		transform.SetParent (null);
		droped = true;
		_lr.enabled = true;
		StartCoroutine (RotateHook (130f));
	}

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("Water")) {
			if (!_rb.isKinematic) {
				Instantiate (splash, transform.position, splash.transform.rotation);
				_rb.isKinematic = true;
				_col.isTrigger = true;
				onwater = true;

				// Grabs pickups already within 0.2 units on landing; later ones are caught by the
				// Pickup branch below.
				Collider[] cols = Physics.OverlapSphere (transform.position, 0.2f);
				for (int i = 0; i < cols.Length; i++) {
					if (cols [i].CompareTag ("Pickup")) {
						cols [i].transform.SetParent (transform);
						cols [i].GetComponent<Collider> ().enabled = false;
						if (cols [i].GetComponent<PickupController> ()) {
							cols [i].GetComponent<PickupController> ().speed = 0;
						}
					}
				}
			}
		}
		if (other.CompareTag ("Pickup")) {
			if (onwater) {
				other.transform.SetParent (transform);
				other.GetComponent<Collider> ().enabled = false;
				if (other.GetComponent<PickupController> ()) {
					other.GetComponent<PickupController> ().speed = 0;
				}
			}
		}
	}

	void OnCollisionEnter (Collision other) {
		// Only before landing on water; touching the player or a pickup does not end the cast.
		if (!onwater) {
			if (!other.collider.CompareTag ("Player") && !other.collider.CompareTag ("Pickup")) {
				Debug.LogWarning ("nowater");
				translate = false;
				StartCoroutine (RotateHook (0f));
				transform.SetParent (startTrans);
				transform.localPosition = startPos;
				transform.localEulerAngles = startRotation;
				_rb.isKinematic = true;
				_col.isTrigger = true; 
				droped = false;
				_lr.enabled = false;
				player.ReturnHandWithHook ();
			}
		}
	}
	/// <summary>
	/// Turns child 0 about local x at 200 degrees per second; MoveTowards reaches the target
	/// exactly, ending the loop.
	/// </summary>
	IEnumerator RotateHook (float value) {
 		Transform rot = transform.GetChild (0);
		float currentRotArg = rot.localEulerAngles.x;
		while (currentRotArg != value) {
			currentRotArg = Mathf.MoveTowards (currentRotArg, value, Time.deltaTime * 200);
			rot.localEulerAngles = new Vector3 (currentRotArg, 0, 0);
			yield return null;
		}
	}
}
