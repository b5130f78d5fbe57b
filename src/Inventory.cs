/*
 * Holds one player's item list and equipped gear, draws the inventory and equipment windows with
 * IMGUI, and keeps the worn-gear models in sync over Unity's legacy networking. Item data comes
 * from `Items/<id>.txt`, which the server reads in `ReadEquippableItem`. The result is broadcast
 * to every client through `RecieveAddEquippableItem`, and only the client whose player name
 * matches adds it. Equipping goes through `equipItem`, which swaps the slot field and moves stat
 * bonuses via `removeStats` and `addStats`. Every equipment change then calls `updateGear` on all
 * clients so each one shows the right gear models. Saved items and equipment live in per-player
 * files under `Userdata`, always reached through `userDataPath`.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Inventory : MonoBehaviour {
	
	/// <summary>
	/// Resolved in `Start` by finding the scene object named "Connecter". It gives access to the
	/// item and market controllers used below.
	/// </summary>
	public Connecter connecter;
	public Player playerCtrl;
	
	/// <summary>
	/// The player's carried items, in display order. Grid cell `i` in `OnGUI` draws `items[i]`.
	/// </summary>
	public List<Item> items = new List<Item>();
	
	public GUISkin skin;
	
	/// <summary>
	/// Scroll offset of the inventory grid. `GUI.BeginScrollView` writes it back each frame.
	/// </summary>
	public Vector2 scrollPosition;
	/// <summary>
	/// Scroll offset of the stats area inside the item info panel.
	/// </summary>
	public Vector2 scrollPosition2;
	
	public Texture2D itemBg;
	/// <summary>
	/// Icons for item IDs under 10000. `getItemIcon` picks the index, and some IDs share an icon.
	/// </summary>
	public Texture2D[] itemIcons;
	/// <summary>
	/// Icons for item IDs of 10000 and above, indexed by `ID - 10000`.
	/// </summary>
	public Texture2D[] itemIconsResources;
	
	public Texture2D[] inventoryButtonIcons;
	
	/// <summary>
	/// When true, the info panel shows `infoItem`. When false, a "(no item selected)" placeholder
	/// is shown instead.
	/// </summary>
	public bool showInfo;
	/// <summary>
	/// The item last clicked in the grid. The info panel, dropdown, book page, equip buttons and
	/// destroy dialog all act on it.
	/// </summary>
	public Item infoItem;
	
	public bool showInventory;
	
	public Texture2D infobg;
	
	public Texture2D exceptionalHalo;
	
	/// <summary>
	/// Right-click menu state. `dropdownPos` is the click point in window coordinates, captured
	/// after the scroll view has been closed.
	/// </summary>
	public bool showDropdown;
	public Vector2 dropdownPos;
	
	/// <summary>
	/// While this, `showNotice` or `showDropdown` is true, the grid buttons are not drawn, so grid
	/// clicks are ignored.
	/// </summary>
	public bool showDestroyConfirmation;
	
	public bool showNotice;
	public string noticeText;
	
	/// <summary>
	/// Set together with `showDestroyConfirmation`. The Yes handler removes by `infoItem`, not by
	/// this field.
	/// </summary>
	public Item destroyItem;
	
	public Texture2D bookpage;
	public bool showBookPage;
	public string bookPageText;
	
	/// <summary>
	/// Seconds left for a second click to count as a double-click. A first click sets it to 0.5 and
	/// `Update` counts it down for the local player.
	/// </summary>
	public float doubleClickTimer = 0.0f;
	
	/// <summary>
	/// Base body meshes shown when no gear covers them. `updateGear` hides indices 0 and 1 for body
	/// gear, 2 for legs and 3 for feet.
	/// </summary>
	public GameObject[] bodyparts;
	//kimono
	public GameObject[] Shirt_kimono;
	public GameObject[] Skirt_kimono;
	public GameObject[] Wizardhat_kimono;
	
	//braided clothes		
	public GameObject[] Shirt_braided;
	public GameObject[] Skirt_braided;
	public GameObject[] Wizardhat_braided;
	public GameObject[] Boots_leather;
	
	//ornamental clothes		
	public GameObject[] Shirt_ornamental;
	public GameObject[] Skirt_ornamental;
	public GameObject[] Wizardhat_ornamental;
	
	//spiked gear		
	public GameObject[] Helmet_spiked;
	public GameObject[] Platebody_spiked;
	public GameObject[] Platelegs_spiked;
	
	//dark clothes		
	public GameObject[] Hood_dark;
	public GameObject[] Shirt_dark;
	public GameObject[] Skirt_dark;
	
	//Allinclusive armor
	public GameObject[] Helmet_goldeye;
	public GameObject[] Shirt_ring;
	
	//hats
	public GameObject[] Hat_blackfeather;
	public GameObject[] Hat_naphat;
	public GameObject[] Hat_sleephat;
	
	//necklaces
	public GameObject[] Necklace_golden;
	public GameObject[] Necklace_bluepearl;
	public GameObject[] Necklace_sumo;

	//Equipped stuffs
	public Item eq_head;
	public Item eq_body;
	public Item eq_legs;
	public Item eq_feet;
	public Item eq_ring;
	public Item eq_weapon;
	public Item eq_shield;
	public Item eq_amulet;
	public Item eq_earring;
	public Item eq_pet;
	public Item eq_bracelet;

	/// <summary>
	/// Looks up the shared `Connecter` component and starts with the inventory window closed.
	/// </summary>
	void Start(){
		connecter = (Connecter) GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		showInventory = false;
		
		Debug.Log(eq_body.itemName);
	}
	/// <summary>
	/// Runs where the server receives the RPC. It reads `Items/&lt;id&gt;.txt`, whose first twelve
	/// lines must be `key=value` in a fixed order: id, name, health, damage, movement speed,
	/// cooldowns, stability, equipped, slot, spec, mana, mana regen. `Split('=')[1]` keeps only the
	/// text between the first and second '='. A missing line or a non-numeric stat throws before
	/// anything is sent. `whatDo` is passed through unchanged to choose what receivers do with the
	/// item.
	/// </summary>
	[RPC]
	public void ReadEquippableItem (string plname, int id, int whatDo){
		Debug.Log ("item: "+id);
		// The path is relative to the process working directory. A missing file throws and no RPC
		// goes out.
		string[] aLine = System.IO.File.ReadAllLines("Items/"+id+".txt");
		
		var values = aLine[0].Split('=');
		int Id = System.Convert.ToInt32(values[1]);
		
		values = aLine[1].Split('=');
		string name = values[1];
		
		values = aLine[2].Split('=');
		int statHealth = System.Convert.ToInt32(values[1]);
		
		values = aLine[3].Split('=');
		int statDamage = System.Convert.ToInt32(values[1]);
		
		values = aLine[4].Split('=');
		int statMovementspeed = System.Convert.ToInt32(values[1]);
		
		values = aLine[5].Split('=');
		int statCooldowns = System.Convert.ToInt32(values[1]);
		
		values = aLine[6].Split('=');
		int statStability = System.Convert.ToInt32(values[1]);
		
		values = aLine[7].Split('=');
		// Only the exact text "True" marks the item as equipped. "true" or "TRUE" give false.
		bool equipped = false;
		if(values[1] == "True"){
			equipped = true;
		}
		
		values = aLine[8].Split('=');
		string slot = values[1];

		values = aLine[9].Split('=');
		string spec = values[1];
		
		int statMana = System.Convert.ToInt32(aLine[10].Split('=')[1]);
		int statManaregen = System.Convert.ToInt32(aLine[11].Split('=')[1]);
		// The description comes from the base item of the id parsed from the file, not the
		// requested `id`.
		string desc = connecter.itemCtrl.getBasicItem(Id).description;
		
		// Broadcast to all peers because each peer holds its own copy of this inventory. The
		// requested `id` goes in the receiver's `Id` position and the parsed file id in its
		// `typeid` position.
		GetComponent<NetworkView>().RPC("RecieveAddEquippableItem", RPCMode.All, whatDo, plname, id, Id, name, equipped, slot, statHealth, statDamage, statMovementspeed, statCooldowns, statStability, statMana, statManaregen, spec, desc);
	}
	
	/// <summary>
	/// Every peer gets this call, but only the one whose own player name equals `plname` acts.
	/// `whatDo` 0 adds the item to `items`. 1 hands it to the market as the item being bought. 2
	/// opens it in the market info view. Any other value is ignored. Cases 1 and 2 clear
	/// `waitingForItem` so the market stops waiting for the reply.
	/// </summary>
	[RPC]
	public void RecieveAddEquippableItem (int whatDo, string plname, int Id, int typeid, string name, bool eq, string slot, int stathealth, int damage, int movementspeed, int cooldowns, int stability, int mana, int manaregen, string spec, string desc){
		if(plname == playerCtrl.playerName){
			if (whatDo == 0){
				Debug.Log ("making new item :DDDD");
				Item item = new Item(Id, typeid, name, eq, slot, stathealth, damage, movementspeed, cooldowns, stability, mana, manaregen, spec, desc);
				items.Add(item);
			} else if (whatDo == 1){	//market testi
				Item item = new Item(Id, typeid, name, eq, slot, stathealth, damage, movementspeed, cooldowns, stability, mana, manaregen, spec, desc);
				connecter.marketCtrl.waitingForItem = false;
				connecter.marketCtrl.buyingItem = item;
				
			} else if (whatDo == 2){	//market testi
				Item item = new Item(Id, typeid, name, eq, slot, stathealth, damage, movementspeed, cooldowns, stability, mana, manaregen, spec, desc);
				connecter.marketCtrl.waitingForItem = false;
				connecter.marketCtrl.infoItem = item;
				connecter.marketCtrl.showInfo = true;
			}
		}
	}
	
	/// <summary>
	/// Fixed price table. Any id not listed costs 0.
	/// </summary>
	public int getItemPrice(int id){
		if(id == 10001){
			return 52;
		} else if(id == 10002){
			return 8;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Adds an item built locally by the item controller. Nothing is sent over the network or
	/// saved.
	/// </summary>
	public void createItem(int id){
		Item item = connecter.itemCtrl.createItem(id);
		items.Add(item);
	}
	
	/// <summary>
	/// Joins the item IDs with commas and no trailing comma, so items with IDs 3 and 10001 give
	/// "3,10001". An empty list gives an empty string. The server then stores the result through
	/// `WritePlayerItemAdd`.
	/// </summary>
	public void prepareWritingItems(){
		//playerName;itemIDS
		string itemlist = string.Empty;
		// Only the first item skips the leading comma.
		int i = 0;
		foreach(Item item in items){
			if(i == 0){
				itemlist = itemlist+item.itemID;
			} else {
				itemlist = itemlist+","+item.itemID;
			}
			i++;
		}
		GetComponent<NetworkView>().RPC("WritePlayerItemAdd", RPCMode.Server, connecter.playerCtrl.playerName, itemlist);
	}
	
	/// <summary>
	/// Turns a player name into the full path of `Userdata/&lt;name&gt;.txt`. It throws
	/// `ArgumentException` when the resolved path is not inside the `Userdata` folder. For example,
	/// "../x" resolves to a sibling of `Userdata` and fails the prefix test.
	/// </summary>
	public static string userDataPath(string name){
		// The trailing separator makes the prefix test match whole folder names, so a folder such
		// as `Userdata2` does not pass as `Userdata`.
		string baseDir = Path.GetFullPath("Userdata").TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
			+ Path.DirectorySeparatorChar;
		// `GetFullPath` resolves any ".." segments in the name before the comparison.
		string full = Path.GetFullPath(Path.Combine("Userdata", name + ".txt"));
		if(!full.StartsWith(baseDir, System.StringComparison.Ordinal)){
			throw new System.ArgumentException("Invalid player name: " + name);
		}
		return full;
	}
	
	/// <summary>
	/// Server side. Replaces line index 30 of the player's file with the comma-separated ID list.
	/// The file must already have at least 31 lines or the indexing throws.
	/// </summary>
	[RPC]
	public void WritePlayerItemAdd(string name, string list){
		string[] aLine = System.IO.File.ReadAllLines(userDataPath(name));
		aLine[30] = ""+list;
		System.IO.File.WriteAllLines(userDataPath(name), aLine);
	}
	
	/// <summary>
	/// IDs 10004 through 10011 inclusive count as books. A double-click on them opens the book
	/// page.
	/// </summary>
	public bool isBook(int id){
		if(id == 10004 || id == 10005 || id == 10006 || id == 10007 || id == 10008 ||
		   id == 10009 || id == 10010 || id == 10011){
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Page text for each book ID. Any other ID gives an empty string.
	/// </summary>
	public string getBookText(int id){
		if(id == 10004){
			return " kakka  kirja xd\n\n \t Kikkoman soy sauce Kikkoman soy sauce Kikkoman soy sauce Kikk"+
				" oman soy sauce Kik koman soy sauce " +
				"Kikk oman soy sauce Ki kkoma n soy sauce Kikko man so y sauce Ki kko man soy sauce Kikkoman soy sauce";
		} else if(id == 10005){
			return "Speciaaaal ofeeeer just for yuuuuuuuu\n"+
					"meet me in my shop\ni make yuuu beutifuuuuul"+
					"\n\n\n\n\n\n\nRegards, Sinyi\nYour stylist";
		} else if(id == 10006){
			return "xd";
		} else if(id == 10007){
			return "xda";
		} else if(id == 10008){
			return "xdgea ";
		} else if(id == 10009){
			return "xd ega ae";
		} else if(id == 10010){
			return "xd gaeg agage";
		} else if(id == 10011){
			return "xd gae geageaegggea";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Text shown in the info panel for IDs of 10000 and above. Unlisted IDs return null, which the
	/// caller prints as empty text.
	/// </summary>
	public string getItemDescription(int ID){
		if(ID == 10001){
			return "cool metal bar from hellsmith xDDDDDDDDD";
		} else if(ID == 10002){
			return "Leather strap from Hellsmith's armor";
		} else if(ID == 10003){
			return "Thin branch cut from magical tree whompig willow xDD u can make wand";
		} else if(ID == 10004){
			return "A book given to all newcomers. Read this before asking stupid questions.";
		} else if(ID == 10005){
			return "A letter with a high prority rating";
		} else if(ID == 10012){
			return "bucketti";
		} else if(ID == 10013){
			return "watter";
		}
		return null;
	}

	/// <summary>
	/// Picks an icon texture from the ID. IDs under 10000 go to `itemIcons` through an explicit
	/// table, while larger IDs index `itemIconsResources` by their offset from 10000.
	/// </summary>
	public Texture2D getItemIcon(int ID){
		
		if(ID < 10000){
			// ID 0 and any unlisted ID under 10000 return null. Unlisted IDs also write a log
			// line.
			if(ID == 0){
				return null;
			} else if(ID == 1){ //2nd gem
				return itemIcons[1];
			} else if(ID == 2){ //pyramid
				return itemIcons[2];
			} else if(ID == 3){ //wand in red bg
				return itemIcons[3];
			} else if(ID == 4){ //pyramid
				return itemIcons[2];
			} else if(ID == 5){ //wand 2nd gem
				return itemIcons[1];
			} else if(ID == 6){
				return itemIcons[4];
			} else if(ID == 7){
				return itemIcons[5];
			} else if(ID == 8){
				return itemIcons[8];
			} else if(ID == 9){
				return itemIcons[9];
			} else if(ID == 10){
				return itemIcons[10];
			} else if(ID == 11){
				return itemIcons[11];
				
			} else if(ID == 12){
				return itemIcons[12];
			} else if(ID == 13){
				return itemIcons[13]; //helmet spiked
			} else if(ID == 14){
				return itemIcons[14]; //platebody spiked
			} else if(ID == 15){
				return itemIcons[15]; //hood
			} else if(ID == 16){
				return itemIcons[16];
			} else if(ID == 17){
				return itemIcons[17];
			} else if(ID == 18){
				return itemIcons[18]; //platelegs spiked
			} else if(ID == 19){
				return itemIcons[19]; //leather boots
			} else if(ID == 20){
				return itemIcons[20]; //goldeye helmet
			} else if(ID == 21){
				return itemIcons[21]; //blackfeather hat
			} else if(ID == 22){
				return itemIcons[22];
			} else if(ID == 23){
				return itemIcons[23];
			} else if(ID == 24){
				return itemIcons[24]; //golden necklace
			} else if(ID == 25){
				return itemIcons[25]; //bluepearl necklace
			} else if(ID == 26){
				return itemIcons[26]; //sumo necklace
			} else if(ID == 27){
				return itemIcons[27];
			} else {
				Debug.Log("something wrong :D"+ID);
				return null;
			}
			
		} else { //10 000 >
			// For example, 10004 becomes index 4. Offsets 1 to 13 are accepted, and everything
			// else, including 10000 itself, returns null.
			int id = ID - 10000;
			if(id == 1){
				return itemIconsResources[id];
			} else if(id == 2){
				return itemIconsResources[id];
			} else if(id == 3){
				return itemIconsResources[id];
			} else if(id == 4){
				return itemIconsResources[id];
			} else if(id == 5){
				return itemIconsResources[id];
			} else if(id == 6){
				return itemIconsResources[id];
			} else if(id == 7){
				return itemIconsResources[id];
			} else if(id == 8){
				return itemIconsResources[id];
			} else if(id == 9){
				return itemIconsResources[id];
			} else if(id == 10){
				return itemIconsResources[id];
			} else if(id == 11){
				return itemIconsResources[id];
			} else if(id == 12){
				return itemIconsResources[id];
			} else if(id == 13){
				return itemIconsResources[id];
			} else {
				return null;
			}
		
		
		}
	}
	
	/// <summary>
	/// Rebuilds the inventory from a saved comma-separated ID list by asking the server to read
	/// each item. The items arrive later and one at a time through `RecieveAddEquippableItem` with
	/// `whatDo` 0, so `items` is not filled when this method returns.
	/// </summary>
	public void loadItems(string itemlist){
		// A null list passes the first test but fails the second, so both null and "" skip
		// loading.
		if(itemlist != string.Empty && itemlist != null){
			Debug.Log("loading itgems :D");
			string[] itemIDS = itemlist.Split(',');
			// IDs above 10000 are skipped and never requested. 10000 itself is still requested. A
			// token that is not a number makes `Convert.ToInt32` throw and stops the loop.
			foreach (string itemid in itemIDS){
				//ei lisää iteemejä
				if(System.Convert.ToInt32(itemid) > 10000){ continue; }
			
				GetComponent<NetworkView>().RPC("ReadEquippableItem", RPCMode.Server, 
				playerCtrl.playerName, System.Convert.ToInt32(itemid), 0);	
				//0 lisää inveen
			
				//lisaa inventoryyn
			}
		}
	}
	/// <summary>
	/// Immediate-mode GUI that runs several times per frame. Button presses are handled on the call
	/// that returns true. The window is drawn only for the local player's own inventory and only
	/// while `showInventory` is set.
	/// </summary>
	void OnGUI(){



		GUI.skin = skin;
		if(showInventory && GetComponent<NetworkView>().isMine){
			//main box
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512),string.Empty,
				skin.GetStyle("Defaultwindowbg"));
			GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-280,400,30),"Inventory",
				skin.GetStyle("windowtitle"));
			GUI.Box(new Rect(Screen.width/2-200+25,Screen.height/2-280+190,100,20),""+playerCtrl.money, 
				skin.GetStyle("Goldcoin"));
			
			// The left panel shows either the open book's page or the equipment slots, never both.
			if(showBookPage){
				//show pagetext
				GUI.DrawTexture(new Rect(Screen.width/2-550,Screen.height/2-220,300,400),bookpage);
				// Reads the text for `infoItem` each time it draws. It assumes `infoItem` was set
				// by the click that opened the book.
				bookPageText = getBookText(infoItem.itemID);
				GUI.Box(new Rect(Screen.width/2-550+20,Screen.height/2-220,260,400),
					""+bookPageText, skin.GetStyle("Book text"));
			} else {
				//main equipment panel
				GUI.Box(new Rect(Screen.width/2-550,Screen.height/2-220,250,356),
					string.Empty,skin.GetStyle("Defaultwindowbg"));
				GUI.Label(new Rect(Screen.width/2-550,Screen.height/2-220,250,30),
					"Equipped",skin.GetStyle("windowtitle"));
	
				GUI.Box(new Rect(Screen.width/2-543,Screen.height/2-170,55,55),
					string.Empty,skin.GetStyle("Slot"));
				GUI.Box(new Rect(Screen.width/2-543,Screen.height/2-170+60,55,55),
					string.Empty,skin.GetStyle("Slot"));
				GUI.Box(new Rect(Screen.width/2-543+180,Screen.height/2-170,55,55),
					string.Empty,skin.GetStyle("Slot"));
			
				//head
				GUI.Box(new Rect(Screen.width/2-543+60+27,Screen.height/2-170,55,55),
					string.Empty,skin.GetStyle("Slot"));
				// An equipped slot turns into a button that unequips on click. The stats are
				// removed while the field still points at the old item. It is then replaced with a
				// new `Item()`, and the new set of gear is broadcast.
				if(eq_head.itemtypeID != 0){
					if(GUI.Button(new Rect(Screen.width/2-543+60+27,Screen.height/2-170,55,55),
						string.Empty, skin.GetStyle("buttonnobg"))){
						eq_head.currentlyEquipped = false;
						removeStats(eq_head);
						eq_head = new Item();

						// Each peer runs `updateGear` and only the inventory whose player name
						// matches applies it, so the other players see the change too.
						GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
						playerCtrl.playerName, eq_head.itemtypeID,
						eq_body.itemtypeID, eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);
					}
				// Drawn after the button so the icon appears on top of the invisible button area.
				GUI.DrawTexture(new Rect(Screen.width/2-543+60+27,Screen.height/2-170,55,55),
					getItemIcon(eq_head.itemtypeID));
				}
			
				//amulet slot
				GUI.Box(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+60,55,55),
					string.Empty,skin.GetStyle("Slot"));
					if(eq_amulet.itemtypeID != 0){
					if(GUI.Button(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+60,55,55),
						string.Empty, skin.GetStyle("buttonnobg"))){
						eq_amulet.currentlyEquipped = false;
						removeStats(eq_amulet);
						eq_amulet = new Item();

						GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
						playerCtrl.playerName, eq_head.itemtypeID,
						eq_body.itemtypeID, eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);
					}
				GUI.DrawTexture(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+60,55,55),
					getItemIcon(eq_amulet.itemtypeID));
				}
			
				//body
				GUI.Box(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+120,55,55),
					string.Empty,skin.GetStyle("Slot"));
				if(eq_body.itemtypeID != 0){
					if(GUI.Button(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+120,55,55),
						string.Empty, skin.GetStyle("buttonnobg"))){
						eq_body.currentlyEquipped = false;
						removeStats(eq_body);
						eq_body = new Item();

						GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
						playerCtrl.playerName, eq_head.itemtypeID,
						eq_body.itemtypeID, eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);
					}
					GUI.DrawTexture(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+120,55,55),
						getItemIcon(eq_body.itemtypeID));
				}
			
				//left + right gloves
				GUI.Box(new Rect(Screen.width/2-543,Screen.height/2-170+120,55,55),
					string.Empty,skin.GetStyle("Slot"));
				GUI.Box(new Rect(Screen.width/2-543+180,Screen.height/2-170+120,55,55),
					string.Empty,skin.GetStyle("Slot"));
			
				//left + right rings
				GUI.Box(new Rect(Screen.width/2-543,Screen.height/2-170+180,55,55),
					string.Empty,skin.GetStyle("Slot"));
				// The ring slot is unequipped the same way. The ring's type ID is not among the
				// five values sent to `updateGear`, so the models shown are unchanged.
				if(eq_ring.itemtypeID != 0){
					if(GUI.Button(new Rect(Screen.width/2-543,Screen.height/2-170+180,55,55),
						string.Empty, skin.GetStyle("buttonnobg"))){
						eq_ring.currentlyEquipped = false;
						removeStats(eq_ring);
						eq_ring = new Item();

						GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
						playerCtrl.playerName, eq_head.itemtypeID,
						eq_body.itemtypeID, eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);
					}
					GUI.DrawTexture(new Rect(Screen.width/2-543,Screen.height/2-170+180,55,55),
						getItemIcon(eq_ring.itemtypeID));
				}
			
				GUI.Box(new Rect(Screen.width/2-543+180,Screen.height/2-170+180,55,55),
					string.Empty,skin.GetStyle("Slot"));
				
				//legs
				GUI.Box(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+180,55,55),
					string.Empty,skin.GetStyle("Slot"));
				if(eq_legs.itemtypeID != 0){
					if(GUI.Button(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+180,55,55),
						string.Empty, skin.GetStyle("buttonnobg"))){
						eq_legs.currentlyEquipped = false;
						removeStats(eq_legs);
						eq_legs = new Item();

						GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
						playerCtrl.playerName, eq_head.itemtypeID,
						eq_body.itemtypeID, eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);
					}
					GUI.DrawTexture(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+180,55,55),
						getItemIcon(eq_legs.itemtypeID));
				}
			
				//feet
				GUI.Box(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+240,55,55),
					string.Empty,skin.GetStyle("Slot"));
				if(eq_feet.itemtypeID != 0){
					if(GUI.Button(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+240,55,55),
						string.Empty, skin.GetStyle("buttonnobg"))){
						eq_feet.currentlyEquipped = false;
						removeStats(eq_feet);
						eq_feet = new Item();

						GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
						playerCtrl.playerName, eq_head.itemtypeID,
						eq_body.itemtypeID, eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);
					}
					GUI.DrawTexture(new Rect(Screen.width/2-543+60+27,Screen.height/2-170+240,55,55),
						getItemIcon(eq_feet.itemtypeID));
				}
			}
			
			//inventory list
			scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2-185,Screen.height/2-50,
				370,270),scrollPosition,new Rect(0,0,0,100+items.Count*64));

			// 100 empty slot backgrounds laid out five per row, whatever the item count.
			int v;
			for(v=0;v<100;v++){
				// `v/5` is integer division, so it gives the row and `v*64 - row*320` gives the
				// column offset. For v = 7, row is 1, x = 448 - 320 = 128 and y = 64.
				GUI.Box(new Rect(0+v*64-(Mathf.Round(v/5)*320),0+64*Mathf.Round(v/5),
					55,55),string.Empty,skin.GetStyle("Slot"));
			}
		
			// `i` is the grid cell of the current item. `showingScroll` records whether the scroll
			// view was already closed early by a right-click.
			int i = 0;
			bool showingScroll = false;
			
			// Uses the same cell formula as the background grid, so `items[i]` sits on slot `i`.
			foreach(Item item in items){
				// The icon comes from `itemtypeID` when it is set, and otherwise from `itemID`.
				if(item.itemtypeID != 0){
					GUI.DrawTexture(new Rect(0+i*64-(Mathf.Round(i/5)*320),0+64*Mathf.Round(i/5),
						55,55),getItemIcon(item.itemtypeID));
				} else {
					GUI.DrawTexture(new Rect(0+i*64-(Mathf.Round(i/5)*320),0+64*Mathf.Round(i/5),
						55,55),getItemIcon(item.itemID));
				}
				 if(item.itemName.StartsWith("Exceptional")){
					// The y value works out to `5 + 64*row`, a small shift down from the slot's
					// top edge.
					GUI.DrawTexture(new Rect(0+i*64-(Mathf.Round(i/5)*320),69+64*Mathf.Round(i/5)-64,
						55,55),exceptionalHalo);
				}
				if(item.currentlyEquipped){
					GUI.Box(new Rect(0+i*64-(Mathf.Round(i/5)*320),69+64*Mathf.Round(i/5)-64,21,15),
						string.Empty,skin.GetStyle("EquippedIcon"));
				}

				
				// Grid buttons are drawn only when no dialog or dropdown is open, so clicks cannot
				// reach items behind them.
				if(!showDestroyConfirmation && !showNotice && !showDropdown){
					if(GUI.Button(new Rect(0+i*64-(Mathf.Round(i/5)*320),0+64*Mathf.Round(i/5),
						55,55),string.Empty, skin.GetStyle("buttonnobg"))){
						// Mouse button 0 selects the item or handles a double-click. Any other
						// mouse button opens the dropdown.
						if(Event.current.button == 0){
							// It counts as a double-click only if the timer is still running and
							// the same item was clicked last. Clicking a different item restarts
							// the timer.
							if(doubleClickTimer > 0 && infoItem == item){
								if(isBook(item.itemID)){
									showBookPage = true;
								}
								doubleClickTimer = 0;
								
								// Only IDs under 10000 can be equipped. Resource items can still
								// be opened as books.
								if(infoItem.itemID < 10000){		//ei voi equipata itemperejä
									equipItem(infoItem);
									
									GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
										playerCtrl.playerName, eq_head.itemtypeID, eq_body.itemtypeID,
										eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);
									
									// Set after `equipItem`, because `equipItem` clears
									// `currentlyEquipped` on the slot's previous holder. Equipping
									// the item already in the slot removes and re-adds its stats,
									// which nets to zero, and then sets the flag back to true.
									infoItem.currentlyEquipped = true;
								}
							}
							else {
								// A first click starts a 0.5 second window for the second click.
								doubleClickTimer = 0.5f;
							}
							infoItem = item;
							showInfo = true;
							// Selecting a non-book closes any open book page. Selecting another
							// book leaves the current page open until it is double-clicked.
							if(!isBook(infoItem.itemID)){
								showBookPage = false;
							}
						} else {
							//show dropdown menu
							infoItem = item;
							showDropdown = true;
							showingScroll = true;
							// Ends the scroll view before reading the mouse position, so
							// `dropdownPos` is in window coordinates rather than scroll-content
							// coordinates.
							GUI.EndScrollView();
							
							dropdownPos = Event.current.mousePosition;
						}
				}
				}
				i++;
			}
			
			//sulje scroll view jos ei oo vielä suljettu
			if(!showingScroll){
				// Closes the scroll view only if the right-click branch has not closed it already.
				GUI.EndScrollView();
			}
			
			if(!showInfo){
				GUI.Box(new Rect(Screen.width/2-185,Screen.height/2-245,350,30),string.Empty,
					skin.GetStyle("XPbar"));
				GUI.Label(new Rect(Screen.width/2-155,Screen.height/2-242,300,15),string.Empty,
					skin.GetStyle("windowtitle"));
				GUI.Box(new Rect(Screen.width/2-155,Screen.height/2-210,70,70),string.Empty,
					skin.GetStyle("Slot"));
				GUI.Label(new Rect(Screen.width/2-50,Screen.height/2-200,350,30),"(no item selected)",
					skin.GetStyle("Inventory_itemstatsgreen"));
			}
			

			// The dropdown closes itself as soon as the mouse leaves a 55 by 90 box starting 25
			// pixels above and to the left of the click point.
			if(showDropdown){
				Debug.Log("shoginxD");
				Rect dropdownArea = new Rect(dropdownPos.x-25,dropdownPos.y-25,55,90);
				if(!dropdownArea.Contains(Event.current.mousePosition)){
					showDropdown = false;
				}

				// Equipped items cannot be destroyed. Trying shows a notice instead of the
				// confirmation dialog.
				if(GUI.Button(new Rect(dropdownPos.x,dropdownPos.y+20,20,20),
					string.Empty, skin.GetStyle("Inventory_destroy"))){
					if(!infoItem.currentlyEquipped){
						showDestroyConfirmation = true;
						destroyItem = infoItem;
						
					} else {
						showNotice = true;
						noticeText = "Cannot destroy an equipped item!";
					}
				}

				// The equip button appears only for IDs under 10000. It follows the same
				// equip-then-broadcast-then-flag order as the double-click.
				if(infoItem.itemID < 10000){
					if(	
					GUI.Button(new Rect(dropdownPos.x,dropdownPos.y,20,20),
						string.Empty, skin.GetStyle("EquipIcon"))){
						equipItem(infoItem);
						
						GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
						playerCtrl.playerName, eq_head.itemtypeID,
						eq_body.itemtypeID, eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);

						infoItem.currentlyEquipped = true;
					}
				}
			}
			
			// The info panel header shows the selected item's name, icon, destroy button and, for
			// equippable IDs, an equip button.
			if(showInfo){
				GUI.Box(new Rect(Screen.width/2-185,Screen.height/2-245,350,30),string.Empty,
					skin.GetStyle("XPbar"));
				GUI.Label(new Rect(Screen.width/2-155,Screen.height/2-242,300,15),infoItem.itemName,
					skin.GetStyle("windowtitle"));
				GUI.Box(new Rect(Screen.width/2-155,Screen.height/2-210,70,70),string.Empty,
				skin.GetStyle("Slot")); //icon bg

				// Uses the same icon choice as the grid: `itemtypeID` first, then `itemID`.
				if(infoItem.itemtypeID != 0){
					GUI.DrawTexture(new Rect(Screen.width/2-155,Screen.height/2-210,70,70),
					getItemIcon(infoItem.itemtypeID));
				} else {
					GUI.DrawTexture(new Rect(Screen.width/2-155,Screen.height/2-210,70,70),
					getItemIcon(infoItem.itemID));
				}
				
				if(GUI.Button(new Rect(Screen.width/2-155,Screen.height/2-210+75,20,20),
					string.Empty, skin.GetStyle("Inventory_destroy"))){
					if(!infoItem.currentlyEquipped){
						showDestroyConfirmation = true;
						destroyItem = infoItem;
						
					} else {
						showNotice = true;
						noticeText = "Cannot destroy an equipped item!";
					}	
				}

				//equipButtoniiiiii?
				if(infoItem.itemID < 10000){
					if(	
					GUI.Button(new Rect(Screen.width/2-155+25,Screen.height/2-210+75,20,20),
						string.Empty, skin.GetStyle("EquipIcon"))){
						equipItem(infoItem);
						GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
						playerCtrl.playerName, eq_head.itemtypeID,
						eq_body.itemtypeID, eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);
						
						infoItem.currentlyEquipped = true;
					}
				}
			
				// The content height is fixed at 200, so the stats area only scrolls within that
				// height.
				scrollPosition2 = GUI.BeginScrollView(new Rect(Screen.width/2-185, Screen.height/2-210, 370,150)
					,scrollPosition2,new Rect(0,0,0,200));
				
				// Equippable items list their non-zero stats followed by their description.
				// Resource items show the fixed text from `getItemDescription`.
				if(infoItem.itemID < 10000){
					//exceptionaL?
					if(infoItem.itemName.StartsWith("Exceptional")){
						GUI.DrawTexture(new Rect(408,50,70,70),exceptionalHalo);
					}
					
					// Counts the stats skipped so far. Each one moves the next line up 20 pixels,
					// so there are no gaps. For example, with health 0 and damage 5, the damage
					// line lands at y = 20 - 1*20 = 0.
					int calculateSpace = 0;
					if(infoItem.itemStatHealth != 0){
							GUI.Label(new Rect(150,
								0,256,30), "+"+infoItem.itemStatHealth+" health", 
								skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(infoItem.itemStatHealth == 0){
						calculateSpace++;
					}
					if(infoItem.itemStatDamage != 0){
							GUI.Label(new Rect(150,
								20-calculateSpace*20,256,30), "+"+infoItem.itemStatDamage+" damage", 
								skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(infoItem.itemStatDamage == 0){
						calculateSpace++;
					}
					if(infoItem.itemStatMovementspeed != 0){
							GUI.Label(new Rect(150,
								40-calculateSpace*20,256,30), "+"+infoItem.itemStatMovementspeed+" movement speed", 
								skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(infoItem.itemStatMovementspeed == 0){
						calculateSpace++;
					}
					if(infoItem.itemStatCooldowns != 0){
							GUI.Label(new Rect(150,
								60-calculateSpace*20,256,30), "-"+infoItem.itemStatCooldowns+"% shorter cooldowns", 
								skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(infoItem.itemStatCooldowns == 0){
						calculateSpace++;
					}
					if(infoItem.itemStatStability != 0){
							GUI.Label(new Rect(150,
								80-calculateSpace*20,256,30), "+"+infoItem.itemStatStability+" stability", 
								skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(infoItem.itemStatStability == 0){
						calculateSpace++;
					}
					if(infoItem.itemStatMana != 0){
							GUI.Label(new Rect(150,
								100-calculateSpace*20,256,30), "+"+infoItem.itemStatMana+" mana", 
								skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(infoItem.itemStatMana == 0){
						calculateSpace++;
					}
					if(infoItem.itemStatManaregen != 0){
							GUI.Label(new Rect(150,
								120-calculateSpace*20,256,30), "+"+infoItem.itemStatManaregen+" mana regeneration", 
								skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(infoItem.itemStatManaregen == 0){
						calculateSpace++;
					}
					// The description goes 15 pixels below the last stat line.
					GUI.Label(new Rect(150,140-calculateSpace*20+15,200,30), 
						""+infoItem.description, skin.GetStyle("SuperSmallText"));
					
					
				} else {
					GUI.Label(new Rect(150,0,150,30), ""+getItemDescription(infoItem.itemID), skin.GetStyle("Inventory_itemstatsgreen"));
				}
				
				GUI.EndScrollView();
			}
			
			//notice
			if(showNotice){
				// A modal notice with a single Okay button that clears `showNotice`.
				GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125,256,126),string.Empty
					,skin.GetStyle("Loginbg"));
				GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125,256,126),string.Empty
					,skin.GetStyle("Loginbg"));
				GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125,256,126),string.Empty
					,skin.GetStyle("Loginbg"));
					
				GUI.Label(new Rect(Screen.width/2-125+10,Screen.height/2-125+10,246,126),
					""+noticeText);
					
				if(GUI.Button(new Rect(Screen.width/2-125+50,Screen.height/2-125+85,
					118,32),"Okay")){
					showNotice = false;
				}
			}
			
			//destroy confirmation
			if(showDestroyConfirmation){
				GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125,256,126),string.Empty
					,skin.GetStyle("Loginbg"));
				GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125,256,126),string.Empty
					,skin.GetStyle("Loginbg"));
				GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125,256,126),string.Empty
					,skin.GetStyle("Loginbg"));
				
				GUI.Label(new Rect(Screen.width/2-125+10,Screen.height/2-125+10,246,126),
					"Destroy 1 "+infoItem.itemName+"? This action cannot be undone");
					
				// Yes removes the first item in `items` that equals `infoItem` and hides the info
				// panel.
				if(GUI.Button(new Rect(Screen.width/2-125+10,Screen.height/2-125+85,
					118,32),"Yes")){
					showDestroyConfirmation = false;
					showInfo = false;
					foreach (Item item in items){
						if(item.Equals(infoItem)){
							items.Remove(item);
							showInfo = false;
							// The loop stops right after `Remove`. Continuing to enumerate a
							// `List` after changing it would throw.
							break;
						}
					}
				}
				
				if(GUI.Button(new Rect(Screen.width/2-125+130,Screen.height/2-125+85,
					118,32),"No")){
					showDestroyConfirmation = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Adds five of the item's stats to the player's bonuses. Mana and mana regen are not applied.
	/// `removeStats` subtracts the same five, so an equip followed by an unequip leaves the bonuses
	/// as they were. For example, health +10 becomes bonus +10 and then 0 again.
	/// </summary>
	public void addStats(Item item){
		playerCtrl.healthBonus += item.itemStatHealth;
		playerCtrl.damageBonus += item.itemStatDamage;
		playerCtrl.stabilityBonus += item.itemStatStability;
		playerCtrl.cooldownBonus += item.itemStatCooldowns;
		playerCtrl.movementSpeedBonus += item.itemStatMovementspeed;
	}
	
	public void removeStats(Item item){
		playerCtrl.healthBonus -= item.itemStatHealth;
		playerCtrl.damageBonus -= item.itemStatDamage;
		playerCtrl.stabilityBonus -= item.itemStatStability;
		playerCtrl.cooldownBonus -= item.itemStatCooldowns;
		playerCtrl.movementSpeedBonus -= item.itemStatMovementspeed;
	}
	
	[RPC]
	public void loadEquippedItems(string name){
		string[] aLine = System.IO.File.ReadAllLines(userDataPath(name));
		int head=0, body=0, legs=0;
		var values = aLine[6].Split('=');
		legs = System.Convert.ToInt32(values[1]);
		
		values = aLine[7].Split('=');
		body = System.Convert.ToInt32(values[1]);

		values = aLine[9].Split('=');
		head = System.Convert.ToInt32(values[1]);
		
		Debug.Log("Loaded eq, head:"+head+", body:"+body+", legs: "+legs);
		
		//hommaillaan playerctrl ja syötetään inventory kautta get equippedItems Clientille.
		GameObject[] players=GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject go in players) {
			Player playerControl=(Player)go.GetComponent(typeof(Player));
			if(playerControl.playerName==name){
				playerControl.inventory.GetComponent<NetworkView>().RPC("equipLoadedItems",RPCMode.All,head,body,legs);
			}
		}
	}
	
	/// <summary>
	/// Matches the saved IDs against each item's `itemID`, not its `itemtypeID`. Because of the
	/// else-if chain, one item fills at most one slot, and head is tested first. The items must
	/// already be in `items`, so this has to run after `loadItems` has received them.
	/// </summary>
	[RPC]
	public void equipLoadedItems(int head, int body, int legs){
		foreach(Item item in items){
			if(item.itemID == head){
				eq_head = item;
				item.currentlyEquipped = true;
				addStats(item);
			}
			else if(item.itemID == body){
				eq_body = item;
				item.currentlyEquipped = true;
				addStats(item);
			}
			else if(item.itemID == legs){
				eq_legs = item;
				item.currentlyEquipped = true;
				addStats(item);
			}
		}
		// Broadcasts the resulting gear so every peer updates the models.
		GetComponent<NetworkView>().RPC("updateGear", RPCMode.All,
			playerCtrl.playerName, eq_head.itemtypeID, eq_body.itemtypeID, eq_legs.itemtypeID, eq_feet.itemtypeID, eq_amulet.itemtypeID);
	}
	
	[RPC]
	public void writeEquippedItems(string name, int headeq, int bodyeq, int legseq){
		string[] aLine = System.IO.File.ReadAllLines(userDataPath(name));
		aLine[6] = "Legs=" + legseq;
		aLine[7] = "Body=" + bodyeq;
		aLine[9] = "Head=" + headeq;
		System.IO.File.WriteAllLines(userDataPath(name), aLine);
	}
	
	/// <summary>
	/// Puts an item into the slot named by its `itemSlot`, which must match exactly
	/// (case-sensitive). Head, Body, Legs, Feet, Ring and Neck are handled, and any other value
	/// changes nothing. The old holder is unflagged and its stats are removed before the new item's
	/// stats are added. The new item's `currentlyEquipped` flag is left for the caller to set.
	/// </summary>
	public void equipItem(Item item){
		
		Debug.Log("slot:"+item.itemSlot+", id:"+item.itemtypeID);
		if(item.itemSlot == "Head"){
			
			if(eq_head != null){
				eq_head.currentlyEquipped = false;
				removeStats(eq_head);
			}
			eq_head = item;
			addStats(eq_head);
		} else if(item.itemSlot == "Body"){
			if(eq_body != null){
				eq_body.currentlyEquipped = false;
				removeStats(eq_body);
			}	
			eq_body = item; 
			addStats(eq_body);
		} else if(item.itemSlot == "Legs"){
			if(eq_legs != null){
				eq_legs.currentlyEquipped = false;
				removeStats(eq_legs);
			}
			eq_legs = item;
			addStats(eq_legs);
		} else if(item.itemSlot == "Feet"){
			if(eq_feet != null){
				eq_feet.currentlyEquipped = false;
				removeStats(eq_feet);
			}
			eq_feet = item;
			addStats(eq_feet);
		} else if(item.itemSlot == "Ring"){
			if(eq_ring != null){
				eq_ring.currentlyEquipped = false;
				removeStats(eq_ring);
			}
			eq_ring = item;
			addStats(eq_ring);
		} else if(item.itemSlot == "Neck"){
			if(eq_amulet != null){
				eq_amulet.currentlyEquipped = false;
				removeStats(eq_amulet);
			}
			eq_amulet = item;
			addStats(eq_amulet);
		}
	}

	/// <summary>
	/// Runs on every peer, and each peer applies it only to the inventory whose player name
	/// matches. It first shows all base body parts and hides all listed gear models, then hides the
	/// base parts that gear covers, and finally shows the models for the given type IDs. Rebuilding
	/// from scratch means no earlier model stays visible.
	/// </summary>
	[RPC]
	public void updateGear(string name, int head, int body, int legs, int feet, int amulet){
		if(playerCtrl.playerName == name){ //Enää ei poista muita kuin lcoal.
			foreach(GameObject go in bodyparts){go.SetActive(true);}

			//WIZARDHAT
			foreach(GameObject go in Wizardhat_kimono){go.SetActive(false);}
			foreach(GameObject go in Wizardhat_braided){go.SetActive(false);}
		
			//SHIRTS
			foreach(GameObject go in Shirt_kimono){go.SetActive(false);}
			foreach(GameObject go in Shirt_braided){go.SetActive(false);}
			foreach(GameObject go in Shirt_ornamental){go.SetActive(false);}

			//SKIRTS
			foreach(GameObject go in Skirt_kimono){go.SetActive(false);}
			foreach(GameObject go in Skirt_braided){go.SetActive(false);}
			foreach(GameObject go in Skirt_ornamental){go.SetActive(false);}

			//SPIKED
			foreach(GameObject go in Platebody_spiked){go.SetActive(false);}
			foreach(GameObject go in Helmet_spiked){go.SetActive(false);}

			//DARK
			foreach(GameObject go in Hood_dark){go.SetActive(false);}
			foreach(GameObject go in Shirt_dark){go.SetActive(false);}
			foreach(GameObject go in Shirt_ring){go.SetActive(false);}
			foreach(GameObject go in Skirt_dark){go.SetActive(false);}

			//epic
			foreach(GameObject go in Platelegs_spiked){go.SetActive(false);}
			foreach(GameObject go in Boots_leather){go.SetActive(false);}

			//munanahat
			foreach(GameObject go in Helmet_goldeye){go.SetActive(false);}
			foreach(GameObject go in Hat_blackfeather){go.SetActive(false);}
			foreach(GameObject go in Hat_naphat){go.SetActive(false);}
			foreach(GameObject go in Hat_sleephat){go.SetActive(false);}

			//Kaulakorut
			foreach(GameObject go in Necklace_golden){go.SetActive(false);}
			foreach(GameObject go in Necklace_bluepearl){go.SetActive(false);}
			foreach(GameObject go in Necklace_sumo){go.SetActive(false);}


			// Any non-zero body, legs or feet ID hides the matching base mesh, even when no model
			// below matches that ID.
			if(body != 0){
				bodyparts[0].SetActive(false);
				bodyparts[1].SetActive(false);
			}
			if(legs != 0){
				bodyparts[2].SetActive(false);
			}
			if(feet != 0){
				bodyparts[3].SetActive(false);
			}
			
			
			//HEADS
			if(head == 10){ //kimono
				foreach(GameObject go in Wizardhat_kimono){go.SetActive(true);}
			}else if(head == 3){ //braided
				foreach(GameObject go in Wizardhat_braided){go.SetActive(true);}
			}

			// Head models are tested in three separate groups, and each group shows at most one
			// model. Legs IDs 1 and 5 both show the braided skirt, and 2 and 4 both show the
			// ornamental skirt.
			if(head == 13){ //spikes
				foreach(GameObject go in Helmet_spiked){go.SetActive(true);}
			} else if(head == 15){ //hood
				foreach(GameObject go in Hood_dark){go.SetActive(true);}
			}

			if(head == 20){ //goldeye
				foreach(GameObject go in Helmet_goldeye){go.SetActive(true);}
			} else if(head == 21){ //blackfeather hat
				foreach(GameObject go in Hat_blackfeather){go.SetActive(true);}
			} else if(head == 22){ //sleephat
				foreach(GameObject go in Hat_sleephat){go.SetActive(true);}
			} else if(head == 23){ //napahat
				foreach(GameObject go in Hat_naphat){go.SetActive(true);}
			}

			//BODIES
			if(body == 11){ //kimono
				foreach(GameObject go in Shirt_kimono){go.SetActive(true);}
			}else if(body == 6){ //braided
				foreach(GameObject go in Shirt_braided){go.SetActive(true);}
			} else if(body == 7){ //ornamental
				foreach(GameObject go in Shirt_ornamental){go.SetActive(true);}
			} else if(body == 14){ //spikes

				foreach(GameObject go in Platebody_spiked){go.SetActive(true);}

			} else if(body == 8){ //ring shirt
				foreach(GameObject go in Shirt_ring){go.SetActive(true);}
			} else if(body == 9){ //dark
				foreach(GameObject go in Shirt_dark){go.SetActive(true);}
			}

			//LEGS
			if(legs == 12){ //kimono
				foreach(GameObject go in Skirt_kimono){go.SetActive(true);}
			}else if(legs == 1){ //braided
				foreach(GameObject go in Skirt_braided){go.SetActive(true);}
			} else if(legs == 2){ //ornamental
				foreach(GameObject go in Skirt_ornamental){go.SetActive(true);}
			}else if(legs == 5){ //braided
				foreach(GameObject go in Skirt_braided){go.SetActive(true);}
			} else if(legs == 4){ //ornamental
				foreach(GameObject go in Skirt_ornamental){go.SetActive(true);}
			} else if(legs == 16){ //dark
				foreach(GameObject go in Skirt_dark){go.SetActive(true);}
			} else if(legs == 18){ //spikes
				foreach(GameObject go in Platelegs_spiked){go.SetActive(true);}
			}

			//FEET
			if(feet == 19){
				foreach(GameObject go in Boots_leather){go.SetActive(true);}
			}

			//NECKLACES
			if(amulet == 24){ //golden necklace
				foreach(GameObject go in Necklace_golden){go.SetActive(true);}
			} else if(amulet == 25){ //bluepearl necklace
				foreach(GameObject go in Necklace_bluepearl){go.SetActive(true);}
			} else if(amulet == 26){ //sumo necklace
				foreach(GameObject go in Necklace_sumo){go.SetActive(true);}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Only the local player's copy counts down the double-click timer and reads the keys.
		if(GetComponent<NetworkView>().isMine){
			if(doubleClickTimer > 0){
			doubleClickTimer -= 1.0f*Time.deltaTime;
			}
		
			//debuggaustest jutut
			if(Input.GetKeyDown (KeyCode.U)){
				// U adds one item of type 1 through `createItem`, locally and without saving.
				createItem(1);
			}
			if(Input.GetKeyDown (KeyCode.I)){
				createItem(10001);
				createItem(10002);
				createItem(10003);
				createItem(10004);
				createItem(10005);
				createItem(10006);
				createItem(10007);
				createItem(10008);
				createItem(10009);
				createItem(10010);
				createItem(10011);
				createItem(1);
				createItem(2);
				createItem(3);
				createItem(4);
				createItem(5);
				createItem(6);
				createItem(7);
				createItem(8);
				createItem(9);
				createItem(10);
				createItem(11);
				createItem(12);
				createItem(13);
				createItem(14);
				createItem(15);
				createItem(16);
				createItem(17);
				createItem(18);
				createItem(19);
				createItem(20);
				createItem(21);
				createItem(22);
				createItem(23);
				createItem(24);
				createItem(25);
				createItem(26);
			}
		
		}
	}

}
