/*
 * Draws the game's immediate-mode GUI on every OnGUI pass: a door fade that teleports the player
 * at full darkness, a level-up dialog, three skill XP bars with a floating gain popup, a vase
 * challenge counter, a side menu of tab buttons, the panel its flags select (battle picker, shop,
 * friends, quests, map or stats), a minimap and a fading notification. The button method switches
 * panels: it clears every panel flag, including ones owned by other components reached through
 * connecter, then sets one. Update toggles the menu with the R key, runs the vase challenge timer,
 * animates the battle menu slider and drops the market tab once the player leaves the stand.
 * Fields such as doorFadeIn, teleportCoords, showShop, quests and showLevelUpScreen are read or
 * reset here but never started, so they take effect only when set from outside this class. Start
 * must run first so connecter and marketstand are found before OnGUI or Update use them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menucontroller : MonoBehaviour {
	public Texture2D buttonIcon;
	public Texture2D buttonIconPressed;
	/// <summary>
	/// Indices 0 to 5 are drawn on the side menu, and index 5 serves both the friends and the quest
	/// buttons.
	/// </summary>
	public Texture2D[] menuicons;
	/// <summary>
	/// Indexed by skill number, with 0 for fury, 1 for assistance and 2 for protection, the same
	/// mapping addXp uses. It needs at least three entries.
	/// </summary>
	public Texture2D[] skillIcons;
	public GUISkin skin;
	public Connecter connecter;
	/// <summary>
	/// The last tab chosen through button, from 1 to 8. button(0) leaves it unchanged, so reopening
	/// the menu with button(buttonId) restores the same tab.
	/// </summary>
	public int buttonId;
	/// <summary>
	/// Shared by the battle, shop, friends, quest list and map scroll views, so switching panels
	/// keeps the previous offset.
	/// </summary>
	public Vector2 scrollPosition;
	public Vector2 scrollPosition2;
	/// <summary>
	/// Scroll state of the minimap view, kept apart from the panel scroll position.
	/// </summary>
	public Vector2 mapscrollPosition;
	public bool showStats;
	public GameObject marketstand;
	public bool showMenu;
	/// <summary>
	/// In this class only maps[0] is drawn, both in the map panel and in the minimap.
	/// </summary>
	public Texture2D[] maps;
	public Texture2D[] mapIcons;
	public Texture2D minimapFrame;
	public string itemprice;
	/// <summary>
	/// Filled by getShopItems and listed by the shop panel while showShop is non-zero.
	/// </summary>
	public List<Item> shopItems = new List<Item>();
	public bool showFriends;
	public string addFriendText;
	/// <summary>
	/// Starts with four fixed names from Start. The friends panel rebuilds it on every GUI event in
	/// online-first order.
	/// </summary>
	public List<string> friendsList = new List<string>();
	/// <summary>
	/// The subset of friendsList that getOnlineFriends found among the current player objects.
	/// </summary>
	public List<string> onlineFriends = new List<string>();
	public bool showQuestlog;
	/// <summary>
	/// Index into quests of the quest whose description is shown, or -1 when none is selected.
	/// </summary>
	public int selectedQuest;
	public bool showMap;
	/// <summary>
	/// Pan offset of the map panel texture. button(6) resets it to the origin.
	/// </summary>
	Vector2 mapPos;
	/// <summary>
	/// Extra pixels added to the 380 px map texture, clamped to -200 through 800.
	/// </summary>
	float mapZoom;
	/// <summary>
	/// Extra pixels added to the 1000 px minimap texture, changed in steps of 200 and clamped to
	/// -1000 through 1000.
	/// </summary>
	float minimapZoom;
	/// <summary>
	/// Cursor position minus mapPos, captured on mouse press so that dragging keeps the grabbed
	/// point under the cursor.
	/// </summary>
	Vector2 mapStartPos;
	/// <summary>
	/// Skill index (0 to 2) that receives full XP in addXp(int). secondXPfocus receives half, and
	/// the stats panel buttons keep the two from being equal.
	/// </summary>
	public int firstXPfocus;
	public int secondXPfocus;
	/// <summary>
	/// Amount and skill of the last gain, shown in the floating XP popup.
	/// </summary>
	public int xpGain;
	public int xpGainSkill;
	/// <summary>
	/// Set to 1 on each gain and reduced by 0.2 per second on repaint, so the popup fades over
	/// about five seconds. While it is positive, the XP bars also stay visible with the menu
	/// closed.
	/// </summary>
	public float xpGainTimer;
	/// <summary>
	/// Alpha of the black overlay during the door fade. It rises above 1, then falls below 0.
	/// </summary>
	public float screenDimmer;
	/// <summary>
	/// Position the player is moved to at the darkest point of the door fade.
	/// </summary>
	public Vector3 teleportCoords;
	/// <summary>
	/// Door fade state: 0 idle, 1 darkening, 2 brightening.
	/// </summary>
	public int doorFadeIn;
	/// <summary>
	/// 0 hides the shop. Any other value is the shop id passed to getShopName, and only 1 and 2
	/// have names.
	/// </summary>
	public int showShop;
	/// <summary>
	/// Phase reached per quest, indexed by quest id, with 0 meaning not started. Start allocates
	/// ten slots.
	/// </summary>
	public int[] quests;
	/// <summary>
	/// Seconds of notification left. notification sets it to 3 and OnGUI counts it down.
	/// </summary>
	public float notificationTimer;
	public string notificationText;
	public bool showBattleMenu;
	public int selectedBattle;
	public int selectedType;
	/// <summary>
	/// Horizontal offset of the battle menu's three 400 px pages at 0, -400 and -800. Update moves
	/// menusliderCurrent toward menusliderTarget. Direction 1 means the offset is falling and 0
	/// means it is rising; Update uses it to snap past overshoot.
	/// </summary>
	public float menusliderTarget;
	public float menusliderCurrent;
	public float menusliderDirection;
	public bool vasemateactive;
	public bool vaseChallengeStarted;
	public int vasesDestroyed;
	/// <summary>
	/// Challenge tier 1 to 3, which picks the gold reward in Update. The counter counts vases
	/// broken in the current challenge and the timer counts seconds left.
	/// </summary>
	public int vaseChallenge;
	public int vaseChallengeCounter;
	public float vaseChallengeTimer;
	/// <summary>
	/// Shows a dialog for the skill index in levelUpSkill, which must be 0 to 2 because it indexes
	/// skillIcons.
	/// </summary>
	public bool showLevelUpScreen;
	public int levelUpSkill;

	void Start () {
		// quests is created here, so code that writes phases into it must run after Start.
		quests = new int[10];
		selectedQuest = -1;
		buttonId = 1;
		// If no object named Connecter exists, Find returns null and calling GetComponent on it
		// throws here.
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		marketstand = GameObject.Find("Marketstandcollider");
		friendsList.Add("Voldemort");
		friendsList.Add("Your neighbor");
		friendsList.Add("Server");
		friendsList.Add("Kikkoman");
	}

	/// <summary>
	/// Hides every panel, including the inventory, spell list and market owned by other components,
	/// then opens only the one for i. With i equal to 0 everything stays closed and buttonId is
	/// kept. Any other unmatched value becomes buttonId but opens nothing. The side menu has no
	/// button for 5, although the case still opens the battle menu.
	/// </summary>
	public void button(int i) {
		// The click sound also plays for button(0), when Update closes the menu.
		connecter.soundCtrl.playSound(6,connecter.player.transform.position);
		connecter.playerCtrl.inventory.showInventory = false;
		connecter.playerCtrl.spellList.showSpellList = false;
		connecter.marketCtrl.showMarket = false;
		showBattleMenu = false;
		showStats = false;
		showMap = false;
		showFriends = false;
		showQuestlog = false;
		showShop = 0;
		if(i!=0){
			buttonId = i;
		}
		if(i==1){
			connecter.playerCtrl.inventory.showInventory = true;
		}
		else if(i==2){
			connecter.playerCtrl.spellList.showSpellList = true;
		}
		else if(i==3){
			showStats = true;
		}
		else if(i==4){
			connecter.marketCtrl.showMarket = true;
		}
		else if(i==5){
			showBattleMenu = true;
		}
		else if(i==6){
			showMap = true;
			// Opening the map always resets its zoom and pan.
			mapZoom = 0;
			mapPos = new Vector2(0,0);
		}
		else if(i==7){
			showFriends = true;
			// Online status is refreshed only when the tab opens or a friend is added, not on
			// every frame.
			getOnlineFriends();
		}
		else if(i==8){
			showQuestlog = true;
		}
	}

	/// <summary>
	/// Clears and refills shopItems through the item controller. Id 1 gives six items (10006 to
	/// 10011). Id 2 gives the 13 items 10001 to 10013 and then the 27 items 1 to 27, 40 in all. Any
	/// other id leaves the list empty. The shop panel only draws this list, so it must be filled
	/// before showShop is set.
	/// </summary>
	public void getShopItems(int id){
		shopItems.Clear();
		if(id==1){
			shopItems.Add(connecter.itemCtrl.createItem(10006));
			shopItems.Add(connecter.itemCtrl.createItem(10007));
			shopItems.Add(connecter.itemCtrl.createItem(10008));
			shopItems.Add(connecter.itemCtrl.createItem(10009));
			shopItems.Add(connecter.itemCtrl.createItem(10010));
			shopItems.Add(connecter.itemCtrl.createItem(10011));
		}
		if(id==2){
			for (int i=10001;i<10014;i++) {
				shopItems.Add(connecter.itemCtrl.createItem(i));
			}
			for (int i=1;i<28;i++){
				shopItems.Add(connecter.itemCtrl.createItem(i));
			}
		}
	}

	/// <summary>
	/// Title shown in the shop panel. Unknown ids give an empty title.
	/// </summary>
	public string getShopName(int id){
		if(id==1){
			return "Vendor buy's buy vendor shop shop";
		}
		if(id==2){
			return "The Has-It-All";
		}
		return string.Empty;
	}

	/// <summary>
	/// Rebuilds onlineFriends from scratch by scanning every object tagged Player and keeping those
	/// whose playerName exactly matches an entry in friendsList. Each tagged object is read through
	/// its Player component without a null check.
	/// </summary>
	public void getOnlineFriends(){
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		onlineFriends.Clear();
		foreach (GameObject p in players){
			Player pc = (Player)p.GetComponent(typeof(Player));
			if(friendsList.Contains(pc.playerName)){
				onlineFriends.Add(pc.playerName);
			}
		}
	}

	/// <summary>
	/// Records the gain for the popup, then sends the whole amount to the spell list skill picked
	/// by index (0 fury, 1 assistance, 2 protection). Any other index awards nothing, but it still
	/// becomes xpGainSkill, which OnGUI uses to index skillIcons.
	/// </summary>
	public void addXp(int amount, int skill){
		xpGain = amount;
		xpGainSkill = skill;
		xpGainTimer = 1;
		if(skill==0){
			connecter.playerCtrl.spellList.addXp("fury",amount);
		}
		if(skill==1){
			connecter.playerCtrl.spellList.addXp("assistance",amount);
		}
		if(skill==2){
			connecter.playerCtrl.spellList.addXp("protection",amount);
		}
	}

	/// <summary>
	/// Splits one gain between the two focus skills: the first gets the whole amount and the second
	/// gets half, rounded down by integer division. For example, 25 XP gives 25 to the first focus
	/// and 12 to the second.
	/// </summary>
	public void addXp(int amount){
		xpGain = amount;
		xpGainSkill = firstXPfocus;
		xpGainTimer = 1;
		if(firstXPfocus==0){
			connecter.playerCtrl.spellList.addXp("fury",amount);
		}
		if(firstXPfocus==1){
			connecter.playerCtrl.spellList.addXp("assistance",amount);
		}
		if(firstXPfocus==2){
			connecter.playerCtrl.spellList.addXp("protection",amount);
		}

		if(secondXPfocus==0){
			connecter.playerCtrl.spellList.addXp("fury",amount/2);
		}
		if(secondXPfocus==1){
			connecter.playerCtrl.spellList.addXp("assistance",amount/2);
		}
		if(secondXPfocus==2){
			connecter.playerCtrl.spellList.addXp("protection",amount/2);
		}
	}

	/// <summary>
	/// Only quest ids 0 and 1 have names. Any other id returns the placeholder "???".
	/// </summary>
	public string getQuestName(int id){
		if(id==0){
			return "Find barber lol";
		}
		if(id==1){
			return "Practice ur skillz l0l";
		}
		return "???";
	}

	/// <summary>
	/// Only quest 0 has text, for phases 1 to 3. Every other id or phase returns "???".
	/// </summary>
	public string getQuestDescription(int id, int phase){
		if(id==0){
			if(phase==1){
				return "Go find the barber loloGo find the barber loloGo find the barber loloGo find the barber loloGo find the barber loloGo find the barber loloGo find the barber loloGo find the barber loloGo find the barber loloGo find the barber lolo";
			}
			if(phase==2){
				return "u found the barber xDDD   u found the barber xDDD   u found the barber xDDD   u found the barber xDDD   u found the barber xDDD   u found the barber xDDD   u found the barber xDDD   u found the barber xDDD   u found the barber xDDD   ";
			}
			if(phase==3){
				return "lol quest done xD";
			}
			return "???";
		}
		return "???";
	}

	/// <summary>
	/// Replaces any notification still showing and restarts its three-second fade.
	/// </summary>
	public void notification (string tx){
		notificationText = tx;
		notificationTimer = 3;
	}

	/// <summary>
	/// Unity calls OnGUI several times per frame, once for each layout, repaint and input event.
	/// Controls are rebuilt on every call, and the time-based fades advance only on Repaint so that
	/// their speed does not depend on how many events arrive.
	/// </summary>
	void OnGUI(){
		GUI.skin = skin;
		if(doorFadeIn!=0){
			// At 0.5 per second the fade takes about two seconds each way. Once the overlay passes
			// full opacity, the player is moved to teleportCoords and movement is re-enabled while
			// the screen is black. Then state 2 fades back until screenDimmer drops below 0.
			if(doorFadeIn==1){
				if(Event.current.type == EventType.Repaint)screenDimmer += 0.5f * Time.deltaTime;
				GUI.color = new Color(0,0,0,screenDimmer);
				if(screenDimmer>1){
					doorFadeIn = 2;
					connecter.playerCtrl.transform.position = teleportCoords;
					connecter.playerCtrl.characterMovement.enabled = true;
				}
			}
			if(doorFadeIn==2){
				if(Event.current.type == EventType.Repaint)screenDimmer -= 0.5f * Time.deltaTime;
				GUI.color = new Color(0,0,0,screenDimmer);
				if(screenDimmer<0)doorFadeIn = 0;
			}
			// The full-screen box takes its alpha from GUI.color. Resetting the color to white
			// afterward keeps the controls drawn later opaque.
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),string.Empty,skin.GetStyle("Completelyblack"));
			GUI.color = Color.white;
		}

		if(showLevelUpScreen){
			// A centered 256 by 156 dialog. It stays open until Okay is pressed, which also locks
			// the cursor again.
			GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125-30,256,156),string.Empty,skin.GetStyle("Loginbg"));
			GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125-30,256,156),string.Empty,skin.GetStyle("Loginbg"));
			GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125-30,256,156),string.Empty,skin.GetStyle("Loginbg"));

			GUI.DrawTexture(new Rect(Screen.width/2-125+128-17,Screen.height/2-125-20,35,35),skillIcons[levelUpSkill]);
			if(levelUpSkill==0){
				GUI.Label(new Rect(Screen.width/2-125+10,Screen.height/2-125+10,246,126),"Your knowledge in Fury has increased, it is now level " + connecter.playerCtrl.spellList.furyLevel + ".");
			}
			if(levelUpSkill==1){
				GUI.Label(new Rect(Screen.width/2-125+10,Screen.height/2-125+10,246,126),"Your knowledge in Assistance has increased, it is now level " + connecter.playerCtrl.spellList.assistanceLevel + ".");
			}
			if(levelUpSkill==2){
				GUI.Label(new Rect(Screen.width/2-125+10,Screen.height/2-125+10,246,126),"Your knowledge in Protection has increased, it is now level " + connecter.playerCtrl.spellList.protectionLevel + ".");
			}

			if(GUI.Button(new Rect(Screen.width/2+3-59,Screen.height/2-125+85,118,32),"Okay")){
				showLevelUpScreen = false;
				connecter.playerCtrl.cameraCtrl.lockCursor = true;
			}
		}

		// The three XP bars show while a gain popup is still fading or while the menu is open.
		if(xpGainTimer>0 || showMenu){
			GUI.DrawTexture(new Rect(110,Screen.height-200,25,25), skillIcons[0]);
			GUI.DrawTexture(new Rect(110,Screen.height-200+45,25,25), skillIcons[1]);
			GUI.DrawTexture(new Rect(110,Screen.height-200+90,25,25), skillIcons[2]);
			// The 100% and 50% labels sit 45 px apart by focus index, so each one lines up with
			// its skill's icon row.
			GUI.Label(new Rect(140,Screen.height-200+45*firstXPfocus,200,25),"100%");
			GUI.Label(new Rect(140,Screen.height-200+45*secondXPfocus,200,25),"50%");
			GUI.Box(new Rect(64,Screen.height-153+25,119,14),string.Empty,skin.GetStyle("XPbar"));
			// Lowering the level for one call makes getNextLevelXp return the threshold at which
			// the current level began. The level must be restored immediately, before the next
			// getNextLevelXp call reads it.
			connecter.playerCtrl.spellList.assistanceLevel--;
			int previousLevelxp = connecter.playerCtrl.spellList.getNextLevelXp("assistance");
			connecter.playerCtrl.spellList.assistanceLevel++;
			// Fill width is 96 px times progress through the current level. For example, a
			// threshold of 100, a next level at 200 and 150 XP give 96*50/100 = 48 px. The
			// division is integer, so the width is truncated.
			GUI.Box(new Rect(77,Screen.height-150+25,96 * (connecter.playerCtrl.spellList.assistanceXP - previousLevelxp)/(connecter.playerCtrl.spellList.getNextLevelXp("assistance")-previousLevelxp),6),string.Empty,skin.GetStyle("Blue"));
			GUI.Box(new Rect(77,Screen.height-150+25,96,6),string.Empty,skin.GetStyle("XPbarglass"));
			GUI.Box(new Rect(64,Screen.height-153+68,119,14),string.Empty,skin.GetStyle("XPbar"));
			connecter.playerCtrl.spellList.protectionLevel--;
			previousLevelxp = connecter.playerCtrl.spellList.getNextLevelXp("protection");
			connecter.playerCtrl.spellList.protectionLevel++;
			GUI.Box(new Rect(77,Screen.height-150+68,96 * (connecter.playerCtrl.spellList.protectionXP - previousLevelxp)/(connecter.playerCtrl.spellList.getNextLevelXp("protection")-previousLevelxp),6),string.Empty,skin.GetStyle("Blue"));
			GUI.Box(new Rect(77,Screen.height-150+68,96,6),string.Empty,skin.GetStyle("XPbarglass"));
			GUI.Box(new Rect(64,Screen.height-153-18,119,14),string.Empty,skin.GetStyle("XPbar"));
			connecter.playerCtrl.spellList.furyLevel--;
			previousLevelxp = connecter.playerCtrl.spellList.getNextLevelXp("fury");
			connecter.playerCtrl.spellList.furyLevel++;
			GUI.Box(new Rect(77,Screen.height-150-18,96 * (connecter.playerCtrl.spellList.furyXP - previousLevelxp)/(connecter.playerCtrl.spellList.getNextLevelXp("fury")-previousLevelxp),6),string.Empty,skin.GetStyle("Blue"));
			GUI.Box(new Rect(77,Screen.height-150-18,96,6),string.Empty,skin.GetStyle("XPbarglass"));
			// As the timer falls from 1 to 0, the popup's alpha falls with it and its y offset
			// goes from -10 to -150, so it rises 140 px while fading.
			if(Event.current.type == EventType.Repaint)xpGainTimer = xpGainTimer - 0.2f * Time.deltaTime;
			GUI.color = new Color(1,1,1,xpGainTimer);
			GUI.DrawTexture(new Rect(190,Screen.height-68+15+xpGainTimer*140-150,25,25), skillIcons[xpGainSkill]);
			GUI.Label(new Rect(220,Screen.height-55+xpGainTimer*140-150,200,25),"+"+xpGain+" xp");
			GUI.color = Color.white;
		}

		if(vasemateactive){
			GUI.Box(new Rect(10,125,200,260),"Vasemate 2000",skin.GetStyle("Defaultwindowbg"));
			GUI.Label(new Rect(20,160,200,260),"Total vases destroyed: " + vasesDestroyed);
			if(vaseChallenge!=0){
				GUI.Label(new Rect(20,190,200,260),"Vase challenge!");
				GUI.Label(new Rect(20,220,200,260),"Time: " + vaseChallengeTimer);
				// Five vases finish a challenge, matching the counter > 4 check in Update.
				GUI.Label(new Rect(20,250,200,260),"Vases left: " + (5 - vaseChallengeCounter));
			}
		}

		if(showMenu){
			// Seven tabs stacked 50 px apart. Each draws a background, an icon, an invisible
			// button that calls button with its tab id, and a pressed overlay when buttonId
			// matches.
			GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280,71,45),buttonIcon);
			GUI.DrawTexture(new Rect(Screen.width/2+195+10,Screen.height/2-280+8,30,30),menuicons[0]);
			if(GUI.Button(new Rect(Screen.width/2+195,Screen.height/2-280,71,45),string.Empty,skin.GetStyle("buttonnobg"))) button(1);
			if(buttonId==1)GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280,71,45),buttonIconPressed);
			GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+50,71,45),buttonIcon);
			GUI.DrawTexture(new Rect(Screen.width/2+195+10,Screen.height/2-280+50+8,30,30),menuicons[1]);
			if(GUI.Button(new Rect(Screen.width/2+195,Screen.height/2-280+50,71,45),string.Empty,skin.GetStyle("buttonnobg"))) button(2);
			if(buttonId==2)GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+50,71,45),buttonIconPressed);
			GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+100,71,45),buttonIcon);
			GUI.DrawTexture(new Rect(Screen.width/2+195+10,Screen.height/2-280+100+8,30,30),menuicons[2]);
			if(GUI.Button(new Rect(Screen.width/2+195,Screen.height/2-280+100,71,45),string.Empty,skin.GetStyle("buttonnobg"))) button(3);
			if(buttonId==3)GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+100,71,45),buttonIconPressed);
			GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+150,71,45),buttonIcon);
			GUI.DrawTexture(new Rect(Screen.width/2+195+10,Screen.height/2-280+150+8,30,30),menuicons[3]);
			if(GUI.Button(new Rect(Screen.width/2+195,Screen.height/2-280+150,71,45),string.Empty,skin.GetStyle("buttonnobg"))){
				// The market tab opens only when the player's position lies inside the stand
				// collider's bounds. Otherwise a chat message is sent instead.
				Bounds bounds = marketstand.GetComponent<Collider>().bounds;
				if(bounds.Contains(connecter.player.transform.position)) button(4);
				else connecter.playerCtrl.tagCtrl.sendChatMessage("The market tab is only accessible on the kakkamarket stand");
			}
			// The pressed overlay is also drawn whenever the player is outside the stand, so the
			// tab looks unavailable there.
			if(buttonId==4 || !marketstand.GetComponent<Collider>().bounds.Contains(connecter.player.transform.position))GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+150,71,45),buttonIconPressed);
			GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+200,71,45),buttonIcon);
			GUI.DrawTexture(new Rect(Screen.width/2+195+10,Screen.height/2-280+200+8,30,30),menuicons[4]);
			if(GUI.Button(new Rect(Screen.width/2+195,Screen.height/2-280+200,71,45),string.Empty,skin.GetStyle("buttonnobg"))) button(6);
			if(buttonId==6)GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+200,71,45),buttonIconPressed);
			GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+250,71,45),buttonIcon);
			GUI.DrawTexture(new Rect(Screen.width/2+195+10,Screen.height/2-280+250+8,30,30),menuicons[5]);
			if(GUI.Button(new Rect(Screen.width/2+195,Screen.height/2-280+250,71,45),string.Empty,skin.GetStyle("buttonnobg"))) button(7);
			if(buttonId==7)GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+250,71,45),buttonIconPressed);
			GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+300,71,45),buttonIcon);
			GUI.DrawTexture(new Rect(Screen.width/2+195+10,Screen.height/2-280+300+8,30,30),menuicons[5]);
			if(GUI.Button(new Rect(Screen.width/2+195,Screen.height/2-280+300,71,45),string.Empty,skin.GetStyle("buttonnobg"))) button(8);
			if(buttonId==8)GUI.DrawTexture(new Rect(Screen.width/2+195,Screen.height/2-280+300,71,45),buttonIconPressed);
		}

		if(showBattleMenu){
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), string.Empty, skin.GetStyle("Defaultwindowbg"));
			// All three pages are drawn every time at x offsets 0, 400 and 800 plus
			// menusliderCurrent. Moving the slider target to -400 or -800 scrolls page two or
			// three into the 400 px window.
			scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), scrollPosition, new Rect(0,0,0, 800));
			GUI.Label(new Rect(0+menusliderCurrent,10,400,30), "Pick a battlefield", skin.GetStyle("windowtitle"));

			GUI.Label(new Rect(0+56+menusliderCurrent,50,285,136), "joouhg", skin.GetStyle("NPCinfowindow"));
			GUI.DrawTexture(new Rect(0+50+menusliderCurrent,50+8,300,120),connecter.mapAvatars[0]);
			// Picking the battlefield slides to page two and records the choice.
			if(GUI.Button(new Rect(0+50+menusliderCurrent,50+8,300,120), string.Empty, skin.GetStyle("buttonnobg"))){
				menusliderTarget = -400;
				menusliderDirection = 1;
				selectedBattle = 1;
			}
			// Return on page one closes the battle menu and gives back movement, camera control
			// and the locked cursor, and turns off every NPC camera.
			if(GUI.Button(new Rect(0+10+menusliderCurrent,10,80,30),"Return")){
				menusliderTarget = 0;
				menusliderDirection = 0;
				selectedType = 0;
				connecter.menuCtrl.showBattleMenu = false;
				connecter.playerCtrl.characterMovement.enabled = true;
				connecter.playerCtrl.cinematics = false;
				connecter.playerCtrl.cameraCtrl.lockCursor = true;
				foreach(GameObject cameraa in connecter.npcCameras){
					cameraa.GetComponent<Camera>().enabled = false;
				}
				selectedBattle = 0;
			}

			// Return on page two slides back to page one and clears both selections.
			if(GUI.Button(new Rect(0+10+menusliderCurrent+400,10,80,30),"Return")){
				menusliderTarget = 0;
				menusliderDirection = 0;
				selectedType = 0;
				selectedBattle = 0;
			}
			GUI.Label(new Rect(0+menusliderCurrent+400,10,400,30), "Select a type", skin.GetStyle("windowtitle"));
			GUI.Label(new Rect(0+56+menusliderCurrent+400,50,285,106), string.Empty, skin.GetStyle("NPCinfowindow"));
			GUI.DrawTexture(new Rect(0+50+menusliderCurrent+400,50+8,300,90),connecter.mapAvatars[1]);
			GUI.Label(new Rect(0+56+menusliderCurrent+400,25,285,106), "S O L O", skin.GetStyle("windowtitle"));
			// SOLO records type 1 and slides to the opponent page.
			if(GUI.Button(new Rect(0+50+menusliderCurrent+400,50+8,300,90), string.Empty, skin.GetStyle("buttonnobg"))){
				selectedType = 1;
				menusliderTarget = -800;
				menusliderDirection = 1;
			}
			GUI.Label(new Rect(0+56+menusliderCurrent+400,160,285,106), string.Empty, skin.GetStyle("NPCinfowindow"));
			GUI.DrawTexture(new Rect(0+50+menusliderCurrent+400,160+8,300,90),connecter.mapAvatars[1]);
			GUI.Label(new Rect(0+56+menusliderCurrent+400,135,285,106), "D U O", skin.GetStyle("windowtitle"));
			if(GUI.Button(new Rect(0+50+menusliderCurrent+400,160+8,300,90), string.Empty, skin.GetStyle("buttonnobg"))){

			}
			GUI.Label(new Rect(0+56+menusliderCurrent+400,270,285,106), string.Empty, skin.GetStyle("NPCinfowindow"));
			GUI.DrawTexture(new Rect(0+50+menusliderCurrent+400,270+8,300,90),connecter.mapAvatars[1]);
			GUI.Label(new Rect(0+56+menusliderCurrent+400,245,285,106), "FREE FOR ALL", skin.GetStyle("windowtitle"));
			if(GUI.Button(new Rect(0+50+menusliderCurrent+400,270+8,300,90), string.Empty, skin.GetStyle("buttonnobg"))){

			}

			// Return on page three slides back to the type page.
			if(GUI.Button(new Rect(0+10+menusliderCurrent+800,10,80,30),"Return")){
				menusliderTarget = -400;
				menusliderDirection = 0;
				selectedType = 0;
			}
			GUI.Label(new Rect(0+menusliderCurrent+800,10,400,30), "Select an opponent", skin.GetStyle("windowtitle"));

			GUI.EndScrollView();
		}

		if(showShop!=0){
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), string.Empty, skin.GetStyle("Defaultwindowbg"));
			// Closing gives back movement, the cursor lock and the main camera, and turns off NPC
			// cameras. Update's R-key branch repeats these steps, so the two must be kept alike.
			if(GUI.Button(new Rect(Screen.width/2-200+3,Screen.height/2-280+5,60,22),"Close")){
				showShop = 0;
				connecter.playerCtrl.characterMovement.enabled = true;
				connecter.playerCtrl.cinematics = false;
				connecter.playerCtrl.cameraCtrl.lockCursor = true;
				connecter.playerCtrl.cameraCtrl.GetComponent<Camera>().enabled = true;
				foreach(GameObject cameraa in connecter.npcCameras){
					cameraa.GetComponent<Camera>().enabled = false;
				}
			}
			GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-280+5,400,50), "" + getShopName(showShop), skin.GetStyle("windowtitle"));
			GUI.Label(new Rect(Screen.width/2-200+30,Screen.height/2-280+50,400,50), "Your gold:" + connecter.playerCtrl.money);
			// Rows are 65 px apart inside a view whose content height grows by 100 px per item.
			scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2-200,Screen.height/2-200,390,420), scrollPosition, new Rect(0,0,0, 60+shopItems.Count*100));
			int ypos = 0;
			foreach(Item item in shopItems){
				GUI.Label(new Rect(25,0+65*ypos,285,60),item.itemName + ", <color=#ffa500ff>" + connecter.playerCtrl.inventory.getItemPrice(item.itemID) + "g</color>", skin.GetStyle("NPCinfowindow"));
				// The icon comes from itemtypeID when it is non-zero, otherwise from itemID. The
				// price always comes from itemID.
				if(item.itemtypeID!=0){
					GUI.DrawTexture(new Rect(20,0+65*ypos,55,55),connecter.playerCtrl.inventory.getItemIcon(item.itemtypeID));
				}else{
					GUI.DrawTexture(new Rect(20,0+65*ypos,55,55),connecter.playerCtrl.inventory.getItemIcon(item.itemID));
				}
				// Items the player cannot afford get a second label drawn over the first, with the
				// price in dark red.
				if(connecter.playerCtrl.money < connecter.playerCtrl.inventory.getItemPrice(item.itemID)){
					GUI.Label(new Rect(25,0+65*ypos,285,60),item.itemName + ",<color=#800000ff> " + connecter.playerCtrl.inventory.getItemPrice(item.itemID) + "g</color>", skin.GetStyle("NPCinfowindow"));
					GUI.Label(new Rect(25,0+65*ypos,285,60),string.Empty, skin.GetStyle("NPCinfowindow"));
				}
				// Because of short-circuit evaluation, the Buy button is created only when the
				// item is affordable. A purchase deducts the price, plays a sound and adds the
				// item to the inventory using the same itemtypeID/itemID choice as the icon.
				if(connecter.playerCtrl.money >= connecter.playerCtrl.inventory.getItemPrice(item.itemID) && GUI.Button(new Rect(320,15+65*ypos,60,30),"Buy")){
					connecter.playerCtrl.money -= connecter.playerCtrl.inventory.getItemPrice(item.itemID);
					connecter.soundCtrl.playSound(17,connecter.player.transform.position);
					if(item.itemtypeID!=0){
						connecter.playerCtrl.inventory.createItem(item.itemtypeID);
					}else{
						connecter.playerCtrl.inventory.createItem(item.itemID);
					}
					connecter.playerCtrl.tagCtrl.sendChatMessage(item.itemName + " bought for " + connecter.playerCtrl.inventory.getItemPrice(item.itemID) + ".");
					notification(item.itemName +  " bought for "+connecter.playerCtrl.inventory.getItemPrice(item.itemID)+".");
				}
				ypos++;
			}
			GUI.EndScrollView();
		}

		if(showFriends){
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), string.Empty, skin.GetStyle("Defaultwindowbg"));
			GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-280+5,400,50), "Friends", skin.GetStyle("windowtitle"));
			GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-280+25,400,50), onlineFriends.Count + "/" + friendsList.Count + " online", skin.GetStyle("windowtitle"));
			// The text field accepts at most 15 characters.
			addFriendText = GUI.TextField(new Rect(Screen.width/2-200+10,Screen.height/2-280+160,200,35), addFriendText, 15);
			if(GUI.Button(new Rect(Screen.width/2-200+210,Screen.height/2-280+160,90,35),"Add friend")){
				// The typed text is appended as it is, then the field is cleared and online status
				// is refreshed.
				friendsList.Add(addFriendText);
				addFriendText = string.Empty;
				getOnlineFriends();
			}
			scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2-200,Screen.height/2-200+120,390,300), scrollPosition, new Rect(0,0,0, 25*friendsList.Count+20));
			int ypos = 0;
			// friendsList cannot be changed while it is being enumerated, so this pass sorts names
			// into an online list and an offline list, then replaces friendsList with the online
			// names followed by the offline ones. For example, [A, B, C] with B online becomes [B,
			// A, C]. Pressing x on A removes it from its partition, leaving [B, C].
			List<string> safeList = new List<string>();
			List<string> tempList = new List<string>();
			foreach(string a in friendsList){
				if(ypos%2==0){
					GUI.Box(new Rect(10,10+25*ypos,300,25), string.Empty, skin.GetStyle("Transparentwhite"));
				}
				GUI.Label(new Rect(10,10+25*ypos,300,25), "" + a);
				if(onlineFriends.Contains(a)){
					safeList.Add(a);
					GUI.Label (new Rect(210,15+25*ypos,80,25),"Online", skin.GetStyle("Inventory_itemstatsgreen"));
					if(GUI.Button(new Rect(330, 10+25*ypos, 50, 25),"x")){
						safeList.Remove(a);
					}
					if(GUI.Button(new Rect(280, 10+25*ypos, 50, 25),"PM")){

					}
				}else{
					tempList.Add(a);
					GUI.Label (new Rect(210,15+25*ypos,80,25),"<color=#ff0000ff>Offline</color>", skin.GetStyle("Inventory_itemstatsgreen"));
					if(GUI.Button(new Rect(330, 10+25*ypos, 50, 25),"x")){
						tempList.Remove(a);
					}
				}
				ypos++;
			}
			safeList.AddRange(tempList);
			friendsList = safeList;
			GUI.EndScrollView();
		}

		if(showQuestlog){
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), string.Empty, skin.GetStyle("Defaultwindowbg"));
			GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-280+5,400,50), "Quests", skin.GetStyle("windowtitle"));
			// Counts started quests (phase above 0) to size the scroll content.
			int fixedhangelista = 0;
			foreach(int i in quests){
				if(i > 0){
					fixedhangelista++;
				}
			}
			scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2-200,Screen.height/2-200,390,150), scrollPosition, new Rect(0,0,0, 500+fixedhangelista));
			// hangelista counts the unstarted quests skipped so far, so j - hangelista is the row
			// of each listed quest. For example, with phases [0, 2, 1] quest 1 goes to row 0 at y
			// 10 with a stripe and quest 2 to row 1 at y 35. Clicking a row selects that quest's
			// index.
			int j = 0, hangelista = 0;
			foreach(int i in quests){
				if(i > 0){
					if((j-hangelista)%2==0){
						GUI.Box(new Rect(10,10+25*j-25*hangelista,390,25), string.Empty, skin.GetStyle("Transparentwhite"));
					}
					GUI.Label(new Rect(10,10+25*j-25*hangelista,300,25), "" + getQuestName(j));
					if(GUI.Button(new Rect(10,10+25*j-25*hangelista,300,25),string.Empty, skin.GetStyle("buttonnobg"))){selectedQuest = j;}
				}else{
					hangelista++;
				}
				j++;
			}
			GUI.EndScrollView();
			GUI.Box(new Rect(Screen.width/2-200+25,Screen.height/2-280+285,330,220),string.Empty,skin.GetStyle("NPCinfowindow"));
			if(selectedQuest!=-1){
				GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-280+250,400,50), "" + getQuestName(selectedQuest), skin.GetStyle("windowtitle"));
				scrollPosition2 = GUI.BeginScrollView(new Rect(Screen.width/2-200+10,Screen.height/2-200+220,380,190), scrollPosition2, new Rect(0,0,0,500));
				string description = string.Empty;
				// Builds the description from the current phase down to 1, newest part first. A
				// quest at phase 2 lists Part 2, then Part 1.
				for(int i = quests[selectedQuest];i>0;i--){
					description = description + "Part " + i + ":\n" + getQuestDescription(selectedQuest, i) + "\n\n";
				}
				GUI.Label(new Rect(10,0,340,500),""+description);
				GUI.EndScrollView();
			}
		}

		if(showMap){
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), string.Empty, skin.GetStyle("Defaultwindowbg"));
			GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-280+5,400,50), "Map", skin.GetStyle("windowtitle"));
			scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2-200+10,Screen.height/2-200+40,380,380), scrollPosition, new Rect(0,0,0, 380));
			GUI.DrawTexture(new Rect(mapPos.x,mapPos.y,380+mapZoom,380+mapZoom),maps[0]);
			GUI.EndScrollView();

			// Each wheel step changes the texture size by 100 times the axis value and moves it
			// up-left by half that, so the center stays put. For example, 0.1 adds 10 px and
			// shifts the map by (-5, -5). At either clamp, the position is not shifted.
			mapZoom += Input.GetAxis("Mouse ScrollWheel")*100;
			if(mapZoom<-200)mapZoom = -200;
			else if(mapZoom>800)mapZoom = 800;
			else mapPos = mapPos - new Vector2(Input.GetAxis("Mouse ScrollWheel")*50,Input.GetAxis("Mouse ScrollWheel")*50);

			// On press, the cursor minus mapPos is stored. While the button is held, mapPos
			// becomes cursor minus that value, so the grabbed point follows the mouse.
			if(Input.GetMouseButtonDown(0))mapStartPos = Event.current.mousePosition - mapPos;
			if(Input.GetMouseButton(0))
				mapPos = -new Vector2(mapStartPos.x-Event.current.mousePosition.x,mapStartPos.y-Event.current.mousePosition.y);
		}

		if(showStats){
			// The level sum is divided as integers before RoundToInt, so the average is truncated.
			// For example, levels 3, 4 and 4 give 11 / 3 = 3.
			int averageLevel = Mathf.RoundToInt((connecter.playerCtrl.spellList.furyLevel+connecter.playerCtrl.spellList.assistanceLevel+connecter.playerCtrl.spellList.protectionLevel)/3);
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), string.Empty, skin.GetStyle("Defaultwindowbg"));
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), string.Empty, skin.GetStyle("Defaultwindowbg"));
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), string.Empty, skin.GetStyle("Defaultwindowbg"));
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-280,400,512), string.Empty, skin.GetStyle("Defaultwindowbg"));
			GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-280,400,30),"Characteristics - " + connecter.playerCtrl.playerName + " Lv "+averageLevel, skin.GetStyle("windowtitle"));
			string firstFocusName = string.Empty;
			string secondFocusName = string.Empty;
			if(firstXPfocus == 0)firstFocusName = "Fury 100%";
			if(firstXPfocus == 2)firstFocusName = "Protection 100%";
			if(firstXPfocus == 1)firstFocusName = "Assistance 100%";
			if(secondXPfocus == 0)secondFocusName = "Fury 50%";
			if(secondXPfocus == 2)secondFocusName = "Protection 50%";
			if(secondXPfocus == 1)secondFocusName = "Assistance 50%";
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+40,400,30),"Focusing XP on:", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+25,Screen.height/2-280+60,400,30),"•  " + firstFocusName, skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+25,Screen.height/2-280+80,400,30),"•  " + secondFocusName, skin.GetStyle("wordexplanation"));
			// Advances the first focus, wraps from 3 to 0, and skips the value held by the second
			// focus. With first 0 and second 1, a click gives 2. With first 2 and second 0, it
			// wraps to 0, skips it, and gives 1.
			if(GUI.Button(new Rect(Screen.width/2-200+200,Screen.height/2-280+55,25,20),">")){
				firstXPfocus++;
				if(firstXPfocus>2){firstXPfocus=0;}
				if(firstXPfocus==secondXPfocus){firstXPfocus++;}
				if(firstXPfocus>2){firstXPfocus=0;}
			}
			// Same cycling for the second focus, skipping the first focus's value.
			if(GUI.Button(new Rect(Screen.width/2-200+200,Screen.height/2-280+80,25,20),">")){
				secondXPfocus++;
				if(secondXPfocus>2){secondXPfocus=0;}
				if(secondXPfocus==firstXPfocus){secondXPfocus++;}
				if(secondXPfocus>2){secondXPfocus=0;}
			}
			GUI.Box(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+20,377,20),string.Empty, skin.GetStyle("Transparentwhite"));
			GUI.Box(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+60,377,20),string.Empty, skin.GetStyle("Transparentwhite"));
			GUI.Box(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+100,377,20),string.Empty, skin.GetStyle("Transparentwhite"));
			GUI.Box(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+140,377,20),string.Empty, skin.GetStyle("Transparentwhite"));
			GUI.Box(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+180,377,20),string.Empty, skin.GetStyle("Transparentwhite"));
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+20,400,22),"Knowledge of Fury <color=#00ff00ff>"+connecter.playerCtrl.spellList.furyLevel + "</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+40,400,30),"Knowledge of Protection <color=#00ff00ff>"+connecter.playerCtrl.spellList.protectionLevel + "</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+60,400,30),"Knowledge of Assistance <color=#00ff00ff>"+connecter.playerCtrl.spellList.assistanceLevel + "</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+100,400,30),"Health "+connecter.playerCtrl.maxHealth + "<color=#00ff00ff> + " + connecter.playerCtrl.healthBonus + "</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+120,400,30),"Damage bonus "+connecter.playerCtrl.damage + "<color=#00ff00ff> + " + connecter.playerCtrl.damageBonus + "</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+140,400,30),"Speed bonus "+connecter.playerCtrl.movementSpeed + "<color=#00ff00ff> + " + connecter.playerCtrl.movementSpeedBonus + "</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+160,400,30),"Stability "+connecter.playerCtrl.stability + "<color=#00ff00ff> + " + connecter.playerCtrl.stabilityBonus + "</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+180,400,30),"Cooldown reduction "+connecter.playerCtrl.cooldown + "<color=#00ff00ff> + " + connecter.playerCtrl.cooldownBonus + "</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2-200+15,Screen.height/2-280+110+200,400,30),"Defence "+connecter.playerCtrl.defence +"<color=#00ff00ff> + " + connecter.playerCtrl.defenceBonus + "</color>", skin.GetStyle("wordexplanation"));
			// The right-hand column shows each stat's base plus its bonus. Cooldown and defence
			// are shown as percentages.
			GUI.Label(new Rect(Screen.width/2+140,Screen.height/2-280+110+100,30,30),"<color=#00ff00ff>= "+(connecter.playerCtrl.maxHealth + connecter.playerCtrl.healthBonus)+"</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2+140,Screen.height/2-280+110+120,30,30),"<color=#00ff00ff>= "+(connecter.playerCtrl.damage + connecter.playerCtrl.damageBonus)+"</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2+140,Screen.height/2-280+110+140,30,30),"<color=#00ff00ff>= "+(connecter.playerCtrl.movementSpeed + connecter.playerCtrl.movementSpeedBonus)+"</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2+140,Screen.height/2-280+110+160,30,30),"<color=#00ff00ff>= "+(connecter.playerCtrl.stability + connecter.playerCtrl.stabilityBonus)+"</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2+140,Screen.height/2-280+110+180,30,30),"<color=#00ff00ff>= "+(connecter.playerCtrl.cooldown + connecter.playerCtrl.cooldownBonus) + "%</color>", skin.GetStyle("wordexplanation"));
			GUI.Label(new Rect(Screen.width/2+140,Screen.height/2-280+110+200,30,30),"<color=#00ff00ff>= "+(connecter.playerCtrl.defence + connecter.playerCtrl.defenceBonus) + "%</color>", skin.GetStyle("wordexplanation"));
		}
		if(connecter.playerCtrl!=null){
			mapscrollPosition = GUI.BeginScrollView(new Rect(Screen.width-221,10,211,219),mapscrollPosition,new Rect(0,0,0,219));
			// The texture is 1000 + minimapZoom px square and is placed so the player's x and z
			// land on the pivot at (105, 109). It shifts one full texture width for every 300
			// world units along x (leftward as x grows) and one full height along z (downward as z
			// grows).
			GUI.DrawTexture(new Rect(-(connecter.playerCtrl.transform.position.x-(-543.39f))/300 * (1000+minimapZoom) +105,(connecter.playerCtrl.transform.position.z-(-93.69f))/300 * (1000+minimapZoom) - 1000 +109-minimapZoom,1000+minimapZoom,1000+minimapZoom),maps[0]);
			GUI.DrawTexture(new Rect(0,0,211,219),minimapFrame);
			if(GUI.Button(new Rect(0,0,25,12),"+")){
				minimapZoom +=200;
				if(minimapZoom>1000)minimapZoom=1000;
			}
			if(GUI.Button(new Rect(0,30,25,12),"-")){
				minimapZoom -=200;
				if(minimapZoom<-1000)minimapZoom=-1000;
			}
			float rotation = connecter.playerCtrl.transform.eulerAngles.y-45;
			// The player marker turns by the yaw minus 45 degrees about the pivot. Its rect puts
			// its bottom-left corner on the pivot. Rotating back by the same angle restores the
			// GUI matrix for everything drawn after it.
			GUIUtility.RotateAroundPivot(rotation, new Vector2(105,109));
			GUI.DrawTexture(new Rect(105,79,30,30),mapIcons[0]);
			GUIUtility.RotateAroundPivot(-rotation, new Vector2(105,109));
			GUI.EndScrollView();
		}

		// The notification's alpha falls from 1 to 0 over three seconds and its y offset from 30
		// px to 0, so it drifts up while fading. The previous GUI color is saved and restored
		// around the label.
		if(notificationTimer>0){
			notificationTimer -= 1 * Time.deltaTime;
			Color guiSafe;
			guiSafe = GUI.color;
			GUI.color = new Color(1,1,1,notificationTimer/3);
			GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-50+notificationTimer*10,400,100), notificationText, skin.GetStyle("NotificationGreen"));
			GUI.color = guiSafe;
		}
	}

	void Update(){
		if(vaseChallengeStarted){
			// Completion is checked before the timer, so a fifth vase counts even on the frame the
			// time would run out. Tiers 1, 2 and 3 pay 10, 100 and 20000 gold. Either outcome
			// clears the whole challenge state and moves the dialogue on.
			if(vaseChallengeCounter>4){
				if(vaseChallenge==1){
					connecter.playerCtrl.money += 10;
					notification("Recieved 10 gold from General Hughes!");
					connecter.playerCtrl.tagCtrl.sendChatMessage("Recieved 10 gold from General Hughes!");
				}
				if(vaseChallenge==2){
					connecter.playerCtrl.money += 100;
					notification("Recieved 100 gold from General Hughes!");
					connecter.playerCtrl.tagCtrl.sendChatMessage("Recieved 100 gold from General Hughes!");
				}
				if(vaseChallenge==3){
					connecter.playerCtrl.money += 20000;
					notification("Recieved 20 000 gold from General Hughes!");
					connecter.playerCtrl.tagCtrl.sendChatMessage("Recieved 20 000 gold from General Hughes!");
				}
				vaseChallengeStarted = false;
				vaseChallenge = 0;
				vaseChallengeCounter = 0;
				vaseChallengeTimer = 0;
				connecter.dialogueCtrl.updateDialogue(57);
			}else{
				vaseChallengeTimer -= 1*Time.deltaTime;
				if(vaseChallengeTimer<0){
					vaseChallengeStarted = false;
					vaseChallenge = 0;
					vaseChallengeCounter = 0;
					vaseChallengeTimer = 0;
					connecter.dialogueCtrl.updateDialogue(55);
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.R)){
			// The menu toggles only when no shop, battle menu or dialogue is open. Closing calls
			// button(0) and locks the cursor. Opening calls button(buttonId) to restore the last
			// tab and frees the cursor for clicking.
			if(showShop==0 && !showBattleMenu && !connecter.dialogueCtrl.dialogueActive){
				showMenu = !showMenu;
				if(!showMenu){
					button(0);
					connecter.playerCtrl.cameraCtrl.lockCursor = true;
				}
				if(showMenu){
					button(buttonId);
					connecter.playerCtrl.cameraCtrl.lockCursor = false;
				}
			}else if(showShop!=0){
				showShop = 0;
				connecter.playerCtrl.characterMovement.enabled = true;
				connecter.playerCtrl.cinematics = false;
				connecter.playerCtrl.cameraCtrl.lockCursor = true;
				connecter.playerCtrl.cameraCtrl.GetComponent<Camera>().enabled = true;
				foreach(GameObject cameraa in connecter.npcCameras){
					cameraa.GetComponent<Camera>().enabled = false;
				}
			}else{
				connecter.playerCtrl.tagCtrl.sendChatMessage("Finish what you're doing before opening the menu.");
			}
		}

		// The slider moves at 1000 px per second, so one 400 px page takes about 0.4 s. The
		// direction checks snap it onto the target when a frame's step overshoots.
		if(menusliderCurrent>menusliderTarget)menusliderCurrent-=1000*Time.deltaTime;
		else if(menusliderCurrent<menusliderTarget)menusliderCurrent+=1000*Time.deltaTime;
		if(menusliderDirection==1 && menusliderCurrent<menusliderTarget)menusliderCurrent = menusliderTarget;
		if(menusliderDirection==0 && menusliderCurrent>menusliderTarget)menusliderCurrent = menusliderTarget;

		// Checked every frame, even with the menu closed. Leaving the stand while the market tab
		// is active switches back to tab 1, hides the menu and market, and locks the cursor.
		if(buttonId==4 && !(marketstand.GetComponent<Collider>().bounds.Contains(connecter.player.transform.position))){
			buttonId = 1;
			showMenu = false;
			connecter.marketCtrl.showMarket = false;
			connecter.playerCtrl.cameraCtrl.lockCursor = true;
		}
	}
}
