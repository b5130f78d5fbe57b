/*
 * Runs a player-to-player market as one Unity component, with the client screens and the
 * server-side file handling in the same class. OnGUI draws the market for the local player only: a
 * welcome choice, a buying list, a selling list with an inventory picker, confirmation dialogs and
 * a stat tooltip on hover. Button presses send RPCs to the server. loadMarketOffers,
 * addMarketOffer and removeMarketOffer read or rewrite Market/Offers.txt, and replies come back as
 * recieveOfferList or recieveBuyConfirmation, which each client filters by player name. The screen
 * flags, chosen items and offers list are shared between OnGUI and those RPC handlers, and Update
 * makes a hint arrow blink.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;

public class MarketController : MonoBehaviour {
	public GUISkin skin;
	public int idCounter = 0;
	public Connecter connecter;
	public Vector2 scrollPosition;
	public Vector2 scrollPosition2;
	public List<MarketOffer> offers = new List<MarketOffer>();
	public string itemprice;
	public string itemamount;
	public bool showInventory= false;
	public Item sellingItem;
	public Item buyingItem;
	public Item infoItem;
	public bool showInfo = false;
	public bool showMarket;
	public bool buyingScreen;
	public bool sellingScreen;
	public bool waitingForItem = false;
	public int buyingPrice;
	public int buyingAmount;
	public string seller;
	public Texture2D redarrow;
	public float redArrowTimer = 0f;
	public Vector2 redArrowPosition;
	public bool redArrowVisible = false;
	public bool showRedArrow = false;
	public bool showSoldItem = false;
	public bool showAlreadySold = false;
	public bool showSellingConfirmation = false;
	public bool waitingForBuyConfirmation = false;
	void Start () {
		// A GameObject named "Connecter" carrying a Connecter component must exist when Start
		// runs, or the GetComponent call throws on a null result.
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		// Both the selling and the buying screen start with no item chosen, so their detail panes
		// show the empty "-" layout.
		this.sellingItem = null;
		this.buyingItem = null;
	}
	
	/**
		Handles the flashing arrow reminding you of what you just bought.
	**/
	[RPC]
	void Update () {
		// Work is skipped until a network session is active, and also on copies of this controller
		// that belong to other players' objects.
		if (Network.isClient || Network.isServer) {
			if (connecter.playerCtrl.GetComponent<NetworkView>().isMine) {
				if (this.showRedArrow) {
					// The timer counts down in real seconds. Each time it runs out it is set back
					// to 0.5 and visibility flips, so the arrow is shown for half a second and
					// then hidden for half a second.
					if (this.redArrowTimer > 0f) {
						this.redArrowTimer -= 1f * Time.deltaTime;
					} else {
						this.redArrowTimer = 0.5f;
						this.redArrowVisible = !this.redArrowVisible;
					}
				}

			}
		}
	}
	
	
	/// <summary>
	/// Unity calls OnGUI several times per frame, once per GUI event. Every branch below therefore
	/// redraws and rechecks input from scratch on each call.
	/// </summary>
	void OnGUI () {
		if (Network.isClient || Network.isServer) {
			// Only the instance whose player NetworkView is owned locally draws anything, so one
			// client never sees another player's market window.
			if (connecter.playerCtrl.GetComponent<NetworkView>().isMine) {
				GUI.skin=this.skin;
				// Hover checks further down set showInfo again in the same pass, and the tooltip
				// near the end reads it. Clearing it here means the tooltip appears only while
				// something is hovered right now.
				this.showInfo = false;
				if (showMarket) {
					GUI.Box(new Rect(Screen.width/2-200, Screen.height/2-280, 400, 512), string.Empty,skin.GetStyle("Defaultwindowbg"));
					//XP BAR
					GUI.Box(new Rect(Screen.width/2-185+10 ,Screen.height/2 - 260 ,350,30), string.Empty,skin.GetStyle("XPbar"));
					//TITLE
					GUI.Label(new Rect(Screen.width/2-155, Screen.height/2-242-15, 300, 15),
					          "Market", skin.GetStyle("windowtitle"));
					
					//WELCOME SCREEN
					if (!sellingScreen && !buyingScreen) {
						// The welcome screen shows only when neither sub-screen is open. Both
						// buttons open a screen and request a fresh offer list, which arrives
						// later through recieveOfferList.
						GUI.Label(new Rect(Screen.width/2-155, Screen.height/2-242+20, 100, 50), "Welcome to kikkomarket, \nplease select one option below:", skin.GetStyle("wordexplanation"));
						if (GUI.Button(new Rect(Screen.width/2-185+20, Screen.height/2 - 260+95,100,25),"Sell an item")) {
							sellingScreen = true;
							// The arrow is placed just left of the "Select item" button drawn by
							// the selling screen at x +280, y +70. It points the player there
							// until that button, Refresh or Return is pressed.
							this.redArrowPosition = new Vector2(Screen.width/2-185+245, Screen.height/2-260+75);
							this.showRedArrow = true;
							this.redArrowTimer = 0.5f;
							this.connecter.soundCtrl.playSound(6, this.connecter.player.transform.position);
							GetComponent<NetworkView>().RPC( "loadMarketOffers", RPCMode.Server, connecter.playerCtrl.playerName );
						}
						if (GUI.Button(new Rect(Screen.width/2-185+130, Screen.height/2 - 260+95,100,25),"Buy an item")) {
							buyingScreen = true;
							this.connecter.soundCtrl.playSound(6, this.connecter.player.transform.position);
							GetComponent<NetworkView>().RPC( "loadMarketOffers", RPCMode.Server, connecter.playerCtrl.playerName );
						}
					} else {
						// Return closes both screens, but offers, sellingItem and buyingItem stay
						// as they are and show again when a screen is reopened.
						if (GUI.Button(new Rect(Screen.width/2-185+280, Screen.height/2 - 260+30,100,25),"Return")) {
							buyingScreen = false;
							this.connecter.soundCtrl.playSound(6, this.connecter.player.transform.position);
							sellingScreen = false;
							this.showRedArrow = false;
						}
					}

					
					//BUYING SCREEN
					if (buyingScreen) {
						// The content height grows by 30 pixels per offer on top of a fixed 1000.
						// For example, 5 offers give a 1150 pixel scrollable area.
						scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2-185,Screen.height/2 - 25, 370,245),
						                                     this.scrollPosition,
						                                     new Rect(0,0,0,1000+offers.Count*30));
						
						int line = 0;
						bool showLabel = false;
						foreach (var offer in offers) {
							showLabel = true;
							// Inside the scroll view, mouse positions are in content coordinates.
							// Row rects therefore use local values, with row n at y = 10 + n*30.
							Rect offerclicked = new Rect(50, 10+line*30, 400, 25);
							
							if (offerclicked.Contains(Event.current.mousePosition)) {
									//Was it hovered over?
									if (this.buyingItem != null && this.buyingItem.itemName != string.Empty && this.buyingItem.itemID == offer.itemId ) {
										this.showInfo = true;
										this.infoItem = this.buyingItem;
									}
							}
							
							// The label and a transparent button share one rect, so the whole text
							// line works as the click target.
							GUI.Label (new Rect(50, 10+line*30, 400, 25), offer.seller + ": " + offer.amount + " "
							           + offer.itemName + " for " + offer.offerPrice + "g");
							if (GUI.Button(new Rect(50, 10+line*30, 400, 25),string.Empty,skin.GetStyle("Blackbutton"))) {
								// This asks the server for the offer's item with a final argument
								// of 1; the selling list sends 2. The offer's price, amount and
								// seller are kept so the detail pane and the Buy request can use
								// them.
								connecter.playerCtrl.inventory.GetComponent<NetworkView>().RPC("ReadEquippableItem", RPCMode.Server, connecter.playerCtrl.playerName,offer.itemId ,1 );
								this.waitingForItem = true;
								this.buyingPrice = offer.offerPrice;
								this.buyingAmount = offer.amount;
								this.seller = offer.seller;
								this.connecter.soundCtrl.playSound(6, this.connecter.player.transform.position);
							}
							GUI.DrawTexture( new Rect(10, 10+line*30, 25f,25f), offer.icon);
							
							line++;
						}
						
						if (!showLabel) {
							GUI.Label (new Rect(50, 40, 400, 150),
							           "There doesn't seem to be\nany offers right now. Try\nrefreshing the list by clicking the\n'Refresh' button.");
						}
						
						GUI.EndScrollView();
						
						// The detail pane and Buy button need a buyingItem with a non-empty name.
						// This class itself only ever sets buyingItem to null.
						if (this.buyingItem != null && this.buyingItem.itemName != string.Empty) {

							Debug.Log (this.buyingItem.itemName);
							GUI.Label(new Rect(Screen.width/2-185+60, Screen.height/2 - 260+70,200,35), this.buyingItem.itemName, skin.GetStyle("wordtitle"));
							
							GUI.Box(new Rect(Screen.width/2-185, Screen.height/2 - 260 + 40, 55, 55), string.Empty, skin.GetStyle("slot"));
							
							Rect iteminfo = new Rect(Screen.width/2-185, Screen.height/2 - 260 + 40, 55, 55);
							if (iteminfo.Contains(Event.current.mousePosition)) {
									this.showInfo = true;
									this.infoItem = this.buyingItem;
							}
							
							
							// An item with a non-zero itemtypeID takes its icon by type ID.
							// Otherwise its own itemID picks the icon, the same rule
							// recieveOfferList uses.
							if (this.buyingItem.itemtypeID != 0) {
									GUI.DrawTexture(new Rect(Screen.width/2-180, Screen.height/2 - 260+45,45f,45f), connecter.playerCtrl.inventory.getItemIcon(buyingItem.itemtypeID));
							} else {
									GUI.DrawTexture(new Rect(Screen.width/2-180, Screen.height/2 - 260+45,45f,45f), connecter.playerCtrl.inventory.getItemIcon(buyingItem.itemID));
							}
							
							GUI.Label(new Rect(Screen.width/2-185+10, Screen.height/2 - 260 +105,200,35), "Price: " + buyingPrice, skin.GetStyle("wordtitle"));
							GUI.Label(new Rect(Screen.width/2-185+10, Screen.height/2 - 260 +145,200,35), "Amount: " + buyingAmount, skin.GetStyle("wordtitle"));
							
							if (GUI.Button(new Rect(Screen.width/2-185, Screen.height/2 - 260+210-30,100,25),"Buy")) {
								this.connecter.soundCtrl.playSound(6, this.connecter.player.transform.position);
								// The server looks for a file line starting with
								// "0-id-amount-price-seller-". The item's itemID and the stored
								// amount, price and seller must therefore match the posted offer
								// exactly. The answer comes back through recieveBuyConfirmation.
								GetComponent<NetworkView>().RPC("removeMarketOffer", RPCMode.Server, this.buyingItem.itemID, this.buyingAmount, this.buyingPrice, this.seller, this.connecter.playerCtrl.playerName);
							}
						} else {
							
							GUI.Box(new Rect(Screen.width/2-185, Screen.height/2 - 260 + 40, 55, 55), string.Empty,skin.GetStyle("slot"));
							GUI.Label(new Rect(Screen.width/2-185+10, Screen.height/2 - 260 +105,200,35), "Price: -", skin.GetStyle("wordtitle"));
							GUI.Label(new Rect(Screen.width/2-185+10, Screen.height/2 - 260 +145,200,35), "Amount: -", skin.GetStyle("wordtitle"));
						}
						
						if (GUI.Button(new Rect(Screen.width/2-185, Screen.height/2 - 260+210,100,25),"Refresh")) {
							this.showRedArrow = false;
							this.connecter.soundCtrl.playSound(6, this.connecter.player.transform.position);
							GetComponent<NetworkView>().RPC( "loadMarketOffers", RPCMode.Server, connecter.playerCtrl.playerName );
						}

						// While waitingForItem is set, this label shows and the hover tooltip
						// further down is held back.
						if (waitingForItem) {
							GUI.Label (new Rect(Screen.width/2-155 +75, Screen.height/2-242+20, 100, 50),
							          "Loading...", skin.GetStyle("wordexplanation"));
						}
					}
					
					
					if (sellingScreen) {
						scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2-185,Screen.height/2 - 25, 370,245),
						                                     this.scrollPosition,
						                                     new Rect(0,0,0,1000+offers.Count*30)
						                                     );
						
						int line = 0;
						bool showLabel = false;
						foreach (var offer in offers) {
							// The selling list shows only offers whose seller is the local player.
							// line counts shown rows only, so the rows stay packed with no gaps.
							if (offer.seller == connecter.playerCtrl.playerName) {
								showLabel = true;
								
								Rect offerclicked = new Rect(50, 10+line*30, 400, 25);

								
								if (offerclicked.Contains(Event.current.mousePosition)) {
								
									//Was it hovered over?
									if (this.showSoldItem) {
										//Yes
										this.showInfo = true;
										// The sold-item tooltip stays in use only while the
										// hovered row matches infoItem or a request is still
										// pending.
										if (offer.itemId != infoItem.itemID && !this.waitingForItem) this.showSoldItem = false;
									}
								}
								
								GUI.Label (new Rect(50, 10+line*30, 400, 25),
								           offer.seller + ": " + offer.amount + " "
								           + offer.itemName + " for " + offer.offerPrice);
								
								if (GUI.Button(new Rect(50, 10+line*30, 400, 25),string.Empty,skin.GetStyle("Blackbutton"))) {
									// The final argument is 2 here, against 1 from the buying
									// list. showSoldItem lets hovering this row open the tooltip.
									connecter.playerCtrl.inventory.GetComponent<NetworkView>().RPC("ReadEquippableItem", RPCMode.Server, connecter.playerCtrl.playerName,offer.itemId ,2 );
									this.waitingForItem = true;
									this.connecter.soundCtrl.playSound(6, this.connecter.player.transform.position);
									this.buyingPrice = offer.offerPrice;
									this.buyingAmount = offer.amount;
									this.seller = offer.seller;
									this.showSoldItem = true;
								}
								GUI.DrawTexture( new Rect(10, 10+line*30, 25f,25f), offer.icon );
								line++;
							}
						}
						
						if (!showLabel) {
							GUI.Label (new Rect(50, 40, 400, 150),
							           "You don't seem to have\nanything on sale right now.\nClick the 'Select item' button to \npick an item from your inventory.");
						}
						
						GUI.EndScrollView();

						// Pressing the button toggles the inventory panel. It also stops the hint
						// arrow, which was pointing at this button.
						if (GUI.Button(new Rect(Screen.width/2-185+280,Screen.height/2 - 260+70,100,25),"Select item")) {
							showInventory = !showInventory;
							this.showRedArrow = false;
							this.connecter.soundCtrl.playSound(6, this.connecter.player.transform.position);
						}
						
						if (showInventory) {
							Inventory inventory = this.connecter.playerCtrl.inventory;
							int linenumb = 0;
							// The inventory panel sits to the right of the market window. Its
							// content height adds 55 pixels for every full group of three items.
							scrollPosition2 = GUI.BeginScrollView(new Rect(Screen.width/2-185+400,Screen.height/2-250, 210,
							                                               245),
							                                      this.scrollPosition2,
							                                      new Rect(0,0,0,300+inventory.items.Count/3*55)
							                                      );
							// The same box is drawn three times over one rect, each draw layered
							// on the one before.
							GUI.Box(new Rect(
								0,0, 210, 300+inventory.items.Count/3*55),
								string.Empty,skin.GetStyle("SpellTipBox")
								);
							GUI.Box(new Rect(
								0,0, 210, 300+inventory.items.Count/3*55),
								string.Empty,skin.GetStyle("SpellTipBox")
								);
							GUI.Box(new Rect(
								0,0, 210, 300+inventory.items.Count/3*55),
								string.Empty,skin.GetStyle("SpellTipBox")
								);
							
							foreach (Item item in inventory.items) {
								
								
								// linenumb/3 is integer division, so the x term equals (linenumb %
								// 3) * 64 and the grid has three columns of 64-pixel cells. For
								// example, item 4 gives x = 256 - 192 = 64 and y = 64, which is
								// the second column of the second row.
								GUI.Box(new Rect(0+linenumb*64-Mathf.Round(linenumb/3)*192,0+64*Mathf.Round(linenumb/3),
								                       55, 55), string.Empty,skin.GetStyle("slot"));
								
								if (item.itemtypeID != 0) {
										GUI.DrawTexture(new Rect(5+linenumb*64-Mathf.Round(linenumb/3)*192,5+64*Mathf.Round(linenumb/3),
								                       45,45),inventory.getItemIcon(item.itemtypeID));
								} else {
										GUI.DrawTexture(new Rect(5+linenumb*64-Mathf.Round(linenumb/3)*192,5+64*Mathf.Round(linenumb/3),
								                       45,45),inventory.getItemIcon(item.itemID));
								}
								

								// Clicking a cell chooses that item for sale and closes the panel.
								if (GUI.Button(new Rect(0+linenumb*64-Mathf.Round(linenumb/3)*192,0+64*Mathf.Round(linenumb/3),45f,45f),
								               string.Empty, skin.GetStyle("buttonnobg"))) {
									sellingItem = item;
									showInventory = false;
								}

								Rect sellingItemInfo = new Rect(0+linenumb*64-Mathf.Round(linenumb/3)*192, 0+64*Mathf.Round(linenumb/3), 55, 55);
								if (sellingItemInfo.Contains(Event.current.mousePosition)) {
									this.showInfo = true;
									this.infoItem = item;
								}
								
								linenumb++;
							}
							
							GUI.EndScrollView();
							
							// A small tile with the first menu icon is drawn at the panel's
							// top-left corner, outside the scroll area.
							GUI.Box(new Rect(Screen.width/2-185+400,Screen.height/2-280, 30f,30f),string.Empty,skin.GetStyle("SpellTipBox"));
							GUI.Box(new Rect(Screen.width/2-185+400,Screen.height/2-280, 30f,30f),string.Empty,skin.GetStyle("SpellTipBox"));
							GUI.Box(new Rect(Screen.width/2-185+400,Screen.height/2-280, 30f,30f),string.Empty,skin.GetStyle("SpellTipBox"));
							GUI.DrawTexture( new Rect(Screen.width/2-185+400,Screen.height/2-280, 30f,30f), this.connecter.menuCtrl.menuicons[0]);
						}
						
						// The form appears once an item with a non-empty name has been picked.
						if (this.sellingItem != null && this.sellingItem.itemName != string.Empty) {
							GUI.Label(new Rect(Screen.width/2-185+60, Screen.height/2 - 260+70,200,35), this.sellingItem.itemName, skin.GetStyle("wordtitle"));
							GUI.Box(new Rect(Screen.width/2-185, Screen.height/2 - 260 + 40, 55, 55), string.Empty, skin.GetStyle("slot"));
							if (this.sellingItem.itemtypeID != 0) {
									GUI.DrawTexture(new Rect(Screen.width/2-180, Screen.height/2 - 260+45,45f,45f), connecter.playerCtrl.inventory.getItemIcon(this.sellingItem.itemtypeID));
							} else {
									GUI.DrawTexture(new Rect(Screen.width/2-180, Screen.height/2 - 260+45,45f,45f), connecter.playerCtrl.inventory.getItemIcon(this.sellingItem.itemID));
							}
							
							GUI.Label(new Rect(Screen.width/2-185+10, Screen.height/2 - 260 +105,200,35), "Price", skin.GetStyle("wordtitle"));
							GUI.Label(new Rect(Screen.width/2-185+10, Screen.height/2 - 260 +145,200,35), "Amount", skin.GetStyle("wordtitle"));
							// The field accepts at most 8 characters and the regex then strips
							// every non-digit. The largest possible price is 99999999, which fits
							// Convert.ToInt32 without overflow.
							itemprice = GUI.TextField(new Rect(Screen.width/2-185+90, Screen.height/2 - 260 +100,200,35), itemprice, 8);
							itemprice = Regex.Replace(itemprice, "[^0-9]", string.Empty);
							// The amount is reset to "1" before its field is drawn on every pass.
							// Any typed change lasts only for the event that made it, so the value
							// read when posting is "1".
							itemamount = "1";
							itemamount = GUI.TextField(new Rect(Screen.width/2-185+90, Screen.height/2 - 260 +140,200,35), itemamount, 8);
							itemamount = Regex.Replace(itemamount, "[^0-9]", string.Empty);
							// With the inventory closed, any hover state from the list above is
							// dropped, and only hovering the chosen item's slot shows its tooltip.
							if (!showInventory) this.showInfo = false;
							Rect putItem = new Rect(Screen.width/2-185, Screen.height/2 - 260 + 40, 55, 55);
							if (putItem.Contains(Event.current.mousePosition)) {
								this.showInfo = true;
								this.infoItem = this.sellingItem;
							}
							// The button is drawn first and the price check runs after the click.
							// A press with an empty price does nothing, so Convert.ToInt32 later
							// always gets digits.
							if (GUI.Button(new Rect(Screen.width/2-185+90, Screen.height/2 - 260+180,100,25), "Post offer") && this.itemprice != string.Empty) {
								this.showSellingConfirmation = true;
							}
						} else {
							
							GUI.Box(new Rect(Screen.width/2-185, Screen.height/2 - 260 + 40, 55, 55), string.Empty,skin.GetStyle("slot"));
							GUI.Label(new Rect(Screen.width/2-185+10, Screen.height/2 - 260 +105,200,35), "Price", skin.GetStyle("wordtitle"));
							GUI.Label(new Rect(Screen.width/2-185+10, Screen.height/2 - 260 +145,200,35), "Amount", skin.GetStyle("wordtitle"));
							// Without a chosen item, both fields are drawn holding "-" and their
							// results are stored. Picking an item later starts the price at "-",
							// which the digit filter turns into an empty string.
							itemamount = GUI.TextField(new Rect(Screen.width/2-185+90, Screen.height/2 - 260 +140,200,35), "-", 8);
							itemprice = GUI.TextField(new Rect(Screen.width/2-185+90, Screen.height/2 - 260 +100,200,35), "-", 8);
						}
					}

					
					//Show the item info on hover
					if (this.showInfo && !waitingForItem) {
						
						//STAT INFO BOX
						int adjustY = 0;
						// In the lower half of the screen the 200-pixel tooltip is moved up by its
						// own height, so it opens above the cursor.
						if (Event.current.mousePosition.y > Screen.height/2) {
							adjustY = 200;
						} else {
							adjustY = 0;
						}
						//Background for the info window
						GUI.Box(new Rect(Event.current.mousePosition.x, Event.current.mousePosition.y-adjustY
						                 , 250f,200f),""+infoItem.itemName,skin.GetStyle("NPCinfowindow"));
						GUI.Box(new Rect(Event.current.mousePosition.x, Event.current.mousePosition.y-adjustY
						                 , 250f,200f),""+infoItem.itemName,skin.GetStyle("NPCinfowindow"));
						GUI.Box(new Rect(Event.current.mousePosition.x, Event.current.mousePosition.y-adjustY
						                 , 250f,200f),""+infoItem.itemName,skin.GetStyle("NPCinfowindow"));
						GUI.Box(new Rect(Event.current.mousePosition.x + 170, Event.current.mousePosition.y-adjustY + 40 , 65f, 65f), string.Empty,skin.GetStyle("slot"));
						if (infoItem.itemtypeID != 0) {	
							GUI.DrawTexture(new Rect(Event.current.mousePosition.x + 175, Event.current.mousePosition.y-adjustY + 45, 55f, 55f), connecter.playerCtrl.inventory.getItemIcon(infoItem.itemtypeID));
						} else {
							GUI.DrawTexture(new Rect(Event.current.mousePosition.x + 175, Event.current.mousePosition.y-adjustY + 45, 55f, 55f), connecter.playerCtrl.inventory.getItemIcon(infoItem.itemID));
						}
						
						// Items whose name begins with "Exceptional" get a halo texture drawn over
						// their icon.
						if (infoItem.itemName.StartsWith("Exceptional")) {
							GUI.DrawTexture(new Rect(Event.current.mousePosition.x + 175, Event.current.mousePosition.y-adjustY + 45, 55f, 55f), connecter.playerCtrl.inventory.exceptionalHalo);
						}
						
						// currentStatLine counts the stats so far that were zero and skipped. Each
						// shown stat moves up by 20 pixels per skipped stat. For example, health 0
						// and damage 5 put damage at 60 - 20 = 40, in the slot health would have
						// used.
						int currentStatLine = 0;
						
						if (infoItem.itemStatHealth != 0) {
							
							GUI.Label(new Rect(Event.current.mousePosition.x + 10 , Event.current.mousePosition.y-adjustY + 40 , 256f, 30f),
							          "+" + infoItem.itemStatHealth + " health", skin.GetStyle("Inventory_itemstatsgreen"));
						}
						
						if (infoItem.itemStatHealth == 0) { currentStatLine++; }
						
						if (infoItem.itemStatDamage != 0) {
							
							GUI.Label(new Rect(Event.current.mousePosition.x + 10 , Event.current.mousePosition.y-adjustY + 60 - currentStatLine*20, 256f, 30f),
							          "+" + infoItem.itemStatDamage + " damage", skin.GetStyle("Inventory_itemstatsgreen"));
						}
						
						if (infoItem.itemStatDamage == 0) { currentStatLine++; }
						
						
						
						if (infoItem.itemStatMovementspeed != 0) {
							
							GUI.Label(new Rect(Event.current.mousePosition.x + 10 , Event.current.mousePosition.y-adjustY + 80 - currentStatLine*20, 256f, 30f),
							          "+" + infoItem.itemStatMovementspeed + " movement speed", skin.GetStyle("Inventory_itemstatsgreen"));
						}
						
						if (infoItem.itemStatMovementspeed == 0) { currentStatLine++; }
						
						if (infoItem.itemStatCooldowns != 0) {
							
							// Cooldowns are shown as a reduction, with a leading "-" and a percent
							// sign.
							GUI.Label(new Rect(Event.current.mousePosition.x + 10 , Event.current.mousePosition.y-adjustY + 100 - currentStatLine*20, 256f, 30f),
							          "-" + infoItem.itemStatCooldowns + "% shorter cooldowns", skin.GetStyle("Inventory_itemstatsgreen"));
						}
						
						if (infoItem.itemStatCooldowns == 0) { currentStatLine++; }
						
						
						if (infoItem.itemStatStability != 0) {
							
							GUI.Label(new Rect(Event.current.mousePosition.x + 10 , Event.current.mousePosition.y-adjustY + 120 - currentStatLine*20, 256f, 30f),
							          "+" + infoItem.itemStatStability + " stability", skin.GetStyle("Inventory_itemstatsgreen"));
						}
						
						if (infoItem.itemStatStability == 0) { currentStatLine++; }
						
						//END OF STAT INFO BOX
					}
				}
				
				
				// The confirmation dialogs are drawn outside the showMarket check, so they stay up
				// even if the market window is hidden.
				if (this.showSellingConfirmation) {
					GUI.Box(new Rect(Screen.width/2-125, Screen.height/2-125, 256, 126), string.Empty,skin.GetStyle("Loginbg"));
					GUI.Box(new Rect(Screen.width/2-125, Screen.height/2-125, 256, 126), string.Empty,skin.GetStyle("Loginbg"));
					GUI.Box(new Rect(Screen.width/2-125, Screen.height/2-125, 256, 126), string.Empty,skin.GetStyle("Loginbg"));
					
					
					GUI.Label(new Rect(Screen.width/2-125+10, Screen.height/2-125+10, 246, 126), "Are you sure you want to sell\n" + this.itemamount + " " + this.sellingItem.itemName + " for " + this.itemprice + "?" + Convert.ToInt32(this.itemprice));
					
					if (GUI.Button(new Rect(Screen.width/2-125+10, Screen.height/2-125+85, 118f, 32f), "Yes")) {
						this.connecter.soundCtrl.playSound(18, this.connecter.player.transform.position);
						this.showSellingConfirmation = false;
						// The item is removed from the local inventory before the offer is sent.
						// Its fields are still read for the RPC arguments, so sellingItem is
						// cleared only after the RPC.
						this.connecter.playerCtrl.inventory.items.Remove(this.sellingItem);
						// Amount and price hold only digits at this point, or "1" for the amount.
						// The server appends the offer as a new line, and the next call asks for
						// the updated list.
						GetComponent<NetworkView>().RPC( "addMarketOffer", RPCMode.Server, connecter.playerCtrl.playerName, this.sellingItem.itemID, Convert.ToInt32(this.itemamount), Convert.ToInt32(this.itemprice), this.sellingItem.itemtypeID, ""+this.sellingItem.itemName );
						GetComponent<NetworkView>().RPC( "loadMarketOffers", RPCMode.Server, connecter.playerCtrl.playerName );
						this.sellingItem = null;
					}
					if (GUI.Button(new Rect(Screen.width/2-125+130, Screen.height/2-125+85, 118f, 32f), "No")) {
						this.showSellingConfirmation = false;
					}
				}
				
				// This dialog is opened by recieveBuyConfirmation when the server answers 0.
				if (this.showAlreadySold) {
					GUI.Box(new Rect(Screen.width/2-125, Screen.height/2-125, 256, 126), string.Empty,skin.GetStyle("Loginbg"));
					GUI.Box(new Rect(Screen.width/2-125, Screen.height/2-125, 256, 126), string.Empty,skin.GetStyle("Loginbg"));
					GUI.Box(new Rect(Screen.width/2-125, Screen.height/2-125, 256, 126), string.Empty,skin.GetStyle("Loginbg"));
					
					GUI.Label(new Rect(Screen.width/2-125+10, Screen.height/2-125+10, 246, 126), "Error\nThe item you were looking for was already sold");
					if (GUI.Button(new Rect(Screen.width/2-125+60, Screen.height/2-125+85, 118f, 32f), "Okay :(")) {
						this.showAlreadySold = false;
					}
				}
				
				// The arrow is drawn last so it sits on top of the market window. It shows only on
				// the visible half of the blink cycle from Update.
				if (this.showRedArrow && this.redArrowVisible) {
					GUI.DrawTexture(new Rect(this.redArrowPosition.x, this.redArrowPosition.y, 33, 16), this.redarrow);
				}
			}
		}
	}
	
	/// <summary>
	/// The server sends this RPC to everyone. The name check lets only the client who asked rebuild
	/// its list, and that rebuild replaces offers entirely.
	/// </summary>
	[RPC]
	/**
		Receives list of offers from the server
	**/
	public void recieveOfferList(string list, string name) {
		if (connecter.playerCtrl.playerName == name) {
			// The text is the file's lines joined by commas. Index 0 holds the offer counter and
			// is skipped. Lines of "-" are removed offers, and the trailing comma produces a final
			// empty entry, which is also skipped.
			string[] lines = list.Split(',');
			int number = 0;
			
			offers.Clear();
			
			foreach (string file in lines) {
				if (!file.StartsWith("-") && file != string.Empty && number != 0) {
					//valid offer
					Debug.Log("found offer:D  "+file);
					// Fields are split on '-': index 0 is the leading "0", then item ID, amount,
					// price, seller, item name and type ID. Each field must be free of '-' and ','
					// for these indices to line up.
					string[] lineInfo = file.Split('-');
					MarketOffer offer = new MarketOffer(
						Convert.ToInt32(lineInfo[1]), //itemid
						Convert.ToInt32(lineInfo[2]), //amount
						Convert.ToInt32(lineInfo[3]), //price
						lineInfo[4], //seller name
						lineInfo[5], //item name
						Convert.ToInt32(lineInfo[6]), //item typeid
						connecter.playerCtrl.inventory.getItemIcon(Convert.ToInt32(lineInfo[6]) != 0 ? Convert.ToInt32(lineInfo[6]) : Convert.ToInt32(lineInfo[1])) //item icon
					);
					offers.Add(offer);
				}
				number++;
			}
			
		}
	}

	[RPC]
	public void loadItemTypeId(int id, string name) {
	}
	
	/// <summary>
	/// An answer of 1 means the server removed the offer. The item in buyingItem is then added to
	/// the inventory, the list is reloaded and a sound plays. An answer of 0 opens the already-sold
	/// dialog. Other values are ignored.
	/// </summary>
	[RPC]
	/**
		Receives a confirmation of buying, if the client gets it it adds the items
		if it doesn't then it shows a message witch explains the situation
	**/
	public void recieveBuyConfirmation(int a, string name) {
		
		if (connecter.playerCtrl.playerName == name) {
			waitingForBuyConfirmation = false;
			if (a == 1) {
				connecter.playerCtrl.inventory.items.Add(this.buyingItem);
				
				GetComponent<NetworkView>().RPC( "loadMarketOffers", RPCMode.Server, connecter.playerCtrl.playerName);
				this.buyingItem = null;
				
				this.connecter.soundCtrl.playSound(17, this.connecter.player.transform.position);
			} else if (a == 0) {
				showAlreadySold = true;
				this.buyingItem = null;
				GetComponent<NetworkView>().RPC( "loadMarketOffers", RPCMode.Server, connecter.playerCtrl.playerName);
			}
		}
	}
	
	[RPC]
	/**
		Removes an offer, if it can't be removed it sends back a confirmation
		to the client saying that the item is sold.
	**/
	public void removeMarketOffer(int id, int amount, int price, string name, string buyer) {
		// This runs on the server. The local array shadows the offers field, which is not touched
		// here.
		string[] offers = File.ReadAllLines("Market/Offers.txt");
		int linenumb = 0;
		bool success = false;
		foreach (string file in offers) { 
			if (file.StartsWith("0-"+id+"-"+amount+"-"+price+"-"+name+"-")) {
				offers[linenumb] = "-";
				File.WriteAllLines("Market/Offers.txt", offers);
				success = true;
				Debug.Log("found the line, searching for "+buyer);
				GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
				foreach (GameObject player in players) {
					Player playerCtrl =	(Player) player.GetComponent(typeof(Player));
					if (playerCtrl.playerName == buyer) {
						Debug.Log("Sending 1");
						// The confirmation goes through the buyer's own controller with
						// RPCMode.All. Every client receives it, and recieveBuyConfirmation keeps
						// it only where the name matches.
						playerCtrl.connecter.marketCtrl.GetComponent<NetworkView>().RPC("recieveBuyConfirmation", RPCMode.All, 1, buyer);
					} else {
						Debug.Log(playerCtrl.playerName);
					}
				}
				break;
			}
			linenumb++;
		}
		
		Debug.Log("not found it seems, buyer "+buyer);
		
		//Here the buyer didn't get it so we check among users to see one who is
		//currently logged in so we can alert it that the item it's gone.
		//If the user is not online we don't do anything
		GameObject[] playersd = GameObject.FindGameObjectsWithTag("Player");
		// If no line matched, an online buyer is told 0 so their client can show the already-sold
		// dialog. A buyer who is not online gets no message.
		foreach (GameObject player in playersd) {
			Player playerCtrl =	(Player) player.GetComponent(typeof(Player));
			if (playerCtrl.playerName == buyer) {
				if (!success) {
					Debug.Log("Sending 0");
					playerCtrl.connecter.marketCtrl.GetComponent<NetworkView>().RPC("recieveBuyConfirmation", RPCMode.All, 0, buyer);
				} else {
					Debug.Log("found");
				}
			} else {
				Debug.Log(playerCtrl.playerName);
			}
		}
	}

	[RPC]
	/**
		Posts a new offer
	**/
	public void addMarketOffer(string name, int id, int amount, int price, int typeid, string itemname) {
		string[] files = File.ReadAllLines("Market/Offers.txt");
		idCounter = Convert.ToInt32(files[0]);
		files[0] = ""+(idCounter+1);
		if (idCounter+1 >= files.Length) Array.Resize(ref files, idCounter+2);
		files[idCounter+1] = "0-"+id+"-"+amount+"-"+price+"-"+name+"-"+itemname+"-"+typeid;
		File.WriteAllLines("Market/Offers.txt", files);
	}
	
	/**
		Loads all the current offers
	**/
	[RPC]
	public void loadMarketOffers(string name) {
		//Read all the market offers so that we can send them to the client
		
		string fullFile = string.Empty;
		
		// Every line, including the counter and the "-" placeholders, is joined with a comma after
		// each one. For example, "3", "0-…", "-" become "3,0-…,-,". recieveOfferList undoes this
		// and filters the entries.
		string[] files = File.ReadAllLines("Market/Offers.txt");
		int numb = 0;
		foreach (string file in files) {
			fullFile = fullFile + file+",";
			numb++;
		}
		
		//Here we find the player wo requested it
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject player in players) {
			Player playerCtrl =	(Player) player.GetComponent(typeof(Player));
			// The reply goes only to the player object whose name matches the request. If that
			// player is not found among objects tagged "Player", nothing is sent.
			if (playerCtrl.playerName == name) {
				playerCtrl.connecter.marketCtrl.GetComponent<NetworkView>().RPC("recieveOfferList", RPCMode.All, fullFile, name);
			}
		}
	}
}
