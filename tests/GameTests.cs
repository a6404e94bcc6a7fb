/*
 * Each test starts its own save and game through Play, drives the scene with tap, drag, look,
 * press and wait commands, then reads back slots, UI texts and PlayerPrefs keys. Slots 0 to 4 are
 * the hotbar and 5 to 19 the grid, so Canvas/Inventory/14 is slot 19. The item ids used are 0
 * hook, 1 hammer, 2 axe, 5 chest, 12 metal, 13 wood and 14 rope. A new game with resources starts
 * with 30 each of wood, rope, metal and grass.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// New game, inventory, crafting, building and saving, through the "Game" scene.
public class GameTests
{
	[Fact]
	public void NewGameSavesTheBaseAndGivesTheHook ()
	{
		Play.NewGame ();
		// A new game saves three buildings (BC), gives key S_0id_ the hook's id 0 and sets FL,
		// which the menu reads as a save being there.
		Assert.Equal (3, PlayerPrefs.GetInt ("BC"));
		Assert.Equal (0, PlayerPrefs.GetInt ("S_0id_"));
		Assert.Equal (1, PlayerPrefs.GetInt ("FL"));
		Assert.Equal ("Hook", Play.Get<Image> ("Canvas/Hotbar/0/Icon").sprite.name);
	}

	[Fact]
	public void PickupsStackToTenShowAPopupThatLeavesAndAFullInventorySaysSo ()
	{
		InventoryController inv = Play.NewGame (true);
		// The starter chest's 30 wood shows as a stack of 10 in hotbar slot 3, and its pickup
		// popup reads +10.
		Assert.Equal (30, inv.woodCount);
		Assert.Equal ("10", Play.Get<Text> ("Canvas/Hotbar/3/Value").text);
		Assert.Equal ("+10", Play.Get<Text> ("Canvas/Status/1/Value").text);
		// Popups remove themselves, so four seconds later the status list has no children.
		Play.Run ("wait 4");
		Assert.Equal (0, Play.Find ("Canvas/Status").transform.childCount);
		for (int i = 0; i < 7; i++)
			inv.AddItem (0, 1);
		// Once the slots are filled, adding item 2 finds no room and a popup says so.
		inv.AddItem (2, 1);
		Assert.Equal ("full inventory!", Play.Get<Text> ("Canvas/Status/8/Name").text);
	}

	[Fact]
	public void StackingSpillsOverflowIntoANewSlot ()
	{
		InventoryController inv = Play.NewGame ();
		// Seven and then five wood make 12, which splits into a full stack of 10 in slot 1 and 2
		// more in slot 2.
		inv.AddItem (13, 7);
		inv.AddItem (13, 5);
		Assert.Equal (new[] { 10, 2 }, new[] { inv.Items [1].itemValue, inv.Items [2].itemValue });
		inv.AddItem (13, 10);
		Assert.Equal (10, inv.Items [3].itemValue);
		Assert.Equal (22, inv.woodCount);
	}

	[Fact]
	public void DropItemTakesAcrossStacksInSlotOrder ()
	{
		InventoryController inv = Play.NewGame ();
		inv.AddItem (13, 4);
		inv.AddItem (13, 10);
		// Dropping 7 from stacks of 4 and 10 takes all 4 from slot 1, which is emptied, and 3 from
		// slot 2, which keeps 7.
		inv.DropItem (13, 7);
		Assert.Null (inv.Items [1].itemName);
		Assert.Equal (7, inv.Items [2].itemValue);
	}

	[Fact]
	public void DraggingMovesOrSwapsAndTheHotbarButtonComesBack ()
	{
		InventoryController inv = Play.NewGame (true);
		// With the inventory open, dragging wood from slot 3 onto empty grid cell 14 (slot 19)
		// empties slot 3 and enables its button again.
		Play.Run ("tap Canvas/InventoryBtn", "drag Canvas/Hotbar/3 Canvas/Inventory/14");
		Assert.Equal (13, inv.Items [19].itemId);
		Assert.Null (inv.Items [3].itemName);
		Assert.True (Play.Get<Button> ("Canvas/Hotbar/3").enabled);
		// Dropping onto a filled slot swaps the two, putting the wood in slot 0 and the hook in
		// slot 19.
		Play.Run ("drag Canvas/Hotbar/0 Canvas/Inventory/14");
		Assert.Equal (new[] { 13, 0 }, new[] { inv.Items [0].itemId, inv.Items [19].itemId });
	}

	[Fact]
	public void UsingASlotEquipsEatsAndDrinks ()
	{
		InventoryController inv = Play.NewGame ();
		PlayerController p = Play.Player;
		Assert.Contains ("equip_Hook", Play.Run ("tap Canvas/Hotbar/0", "wait 1"));
		Assert.Equal (0, p.rightHand.localEulerAngles.x);
		inv.AddItem (22, 2);
		p.currFood = 50;
		p.currHp = 98;
		// Eating one item 22 from slot 1 raises food from 50 to about 55 and health from 98 to
		// 100, and leaves one in the stack.
		Play.Run ("tap Canvas/Hotbar/1");
		Assert.InRange (p.currFood, 54.9f, 55);
		Assert.Equal (100, p.currHp);
		Assert.Equal (1, inv.Items [1].itemValue);
		inv.AddItem (29, 1);
		inv.AddItem (28, 1);
		p.currDrink = 50;
		// The two taps raise drink by 25 in all. Slot 2 then holds item 21 instead of 29, and slot
		// 3 still holds 28.
		Play.Run ("tap Canvas/Hotbar/2", "tap Canvas/Hotbar/3");
		Assert.InRange (p.currDrink, 74.9f, 75);
		Assert.Equal (21, inv.Items [2].itemId);
		Assert.Equal (28, inv.Items [3].itemId);
	}

	[Fact]
	public void ThrowingOverboardDropsABarrelUnlessTheHookIsOut ()
	{
		InventoryController inv = Play.NewGame (true);
		// Dropping a stack on the background throws its 10 wood overboard as a barrel that holds
		// item 13.
		Play.Run ("drag Canvas/Hotbar/3 Canvas/Background");
		Assert.Equal (20, inv.woodCount);
		Assert.Equal (13, Play.Get<DropBarrelController> ("Dropped Barrel(Clone)").item.itemId);
		// While the hook is out on the water, the rope in slot 4 can't be thrown, so all 30 rope
		// stay.
		Play.Player.hook.GetComponent<HookController> ().onwater = true;
		Play.Run ("drag Canvas/Hotbar/4 Canvas/Background");
		Assert.Equal (14, inv.Items [4].itemId);
		Assert.Equal (30, inv.ropeCount);
	}

	[Fact]
	public void CraftingShowsCostsAndTakesThemSlotBySlot ()
	{
		InventoryController inv = Play.NewGame (true);
		Play.Run ("tap Canvas/InventoryBtn", "tap Canvas/Craft/ToolsList/Axe");
		// The recipe row shows have/need, here 30 wood against 4.
		Assert.Equal ("30/4", Play.Get<Text> ("Canvas/Craft/Item/Res0/Count").text);
		Play.Run ("tap Canvas/Craft/Item/Craft");
		Assert.NotEqual (-1, Play.SlotOf (2));
		// The axe costs 4 wood, 5 rope and 1 metal, so the counts go from 30 to 26, 25 and 29, and
		// the row updates to 26/4.
		Assert.Equal (new[] { 26, 25, 29 }, new[] { inv.woodCount, inv.ropeCount, inv.metallCount });
		Assert.Equal ("26/4", Play.Get<Text> ("Canvas/Craft/Item/Res0/Count").text);
		Play.Run ("tap Canvas/Craft/Resources", "tap Canvas/Craft/ResourcesList/Rope", "tap Canvas/Craft/Item/Craft");
		// The rope recipe turns 2 grass into one rope, so grass goes from 30 to 28 and rope from
		// 25 to 26.
		Assert.Equal (new[] { 28, 26 }, new[] { inv.grassCount, inv.ropeCount });
	}

	[Fact]
	public void CraftingTakesFromSeveralStacksAndNeedsEnough ()
	{
		InventoryController inv = Play.NewGame ();
		inv.AddItem (13, 3);
		inv.AddItem (13, 10);
		inv.AddItem (14, 1);
		Play.Craft ("Tools", "Hammer");
		// With only one rope the hammer can't be crafted.
		Assert.Equal (-1, Play.SlotOf (1));
		Play.Run ("drag Canvas/Hotbar/1 Canvas/Hotbar/0");
		inv.AddItem (14, 1);
		Play.Craft ("Tools", "Hammer");
		// With a second rope the hammer takes 5 wood across both stacks (13 to 8) and both ropes.
		// The hook stays in slot 1, where the swap put it.
		Assert.Equal (new[] { 8, 0 }, new[] { Play.Count (13), Play.Count (14) });
		Assert.NotEqual (-1, Play.SlotOf (1));
		Assert.Equal (1, Play.SlotOf (0));
	}

	[Fact]
	public void BuildingWithTheHammerSnapsPlacesAndSaves ()
	{
		InventoryController inv = Play.NewGame (true);
		Play.Craft ("Tools", "Hammer");
		Play.Equip (1);
		Assert.True (Play.Find ("Canvas/HammerBtn").activeSelf);
		// After Wall is chosen and the hammer button is tapped twice more, the attack places a
		// foundation preview and no wall.
		Play.Run ("tap Canvas/HammerBtn", "tap Canvas/HammerWindow/Wall", "tap Canvas/HammerBtn", "tap Canvas/HammerBtn", "press Attack", "release Attack");
		Assert.NotNull (Play.Find ("Foundation(Clone)"));
		Assert.Null (Play.Find ("Wall(Clone)"));
		Play.Run ("tap Canvas/HammerBtn", "press Attack", "release Attack", "look Foundation2/East", "wait 0.1");
		// Aimed at Foundation2's East snap point, the preview turns green.
		Assert.Equal (Color.green, Play.Get<Renderer> ("Foundation(Clone)").material.color);
		Play.Run ("press Attack", "release Attack", "wait 0.1");
		// Placing the foundation saves a fourth building in slot 3 at x 4 and costs 2 wood and 1
		// metal (25 to 23, 30 to 29). No second object of that name appears.
		Assert.Equal (4, PlayerPrefs.GetInt ("BC"));
		Assert.Equal (4f, PlayerPrefs.GetFloat ("b:3_id:0_t.p.x"));
		Assert.Equal (new[] { 23, 29 }, new[] { inv.woodCount, inv.metallCount });
		Assert.Null (Play.Find ("Foundation(Clone)#1"));
	}

	[Fact]
	public void ACancelledPreviewGoesAndARotatedSnapTurnsThePiece ()
	{
		Play.NewGame (true);
		Play.Craft ("Tools", "Hammer");
		Play.Equip (1);
		Play.Run ("tap Canvas/HammerBtn", "tap Canvas/HammerWindow/Pillart", "press Attack", "release Attack", "tap Canvas/HammerBtn", "wait 0.1");
		// Tapping the hammer button while a pillar preview is up removes the preview.
		Assert.Null (Play.Find ("Pillart(Clone)"));
		Play.Run ("tap Canvas/HammerWindow/Pillart", "press Attack", "release Attack", "look Foundation2/Pillart", "wait 0.1", "tap Canvas/Rotate", "wait 0.1");
		// Rotate turns a snapped pillar to 90 degrees, and moving well away from the snap hides
		// the Rotate button.
		Assert.Equal (90, Play.Find ("Pillart(Clone)").transform.eulerAngles.y, 2);
		Play.Run ("move 0 1.1 -30", "wait 0.1");
		Assert.False (Play.Find ("Canvas/Rotate").activeSelf);
	}

	[Fact]
	public void ACraftedChestIsPlacedFromItsSlot ()
	{
		InventoryController inv = Play.NewGame (true);
		Play.Craft ("Build", "Chest");
		Play.Craft ("Tools", "Hammer");
		Play.Equip (1);
		int wood = Play.Count (13), metal = Play.Count (12);
		Play.Run ("tap Canvas/HammerBtn", "tap Canvas/HammerBtn");
		Play.Drag (5, "Canvas/Hotbar/2");
		Play.Run ("tap Canvas/Hotbar/2", "look Foundation2/Fur", "wait 0.1");
		Assert.Equal (Color.green, Play.Get<Renderer> ("Chest(Clone)").material.color);
		Play.Run ("press Attack", "release Attack", "wait 0.1");
		Assert.Equal (-1, Play.SlotOf (5));
		// Wood and metal are counted after both crafts, so placing the chest from its slot costs
		// nothing more. It empties the slot and saves id 7 in building slot 3.
		Assert.Equal (new[] { wood, metal }, new[] { Play.Count (13), Play.Count (12) });
		Assert.Equal (7, PlayerPrefs.GetInt ("b:3_id"));
	}

	[Fact]
	public void TheAxeBreaksABuildingAndTheHammerRepairsIt ()
	{
		InventoryController inv = Play.NewGame (true);
		Play.Craft ("Tools", "Hammer");
		Play.Craft ("Tools", "Axe");
		Play.Equip (1);
		Play.Run ("tap Canvas/HammerBtn", "tap Canvas/HammerWindow/Pillart", "press Attack", "release Attack", "look Foundation2/Pillart", "wait 0.1", "press Attack", "release Attack", "wait 0.1");
		Play.Equip (2);
		Play.Run ("move 2 1.1 -0.5", "look Pillart(Clone)", "press Attack", "release Attack", "wait 1");
		// Each axe hit takes 25 off a new pillar's 100 hp.
		Assert.Equal ("Pillart: 75hp", Play.Get<Text> ("Canvas/Info").text);
		Play.Equip (1);
		int wood = Play.Count (13);
		Play.Run ("tap Canvas/HammerBtn", "tap Canvas/HammerWindow/Repair", "press Attack", "release Attack", "wait 0.1", "press Attack", "release Attack", "wait 1");
		Assert.Equal ("Pillart: 100hp", Play.Get<Text> ("Canvas/Info").text);
		// The repair brings the pillar back to 100 hp for one wood, which comes off both the slot
		// counts and woodCount.
		Assert.Equal (wood - 1, Play.Count (13));
		Assert.Equal (wood - 1, inv.woodCount);
		Play.Equip (2);
		for (int i = 0; i < 4; i++)
			Play.Run ("press Attack", "release Attack", "wait 1");
		// Four hits of 25 break the repaired pillar, and its save slot is marked -1.
		Assert.Null (Play.Find ("Pillart(Clone)"));
		Assert.Equal (-1, PlayerPrefs.GetInt ("b:3_id"));
	}

	[Fact]
	public void ContinueBringsBackBuildingsInventoryAndStats ()
	{
		Play.NewGame (true);
		Play.Craft ("Tools", "Hammer");
		Play.Equip (1);
		Play.Run ("tap Canvas/HammerBtn", "tap Canvas/HammerWindow/Foundation", "press Attack", "release Attack", "look Foundation2/East", "wait 0.1", "press Attack", "release Attack", "wait 10");
		float food = PlayerPrefs.GetFloat ("FP");
		Play.Restart ();
		// The restart asks the rating question, which is declined here. Continue rebuilds the
		// three starting foundations and then the placed one, the fourth clone, at (4,0,0).
		Play.Run ("tap Canvas/Question/No", "tap Canvas/Menu/Continue", "wait 1");
		Assert.Equal (new Vector3 (4, 0, 0), Play.Find ("Foundation(Clone)#3").transform.position);
		Assert.Equal ("Hammer", Play.Get<Image> ("Canvas/Hotbar/1/Icon").sprite.name);
		// Food keeps draining after the save, so it may lie up to 0.2 below the saved FP.
		Assert.InRange (Play.Player.currFood, food - 0.2f, food);
		Assert.Equal (23, Play.Get<InventoryController> ("Canvas/Inventory").woodCount);
	}

	[Fact]
	public void FreedSaveSlotsAreSkippedOnLoadAndReused ()
	{
		// The save lists two building slots: slot 0 holds a foundation and slot 1 is freed with id
		// -1.
		Play.Start ("FL=1\nFU=1\nBC=2\nb:0_id=0\nb:1_id=-1\n");
		Play.Run ("tap Canvas/Menu/Continue", "wait 1");
		GameController gc = Play.Get<GameController> ("GameController");
		Assert.Equal (1, gc.emptySlots [0]);
		Assert.Null (Play.Find ("Foundation(Clone)#1"));
		BuildingController first = Play.Get<BuildingController> ("Foundation(Clone)");
		gc.OnSaveBuilding (new Vector3 (2, 0, 0), Vector3.zero, 3, Object.Instantiate (gc.buildingsPrefabs [3]).GetComponent<BuildingController> ());
		// A new building reuses freed slot 1 instead of growing BC past 2. The free list empties,
		// and the loaded foundation keeps index 0.
		Assert.Equal (new[] { 3, 2 }, new[] { PlayerPrefs.GetInt ("b:1_id"), PlayerPrefs.GetInt ("BC") });
		Assert.Empty (gc.emptySlots);
		Assert.Same (first, gc.buildings [0]);
	}
}
