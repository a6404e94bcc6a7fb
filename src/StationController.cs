/*
 * Runs a cooking, water-purifying or planting station that the player fills through a StationSlot
 * panel, with the bool flags choosing which behaviour applies. OnDropItem saves a progress code
 * under "SC:" plus the building id and starts either the Cooking timer or the Growth animation.
 * Cooking then swaps the held item for the next database entry and refreshes the open panel.
 * OnGetItem clears the visuals, coroutines and saved code. Start reads the code back, so a station
 * that was busy when the scene loaded returns already finished, with no timer running.
 */
using UnityEngine;
using System.Collections;

public class StationController : MonoBehaviour {

	AudioSource asource;

	public Item item;
	ItemDatabase database;
	/// <summary>
	/// Cooking uses three dishes, each showing child 0 while cooking and child 1 when done; the
	/// purifier toggles dishes 0 and 1 themselves; plots scale dishes 0.
	/// </summary>
	public GameObject[] dishes;
	public ParticleSystem effect;

	//TYPE STATION
	public bool cookingStation;
	public bool waterPurifer;
	public bool cropplot;
	public bool treeCropplot;

	/// <summary>
	/// Ends the Growth loop, and StationSlot reads it to double a finished crop plot's yield.
	/// </summary>
	public bool finishGrowth;
	/// <summary>
	/// Scale units per second toward full size; with 0.5 a plot grows from zero to one in 2
	/// seconds.
	/// </summary>
	public float growthSpeed;

	void Start () {

		database = GameObject.FindGameObjectWithTag ("GameController").GetComponent<ItemDatabase> ();

		// Any saved code above zero means an item was placed earlier; the station is restored
		// straight to its finished result.
		if (PlayerPrefs.GetInt("SC:"+GetComponent<BuildingController>().id)>0){

			if(cookingStation==true){

				// Codes 1, 2 and 3 pick dishes 0, 1 and 2 and the database entry one past the raw
				// id dropped there (22, 24, 26), matching what Cooking would have produced.
				if (PlayerPrefs.GetInt ("SC:" + GetComponent<BuildingController> ().id) == 1) {
					item = database.items [23];
					dishes [0].transform.GetChild (1).gameObject.SetActive (true);
				}		
				if (PlayerPrefs.GetInt ("SC:" + GetComponent<BuildingController> ().id) == 3) {
					item = database.items [27];
					dishes [2].transform.GetChild (1).gameObject.SetActive (true);
				}			
				if (PlayerPrefs.GetInt ("SC:" + GetComponent<BuildingController> ().id) == 2) {
					item = database.items [25];
					dishes [1].transform.GetChild (1).gameObject.SetActive (true);
				}
			}

			if (waterPurifer==true) {

				item = database.items [29];
				dishes[1].SetActive(true);

			}
				
			// Plots come back at full scale with growth finished, which lets StationSlot pay out
			// the doubled crop yield.
			if(cropplot==true || treeCropplot==true){

				dishes[0].transform.localScale=Vector3.one;

				if(cropplot==true){item = database.items[26];}

				finishGrowth=true;
			}
		}
		}

	public void ShowStationSlot (GameObject slot) {
		
		slot.SetActive(true);
		// Cooking writes the finished item through this reference, so this must run before any
		// cooking ends.
		slotStation = slot;
		// One panel can serve several stations; currStation marks which one it shows, and Cooking
		// checks it before writing.
		slot.GetComponentInChildren<StationSlot>().currStation = this;
		slot.GetComponentInChildren<StationSlot>().item = item;
		slot.GetComponentInChildren<StationSlot>().UpdateSlot();
		slot.GetComponentInChildren<StationSlot>().nameStation.text=GetComponent<BuildingController>().name;


		if (cookingStation == true) {
			slot.GetComponentInChildren<StationSlot> ().informationText.text = "Put here raw food.";
		}
		else if(waterPurifer==true)
		{
			slot.GetComponentInChildren<StationSlot>().informationText.text="Put here salt water.";
		}
		else if(cropplot==true)
		{
			slot.GetComponentInChildren<StationSlot>().informationText.text="Put here a potato.";
		}
		else if(treeCropplot==true)
		{
			slot.GetComponentInChildren<StationSlot>().informationText.text="Put here palm seed.";
		}
	}

	public void OnGetItem()
	{
		if (cookingStation == true) {
			// Each dish is cleared whether it holds the raw id or the cooked id one above it.
			if (item.itemId == 22 || item.itemId == 23) {
				dishes [0].transform.GetChild (0).gameObject.SetActive (false);
				dishes [0].transform.GetChild (1).gameObject.SetActive (false);
			}
			if (item.itemId == 26 || item.itemId == 27) {
				dishes [2].transform.GetChild (0).gameObject.SetActive (false);
				dishes [2].transform.GetChild (1).gameObject.SetActive (false);
			}
			if (item.itemId == 24 || item.itemId == 25) {
				dishes [1].transform.GetChild (0).gameObject.SetActive (false);
				dishes [1].transform.GetChild (1).gameObject.SetActive (false);
			}
			GetComponent<AudioSource> ().Stop ();
			// Cooking and Growth are started by name in OnDropItem, so these calls stop them.
			StopCoroutine ("Cooking");
		}
		
		if (waterPurifer==true) {
			dishes [0].SetActive (false);
			dishes [1].SetActive (false);
			GetComponent<AudioSource> ().Stop ();
			StopCoroutine ("Cooking");
			effect.Stop ();
		}

		if(cropplot==true || treeCropplot==true)
		{
			dishes[0].transform.localScale=Vector3.zero;
			dishes[0].SetActive(false);
			finishGrowth=false;
			StopCoroutine("Growth");
		}

		// Deleting the code keeps Start from restoring a station that has been emptied.
		PlayerPrefs.DeleteKey("SC:"+GetComponent<BuildingController>().id);
		// A fresh Item is treated as empty by the None checks in StationSlot.
		item=new Item();
	
	}


