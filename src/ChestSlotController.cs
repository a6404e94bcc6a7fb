/*
 * Draws one chest slot and saves it as it draws. UpdateSlot shows the icon and count and writes or
 * deletes the slot's PlayerPrefs keys. OnDrop takes an item dragged from the player inventory,
 * swapping it with the slot's item if there is one. OnGetItem moves the slot's item into the
 * inventory. currChest must be set first, as ChestController.UpdateInventory does.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChestSlotController : MonoBehaviour, IDropHandler
{
		public Item item;
		public int slotNumber;
		public Text itemValue;
		public Image itemIcon;
		public ChestController currChest;
		private InventoryController inv;

		// Use this for initialization
		void Start ()
		{
				inv = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController> ();
		}

		public void UpdateSlot (Item chestItem)
		{
				item = chestItem;
				// A slot counts as empty when its type is None or its count is zero or less; its
				// keys are then deleted, so a reload leaves it empty.
				if (item.itemType != Item.ItemType.None && item.itemValue > 0) {
						itemIcon.enabled = true;
						itemIcon.sprite = item.itemIcon;
						PlayerPrefs.SetInt ("Ch_" + currChest.GetComponent<BuildingController> ().id + "S_" + slotNumber + "id_", item.itemId);
						PlayerPrefs.SetInt ("Ch_" + currChest.GetComponent<BuildingController> ().id + "S_" + slotNumber + "v_", item.itemValue);

						// MainHand and Drink items show no count.
						if (item.itemType != Item.ItemType.MainHand && item.itemType != Item.ItemType.Drink) {
								itemValue.enabled = true;
								itemValue.text = item.itemValue.ToString ();
						} else
								itemValue.enabled = false;
				} else {
						itemValue.enabled = false;
						itemIcon.enabled = false;
						PlayerPrefs.DeleteKey ("Ch_" + currChest.GetComponent<BuildingController> ().id + "S_" + slotNumber + "id_");
						PlayerPrefs.DeleteKey ("Ch_" + currChest.GetComponent<BuildingController> ().id + "S_" + slotNumber + "v_");
			}
		}

		public void OnDrop (PointerEventData eventData)
		{
				if (inv.draggingItem) {
						if (item.itemType != Item.ItemType.None) {
								//swap items
								inv.Items [inv.slot_FromID] = item; //put another
								currChest.items [slotNumber] = inv.dragItem; //put dragged
						inv.CloseDraggerItem ();
						inv.Slots [inv.slot_FromID].UpdateSlot (inv);
								UpdateSlot (inv.dragItem);
						} else {
								currChest.items [slotNumber] = inv.dragItem; //put dragged
						inv.CloseDraggerItem ();
								UpdateSlot (inv.dragItem);
						}
						// Source slots 0 to 4 are the hotbar; their buttons are switched back on
						// after the drop, and an item put into the chest leaves the hand.
						if (inv.slot_FromID < 5) {
								inv.Slots [inv.slot_FromID].GetComponent<Button> ().enabled = true;
								inv.DropHands (inv.dragItem.itemId);
						}
						//activate button that tooked items
				}
		}

		public void OnGetItem ()
		{
				if (item.itemType != Item.ItemType.None) {
						inv.AddItem (item.itemId, item.itemValue);
						// A fresh Item has type None, so UpdateSlot hides the slot and deletes its
						// keys.
						item = new Item ();
						UpdateSlot (item);
						currChest.items [slotNumber] = item;
				}
		}
}
