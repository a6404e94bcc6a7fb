using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Runs the program in-process as its start does: a save file of the test's own, the "Menu" scene,
// then typed commands, one frame after each; returns what the program printed.
public static class Play
{
	static string path;

	public static string Start (string prefs = "")
	{
		path = Path.GetTempFileName ();
		File.WriteAllText (path, prefs);
		return Restart ();
	}

	// Starts the program again on the same save file, as after quitting.
	public static string Restart ()
	{
		PlayerPrefs.Open (path);
		Application.quitting = false;
		return Capture (Program.Start);
	}

	public static string Run (params string[] commands)
	{
		return Capture (() => {
			foreach (string c in commands)
				Program.Run (c);
		});
	}

	// A new game, with the hook in slot 0; with resources, the starter chest taken too.
	public static InventoryController NewGame (bool resources = false)
	{
		Start ();
		Run ("tap Canvas/Menu/New game", "wait 1");
		if (resources)
			Run ("look Starter Chest", "tap Canvas/Take");
		return Get<InventoryController> ("Canvas/Inventory");
	}

	public static PlayerController Player { get { return Get<PlayerController> ("Player"); } }

	// Crafts an item from the open inventory's craft window and closes it again.
	public static void Craft (string tab, string item)
	{
		Run ("tap Canvas/InventoryBtn", "tap Canvas/Craft/" + tab, "tap Canvas/Craft/" + tab + "List/" + item, "tap Canvas/Craft/Item/Craft", "tap Canvas/InventoryBtn");
	}

	// The slot number that holds the item, -1 if none.
	public static int SlotOf (int id)
	{
		return Get<InventoryController> ("Canvas/Inventory").Items.FindIndex (i => i.itemId == id && i.itemName != null);
	}

	// How many of the item the inventory's slots hold.
	public static int Count (int id)
	{
		int n = 0;
		foreach (Item i in Get<InventoryController> ("Canvas/Inventory").Items)
			if (i.itemId == id && i.itemName != null)
				n += i.itemValue;
		return n;
	}

	// The path of inventory slot n: 0-4 the hotbar, 5-19 the grid.
	public static string Slot (int n)
	{
		return n < 5 ? "Canvas/Hotbar/" + n : "Canvas/Inventory/" + (n - 5);
	}

	// Drags the item's slot onto a target, with the inventory open so that its grid takes touches.
	public static void Drag (int id, string to)
	{
		Run ("tap Canvas/InventoryBtn", "drag " + Slot (SlotOf (id)) + " " + to, "tap Canvas/InventoryBtn");
	}

	// Places a crafted chest or station from its slot onto a snap point.
	public static void Place (int id, string snap)
	{
		Drag (id, "Canvas/Hotbar/1");
		Run ("tap Canvas/Hotbar/1", "look " + snap, "wait 0.1", "press Attack", "release Attack", "wait 0.1");
	}

	// A copy of one of the GameController's debris prefabs (0 wood, 1 barrel, 4 bonus barrel) there,
	// named "Debris".
	public static GameObject Debris (int lootItemId, Vector3 position)
	{
		GameObject debris = UnityEngine.Object.Instantiate (Get<GameController> ("GameController").pickups [lootItemId], position, Quaternion.identity);
		debris.name = "Debris";
		return debris;
	}

	// Moves the item into hotbar slot 1 and equips it.
	public static void Equip (int id)
	{
		if (SlotOf (id) != 1) {
			Drag (id, "Canvas/Hotbar/1");
			Run ("wait 1");
		}
		Run ("tap Canvas/Hotbar/1", "wait 1");
	}

	static string Capture (Action a)
	{
		StringWriter w = new StringWriter ();
		TextWriter old = Console.Out;
		Console.SetOut (w);
		try {
			a ();
		} finally {
			Console.SetOut (old);
		}
		return w.ToString ();
	}

	public static GameObject Find (string path)
	{
		return Engine.Find (path);
	}

	// How many objects have this name.
	public static int Number (string name)
	{
		int n = 0;
		while (Engine.Find (name + "#" + n) != null)
			n++;
		return n;
	}

	public static T Get<T> (string path)
	{
		return Engine.Find (path).GetComponent<T> ();
	}
}
