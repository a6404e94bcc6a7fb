/*
 * Owns the player's 20 item slots as two index-aligned lists: Items holds the data and Slots the
 * matching UI. The first 5 slots form the hotbar and the other 15 sit in a 3 by 5 grid. AddItem
 * looks up an id, shows a pickup notice and sends stackable types (Resources, Food, Build) through
 * checkIfItemExist, which tops up a matching stack to 10 and spills any excess into an empty slot;
 * other types go straight to addItemAtEmptySlot. The grass, wood, metall and rope counters follow
 * ids 11, 13, 12 and 14 on every add path here. Drag state is shared with the slot classes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class InventoryController : MonoBehaviour
{
		public PlayerController player;
		public GameObject slotPrefab;
		public Transform hotbarLayer, inventoryLayer;
		/// <summary>
		/// Counts slots as they are created and becomes each new slot's number; it is 20 after
		/// Start.
		/// </summary>
		private int slotamount;
		public List<Item> Items = new List<Item> ();
		public List<SlotController> Slots = new List<SlotController> ();
		
		private int indexOfDraggedItem;
		/// <summary>
		/// ChestSlotController reads this as the slot a drag started from, and treats 0 to 4 as
		/// hotbar slots.
		/// </summary>
		public int slot_FromID;
		public bool draggingItem;
		public Item dragItem;
		public RectTransform canvas, statusBar;
		public GameObject dragItemGameObject, upItemPrefab;
		public Image touchLayer, backgroundSlot;
		public int woodCount, ropeCount, metallCount, grassCount;
		private ItemDatabase database;
		private bool isFull;
		
		
		void Start ()
		{
				database = GameObject.FindGameObjectWithTag ("GameController").GetComponent<ItemDatabase> ();
				float positionX = 0;
				// Hotbar slots are placed 55 apart, offset from the prefab's own local x.
				for (int i = 0; i < 5; i++) {
						GameObject slot = Instantiate (slotPrefab);
						slot.GetComponent<SlotController> ().slotNumber = slotamount;
						Slots.Add (slot.GetComponent<SlotController> ());
						Items.Add (new Item ());
						slot.transform.SetParent (hotbarLayer, false);
						slot.name = "slot" + i;
						slot.GetComponent<RectTransform> ().localPosition = new Vector3 (slot.GetComponent<RectTransform> ().localPosition.x + positionX, 0);
						slotamount++;
						positionX += 55;
				}
				float positionY = 55;
				// Grid rows sit at y 55, 0 and -55 under this object's own transform.
				for (int j = 0; j < 3; j++) {
						positionX = 0;
						for (int i = 0; i < 5; i++) {
								GameObject slot = Instantiate (slotPrefab);
								slot.GetComponent<SlotController> ().slotNumber = slotamount;
								Slots.Add (slot.GetComponent<SlotController> ());
								Items.Add (new Item ());
								slot.transform.SetParent (transform, false);
								slot.name = "slot" + i;
								slot.GetComponent<RectTransform> ().localPosition = new Vector3 (slot.GetComponent<RectTransform> ().localPosition.x + positionX, positionY);
								slotamount++;
								positionX += 55;
						}
						positionY -= 55;
				}
		
				//вот это затычка, для фикса пустого инвентаря
				if (PlayerPrefs.GetInt ("FL") > 0) {
						//Грузим сохраненные предметы инвентаря
						for (int i = 0; i < slotamount; i++) {
								// Each slot saves its count under S_iv_ and its id under S_iid_. A
								// missing or zero count leaves the slot empty. The resource
								// counters are rebuilt here from the loaded stacks.
								if (PlayerPrefs.GetInt ("S_" + i + "v_") > 0) {
										Items [i] = database.GetItem (PlayerPrefs.GetInt ("S_" + i + "id_"));
										Items [i].itemValue = PlayerPrefs.GetInt ("S_" + i + "v_");
										Slots [i].UpdateSlot (this);
										if (Items [i].itemId == 11)
												grassCount += Items [i].itemValue;
										if (Items [i].itemId == 13)
												woodCount += Items [i].itemValue;
										if (Items [i].itemId == 12)
												metallCount += Items [i].itemValue;
										if (Items [i].itemId == 14)
												ropeCount += Items [i].itemValue;
								}
						}
				} else {
						// On a first run, item 0 is granted once, and FL is set so the grant never
						// repeats.
						AddItem (0, 1);
						PlayerPrefs.SetInt ("FL", 1);
				}
		}
		
		void Update ()
		{
				// The dragged icon follows the mouse. Mouse minus canvas position, divided by the
				// canvas x scale, gives its local position: mouse (500,300), canvas (400,225) and
				// scale 0.5 give (200,150).
				if (draggingItem) {
						touchLayer.enabled = false;
						backgroundSlot.enabled = true;
						Vector3 scale = canvas.localScale;
						Vector3 center = Input.mousePosition - canvas.localPosition;
						dragItemGameObject.GetComponent<RectTransform> ().localPosition = center / scale.x;
				} else {
						backgroundSlot.enabled = false;
						touchLayer.enabled = true;
				}
		}
		
		public void CloseDraggerItem ()
		{
				draggingItem = false;
				dragItemGameObject.SetActive (false);
		}
		
		public void DropHands (int _id)
		{
				player.DropItemFromHand (_id);
		}
		
		public void ShowDragItem (Item item, int slotNumber)
		{
				indexOfDraggedItem = slotNumber;
				dragItemGameObject.SetActive (true);
				dragItem = item;
				draggingItem = true;
				dragItemGameObject.GetComponent<Image> ().sprite = item.itemIcon;
				dragItemGameObject.transform.GetChild (0).GetComponent<Text> ().text = item.itemName;
				dragItemGameObject.transform.GetChild (1).GetComponent<Text> ().text = item.itemDesc;
		}
		
		/// <summary>
		/// Both this and EquipItem read the item held by the slot component, not Items[id].
		/// </summary>
		public void Build (int id)
		{
				player.Building (Slots [id].item.itemId);
		}
		
		public void EquipItem (int id)
		{
				player.TakeItem (Slots [id].item.itemId, Slots [id].item.itemType);
		}
		
		/// <summary>
		/// Each listed id adds fixed food, health and drink gains, and ids 29 and 31 call
		/// PlayEat(true). An unlisted id changes nothing, but the caps below still apply: food 95
		/// plus 10 ends at 100.
		/// </summary>
		public void Restore (int id)
		{
				if (id == 26) {
						player.currFood += 4;
						player.currHp += 5;
						player.PlayEat (false);
				} else if (id == 27) {
						player.currFood += 10;
						player.currHp += 5;
						player.PlayEat (false);
				} else if (id == 24) {
						player.currFood += 5;
						player.currHp += 5;
						player.currDrink += 5;
						player.PlayEat (false);
				} else if (id == 25) {
						player.currFood += 50;
						player.currHp += 10;
						player.currDrink += 15;
						player.PlayEat (false);
				} else if (id == 22) {
						player.currFood += 5;
						player.currHp += 5;
						player.currDrink += 5;
						player.PlayEat (false);
				} else if (id == 23) {
						player.currFood += 15;
						player.currHp += 5;
						player.currDrink += 5;
						player.PlayEat (false);
				} else if (id == 29) {
						player.currDrink += 25;
						player.PlayEat (true);
				} else if (id == 31) {
						player.currFood += 5;
						player.currHp += 5;
						player.currDrink += 15;
						player.PlayEat (true);
				}
		
		
				if (player.currFood > 100)
						player.currFood = 100;
				if (player.currHp > 100)
						player.currHp = 100;
				if (player.currDrink > 100)
						player.currDrink = 100;
		}
		
		/// <summary>
		/// Finds the first slot holding itemId. Only a stack of exactly 10 counts as full; full
		/// stacks are skipped. A value of exactly 10 goes whole to an empty slot. Otherwise the
		/// value is added and any excess over 10 spills out: a stack of 7 plus 6 keeps 10 and moves
		/// 3 to a new slot, so the counters go +6, -3, then +3 in addItemAtEmptySlot, a net gain of
		/// 6.
		/// </summary>
		public void checkIfItemExist (int itemId, Item item, int value)
		{
				for (int i = 0; i < Items.Count; i++) {
						if (Items [i].itemId == itemId) {
								if (Items [i].itemType == Item.ItemType.Resources || Items [i].itemType == Item.ItemType.Food || Items [i].itemType == Item.ItemType.Build) {
										if (Items [i].itemValue != 10) {
												if (value == 10) {
														addItemAtEmptySlot (item, value);
														Slots [i].UpdateSlot (this);
														break;
												}
												Items [i].itemValue += value;
												if (item.itemId == 11)
														grassCount += value;
												if (item.itemId == 13)
														woodCount += value;
												if (item.itemId == 12)
														metallCount += value;
												if (item.itemId == 14)
														ropeCount += value;
												if (Items [i].itemValue > 10) {
														value = Items [i].itemValue - 10;
														Items [i].itemValue = 10;
														// The spill is counted again where it lands, so it leaves these totals first.
														if (item.itemId == 11)
																grassCount -= value;
														if (item.itemId == 13)
																woodCount -= value;
														if (item.itemId == 12)
																metallCount -= value;
														if (item.itemId == 14)
																ropeCount -= value;
														addItemAtEmptySlot (item, value);
														Slots [i].UpdateSlot (this);
														break;
												}
												Slots [i].UpdateSlot (this);
												break;
										} else if (i == Items.Count - 1) {
												addItemAtEmptySlot (item, value);
										}
								} else if (Items [i].itemType == Item.ItemType.MainHand) {
										// A matching MainHand slot ends the scan with nothing
										// added.
										print ("nah?");
										break;
								}
						} else if (i == Items.Count - 1) {
								addItemAtEmptySlot (item, value);
						}
				}
		}
		
		/// <summary>
		/// Removes value units from matching slots in index order and leaves the resource counters
		/// alone. Dropping 12 from stacks of 10 and 5 empties the first and leaves 3 in the second.
		/// </summary>
		public void DropItem (int itemId, int value)
		{
				for (int i = 0; i < Items.Count; i++) {
						if (itemId == Items [i].itemId) {
								if (value >= Items [i].itemValue) {
										value -= Items [i].itemValue;
										Items [i] = new Item ();
										Slots [i].UpdateSlot (this);
										//удалить оттуда фактически Item
								} else {
										Items [i].itemValue -= value;
										value = 0;
										Slots [i].UpdateSlot (this);
								}
						}
				}
		}
		
		public void AddItem (int id, int value)
		{
				//поиск предмета в базе данных
				for (int i = 0; i < database.items.Count; i++) {
						// The pickup notice is shown before it is known whether there is room, so
						// a full inventory shows it and the full notice together.
						if (database.items [i].itemId == id) {
								//айдишник = айдишник (или индекс в данном случае совпадают)
								Item item = database.GetItem (i);
								//вывод инфы о подобранном предмете
								GameObject statusItem = Instantiate (upItemPrefab);
								statusItem.transform.SetParent (statusBar, false);
								statusItem.transform.GetChild (0).GetComponent<Image> ().sprite = item.itemIcon;
								statusItem.transform.GetChild (1).GetComponent<Text> ().text = item.itemName;
								statusItem.transform.GetChild (2).GetComponent<Text> ().text = "+" + value;
								//проверка на стакающийся предмет или нет
								if (item.itemType == Item.ItemType.Resources || database.items [i].itemType == Item.ItemType.Food || database.items [i].itemType == Item.ItemType.Build) {
										checkIfItemExist (id, item, value);
										break;
								}
								addItemAtEmptySlot (item, value);
						}
				}
		}
		
		/// <summary>
		/// Places the item in the first slot whose itemName is null, which is true of a fresh Item,
		/// and raises the matching counter. If no slot is empty, a red full-inventory notice
		/// appears once, when the last index is reached, and the item is not stored.
		/// </summary>
		public void addItemAtEmptySlot (Item item, int value)
		{
				for (int j = 0; j < Items.Count; j++) {
						if (Items [j].itemName == null) {
								Items [j] = item;
								Items [j].itemValue = value;
								Slots [j].UpdateSlot (this);
								if (item.itemId == 11)
										grassCount += item.itemValue;
								if (item.itemId == 13)
										woodCount += item.itemValue;
								if (item.itemId == 12)
										metallCount += item.itemValue;
								if (item.itemId == 14)
										ropeCount += item.itemValue;
								break;
						} else if (j == Items.Count - 1) {
								GameObject statusItem = Instantiate (upItemPrefab);
								statusItem.transform.SetParent (statusBar, false);
								statusItem.transform.GetChild (0).GetComponent<Image> ().enabled = false;
								statusItem.transform.GetChild (1).GetComponent<Text> ().text = "full inventory!";
								statusItem.transform.GetChild (1).GetComponent<Text> ().color = Color.red;
								statusItem.transform.GetChild (2).GetComponent<Text> ().text = "";
						}
				}
		}
}
