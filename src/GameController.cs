/*
 * Places, saves and reloads buildings and keeps pickups spawning. On start it either restores
 * saved buildings, destroying the three preset start pieces, or builds and saves those pieces as a
 * new game. Each building has a numbered slot i: key "b:i_id" holds its prefab index, or -1 once
 * removed, and the position and rotation keys include that index too. buildings is kept indexed by
 * slot, emptySlots lists free slots and BC stores the slot count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour {

	public PlayerController ptroller;
	public GameObject[] buildingsPrefabs;
	public GameObject[] menuPrefabs;

	public GameObject[] pickups;

	public BuildingController[] startBase;
	private int buildedCount;
	public List<int> emptySlots = new List<int>();
	public List<BuildingController> buildings = new List<BuildingController>();

	public bool menu = false;

	void Awake () {

}
	/// <summary>
	/// buildingsPrefabs is set before loading, because saved prefab indices are looked up in it.
	/// </summary>
	void Start () {
		if (!menu) {
			StartCoroutine (Spawner ());
			buildingsPrefabs = ptroller.buildings;
		} else {
			buildingsPrefabs = menuPrefabs;
		}
		// A positive FL marks a saved game, whose buildings LoadBuildings recreates.
		if (PlayerPrefs.GetInt ("FL", 0) > 0) {
			for (int i = 0; i < 3; i++) {
				Destroy (startBase [i].gameObject);
			}
			LoadBuildings ();
		} else {
			NewGameBuilding ();
		}
	}
	void NewGameBuilding () {
		for (int i = 0; i < 3; i++) {
			startBase[i].OnBuild ();
			// Start pieces save prefab index 0, so a later load instantiates buildingsPrefabs[0]
			// for them.
			OnSaveBuilding (startBase[i].transform.position, startBase[i].transform.eulerAngles, 0, startBase[i]);
		}
	}
	void LoadBuildings () {
		buildedCount = PlayerPrefs.GetInt ("BC", buildedCount);
		for (int i = 0; i < buildedCount; i++) {
			// Removed slots (id -1) get a placeholder entry and join emptySlots, keeping list
			// index equal to slot number.
			if (PlayerPrefs.GetInt ("b:" + i + "_id") > -1) {
				int id = PlayerPrefs.GetInt ("b:" + i + "_id");
				Vector3 t_pos = new Vector3 (PlayerPrefs.GetFloat ("b:" + i + "_id:" + id + "_t.p.x"), PlayerPrefs.GetFloat ("b:" + i + "_id:" + id + "_t.p.y"), PlayerPrefs.GetFloat ("b:" + i + "_id:" + id + "_t.p.z"));
				Quaternion t_rot = Quaternion.Euler (PlayerPrefs.GetFloat ("b:" + i + "_id:" + id + "_t.r.x"), PlayerPrefs.GetFloat ("b:" + i + "_id:" + id + "_t.r.y"), PlayerPrefs.GetFloat ("b:" + i + "_id:" + id + "_t.r.z"));

				GameObject building = Instantiate (buildingsPrefabs[PlayerPrefs.GetInt ("b:" + i + "_id")], t_pos, t_rot);
				building.GetComponent<BuildingController> ().id = i;
				building.GetComponent<BuildingController> ().OnBuild ();
				buildings.Add (building.GetComponent<BuildingController>());
			} else {
				buildings.Add (new BuildingController ());
				emptySlots.Add (i);
			}
		}
	}
	/// <summary>
	/// Fills the first free slot if any, otherwise a new one. With BC at 5 and slot 2 free, the
	/// building goes to slot 2 and BC stays 5; with no free slot it goes to slot 5 and BC becomes
	/// 6.
	/// </summary>
	public void OnSaveBuilding (Vector3 position, Vector3 rotation, int prefabId, BuildingController controller) {
		if (emptySlots.Count > 0) {
			for (int i = 0; i < emptySlots.Count; i++) {
				controller.id = emptySlots [i];

				PlayerPrefs.SetFloat ("b:" + emptySlots [i] + "_id:" + prefabId + "_t.p.x", position.x);
				PlayerPrefs.SetFloat ("b:" + emptySlots [i] + "_id:" + prefabId + "_t.p.y", position.y);
				PlayerPrefs.SetFloat ("b:" + emptySlots [i] + "_id:" + prefabId + "_t.p.z", position.z);

				PlayerPrefs.SetFloat ("b:" + emptySlots [i] + "_id:" + prefabId + "_t.r.x", rotation.x);
				PlayerPrefs.SetFloat ("b:" + emptySlots [i] + "_id:" + prefabId + "_t.r.y", rotation.y);
				PlayerPrefs.SetFloat ("b:" + emptySlots [i] + "_id:" + prefabId + "_t.r.z", rotation.z);

				PlayerPrefs.SetInt ("b:" + emptySlots [i] + "_id", prefabId);

				buildings [emptySlots [i]] = controller;
				emptySlots.RemoveAt (i);
                break;
			}
		} else {
			controller.id = buildedCount;

			PlayerPrefs.SetFloat ("b:" + buildedCount + "_id:" + prefabId + "_t.p.x", position.x);
			PlayerPrefs.SetFloat ("b:" + buildedCount + "_id:" + prefabId + "_t.p.y", position.y);
			PlayerPrefs.SetFloat ("b:" + buildedCount + "_id:" + prefabId + "_t.p.z", position.z);

			PlayerPrefs.SetFloat ("b:" + buildedCount + "_id:" + prefabId + "_t.r.x", rotation.x);
			PlayerPrefs.SetFloat ("b:" + buildedCount + "_id:" + prefabId + "_t.r.y", rotation.y);
			PlayerPrefs.SetFloat ("b:" + buildedCount + "_id:" + prefabId + "_t.r.z", rotation.z);

			PlayerPrefs.SetInt ("b:" + buildedCount + "_id", prefabId);

			buildedCount++;
			PlayerPrefs.SetInt ("BC", buildedCount);

			buildings.Add (controller);
		}
	}
	/// <summary>
	/// Sets the slot's id key to -1 so the next load treats it as free; the slot does not join
	/// emptySlots during this session.
	/// </summary>
	public void RemoveBuilding (BuildingController controller) {
		PlayerPrefs.SetInt ("b:" + controller.id + "_id", -1);
		buildings.Remove (controller);
	}
	public void EnableColliders (string tag) {
		for (int i = 0; i < buildings.Count; i++) {
			if (buildings [i] != null) {
				buildings [i].EnableCollidersWithTag (tag);	
			}
		}
	}
	public void DisableColliders () {
		for (int i = 0; i < buildings.Count; i++) {
			if (buildings [i] != null) {
				buildings [i].DisableAfterBuild ();	
			}
		}
	}
	/// <summary>
	/// Spawns 1 to 3 pickups picked from indices 0 to 2 at x within 30 of zero, at the prefab's
	/// height and this object's z. Each has a 1 in 6 chance of an extra: pickups[4] a third of the
	/// time when an ad is ready, otherwise pickups[3].
	/// </summary>
	IEnumerator Spawner () {
		int count = Random.Range (1, 4);
		for (int i = 0; i < count; i++) {
			int id = Random.Range (0, 3);
			Instantiate (pickups [id], new Vector3 (Random.Range (-30f, 30f), pickups [id].transform.position.y, transform.position.z), pickups [id].transform.rotation);
			if (Random.Range (0, 6) == 5) {
				if (Advertisement.IsReady()) {
					if (Random.Range (0, 3) == 0) {
						Instantiate (pickups [4], new Vector3 (Random.Range (-30f, 30f), pickups [4].transform.position.y, transform.position.z), pickups [4].transform.rotation);
					} else {
						Instantiate (pickups [3], new Vector3 (Random.Range (-30f, 30f), pickups [3].transform.position.y, transform.position.z), pickups [3].transform.rotation);
					}
				} else {
					Instantiate (pickups [3], new Vector3 (Random.Range (-30f, 30f), pickups [3].transform.position.y, transform.position.z), pickups [3].transform.rotation);
				}
			}
		}
		// Starts a fresh run after 4 to 10 seconds, so spawning repeats for the object's lifetime.
		yield return new WaitForSeconds (Random.Range (4f, 10f));
		StartCoroutine (Spawner ());
	}
}
