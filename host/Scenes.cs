// The two scenes, built in code with what the scripts use: their objects, tags, scripts with the
// public fields wired, the buttons' clicks and the prefabs. Engine scene files are not written.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Scenes
{
	/// <summary>
	/// Parallel to buildingItems: index i pairs a prefab name with its item id, so "Chest" at index
	/// 7 goes with item 5. Both arrays need twelve entries to match the loop in Buildings.
	/// </summary>
	static readonly string[] buildingNames = { "Foundation", "Pillart", "Ladder", "Floor", "Wall", "Window", "Net", "Chest", "Cooking Station", "Water Purifier", "Cropplot", "Tree Cropplot" };
	static readonly int[] buildingItems = { 15, 16, 17, 18, 19, 20, 10, 5, 6, 7, 8, 9 };

	/// <summary>
	/// The object is parented without keeping its world position, so position is always local to
	/// the parent. The active state is applied last.
	/// </summary>
	static GameObject Obj (string name, Transform parent, Vector3 position, string tag = "Untagged", bool active = true)
	{
		GameObject go = new GameObject (name);
		go.tag = tag;
		if (parent != null)
			go.transform.SetParent (parent, false);
		go.transform.localPosition = position;
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// Passing RectTransform to the constructor makes the transform a RectTransform. Game relies on
	/// this when it casts the canvas and status transforms.
	/// </summary>
	static GameObject UI (string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject (name, typeof (RectTransform));
		if (parent != null)
			go.transform.SetParent (parent, false);
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// Returns the collider, so one object can take several boxes, as the chest and the stations
	/// take a solid box and a trigger.
	/// </summary>
	static Collider Box (GameObject go, Vector3 size, bool trigger, bool enabled = true, Vector3 center = default (Vector3))
	{
		Collider c = go.AddComponent<Collider> ();
		c.size = size;
		c.isTrigger = trigger;
		c.enabled = enabled;
		c.center = center;
		return c;
	}

	/// <summary>
	/// The sprite is loaded under the object's own name, so renaming a UI image also changes which
	/// sprite it gets.
	/// </summary>
	static Image Img (string name, Transform parent, bool enabled = true, bool active = true)
	{
		Image i = UI (name, parent, active).AddComponent<Image> ();
		i.sprite = Resources.Load<Sprite> (name);
		i.enabled = enabled;
		return i;
	}

	static Text Txt (string name, Transform parent, string text = "", bool enabled = true)
	{
		Text t = UI (name, parent).AddComponent<Text> ();
		t.text = text;
		t.enabled = enabled;
		return t;
	}

	/// <summary>
	/// A button is an image with a Button on it. The button holds the component, method name and
	/// arguments it calls when clicked.
	/// </summary>
	static Button Btn (string name, Transform parent, Component target, string method, params object[] arguments)
	{
		GameObject go = Img (name, parent).gameObject;
		Button b = go.AddComponent<Button> ();
		b.target = target;
		b.method = method;
		b.arguments = arguments;
		return b;
	}

	/// <summary>
	/// Builds n clips named clip0 to clip(n-1).
	/// </summary>
	static AudioClip[] Clips (int n)
	{
		AudioClip[] clips = new AudioClip[n];
		for (int i = 0; i < n; i++)
			clips [i] = new AudioClip { name = "clip" + i };
		return clips;
	}

	static GameObject Splash ()
	{
		GameObject go = Obj ("Splash", null, Vector3.zero);
		go.AddComponent<ParticleSystem> ();
		go.AddComponent<ParticleDestroyer> ();
		return Engine.Prefab (go);
	}

	static void Water ()
	{
		// The trigger is 100 high and centred 50 below the origin, so it spans y from -100 to 0
		// and its top is the sea surface at y 0.
		Box (Obj ("Water", null, Vector3.zero, "Water"), new Vector3 (1000, 100, 1000), true, true, new Vector3 (0, -50, 0));
	}

	/// <summary>
	/// Snap points are triggers that start disabled. Each is tagged with the piece that may attach
	/// there and turned about y by the given angle.
	/// </summary>
	static void Snap (GameObject root, string name, string tag, Vector3 position, Vector3 size, float turn = 0)
	{
		GameObject go = Obj (name, root.transform, position, tag);
		go.transform.localEulerAngles = new Vector3 (0, turn, 0);
		Box (go, size, true, false);
	}

	/// <summary>
	/// Raw and Cooked start inactive under each dish, which sits 0.6 above the station.
	/// </summary>
	static GameObject Dish (Transform parent, string name, bool active = true)
	{
		GameObject dish = Obj (name, parent, new Vector3 (0, 0.6f, 0), "Untagged", active);
		Obj ("Raw", dish.transform, Vector3.zero, "Untagged", false);
		Obj ("Cooked", dish.transform, Vector3.zero, "Untagged", false);
		return dish;
	}

	// The twelve building prefabs in PlayerController.buildings order; their colliders start off
	// until OnBuild, and the snap triggers carry the tag that each piece looks for.
	static GameObject[] Buildings (GameObject coconut)
	{
		// Index i here matches buildingNames and buildingItems, so 0 is Foundation, 3 is Floor, 7
		// is Chest and 8 to 11 are the stations.
		GameObject[] prefabs = new GameObject[12];
		for (int i = 0; i < 12; i++) {
			GameObject go = Obj (buildingNames [i], null, Vector3.zero);
			BuildingController bc = go.AddComponent<BuildingController> ();
			bc.name = buildingNames [i];
			go.AddComponent<Renderer> ();
			prefabs [i] = go;
		}
		GameObject f = prefabs [0];
		f.tag = "Base";
		Box (f, new Vector3 (2, 0.4f, 2), false, false);
		Snap (f, "North", "Foundation", new Vector3 (0, 0, 2), new Vector3 (2, 0.4f, 2));
		Snap (f, "South", "Foundation", new Vector3 (0, 0, -2), new Vector3 (2, 0.4f, 2));
		Snap (f, "East", "Foundation", new Vector3 (2, 0, 0), new Vector3 (2, 0.4f, 2));
		Snap (f, "West", "Foundation", new Vector3 (-2, 0, 0), new Vector3 (2, 0.4f, 2));
		// A foundation offers snaps for four neighbouring foundations 2 apart, a pillar on a
		// corner, a ladder, a floor 2.7 up, two walls, two nets and a fur.
		Snap (f, "Pillart", "Pillart", new Vector3 (0.85f, 1.4f, 0.85f), new Vector3 (0.3f, 2.4f, 0.3f));
		Snap (f, "Ladder", "Ladder", new Vector3 (0, 1.4f, -0.9f), new Vector3 (1, 2.4f, 0.2f));
		Snap (f, "Floor", "Floor", new Vector3 (0, 2.7f, 0), new Vector3 (2, 0.2f, 2));
		Snap (f, "WallNorth", "Wall", new Vector3 (0, 1.4f, 0.95f), new Vector3 (2, 2.4f, 0.1f));
		Snap (f, "WallEast", "Wall", new Vector3 (0.95f, 1.4f, 0), new Vector3 (2, 2.4f, 0.1f), 90);
		// The net snap points carry the tag "Base", not "Net".
		Snap (f, "NetNorth", "Base", new Vector3 (0, 0.1f, 1.3f), new Vector3 (2, 0.6f, 0.6f));
		Snap (f, "NetSouth", "Base", new Vector3 (0, 0.1f, -1.3f), new Vector3 (2, 0.6f, 0.6f));
		Snap (f, "Fur", "Fur", new Vector3 (0, 0.35f, 0), new Vector3 (1.6f, 0.1f, 1.6f));
		GameObject floor = prefabs [3];
		floor.tag = "Floor";
		Box (floor, new Vector3 (2, 0.2f, 2), false, false);
		Snap (floor, "North", "Floor", new Vector3 (0, 0, 2), new Vector3 (2, 0.2f, 2));
		Snap (floor, "South", "Floor", new Vector3 (0, 0, -2), new Vector3 (2, 0.2f, 2));
		Snap (floor, "East", "Floor", new Vector3 (2, 0, 0), new Vector3 (2, 0.2f, 2));
		Snap (floor, "West", "Floor", new Vector3 (-2, 0, 0), new Vector3 (2, 0.2f, 2));
		Snap (floor, "Fur", "Fur", new Vector3 (0, 0.2f, 0), new Vector3 (1.6f, 0.1f, 1.6f));
		Box (prefabs [1], new Vector3 (0.3f, 2.4f, 0.3f), false, false);
		Box (prefabs [2], new Vector3 (1, 2.4f, 0.1f), false, false);
		Box (prefabs [4], new Vector3 (2, 2.4f, 0.1f), false, false);
		Box (prefabs [5], new Vector3 (2, 2.4f, 0.1f), false, false);
		// The net has a thin solid box and a larger trigger, and both start disabled.
		prefabs [6].AddComponent<NetController> ();
		Box (prefabs [6], new Vector3 (2, 0.4f, 0.1f), false, false);
		Box (prefabs [6], new Vector3 (2, 1, 1.2f), true, false);
		GameObject chest = prefabs [7];
		chest.tag = "Chest";
		ChestController cc = chest.AddComponent<ChestController> ();
		// Ten empty items, one for each of the ten chest slots built in Game.
		for (int i = 0; i < 10; i++)
			cc.items.Add (new Item ());
		for (int i = 8; i < 12; i++) {
			GameObject st = prefabs [i];
			st.tag = "Station";
			StationController sc = st.AddComponent<StationController> ();
			st.AddComponent<AudioSource> ();
			GameObject fx = Obj ("Effect", st.transform, new Vector3 (0, 0.3f, 0));
			sc.effect = fx.AddComponent<ParticleSystem> ();
			sc.effect.loop = true;
			sc.effect.playOnAwake = false;
			// Index 8 cooks three dishes, 9 purifies salt water into fresh, 10 grows a potato
			// plant at 0.1 and 11 grows a palm at 0.05.
			if (i == 8) {
				sc.cookingStation = true;
				sc.dishes = new[] { Dish (st.transform, "Fish dish"), Dish (st.transform, "Meat dish"), Dish (st.transform, "Potato dish") };
			} else if (i == 9) {
				sc.waterPurifer = true;
				sc.dishes = new[] { Obj ("Salt water", st.transform, new Vector3 (0, 0.6f, 0), "Untagged", false), Obj ("Fresh water", st.transform, new Vector3 (0, 0.6f, 0), "Untagged", false) };
			} else {
				sc.cropplot = i == 10;
				sc.treeCropplot = i == 11;
				sc.growthSpeed = i == 10 ? 0.1f : 0.05f;
				GameObject plant = Obj (i == 10 ? "Potato plant" : "Palm", st.transform, new Vector3 (0, 0.4f, 0), i == 10 ? "Untagged" : "Palm");
				// The plant starts at scale zero, so it is invisible until it grows.
				plant.transform.localScale = Vector3.zero;
				if (i == 11) {
					// Only the palm gets a collider that starts enabled. It also gets the coconut
					// prefab.
					plant.AddComponent<PalmController> ().coco = coconut;
					Box (plant, new Vector3 (0.8f, 4, 0.8f), false, true, new Vector3 (0, 2, 0));
				}
				sc.dishes = new[] { plant };
			}
		}
		// The chest and each station get a solid box and a larger 3 by 2 by 3 trigger, both
		// disabled and both centred 0.6 up.
		Box (chest, new Vector3 (1, 0.8f, 0.6f), false, false, new Vector3 (0, 0.6f, 0));
		Box (chest, new Vector3 (3, 2, 3), true, false, new Vector3 (0, 0.6f, 0));
		for (int i = 8; i < 12; i++) {
			Box (prefabs [i], new Vector3 (1.2f, 1, 1.2f), false, false, new Vector3 (0, 0.6f, 0));
			Box (prefabs [i], new Vector3 (3, 2, 3), true, false, new Vector3 (0, 0.6f, 0));
		}
		// Each building is registered as a prefab. The array keeps the objects that were passed
		// in, not the value Engine.Prefab returns.
		foreach (GameObject go in prefabs)
			Engine.Prefab (go);
		return prefabs;
	}

	static GameObject Drop (string name, GameObject splash, bool coco)
	{
		// Used both for coconuts and for dropped barrels. The rigidbody's drag of 4 slows their
		// fall, and a coconut gets a 0.4 box instead of 0.8 by 1 by 0.8.
		GameObject go = Obj (name, null, Vector3.zero, "Pickup");
		DropBarrelController d = go.AddComponent<DropBarrelController> ();
		d.splash = splash;
		d.coco = coco;
		go.AddComponent<Rigidbody> ().drag = 4;
		Box (go, coco ? new Vector3 (0.4f, 0.4f, 0.4f) : new Vector3 (0.8f, 1, 0.8f), false);
		return Engine.Prefab (go);
	}

	/// <summary>
	/// The index becomes lootItemId, so the order sets the loot: Wood 0, Barrel 1, Grass 2, Metal
	/// 3, Bonus Barrel 4.
	/// </summary>
	static GameObject[] Pickups ()
	{
		string[] names = { "Wood", "Barrel", "Grass", "Metal", "Bonus Barrel" };
		GameObject[] prefabs = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			GameObject go = Obj (names [i], null, Vector3.zero, "Pickup");
			// The two barrels are turned 90 degrees about x.
			if (i == 1 || i == 4)
				go.transform.localEulerAngles = new Vector3 (90, 0, 0);
			PickupController p = go.AddComponent<PickupController> ();
			p.lootItemId = i;
			p.speedWave = 0.1f;
			p.waveVector = new Vector3 (0, 0.05f, 0);
			// Each pickup has a kinematic rigidbody and a trigger box.
			go.AddComponent<Rigidbody> ().isKinematic = true;
			Box (go, new Vector3 (1, 0.6f, 1), true);
			Obj ("Body", go.transform, Vector3.zero);
			prefabs [i] = Engine.Prefab (go);
		}
		return prefabs;
	}

	// The start base, the patrolling shark on its four circuits and the water: both scenes have them.
	static GameController Raft (bool menu, GameObject[] buildings, GameObject splash, GameObject wood)
	{
		GameObject gc = Obj ("GameController", null, new Vector3 (0, 0, -40), "GameController");
		gc.AddComponent<ItemDatabase> ();
		GameController controller = gc.AddComponent<GameController> ();
		controller.menu = menu;
		controller.menuPrefabs = buildings;
		// Three foundations are placed at x = 2i - 2, that is -2, 0 and 2. Because a foundation is
		// 2 wide, they touch edge to edge.
		controller.startBase = new BuildingController[3];
		for (int i = 0; i < 3; i++) {
			GameObject f = UnityEngine.Object.Instantiate (buildings [0], new Vector3 (2 * i - 2, 0, 0), Quaternion.identity);
			f.name = "Foundation" + i;
			controller.startBase [i] = f.GetComponent<BuildingController> ();
		}
		Water ();
		WaypointCircuit[] circuits = new WaypointCircuit[4];
		for (int c = 0; c < 4; c++) {
			GameObject circuit = Obj ("Circuit" + c, null, Vector3.zero);
			circuits [c] = circuit.AddComponent<WaypointCircuit> ();
			circuits [c].waypoints = new Transform[8];
			for (int p = 0; p < 8; p++) {
				// Circuit c has 8 points 45 degrees apart, turned by c radians, at radius 10 + c
				// and 1.5 below the surface. Circuit 1 therefore lies at radius 11 and starts at
				// an angle of 1 radian.
				double a = p * Math.PI / 4 + c;
				circuits [c].waypoints [p] = Obj ("Point" + p, circuit.transform, new Vector3 ((float)Math.Cos (a) * (10 + c), -1.5f, (float)Math.Sin (a) * (10 + c))).transform;
			}
		}
		// The shark starts at radius 12 and is tracked on circuit 0. All four circuits go to the
		// controller.
		GameObject shark = Obj ("Shark", null, new Vector3 (12, -1.5f, 0), "Shark");
		shark.AddComponent<AudioSource> ();
		shark.AddComponent<Animator> ();
		shark.AddComponent<WaypointProgressTracker> ().circuit = circuits [0];
		Box (shark, new Vector3 (1.2f, 1.2f, 4), false);
		SharkController s = shark.AddComponent<SharkController> ();
		s.menu = menu;
		s.speed = 3;
		s.clips = Clips (3);
		s.woodPrefab = wood;
		s.slpashPrefab = splash;
		s.waypointer = circuits;
		s.body = Obj ("Body", shark.transform, Vector3.zero).transform;
		s.skin = s.body.gameObject.AddComponent<SkinnedMeshRenderer> ();
		// The shark's skinned mesh renderer starts disabled.
		s.skin.enabled = false;
		return controller;
	}

	public static void Menu ()
	{
		GameObject splash = Splash ();
		// The menu builds the same raft, shark and water as the game, with menu set to true and
		// the first pickup, wood, as the shark's drop.
		Raft (true, Buildings (Drop ("Coconut", splash, true)), splash, Pickups () [0]);
		GameObject canvas = UI ("Canvas", null);
		canvas.AddComponent<Canvas> ();
		canvas.AddComponent<Animator> ();
		MenuController m = canvas.AddComponent<MenuController> ();
		m.menuLayer = UI ("Menu", canvas.transform);
		Btn ("New game", m.menuLayer.transform, m, "OnNewGame");
		// Continue starts hidden. The question layer starts inactive and the loading image
		// disabled.
		m.continueBtn = Btn ("Continue", m.menuLayer.transform, m, "OnContinueGame").gameObject;
		m.continueBtn.SetActive (false);
		Btn ("Quit", m.menuLayer.transform, m, "OnQuit");
		m.questLayer = UI ("Question", canvas.transform, false);
		m.questText = Txt ("Text", m.questLayer.transform);
		Btn ("Yes", m.questLayer.transform, m, "QuestYes");
		Btn ("No", m.questLayer.transform, m, "QuestNo");
		m.loadingImage = Img ("Loading", canvas.transform, false);
	}

	/// <summary>
	/// The hammer window has no description or type text. Four resource sprites are loaded, but the
	/// window has only three icon slots, and each count text is a child of its icon.
	/// </summary>
	static ItemLayerController ItemWindow (GameObject go, Transform window, InventoryController inventory, bool hammer)
	{
		ItemLayerController l = go.AddComponent<ItemLayerController> ();
		l.hammer = hammer;
		l.itroller = inventory;
		l.icon = Img ("Icon", window);
		l.itemName = Txt ("Name", window);
		if (!hammer) {
			l.itemDesc = Txt ("Desc", window);
			l.itemType = Txt ("Type", window);
		}
		l.resEx = new[] { Resources.Load<Sprite> ("Wood"), Resources.Load<Sprite> ("Rope"), Resources.Load<Sprite> ("Metall"), Resources.Load<Sprite> ("Grass") };
		l.resIcon = new Image[3];
		l.resCount = new Text[3];
		for (int i = 0; i < 3; i++) {
			l.resIcon [i] = Img ("Res" + i, window, false);
			l.resCount [i] = Txt ("Count", l.resIcon [i].transform);
		}
		return l;
	}

	public static void Game ()
	{
		GameObject splash = Splash ();
		// One coconut prefab is shared: the palms drop it, and the splash prefab goes to every
		// drop, hook and shark.
		GameObject coconut = Drop ("Coconut", splash, true);
		GameObject[] buildings = Buildings (coconut);
		GameObject[] pickups = Pickups ();
		GameController gc = Raft (false, buildings, splash, pickups [0]);
		gc.pickups = pickups;
		CraftController craft = gc.gameObject.AddComponent<CraftController> ();
		ItemDatabase database = gc.GetComponent<ItemDatabase> ();
		// The database wakes first here, so the buttons can be named after its items.
		Engine.Awaken (gc.gameObject);

		// The starter chest is a Pickup-tagged trigger with a ChestInventoryController.
		GameObject starter = Obj ("Starter Chest", null, new Vector3 (0, 0.5f, 1), "Pickup");
		starter.AddComponent<ChestInventoryController> ();
		Box (starter, new Vector3 (0.8f, 0.6f, 0.6f), true);

		// The player: camera, hands, the six right-hand tools, hook and rod.
		GameObject pl = Obj ("Player", null, new Vector3 (0, 1.1f, 0), "Player");
		// The player has a kinematic rigidbody and a solid box 1.8 high. The camera sits 0.6 above
		// the player's centre.
		pl.AddComponent<Rigidbody> ().isKinematic = true;
		Box (pl, new Vector3 (0.6f, 1.8f, 0.6f), false);
		PlayerController p = pl.AddComponent<PlayerController> ();
		gc.ptroller = p;
		p.asource = pl.AddComponent<AudioSource> ();
		p.clips = Clips (6);
		p.splash = splash;
		p.buildings = buildings;
		p.buildinsId = buildingItems;
		p.currItemLeft = -1;
		p.currItemRight = -1;
		GameObject cam = Obj ("Camera", pl.transform, new Vector3 (0, 0.6f, 0), "MainCamera");
		cam.AddComponent<Camera> ();
		// The build preview point sits 3 ahead of the camera and starts inactive.
		p.buildPlace = Obj ("BuildPlace", cam.transform, new Vector3 (0, 0, 3), "Untagged", false);
		p.rightHand = Obj ("RightHand", cam.transform, new Vector3 (0.35f, -0.35f, 0.3f)).transform;
		p.rightAnimator = p.rightHand.gameObject.AddComponent<Animator> ();
		p.leftHand = Obj ("LeftHand", cam.transform, new Vector3 (-0.35f, -0.35f, 0.3f)).transform;
		p.leftAnimator = p.leftHand.gameObject.AddComponent<Animator> ();
		p.leftItems = new GameObject[0];
		p.leftId = new int[0];
		string[] tools = { "Hook", "Hammer", "Axe", "Fishing Rod", "Tincan", "Spear" };
		// Parallel to tools: Hook 0, Hammer 1, Axe 2, Fishing Rod 4, Tincan 21, Spear 3. Index 0
		// is therefore the hook and index 3 the rod.
		p.rightId = new[] { 0, 1, 2, 4, 21, 3 };
		p.rightItems = new GameObject[6];
		for (int i = 0; i < 6; i++)
			p.rightItems [i] = Obj (tools [i], p.rightHand, new Vector3 (0, 0, -0.2f), "Untagged", false);
		p.hook = p.rightItems [0];
		p.hook.AddComponent<HookController> ().splash = splash;
		p.hook.AddComponent<Rigidbody> ().isKinematic = true;
		Box (p.hook, new Vector3 (0.2f, 0.2f, 0.2f), true);
		p.hook.AddComponent<LineRenderer> ();
		Obj ("Rotator", p.hook.transform, Vector3.zero);
		GameObject hookSplashes = Obj ("Splashes", p.hook.transform, Vector3.zero, "Untagged", false);
		ParticleSystem ps = hookSplashes.AddComponent<ParticleSystem> ();
		ps.loop = true;
		ps.playOnAwake = false;
		// The bobber's rigidbody is left non-kinematic, because BobberController reacts to the
		// water only while it is not yet kinematic and then freezes it.
		GameObject bobber = Obj ("Bobber", null, Vector3.zero);
		bobber.AddComponent<BobberController> ();
		bobber.AddComponent<Rigidbody> ();
		bobber.AddComponent<LineRenderer> ();
		Box (bobber, new Vector3 (0.2f, 0.2f, 0.2f), true);
		p.rod = p.rightItems [3].AddComponent<RodController> ();
		p.rod.force = 6;
		p.rod.bobberPrefab = Engine.Prefab (bobber);
		p.rod.spawnBobber = Obj ("Tip", p.rightItems [3].transform, new Vector3 (0, 0.3f, -1)).transform;

		// The canvas: inventory, hotbar, craft window, hammer window, layers and the player's buttons.
		GameObject canvas = UI ("Canvas", null);
		canvas.AddComponent<Canvas> ();
		CanvasController cc = canvas.AddComponent<CanvasController> ();
		p.ctoller = cc;
		cc.player = p;
		cc.ctroller = craft;
		cc.database = database;
		GameObject invObj = UI ("Inventory", canvas.transform);
		invObj.tag = "Inventory";
		// The inventory layer is a Canvas on the Inventory object, disabled at start.
		cc.inventoryLayer = invObj.AddComponent<Canvas> ();
		cc.inventoryLayer.enabled = false;
		InventoryController inv = invObj.AddComponent<InventoryController> ();
		p.inventory = inv;
		p.rod.inventory = inv;
		inv.player = p;
		inv.inventoryLayer = invObj.transform;
		inv.hotbarLayer = UI ("Hotbar", canvas.transform).transform;
		inv.canvas = (RectTransform)canvas.transform;
		inv.statusBar = (RectTransform)UI ("Status", canvas.transform).transform;
		// The slot template's button starts disabled and calls Select on its SlotController.
		GameObject slot = UI ("Slot", null);
		slot.AddComponent<Image> ();
		SlotController sl = slot.AddComponent<SlotController> ();
		sl.itemIcon = Img ("Icon", slot.transform, false);
		sl.itemValue = Txt ("Value", slot.transform, "", false);
		Button sb = slot.AddComponent<Button> ();
		sb.enabled = false;
		sb.target = sl;
		sb.method = "Select";
		inv.slotPrefab = Engine.Prefab (slot);
		GameObject popup = UI ("Popup", null);
		Animator pa = popup.AddComponent<Animator> ();
		// Maps the popup's Pick animation event to the method Destr.
		pa.events ["Pick"] = "Destr";
		popup.AddComponent<PopupPickup> ();
		Img ("Icon", popup.transform);
		Txt ("Name", popup.transform);
		Txt ("Value", popup.transform);
		inv.upItemPrefab = Engine.Prefab (popup);
		// The drag image starts inactive and carries Name and Desc texts.
		inv.dragItemGameObject = Img ("Drag", canvas.transform, true, false).gameObject;
		Txt ("Name", inv.dragItemGameObject.transform);
		Txt ("Desc", inv.dragItemGameObject.transform);
		inv.touchLayer = Img ("Touch", canvas.transform);
		inv.backgroundSlot = Img ("Background", canvas.transform, false);
		BackgroundSlot bs = inv.backgroundSlot.gameObject.AddComponent<BackgroundSlot> ();
		bs.inventory = inv;
		bs.player = pl.transform;
		bs.dropBarrel = Drop ("Dropped Barrel", splash, false);

		cc.inventoryBtn = Btn ("InventoryBtn", canvas.transform, cc, "OnOpenInventory").GetComponent<Image> ();
		cc.inventoryIcon = new[] { Resources.Load<Sprite> ("Inventory closed"), Resources.Load<Sprite> ("Inventory open") };
		cc.cross = Img ("Cross", canvas.transform);
		cc.craftLayer = UI ("Craft", canvas.transform, false);
		string[] tabs = { "Tools", "Build", "Resources" };
		// The item ids listed under each craft tab. The buttons are named from database.items,
		// which is why the database is awakened earlier.
		int[][] tabItems = { new[] { 0, 1, 2, 3, 4, 21 }, new[] { 5, 6, 7, 8, 9, 10 }, new[] { 14 } };
		// There are four layers: the three tab lists, then the hammer window at index 3. That
		// index is the argument the hammer button passes to ChangeLayer.
		cc.itemLayers = new GameObject[4];
		for (int t = 0; t < 3; t++) {
			Btn (tabs [t], cc.craftLayer.transform, cc, "ChangeLayer", t);
			// Only the first tab's list starts active.
			cc.itemLayers [t] = UI (tabs [t] + "List", cc.craftLayer.transform, t == 0);
			foreach (int id in tabItems [t])
				Btn (database.items [id].itemName, cc.itemLayers [t].transform, cc, "ChangeItem", id);
		}
		cc.layerWithItem = UI ("Item", cc.craftLayer.transform, false);
		ItemWindow (canvas, cc.layerWithItem.transform, inv, false);
		Btn ("Craft", cc.layerWithItem.transform, cc, "CraftBtn");
		GameObject hw = UI ("HammerWindow", canvas.transform, false);
		cc.itemLayers [3] = hw;
		cc.hammerL = ItemWindow (hw, hw.transform, inv, true);
		p.hammerILtroller = cc.hammerL;
		// Items 15 to 20 are the first six buildingItems, from Foundation to Window, followed by
		// item 32.
		foreach (int id in new[] { 15, 16, 17, 18, 19, 20, 32 })
			Btn (database.items [id].itemName, hw.transform, cc.hammerL, "HammerUpdate", id);

		cc.rewardLayer = UI ("Reward", canvas.transform, false);
		Btn ("Watch", cc.rewardLayer.transform, cc, "ShowRewardedAd");
		Btn ("No thanks", cc.rewardLayer.transform, cc, "OnNoBonus");
		p.chestLayer = UI ("Chest", canvas.transform, false);
		// Ten slots, matching the ten items each chest is built with.
		for (int i = 0; i < 10; i++) {
			GameObject cs = Img ("Slot" + i, p.chestLayer.transform).gameObject;
			ChestSlotController csc = cs.AddComponent<ChestSlotController> ();
			csc.slotNumber = i;
			csc.itemIcon = Img ("Icon", cs.transform, false);
			csc.itemValue = Txt ("Value", cs.transform, "", false);
			Button b = cs.AddComponent<Button> ();
			b.target = csc;
			b.method = "OnGetItem";
		}
		p.chestButton = Btn ("ChestBtn", canvas.transform, p, "OnOpenChest").gameObject;
		p.chestButton.SetActive (false);
		p.stationSlot = UI ("Station", canvas.transform, false);
		// The StationSlot does not exist yet when the button is made, so the button is built with
		// no target and pointed at the slot afterwards.
		StationSlot ss = Btn ("Slot", p.stationSlot.transform, null, "OnGetItem").gameObject.AddComponent<StationSlot> ();
		ss.GetComponent<Button> ().target = ss;
		ss.icon = Img ("Icon", ss.transform, false);
		ss.nameStation = Txt ("Name", p.stationSlot.transform);
		ss.informationText = Txt ("Info", p.stationSlot.transform);

		p.hpBar = Img ("Health", canvas.transform);
		p.foodBar = Img ("Food", canvas.transform);
		p.drinkBar = Img ("Drink", canvas.transform);
		p.blood = Img ("Blood", canvas.transform);
		// The blood overlay starts red with alpha 0, so it is invisible.
		p.blood.color = new Color (1, 0, 0, 0);
		p.forceBar = Img ("Force", canvas.transform);
		p.forceBar.fillAmount = 0;
		p.underwaterBar = Img ("Breath", canvas.transform, false);
		p.infoText = Txt ("Info", canvas.transform, "", false);
		p.takeButton = Btn ("Take", canvas.transform, p, "TakeLoot").gameObject;
		p.hammerButton = Btn ("HammerBtn", canvas.transform, cc, "ChangeLayer", 3).gameObject;
		p.rotateButton = Btn ("Rotate", canvas.transform, p, "OnRotateBuild").gameObject;
		// CancelBuild receives true as its argument.
		p.cancelBuildBtn = Btn ("CancelBuild", canvas.transform, p, "CancelBuild", true).gameObject;
		p.jumpButton = Img ("Jump", canvas.transform).gameObject;
		p.buildingPlace = Img ("BuildingPlace", canvas.transform).gameObject;
		foreach (GameObject go in new[] { p.takeButton, p.hammerButton, p.rotateButton, p.cancelBuildBtn, p.jumpButton, p.buildingPlace })
			go.SetActive (false);
		Btn ("MenuBtn", canvas.transform, cc, "OnMenu");

		// The pause layer sits on a separate EndCanvas with its own animator.
		GameObject end = UI ("EndCanvas", null);
		end.AddComponent<Canvas> ();
		cc.endCanvasAnimator = end.AddComponent<Animator> ();
		cc.pauseLayer = UI ("Pause", end.transform, false);
		Txt ("Question", cc.pauseLayer.transform, "Back to the menu?");
		Btn ("Yes", cc.pauseLayer.transform, cc, "Yes");
		Btn ("No", cc.pauseLayer.transform, cc, "No");
	}
}