	public void OnDropItem(Item _item)
	{
		if (cookingStation == true) {
			if (_item.itemId == 22) {
				PlayerPrefs.SetInt ("SC:" + GetComponent<BuildingController> ().id, 1);
				item = _item;
				dishes [0].transform.GetChild (0).gameObject.SetActive (true);
				effect.Play ();
				StartCoroutine ("Cooking", _item.itemId);
			}

			if (_item.itemId == 26) {
				PlayerPrefs.SetInt ("SC:" + GetComponent<BuildingController> ().id, 3);
				item = _item;
				dishes [2].transform.GetChild (0).gameObject.SetActive (true);
				effect.Play ();
				StartCoroutine ("Cooking", _item.itemId);
			}

			if (_item.itemId == 24) {				
				PlayerPrefs.SetInt ("SC:" + GetComponent<BuildingController> ().id, 2);
				item = _item;
				dishes [1].transform.GetChild (0).gameObject.SetActive (true);
				effect.Play ();
				StartCoroutine ("Cooking", _item.itemId);
			}
		} else {
			// Non-cooking stations always save 1, since Start only tests the code for being above
			// zero.
			PlayerPrefs.SetInt("SC:"+GetComponent<BuildingController>().id,1);
		}	

		if(waterPurifer==true)
		{
			dishes [0].SetActive (true);
			item = _item;
			effect.Play();
			StartCoroutine("Cooking", _item.itemId);
		}

		if(cropplot==true || treeCropplot==true)
		{
			dishes [0].SetActive(true);
			if (cropplot == true) {
				item = _item;
			}
			// Growth starts from the zero scale left by OnGetItem and runs until finishGrowth
			// turns true.
			StartCoroutine("Growth");
		}

	}
	
	IEnumerator Growth () {
	while(finishGrowth!=true){
			// MoveTowards never overshoots, so x lands exactly on 1 and the equality check ends
			// the loop.
			dishes[0].transform.localScale=Vector3.MoveTowards(dishes[0].transform.localScale, Vector3.one, Time.deltaTime*growthSpeed);
			if(dishes[0].transform.localScale.x==1){
				finishGrowth=true;
				}
			yield return null;
		}
	}

	GameObject slotStation;

	/// <summary>
	/// After 18.5 seconds the held item becomes database.items[itemId + 1]; for example 22 becomes
	/// entry 23. The item field, not the argument, picks the branch.
	/// </summary>
	IEnumerator Cooking(int id){
		GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds (18.5f);
			GetComponent<AudioSource> ().Stop ();

			// The checks run one after another on the updated item, but a converted id (23, 25,
			// 27, 29) matches none of the later checks, so only one conversion happens.
			if (item.itemId == 22) {
			dishes [0].transform.GetChild (0).gameObject.SetActive (false);
			item=database.items[item.itemId+1];
				if(slotStation.GetComponentInChildren<StationSlot>().currStation==this){
					slotStation.GetComponentInChildren<StationSlot>().item=item;
					slotStation.GetComponentInChildren<StationSlot>().UpdateSlot();
				}
				dishes [0].transform.GetChild (1).gameObject.SetActive (true);
			}

			if (item.itemId == 26) {
				dishes [2].transform.GetChild (0).gameObject.SetActive (false);
				item=database.items[item.itemId+1];
				if(slotStation.GetComponentInChildren<StationSlot>().currStation==this){
					slotStation.GetComponentInChildren<StationSlot>().item=item;
					slotStation.GetComponentInChildren<StationSlot>().UpdateSlot();
				}
				dishes [2].transform.GetChild (1).gameObject.SetActive (true);
			}

		if(item.itemId == 24)
		{
			dishes [1].transform.GetChild (0).gameObject.SetActive (false);
			item=database.items[item.itemId+1];
			if(slotStation.GetComponentInChildren<StationSlot>().currStation==this){
				slotStation.GetComponentInChildren<StationSlot>().item=item;
				slotStation.GetComponentInChildren<StationSlot>().UpdateSlot();
			}
			dishes [1].transform.GetChild (1).gameObject.SetActive (true);
		}

		// For the purifier, 28 becomes 29, the same entry Start restores; the raw dish 0 is hidden
		// and result dish 1 shown.
		if (item.itemId == 28) {
			dishes [0].SetActive (false);
			item=database.items[item.itemId+1];
			if(slotStation.GetComponentInChildren<StationSlot>().currStation==this){
				slotStation.GetComponentInChildren<StationSlot>().item=item;
				slotStation.GetComponentInChildren<StationSlot>().UpdateSlot();
			}
			dishes [1].SetActive (true);

		
		}
			

	}


	}
