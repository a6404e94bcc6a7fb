/*
 * Drives the game scene through Play's scripted steps (taps, drags, presses, releases, waits,
 * looks and moves) and checks how the world reacts: hook throws and reels, drifting debris and
 * barrels, nets, a chest that survives a restart, cooking, purifying and growing stations, rod
 * fishing, tincan filling and thrown barrels. Each test starts from Play.NewGame, some with its
 * true argument, and then alternates Play.Run scripts with assertions on item counts, UI panels
 * and component state. The waits are timed against game behaviour, so changing one can move an
 * assertion to before or after the event it checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Hook, debris, barrels, net, chest, stations, fishing and water, through the "Game" scene.
public class WorldTests
{
	[Fact]
	public void TheHookIsThrownLandsCatchesDebrisAndReelsItIn ()
	{
		Play.NewGame ();
		// The hook component is kept so its onwater and parent can be read after each step.
		HookController hook = Play.Player.hook.GetComponent<HookController> ();
		// Holding Attack for 0.6 seconds charges the Force bar, and the assertion expects a fill
		// between 0.5 and 0.7, so the charge rate and the hold time are tied together.
		Play.Run ("tap Canvas/Hotbar/0", "wait 1", "press Attack", "wait 0.6");
		Assert.InRange (Play.Get<Image> ("Canvas/Force").fillAmount, 0.5f, 0.7f);
		Play.Run ("release Attack", "wait 1");
		Assert.True (hook.onwater);
		Assert.NotNull (Play.Find ("Splash(Clone)"));
		// The landing point is kept so the later throw, charged for the same 0.6 seconds, can be
		// checked to land within 0.05 of it on z.
		Vector3 landed = hook.transform.position;
		// Debris of kind 0 is spawned exactly where the hook lies so that reeling in catches it.
		Play.Debris (0, landed);
		// Holding Attack for 6 seconds reels the hook back, after which exactly one item 13 is
		// counted and the hook hangs from the right hand again.
		Play.Run ("wait 0.1", "press Attack", "wait 6", "release Attack", "wait 0.1");
		Assert.Equal (1, Play.Count (13));
		Assert.Equal (Play.Player.rightHand, hook.transform.parent);
		Assert.False (hook.onwater);
		Play.Run ("wait 1", "press Attack", "wait 0.6", "release Attack", "wait 1");
		Assert.True (hook.onwater);
		Assert.InRange (hook.transform.position.z, landed.z - 0.05f, landed.z + 0.05f);
	}

	[Fact]
	public void AThrowThatHitsTheRaftComesBackEmpty ()
	{
		Play.NewGame ();
		HookController hook = Play.Player.hook.GetComponent<HookController> ();
		// Looking at Foundation1 aims the throw at the raft itself, and with press and release
		// back to back the hook neither drops nor reaches the water.
		Play.Run ("tap Canvas/Hotbar/0", "wait 1", "look Foundation1", "press Attack", "release Attack", "wait 1.5");
		Assert.False (hook.droped);
		Assert.False (hook.onwater);
		Assert.Equal (Play.Player.rightHand, hook.transform.parent);
	}

	[Fact]
	public void DebrisDriftsInAndIsTakenWithItsItem ()
	{
		// NewGame(true) leaves a Pickup-tagged object in the scene, and its drift toward positive
		// z is measured over 2 seconds.
		Play.NewGame (true);
		GameObject first = GameObject.FindGameObjectWithTag ("Pickup");
		float z = first.transform.position.z;
		Play.Run ("wait 2");
		Assert.True (first.transform.position.z > z);
		// Spawning at z 2.5 puts the debris within reach, so looking at it shows the Take button.
		Play.Debris (0, new Vector3 (0, 0, 2.5f));
		Play.Run ("look Debris", "wait 0.1");
		Assert.True (Play.Find ("Canvas/Take").activeSelf);
		Play.Run ("tap Canvas/Take");
		Assert.Equal (31, Play.Count (13));
	}

	[Fact]
	public void ABarrelGivesTwoOrThreeRandomStacks ()
	{
		Play.NewGame ();
		Play.Debris (1, new Vector3 (0, 0, 2.5f));
		Play.Run ("look Debris", "wait 0.1", "tap Canvas/Take");
		int stacks = 0;
		// Only named slots holding ids 11 to 13 are counted, so the test accepts 1 to 3 matching
		// slots and 2 to 6 units across the three ids.
		foreach (Item i in Play.Get<InventoryController> ("Canvas/Inventory").Items)
			if (i.itemId >= 11 && i.itemId <= 13 && i.itemName != null)
				stacks++;
		Assert.InRange (stacks, 1, 3);
		Assert.InRange (Play.Count (11) + Play.Count (12) + Play.Count (13), 2, 6);
	}

	[Fact]
	public void TheBonusBarrelOffersTheRewardedAd ()
	{
		Play.NewGame ();
		// Debris kind 4 brings up the Reward panel when it is taken.
		Play.Debris (4, new Vector3 (0, 0, 2.5f));
		Play.Run ("look Debris", "wait 0.1", "tap Canvas/Take");
		Assert.True (Play.Find ("Canvas/Reward").activeSelf);
		// The output of Run must contain postShowInterstitial after Watch is tapped, and the
		// reward then puts 3 to 7 of item 14 in the inventory.
		Assert.Contains ("postShowInterstitial", Play.Run ("tap Canvas/Reward/Watch"));
		Assert.False (Play.Find ("Canvas/Reward").activeSelf);
		Assert.InRange (Play.Count (14), 3, 7);
		// A second bonus barrel checks the decline path, where No thanks closes the panel as well.
		Play.Debris (4, new Vector3 (0, 0, 2.5f));
		Play.Run ("look Debris", "wait 0.1", "tap Canvas/Take", "tap Canvas/Reward/No thanks");
		Assert.False (Play.Find ("Canvas/Reward").activeSelf);
	}

	[Fact]
	public void ANetStopsDebris ()
	{
		Play.NewGame (true);
		Play.Craft ("Build", "Net");
		Play.Place (10, "Foundation1/NetSouth");
		// Placing building 10 on NetSouth is expected to save id 6 under the PlayerPrefs key
		// b:3_id, so the stored layout is checked too.
		Assert.Equal (6, PlayerPrefs.GetInt ("b:3_id"));
		// Debris spawned at z -4 must be stopped, with speed 0, between z -3 and -1.5 after 8
		// seconds.
		PickupController debris = Play.Debris (0, new Vector3 (0, 0, -4)).GetComponent<PickupController> ();
		Play.Run ("wait 8");
		Assert.Equal (0, debris.speed);
		Assert.InRange (debris.transform.position.z, -3, -1.5f);
	}

	[Fact]
	public void AChestKeepsItemsAcrossAContinue ()
	{
		Play.NewGame (true);
		Play.Craft ("Build", "Chest");
		Play.Place (5, "Foundation2/Fur");
		// Standing at 1.5, 1.1, 0 puts the player next to the placed chest so ChestBtn opens it.
		Play.Run ("move 1.5 1.1 0", "wait 0.1", "tap Canvas/ChestBtn");
		Assert.True (Play.Find ("Canvas/Chest").activeSelf);
		// Dragging the selected hotbar slot into the chest empties the right hand, so
		// currItemRight reads -1.
		Play.Run ("tap Canvas/Hotbar/0", "wait 1", "drag Canvas/Hotbar/0 Canvas/Chest/4", "wait 1");
		Assert.Equal (-1, Play.Player.currItemRight);
		// After two more hotbar stacks go in and chest slot 1 is tapped back out, item 12 counts
		// 20 and item 13 counts 22.
		Play.Run ("drag Canvas/Hotbar/2 Canvas/Chest/0", "drag Canvas/Hotbar/3 Canvas/Chest/1", "tap Canvas/Chest/1");
		Assert.Equal (20, Play.Count (12));
		Assert.Equal (22, Play.Count (13));
		Play.Restart ();
		// Declining the Question prompt and choosing Continue reloads the saved game, so the chest
		// contents must come back from storage, with Metall in slot 0.
		Play.Run ("tap Canvas/Question/No", "tap Canvas/Menu/Continue", "wait 1", "move 1.5 1.1 0", "wait 0.1", "tap Canvas/ChestBtn");
		Assert.Equal ("Metall", Play.Get<Image> ("Canvas/Chest/0/Icon").sprite.name);
		Play.Run ("tap Canvas/Chest/0");
		Assert.Equal (30, Play.Count (12));
		// Debris kind 3 adds one more item 12, taking the count from 30 to 31.
		Play.Debris (3, new Vector3 (0, 0, 2.5f));
		Play.Run ("look Debris", "wait 0.1", "tap Canvas/Take");
		Assert.Equal (31, Play.Count (12));
	}

	[Fact]
	public void TheCookingStationCooksAndTheSlotSendsBackWrongItems ()
	{
		// NewGame returns the inventory so that items can be added directly.
		InventoryController inv = Play.NewGame (true);
		Play.Craft ("Build", "Cooking Station");
		Play.Place (6, "Foundation2/Fur");
		inv.AddItem (22, 3);
		Play.Run ("move 1.5 1.1 0", "wait 0.1");
		Assert.Equal ("Put here raw food.", Play.Get<Text> ("Canvas/Station/Info").text);
		// The slot refuses a stack that is not raw food, and item 13 is then counted at 28.
		Play.Run ("drag Canvas/Hotbar/3 Canvas/Station/Slot");
		Assert.Equal (28, Play.Count (13));
		// Item 22 is accepted one unit at a time, so its count falls from 3 to 2.
		Play.Drag (22, "Canvas/Station/Slot");
		Assert.Equal (2, Play.Count (22));
		// At 18 seconds the icon still shows raw Fish and one second later Cooked fish, which pins
		// the cooking time between these two checks.
		Play.Run ("wait 18");
		Assert.Equal ("Fish", Play.Get<Image> ("Canvas/Station/Slot/Icon").sprite.name);
		Play.Run ("wait 1");
		Assert.Equal ("Cooked fish", Play.Get<Image> ("Canvas/Station/Slot/Icon").sprite.name);
		Play.Run ("tap Canvas/Station/Slot");
		Assert.Equal (1, Play.Count (23));
		inv.AddItem (26, 1);
		Play.Drag (22, "Canvas/Station/Slot");
		Play.Run ("wait 10", "tap Canvas/Station/Slot");
		Play.Drag (26, "Canvas/Station/Slot");
		Play.Run ("wait 10");
		Assert.Equal ("Potato", Play.Get<Image> ("Canvas/Station/Slot/Icon").sprite.name);
		Play.Drag (22, "Canvas/Station/Slot");
		Play.Run ("wait 10");
		Assert.Equal ("Fish", Play.Get<Image> ("Canvas/Station/Slot/Icon").sprite.name);
		// After a potato and then a fish are put in, the potato dish's Raw child is expected to be
		// inactive.
		Assert.False (Play.Find ("Cooking Station(Clone)/Potato dish/Raw").activeSelf);
	}

	[Fact]
	public void TheWaterPurifierMakesSaltWaterDrinkable ()
	{
		InventoryController inv = Play.NewGame (true);
		Play.Craft ("Build", "Water Purifier");
		Play.Place (7, "Foundation2/Fur");
		inv.AddItem (28, 1);
		Play.Run ("move 1.5 1.1 0", "wait 0.1");
		Play.Drag (28, "Canvas/Station/Slot");
		// After 19 seconds the result is taken: one item 29, and no slot still holds item 28.
		Play.Run ("wait 19", "tap Canvas/Station/Slot");
		Assert.Equal (1, Play.Count (29));
		Assert.Equal (-1, Play.SlotOf (28));
	}

	[Fact]
	public void TheCropPlotGivesTwoOnlyWhenGrown ()
	{
		InventoryController inv = Play.NewGame (true);
		Play.Craft ("Build", "Cropplot");
		Play.Place (8, "Foundation2/Fur");
		inv.AddItem (26, 1);
		Play.Run ("move 1.5 1.1 0", "wait 0.1");
		Play.Drag (26, "Canvas/Station/Slot");
		// Tapping after 5 or after 10 seconds gives back only the single planted unit; only after
		// 18 seconds does the harvest give two.
		Play.Run ("wait 5", "tap Canvas/Station/Slot");
		Assert.Equal (1, Play.Count (26));
		Play.Drag (26, "Canvas/Station/Slot");
		Play.Run ("wait 10", "tap Canvas/Station/Slot");
		Assert.Equal (1, Play.Count (26));
		Play.Drag (26, "Canvas/Station/Slot");
		Play.Run ("wait 18", "tap Canvas/Station/Slot");
		Assert.Equal (2, Play.Count (26));
	}

	[Fact]
	public void APalmGrowsAndIsCutForWoodCoconutsAndASeed ()
	{
		InventoryController inv = Play.NewGame (true);
		Play.Craft ("Build", "Tree Cropplot");
		Play.Craft ("Tools", "Axe");
		Play.Place (9, "Foundation2/Fur");
		Play.Equip (2);
		inv.AddItem (30, 1);
		Play.Run ("move 1.5 1.1 -1", "wait 0.1");
		Play.Drag (30, "Canvas/Station/Slot");
		// 35 seconds are allowed for the palm to grow before the wood count is sampled.
		Play.Run ("wait 35");
		int wood = Play.Count (13);
		Play.Run ("look Palm", "wait 0.1");
		Assert.Equal ("Cut palm", Play.Get<Text> ("Canvas/Info").text);
		// Seven swings, one second apart, add one item 13 each, after which the palm is hidden and
		// one item 30 is returned.
		for (int i = 0; i < 7; i++)
			Play.Run ("press Attack", "release Attack", "wait 1");
		Assert.Equal (wood + 7, Play.Count (13));
		Assert.Equal (1, Play.Count (30));
		Assert.False (Play.Find ("Palm").activeSelf);
		Play.Drag (30, "Canvas/Station/Slot");
		// A regrown palm struck once more leaves no item 30 and keeps the palm active.
		Play.Run ("wait 35", "look Palm", "press Attack", "release Attack", "wait 1");
		Assert.Equal (0, Play.Count (30));
		Assert.True (Play.Find ("Palm").activeSelf);
	}

	[Fact]
	public void TheRodCatchesAFishOnlyAfterTheBite ()
	{
		Play.NewGame (true);
		Play.Craft ("Tools", "Fishing Rod");
		Play.Equip (4);
		// Two quick casts and reels before any bite give no item 22.
		Play.Run ("look Foundation1/NetNorth", "press Attack", "release Attack", "wait 1", "press Attack", "release Attack", "wait 1");
		Assert.Equal (0, Play.Count (22));
		// Waiting 9 seconds after the cast lets the bite happen, so the next reel brings exactly
		// one fish and removes the bobber.
		Play.Run ("press Attack", "release Attack", "wait 9", "press Attack", "release Attack", "wait 1");
		Assert.Equal (1, Play.Count (22));
		Assert.Null (Play.Find ("Bobber(Clone)"));
	}

	[Fact]
	public void TheTincanIsFilledAtTheSea ()
	{
		InventoryController inv = Play.NewGame (true);
		Play.Craft ("Tools", "Tincan");
		Play.Equip (21);
		Play.Craft ("Tools", "Tincan");
		// The second tincan is found by the last inventory index with id 21 and dragged into
		// hotbar slot 2.
		Play.Run ("tap Canvas/InventoryBtn", "drag " + Play.Slot (inv.Items.FindLastIndex (i => i.itemId == 21)) + " Canvas/Hotbar/2", "tap Canvas/InventoryBtn");
		Play.Run ("look Foundation1/NetNorth", "wait 0.1");
		Assert.Equal ("Get water", Play.Get<Text> ("Canvas/Info").text);
		// Getting water at the net must log no Error, after which slots 1 and 2 both hold id 28
		// and the right hand is empty.
		Assert.DoesNotContain ("Error", Play.Run ("press Attack", "release Attack", "wait 1"));
		Assert.Equal (new[] { 28, 28 }, new[] { inv.Items [1].itemId, inv.Items [2].itemId });
		Assert.Equal (-1, Play.Player.currItemRight);
	}

	[Fact]
	public void AThrownBarrelSplashesOnceAndGivesItsItem ()
	{
		Play.NewGame (true);
		// The first drag to the background drops the slot 3 stack as a barrel, and taking it back
		// leaves item 13 at 30.
		Play.Run ("move 0 1.1 0.8", "look Foundation1/NetNorth", "drag Canvas/Hotbar/3 Canvas/Background", "wait 0.3", "look Dropped Barrel(Clone)", "wait 0.1", "tap Canvas/Take");
		Assert.Equal (30, Play.Count (13));
		// Throwing slot 4 makes exactly one splash, and that splash is gone 1.5 seconds later.
		Play.Run ("drag Canvas/Hotbar/4 Canvas/Background", "wait 1.8");
		Assert.Equal (1, Play.Number ("Splash(Clone)"));
		Play.Run ("wait 1.5");
		Assert.Equal (0, Play.Number ("Splash(Clone)"));
		// The coconut prefab is read from building 11's PalmController and spawned above the raft
		// to check that taking it gives item 31.
		GameObject coconut = Play.Player.buildings [11].GetComponentInChildren<PalmController> ().coco;
		Object.Instantiate (coconut, new Vector3 (0, 2, 1.5f), Quaternion.identity);
		Play.Run ("wait 1", "look Coconut(Clone)", "wait 0.1", "tap Canvas/Take");
		Assert.Equal (1, Play.Count (31));
	}
}
