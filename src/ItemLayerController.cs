using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item layer controller.
/// </summary>
public class ItemLayerController : MonoBehaviour {
	/// <summary>
	/// The itroller.
	/// </summary>
	public InventoryController itroller;
	/// <summary>
	/// The database.
	/// </summary>
	ItemDatabase database;
	/// <summary>
	/// The show item.
	/// </summary>
	public Item  showItem;
	/// <summary>
	/// The icon.
	/// </summary>
	public Image icon;
	/// <summary>
	/// The name of the item.
	/// </summary>
	public Text  itemName;
	/// <summary>
	/// The item desc.
	/// </summary>
	public Text  itemDesc;
	/// <summary>
	/// The type of the item.
	/// </summary>
	public Text  itemType;
	/// <summary>
	/// The res ex.
	/// </summary>
	public Sprite[] resEx;
	/// <summary>
	/// The res icon.
	/// </summary>
	public Image[] resIcon;
	/// <summary>
	/// The res count.
	/// </summary>
	public Text[] resCount;
	/// <summary>
	/// The hammer.
	/// </summary>
	public bool hammer;
	/// <summary>
	/// The res can.
	/// </summary>
	public bool resCan;
	/// <summary>
	/// The ress.
	/// </summary>
	int ress;
	/// <summary>
	/// The curr identifier.
	/// </summary>
	public int  currId;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start() {
		database = GameObject.FindGameObjectWithTag ("GameController").GetComponent<ItemDatabase> ();
		if (!hammer) {
			currId = 0;		
		}
	}
	
	/// <summary>
	/// Updates the window.
	/// </summary>
	/// <param name="item">Item.</param>
	public void UpdateWindow(Item item) {
		showItem = item;
		icon.sprite = showItem.itemIcon;
		itemName.text = showItem.itemName;
		if (!hammer) {
			itemDesc.text = showItem.itemDesc;
			itemType.text = showItem.itemType.ToString();
		}
		// canBuild is indexed by display row, not by resource. ress counts the rows filled so far,
		// and at most three are used.
		bool[] canBuild = new bool[4];
		
		// Each required resource takes the next free row. For example, Axe (wood 4, rope 5, metal
		// 1) fills rows 0, 1 and 2.
		if (item.wood > 0) {
			resIcon[ress].enabled = true;
			resIcon[ress].sprite = resEx[0];
			resCount[ress].text = itroller.woodCount + "/" + item.wood;
			if (itroller.woodCount >= item.wood) {
				canBuild[ress] = true;		
			}
			ress++;
		}
		if (item.rope > 0) {
			resIcon[ress].enabled = true;
			resIcon[ress].sprite = resEx[1];
			resCount[ress].text = itroller.ropeCount + "/" + item.rope;
			if (itroller.ropeCount >= item.rope) {
				canBuild[ress] = true;		
			}
			ress++;
		}
		if (item.metall > 0) {
			resIcon[ress].enabled = true;
			resIcon[ress].sprite = resEx[2];
			resCount[ress].text = itroller.metallCount + "/" + item.metall;
			if (itroller.metallCount >= item.metall) {
				canBuild[ress] = true;		
			}
			ress++;
		}
		// Rope (14) has no cost in the database. Its 2 grass, and the 1 grass for walls and
		// windows (19, 20), exist only here and in UpdateRef, so the two must change together.
		if (item.itemId == 14) {
			resIcon[ress].enabled = true;
			resIcon[ress].sprite = resEx[3];
			resCount[ress].text = itroller.grassCount + "/" + 2;
			if (itroller.grassCount >= 2) {
				canBuild[ress] = true;		
			}
			ress++;
		}
		if (item.itemId == 19 || item.itemId == 20) {
			resIcon[ress].enabled = true;
			resIcon[ress].sprite = resEx[3];
			resCount[ress].text = itroller.grassCount + "/" + 1;
			if (itroller.grassCount >= 1) {
				canBuild[ress] = true;		
			}
			ress++;
		}
		
		// Hides unused rows so a previously shown item leaves no icons behind.
		for (int i = ress; i < 3; i++) {
			resIcon[i].enabled = false;
			resCount[i].text = string.Empty;
		}
		// resCan is true only if every shown row is met. With no rows the loop does not run and
		// resCan keeps its last value.
		for (int i = 0; i < ress; i++) {
			if (!canBuild[i]) {
				resCan = false;
				break;
			}
			resCan = true;
		}
		// ress is a field, so it is reset here for the next call to start at row 0.
		ress = 0;
	}
	/// <summary>
	/// Updates the reference.
	/// </summary>
	public void UpdateRef(){
		// Lowers the counts and removes the matching resource items (wood 13, rope 14, metal 12,
		// grass 11). resCan is not checked here.
		if (showItem.wood > 0) {
			itroller.woodCount -= showItem.wood;
			itroller.DropItem(13, showItem.wood);
		}
		if (showItem.rope > 0) {
			itroller.ropeCount -= showItem.rope;
			itroller.DropItem(14, showItem.rope);
		}
		if (showItem.metall > 0) {
			itroller.metallCount -= showItem.metall;
			itroller.DropItem(12, showItem.metall);
		}
		if (showItem.itemId == 14) {
			itroller.grassCount -= 2;
			itroller.DropItem(11, 2);
		}
		if (showItem.itemId == 19 || showItem.itemId == 20) {
			itroller.grassCount -= 1;
			itroller.DropItem(11, 1);
		}
		
		// Redraws so the counts and resCan reflect what was just spent.
		UpdateWindow(showItem);
	}
	/// <summary>
	/// Hammers the update.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void HammerUpdate(int id){
		// Shows the shared definition from the list, not a GetItem copy.
		UpdateWindow(database.items[id]);
		currId = id;
	}
}
