/*
 * Holds the data for one inventory item: identity, display text and icon, price and damage, type
 * and slot, a model, and one int array per stat. Unity serializes it because of the attribute, so
 * instances can appear in inspector lists. The full constructor fills identity, equip state, slot,
 * stat arrays and text; the empty one leaves every field at its default.
 */
using UnityEngine;

[System.Serializable]
public class BasicItem
{
	public enum ItemType { Resource, Equippable, Quest }
	
	public string itemName;
	public int itemID;
	public string itemDesc;
	public Texture2D itemIcon;
	public int itemPrice;
	public int itemDamage;
	public ItemType itemType;
	public string itemSlot;
	public GameObject model;
	public bool stackable;
	public bool equippable;
	public string specials;
	public string description;
	public enum ItemTradeable { Tradeable, Untradeable }
	public int itemAmount = 1;
	public int[] itemStatHealth;
	public int[] itemStatDamage;
	public int[] itemStatMovementspeed;
	public int[] itemStatCooldowns;
	public int[] itemStatStability;
	public int[] itemStatMana;
	public int[] itemStatManaregen;

	/// <summary>
	/// Only the listed fields are set; itemDesc, itemIcon, itemPrice, itemDamage, itemType, model
	/// and stackable keep their defaults, and itemAmount stays 1. The caller's stat arrays are
	/// stored by reference, so later edits to those arrays show up in this item, and desc goes into
	/// description rather than itemDesc.
	/// </summary>
	public BasicItem (int id, string name, bool eq, string slot, int[] stathealth, int[] damage, int[] movementspeed, int[] cooldowns, int[] stability, 
	                  int[] flatmana, int[] manaregen, string spec, string desc)
	{
		itemName = name;
		itemID = id;
		itemStatHealth = stathealth;
		itemStatDamage = damage;
		itemStatMovementspeed = movementspeed;
		itemStatCooldowns = cooldowns;
		itemStatStability = stability;
		equippable = eq;
		itemSlot = slot;
		specials = spec;
		itemStatMana = flatmana;
		itemStatManaregen = manaregen;
		description = desc;
	}

	public BasicItem ()
	{
	}
}
