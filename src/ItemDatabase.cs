/*
 * Builds the game's item catalogue once in Awake, as 33 entries whose ids run from 0 to 32 in the
 * order they are added. Each entry's last three numbers are its wood, rope and metal costs.
 * GetItem hands out a separate copy of an entry by index. Other scripts that read the public list
 * directly share the stored entries instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : MonoBehaviour {

	/// <summary>
	/// Each entry's list position equals its id. GetItem and other scripts index by position, so a
	/// new entry must be appended with the next id.
	/// </summary>
	public List<Item> items = new List<Item>();

	/// <summary>
	/// Awake runs before any Start, so components that fetch this database in their Start find the
	/// list already filled.
	/// </summary>
	void Awake () {
		//Item(name,  id, desc, power, value, itemType, wood, rope, metal)
		items.Add(new Item("Hook", 		0, "Used to catch the useful tools in the ocean.", 	0, 1, Item.ItemType.MainHand,	0, 3, 2));
		// Example: the Hammer needs 5 wood, 2 rope and 0 metal. ItemLayerController compares these
		// three numbers with the inventory counts.
		items.Add(new Item("Hammer", 	1, "Used in building and repairing your raft!", 	0, 1, Item.ItemType.MainHand,	5, 2, 0));
		items.Add(new Item("Axe", 		2, "Great for chopping down trees and the raft itself.", 	0, 1, Item.ItemType.MainHand,	4, 5, 1));
		items.Add(new Item("Spear", 	3, "Defend your raft!", 	0, 1, Item.ItemType.MainHand,	4, 4, 2));
		items.Add(new Item("Fishing Rod", 		4, "You can fish the fish. Good luck!", 	0, 1, Item.ItemType.MainHand,	3, 0, 2));
		items.Add(new Item("Chest", 	5, "Store your items here.", 		0, 1, Item.ItemType.Build,		8, 10, 0));
		items.Add(new Item("Cooking Station", 		6, "Prepare the food in here!", 		0, 1, Item.ItemType.Build,		2, 3, 1));
		items.Add(new Item("Water Purifier", 		7, "Used to purify the salt water in drinkable one.", 	0, 1, Item.ItemType.Build,		4, 0, 1));
		items.Add(new Item("Cropplot", 		8, "Plant your seeds in here.", 		0, 1, Item.ItemType.Build,		4, 0, 2));
		items.Add(new Item("Tree Cropplot", 		9, "Here you can plant tree seeds.", 		0, 1, Item.ItemType.Build,		8, 0, 3));
		items.Add(new Item("Net", 		10, "Used to catch items passin by your raft.", 		0, 1, Item.ItemType.Build,		2, 0, 3));
		// Ids 11 to 14 (grass, metal, wood, rope) cost nothing. They are the ids that are paid out
		// when building and rolled when barrels are picked up.
		items.Add(new Item("Grass", 	11, "Used in craft.", 	0, 1, Item.ItemType.Resources,	0, 0, 0));
		items.Add(new Item("Metall", 	12, "Used in craft.", 	0, 1, Item.ItemType.Resources,	0, 0, 0));
		items.Add(new Item("Wood", 		13, "Used in craft.", 	0, 1, Item.ItemType.Resources,	0, 0, 0));
		items.Add(new Item("Rope", 		14, "Used in craft.", 	0, 1, Item.ItemType.Resources,	0, 0, 0));
		items.Add(new Item("Foundation",15, "Expand your raft.",0, 1, Item.ItemType.Build,		2, 0, 1));
		items.Add(new Item("Pillart",	16, "Important for 2nd floor.",		0, 1, Item.ItemType.Build,		2, 2, 0));
		items.Add(new Item("Ladder",	17, "Just ladder.",		0, 1, Item.ItemType.Build,		3, 2, 0));
		items.Add(new Item("Floor", 	18, "Floor for other floors.",	0, 1, Item.ItemType.Build,	1, 0, 0));
		items.Add(new Item("Wall", 		19, "Gives some kind of protection.",	0, 1, Item.ItemType.Build,	2, 0, 0));
		items.Add(new Item("Window", 	20, "Same as window.",	0, 1, Item.ItemType.Build,	2, 0, 0));
		items.Add(new Item("Tincan",	21, "Can be filled with water.", 	0, 1, Item.ItemType.MainHand,	0, 2, 0));
		items.Add(new Item("Fish",	22, "Can be cooked on fire.", 	0, 1, Item.ItemType.Food,	0, 0, 0));
		items.Add(new Item("Cooked fish",	23, "Restores hunger and health.", 	0, 1, Item.ItemType.Food,	0, 0, 0));
		items.Add(new Item("Shark meat",	24, "If only it were cooked!", 	0, 1, Item.ItemType.Food,	0, 0, 0));
		items.Add(new Item("Cooked shark meat",	25, "It tastes delicious!", 	0, 1, Item.ItemType.Food,	0, 0, 0));
		items.Add(new Item("Potato",	26, "Can be cooked and planted.", 	0, 1, Item.ItemType.Food,	0, 0, 0));
		items.Add(new Item("Cooked potato",	27, "It tastes okay.", 	0, 1, Item.ItemType.Food,	0, 0, 0));
		items.Add(new Item("Tincan with salt water",	28, "It is drinkable but not so good.", 	0, 1, Item.ItemType.Drink,	0, 0, 0));
		items.Add(new Item("Tincan with drinkable water",	29, "Restores thirst.", 	0, 1, Item.ItemType.Drink,	0, 0, 0));
		items.Add(new Item("Palm seed",	30, "Plant it in a tree cropplot.", 	0, 1, Item.ItemType.Food,	0, 0, 0));
		items.Add(new Item("Coconut",	31, "Contains milk!", 	0, 1, Item.ItemType.Food,	0, 0, 0));
		// This last entry makes Count 33, so GetItem accepts ids 0 to 32.
		items.Add(new Item("Repair",	32, "Reapir raft", 	0, 1, Item.ItemType.Build,	1, 0, 0));
	}

	public Item GetItem(int id) {
		if(id >= 0 && id < items.Count){
			// A new Item is built from the stored fields, so a caller that changes the result, for
			// example by lowering itemValue, leaves the catalogue entry untouched.
			return new Item(items[id].itemName, items[id].itemId, items[id].itemDesc, items[id].itemPower, items[id].itemValue,
				items[id].itemType, items[id].wood, items[id].rope, items[id].metall);
		}else{
			// Negative ids or ids of 33 and above give null, so callers must check the result.
			return null;
		}
	}
}
