/*
 * A serializable record for one item entry or stack: its identity, display data, type, count in
 * itemValue, and the wood, rope and metall needed to craft it. The full constructor loads the icon
 * from Resources by name. The empty one leaves itemName null and itemType None, which inventory
 * code reads as an empty slot.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
		public string itemName;
		public int itemId;
		public string itemDesc;
		public Sprite itemIcon;
		public GameObject itemModel;
		public int itemPower;
		public int itemValue;
		public ItemType itemType;
		public enum ItemType
		{
				None,
				MainHand,
				OffHand,
				TwoHand,
				Resources,
				Food,
				Drink,
		Build}

		;
		//uses resources
		public int wood, rope, metall;

		public Item (string name, int id, string desc, 
               int power, int value, ItemType type, int woodPrice, int ropePrice, int metallPrice)
		{
				itemName = name;
				itemId = id;
				itemDesc = desc;
				itemPower = power;
				itemValue = value;
				itemType = type;
				itemIcon = Resources.Load<Sprite> (name);
				wood = woodPrice;
				rope = ropePrice;
				metall = metallPrice;
		}

		public Item ()
		{
		}
}
