using UnityEngine;
using System.Collections;

/// <summary>
/// Pickup controller.
/// </summary>
public class PickupController : MonoBehaviour {
	/// <summary>
	/// The item.
	/// </summary>
	public Item item;
	/// <summary>
	/// The speed wave.
	/// </summary>
	public float speedWave;
	/// <summary>
	/// The loot item identifier.
	/// </summary>
	public int lootItemId;
	/// <summary>
	/// The wave vector.
	/// </summary>
	public Vector3 waveVector;
	/// <summary>
	/// Set for loot id 4. Picking such debris calls OnBonusBarrel instead of adding items.
	/// </summary>
	bool bonus;
	/// <summary>
	/// The speed.
	/// </summary>
	public float speed;
	Vector3 direction;
	InventoryController inventory;
	ItemDatabase database;
	Transform body;
	CanvasController canvas;
	
	// Use this for initialization
	void Start () {
		inventory = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController>();
		database = GameObject.FindGameObjectWithTag ("GameController").GetComponent<ItemDatabase> ();
		canvas = inventory.GetComponentInParent<CanvasController> ();
		speed = Random.Range (0.3f, 0.7f);
		// Loot ids 0, 2 and 3 give wood, grass or metal and drift forward. Ids 1 and 4 set no item
		// and move along Vector3.up.
		if (lootItemId == 0) {
			item = database.items[13];
			direction = Vector3.forward;
		}
		if (lootItemId == 1) {
			direction = Vector3.up;
		}
		if (lootItemId == 2) {
			item = database.items[11];
			direction = Vector3.forward;
		}
		if (lootItemId == 3) {
			item = database.items[12];
			direction = Vector3.forward;
		}
		if (lootItemId == 4) {
			bonus = true;
			direction = Vector3.up;
		}
		
		body = transform.GetChild (0);
		body.localPosition = Random.insideUnitSphere * 0.01f;
		
		StartCoroutine(Waver());
	}
	
	void Update () {
		transform.Translate (direction * Time.deltaTime * speed);
		// Debris that drifts past z 50 is removed.
		if (transform.position.z > 50) {
			Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// Adds the item.
	/// </summary>
	public void AddItem() {
		if (!bonus) {
			if (lootItemId == 1) {
				// Integer Random.Range excludes its max. So stackCount is 2 or 3, and potatoes
				// (26) and palm seeds (30) each come with a 1 in 4 chance, 1 or 2 at a time.
				int stackCount = Random.Range (2, 4);
				int seedRoll = Random.Range (2, 6);
				if(seedRoll == 4){
					inventory.AddItem(26, Random.Range(1, 3));
				}
				if(seedRoll == 2){
					inventory.AddItem(30, Random.Range(1, 3));
				}
				for (int i = 0; i < stackCount; i ++) {
					// Each stack is grass, metal or wood (11 to 13), with 1 or 2 of each.
					inventory.AddItem(Random.Range(11, 14), Random.Range(1, 3));
				}
			} else {
				inventory.AddItem (item.itemId, item.itemValue);
			}
		} else {
			canvas.OnBonusBarrel();
		}
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Bobs the child body from waveVector to its negative. It then starts a fresh copy of itself
	/// to repeat.
	/// </summary>
	IEnumerator Waver() {
		while (body.localPosition != waveVector) {
			body.localPosition = Vector3.MoveTowards(body.localPosition, waveVector, Time.deltaTime * speedWave);
			yield return null;
		}
		while (body.localPosition != -waveVector) {
			body.localPosition = Vector3.MoveTowards(body.localPosition, -waveVector, Time.deltaTime * speedWave);
			yield return null;
		}
		StartCoroutine(Waver());
	}
}
