/*
 * Drives the first-person survival player: it drains drink, food, breath and health each frame,
 * reads the Attack button, and routes each press by building mode and by the index of the
 * right-hand item. A coroutine casts a ray from the screen centre every frame into the shared hit
 * field, which the info text, the take button and the delayed axe, spear and loot actions all
 * read. Hand changes go through RotateLeftHand and RotateRightHand, which move an angle with
 * MoveTowards and use the speed 301 as a signal to clear the selection flags. Building runs from
 * Building to the Build loop, which ends when Attack or CancelBuild clears building. Stats are
 * written to PlayerPrefs every 10 seconds and read back in Start.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Audio clips are used by index: 0 on placing a building, 1 on an axe impact, 2 on a swing or
	/// throw, 3 on dropping the tin can, 4 on eating and 5 on drinking.
	/// </summary>
	public AudioSource asource;
	public AudioClip[] clips;
	public Image hpBar;
	public Image foodBar;
	public Image drinkBar;
	public Image blood;
	public Image forceBar;
	public Text infoText;
	public Transform rightHand;
	public Transform leftHand;
	public GameObject hook;
	public GameObject	jumpButton;
	public RodController rod;
	public GameObject takeButton;
	public GameObject hammerButton;
	public GameObject rotateButton;
	public GameObject cancelBuildBtn;
	public GameObject buildingPlace;
	public GameObject chestButton;
	public GameObject chestLayer;
	public GameObject splash;
	public Image underwaterBar;
	public Animator rightAnimator;
	public Animator leftAnimator;
	public GameObject[] rightItems;
	/// <summary>
	/// Parallel to rightItems: rightId[i] is the item id that shows rightItems[i].
	/// </summary>
	public int[] rightId;
	public GameObject[] leftItems;
	public int[] leftId;
	public GameObject[] buildings;
	/// <summary>
	/// Parallel to buildings and read with the same index; the Building loop runs to
	/// buildings.Length, so this array needs at least as many entries.
	/// </summary>
	public int[] buildinsId;

	public int currItemLeft;
	/// <summary>
	/// Holds an index into rightItems and rightId, not an item id; -1 means the right hand is
	/// empty.
	/// </summary>
	public int currItemRight;
	/// <summary>
	/// True while the right hand is lowering or raising; it blocks Attack, the hook release and new
	/// selections until a rotation that ends at angle 0 or runs at speed 301 clears it.
	/// </summary>
	public bool selectRightItemProcess;
	public bool selectLeftItemProcess;
	public bool building = false;
	public GameObject buildPlace;

	private GameController gameController;
	public ItemLayerController hammerILtroller;
	public InventoryController inventory;
	public CanvasController ctoller;
	/// <summary>
	/// Set when the left hand finishes rising to 0 for a placement, so CancelBuild knows to lower
	/// it again.
	/// </summary>
	private bool blockLeftHand = false;
	private bool dropHand = false;
	private bool push = false;
	/// <summary>
	/// Refreshed every frame by Eyes and read later by Attack, TakeLoot and the delayed attack
	/// coroutines, so they act on whatever the centre ray hits at that moment.
	/// </summary>
	private RaycastHit hit;
	private float rightHandAngle;
	private float leftHandAngle;
	private bool attack;
	/// <summary>
	/// Written by the Build loop each physics step; true only while the preview is snapped to a
	/// matching collider.
	/// </summary>
	private bool canBuild;
	private bool die;
	private bool openChest;
	private int currBuildId;
	private bool repair;
	/// <summary>
	/// The placement preview spawned by Build; CancelBuild destroys it.
	/// </summary>
	private GameObject _building;
	/// <summary>
	/// The Build loop's own 5-unit ray hit; OnRotateBuild rotates the collider it holds.
	/// </summary>
	private RaycastHit hitPoint;

	/// <summary>
	/// Stats run from 0 to 100 and are divided by 100 to fill the UI bars.
	/// </summary>
	public float currHp = 100;
	public float currDrink = 100;
	public float currFood = 100;

	// Use this for initialization
	void Start () {
		// Needs a GameController-tagged object in the scene; without one GetComponent is called on
		// null and Start throws.
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		rightHandAngle = -30;
		leftHandAngle = -30;
		StartCoroutine (Eyes ());
		StartCoroutine (SaveStats ());
		// Saved stats are restored only when the integer key FL is above 0; otherwise the 100
		// defaults stay.
		if(PlayerPrefs.GetInt("FL")>0){
			currDrink = PlayerPrefs.GetFloat ("DP", 100);
			currFood = PlayerPrefs.GetFloat ("FP", 100);
			currHp = PlayerPrefs.GetFloat ("HP", 100);
		}
	}

	void Update(){
		if (!die) {
			// Drink empties from 100 in 500 seconds and food in 900 seconds; nothing here clamps
			// them, so they keep falling below 0.
			currDrink -= Time.deltaTime/5;
			currFood -= Time.deltaTime/9;
			drinkBar.fillAmount = currDrink / 100;
			foodBar.fillAmount = currFood / 100;
			// Breath lasts 8 seconds while the underwater bar is shown.
			if (underwaterBar.enabled)
				underwaterBar.fillAmount -= Time.deltaTime / 8;
			// Any empty meter costs 5 hp per second, so full health lasts 20 seconds.
			if (currDrink <= 0 || currFood <= 0|| underwaterBar.fillAmount <=0)
				currHp -= (Time.deltaTime * 5);
			hpBar.fillAmount = currHp / 100;
			// The blood overlay's alpha grows as health falls: at 40 hp it is 0.6.
			blood.color = new Color (blood.color.r, blood.color.g, blood.color.b, (100 - currHp) / 100);
			if (currHp <= 0) {
				ctoller.YouDie ();
				die = true;
			}
		}
		// A press starts the action and a release throws the hook, so charging the hook force
		// lasts as long as the button is held.
		if (CrossPlatformInputManager.GetButtonDown ("Attack") && !selectRightItemProcess) {
			Attack ();
		}
		if (CrossPlatformInputManager.GetButtonUp ("Attack") && !selectRightItemProcess && !building) {
			DropHook ();
		}
	}

	/// <summary>
	/// Saves every 10 seconds for the whole life of the object; each run starts the next one.
	/// </summary>
	IEnumerator SaveStats(){
		yield return new WaitForSeconds (10);
		PlayerPrefs.SetFloat ("HP", currHp);
		PlayerPrefs.SetFloat ("FP", currFood);
		PlayerPrefs.SetFloat ("DP", currDrink);
		StartCoroutine (SaveStats ());
	}

	/// <summary>
	/// Refills breath one second after leaving water unless the player has gone back under by then.
	/// </summary>
	IEnumerator UPWaterDelay(){
		yield return new WaitForSeconds (1);
		if (!underwaterBar.enabled)
			underwaterBar.fillAmount = 1;
	}

	void FixedUpdate(){
		if (underwaterBar.enabled) {
			// While swimming, the jump button appears when any BuildingController named Foundation
			// is within 1.7 units; it is turned off only in the else branch reached on the last
			// collider when that collider has no BuildingController, and an empty overlap leaves
			// it unchanged.
			Collider[] colliders = Physics.OverlapSphere (transform.position, 1.7f);
			for (int i = 0; i < colliders.Length; i++) {
				if (colliders [i].GetComponent<BuildingController> ()) {
					if (colliders [i].GetComponent<BuildingController> ().name == "Foundation") {
						jumpButton.SetActive (true);
						break;
					}
				}else if (i == colliders.Length - 1){
					jumpButton.SetActive (false);
				}
			}
		}
	}

	void Attack(){
		if (building) {
			// The hammer with a placed item id of 15 or more plays the hit, restores the crosshair
			// and leaves building mode before the common placement steps below.
			if (currItemRight == 1 && currBuildId >= 15) {
				if (canBuild) {
					hammerILtroller.UpdateRef ();
					rightAnimator.SetTrigger ("Hit");
					building = false;
					buildingPlace.SetActive(building);
					rotateButton.SetActive (false);
					ctoller.cross.enabled = true;
				}
			}
			// Clearing building here ends the Build loop, which then finalizes and saves the
			// preview at its next physics step.
			if (canBuild) {
				asource.PlayOneShot (clips [0]);
				inventory.DropItem (currBuildId, 1);
				cancelBuildBtn.SetActive (false);
				leftAnimator.SetBool ("Turn", false);
				StartCoroutine (RotateLeftHand (-30, 300));
				gameController.DisableColliders ();
				building = false;
				buildingPlace.SetActive(building);
				rotateButton.SetActive (false);
			}
		} else {
			// Not building: the branch is chosen by the right-hand index, 0 for the hook and 1 to
			// 5 for the other tools.
			if (currItemRight == 0){
				if (!hook.GetComponent<HookController> ().droped) {
					StartCoroutine (ForceUpper ());
				}
			} else if (currItemRight == 1) {
				// With the hammer, resCan gates the action: outside repair mode it opens building
				// for hammerILtroller.currId, and in repair mode it swings.
				if (hammerILtroller.resCan) {
					if (!repair) {
						Building (hammerILtroller.currId);
						ctoller.ChangeLayer (0);
					} else if (!attack) {
						// infoText.enabled is used as the target-valid flag; Eyes turns it on only
						// when the ray hits something this tool can act on.
						asource.PlayOneShot (clips [2]);
						rightAnimator.SetTrigger ("Hit");
						if (infoText.enabled) {
							// A repair swing takes one item of id 13 and one from woodCount, then
							// passes -25 to the target's GetDamage.
							inventory.DropItem (13, 1);
							inventory.woodCount--;
							StartCoroutine (AxeAttack (-25));
							attack = true;
						}
					}
				}
			} else if (currItemRight == 2 && !attack) {
				asource.PlayOneShot (clips [2]);
				rightAnimator.SetTrigger ("Hit");
				// The attack flag stops a new swing until AxeAttack clears it 0.3 seconds later.
				if (infoText.enabled) {
					StartCoroutine (AxeAttack (25));
					attack = true;
				}
			} else if (currItemRight == 3) {
				// The first press casts the rod; a press while fishing pulls in the catch; both
				// act after a 0.3 second delay.
				if (!rod.fishing) {
					asource.PlayOneShot (clips [2]);
					rightAnimator.SetTrigger ("Hit");
					StartCoroutine (Fishing(false));
				} else {
					asource.PlayOneShot (clips [2]);
					rightAnimator.SetTrigger ("Hit");
					StartCoroutine (Fishing(true));
				}
			}else if (currItemRight == 4){
				asource.PlayOneShot (clips [2]);
				// Only the first five inventory slots are checked; each slot holding item 21
				// becomes item 28 from the ItemDatabase.
				if(hit.collider != null && (hit.collider.CompareTag("Base") || hit.collider.CompareTag("Water"))){
					for (int i=0; i<5; i++) {
						if(inventory.Items[i].itemId == 21){
							// The first tincan found lowers the hand; the others only fill.
							if (!selectRightItemProcess)
								DropItemFromHand(21);
							inventory.Items [i] = GameObject.FindGameObjectWithTag ("GameController").GetComponent<ItemDatabase>().GetItem(28);
							inventory.Slots[i].UpdateSlot(inventory);
						}
					}
				}
			}else if (currItemRight == 5) {
				asource.PlayOneShot (clips [2]);
				if (!attack) {
					rightAnimator.SetTrigger ("Spear");
					// The spear swing animates even with no target, but damage and the attack lock
					// need a valid target.
					if (infoText.enabled) {
						StartCoroutine (SpearAttack ());
						attack = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// The 0.3 second wait lets the swing animation play before the rod acts; the second fishing
	/// check keeps a cast from being repeated.
	/// </summary>
	IEnumerator Fishing(bool getFish){
		yield return new WaitForSeconds (0.3f);
		if (!getFish) {
			if(!rod.fishing){
				rod.OnFishing();
			}
		} else {
			rod.GetFish ();
		}
	}

	IEnumerator SpearAttack(){
		yield return new WaitForSeconds (0.3f);
		// The hit is read again after the wait, so the shark must still be under the crosshair to
		// take between 5 and 10 damage.
		if (infoText.enabled && hit.collider.CompareTag ("Shark")) {
			hit.collider.GetComponentInParent<SharkController>().OnGetDamage(UnityEngine.Random.Range(5f, 10f));
		}
		attack = false;
	}

	IEnumerator AxeAttack(float dmg){
		yield return new WaitForSeconds (0.3f);
		if (infoText.enabled) {
			asource.PlayOneShot (clips [1]);
			// A palm whose StationController reports finished growth takes 15 damage as a palm;
			// any other target takes dmg through its parent BuildingController, and the station
			// and chest UI are closed.
			if(hit.collider.CompareTag("Palm")){
				if (hit.collider.GetComponentInParent<StationController>().finishGrowth){
					hit.collider.GetComponent<PalmController>().OnGetDmg(15f);
				}else{
					hit.collider.GetComponentInParent<BuildingController>().GetDamage (dmg);					
					stationSlot.SetActive (false);
					chestLayer.SetActive (false);
					chestButton.SetActive (false);
				}
			}else{
				hit.collider.GetComponentInParent<BuildingController>().GetDamage (dmg);
				stationSlot.SetActive (false);
				chestLayer.SetActive (false);
				chestButton.SetActive (false);
			}
		}
		attack = false;
	}

	/// <summary>
	/// Runs once per frame until the object is destroyed and keeps the hit field current for the
	/// rest of the class.
	/// </summary>
	IEnumerator Eyes(){
		while (true) {
			Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
			if (Physics.Raycast (ray, out hit, 3)) {
				// The axe shows a target's name and hp for any building part except the floor and
				// the base, and shows Cut palm only for a grown palm.
				if (currItemRight == 2 && !hit.collider.CompareTag ("Floor") && !hit.collider.CompareTag ("Base")) {
					if (hit.collider.CompareTag ("Palm")) {
						if (hit.collider.GetComponentInParent<StationController>().finishGrowth) {
							infoText.enabled = true;
							infoText.text = "Cut palm";
						} else
							infoText.enabled = false;
					}else if (hit.collider.GetComponentInParent<BuildingController> ()) {
						infoText.enabled = true;
						infoText.text = hit.collider.GetComponentInParent<BuildingController> ().name + ": " +hit.collider.GetComponentInParent<BuildingController> ().currHp +"hp";
					} else
						infoText.enabled = false;
				} else if (currItemRight == 4) {
					if (hit.collider.CompareTag("Base")||hit.collider.CompareTag("Water")) {
						infoText.enabled = true;
						infoText.text = "Get water";
					} else
						infoText.enabled = false;
				} else if (currItemRight == 5) {
					if (hit.collider.CompareTag ("Shark")) {
						infoText.enabled = true;
						infoText.text = "Attack!";
					} else
						infoText.enabled = false;
				} else if (currItemRight == 1) {
					if (repair) {
						if (!hit.collider.CompareTag ("Floor") && !hit.collider.CompareTag ("Base")) {
							if (hit.collider.GetComponentInParent<BuildingController> ()) {
								infoText.enabled = true;
								infoText.text = hit.collider.GetComponentInParent<BuildingController> ().name + ": " + hit.collider.GetComponentInParent<BuildingController> ().currHp + "hp";
							} else
								infoText.enabled = false;
						} else {
							infoText.enabled = false;
						}
					} else {
						infoText.enabled = false;
					}
				} else {
					infoText.enabled = false;
				}
				// The take button depends only on the Pickup tag, whatever is in hand.
				if (hit.collider.CompareTag ("Pickup")) {
					takeButton.SetActive (true);
				} else {
					takeButton.SetActive (false);
				}
			} else {
				infoText.enabled = false;
				takeButton.SetActive (false);
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	/// <summary>
	/// Toggles the chest panel; opening it also opens the inventory if it is closed, so both are
	/// visible together.
	/// </summary>
	public void OnOpenChest(){
		if (!openChest) {
			chestLayer.SetActive (true);
			if(!ctoller.open){
				ctoller.OnOpenInventory ();
			}
			openChest = true;
		} else {
			chestLayer.SetActive (false);
			openChest = false;
		}
	}

	public void PlayEat(bool drink){
		if (!drink) {
			asource.PlayOneShot (clips [4]);
		} else {
			asource.PlayOneShot (clips [5]);
		}
	}

	/// <summary>
	/// UI panel given to a station on trigger enter and hidden on exit or after an axe hit.
	/// </summary>
	public GameObject stationSlot;

	void OnTriggerEnter(Collider other){
		if (other.CompareTag ("Station")) {
			other.GetComponent<StationController> ().ShowStationSlot (stationSlot);
		}else if (other.CompareTag ("Chest")) {
			other.GetComponent<ChestController> ().UpdateInventory(chestLayer);
			chestButton.SetActive (true);
		}else if (other.CompareTag ("Water") && !building) {
			// Entering water spawns a splash half a unit below the player and starts the breath
			// meter; this is skipped while building.
			Instantiate (splash, transform.position - Vector3.up / 2, splash.transform.rotation);
			underwaterBar.enabled = true;
		}
	}

	void OnTriggerExit(Collider other){
		if (other.CompareTag ("Station")) {
			stationSlot.SetActive (false);
		}else if (other.CompareTag ("Chest")) {
			if(openChest){
				OnOpenChest ();
			}
			chestButton.SetActive (false);
		}else if (other.CompareTag ("Water")) {
			// The bar is hidden at once but refilled only after the one-second delay.
			StartCoroutine (UPWaterDelay ());
			underwaterBar.enabled = false;
		}
	}

	public void TakeLoot(){
		// Sends AddItem to the object under the crosshair; Eyes only shows the take button for
		// Pickup-tagged hits, and the button is hidden right after.
		hit.collider.SendMessage ("AddItem");
		StartCoroutine(TakeShake());
		leftAnimator.SetTrigger ("Take");
		takeButton.SetActive (false);
	}

	/// <summary>
	/// Lifts the left hand to 0 at 200 deg/s, then after half a second lowers it to -30 at 100
	/// deg/s.
	/// </summary>
	IEnumerator TakeShake(){
		yield return new WaitForSeconds (0);
		StartCoroutine (RotateLeftHand (0, 200));
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (RotateLeftHand (-30, 100));
	}

	/// <summary>
	/// Equips a main-hand item only while no hand change is running, the hook is neither thrown nor
	/// on the water, and the rod is not fishing.
	/// </summary>
	public void TakeItem(int id, Item.ItemType type){
		if (!selectRightItemProcess && type == Item.ItemType.MainHand &&!hook.GetComponent<HookController>().onwater && !rod.fishing && !hook.GetComponent<HookController>().droped) {
			if (currItemRight > -1) {
				// Switching needs the hand fully raised (angle 0) and a different item id; the
				// swap goes through SelectItem.
				if (rightHandAngle == 0 && rightId [currItemRight] != id) {
					for (int i = 0; i < rightId.Length; i++) {
						if (rightId [i] == id) {
							if (id == 1)
								hammerButton.SetActive (true);
							else {
								hammerButton.SetActive (false);
								CancelBuild (false);
							}
							StartCoroutine (SelectItem (true, i));
							break;
						} else if (i == rightId.Length - 1) {
							Debug.LogError ("Not finded object with id: " + id + ". (Right hand)");
						}
					}
				}
			} else {
				// From an empty hand, equipping needs the hand at rest, -30 or -90; the item is
				// shown at once and the hand rises at 301 deg/s, which clears
				// selectRightItemProcess on arrival.
				if (rightHandAngle == -30 || rightHandAngle == -90) {
					for (int i = 0; i < rightId.Length; i++) {
						if (rightId [i] == id) {
							if (id == 1)
								hammerButton.SetActive (true);
							else {
								hammerButton.SetActive (false);
								CancelBuild (false);
							}
							// Any item other than the hammer also cancels building mode.
							selectRightItemProcess = true;
							print ("equip_"+rightItems [i].name);
							rightItems [i].SetActive (true);
							currItemRight = i;
							StartCoroutine (RotateRightHand (0, 301));
							break;
						} else if (i == rightId.Length - 1) {
							Debug.LogError ("Not finded object with id: " + id + ". (Right hand)");
						}
					}
				}
			}
		}
		if (type == Item.ItemType.OffHand) {

		}
	}

	/// <summary>
	/// Acts only when the held right item has the given id; an id held in the left hand is accepted
	/// and ignored.
	/// </summary>
	public void DropItemFromHand(int id){
		if (currItemRight > -1 && !hook.GetComponent<HookController>().onwater&& rightId [currItemRight] == id) {
			if (id == 1) {
				hammerButton.SetActive (false);
				CancelBuild (false);
			}
			if (id == 21) {
				asource.PlayOneShot (clips [3]);
			}
			// Set before the coroutine so no new action starts during the 0.4 second lowering.
			selectRightItemProcess = true;
			StartCoroutine (DropItem (true));
			return;
		}else if (currItemLeft > -1 && leftId [currItemLeft] == id){
			return;
		}
	}

	IEnumerator DropItem(bool right){
		if (right) {
			StartCoroutine (RotateRightHand (-90, 301));
			// At 301 deg/s the hand goes from 0 to -90 in about 0.3 s, so the item is hidden only
			// after the hand is down.
			yield return new WaitForSeconds (0.4f);
			rightItems [currItemRight].SetActive (false);
			print ("drop_"+rightItems [currItemRight].name);
			currItemRight = -1;
		}
	}

	/// <summary>
	/// Swaps the right item in three steps: lower to -90, swap the active object after 0.4 s, then
	/// raise to 0.
	/// </summary>
	IEnumerator SelectItem(bool rightHand, int newItemId){
		if (rightHand) {
			selectRightItemProcess = true;
			// Lowering at 300 rather than 301 leaves selectRightItemProcess set until the raise
			// back to 0 finishes.
			StartCoroutine (RotateRightHand (-90, 300));
			yield return new WaitForSeconds (0.4f);

			rightItems [currItemRight].SetActive (false);
			print ("equip_"+rightItems [newItemId].name);
			rightItems [newItemId].SetActive (true);
			currItemRight = newItemId;
			// Ending at angle 0 clears selectRightItemProcess and allows input again.
			StartCoroutine (RotateRightHand (0, 301));
		}
	}

	IEnumerator RotateLeftHand(float value, float speed){
		// MoveTowards lands exactly on the target, so the equality loop ends. At 200 deg/s the
		// lift from -30 to 0 takes 0.15 s. Several of these can run at once on leftHandAngle.
		while (leftHandAngle!=value) {
			// When dropHand is set, the target is forced to -90 and the right item index is
			// cleared after each step.
			if (dropHand) {
				value = -90;
				leftHandAngle = Mathf.MoveTowards (leftHandAngle, value, Time.deltaTime * speed);
				leftHand.localEulerAngles = new Vector3 (leftHandAngle, 180, 0);
				yield return null;
				currItemRight = -1;
			} else {
				leftHandAngle = Mathf.MoveTowards (leftHandAngle, value, Time.deltaTime * speed);
				leftHand.localEulerAngles = new Vector3(leftHandAngle, 180, 0);
				yield return null;
			}
		}
		// Reaching 0 marks the left hand as raised for building, which CancelBuild reads.
		if (leftHandAngle == 0) {
			blockLeftHand = true;
		}
		// Speed 301 marks a selection move, so its end clears the left-hand flags.
		if (speed == 301) {
			dropHand = false;
			selectLeftItemProcess = false;
		}
	}

	/// <summary>
	/// Moves rightHandAngle to value with MoveTowards, which lands exactly on the target; at 100
	/// deg/s the move from -30 to 0 takes 0.3 s.
	/// </summary>
	IEnumerator RotateRightHand(float value, float speed){
		while (rightHandAngle!=value) {
			if (dropHand) {
				value = -90;
				rightHandAngle = Mathf.MoveTowards (rightHandAngle, value, Time.deltaTime * speed);
				rightHand.localEulerAngles = new Vector3(rightHandAngle, 180, 0);
				yield return null;
				currItemRight = -1;
			} else {
				rightHandAngle = Mathf.MoveTowards (rightHandAngle, value, Time.deltaTime * speed);
				rightHand.localEulerAngles = new Vector3(rightHandAngle, 180, 0);
				yield return null;
			}
		}
		// The flags clear when the hand ends raised, or after any 301-speed move such as the drop
		// to -90.
		if (rightHandAngle == 0 || speed == 301) {
			dropHand = false;
			selectRightItemProcess = false;
		}
	}

	/// <summary>
	/// Id 32 only switches on repair mode; any other id starts placement if none is running.
	/// </summary>
	public void Building(int id){
		if (id == 32) {
			repair = true;
		} else if (!building) {
			repair = false;
			for (int i = 0; i < buildings.Length; i++) {
				if (id == buildinsId [i]) {
					building = true;
					buildingPlace.SetActive (building);
					currBuildId = id;
					// Ids below 15 raise the left hand with the item and show the cancel button.
					if (id < 15) {
						ctoller.ChangeLayer (0);
						cancelBuildBtn.SetActive (true);
						StartCoroutine (RotateLeftHand (0, 200));
						leftAnimator.SetBool ("Turn", true);
					}
					// Collider groups follow the prefab index: 4 and 5 use Wall, 6 uses Base,
					// above 6 use Fur, and lower indexes use the prefab's own name as the tag.
					if (i == 4 || i == 5) {
						gameController.EnableColliders ("Wall");
					} else if (i == 6) {
						gameController.EnableColliders ("Base");
					} else if (i > 6) {
						gameController.EnableColliders ("Fur");
					} else {
						gameController.EnableColliders (buildings [i].name);
					}
					// Build gets the array index, not the item id, and uses the same index groups
					// to decide where the preview can snap.
					StartCoroutine (Build (i));
					break;
				} else if (i == buildings.Length - 1) {
					Debug.LogError ("Item with id: " + id+" not finded!");
				}
			}
		}
	}

	/// <summary>
	/// Rotates the snapped target collider, not the preview; the Build loop copies that collider's
	/// rotation to the preview each physics step, so the preview turns with it.
	/// </summary>
	public void OnRotateBuild(){
		hitPoint.collider.transform.localEulerAngles += new Vector3 (0, 90, 0);
	}

	public void CancelBuild(bool leftHand){
		// The left hand is lowered when asked or when it is still raised from a placement.
		if (leftHand||blockLeftHand) {
			leftAnimator.SetBool ("Turn", false);
			StartCoroutine (RotateLeftHand (-30, 200));
			blockLeftHand = false;
		}
		// The hammer button stays only while the hammer is in the right hand or the left hand is
		// still raised.
		if(!blockLeftHand&&currItemRight!=1)
			hammerButton.SetActive (false);
		cancelBuildBtn.SetActive (false);
		ctoller.ChangeLayer (0);
		// The preview is destroyed before building is cleared, so the Build loop ends and its null
		// check skips saving it.
		if (building)
			Destroy (_building);
		gameController.DisableColliders ();
		rotateButton.SetActive (false);
		building = false;
		repair = false;
		buildingPlace.SetActive(building);
	}

	/// <summary>
	/// Spawns a preview. Each physics step snaps it to a collider with the matching tag (green,
	/// placeable) or leaves it red at the hit point. A miss hides the rotate button and otherwise
	/// keeps the previous state, as a Player hit in the last branch does.
	/// </summary>
	IEnumerator Build(int buildId){
		// The preview starts at buildPlace and is moved by the ray from the next step on.
		buildPlace.SetActive (true);
		_building = Instantiate (buildings [buildId], buildPlace.transform.position, Quaternion.identity);
		// Loops once per physics step until Attack or CancelBuild clears building.
		while (building) {
			if (_building != null) {
				Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
				if (Physics.Raycast (ray, out hitPoint, 5)) {
					if(buildId == 4 || buildId == 5){
						if(hitPoint.collider.CompareTag("Wall")){
							_building.GetComponentInChildren<Renderer>().material.color = Color.green;
							_building.transform.position = hitPoint.collider.transform.position;
							_building.transform.rotation = Quaternion.Euler (hitPoint.collider.transform.eulerAngles.x, 
								hitPoint.collider.transform.eulerAngles.y, hitPoint.collider.transform.eulerAngles.z);
							canBuild = true;
						}else{
							_building.GetComponentInChildren<Renderer>().material.color = Color.red;
							_building.transform.position = hitPoint.point;
							canBuild = false;
						}
					}else if(buildId == 6){
						if(hitPoint.collider.CompareTag("Base")){
							_building.GetComponentInChildren<Renderer>().material.color = Color.green;
							_building.transform.position = hitPoint.collider.transform.position;
							_building.transform.rotation = Quaternion.Euler (hitPoint.collider.transform.eulerAngles.x, 
								hitPoint.collider.transform.eulerAngles.y, hitPoint.collider.transform.eulerAngles.z);
							canBuild = true;
						}else{
							_building.GetComponentInChildren<Renderer>().material.color = Color.red;
							_building.transform.position = hitPoint.point;
							canBuild = false;
						}
					}else if(buildId > 6){
						if(hitPoint.collider.CompareTag("Fur")){
							_building.GetComponentInChildren<Renderer>().material.color = Color.green;
							_building.transform.position = hitPoint.collider.transform.position;
							_building.transform.rotation = Quaternion.Euler (hitPoint.collider.transform.eulerAngles.x, 
								hitPoint.collider.transform.eulerAngles.y, hitPoint.collider.transform.eulerAngles.z);
							rotateButton.SetActive(true);
							canBuild = true;
						}else{
							_building.GetComponentInChildren<Renderer>().material.color = Color.red;
							_building.transform.position = hitPoint.point;
							rotateButton.SetActive(false);
							canBuild = false;
						}
					}else if(hitPoint.collider.CompareTag(buildings [buildId].name)){
						_building.GetComponentInChildren<Renderer>().material.color = Color.green;
						_building.transform.position = hitPoint.collider.transform.position;
						_building.transform.rotation = Quaternion.Euler (hitPoint.collider.transform.eulerAngles.x, 
							hitPoint.collider.transform.eulerAngles.y, hitPoint.collider.transform.eulerAngles.z);
						rotateButton.SetActive(true);
						canBuild = true;
					}else if(!hitPoint.collider.CompareTag("Player")){
						_building.GetComponentInChildren<Renderer>().material.color = Color.red;
						_building.transform.position = hitPoint.point;
						rotateButton.SetActive(false);
						canBuild = false;
					}
				} else {
					rotateButton.SetActive (false);
				}
			}
			// Stepping with physics keeps the preview in step with the collider changes from
			// EnableColliders.
			yield return new WaitForFixedUpdate();
		}
		// Placement is final here: the part is activated, its tint is reset to white and it is
		// saved with the prefab index.
		if (_building != null) {
			_building.GetComponent<BuildingController> ().OnBuild ();
			_building.GetComponentInChildren<Renderer> ().material.color = Color.white;
			gameController.OnSaveBuilding (_building.transform.position, _building.transform.eulerAngles, buildId, _building.GetComponent<BuildingController> ());
		}
	}

	/// <summary>
	/// Called on Attack release with the hook in hand: a hook not on the water is thrown with the
	/// charged force, and a hook on the water that can be picked up comes back.
	/// </summary>
	private void DropHook(){
		if (currItemRight == 0) {
			if (!hook.GetComponent<HookController> ().onwater) {
				asource.PlayOneShot (clips [2]);
				push = false;
				rightAnimator.SetBool ("UpHand", push);
				StartCoroutine (RotateRightHand (-30, 100));
				// The throw force is the bar fill, from 0 to 1, read before the bar is reset.
				hook.GetComponent<HookController> ().Drop (forceBar.fillAmount);
				forceBar.fillAmount = 0;
			} else if (hook.GetComponent<HookController> ().canPickup) {
				ReturnHandWithHook ();
			}
		}
	}

	/// <summary>
	/// Raising the hand and clearing both hook flags lets the hook be thrown again.
	/// </summary>
	public void ReturnHandWithHook(){
		StartCoroutine (RotateRightHand (0, 100));
		hook.GetComponent<HookController> ().onwater = false;
		hook.GetComponent<HookController> ().canPickup = false;
	}

	/// <summary>
	/// Runs while the button is held; DropHook clears push to stop it.
	/// </summary>
	IEnumerator ForceUpper(){
		push = true;
		rightAnimator.SetBool ("UpHand", push);
		while (push) {
			// The bar fills at 1 per second, so a full charge takes one second, and the hand tilts
			// up by as much as 20 degrees.
			forceBar.fillAmount = Mathf.MoveTowards (forceBar.fillAmount, 1, Time.deltaTime);
			rightHand.localEulerAngles = new Vector3 (forceBar.fillAmount*20, 180, 0);
			yield return null;
		}
	}
}
