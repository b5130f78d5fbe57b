/*
 * Holds one item instance's identity, rolled stat values and equip state as plain serializable
 * fields. ItemController fills them through the long constructor for rolled equipment and through
 * the id-and-name constructor for catalogue items, whose stats stay zero.
 */
using UnityEngine;


[System.Serializable]
public class Item{

	public string itemName;
	/// <summary>
	/// Catalogue entry this instance was rolled from; for rolled items itemID holds the instance's
	/// own id instead.
	/// </summary>
	public int itemtypeID;
	public int itemID;

	public int itemStatHealth; //max health
	public int itemStatDamage;
	public int itemStatMovementspeed;
	public int itemStatCooldowns; //Cd reduction
	public int itemStatStability; //status condition reduction
	public int itemStatMana; // max mana
	public int itemStatManaregen; //mana regeneration

	public string itemSlot; // armor, weapon, etc.

	public bool equippable; //if can be equipped etc.
	public bool currentlyEquipped;
	public string specials;

	public string description;

	public Item (int Id, string name)
	{
		itemID = Id;
		itemName = name;
	}

    public Item(int Id, int typeid, string name, bool eq, string slot, int stathealth, int damage, int movementspeed, int cooldowns, int stability, int mana, int manaregen, string spec, string desc)
    {
        itemID = Id;
        itemName = name;
        itemtypeID = typeid;
        itemStatHealth = stathealth;
        itemStatDamage = damage;
        itemStatMovementspeed = movementspeed;
        itemStatCooldowns = cooldowns;
        itemStatStability = stability;
        itemStatMana = mana;
        itemStatManaregen = manaregen;
        equippable = eq;
        itemSlot = slot;
        specials = spec;
        description = desc;
    }
    /// <summary>
    /// Leaves every field at its default: null strings, zero stats and false flags.
    /// </summary>
    public Item()
    {

    }


	public enum ItemSlot{
		Head,
		Amulet,
		Cloak,
		Weapon,
		Shield,
		Belt,
		Boots,
		Ring,
		Bracelet,
		Body,
		Legs,
		Pet
	}

	public enum ItemTradeable{
		Tradeable,
		Untradeable
	}

	public enum ItemType{
		Resource,
		Equippable,
		Quest
	}
}
