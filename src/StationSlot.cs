/*
 * Serves as the drop target and pickup control for one station panel. OnDrop accepts only the item
 * id the current station takes, keeps the rest of the dragged stack in its source slot, returns
 * any item already held, and hands the new item to StationController.OnDropItem; rejected drags go
 * back to their source slot. OnGetItem gives the held item to the inventory and tells the station
 * to reset. StationController.ShowStationSlot and Cooking set currStation and item from outside.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StationSlot : MonoBehaviour, IDropHandler {

	public Item item;
	public StationController currStation;
	public Image icon;

	public Text nameStation;
	public Text informationText;

	InventoryController inv;

	void Start () {
		inv = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController> ();
	}



	public void UpdateSlot(){

		if(item.itemType != Item.ItemType.None)
		{
			icon.enabled=true;
			icon.sprite=item.itemIcon;
		}
		else
		{
			icon.enabled=false;
		}
	}

	public void OnGetItem()
	{
		if(item.itemType!=Item.ItemType.None)
		{
			// A finished crop plot yields two of its item; every other station yields one.
			if(currStation.finishGrowth && currStation.cropplot){
				inv.AddItem(item.itemId,2);
			}else{
				inv.AddItem(item.itemId,1);
			}
			item = new Item ();
			UpdateSlot();
			// Re-enables the buttons of inventory slots 0 to 4.
			for(int i = 0;i<5;i++){
				inv.Slots[i].GetComponent<Button>().enabled=true;
			}
			currStation.OnGetItem();
		}
	}

	public void OnDrop (PointerEventData eventData) {
		if (inv.draggingItem == true) {
			if (currStation.cookingStation == true) {
				
				if (inv.dragItem.itemId == 22 || inv.dragItem.itemId == 26 || inv.dragItem.itemId == 24) {
					
					// With more than one unit, the stack returns to its source slot with one unit
					// fewer.
					if (inv.dragItem.itemValue > 1) {
						inv.Items [inv.slot_FromID] = inv.dragItem;
						inv.Items [inv.slot_FromID].itemValue -= 1;
						inv.Slots [inv.slot_FromID].UpdateSlot (inv);
					}

					
					// An item already in the slot is returned to the inventory, and the station
					// cleared, before it is replaced.
					if(item.itemType != Item.ItemType.None)
					{
						inv.AddItem(item.itemId,1);
						currStation.OnGetItem();
					}

					item = inv.dragItem;
					currStation.OnDropItem(item);
					UpdateSlot();
				} else {
					inv.Slots [inv.slot_FromID].MoveBack ();
					inv.Slots [inv.slot_FromID].UpdateSlot (inv);
				}
			}else if(currStation.waterPurifer==true)
			{
				if (inv.dragItem.itemId == 28) {
					
					if (inv.dragItem.itemValue > 1) {
						inv.Items [inv.slot_FromID] = inv.dragItem;
						inv.Items [inv.slot_FromID].itemValue -= 1;
						inv.Slots [inv.slot_FromID].UpdateSlot (inv);
					}
					
					
					if(item.itemType != Item.ItemType.None)
					{
						inv.AddItem(item.itemId,1);
						currStation.OnGetItem();
					}
					
					item = inv.dragItem;
					currStation.OnDropItem(item);
					UpdateSlot();
				} else {
					inv.Slots [inv.slot_FromID].MoveBack ();
					inv.Slots [inv.slot_FromID].UpdateSlot (inv);
				}
			}else if(currStation.cropplot==true)
			{
				if (inv.dragItem.itemId == 26) {
					
					if (inv.dragItem.itemValue > 1) {
						inv.Items [inv.slot_FromID] = inv.dragItem;
						inv.Items [inv.slot_FromID].itemValue -= 1;
						inv.Slots [inv.slot_FromID].UpdateSlot (inv);
					}
					
					
					if(item.itemType != Item.ItemType.None)
					{
						inv.AddItem(item.itemId,1);
						currStation.OnGetItem();
					}
					
					item = inv.dragItem;
					currStation.OnDropItem(item);
					UpdateSlot();
				} else {
					inv.Slots [inv.slot_FromID].MoveBack ();
					inv.Slots [inv.slot_FromID].UpdateSlot (inv);
				}
			}else if(currStation.treeCropplot==true)
			{
				if (inv.dragItem.itemId == 30) {
					
					if (inv.dragItem.itemValue > 1) {
						inv.Items [inv.slot_FromID] = inv.dragItem;
						inv.Items [inv.slot_FromID].itemValue -= 1;
						inv.Slots [inv.slot_FromID].UpdateSlot (inv);
					}
					
					
					if(item.itemType != Item.ItemType.None)
					{
						// Unlike the other branches, this one does not call the station's
						// OnGetItem or assign the slot's item.
						inv.AddItem(item.itemId,1);
					}
					
					
					currStation.OnDropItem(inv.dragItem);
					UpdateSlot();
				} else {
					inv.Slots [inv.slot_FromID].MoveBack ();
					inv.Slots [inv.slot_FromID].UpdateSlot (inv);
				}
			}

			// Every drag that reaches this panel is closed here, accepted or not.
			inv.CloseDraggerItem ();
		}
	}
}
