/*
 * Shows one inventory slot and saves it. UpdateSlot mirrors InventoryController.Items[slotNumber]
 * into the icon and count, and into PlayerPrefs keys. Dragging empties the slot into the
 * inventory's drag item and records slot_FromID. Dropping places or swaps items using that id.
 * Select acts on the item by its type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SlotController : MonoBehaviour, IDragHandler, IDropHandler {

	public Item			item;
	public int			slotNumber;
	public Text 		itemValue;
	public Image		itemIcon;
	InventoryController inv;

	void Start () {
		inv = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController>();
		// Only slots 0 to 4 get their Button switched on here.
		if (slotNumber < 5) {
			GetComponent<Button>().enabled = true;	
		}
	}

	public void UpdateSlot(InventoryController inventory){
		item = inventory.Items [slotNumber];
		// A slot is empty when its type is None or its value is 0 or less. It is then reset and
		// its saved keys removed, so a used-up stack is not saved.
		if (inventory.Items [slotNumber].itemType != Item.ItemType.None && inventory.Items [slotNumber].itemValue > 0) {
			itemIcon.enabled = true;
			itemIcon.sprite = inventory.Items [slotNumber].itemIcon;
			PlayerPrefs.SetInt("S_" + slotNumber + "id_", item.itemId);
			PlayerPrefs.SetInt("S_" + slotNumber + "v_", item.itemValue);
			// MainHand and Drink items hide the count, so a Tincan shows only its icon.
			if(inventory.Items [slotNumber].itemType != Item.ItemType.MainHand && inventory.Items [slotNumber].itemType != Item.ItemType.Drink){
				itemValue.enabled = true;
				itemValue.text = inventory.Items [slotNumber].itemValue.ToString();
			}else{
				itemValue.enabled = false;
			}
		} else {
			inventory.Items[slotNumber] = new Item();
			PlayerPrefs.DeleteKey("S_" + slotNumber + "id_");
			PlayerPrefs.DeleteKey("S_" + slotNumber + "v_");
			itemIcon.enabled = false;
			itemValue.enabled = false;
		}
	}
	public void OnDrag (PointerEventData data) {
		// A drag starts only from a named item while neither player select process is running.
		if (inv.Items [slotNumber].itemName != null && !inv.player.selectRightItemProcess && !inv.player.selectLeftItemProcess) {
			inv.ShowDragItem(inv.Items[slotNumber], slotNumber);
			inv.slot_FromID = slotNumber;
			// The source slot is emptied at drag start. OnDrop or MoveBack puts an item back into
			// it.
			inv.Items[slotNumber] = new Item();
			inv.Slots[slotNumber].GetComponent<Button>().enabled = false;
			UpdateSlot(inv);
		}
	}
	
	public void OnDrop (PointerEventData eventData)	{
		if (inv.draggingItem) {
			// When the target is occupied, the items swap: the target's item goes to the source
			// slot, the dragged item goes here, and both slots are refreshed.
			if (item.itemType != Item.ItemType.None) {
				inv.Items [inv.slot_FromID] = inv.Items [slotNumber];
				if (inv.Items [slotNumber].itemType == Item.ItemType.MainHand) {
					inv.DropHands (inv.Items [slotNumber].itemId);
				}
				inv.Items [slotNumber] = inv.dragItem;
				inv.CloseDraggerItem ();
				inv.Slots[inv.slot_FromID].UpdateSlot (inv);
				UpdateSlot(inv);
			} else {
				inv.Items[slotNumber] = inv.dragItem;
				inv.CloseDraggerItem ();
				UpdateSlot(inv);
			}
			// For a drag out of slots 0 to 4, the source button is turned back on. A drop onto
			// slot 5 or above also calls DropHands with the dragged item's id.
			if (inv.slot_FromID < 5) {
				inv.Slots [inv.slot_FromID].GetComponent<Button> ().enabled = true;
				if (slotNumber > 4) {
					inv.DropHands (inv.dragItem.itemId);	
				}
			}
		}
	}

	public void Select() {
		if (item.itemType != Item.ItemType.None) {
			if (item.itemType == Item.ItemType.MainHand || item.itemType == Item.ItemType.OffHand || item.itemType == Item.ItemType.TwoHand) {
				inv.EquipItem (slotNumber);
			} else if (item.itemType == Item.ItemType.Build) {
				inv.Build (slotNumber);
			} else if (item.itemId == 29) {
				// Drinkable water (29) does not count down. Its slot is replaced by a fresh empty
				// tincan (21).
				inv.Items[slotNumber] = GameObject.FindGameObjectWithTag ("GameController").GetComponent<ItemDatabase>().GetItem(21);
				inv.Restore(item.itemId);
				UpdateSlot(inv);
			} else if (item.itemType == Item.ItemType.Food || item.itemType == Item.ItemType.Drink ) {
				// Salt water (28) does nothing when selected.
				if(item.itemId != 28){
					inv.Restore (item.itemId);
					// item is the same object as the inventory entry, so this lowers the stack. At
					// 0, UpdateSlot clears the slot and deletes its saved keys.
					item.itemValue--;
					UpdateSlot(inv);
				}
			}
		}
	}
	public void MoveBack() {
		// The dragged item goes back to its source slot without refreshing that slot's display.
		inv.Items[inv.slot_FromID] = inv.dragItem;
	}
}
