/*
 * Gives the inventory a fixed bundle and then removes itself: twelve grants of 10 each, three for
 * every id from 11 to 14, which InventoryController tallies as grass, metall, wood and rope.
 */
using UnityEngine;

public class ChestInventoryController : MonoBehaviour
{
		private InventoryController inventory;

		// Use this for initialization
		void Start ()
		{
				inventory = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController> ();
		}

		public void AddItem ()
		{
				inventory.AddItem (11, 10);
				inventory.AddItem (12, 10);
				inventory.AddItem (13, 10);
				inventory.AddItem (14, 10);
				inventory.AddItem (11, 10);
				inventory.AddItem (12, 10);
				inventory.AddItem (13, 10);
				inventory.AddItem (14, 10);
				inventory.AddItem (11, 10);
				inventory.AddItem (12, 10);
				inventory.AddItem (13, 10);
				inventory.AddItem (14, 10);
				Destroy (gameObject);
		}
}
