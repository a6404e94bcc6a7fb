/*
 * Holds a chest's item list and saves it in PlayerPrefs under keys made from the chest's
 * BuildingController id and the slot index. Start reloads saved slots, UpdateInventory binds a
 * chest panel's slots to this chest and draws them, and Clear deletes the keys when the building
 * is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChestController : MonoBehaviour
{
		private ItemDatabase database;
		public List<Item> items = new List<Item> ();

		// Use this for initialization
		void Start ()
		{
				if (SceneManager.GetActiveScene ().name == "Game") {
						database = GameObject.FindGameObjectWithTag ("GameController").GetComponent<ItemDatabase> ();
						for (int i = 0; i < items.Count; i++) {
								// GetInt returns 0 for a missing key, so only slots saved with a
								// count are restored. Chest 3, slot 2 reads Ch_3S_2v_ and
								// Ch_3S_2id_.
								if (PlayerPrefs.GetInt ("Ch_" + GetComponent<BuildingController> ().id + "S_" + i + "v_") > 0) {
										items [i] = database.GetItem (PlayerPrefs.GetInt ("Ch_" + GetComponent<BuildingController> ().id + "S_" + i + "id_"));
										items [i].itemValue = PlayerPrefs.GetInt ("Ch_" + GetComponent<BuildingController> ().id + "S_" + i + "v_");
								}
						}
				}
		}

		public void UpdateInventory (GameObject chest)
		{
				for (int i = 0; i < items.Count; i++) {
						// currChest is set before UpdateSlot, which reads its id to build the save
						// keys. The panel needs one child per item, in slot order.
						chest.transform.GetChild (i).GetComponent<ChestSlotController> ().currChest = this;
						chest.transform.GetChild (i).GetComponent<ChestSlotController> ().UpdateSlot (items [i]);
				}
		}

		public void Clear ()
		{
				for (int i = 0; i < items.Count; i++) {
						PlayerPrefs.DeleteKey ("Ch_" + GetComponent<BuildingController> ().id + "S_" + i + "id_");
						PlayerPrefs.DeleteKey ("Ch_" + GetComponent<BuildingController> ().id + "S_" + i + "v_");
				}
		}
}
