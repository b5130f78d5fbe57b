/*
 * Defines the item catalogue and turns catalogue ids into Item instances while keeping an instance
 * counter shared over the network. Start fills two lists: rolled templates (BasicItem, ids below
 * 10000) and fixed items (ids from 10001). createItem rolls each template stat inside its min-max
 * pair, bumps the local idCounter and asks the server over RPC to persist the item and broadcast
 * its counter. The server reads the counter from Items/#.txt, raises it for each written item and
 * sends it to every peer through updateIdCounter. Update runs that read or request once, and again
 * after each reset of readCounter.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class ItemController : MonoBehaviour {
	
	/// <summary>
	/// Gates the one-shot counter sync in Update; createItem clears it so that the sync runs again
	/// on the next frame.
	/// </summary>
	public bool readCounter=false;
	
	
	/// <summary>
	/// Templates whose stats are two-element int arrays, read by createItem as an inclusive min and
	/// max.
	/// </summary>
	public List<BasicItem> items = new List<BasicItem>();
	/// <summary>
	/// Fixed items that getItem hands out without any rolling.
	/// </summary>
	public List<Item> normalItems = new List<Item>();
	// One generator for every roll, so items created within the same tick roll apart.
	private static System.Random rnd = new System.Random();
	
	/// <summary>
	/// Running instance id. The server loads it from the file and raises it in writeNewItem; peers
	/// overwrite theirs from updateIdCounter broadcasts.
	/// </summary>
	public int idCounter;
	
	void Start(){
		//Equippable items
		items.Add(new BasicItem(1,"Braided skirt",true, "Legs",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"","nice skirt xD"));
		
		items.Add(new BasicItem(2,"Ornamental skirt",true, "Legs",
		                        new int[]{2,50},new int[]{2,3},new int[]{2,3},new int[]{5,8},new int[]{3,4},new int[]{3,4},new int[]{3,4},"",
		                        "geag geag geag geag geag geag geag geag geag geag geag geag geag geag geag geag geag geag geag "));
		
		items.Add(new BasicItem(3,"Braided hat",true,"Head",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(4,"Exceptional Ornamental skirt",true, "Legs",
		                        new int[]{45,65},new int[]{4,6},new int[]{4,5},new int[]{9,9},new int[]{5,5},new int[]{3,4},new int[]{3,4},"","")); 
		
		items.Add(new BasicItem(5,"Exceptional Braided skirt",true, "Legs",
		                        new int[]{25,35},new int[]{4,6},new int[]{4,5},new int[]{9,9},new int[]{5,5},new int[]{3,4},new int[]{3,4},"","")); 
		
		items.Add(new BasicItem(6,"Braided shirt",true, "Body",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"","")); 
		
		items.Add(new BasicItem(7,"Ornamental shirt",true, "Body",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"","")); 
		
		// A damage range of 122..333 means each rolled copy can land anywhere in that span, so two
		// copies of this shirt can differ widely.
		items.Add(new BasicItem(8,"Ring shirt",true, "Body",
		                        new int[]{12,55},new int[]{122,333},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{3,4},new int[]{3,4},"","")); 
		
		items.Add(new BasicItem(9,"Dark shirt",true, "Body",
		                        new int[]{12,55},new int[]{332,363},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{3,4},new int[]{3,4},"","")); 
		
		items.Add(new BasicItem(10,"Kimono hat",true, "Head",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(11,"Kimono shirt",true, "Body",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(12,"Kimono skirt",true, "Legs",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(13,"Highlander's helmet",true, "Head",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"","A helmet worn by Highlander soldiers"));
		
		items.Add(new BasicItem(14,"Highlander's top piece",true, "Body",
		                        new int[]{150,200},new int[]{0,0},new int[]{5,7},new int[]{0,0},new int[]{8,10},new int[]{2,5},new int[]{0,0},"","A light and stylish army top piece worn by Highlander soldiers"));
		
		items.Add(new BasicItem(15,"Dark hood",true, "Head",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(16,"Dark skirt",true, "Legs",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(17,"Hawaii ring",true, "Ring",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(18,"Highlander's bottom piece",true, "Legs",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"","A light and stylish army bottom piece worn by Highlander soldiers"));
		
		items.Add(new BasicItem(19,"Leather boots",true, "Feet",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(20,"Helmet of the golden eye",true, "Head",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(21,"Black feather rice hat",true, "Head",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(22,"Dumbledirr's sleeping hat",true, "Head",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(23,"Dumbledurr's nap hat",true, "Head",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(24,"Golden necklace",true, "Neck",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(25,"Blue pearl necklace",true, "Neck",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(26,"Sumo necklace",true, "Neck",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"",""));
		
		items.Add(new BasicItem(27,"Highlander's boots",true, "Feet",
		                        new int[]{2,10},new int[]{2,3},new int[]{2,3},new int[]{0,0},new int[]{0,0},new int[]{0,0},new int[]{0,0},"","Big, black, leather boots worn by the soldiers of Highland"));
		                    	
		
		//Normal items
		normalItems.Add(new Item(10001, "Hellsmith's metal bar"));
		normalItems.Add(new Item(10002, "Thick leather strap"));
		normalItems.Add(new Item(10003, "Branch"));
		normalItems.Add(new Item(10004, "Newcomer guidebook"));
		normalItems.Add(new Item(10005, "Important letter"));
		normalItems.Add(new Item(10006, "Basics of spell combat"));
		normalItems.Add(new Item(10007, "Healer's guidebook"));
		normalItems.Add(new Item(10008, "Guide book: Basics I"));
		normalItems.Add(new Item(10009, "Guide book: Basics II"));
		normalItems.Add(new Item(10010, "Book of Survival"));
		normalItems.Add(new Item(10011, "Master of potions I"));
		normalItems.Add(new Item(10012, "Wooden bucket"));
		normalItems.Add(new Item(10013, "Wooden bucket of water"));
		
		
		
	}
	
	/// <summary>
	/// Ids below 10000 are rolled from a template, and any other id is looked up in normalItems. An
	/// id below 10000 must match a template in items, because the stat reads below dereference the
	/// result of getBasicItem.
	/// </summary>
	public Item createItem(int id){
		if (id<10000){//equippable
			// Clearing the flag makes Update redo the counter sync on the next frame: the server
			// rereads Items/#.txt and a client asks the server again.
			readCounter=false;
			BasicItem choosedItem = getBasicItem(id);
			// Random.Next excludes its upper bound, so the +1 makes the pair inclusive. {2,10}
			// yields 2 through 10, and {0,0} calls Next(0,1), which always returns 0.
			int health = rnd.Next (choosedItem.itemStatHealth[0],choosedItem.itemStatHealth[1]+1);
			int damage = rnd.Next (choosedItem.itemStatDamage[0],choosedItem.itemStatDamage[1]+1);
			int movementspeed = rnd.Next (choosedItem.itemStatMovementspeed[0],choosedItem.itemStatMovementspeed[1]+1);
			int cd = rnd.Next (choosedItem.itemStatCooldowns[0],choosedItem.itemStatCooldowns[1]+1);
			int stability = rnd.Next (choosedItem.itemStatStability[0],choosedItem.itemStatStability[1]+1);
			int mana = rnd.Next (choosedItem.itemStatMana[0],choosedItem.itemStatMana[1]+1);
			int manaregen = rnd.Next (choosedItem.itemStatManaregen[0],choosedItem.itemStatManaregen[1]+1);
			
			// Raises the local counter so the returned Item gets a fresh id; the value is later
			// overwritten when the server broadcasts its own counter.
			idCounter++;
			
			// This broadcast is requested before writeNewItem; writeNewItem requests another one
			// after it has raised the server counter.
			GetComponent<NetworkView>().RPC("updateIdCounterFromServer",RPCMode.Server);
			
			if (choosedItem.equippable){// Quest items etc not saved
				
				// The server stores only the rolled stats and the template fields. The description
				// is not sent, and the file is named from the server's counter, not from the
				// idCounter used below.
				GetComponent<NetworkView>().RPC ("writeNewItem", RPCMode.Server, choosedItem.itemID, choosedItem.itemName, choosedItem.equippable, choosedItem.itemSlot, health, damage, movementspeed, cd, stability, mana, manaregen, choosedItem.specials);	
				
			}
			Item createitem = new Item(idCounter, choosedItem.itemID, choosedItem.itemName,choosedItem.equippable, choosedItem.itemSlot, health, damage, movementspeed, cd, stability, mana, manaregen, choosedItem.specials, choosedItem.description);
			
			return createitem;
		}
		else{
			// Returns the shared list entry itself, or null for an unknown id.
			return getItem(id);
		}
		
		
	}
	/// <summary>
	/// Linear search by itemID; if ids repeat, the first match wins.
	/// </summary>
	public Item getItem(int id){
		foreach(Item item in normalItems){
			if (item.itemID==id){
				return item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Same first-match linear search over the templates; returns null when the id is absent.
	/// </summary>
	public BasicItem getBasicItem(int id){
		foreach (BasicItem x in items){
			if(x.itemID==id){
				return x;
			}
		}
		return null;
		
	}
	
	/// <summary>
	/// Reads only the first line of Items/#.txt, relative to the working directory. A missing file,
	/// an empty file or a non-numeric first line throws.
	/// </summary>
	public void readItemCount ()
	{
		
		string[] lines; 
		
		lines = System.IO.File.ReadAllLines(@"Items/#.txt");
		idCounter = Convert.ToInt32(lines[0]);
		
		Debug.Log ("Reading:" + lines[0]);
		
	}
	
	
	
	[RPC]
	public void updateIdCounter (int i){
		idCounter = i; 
	}
	
	[RPC]
	public void updateIdCounterFromServer ()
	{
		// Only the server answers. On a client this does nothing, so the server's counter is the
		// one every peer ends up with.
		if (Network.isServer){
			GetComponent<NetworkView>().RPC ("updateIdCounter", RPCMode.All, idCounter);
		}
	}
	
	[RPC]
	public void writeNewItem (int id, string name, bool eq, string slot, int health, int damage, int movement, int cd, int stability, int mana, int manaregen, string spec){         
		
		idCounter++;
		
		
		Debug.Log ("writing :D");
		string[] lines;
		lines = System.IO.File.ReadAllLines("Items/#.txt");
		lines[0] = "" + idCounter;
		System.IO.File.WriteAllLines("Items/#.txt", lines);
		// One key=value line per field in a fixed order; the bool is written in its string form,
		// True or False.
		System.IO.File.WriteAllLines("Items/" + idCounter + ".txt", new string[] {
			"Typeid=" + id, "Name=" + name, "Health=" + health, "Damage=" + damage, "Movementspeed=" + movement,
			"Cooldowns=" + cd, "Stability=" + stability, "Equippable=" + eq, "Slot=" + slot, "Specials=" + spec,
			"Mana=" + mana, "Manaregen=" + manaregen });
        // Spreads the raised counter to every peer once the file is written.
        GetComponent<NetworkView>().RPC("updateIdCounterFromServer", RPCMode.Server);
	}
	
	
	void Update(){
		// Retries every frame while this peer is neither server nor client, because the flag is
		// only set inside the two branches.
		if (!readCounter){ // Only should be done once in the start
			if (Network.isServer){
				readItemCount(); // Server should handle the reading and later RPC to others
				readCounter=true;
				Debug.Log ("server");
			}
			else if (Network.isClient){
				// Clients never read the file; they receive the counter from the server's
				// broadcast.
				GetComponent<NetworkView>().RPC("updateIdCounterFromServer",RPCMode.Server);
				readCounter=true;
				Debug.Log("client");
			}
		}
	}
	
		
}
