/*
 * Handles an inventory item dropped onto the background. If the player is busy with a right-hand
 * item or the hook is on water, the item goes back to its source slot. Otherwise it leaves the
 * hands and is thrown forward inside a new barrel, and its resource counter falls by the item's
 * value. Either way the drag ends and the source slot's button works again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BackgroundSlot : MonoBehaviour, IDropHandler {

	public InventoryController inventory;
	public Transform player;
	public GameObject dropBarrel;

	public void OnDrop (PointerEventData eventData) {
		if (inventory.draggingItem) {
			if (player.GetComponent<PlayerController> ().selectRightItemProcess || player.GetComponent<PlayerController> ().selectRightItemProcess || player.GetComponent<PlayerController> ().hook.GetComponent<HookController> ().onwater) {
				
				inventory.Slots [inventory.slot_FromID].MoveBack ();
				inventory.Slots [inventory.slot_FromID].UpdateSlot (inventory);
			} else {
				inventory.DropHands (inventory.dragItem.itemId);
				Quaternion rot = Quaternion.Euler (dropBarrel.transform.eulerAngles + player.eulerAngles);
				// Spawns 1 up, 0.9 forward and 0.75 left of the player.
				GameObject barrel = Instantiate (dropBarrel, player.position + Vector3.up * 1 + player.forward * 0.9f - player.right *0.75f, rot);
				barrel.GetComponent<DropBarrelController> ().item = inventory.dragItem;
				barrel.GetComponent<Rigidbody> ().AddForce (player.forward * 5, ForceMode.Impulse);

				// Ids 13, 11, 12 and 14 lower woodCount, grassCount, metallCount and ropeCount;
				// dropping a stack of 4 of id 13 takes 4 from woodCount.
				if (inventory.dragItem.itemId == 13) {
					inventory.woodCount -= inventory.dragItem.itemValue;
				}
				if (inventory.dragItem.itemId == 11) {
					inventory.grassCount -= inventory.dragItem.itemValue;
				}
				if (inventory.dragItem.itemId == 12) {
					inventory.metallCount -= inventory.dragItem.itemValue;
				}
				if (inventory.dragItem.itemId == 14) {
					inventory.ropeCount -= inventory.dragItem.itemValue;
				}
			}
			inventory.CloseDraggerItem ();
			inventory.Slots [inventory.slot_FromID].GetComponent<Button> ().enabled = true;
		}
	}
}
