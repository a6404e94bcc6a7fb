/*
 * A floating pickup that gives its item to the inventory through AddItem and then destroys itself.
 * Sinking below y -0.5 spawns one splash and makes its collider a trigger, sinking below -15
 * destroys it, and 30 seconds after Start its collider is switched off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropBarrelController : MonoBehaviour
{
		public Item item;
		public GameObject splash;
		private InventoryController inventory;
		private Collider _col;
		public bool coco;

		void Update ()
		{
				if (transform.position.y < -0.5f) {
						// Checking isTrigger first means the splash spawns only once, because the
						// next line sets it.
						if (!_col.isTrigger)
								Instantiate (splash, transform.position + transform.forward + new Vector3 (0, 0.5f, 0), splash.transform.rotation);
						_col.isTrigger = true;
						if (transform.position.y < -15) //clear real
								Destroy (gameObject);
				}
		}

		//coffeotree drop
		void Awake ()
		{
				// Awake runs before Start, so a coco drop has its item replaced by database entry
				// 31 before it can be picked up.
				if (coco)
						item = GameObject.FindGameObjectWithTag ("GameController").GetComponent<ItemDatabase> ().items [31];
		}

		IEnumerator Start ()
		{
				_col = GetComponent<Collider> ();
				inventory = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController> ();
				yield return new WaitForSeconds (30);
				GetComponent<Collider> ().enabled = false;
		}

		public void AddItem ()
		{
				inventory.AddItem (item.itemId, item.itemValue);
				Destroy (gameObject);
		}
}
