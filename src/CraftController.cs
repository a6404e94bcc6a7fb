/*
 * Crafts items from ItemDatabase recipes, whose entries give wood, rope and metall costs. Making
 * scans inventory slots by item name, sums the amounts, records matching slot indexes and sets one
 * flag per resource. AddItem then spends those slots in index order and adds the crafted item. The
 * need, flag and index fields are shared between the two calls, so Making must run right before
 * AddItem, as MakingButt does. MakingRope adds a grass cost in front of crafting item 14.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftController : MonoBehaviour
{
		private ItemDatabase database;
		private InventoryController inventory;
		/// <summary>
		/// Running sums during a scan; Making resets them to 0 before it returns.
		/// </summary>
		private int woodCount, ropeCount, metallCount;
		private int woodNeed, ropeNeed, metallNeed;
		private bool woodEx, ropeEx, metallEx;
		private int woodId, ropeId, metallId;
		public List<int> slotUsles = new List<int> ();
		public List<int> woodIds = new List<int> ();
		public List<int> ropeIds = new List<int> ();
		public List<int> metallIds = new List<int> ();
		private float time = 3;

		void Start ()
		{
				database = GetComponent<ItemDatabase> ();
				inventory = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController> ();
		}

		public void MakingButt (int id)
		{
				Making (id);
				if (woodEx && metallEx && ropeEx)
						AddItem (id);
		}

		public void MakingRope ()
		{
				// grassCount is kept by InventoryController. DropItem leaves it alone, so it is
				// lowered here as well.
				if (inventory.grassCount >= 2) {
						inventory.DropItem (11, 2);
						inventory.grassCount -= 2;
						MakingButt (14);
				}
		}

		void Making (int id)
		{
				//need items
				woodEx = false;
				metallEx = false;
				ropeEx = false;
				woodIds.Clear ();
				ropeIds.Clear ();
				metallIds.Clear ();
				// id is used directly as an index into database.items, so it must be within that
				// list.
				woodNeed = database.items [id].wood;
				ropeNeed = database.items [id].rope;
				metallNeed = database.items [id].metall;
				// The scan keeps going after the need is met, so every wood slot is recorded. For
				// example, with a need of 5 and stacks of 3 in slot 2 and 4 in slot 6, the sum
				// goes 3 then 7, both indexes are listed, and woodEx is set at slot 6.
				if (woodNeed > 0) {
						for (int i = 0; i < inventory.Items.Count; i++) {
								if (inventory.Items [i].itemName == "Wood") {
										woodCount += inventory.Items [i].itemValue;
										woodIds.Add (i);
										if (woodCount >= woodNeed) {
												woodEx = true;
										}
								}
						}
				}
				// A zero cost counts as available.
				if (woodNeed == 0)
						woodEx = true;
				if (ropeNeed > 0) {
						for (int i = 0; i < inventory.Items.Count; i++) {
								if (inventory.Items [i].itemName == "Rope") {
										ropeCount += inventory.Items [i].itemValue;
										ropeIds.Add (i);
										if (ropeCount >= ropeNeed) {
												ropeEx = true;
										}
								}
						}
				}
				if (ropeNeed == 0)
						ropeEx = true;
				if (metallNeed > 0) {
						for (int i = 0; i < inventory.Items.Count; i++) {
								if (inventory.Items [i].itemName == "Metall") {
										metallCount += inventory.Items [i].itemValue;
										metallIds.Add (i);
										if (metallCount >= metallNeed) {
												metallEx = true;
										}
								}
						}
				}
				if (metallNeed == 0)
						metallEx = true;
		
				// The inventory's resource counters are lowered here, before AddItem changes any
				// slot.
				if (woodEx && metallEx && ropeEx) {
						inventory.woodCount -= woodNeed;
						inventory.ropeCount -= ropeNeed;
						inventory.metallCount -= metallNeed;
				}
		
				woodCount = 0;
				ropeCount = 0;
				metallCount = 0;
		
		}

		private void AddItem (int id)
		{
				print ("(Need)" + woodNeed + "w  " + metallNeed + "m  " + ropeNeed + "  s");
				print ("(EX)" + woodEx + "w  " + metallEx + "m  " + ropeEx + "  s");
		
				if (woodEx && metallEx && ropeEx) {
						
						// A stack no larger than the remaining need is emptied; otherwise it loses
						// the remainder and the need drops to 0. Need 5 over stacks of 3 and 4
						// empties the first and leaves 2 in the second. Later listed stacks are
						// untouched once the need is 0.
						for (int i = 0; i < woodIds.Count; i++) {
								if (woodNeed >= inventory.Items [woodIds [i]].itemValue) {
										woodNeed -= inventory.Items [woodIds [i]].itemValue;
										inventory.Items [woodIds [i]] = new Item ();
										inventory.Slots [woodIds [i]].UpdateSlot (inventory);
								
								} else if (woodNeed != 0) {
										inventory.Items [woodIds [i]].itemValue -= woodNeed;
										woodNeed = 0;
										if (inventory.Items [woodIds [i]].itemValue <= 0)
												inventory.Items [woodIds [i]] = new Item ();
										inventory.Slots [woodIds [i]].UpdateSlot (inventory);
								}
						}
						for (int i = 0; i < ropeIds.Count; i++) {
								if (ropeNeed >= inventory.Items [ropeIds [i]].itemValue) {
										ropeNeed -= inventory.Items [ropeIds [i]].itemValue;
										inventory.Items [ropeIds [i]] = new Item ();
										inventory.Slots [ropeIds [i]].UpdateSlot (inventory);
								
								} else if (ropeNeed != 0) {
										inventory.Items [ropeIds [i]].itemValue -= ropeNeed;
										ropeNeed = 0;
										if (inventory.Items [ropeIds [i]].itemValue <= 0)
												inventory.Items [ropeIds [i]] = new Item ();
										inventory.Slots [ropeIds [i]].UpdateSlot (inventory);
								}
						}
						for (int i = 0; i < metallIds.Count; i++) {
								if (metallNeed >= inventory.Items [metallIds [i]].itemValue) {
										metallNeed -= inventory.Items [metallIds [i]].itemValue;
										inventory.Items [metallIds [i]] = new Item ();
										inventory.Slots [metallIds [i]].UpdateSlot (inventory);
								
								} else if (metallNeed != 0) {
										inventory.Items [metallIds [i]].itemValue -= metallNeed;
										metallNeed = 0;
										if (inventory.Items [metallIds [i]].itemValue <= 0)
												inventory.Items [metallIds [i]] = new Item ();
										inventory.Slots [metallIds [i]].UpdateSlot (inventory);
								}
						}
						// The crafted amount is the recipe entry's own itemValue.
						inventory.AddItem (id, database.items [id].itemValue);
				}
		
				// Lists and flags are cleared after a craft; Making clears the lists too, since a
				// failed attempt never reaches here.
				woodIds.Clear ();
				metallIds.Clear ();
				ropeIds.Clear ();
				woodEx = false;
				metallEx = false;
				ropeEx = false;
		}
}
