/*
 * Drives one networked wizard character. Every copy of the object keeps stats that arrive by RPC,
 * but the input, spell casting, timers and the immediate-mode GUI run mainly on the copy whose
 * NetworkView is owned locally. Update turns keys and clicks into casts, health changes and
 * animation cross-fades, and OnGUI draws the HUD, queue, battle-start, death and loot screens from
 * the same flags. Health changes travel as an updateHealth RPC, which each copy applies and then
 * confirms with updateHealthAmount, matched by player name. Many timers use a negative value such
 * as -3 or -4 as an idle marker, and account data is stored at fixed line indexes of a per-player
 * text file.
 */
using UnityEngine;

public class Player : MonoBehaviour
{

	public float speed = 10f;

	public int currentHealth = 50;
	public int maxHealth = 50;
	public int currentMana = 100;
	public int maxMana = 100;
	/// <summary>
	/// Mana added on each ManaRegen tick. With the 0.25-second repeat started in Awake, 5 per tick
	/// gives 20 mana per second, capped at maxMana.
	/// </summary>
	public int manaRegen = 5;
	
	public CharacterModification modScreen;
	public Color skinColor;
	/// <summary>
	/// Seconds left in the combat stance. castSpell sets it to 3, and Update counts it down and
	/// clamps it to exactly 0, because the animation code tests combatTimer==0 to choose between
	/// the relaxed and combat idle poses.
	/// </summary>
	public float combatTimer;
	public GameObject model;
	public MonoBehaviour mouseLook;
	public MonoBehaviour characterMovement;
	public Texture2D crosshair;
	public Texture2D word_light;
	public Texture2D word_self;
	public Texture2D word_enemy;
	public Texture2D word_fire;
	public Texture2D word_shield;
	public Texture2D word_team;
	public Transform leftLeg;
	public Transform rightLeg;
	public Transform spine;
	public Transform rightHand;
	public Transform leftHand;
	public Transform upperSpine;
	public bool showNPCinfo;
	public bool showNPCoptions;
	public string NPCinfo;
	
	public Texture2D battleswordicon;
	/// <summary>
	/// Position and rotation of the left sword in the battle-start banner. startBattle places it
	/// off-screen at -64, and OnGUI slides it right until it locks at Screen.width/2-80 with a
	/// 45-degree tilt.
	/// </summary>
	public float battleswordx;
	public float battleswordrot;
	
	/// <summary>
	/// The right-hand sword starts at Screen.width+64 and slides left until it locks at
	/// Screen.width/2+10 with a -45-degree tilt.
	/// </summary>
	public float battleswordx2;
	public float battleswordrot2;
	
	public int buff_paranoiaStacks; //max 2
	/// <summary>
	/// Seconds before the paranoia stacks expire. Each new stack resets it to 5, and Update clears
	/// all stacks together once it drops below zero.
	/// </summary>
	public float buff_paranoiaStacksTimer;
	public bool buff_paranoiaProc;
	public float buff_paranoiaProcTimer; //once reach 0, activate occurence
	/// <summary>
	/// Counts the paranoia proc ticks already dealt, from 0 to 3, so each threshold of the proc
	/// timer deals damage only once.
	/// </summary>
	public float buff_paranoiaProcDamageCounter;
	/// <summary>
	/// Battle countdown in seconds. startBattle sets it to 20, and Update counts it down and moves
	/// the player into the arena when it passes 0, then parks it at -4. Any value at or below -3
	/// means no countdown is running.
	/// </summary>
	public float startBattleTimer;
	/// <summary>
	/// Firewall burn timer. spellHit sets it to 4, and Update deals 15 damage as it passes 3.5, 2.5
	/// and 1.5, tracked by buff_firewallDamageCounter.
	/// </summary>
	public float buff_firewallTimer;
	public float buff_firewallDamageCounter;
	public bool buff_insanity;
	/// <summary>
	/// Seconds of insanity left. While buff_insanity is set, updateBuffs keeps movement off and
	/// castSpell refuses to cast.
	/// </summary>
	public float buff_insanitytimer;
	
	public bool inQueue;
	public bool inBattle;
	public int battleID;
	public BattleSetup battleCtrl;
	/// <summary>
	/// Model rotation captured at death. Update reapplies it every frame while deadInBattle, so the
	/// body keeps facing the same way.
	/// </summary>
	public Quaternion deathrot;
	
	public bool deadInBattle;
	
	private float footstepcounter;
	private int playedStepSound;
	
	/// <summary>
	/// Side selector within a battle. When the countdown ends, even values (0, 2) go to one spawn
	/// point and odd values (1, 3) go to the opposite one.
	/// </summary>
	public int battlePlayerID;
	
	private GameObject arenaceiling;
	
	public int damage;
	public int movementSpeed;
	public int stability;
	public int cooldown;
	public int defence;
	
	public int healthBonus;
	public int damageBonus;
	public int movementSpeedBonus;
	public int stabilityBonus;
	public int cooldownBonus;
	public int defenceBonus;

	public Texture2D line_big_off;
	public Texture2D line_small_off;
	public Texture2D line_big_on;
	public Texture2D line_small_on;

	public Texture2D spellSlot_selected;
	public Texture2D spelltex_empty;
	public Texture2D spelltex_fireblast;

	public Texture2D[] spellIcons;
	public Texture2D cooldownbackground;

	public NPCcontroller infoNpcController;

	public GameObject ballo;
	public Connecter connecter;
	public Transform wandHand;
	public Transform wand;
	public int playerId;
	public int money;

	public GameObject spellCastSmoke;

	/// <summary>
	/// Spell ID held by each of the five action bar slots. The value indexes spellIcons for drawing
	/// and getSpellCooldown for timing. A slot left at 0 plays no cast animation and matches no
	/// effect branch in castSpell.
	/// </summary>
	private int slot1Spell;
	private int slot2Spell;
	private int slot3Spell;
	private int slot4Spell;
	private int slot5Spell;

	/// <summary>
	/// Toggle flags for the six element words. getSpellComboKeys flips them and resetElements
	/// clears them.
	/// </summary>
	private bool element_self;
	private bool element_enemy;
	private bool element_team;
	private bool element_fire;
	private bool element_light;
	private bool element_shield;

	/// <summary>
	/// Whether the spell picker column is open. spellSelectionX and spellSelectionY give the screen
	/// point it grows upward from, and spellSelectionSlot gives the slot it fills.
	/// </summary>
	private bool showSlotSpellSelection;

	private int spellSelectionX;
	private int spellSelectionY;
	private int spellSelectionSlot;
	
	/// <summary>
	/// Countdowns to the end of a battle. endBattle sets one of them to 5, and the boss dying sets
	/// victory to 8. OnGUI lowers them once per repaint, and -3 means inactive.
	/// </summary>
	public float endbattletimerdefeat;
	public float endbattletimervictory;
	
	private Texture2D smallmap_arena;
	private Texture2D smallmap_cave;
	
	public string playerName;
	public string playerPassword;
	
	public Vector3 wandEffectsPos;

	public NameTagController tagCtrl;

	/// <summary>
	/// Active action bar slot, from 1 to 5, chosen with the number keys. castSpell reads both the
	/// spell and the cooldown of this slot.
	/// </summary>
	public int selectedSpellSlot = 1;

	public string castingSpellCombo = string.Empty;

	public Transform camerarotation;

	public GameObject smallLight;

	public Globalvariables globalvariables;

	public GUISkin skin;

	public CameraController cameraCtrl;
	
	/// <summary>
	/// Alpha of the black overlay during the battle countdown. OnGUI raises and lowers it by 0.8
	/// per second.
	/// </summary>
	private float battleStartingScreenOpacity;

	public bool castingSpell;
	/// <summary>
	/// Time left for the cast animation: 1 second after playSpellCastAnimation, and -4 when idle.
	/// castingSpellAnimation chooses which of the two cast clips, 1 or 2, Update keeps cross-fading
	/// to.
	/// </summary>
	public float castingSpellAnimationTimer;
	public int castingSpellAnimation;

	/// <summary>
	/// Toggled by spell 5. While it is true, Update keeps smallLight at the wand hand; otherwise
	/// the light is parked at the world origin.
	/// </summary>
	public bool spell_smallLight;


	/// <summary>
	/// Remaining cooldown per slot in seconds. -3 is the ready marker, and castSpell only casts
	/// when the selected slot holds exactly -3.
	/// </summary>
	public float slot1CooldownCurrent = -3f;
	public float slot2CooldownCurrent = -3f;
	public float slot3CooldownCurrent = -3f;
	public float slot4CooldownCurrent = -3f;
	public float slot5CooldownCurrent = -3f;

	public GameObject wizardHat;
	public GameObject kabukiMask;
	public GameObject basicGloves; 

	public GameObject[] Equip_legs;
	public GameObject[] Equip_body;

	/// <summary>
	/// Full cooldown of each slot's last cast, used to scale the shading overlay. It also drops to
	/// -3 when the cooldown ends, which hides the overlay.
	/// </summary>
	public float slot1Cooldown;
	public float slot2Cooldown;
	public float slot3Cooldown;
	public float slot4Cooldown;
	public float slot5Cooldown;

	public SpellList spellList;

	public Inventory inventory;

	public string itemsList;

	public bool cinematics;
	public bool showBossOpenedText;
	public bool showHellsmithInfo;

	public bool showVictoryScreen;
	public bool showDefeatScreen;

	public Hellsmithcontroller hellsmithCtrl;

	public bool inBossFight;

	/// <summary>
	/// Jump timer. 0 means grounded; InputMovement starts it at 0.1, and Update advances it until
	/// ground is found after 0.5 seconds or it passes 2.
	/// </summary>
	public float jumping;

	public bool showDeathScreen;

	/// <summary>
	/// Players resolved by name in startBattle. The battle HUD reads teammate1 and opponent1.
	/// </summary>
	public Player teammate1;
	public Player teammate2;
	public Player opponent1;
	public Player opponent2;

	public int level;
	public bool firstTime;

	public GameObject[] bodyParts;
	/// <summary>
	/// Items awarded by calculateDrops and shown on the end screen. Continue moves them into
	/// inventory.items and starts a new list.
	/// </summary>
	public System.Collections.Generic.List<Item> lootItems = new System.Collections.Generic.List<Item>();

	/// <summary>
	/// Clears the leaving player's buffered RPCs and the network objects it instantiated, so later
	/// joiners are not sent calls or objects for it.
	/// </summary>
	void OnPlayerDisconnected(NetworkPlayer player) {
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}

	/// <summary>
	/// Keeps playerId in step across the network. The owner writes its value into the stream and
	/// the other copies read it back; the starting 5 is overwritten on both paths.
	/// </summary>
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {
		int syncValue = 5;
		if (stream.isWriting) {
			syncValue = playerId;
			stream.Serialize(ref syncValue);
		} else {
			stream.Serialize(ref syncValue);
			playerId = syncValue;
		}
	}

	/// <summary>
	/// Runs on every copy: it starts mana regeneration and finds the Connecter and the market
	/// controller by object name. The animation layering, map textures, global variables and start
	/// sound only run on the owned copy.
	/// </summary>
	void Awake(){
		// ManaRegen fires immediately and then every 0.25 seconds for as long as the object lives,
		// on remote copies as well.
		InvokeRepeating("ManaRegen", 0f, 0.25f);
		
		characterMovement = GetComponent("CharacterMotor") as MonoBehaviour;
		
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		connecter.marketCtrl = (MarketController)GameObject.Find("Marketcontroller").GetComponent(typeof(MarketController));
		
		if(GetComponent<NetworkView>().isMine)
		{
			spellList = (SpellList)gameObject.GetComponent(typeof(SpellList));
			
			slot1CooldownCurrent = -3f;
			slot2CooldownCurrent = -3f;
			slot3CooldownCurrent = -3f;
			slot4CooldownCurrent = -3f;
			slot5CooldownCurrent = -3f;

			startBattleTimer = -4f;

			// Legacy animation layers take weight from the highest layer down. The cast clips on
			// layers 11 and 12 therefore override the arm poses of the layer-8 hands clips, while
			// the leg clips on layer 9 run alongside them. AddMixingTransform limits a clip to the
			// given bone and its children; passing false limits it to that bone alone, as with
			// spine here.
			model.GetComponent<Animation>()["mp_run"].layer = 9;
			model.GetComponent<Animation>()["mp_run"].AddMixingTransform(leftLeg);
			model.GetComponent<Animation>()["mp_run"].AddMixingTransform(rightLeg);
			model.GetComponent<Animation>()["mp_run"].AddMixingTransform(spine, false);
			model.GetComponent<Animation>()["mp_castspell"].layer = 11;
			model.GetComponent<Animation>()["mp_castspell"].AddMixingTransform(rightHand);
			model.GetComponent<Animation>()["mp_castspell"].AddMixingTransform(upperSpine);
			model.GetComponent<Animation>()["mp_castspell"].AddMixingTransform(leftHand);
			model.GetComponent<Animation>()["mp_castspell2"].layer = 12;
			model.GetComponent<Animation>()["mp_castspell2"].AddMixingTransform(rightHand);
			model.GetComponent<Animation>()["mp_castspell2"].AddMixingTransform(upperSpine);
			model.GetComponent<Animation>()["mp_castspell2"].AddMixingTransform(leftHand);
			model.GetComponent<Animation>()["mp_handsrun"].layer = 8;
			model.GetComponent<Animation>()["mp_handsrun"].AddMixingTransform(rightHand);
			model.GetComponent<Animation>()["mp_handsrun"].AddMixingTransform(leftHand);
			model.GetComponent<Animation>()["mp_handsrun"].AddMixingTransform(upperSpine, false);
			model.GetComponent<Animation>()["mp_handsidle"].layer = 8;
			model.GetComponent<Animation>()["mp_handsidle"].AddMixingTransform(rightHand);
			model.GetComponent<Animation>()["mp_handsidle"].AddMixingTransform(leftHand);
			model.GetComponent<Animation>()["mp_handsidle"].AddMixingTransform(upperSpine);
			model.GetComponent<Animation>()["mp_idlecombatstaff"].layer = 8;
			model.GetComponent<Animation>()["mp_idlecombatstaff"].AddMixingTransform(rightHand);
			model.GetComponent<Animation>()["mp_idlecombatstaff"].AddMixingTransform(leftHand);
			model.GetComponent<Animation>()["mp_idlecombatstaff"].AddMixingTransform(upperSpine);

			model.GetComponent<Animation>()["mp_idle"].layer = 9;
			model.GetComponent<Animation>()["mp_idle"].AddMixingTransform(spine, false);
			model.GetComponent<Animation>()["mp_idle"].AddMixingTransform(rightLeg);
			model.GetComponent<Animation>()["mp_idle"].AddMixingTransform(leftLeg);

			model.GetComponent<Animation>()["mp_idlecombat"].layer = 9;
			model.GetComponent<Animation>()["mp_idlecombat"].AddMixingTransform(spine, false);
			model.GetComponent<Animation>()["mp_idlecombat"].AddMixingTransform(rightLeg);
			model.GetComponent<Animation>()["mp_idlecombat"].AddMixingTransform(leftLeg);
			
			model.GetComponent<Animation>()["mp_jump"].layer = 9;
			model.GetComponent<Animation>()["mp_jump"].AddMixingTransform(rightHand);
			model.GetComponent<Animation>()["mp_jump"].AddMixingTransform(leftHand);
			model.GetComponent<Animation>()["mp_jump"].AddMixingTransform(rightLeg);
			model.GetComponent<Animation>()["mp_jump"].AddMixingTransform(leftLeg);
			model.GetComponent<Animation>()["mp_jump"].AddMixingTransform(upperSpine);
			model.GetComponent<Animation>()["mp_jump"].AddMixingTransform(spine);
			
			// Minimap textures for the queue window and the countdown screen, loaded from a
			// Resources folder.
			smallmap_arena = Resources.Load<Texture2D>("Maps/arena");
			smallmap_cave = Resources.Load<Texture2D>("Maps/cave");
			
			// Starting point for the wand light. Update refreshes it while the small light is on.
			wandEffectsPos = wandHand.position;
			
			globalvariables = (Globalvariables)GameObject.Find("Globalvariables").GetComponent(typeof(Globalvariables));
			
			connecter.soundCtrl.playSound(1, transform.position);
		}
	}

	/// <summary>
	/// Applies a loaded account to the local player. It broadcasts the name and appearance, places
	/// the player at the start spot, loads spells and items, and grants a starter set on first
	/// login. It then copies the skill levels and stats, and finally broadcasts health.
	/// </summary>
	public void setUp(string name, string pass, int hairstyle, Color skincolor, int eq_legs, int eq_body, Color haircolor, int beardstyle, string itemslist, string spells, int gold, int healthstat, int damagestat, int movementspeedstat, int stabilitystat, int cooldownsstat, int defencestat, int furyl, int furyx, int protectionl, int protectionx, int assistancel, int assistancex, bool first)
	{
		playerPassword = pass;
		
		
		// Broadcasts the name with level 0. Update rebroadcasts the computed level every frame.
		GetComponent<NetworkView>().RPC("updatePlayerInfo", RPCMode.All, name, 0);
		
		
		// Appearance RPCs go through the character modification screen's network view and carry
		// the player name as their first argument.
		modScreen.GetComponent<NetworkView>().RPC("updatePlayerHairstyle", RPCMode.All, name, hairstyle);
		modScreen.GetComponent<NetworkView>().RPC("updatePlayerSkinColor", RPCMode.All, name, skincolor.r, skincolor.g, skincolor.b);
		modScreen.GetComponent<NetworkView>().RPC("updatePlayerHairColor", RPCMode.All, name, haircolor.r, haircolor.g, haircolor.b);
		modScreen.GetComponent<NetworkView>().RPC("updatePlayerBeard", RPCMode.All, name, beardstyle);
		
		transform.position = new Vector3(-408.4600f, 10f, 27.06634f);
		
		tagCtrl.sendChatMessage(name + " hair: " + hairstyle);
		
		//player loads items here!
		
		inventory.connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		itemsList = itemslist;
		
		spellList.loadLearnedSpells(spells);   //spells chaar (,) ex -> 1,1,0,0,0,1,0,1,.
															    
		inventory.loadItems(itemsList);
		
		// Asks the server for the equipped items stored under playerName.
		inventory.GetComponent<NetworkView>().RPC("loadEquippedItems", RPCMode.Server, playerName);
		
		// Registers this object as the local player on the shared Connecter, where other code
		// reaches it through connecter.player and connecter.playerCtrl.
		connecter.player = gameObject;
		
		connecter.playerCtrl = (Player)gameObject.GetComponent(typeof(Player));
		connecter.playerCtrl.inventory.showInventory = true;
		
		money = gold;
		firstTime = first;
		
		// On first login, item types 1, 6 and 3 are created and equipped on legs, body and head,
		// with their stats added. The gear is broadcast, and the server is told to clear the
		// first-time flag and save the equipped item IDs.
		if(firstTime)
		{
			Item it_legs = connecter.itemCtrl.createItem(1);
			inventory.items.Add(it_legs);
			inventory.eq_legs = it_legs;
			inventory.eq_legs.currentlyEquipped = true;
			inventory.addStats(it_legs);
			
			Item it_body = connecter.itemCtrl.createItem(6);
			inventory.items.Add(it_body);
			inventory.eq_body = it_body;
			inventory.eq_body.currentlyEquipped = true;
			inventory.addStats(it_body);
			
			
			Item it_head = connecter.itemCtrl.createItem(3);
			inventory.items.Add(it_head);
			inventory.eq_head = it_head;
			inventory.eq_head.currentlyEquipped = true;
			inventory.addStats(it_head);
			
			inventory.GetComponent<NetworkView>().RPC("updateGear",RPCMode.All,
				playerName, inventory.eq_head.itemtypeID, inventory.eq_body.itemtypeID, inventory.eq_legs.itemtypeID, inventory.eq_feet.itemtypeID, inventory.eq_amulet.itemtypeID);
			
			GetComponent<NetworkView>().RPC("writeFirstTime",RPCMode.Server,playerName);
			inventory.prepareWritingItems();
			inventory.GetComponent<NetworkView>().RPC("writeEquippedItems", RPCMode.Server, playerName, inventory.eq_head.itemID, inventory.eq_body.itemID, inventory.eq_legs.itemID);
			
		}
		
		spellList.furyLevel = furyl;
		spellList.furyXP = furyx;
		spellList.protectionLevel = protectionl;
		spellList.protectionXP = protectionx;

		
		spellList.assistanceXP = assistancex;
		spellList.assistanceLevel = assistancel;

		// Reset here, but Update overwrites level every frame from the three spell school levels.
		level = 0;

		// Every practice vase listed on the Connecter is switched back on.
		foreach(GameObject vase in connecter.practicevases)
			vase.SetActive(true);
		
		// -3 marks both end-of-battle countdowns as idle.
		endbattletimerdefeat = -3f;
		endbattletimervictory = -3f;

		// Loaded stats replace any earlier values. Current health starts full at the loaded
		// maximum and is then broadcast so every copy shows the same bar.
		damage = damagestat;
		maxHealth = healthstat;
		currentHealth = maxHealth;
		stability = stabilitystat;
		movementSpeed = movementspeedstat;
		cooldown = cooldownsstat; 
		defence = defencestat;
		
		GetComponent<NetworkView>().RPC("updateHealthAmount",RPCMode.All,currentHealth,maxHealth,playerName);
	}
	
	/// <summary>
	/// Rewrites index 23 of the account file, its 24th line, to clear the first-time flag. setUp
	/// sends this to the server.
	/// </summary>
	[RPC]
	public void writeFirstTime(string name)
	{
		
		// Resolves both the data folder and the file to absolute paths. If the file path does not
		// start with the folder plus a separator, as when the name contains ".." segments, nothing
		// is read or written.
		string userdataDir = System.IO.Path.GetFullPath("Userdata") + System.IO.Path.DirectorySeparatorChar;
		string userFile = System.IO.Path.GetFullPath("Userdata/"+name+".txt");
		if(!userFile.StartsWith(userdataDir, System.StringComparison.Ordinal))
			return;
		
		// The file must already exist with at least 24 lines, or ReadAllLines or the index throws
		// before anything is written.
		string[] fileinfo = System.IO.File.ReadAllLines(userFile);
		fileinfo[23] = "First time=false";
		System.IO.File.WriteAllLines(userFile, fileinfo);
	}
	
	/// <summary>
	/// Stores the six stats at indexes 15 to 20. The file order (Health, Damage, Movementspeed,
	/// Stability, Cooldowns, Defence) differs from the parameter order; writeAccountLines pairs
	/// each index with the string at the same position.
	/// </summary>
	[RPC]
	public void writeStats(string name, int health, int damagestat, int stabilitystat, int defencestat, int cooldownsstat, int movementspeedstat)
	{
		writeAccountLines(name, new int[] {15, 16, 17, 18, 19, 20}, "Health=" + health, "Damage=" + damagestat,
			"Movementspeed=" + movementspeedstat, "Stability=" + stabilitystat, "Cooldowns=" + cooldownsstat, "Defence=" + defencestat);
	}
	
	/// <summary>
	/// Stores skill levels and XP at indexes 21, 22 and 24 to 27. It steps over 23, which holds the
	/// first-time flag written by writeFirstTime.
	/// </summary>
	[RPC]
	public void writeLevels(string name, int furyl, int furyx, int protectionl, int protectionx, int assistancel, int assistancex)
	{
		writeAccountLines(name, new int[] {21, 22, 24, 25, 26, 27}, "Furylevel=" + furyl, "Furyxp=" + furyx,
			"Protectionlevel=" + protectionl, "Protectionxp=" + protectionx, "Assistancelevel=" + assistancel, "Assistancexp=" + assistancex);
	}
	
	/// <summary>
	/// Stores the learned spell list at index 10. The list comes before the name in the arguments.
	/// </summary>
	[RPC]
	public void writeLearnedSpells(string list, string name)
	{
		writeAccountLines(name, new int[] {10}, "Spells=" + list);
	}
	
	/// <summary>
	/// Read-modify-write of one account file. The i-th entry of lines receives the i-th string of
	/// values, so values needs at least as many entries as lines. An index missing from the file
	/// throws before WriteAllLines, leaving the file unchanged.
	/// </summary>
	void writeAccountLines(string name, int[] lines, params string[] values)
	{
		string userFile = Inventory.userDataPath(name);
		string[] fileinfo = System.IO.File.ReadAllLines(userFile);
		for(int i = 0; i < lines.Length; i++)
			fileinfo[lines[i]] = values[i];
		System.IO.File.WriteAllLines(userFile, fileinfo);
	}
	
	/// <summary>
	/// Rebroadcasts this player's name and current level to every copy.
	/// </summary>
	[RPC]
	public void updateInfo()
	{
		GetComponent<NetworkView>().RPC("updatePlayerInfo", RPCMode.All, playerName, level);
	}

	/// <summary>
	/// Adds manaRegen and clamps to the maximum. With a maximum of 100, 98 + 5 gives 103, which is
	/// cut back to 100.
	/// </summary>
	void ManaRegen(){
		if(currentMana < maxMana){
			currentMana+=manaRegen;
			if(currentMana > maxMana){
				currentMana = maxMana;
			}
		}
	}

	/// <summary>
	/// The owner branch handles NPC prompts, saving, targeting, hotkeys and casting, then battle
	/// state, timers, buffs and animation. On remote copies, movement is switched off every frame
	/// so their motor never acts on local input.
	/// </summary>
	void Update () {

		
		if(GetComponent<NetworkView>().isMine){
			
			// Level is the rounded mean of the three spell school levels: fury 4, assistance 5 and
			// protection 6 give 5. It is broadcast every frame.
			int level = Mathf.RoundToInt((connecter.playerCtrl.spellList.furyLevel + connecter.playerCtrl.spellList.assistanceLevel + connecter.playerCtrl.spellList.protectionLevel)/3);
			
			GetComponent<NetworkView>().RPC("updatePlayerInfo", RPCMode.All, playerName, level);
			
			// While the NPC option menu is up, the cursor is freed and movement stops. A
			// right-click, or no longer looking at an NPC, closes both prompts and restores
			// control.
			if(showNPCoptions){
				cameraCtrl.lockCursor = false;
				characterMovement.enabled = false;
				if(Input.GetMouseButtonDown(1) || !showNPCinfo){
					showNPCoptions = false;
					showNPCinfo = false;
					cameraCtrl.lockCursor = true;
					characterMovement.enabled = true;
				}
			}
			
			// E or a right-click while an NPC is targeted opens its options, which OnGUI draws.
			if(showNPCinfo){
				if(Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(1)){
					showNPCoptions = true;
				}
			}
			
		}
		
		// Fetches the camera controller from the camera rotation object, on every copy, until one
		// is found.
		if(cameraCtrl==null)
			if(camerarotation!=null)
				cameraCtrl = (CameraController)camerarotation.gameObject.GetComponent(typeof(CameraController));
	
		
		// Holding LeftAlt suppresses these actions; it is the same key that keeps the spell picker
		// open in OnGUI.
		if(GetComponent<NetworkView>().isMine && !Input.GetKey(KeyCode.LeftAlt)){
			
			// Q saves the equipped items, stats and levels through server RPCs. Stats and levels
			// are sent through spellList's network view.
			if(Input.GetKeyDown(KeyCode.Q))
			{
				print("writing:D");
				inventory.prepareWritingItems();
				inventory.GetComponent<NetworkView>().RPC("writeEquippedItems", RPCMode.Server, playerName, inventory.eq_head.itemID, inventory.eq_body.itemID, inventory.eq_legs.itemID);
				
				spellList.GetComponent<NetworkView>().RPC("writeStats", RPCMode.Server, playerName,maxHealth, damage, stability, defence, cooldown, movementSpeed);
				
				spellList.GetComponent<NetworkView>().RPC("writeLevels", RPCMode.Server, playerName,spellList.furyLevel,spellList.furyXP,spellList.protectionLevel,spellList.protectionXP,spellList.assistanceLevel,spellList.assistanceXP);
				
			}
			
			// Looks for an NPC within 10 units under the mouse; any other hit, or a miss, hides
			// the NPC prompt. This is skipped while the options menu is open, so the chosen NPC
			// stays selected.
			if(!showNPCoptions && Camera.main!=null){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit info;
				if(Physics.Raycast(ray, out info, 10.0f)) {
					Debug.DrawLine( ray.origin, info.point );
					if(info.collider.gameObject.GetComponent<NPCcontroller>()!=null){
						NPCcontroller npcCtrl = (NPCcontroller)info.collider.gameObject.GetComponent(typeof(NPCcontroller));
						infoNpcController = npcCtrl;
						NPCinfo = npcCtrl.getNpcInfo();
						showNPCinfo = true;
					}else{
						showNPCinfo = false;
					}
				}else{
					showNPCinfo = false;
				}
			}
			
			// Number keys change the slot before the left click casts from it, so a key and a
			// click in the same frame use the new slot.
			getSpellKeys();
			
			if(Input.GetMouseButtonDown(0)){
				castSpell();
			}
		}
		// Runs on every copy, so each name tag shows the name and health it last received.
		tagCtrl.text = playerName;
		tagCtrl.currentHealth = currentHealth;

		if(GetComponent<NetworkView>().isMine){
			// Applies only to the fire cave battle (battleID 1). A boss at 0 hp starts the
			// 8-second victory countdown and the ending camera. Falling below y 0.5 counts as a
			// 1000-damage hit unless the player is already dead.
			if(battleID==1 && inBattle){
				if(inBossFight){
					if(hellsmithCtrl.hp<=0){
						endbattletimervictory = 8f;
						cameraCtrl.changeBattlecam(3);
						hellsmithCtrl.dying = true;
						inBossFight = false;
						showHellsmithInfo = false;
					}
				}
				
				if(gameObject.transform.position.y < 0.5f && !deadInBattle){
					connecter.effectCtrl.spelleffect(7, gameObject.transform.position, Quaternion.identity);
					GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -1000);
				}
			}
			
			// Keys T and Y change health directly. T deals 10% of current health plus 10, and Y
			// heals 10% of current health, both truncated to int. At 45 hp, T deals 14 (4.5 + 10 =
			// 14.5) and Y heals 4.
			if(Input.GetKeyDown(KeyCode.T))
			{
				GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -(int)(currentHealth*0.10f+10f));
			}
			
			if(Input.GetKeyDown(KeyCode.Y))
			{
				GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, (int)(currentHealth*0.10f));
			}
			
			
			updateCooldowns();
			
			// The countdown is running while the value is above -3. When it drops under 0, the
			// battle music and a dark light take over and the camera returns to normal play. The
			// player is then moved to the spawn for this battleID and side, and the timer is
			// parked at -4.
			if(startBattleTimer > -3f){
				startBattleTimer -= 1f*Time.deltaTime;
				if(startBattleTimer<0f){
				
					GameObject musicmain = GameObject.Find("Musiccontroller");
					musicmain.GetComponent<AudioSource>().Stop();
					
					musicmain = GameObject.Find("Hellsmithmusic");
					musicmain.GetComponent<AudioSource>().Play();
					GameObject.Find("Directional light").GetComponent<Light>().intensity = 0f;
					
					cameraCtrl.battlecamera = 0;
					cinematics = false;
					startBattleTimer = -4f;
					
					if(battleID==0){
						if(battlePlayerID==0 || battlePlayerID==2){
							transform.position = new Vector3(-408.1128f, 9.353297f, 92.81867f);
						}
						if(battlePlayerID==1 || battlePlayerID==3){
							transform.position = new Vector3(-390.5605f, 9.353297f, 123.3426f);
						}
					}
					
					if(battleID==1){
						if(battlePlayerID==0 || battlePlayerID==2){
							transform.position = new Vector3(-3650.156f, 14.17098f, 24.38354f);
						}
						if(battlePlayerID==1 || battlePlayerID==3){
							transform.position = new Vector3(-3735.476f, 14.17098f, 124.3361f);
						}
					}
				}
			}
			
			// Firewall burn: three 15-damage ticks as the 4-second timer passes 3.5, 2.5 and 1.5.
			// The counter steps through 0, 1, 2, 3 so each tick fires once, even though the checks
			// run every frame. The timer stops just below 0, where spellHit may restart it.
			if(buff_firewallTimer > 0f){
				buff_firewallTimer -= 1f*Time.deltaTime;
				if(buff_firewallTimer < 3.5 && buff_firewallDamageCounter == 0f){
					GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -15);
					buff_firewallDamageCounter = 1f;
				}
				if(buff_firewallTimer < 2.5 && buff_firewallDamageCounter == 1f){
					GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -15);
					buff_firewallDamageCounter = 2f;
				}
				if(buff_firewallTimer < 1.5 && buff_firewallDamageCounter == 2f){
					GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -15);
					buff_firewallDamageCounter = 3f;
				}
			}
			
			// All paranoia stacks vanish together once 5 seconds pass without a new stack.
			if(buff_paranoiaStacks > 0){
				buff_paranoiaStacksTimer -= 1f*Time.deltaTime;
				if(buff_paranoiaStacksTimer < 0f){
					buff_paranoiaStacks = 0;
				}
			}
			
			// Clamped to exactly 0 because the animation branches below test combatTimer==0.
			if(combatTimer > 0f){
				combatTimer -= 1f*Time.deltaTime;
				if(combatTimer < 0f){
					combatTimer = 0f;
				}
			}
			
			// Paranoia detonation uses the same three thresholds at 10 damage each, 30 in all. The
			// proc flag and its counter are cleared once the timer goes negative.
			if(buff_paranoiaProc){
				if(buff_paranoiaProcTimer > 0f){
					buff_paranoiaProcTimer -= 1f*Time.deltaTime;
					if(buff_paranoiaProcTimer < 3.5 && buff_paranoiaProcDamageCounter == 0f){
						GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -10);
						buff_paranoiaProcDamageCounter = 1f;
					}
					if(buff_paranoiaProcTimer < 2.5 && buff_paranoiaProcDamageCounter == 1f){
						GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -10);
						buff_paranoiaProcDamageCounter = 2f;
					}
					if(buff_paranoiaProcTimer < 1.5 && buff_paranoiaProcDamageCounter == 2f){
						GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -10);
						buff_paranoiaProcDamageCounter = 3f;
					}
				}
				if(buff_paranoiaProcTimer < 0f){
					buff_paranoiaProc = false;
					buff_paranoiaProcDamageCounter = 0f;
				}
			}
			
			// Chooses the idle pose. InputMovement runs next and overrides the leg clip with
			// running while movement keys are held.
			if(combatTimer==0){
				if(!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D)){
					model.GetComponent<Animation>().CrossFade("mp_handsidle", 0.2f);
				}
			
				model.GetComponent<Animation>().CrossFade("mp_idle", 0.2f);
			}else{
				model.GetComponent<Animation>().CrossFade("mp_idlecombatstaff", 0.2f);
				model.GetComponent<Animation>()["mp_idlecombat"].speed = 1.5f;
				model.GetComponent<Animation>().CrossFade("mp_idlecombat", 0.2f);
			}
			
			InputMovement();
			
			// Keeps cross-fading to the chosen cast clip until the 1-second timer runs out, then
			// parks it at -4.
			if(castingSpellAnimationTimer > -4f){
				castingSpellAnimationTimer -= 1f*Time.deltaTime;
				if(castingSpellAnimation==1)
					model.GetComponent<Animation>().CrossFade("mp_castspell");
				
				if(castingSpellAnimation==2)
					model.GetComponent<Animation>().CrossFade("mp_castspell2");
				
				if(castingSpellAnimationTimer<0f){
					castingSpellAnimationTimer = -4f;
				}
			}
			
			
			// The jump clip plays from 0.1 onward. After 0.5 seconds, a ray 1 unit down from the
			// model ends the jump on ground contact, and past 2 seconds it ends regardless, so
			// InputMovement can start another.
			if(jumping>0f){
				jumping += 1f*Time.deltaTime;
				model.GetComponent<Animation>().CrossFade("mp_jump", 0.2f);
				
				Ray ray = new Ray(model.transform.position, Vector3.down);
				RaycastHit info;
				if(jumping > 0.5f && Physics.Raycast(ray, out info, 1f)) {
					Debug.Log("no jump xD");
					model.GetComponent<Animation>().Stop();
					model.GetComponent<Animation>().CrossFade("mp_handsidle", 0.2f);
					model.GetComponent<Animation>().CrossFade("mp_idle", 0.2f);
					jumping = 0f;
				}
				if(jumping>2f)
					jumping=0f;
			}
			
			
			// Holds the death pose by clamping the clip time to half a second before its end, so
			// the clip never finishes.
			if(deadInBattle){
				model.transform.rotation = deathrot;
				characterMovement.enabled = false;
				model.GetComponent<Animation>().CrossFade("mp_death", 0.2f);
				if(model.GetComponent<Animation>()["mp_death"].time > model.GetComponent<Animation>()["mp_death"].length-0.5f){
					model.GetComponent<Animation>()["mp_death"].time = model.GetComponent<Animation>()["mp_death"].length-0.5f;
				}
			}
			
			// Points the wand at the camera rotation object unless the modification screen is
			// open.
			if(camerarotation!=null && !modScreen.active){
				wand.LookAt(camerarotation.gameObject.transform.position);
			}
			
			// The light follows the wand hand only while spell 5 has it switched on.
			if(spell_smallLight){
				
				wandEffectsPos = wandHand.position;
				
				smallLight.transform.position = wandEffectsPos;
				
			}else{
				smallLight.transform.position = new Vector3(0,0,0);
			}
			
			updateBuffs();
			
		}else{
			characterMovement.enabled = false;
		}
	}

	/// <summary>
	/// True only on the copy owned by this client.
	/// </summary>
	public bool getNetwork(){
		return GetComponent<NetworkView>().isMine;
	}

	/// <summary>
	/// Stores the spell in slot 1 to 5; any other slot number changes nothing.
	/// </summary>
	void setSpellSlot(int slot, int spellid){
		if(slot==1)
			slot1Spell = spellid;
		
		if(slot==2)
			slot2Spell = spellid;
		
		if(slot==3)
			slot3Spell = spellid;
		
		if(slot==4)
			slot4Spell = spellid;
		
		if(slot==5)
			slot5Spell = spellid;
	}

	/// <summary>
	/// Draws every spell icon in columns growing upward from (x, y) at 61-pixel steps. Learned
	/// spells get a button that assigns them to the slot; unlearned ones show spellIcons[0] and
	/// cannot be clicked. spellList.learnedSpells is indexed in step with spellIcons, so it needs
	/// an entry for each icon.
	/// </summary>
	public void drawSpellsList(int x, int y, int slot){
		int i = 0;
		int extraAdjustment = 0;
		foreach(Texture2D spell in spellIcons){
			// Column shift: indexes 0 to 5 fill the first column, from y up to y-305. Each later
			// block of five moves 61 pixels right and 305 back down. For example, index 6 lands at
			// x+61, y-366+305 = y-61, and index 11 at x+122, y-61.
			if(i>5){
				extraAdjustment = 1;
			}
			if(i>10){
				extraAdjustment = 2;
			}
			if(i>15){
				extraAdjustment = 3;
			}
			if(spellList.learnedSpells[i]){
				if(GUI.Button(new Rect(x + (extraAdjustment*61), y - (61 * i) + (extraAdjustment*305), 56,56), string.Empty, skin.GetStyle("buttonnobg"))){
					setSpellSlot(slot, i);
					connecter.soundCtrl.playSound(6, transform.position);
				}
				GUI.DrawTexture(new Rect(x + (extraAdjustment*61), y - (61 * i) + (extraAdjustment*305), 56, 56), spell);
			}else{
				GUI.DrawTexture(new Rect(x + (extraAdjustment*61), y - (61 * i) + (extraAdjustment*305), 56, 56), spellIcons[0]);
			}
			i++;
		}
	}
	
	/// <summary>
	/// Clicking the slot that already owns the picker toggles it; clicking another slot opens it
	/// there. The position and slot are stored either way.
	/// </summary>
	private void updateSpellsList(int x, int y, int slot){
		if(slot==spellSelectionSlot){
			
			if(showSlotSpellSelection){
				showSlotSpellSelection = false;
			}else{
				showSlotSpellSelection = true;
			}
			
		}else{
			showSlotSpellSelection = true;
		}
		spellSelectionX = x;
		spellSelectionY = y;
		spellSelectionSlot = slot;
	}
	
	
	
	
	/// <summary>
	/// Only the owner draws, and nothing is drawn while the modification screen is active. Sections
	/// draw in order, so later ones paint over earlier ones.
	/// </summary>
	void OnGUI(){
		GUI.skin = skin;
		
		if(GetComponent<NetworkView>().isMine && !modScreen.active){
			
			if(showNPCinfo){
				GUI.Box(new Rect(Screen.width/2-64, 10, 128, 64), ""+NPCinfo, skin.GetStyle("NPCinfowindow"));
			}
			
			if(showNPCoptions){
				// Option 0 always shows; option 1 is hidden when the NPC returns "-" for it.
				// Picking either option closes the prompts and re-enables movement.
				if(GUI.Button(new Rect(Screen.width/2, Screen.height/2, 118, 22), ""+infoNpcController.getOptions(0))){
					infoNpcController.selectOption(0);
					showNPCoptions = false;
					showNPCinfo = false;
					characterMovement.enabled = true;
				}
				
				if(infoNpcController.getOptions(1) != "-"){
					if(GUI.Button(new Rect(Screen.width/2, Screen.height/2+25, 118, 22), ""+infoNpcController.getOptions(1))){
						infoNpcController.selectOption(1);
						showNPCoptions = false;
						showNPCinfo = false;
						characterMovement.enabled = true;
					}
				}
			}
			
			if(showBossOpenedText){
				GUI.Box(new Rect(Screen.width/2-64, 150, 128, 100), "Entrance to the\nfinal room has\n been opened!", skin.GetStyle("NPCinfowindow"));
			}
			
			if(!inBattle){
				
				// Same level formula as in Update, recomputed for the label.
				int level = Mathf.RoundToInt((connecter.playerCtrl.spellList.furyLevel + connecter.playerCtrl.spellList.assistanceLevel + connecter.playerCtrl.spellList.protectionLevel)/3);
				
				GUI.Label(new Rect(10,50,45,45), "Lv "+level, skin.GetStyle("SuperSmallText"));
				
				GUI.Label(new Rect(95,65,45,45), ""+currentHealth, skin.GetStyle("SuperSmallText"));
				// Vertical bar: a negative height grows upward from y 102. With integer math, 25
				// of 50 hp gives -32*25/50 = -16 pixels.
				GUI.Box(new Rect(86,102,6,-32*(currentHealth)/maxHealth),string.Empty, skin.GetStyle("Green"));
				GUI.Box(new Rect(85,104,9,-36), string.Empty, skin.GetStyle("Healthbarwindow"));
				
				
				GUI.DrawTexture(new Rect(35, 60, 45,45), connecter.playerAvatars[0]);
				GUI.Button(new Rect(0, 100, 118, 22), playerName);
			
			}
			
			if(inBattle){
				//teammate
				GUI.Label(new Rect(10,0+Screen.height/2+50,45,45), "Lv "+teammate1.level, skin.GetStyle("SuperSmallText"));
				
				// Battle panels use the solo layout, with teammate1 drawn 50 pixels below the
				// middle of the screen and opponent1 50 pixels above it.
				GUI.Label(new Rect(95,15+Screen.height/2+50,45,45), ""+teammate1.currentHealth, skin.GetStyle("SuperSmallText"));
				GUI.Box(new Rect(86,52+Screen.height/2+50,6,-32*(teammate1.currentHealth)/teammate1.maxHealth),string.Empty, skin.GetStyle("Green"));
				GUI.Box(new Rect(85,54+Screen.height/2+50,9,-36), string.Empty, skin.GetStyle("Healthbarwindow"));
				
				
				GUI.DrawTexture(new Rect(35, 10+Screen.height/2+50, 45,45), connecter.playerAvatars[0]);
				GUI.Button(new Rect(0, 50+Screen.height/2+50, 118, 22), teammate1.playerName);
				
				
				//opponent
				GUI.Label(new Rect(10,0+Screen.height/2-50,45,45), "Lv "+opponent1.level, skin.GetStyle("SuperSmallText"));
				
				GUI.Label(new Rect(95,15+Screen.height/2-50,45,45), ""+opponent1.currentHealth, skin.GetStyle("SuperSmallText"));
				GUI.Box(new Rect(86,52+Screen.height/2-50,6,-32*(opponent1.currentHealth)/opponent1.maxHealth),string.Empty, skin.GetStyle("Green"));
				GUI.Box(new Rect(85,54+Screen.height/2-50,9,-36), string.Empty, skin.GetStyle("Healthbarwindow"));
				
				
				GUI.DrawTexture(new Rect(35, 10+Screen.height/2-50, 45,45), connecter.playerAvatars[0]);
				GUI.Button(new Rect(0, 50+Screen.height/2-50, 118, 22), opponent1.playerName);
				
				
			}
			
			// Lowered only on Repaint events, since OnGUI runs several times per frame; this keeps
			// the countdown in real seconds. When it ends, the victory screen is shown locally and
			// the battle controller is reset. The player is then moved to a fixed point, and
			// battle flags are cleared on every copy.
			if(endbattletimervictory>-3f){
				if(Event.current.type == EventType.Repaint)endbattletimervictory -=1f*Time.deltaTime;
				if(endbattletimervictory<0f){
					endbattletimervictory = -3f;
					cameraCtrl.changeBattlecamBackTimer = -0.01f;
					showEndBattleScreen("victory", 1);
					battleCtrl.GetComponent<NetworkView>().RPC("reset", RPCMode.All, 1);
					transform.position = new Vector3(-365.5019f, 7f, 72.58527f);
					GetComponent<NetworkView>().RPC("updateStatsAfterBattle", RPCMode.All, playerName);
				}
			}
			
			// Defeat fade: overlay alpha is the timer divided by 2, so it stays fully black until
			// the timer reaches 2 and then fades out (1 gives 0.5). The player is moved once the
			// timer is below 1.7, while the screen is still mostly dark. The defeat screen stays
			// hidden until the timer ends.
			if(endbattletimerdefeat>-3f){
				if(endbattletimerdefeat < 1.7f){
					transform.position = new Vector3(-365.5019f, 7f, 72.58527f);
				}
				GUI.color = new Color(0,0,0,endbattletimerdefeat/2f);
				GUI.Box(new Rect(0,0,Screen.width,Screen.height),string.Empty, skin.GetStyle("Completelyblack"));
				GUI.color = Color.white;
				showDefeatScreen = false;
				if(Event.current.type == EventType.Repaint)endbattletimerdefeat -=1f*Time.deltaTime;
				if(endbattletimerdefeat<0f){
					endbattletimerdefeat = -3f;
					
					showDefeatScreen = true;
					
					GetComponent<NetworkView>().RPC("updateStatsAfterBattle", RPCMode.All, playerName);
				}
			}
			
			// Boss health bar: the red fill is 193*(hp/500)-20 pixels wide, so 250 hp gives 76.5.
			if(showHellsmithInfo){
				GUI.Box(new Rect(Screen.width/2-119-10, 10, 258, 100), string.Empty, skin.GetStyle("NPCinfowindow"));
				GUI.Box(new Rect(Screen.width/2-119-10, 10, 258, 100), string.Empty, skin.GetStyle("NPCinfowindow"));
				GUI.Box(new Rect(Screen.width/2-119-10, 10, 258, 100), string.Empty, skin.GetStyle("NPCinfowindow"));
				GUI.Box(new Rect(Screen.width/2-119, 20, 238, 28), string.Empty, skin.GetStyle("XPbar"));
				GUI.Box(new Rect(Screen.width/2-119+32, 27, 193*(hellsmithCtrl.hp/500f)-20, 13), string.Empty, skin.GetStyle("Red"));
				GUI.Box(new Rect(Screen.width/2-119+22, 27, 193, 13), string.Empty, skin.GetStyle("XPbarglass"));
				GUI.Box(new Rect(Screen.width/2-119, 50, 200, 20), "Hellsmith :D "+hellsmithCtrl.hp+"/500", skin.GetStyle("windowtitle"));
			}
			
			if(showDefeatScreen){
				
				GUI.Label (new Rect(Screen.width/2-200,Screen.height/2-280,400,512), "Defeat", skin.GetStyle("EndBattleText"));
				
				if(GUI.Button(new Rect(Screen.width/2-59, Screen.height/2-280+100, 118, 32), "View stats")){
					{
						tagCtrl.sendChatMessage("dude no stats available :---DD");
					}
				}
				
				GUI.Label (new Rect(Screen.width/2-200,Screen.height/2-280+150,400,35), "Loot recieved:", skin.GetStyle("windowtitle"));
				GUI.Box (new Rect(Screen.width/2-200+25,Screen.height/2-280+200,100,20), "26", skin.GetStyle("Goldcoin"));
				
				// Loot grid in rows of five, 64 pixels apart. i/5 is integer division, so item 7
				// sits 7*64-320 = 128 pixels in and one row down.
				int i = 0;
				bool display = false;
				Item temp = new Item();
				foreach(Item item in lootItems){
					GUI.Box (new Rect(Screen.width/2-200+25+i*64-Mathf.Round(i/5)*320,Screen.height/2-280+250+64*Mathf.Round(i/5),55,55), string.Empty, skin.GetStyle("slot"));
					GUI.DrawTexture (new Rect(Screen.width/2-200+25+i*64-Mathf.Round(i/5)*320+10,Screen.height/2-280+250+64*Mathf.Round(i/5)+10,35,35), inventory.getItemIcon(item.itemtypeID));
					if(item.itemName.StartsWith("Exceptional")){
						GUI.DrawTexture (new Rect(Screen.width/2-200+25+i*64-Mathf.Round(i/5)*320+10,Screen.height/2-280+250+64*Mathf.Round(i/5)+10,35,35), inventory.exceptionalHalo);
					}
					Rect slotRect = new Rect(Screen.width/2-200+25+i*64-Mathf.Round(i/5)*320,Screen.height/2-280+250+64*Mathf.Round(i/5),55,55);
					// The last slot under the mouse becomes the tooltip item.
					if (slotRect.Contains(Event.current.mousePosition)){
						temp = item;
						display = true;
					}
					i++;
				}
				if(display){
					GUI.Box(new Rect(Event.current.mousePosition.x,Event.current.mousePosition.y, 250,200), ""+temp.itemName, skin.GetStyle("NPCinfowindow"));	
					
					GUI.Box(new Rect(Event.current.mousePosition.x+170,Event.current.mousePosition.y+40,65,65), string.Empty, skin.GetStyle("slot"));
					GUI.DrawTexture(new Rect(Event.current.mousePosition.x+175,Event.current.mousePosition.y+45,55,55), inventory.getItemIcon(temp.itemtypeID));
					if(temp.itemName.StartsWith("Exceptional")){
						GUI.DrawTexture (new Rect(Event.current.mousePosition.x+175,Event.current.mousePosition.y+45,55,55), inventory.exceptionalHalo);
					}
					
					
					// Each missing stat increases currentStatLine, which lifts the stats that
					// follow by 20 pixels. With no health and +5 damage, damage draws at y+60-20 =
					// +40, where health would have been.
					int currentStatLine = 0;
					if(temp.itemStatHealth!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+40,256,30), "+"+temp.itemStatHealth+" health", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatHealth==0){
						currentStatLine++;
					}
					if(temp.itemStatDamage!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+60-currentStatLine*20,256,30), "+"+temp.itemStatDamage+" damage", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatDamage==0){
						currentStatLine++;
					}
					if(temp.itemStatMovementspeed!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+80-currentStatLine*20,256,30), "+"+temp.itemStatMovementspeed+" movement speed", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatMovementspeed==0){
						currentStatLine++;
					}
					if(temp.itemStatCooldowns!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+100-currentStatLine*20,256,30), "-"+temp.itemStatCooldowns+"% shorter cooldowns", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatCooldowns==0){
						currentStatLine++;
					}
					if(temp.itemStatStability!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+120-currentStatLine*20,256,30), "+"+temp.itemStatStability+" stability", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatStability==0){
						currentStatLine++;
					}
					
				}
				
				// Continue closes the screen, returns control and moves the loot into the
				// inventory.
				if(GUI.Button(new Rect(Screen.width/2-59, Screen.height/2+180, 118, 32), "Continue")){
					display = false;
					showDefeatScreen = false;
					cameraCtrl.lockCursor = true;
					characterMovement.enabled = true;
					
					foreach(Item item in lootItems){
						inventory.items.Add(item);
					}
					lootItems = new System.Collections.Generic.List<Item>();
				}
			}
			
			// Same layout and loot handling as the defeat screen, under the victory title.
			if(showVictoryScreen){
				
				GUI.Label (new Rect(Screen.width/2-200,Screen.height/2-280,400,512), "Victory", skin.GetStyle("EndBattleTextVictory"));
				
				if(GUI.Button(new Rect(Screen.width/2-59, Screen.height/2-280+100, 118, 32), "View stats")){
					{
						tagCtrl.sendChatMessage("dude no stats available :---DD");
					}
				}
				
				GUI.Label (new Rect(Screen.width/2-200,Screen.height/2-280+150,400,35), "Loot recieved:", skin.GetStyle("windowtitle"));
				GUI.Box (new Rect(Screen.width/2-200+25,Screen.height/2-280+200,100,20), "26", skin.GetStyle("Goldcoin"));
				
				int i = 0;
				bool display = false;
				Item temp = new Item();
				foreach(Item item in lootItems){
					GUI.Box (new Rect(Screen.width/2-200+25+i*64-Mathf.Round(i/5)*320,Screen.height/2-280+250+64*Mathf.Round(i/5),55,55), string.Empty, skin.GetStyle("slot"));
					GUI.DrawTexture (new Rect(Screen.width/2-200+25+i*64-Mathf.Round(i/5)*320+10,Screen.height/2-280+250+64*Mathf.Round(i/5)+10,35,35), inventory.getItemIcon(item.itemtypeID));
					if(item.itemName.StartsWith("Exceptional")){
						GUI.DrawTexture (new Rect(Screen.width/2-200+25+i*64-Mathf.Round(i/5)*320+10,Screen.height/2-280+250+64*Mathf.Round(i/5)+10,35,35), inventory.exceptionalHalo);
					}
					Rect slotRect = new Rect(Screen.width/2-200+25+i*64-Mathf.Round(i/5)*320,Screen.height/2-280+250+64*Mathf.Round(i/5),55,55);
					if (slotRect.Contains(Event.current.mousePosition)){
						temp = item;
						display = true;
					}
					i++;
				}
				if(display){
					GUI.Box(new Rect(Event.current.mousePosition.x,Event.current.mousePosition.y, 250,200), ""+temp.itemName, skin.GetStyle("NPCinfowindow"));	
					
					GUI.Box(new Rect(Event.current.mousePosition.x+170,Event.current.mousePosition.y+40,65,65), string.Empty, skin.GetStyle("slot"));
					GUI.DrawTexture(new Rect(Event.current.mousePosition.x+175,Event.current.mousePosition.y+45,55,55), inventory.getItemIcon(temp.itemtypeID));
					if(temp.itemName.StartsWith("Exceptional")){
						GUI.DrawTexture (new Rect(Event.current.mousePosition.x+175,Event.current.mousePosition.y+45,55,55), inventory.exceptionalHalo);
					}
					
					
					int currentStatLine = 0;
					if(temp.itemStatHealth!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+40,256,30), "+"+temp.itemStatHealth+" health", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatHealth==0){
						currentStatLine++;
					}
					if(temp.itemStatDamage!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+60-currentStatLine*20,256,30), "+"+temp.itemStatDamage+" damage", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatDamage==0){
						currentStatLine++;
					}
					if(temp.itemStatMovementspeed!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+80-currentStatLine*20,256,30), "+"+temp.itemStatMovementspeed+" movement speed", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatMovementspeed==0){
						currentStatLine++;
					}
					if(temp.itemStatCooldowns!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+100-currentStatLine*20,256,30), "-"+temp.itemStatCooldowns+"% shorter cooldowns", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatCooldowns==0){
						currentStatLine++;
					}
					if(temp.itemStatStability!=0){
						GUI.Label(new Rect(Event.current.mousePosition.x+10,Event.current.mousePosition.y+120-currentStatLine*20,256,30), "+"+temp.itemStatStability+" stability", skin.GetStyle("Inventory_itemstatsgreen"));
					}
					if(temp.itemStatStability==0){
						currentStatLine++;
					}
					
				}
				
				if(GUI.Button(new Rect(Screen.width/2-59, Screen.height/2+180, 118, 32), "Continue")){
					display = false;
					showVictoryScreen = false;
					cameraCtrl.lockCursor = true;
					characterMovement.enabled = true;
					foreach(Item item in lootItems){
						inventory.items.Add(item);
					}
					lootItems = new System.Collections.Generic.List<Item>();
				}
			}
			
			// Return after death restores the normal music and light. It then tells every copy to
			// run the defeat countdown and show the defeat screen; endBattle only acts on the
			// owned copy with this name.
			if(showDeathScreen){
				GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125,256,126),string.Empty, skin.GetStyle("Loginbg"));
				
				GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125,256,126),string.Empty, skin.GetStyle("Loginbg"));
				
				GUI.Box(new Rect(Screen.width/2-125,Screen.height/2-125,256,126),string.Empty, skin.GetStyle("Loginbg"));
				GUI.Label(new Rect(Screen.width/2-125+10,Screen.height/2-125+10,246,126), "You have been defeated!\n Would you like switch to\nfree camera or return back\n to the portal tower?");
				
				if(GUI.Button(new Rect(Screen.width/2-125+10,Screen.height/2-125+85,118,32), "Return")){
					cameraCtrl.lockCursor = true;
					showDeathScreen = false;
					showHellsmithInfo = false;
					tagCtrl.disableGUI = false;
					
					GameObject musicmain = GameObject.Find("Musiccontroller");
					musicmain.GetComponent<AudioSource>().Play();
					
					musicmain = GameObject.Find("Hellsmithmusic");
					musicmain.GetComponent<AudioSource>().Stop();
					
					GameObject.Find("Directional light").GetComponent<Light>().intensity = 0.2f;
					GetComponent<NetworkView>().RPC("endBattle", RPCMode.All, playerName, "defeat");
					GetComponent<NetworkView>().RPC("showEndBattleScreen", RPCMode.All, "defeat", 1);
				}
			}
			
			// Letterbox bars, 75 pixels tall, at the top and bottom of the screen.
			if(cinematics){
				GUI.color = new Color(0,0,0,1);
				GUI.Box(new Rect(0,0,Screen.width,75),string.Empty , skin.GetStyle("Completelyblack"));
				GUI.Box(new Rect(0,Screen.height-75,Screen.width,75),string.Empty , skin.GetStyle("Completelyblack"));
				GUI.color = Color.white;
			}
			
			// Countdown screen: the black overlay fades in above 18 seconds and fades out between
			// 17 and 1 while the battle camera takes over. It fades in again below 1. Letterboxing
			// is on from 17 down to 0.
			if(startBattleTimer>0f){
				if(startBattleTimer>18f && battleStartingScreenOpacity<1f){
					battleStartingScreenOpacity += 0.8f*Time.deltaTime;
				}
				if(startBattleTimer<17f && startBattleTimer>1f && battleStartingScreenOpacity>0f){
					cameraCtrl.battlecamera = 1;
					cameraCtrl.battleCameraMoveZ = 0f;
					battleStartingScreenOpacity -= 0.8f*Time.deltaTime;
				}
				if(startBattleTimer<1f){
					battleStartingScreenOpacity += 0.8f*Time.deltaTime;
				}
				
				if(startBattleTimer<17f && startBattleTimer>0f){
					cinematics = true;
				}

				GUI.color = new Color(0,0,0,battleStartingScreenOpacity);
				GUI.Box(new Rect(0,0,Screen.width,Screen.height),string.Empty,skin.GetStyle("Completelyblack"));
				GUI.color = Color.white;
				GUI.Box(new Rect(Screen.width/2-250,150,500,350),string.Empty);
				
				GUI.Box(new Rect(Screen.width/2-250,150,500,350),string.Empty);
				GUI.Label (new Rect(Screen.width/2-250,150,500,30), "Opponent found!", skin.GetStyle("windowtitle"));
				
				GUI.Label (new Rect(Screen.width/2-250+150,190,380,30), "The battle will begin "+startBattleTimer.ToString("F")+" seconds...", skin.GetStyle("wordexplanation"));
				
				if(battleID==0){
					GUI.Label (new Rect(Screen.width/2-75+30,450,380,30), "Ciegus Arena", skin.GetStyle("Inventory_itemstatsgreen"));
					GUI.Label (new Rect(Screen.width/2-75+60,470,380,30), "1v1", skin.GetStyle("Inventory_itemstatsgreen"));
					GUI.DrawTexture(new Rect(Screen.width/2-75+20, 340, 110, 110),smallmap_arena);
				}
				
				// Each sword rotates around a pivot 35 pixels in and 110 pixels down its
				// rectangle. The second RotateAroundPivot undoes the first, so later GUI is drawn
				// unrotated.
				Rect r = new Rect(battleswordx, 170, 70, 177);
				GUIUtility.RotateAroundPivot(battleswordrot, new Vector2(r.x+35,r.y+110));
				GUI.DrawTexture(r, battleswordicon);
				GUIUtility.RotateAroundPivot(-battleswordrot, new Vector2(r.x+35,r.y+110));
				
				// The left sword moves and spins at 500 per second until it stops at the centre
				// minus 80 with a fixed 45 degrees. The right one comes in at 550 pixels per
				// second and stops at the centre plus 10 with -45 degrees.
				battleswordx += 500*Time.deltaTime;
				battleswordrot += 500*Time.deltaTime;
				if(battleswordx > Screen.width/2-80){
					battleswordx = Screen.width/2-80;
					battleswordrot = 45f;
				}
				
				Rect r2 = new Rect(battleswordx2, 170, 70, 177);
				GUIUtility.RotateAroundPivot(battleswordrot2, new Vector2(r2.x+35,r2.y+110));
				GUI.DrawTexture(r2, battleswordicon);
				GUIUtility.RotateAroundPivot(-battleswordrot2, new Vector2(r2.x+35,r2.y+110));
				
				battleswordx2 -= 550*Time.deltaTime;
				battleswordrot2 -= 500*Time.deltaTime;
				if(battleswordx2 < Screen.width/2+10){
					battleswordx2 = Screen.width/2+10;
					battleswordrot2 = -45f;
				}
				
				
			}

			// Queue window for the chosen battle, with map details and a button to leave the
			// queue.
			if(inQueue){ //Arena
				
				if(battleID==0){
					GUI.Box(new Rect(Screen.width/2-250,150,500,350),string.Empty);
					
					GUI.Label (new Rect(Screen.width/2-250,150,500,30), "Signed up for battle!", skin.GetStyle("windowtitle"));
					
					GUI.Label (new Rect(Screen.width/2-250+180,190,380,30), "Waiting for opponents...", skin.GetStyle("wordexplanation"));
					GUI.Label (new Rect(Screen.width/2-250+10,250,380,30), "Map: Ciegus Arena", skin.GetStyle("wordexplanation"));
					GUI.Label (new Rect(Screen.width/2-250+10,270,380,30), "Size: 1 on 1", skin.GetStyle("wordexplanation"));
					GUI.Label (new Rect(Screen.width/2-250+10,290,380,30), "Level requirement: +30", skin.GetStyle("wordexplanation"));
					GUI.Label (new Rect(Screen.width/2-250+10,310,200,150), "Description:\n ciegus arena is small xD and simple xD but is easy u just have to kil other eeople and u win!! sooo easy tbh 5easy3me", skin.GetStyle("wordexplanation"));
					
					GUI.DrawTexture(new Rect(Screen.width/2-150+140, 230, 250,250),smallmap_arena);
				}else
				
				if(battleID==1){
					GUI.Box(new Rect(Screen.width/2-250,150,500,350),string.Empty);
					
					GUI.Label (new Rect(Screen.width/2-250,150,500,30), "Signed up for battle!", skin.GetStyle("windowtitle"));
					
					GUI.Label (new Rect(Screen.width/2-250+180,190,380,30), "Waiting for opponents...", skin.GetStyle("wordexplanation"));
					GUI.Label (new Rect(Screen.width/2-250+10,250,380,30), "Map: fire cave =)", skin.GetStyle("wordexplanation"));
					GUI.Label (new Rect(Screen.width/2-250+10,270,380,30), "Size: 1 on 1", skin.GetStyle("wordexplanation"));
					GUI.Label (new Rect(Screen.width/2-250+10,290,380,30), "Level requirement: +9000", skin.GetStyle("wordexplanation"));
					GUI.Label (new Rect(Screen.width/2-250+10,310,200,150), "big caev plz kil", skin.GetStyle("wordexplanation"));
					
					GUI.DrawTexture(new Rect(Screen.width/2-150+140, 230, 250,250),smallmap_cave);
				}
				
				// Leaving removes this name from the queue of every portal-tagged BattleSetup that
				// lists it.
				if(GUI.Button(new Rect(Screen.width/2-50, 500, 100, 30), "Leave queue")){
					inQueue = false;
					connecter.soundCtrl.playSound(6, transform.position);
					GameObject[] gos = GameObject.FindGameObjectsWithTag("portal");
					foreach(GameObject go in gos){
						BattleSetup battleCtrl = (BattleSetup)go.GetComponent(typeof(BattleSetup));
						if(battleCtrl.playerNames.Contains(playerName)){
							battleCtrl.GetComponent<NetworkView>().RPC("removePlayerFromQueue", RPCMode.All, playerName);
						}
					}
				}
			}

			// The picker stays open only while LeftAlt is held or the menu is shown.
			if(showSlotSpellSelection){
				if(!Input.GetKey(KeyCode.LeftAlt) && !connecter.menuCtrl.showMenu){
					showSlotSpellSelection = false;
				}else{
					drawSpellsList(spellSelectionX,spellSelectionY,spellSelectionSlot);
				}
			}
			
			//CAUTION! TEST CODE BELOW:
			if(connecter.boundries.gameObject.GetComponent<Collider>().bounds.Contains(transform.position)){
				// Shown while the player's position lies inside the bounds of the boundries
				// collider.
				GUI.Box(new Rect(Screen.width/2+350,Screen.height-130,66,68),"u'r in the kill plaece =-)", skin.GetStyle("Bigdemonicon"));
			}
			
			
			// Action bar and resource bars, hidden during dialogue or while a shop is open.
			if(!connecter.dialogueCtrl.dialogueActive && connecter.menuCtrl.showShop==0){
				int moveslots_x = Screen.width/2 - 257 + 50;
				int moveslots_y = Screen.height - 85 + 15;
				
				//health bar
				if((float)currentHealth/maxHealth > 0.5f){
					// Health tint: above half health, red falls from 1 toward 0 as health rises;
					// at or below half, green falls with health. 75% gives (0.5, 1, 0) and 25%
					// gives (1, 0.5, 0).
					GUI.color = new Color(2f-(float)currentHealth/maxHealth*2f, 1f, 0f, 1f);
				}else{
					GUI.color = new Color(1f, (float)currentHealth/maxHealth*2f, 0f, 1f);
				}
				// Fill width uses integer math: 37 of 50 hp gives 270*37/50 = 199 pixels.
				GUI.Box(new Rect(Screen.width/2-250+110+5,Screen.height-85-35+5,270*currentHealth/maxHealth,12),string.Empty, skin.GetStyle("White"));
				GUI.color = Color.white;
				GUI.Box(new Rect(Screen.width/2-250+110,Screen.height-85-35,280,20),string.Empty, skin.GetStyle("Healthbackground"));
				
				//mana bar
				GUI.color = new Color(0f, 0.5f, 1f, 1f);
				// Mana fill, computed the same way: 60 of 100 mana gives 162 pixels.
				GUI.Box(new Rect(Screen.width/2-250+110+5,Screen.height-85-15+5,270*currentMana/maxMana,12),string.Empty, skin.GetStyle("White"));
				GUI.color = Color.white;
				GUI.Box(new Rect(Screen.width/2-250+110,Screen.height-85-15,280,20),string.Empty, skin.GetStyle("Healthbackground"));
				
				//5 spell slots
				GUI.Box(new Rect(Screen.width/2-250,Screen.height-85,500,85),string.Empty, skin.GetStyle("Spellbar"));
				
				
				// Slots sit 61 pixels apart, and clicking a slot opens the picker 61 pixels above
				// it.
				GUI.DrawTexture(new Rect(moveslots_x,moveslots_y,56,56), spellIcons[slot1Spell]);
				if(GUI.Button(new Rect(moveslots_x,moveslots_y, 56,56), string.Empty, skin.GetStyle("buttonnobg"))){
					updateSpellsList(Screen.width/2 - 257+50, Screen.height - 85 - 61 + 15, 1);
					connecter.soundCtrl.playSound(6, transform.position);
				}
				GUI.DrawTexture(new Rect(moveslots_x+61,moveslots_y,56,56), spellIcons[slot2Spell]);
				if(GUI.Button(new Rect(moveslots_x+61,moveslots_y, 56,56), string.Empty, skin.GetStyle("buttonnobg"))){
					updateSpellsList(Screen.width/2 - 257+50+61, Screen.height - 85 - 61 +15, 2);
					connecter.soundCtrl.playSound(6, transform.position);
				}
				GUI.DrawTexture(new Rect(moveslots_x+(61*2),moveslots_y,56,56), spellIcons[slot3Spell]);
				if(GUI.Button(new Rect(moveslots_x+(61*2),moveslots_y, 56,56), string.Empty, skin.GetStyle("buttonnobg"))){
					updateSpellsList(Screen.width/2 - 257+50+61+61, Screen.height - 85 - 61 +15, 3);
					connecter.soundCtrl.playSound(6, transform.position);
				}
				GUI.DrawTexture(new Rect(moveslots_x+(61*3),moveslots_y,56,56), spellIcons[slot4Spell]);
				if(GUI.Button(new Rect(moveslots_x+(61*3),moveslots_y, 56,56), string.Empty, skin.GetStyle("buttonnobg"))){
					updateSpellsList(Screen.width/2 - 257+50+61+61+61, Screen.height - 85 - 61 +15, 4);
					connecter.soundCtrl.playSound(6, transform.position);
				}
				GUI.DrawTexture(new Rect(moveslots_x+(61*4),moveslots_y,56,56), spellIcons[slot5Spell]);
				if(GUI.Button(new Rect(moveslots_x+(61*4),moveslots_y, 56,56), string.Empty, skin.GetStyle("buttonnobg"))){
					updateSpellsList(Screen.width/2 - 257+50+61+61+61+61, Screen.height - 85 - 61 +15, 5);
					connecter.soundCtrl.playSound(6, transform.position);
				}
				
				// Frame over the selected slot, offset 61 pixels per slot from the first.
				GUI.DrawTexture(new Rect(moveslots_x+61*(selectedSpellSlot-1),moveslots_y,56,56), spellSlot_selected);
				
				// The cooldown shade shrinks with the time left: 2.5 of 5 seconds covers 28 of 56
				// pixels. slot1Cooldown becomes -3 when the cooldown is done, which hides the
				// shade.
				if(slot1Cooldown>0){
					GUI.DrawTexture(new Rect(moveslots_x,moveslots_y,56,(slot1CooldownCurrent/slot1Cooldown)*56), cooldownbackground);
					GUI.Label(new Rect(moveslots_x,moveslots_y,56,56), slot1CooldownCurrent.ToString("F"), skin.GetStyle("Cooldown"));
				}
				if(slot2Cooldown>0){
					GUI.DrawTexture(new Rect(moveslots_x+61,moveslots_y,56,(slot2CooldownCurrent/slot2Cooldown)*56), cooldownbackground);
					GUI.Label(new Rect(moveslots_x+61,moveslots_y,56,56), slot2CooldownCurrent.ToString("F"), skin.GetStyle("Cooldown"));
				}
				if(slot3Cooldown>0){
					GUI.DrawTexture(new Rect(moveslots_x+(61*2),moveslots_y,56,(slot3CooldownCurrent/slot3Cooldown)*56), cooldownbackground);
					GUI.Label(new Rect(moveslots_x+(61*2),moveslots_y,56,56), slot3CooldownCurrent.ToString("F"), skin.GetStyle("Cooldown"));
				}
				if(slot4Cooldown>0){
					GUI.DrawTexture(new Rect(moveslots_x+(61*3),moveslots_y,56,(slot4CooldownCurrent/slot4Cooldown)*56), cooldownbackground);
					GUI.Label(new Rect(moveslots_x+(61*3),moveslots_y,56,56), slot4CooldownCurrent.ToString("F"), skin.GetStyle("Cooldown"));
				}
				if(slot5Cooldown>0){
					GUI.DrawTexture(new Rect(moveslots_x+(61*4),moveslots_y,56,(slot5CooldownCurrent/slot5Cooldown)*56), cooldownbackground);
					GUI.Label(new Rect(moveslots_x+(61*4),moveslots_y,56,56), slot5CooldownCurrent.ToString("F"), skin.GetStyle("Cooldown"));
				}
				
				// Crosshair centred horizontally, drawn 47 pixels above the middle of the screen.
				GUI.DrawTexture(new Rect(Screen.width/2-32,Screen.height/2-47,64,64), crosshair);
			}
			
		}
	}

	/// <summary>
	/// Keys 1 to 5 choose the slot. The else-if chain takes only the first pressed key in a frame.
	/// </summary>
	void getSpellKeys(){
		if(Input.GetKeyDown(KeyCode.Alpha1)){	
			selectedSpellSlot = 1;
			connecter.soundCtrl.playSound(7, transform.position);
		}else if(Input.GetKeyDown(KeyCode.Alpha2)){
			selectedSpellSlot = 2;
			connecter.soundCtrl.playSound(7, transform.position);
		}else if(Input.GetKeyDown(KeyCode.Alpha3)){
			selectedSpellSlot = 3;
			connecter.soundCtrl.playSound(7, transform.position);
		}else if(Input.GetKeyDown(KeyCode.Alpha4)){
			selectedSpellSlot = 4;
			connecter.soundCtrl.playSound(7, transform.position);
		}else if(Input.GetKeyDown(KeyCode.Alpha5)){
			selectedSpellSlot = 5;
			connecter.soundCtrl.playSound(7, transform.position);
		}
	}
	
	/// <summary>
	/// Clears the battle flags and refills health on the copy whose name matches.
	/// </summary>
	[RPC]
	public void updateStatsAfterBattle(string name){
		if(playerName == name){
			inBattle = false;
			deadInBattle = false;
			inBossFight = false;
			
			currentHealth = maxHealth;
		}
	}
	
	/// <summary>
	/// Flips at most one element flag per frame. Keys 1, 2, 3, Q, E and R map to fire, light,
	/// shield, self, team and enemy.
	/// </summary>
	void getSpellComboKeys(){
		if(Input.GetKeyDown(KeyCode.Alpha1)){
			element_fire = !element_fire;
		}else if(Input.GetKeyDown(KeyCode.Q)){
			element_self = !element_self;
		}else if(Input.GetKeyDown(KeyCode.E)){
			element_team = !element_team;
		}else if(Input.GetKeyDown(KeyCode.R)){
			element_enemy = !element_enemy;
		}else if(Input.GetKeyDown(KeyCode.Alpha2)){
			element_light = !element_light;
		}else if(Input.GetKeyDown(KeyCode.Alpha3)){
			element_shield = !element_shield;
		}
	}
	
	/// <summary>
	/// Returns the spell in the selected slot, or 0 when the slot number is outside 1 to 5.
	/// </summary>
	int getSelectedSpellID(){
		if(selectedSpellSlot==1)
			return slot1Spell;
		
		if(selectedSpellSlot==2)
			return slot2Spell;
		
		if(selectedSpellSlot==3)
			return slot3Spell;
		
		if(selectedSpellSlot==4)
			return slot4Spell;
		
		if(selectedSpellSlot==5)
			return slot5Spell;
		
		return 0;
	}
	
	/// <summary>
	/// Cooldown in seconds for each spell ID. ID 0 gets 0.01, so an empty slot is ready again
	/// almost at once, and IDs not listed get 5.
	/// </summary>
	public float getSpellCooldown(int id){
		if(id == 1){
			return 0.5f;
		}
		if(id == 2){
			return 5f;
		}
		if(id == 3){
			return 3f;
		}
		if(id == 4){
			return 2f;
		}
		if(id == 5){
			return 0.2f;
		}
		if(id == 6){
			return 3f;
		}
		if(id == 7){
			return 1f;
		}
		if(id == 8){
			return 15f;
		}
		if(id == 9){
			return 1f;
		}
		if(id == 10){
			return 8f;
		}
		if(id == 11){
			return 0.5f;
		}
		if(id == 12){
			return 4f;
		}
		if(id == 13){
			return 0.5f;
		}
		if(id == 0){
			return 0.01f;
		}
		
		return 5f;
	}
	
	/// <summary>
	/// Starts the selected slot's cooldown by setting both its total and its remaining time to the
	/// spell's cooldown.
	/// </summary>
	void setSlotCooldown(){
		if(selectedSpellSlot==1){
			slot1Cooldown = getSpellCooldown(getSelectedSpellID());
			slot1CooldownCurrent = slot1Cooldown;
		}else if(selectedSpellSlot==2){
			slot2Cooldown = getSpellCooldown(getSelectedSpellID());
			slot2CooldownCurrent = slot2Cooldown;
		}else if(selectedSpellSlot==3){
			slot3Cooldown = getSpellCooldown(getSelectedSpellID());
			slot3CooldownCurrent = slot3Cooldown;
		}else if(selectedSpellSlot==4){
			slot4Cooldown = getSpellCooldown(getSelectedSpellID());
			slot4CooldownCurrent = slot4Cooldown;
		}else if(selectedSpellSlot==5){
			slot5Cooldown = getSpellCooldown(getSelectedSpellID());
			slot5CooldownCurrent = slot5Cooldown;
		}
	}
	
	/// <summary>
	/// Counts each running cooldown down. Once it drops below 0, both values become -3, the ready
	/// marker that castSpell checks. A slot holding spell 2 becomes usable again about 5 seconds
	/// after the cast.
	/// </summary>
	void updateCooldowns(){
		if(slot1CooldownCurrent>0 && slot1CooldownCurrent>-2){
			slot1CooldownCurrent -= 1f*Time.deltaTime;
			if(slot1CooldownCurrent<0){
				slot1Cooldown = -3f;
				slot1CooldownCurrent = -3f;
			}
		}
		if(slot2CooldownCurrent>0 && slot2CooldownCurrent>-2){
			slot2CooldownCurrent -= 1f*Time.deltaTime;
			if(slot2CooldownCurrent<0){
				slot2Cooldown = -3f;
				slot2CooldownCurrent = -3f;
			}
		}
		if(slot3CooldownCurrent>0 && slot3CooldownCurrent>-2){
			slot3CooldownCurrent -= 1f*Time.deltaTime;
			if(slot3CooldownCurrent<0){
				slot3Cooldown = -3f;
				slot3CooldownCurrent = -3f;
			}
		}
		if(slot4CooldownCurrent>0 && slot4CooldownCurrent>-2){
			slot4CooldownCurrent -= 1f*Time.deltaTime;
			if(slot4CooldownCurrent<0){
				slot4Cooldown = -3f;
				slot4CooldownCurrent = -3f;
			}
		}
		if(slot5CooldownCurrent>0 && slot5CooldownCurrent>-2){
			slot5CooldownCurrent -= 1f*Time.deltaTime;
			if(slot5CooldownCurrent<0){
				slot5Cooldown = -3f;
				slot5CooldownCurrent = -3f;
			}
		}
	}
	
	/// <summary>
	/// Arrives on every copy but acts only on the target's owned copy, which then sends the damage
	/// out through updateHealth.
	/// </summary>
	[RPC]
	public void spellHit(int id){
		Debug.Log("hit id:"+id);
		if(!GetComponent<NetworkView>().isMine){
			return;
		}
		if(id==1){
			GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -5);
			tagCtrl.sendChatMessage("taking -5 hp");
		}
		
		// Firewall only starts if none is running; a hit during a burn is ignored.
		if(id==2){
			if(buff_firewallTimer<0.1f){
				buff_firewallDamageCounter = 0f;
				buff_firewallTimer = 4f*1f;
				connecter.effectCtrl.spelleffect(7, gameObject.transform.position, Quaternion.identity);
			}
		}
		
		if(id==10){
			buff_insanity = true;
			buff_insanitytimer = 5f;
			GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -5);
		}
		
		// Paranoia: the first two hits each add a stack and deal 5. A hit at two stacks deals 10,
		// clears the stacks and starts a 4-second proc that deals 30 more in Update, 50 in total
		// over three hits.
		if(id==11){
			if(buff_paranoiaStacks<2){
				buff_paranoiaStacks++;
				buff_paranoiaStacksTimer = 5f;
				GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -5);
				connecter.spellCtrl.instantSpell(14,gameObject.transform.position,Vector3.up,gameObject);
			}
			else if(buff_paranoiaStacks==2){
				GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -10);
				connecter.spellCtrl.instantSpell(13,model.transform.position+new Vector3(0,2f,0),new Vector3(0,0,0),gameObject);
				connecter.spellCtrl.instantSpell(14,gameObject.transform.position,Vector3.up,gameObject);
				buff_paranoiaStacks = 0;
				buff_paranoiaStacksTimer = 0f;
				
				buff_paranoiaProc = true;
				buff_paranoiaProcTimer = 4f;
			}
		}
	}
	
	/// <summary>
	/// Marks the player as queued for the given battle, with the side number used at spawn time.
	/// </summary>
	[RPC]
	public void enterQueue(string name, int ID, int playerId){
		inQueue = true;
		battleID = ID;
		battlePlayerID = playerId;
		
	}

	
	/// <summary>
	/// Remaining cooldown of a slot. Slot numbers outside 1 to 5 give 0, which castSpell never
	/// treats as ready.
	/// </summary>
	public float getSlotCooldown(int slot){
		if(slot==1)
			return slot1CooldownCurrent;
		
		if(slot==2)
			return slot2CooldownCurrent;
		
		if(slot==3)
			return slot3CooldownCurrent;
		
		if(slot==4)
			return slot4CooldownCurrent;
		
		if(slot==5)
			return slot5CooldownCurrent;
		
		return 0f;
	}
	
	/// <summary>
	/// Casts the selected slot's spell toward the mouse. It needs the slot ready (exactly -3), at
	/// least 10 mana, no insanity and no open menu, dialogue, map, shop or NPC options. Each
	/// accepted cast costs 10 mana, enters combat stance for 3 seconds and starts the cooldown,
	/// even for an empty slot.
	/// </summary>
	void castSpell(){
		if(getSlotCooldown(selectedSpellSlot)==-3f && !buff_insanity && !modScreen.active && !connecter.menuCtrl.showMenu && !connecter.dialogueCtrl.dialogueActive && currentMana >= 10 && !connecter.menuCtrl.showMap && connecter.menuCtrl.showShop==0 && !showNPCoptions){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			connecter.soundCtrl.playSound(0, gameObject.transform.position);
			combatTimer = 3f;
			currentMana -= 10;
			
			RaycastHit info;
				
			int summoningSpell = getSelectedSpellID();
			setSlotCooldown();					//spell cooldown start
			
			if(summoningSpell!=0){
				playSpellCastAnimation();
				spellCastSmoke.GetComponent<ParticleSystem>().Play();
			}
			
			// Casting at an object named portal within 30 units signs up for its battle queue,
			// unless the player is already queued.
			if(Physics.Raycast(ray, out info, 30f) && info.collider.gameObject.name=="portal"){
				
				if(!inQueue){
					connecter.soundCtrl.playSound(1, gameObject.transform.position);
				
					BattleSetup battleCtrl = (BattleSetup)info.collider.gameObject.GetComponent(typeof(BattleSetup));

					battleCtrl.addPlayerToQueue(playerName);

				}else{
					tagCtrl.sendChatMessage("You are already in a queue!");
				}
			}

			
			// Fireblast places its effect at the hit within 50 units, or 50 units out on a miss.
			// Practice vases break, players receive spellHit 1, and the boss loses 1 to 19 hp,
			// because Next excludes its upper bound of 20.
			if(summoningSpell == 1){		//fireblast
				if(Physics.Raycast(ray, out info, 50f)){
					connecter.spellCtrl.instantSpell(5,info.point,info.normal,gameObject);
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
					
					if(info.collider.gameObject.name == "Practicevase"){
						GameObject go = info.collider.gameObject;
						VaseDestroyer vaseCtrl = (VaseDestroyer)go.GetComponent(typeof(VaseDestroyer));
						vaseCtrl.Destroy();
					}
					if(info.collider.gameObject.tag == "Player"){
						Player playerCtrl = (Player)info.collider.gameObject.GetComponent(typeof(Player));
						playerCtrl.GetComponent<NetworkView>().RPC("spellHit", RPCMode.All,1);
						tagCtrl.sendChatMessage("casting fire blast");
					}
					
					if(info.collider.gameObject.name == "Hellsmith"){
						System.Random ram = new System.Random();
						int damage = ram.Next(1,20);
						hellsmithCtrl.GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -damage);
					}
					
				}else{
					connecter.spellCtrl.instantSpell(5,ray.GetPoint(50f),info.normal,gameObject);
				}
			}
			else if(summoningSpell == 2){ //BLIZZARD
				// Blizzard places its effect at the hit within 50 units, or at the 50-unit point
				// on a miss.
				if(Physics.Raycast(ray, out info, 50f)){
					connecter.effectCtrl.spelleffect(1,model.transform.position, model.transform.rotation);
					connecter.spellCtrl.instantSpell(6,info.point,info.normal,gameObject);
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
				}else{
					connecter.spellCtrl.instantSpell(6,ray.GetPoint(50f),info.normal,gameObject);
				}
			}

			else if(summoningSpell == 3){	//SELF HEAL
				
				// Self heal spawns instant spell 7 two units above the model.
				connecter.effectCtrl.spelleffect(1,model.transform.position, model.transform.rotation);
				connecter.spellCtrl.instantSpell(7,model.transform.position+new Vector3(0,2f,0),new Vector3(0,0,0),model.gameObject);
				connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
			}
			else if(summoningSpell == 4){
				connecter.spellCtrl.projectileSpell(4,wandHand.position,camerarotation,500,new Vector3(0,0,0));
				connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
			}
			else if(summoningSpell == 5){	//LIGHT
				// Light toggles: one effect marks switching on and another switching off.
				// spell_smallLight then flips, and Update moves the light accordingly.
				if(spell_smallLight){
					connecter.effectCtrl.spelleffect(4,wandHand.position, camerarotation.rotation);
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
				}
				if(!spell_smallLight){
					connecter.effectCtrl.spelleffect(3,wandHand.position, camerarotation.rotation);
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
				}
				spell_smallLight = !spell_smallLight;
			}
			else if(summoningSpell == 6){	//SHIELD
				connecter.spellCtrl.projectileSpell(2,wandHand.position, camerarotation,1200,new Vector3(0,0,0));
				connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
			}
			else if(summoningSpell == 7){	//CURE
				connecter.spellCtrl.projectileSpell(3,wandHand.position, camerarotation,1200,new Vector3(0,0,0));
				connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
			}
			else if(summoningSpell == 8){ //toivo
				// Same pattern as the blizzard branch, with a 150-unit reach.
				if(Physics.Raycast(ray, out info, 150f)){
					connecter.spellCtrl.instantSpell(8,info.point,info.normal,gameObject);
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
				}else{
					connecter.spellCtrl.instantSpell(8,ray.GetPoint(150f),info.normal,gameObject);
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
				}
			}
			else if(summoningSpell == 9){ //blink
				// Blink: on a hit within 15 units, the player lands 1 unit short of it along the
				// ray and 0.1 units higher. On a miss, the player lands 14 units out and 0.5 units
				// higher.
				if(Physics.Raycast(ray, out info, 15f)){
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
					connecter.effectCtrl.spelleffect(5,gameObject.transform.position, Quaternion.identity);
					gameObject.transform.position = new Vector3(ray.GetPoint(info.distance-1).x, ray.GetPoint(info.distance-1).y+0.1f, ray.GetPoint(info.distance-1).z);
					connecter.effectCtrl.spelleffect(5,gameObject.transform.position, Quaternion.identity);
					connecter.soundCtrl.playSoundNetwork(8, gameObject.transform.position);
				}else{
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
					connecter.effectCtrl.spelleffect(5,gameObject.transform.position, Quaternion.identity);
					gameObject.transform.position = new Vector3(ray.GetPoint(14).x, ray.GetPoint(14).y+0.5f, ray.GetPoint(14).z);
					connecter.effectCtrl.spelleffect(5,gameObject.transform.position, Quaternion.identity);
					connecter.soundCtrl.playSoundNetwork(8, gameObject.transform.position);
				}
			}
			
			else if(summoningSpell == 10){ //caution spell!
				// Spell 10 reaches 30 units. Players hit receive spellHit 10 (insanity), and
				// objects named vase are broken on every client through their Destroy RPC.
				if(Physics.Raycast(ray, out info, 30f)){
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
					connecter.spellCtrl.instantSpell(10,info.point,info.normal,gameObject);
					
					if(info.collider.gameObject.name == "vase"){
						GameObject go = info.collider.gameObject;
						VaseDestroyer vaseCtrl = (VaseDestroyer)go.GetComponent(typeof(VaseDestroyer));
						vaseCtrl.GetComponent<NetworkView>().RPC("Destroy", RPCMode.All);
					}
					
					if(info.collider.gameObject.tag == "Player"){
						Player playerCtrl = (Player)info.collider.gameObject.GetComponent(typeof(Player));
						playerCtrl.GetComponent<NetworkView>().RPC("spellHit", RPCMode.All,10);
						connecter.spellCtrl.instantSpell(11,info.point,info.normal,info.collider.gameObject);
					}
				}else{
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
					connecter.spellCtrl.instantSpell(10,ray.GetPoint(30f),info.normal,gameObject);
				}
			}else if(summoningSpell == 11){ //caution2 spell!
				// Spell 11 places its effect half a unit above the hit point. Players hit receive
				// spellHit 11, which builds paranoia stacks.
				if(Physics.Raycast(ray, out info, 30f)){
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
					connecter.spellCtrl.instantSpell(12,info.point+new Vector3(0,0.5f,0),info.normal,gameObject);
					
					if(info.collider.gameObject.tag == "Player"){
						Player playerCtrl = (Player)info.collider.gameObject.GetComponent(typeof(Player));
						playerCtrl.GetComponent<NetworkView>().RPC("spellHit", RPCMode.All,11);
					}
				}else{
					connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
					connecter.spellCtrl.instantSpell(12,ray.GetPoint(30f)+new Vector3(0,0.5f,0),info.normal,gameObject);
				}
			}else if(summoningSpell == 12){ //Back2Battle spell!
				// Heals 30, capped at the maximum by updateHealth.
				GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, 30);
				
				connecter.effectCtrl.spelleffect(1,model.transform.position, model.transform.rotation);
				connecter.spellCtrl.instantSpell(15,model.transform.position+new Vector3(0,2f,0),new Vector3(0,0,0),model.gameObject);
				connecter.effectCtrl.spelleffect(8, wand.position, Quaternion.identity);
			}else if(summoningSpell == 13){	//static Shock
				// Static shock fires projectile 1 from the wand hand toward the point 30 units
				// along the mouse ray.
				connecter.spellCtrl.projectileSpell(1, wandHand.position, model.gameObject.transform, 3, ray.GetPoint(30f));
			}

		}

	}
	
	/// <summary>
	/// Clears all six element flags.
	/// </summary>
	void resetElements(){
		element_enemy = false;
		element_fire = false;
		element_light = false;
		element_self = false;
		element_shield = false;
		element_team = false;
	}
	
	/// <summary>
	/// Opens the appearance editor. It moves the player to a fixed spot facing 180 degrees and
	/// stops movement and name tags. It hides every Player-tagged model, then shows this one again
	/// after the loop.
	/// </summary>
	public void activeCharacterMod(){
		modScreen.active = true;

		CameraController cameraCtrl = (CameraController)camerarotation.gameObject.GetComponent(typeof(CameraController));
		cameraCtrl.characterModScreen = true;
		
		gameObject.transform.position = new Vector3(1.038493f,-2.725044f,-997.8409f);
		gameObject.transform.rotation = Quaternion.Euler(0,180,0);
		wand.transform.rotation = Quaternion.Euler(0,0,0);
		
		tagCtrl.disableGUI = true;
		characterMovement.enabled = false;
		GameObject[] tags = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject tag in tags){
			Player playerCtrl = (Player)tag.GetComponent(typeof(Player));
			playerCtrl.model.SetActive(false);
		}
		
		model.SetActive(true);
	}
	
	/// <summary>
	/// Closes the editor: restores movement, the camera and name tags, moves the player to a fixed
	/// return spot and shows every player model.
	/// </summary>
	public void deactiveCharacterMod(){
		modScreen.active = false;
		characterMovement.enabled = true;
		CameraController cameraCtrl = (CameraController)camerarotation.gameObject.GetComponent(typeof(CameraController));
		cameraCtrl.characterModScreen = false;
		gameObject.transform.position = new Vector3(-259.34f,-29.75f,-162.7f);
		
		tagCtrl.disableGUI = false;
		GameObject[] tags = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject tag in tags){
			Player playerCtrl = (Player)tag.GetComponent(typeof(Player));
			playerCtrl.model.SetActive(true);
		}
	}
	
	/// <summary>
	/// Insanity keeps movement off and plays the insanity clip until the 5-second timer set by
	/// spellHit runs out.
	/// </summary>
	void updateBuffs(){
		if(buff_insanity){
			characterMovement.enabled = false;
			model.GetComponent<Animation>().CrossFade("mp_insanity", 0.2f);
			buff_insanitytimer -= 1f*Time.deltaTime;
			if(buff_insanitytimer<0f){
				buff_insanity = false;
				characterMovement.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Drives the run animation from WASD: forward and strafe play mp_run at speed 3, and backward
	/// at -1.5, reversed at half rate. Later checks overwrite earlier ones, so any combination that
	/// includes S ends reversed.
	/// </summary>
	void InputMovement(){
		if(Input.GetKey(KeyCode.W)){
			model.GetComponent<Animation>()["mp_run"].speed = 3f;
			model.GetComponent<Animation>().CrossFade("mp_run", 0.2f);
			if(combatTimer==0){
				model.GetComponent<Animation>().CrossFade("mp_idlecombatstaff", 0.2f);
			}
		}

		if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.S)){
			
			// Footsteps follow a 0.7-second cycle: sound 4 in the 0.05 to 0.1 window and sound 5
			// in the 0.45 to 0.5 window, skipped when walking backward. playedStepSound stops
			// repeats within a window, and releasing the keys restarts the cycle.
			if(footstepcounter>0.05f && footstepcounter<0.1f && playedStepSound==0){
				connecter.soundCtrl.playSoundNetwork(4, transform.position);
				playedStepSound=1;
			}
			if(footstepcounter>0.45f && footstepcounter<0.5f && playedStepSound==1 && !Input.GetKey(KeyCode.S)){
				connecter.soundCtrl.playSoundNetwork(5, transform.position);
				playedStepSound=2;
			}
			
			footstepcounter += 1f*Time.deltaTime;
			if(footstepcounter>0.7f){
				footstepcounter=0f;
				playedStepSound=0;
			}
		}else{
			footstepcounter = 0f;
		}

		if(Input.GetKey(KeyCode.S)){
			model.GetComponent<Animation>()["mp_run"].speed = -1.5f;
			model.GetComponent<Animation>().CrossFade("mp_run", 0.2f);
			if(combatTimer==0){
				model.GetComponent<Animation>().CrossFade("mp_idlecombatstaff", 0.2f);
			}
		}
		
		// Space starts a jump only from the ground (jumping 0). Standing within 1 unit of a
		// Teleporter-tagged object also moves the player to that teleporter's stored x, y, z.
		if(Input.GetKeyDown(KeyCode.Space) && jumping==0f){
			jumping = 0.1f;
			connecter.soundCtrl.playSound(22, connecter.player.transform.position);
			GameObject[] gos = GameObject.FindGameObjectsWithTag("Teleporter");
			foreach(GameObject go in gos){
				if(Vector3.Distance(gameObject.transform.position,go.transform.position)<1f){
					Teleporter teleCtrl = (Teleporter)go.GetComponent(typeof(Teleporter));
					connecter.effectCtrl.spelleffect(5,transform.position, Quaternion.identity);
					gameObject.transform.position = new Vector3(teleCtrl.x,teleCtrl.y,teleCtrl.z);
					connecter.effectCtrl.spelleffect(5,transform.position, Quaternion.identity);
					connecter.soundCtrl.playSoundNetwork(8, gameObject.transform.position);
				}
			}
		}
		
		if(Input.GetKey(KeyCode.D)){
			model.GetComponent<Animation>()["mp_run"].speed = 3f;
			model.GetComponent<Animation>().CrossFade("mp_run", 0.2f);
			if(combatTimer==0){
				model.GetComponent<Animation>().CrossFade("mp_idlecombatstaff", 0.2f);
			}
		}
		
		if(Input.GetKey(KeyCode.A)){
			model.GetComponent<Animation>()["mp_run"].speed = 3f;
			model.GetComponent<Animation>().CrossFade("mp_run", 0.2f);
			if(combatTimer==0){
				model.GetComponent<Animation>().CrossFade("mp_idlecombatstaff", 0.2f);
			}
		}
		
		if(Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.D)){
			model.GetComponent<Animation>()["mp_run"].speed = 3f;
			model.GetComponent<Animation>().CrossFade("mp_run", 0.2f);
		}
		
		if(Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.A)){
			model.GetComponent<Animation>()["mp_run"].speed = 3f;
			model.GetComponent<Animation>().CrossFade("mp_run", 0.2f);
		}
		
		if(Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D)){
			model.GetComponent<Animation>()["mp_run"].speed = -1.5f;
			model.GetComponent<Animation>().CrossFade("mp_run", 0.2f);
		}
		
		if(Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.A)){
			model.GetComponent<Animation>()["mp_run"].speed = -1.5f;
			model.GetComponent<Animation>().CrossFade("mp_run", 0.2f);
		}
	
		
	}

	/// <summary>
	/// Next(1,3) yields 1 or 2, picking one of the two cast clips; Update plays it for 1 second.
	/// </summary>
	public void playSpellCastAnimation(){
		castingSpellAnimationTimer = 1f;
		System.Random rndCastingSpellAnimation = new System.Random();
		int randomNumber = rndCastingSpellAnimation.Next(1,3);
		Debug.Log("random:"+randomNumber);
		castingSpellAnimation = randomNumber;
	}
	
	// Sends a text message to all other players over the network.
	// Allows players to see what message another player sent in his tag.
	[RPC]
	public void sendChatMessage(string msg)
	{
		tagCtrl.sendChatMessage(msg); 
	}
	
	/// <summary>
	/// Runs on every copy that receives it. Negative amounts play hurt sound 13, 14 or 15,
	/// subtract, broadcast the result and handle death. Positive amounts heal up to the maximum: 45
	/// + 30 with a maximum of 50 gives 50.
	/// </summary>
	[RPC]
	public void updateHealth(int amount){
		if(amount < 0){
			
			System.Random r = new System.Random();
			int randint = r.Next(13,16);
			
			connecter.soundCtrl.playSound(randint, transform.position);
			
				if(inBattle || !inBattle){
					currentHealth += amount;
					
					Debug.Log("taking dommage :D"+name+", "+playerName);
					
					GetComponent<NetworkView>().RPC("updateHealthAmount",RPCMode.All,currentHealth,maxHealth, playerName);
					
					// On death, health is refilled at once and the death pose and death screen are
					// set up. Every copy is then marked deadInBattle, and the battle controller is
					// asked to check for dead players.
					if(currentHealth <= 0){
						currentHealth = maxHealth;
						connecter.soundCtrl.playSoundNetwork(16, transform.position);
						deathrot = model.transform.rotation;
						showDeathScreen = true;
						cameraCtrl.lockCursor = false;
						GetComponent<NetworkView>().RPC("deathInBattle",RPCMode.All);
						battleCtrl.GetComponent<NetworkView>().RPC("checkDeadPlayers",RPCMode.All);
					}
				}
		}else{
			
			if(currentHealth + amount >= maxHealth){
				Debug.Log("Current:"+currentHealth+", max health:"+maxHealth);
				currentHealth = maxHealth;
			}else{
				currentHealth += amount;
			}
			GetComponent<NetworkView>().RPC("updateHealthAmount",RPCMode.All,currentHealth,maxHealth, playerName);
		}
	}
	
	/// <summary>
	/// Applies the health values only on the copy whose player name matches the name sent.
	/// </summary>
	[RPC]
	public void updateHealthAmount(int hp, int max, string name){
		if(playerName==name){
			Debug.Log(currentHealth+", "+name+", "+playerName);
			currentHealth = hp;
			maxHealth = max;
		}
	}
	
	[RPC]
	public void deathInBattle(){
		deadInBattle = true;
	}

	/// <summary>
	/// On the owned copy with the matching name, re-enables name tags, frees the cursor and starts
	/// the 5-second defeat or victory countdown. Any other value of v skips the countdown.
	/// </summary>
	[RPC]
	public void endBattle(string name, string v){
		if(playerName==name && GetComponent<NetworkView>().isMine){
			tagCtrl.disableGUI = false;
			if(v=="defeat"){
				endbattletimerdefeat = 5f;
			}else if(v=="victory"){
				endbattletimervictory = 5f;
			}
			cameraCtrl.lockCursor = false;
		}
	}


	/// <summary>
	/// Has no ownership check, so every copy that receives it shows the screen and rolls its own
	/// drops.
	/// </summary>
	[RPC]
	public void showEndBattleScreen(string v, int id){
		
		if(v=="victory"){
			showVictoryScreen = true;
			showDeathScreen = false;
			
			calculateDrops(v, id);
		}else if(v=="defeat"){
			
			showDefeatScreen = true;
			showDeathScreen = false;
			
			calculateDrops(v, id);
		}
	}
	
	/// <summary>
	/// For battle 1, defeat always yields item type 1. Victory yields item type 7 when a roll of 0
	/// to 99 lands below 50, a one-in-two chance.
	/// </summary>
	public void calculateDrops(string v, int id){
		if(v=="defeat" && id == 1){
			Item temp_item = connecter.itemCtrl.createItem(1);
			lootItems.Add(temp_item);
		}
		if(v=="victory" && id == 1){
			System.Random r = new System.Random();
			int dropRoll = r.Next(0, 100);
			if(dropRoll<50){
				Item temp_item = connecter.itemCtrl.createItem(7);
				lootItems.Add(temp_item);
			}
		}
	}
	
	/// <summary>
	/// Owner only, battle 1: switches to the boss camera with letterboxing for 5 seconds and shows
	/// the boss text and health bar. It then wakes the boss object found by name.
	/// </summary>
	[RPC]
	public void prepareBossFight(int id){
		if(GetComponent<NetworkView>().isMine && id == 1){
			Debug.Log("preparing :D");
			cameraCtrl.battlecamera = 2;
			cinematics = true;
			
			cameraCtrl.changeBattlecamBackTimer = 5f;
			showBossOpenedText = true;
			showHellsmithInfo = true;
			hellsmithCtrl = (Hellsmithcontroller)GameObject.Find("Hellsmith").GetComponent(typeof(Hellsmithcontroller));
			hellsmithCtrl.active = true;
			inBossFight = true;
		}
	}
	
	/// <summary>
	/// Owner only: finds the named opponents and teammates among Player-tagged objects, skipping
	/// empty names. It then leaves the queue, starts the battle music and the 20-second countdown,
	/// and places the swords just off each screen edge.
	/// </summary>
	[RPC]
	public void startBattle(string op1, string op2, string team1, string team2){
		if(GetComponent<NetworkView>().isMine){
			GameObject[] tags = GameObject.FindGameObjectsWithTag("Player");
			foreach(GameObject tag in tags){
				Player playerCtrl = (Player)tag.GetComponent(typeof(Player));
				
				Debug.Log("Looking for "+op1+": "+playerCtrl.playerName);
				
				if(op1!=string.Empty){
					if(playerCtrl.playerName==op1){
						opponent1 = playerCtrl;
						Debug.Log("found opponent xD");
					}
				}
				
				if(op2!=string.Empty){
					if(playerCtrl.playerName==op2){
						opponent2 = playerCtrl;
					}
				}
				
				if(team1!=string.Empty){
					if(playerCtrl.playerName==team1){
						teammate1 = playerCtrl;
					}
				}
				
				if(team2!=string.Empty){
					if(playerCtrl.playerName==team2){
						teammate2 = playerCtrl;
					}
				}
			}
			inBattle = true;
			inQueue = false;
			connecter.soundCtrl.playSound(11, gameObject.transform.position);
			
			{
				
				GameObject musicmain = GameObject.Find("Battlestartmusic");
				musicmain.GetComponent<AudioSource>().Play();
				
				startBattleTimer = 20f;
				battleswordx = -64f;
				battleswordx2 = Screen.width+64;
			}
		}
		
	}
	
	/// <summary>
	/// Sets the name and level on every copy of this object; no name match is checked.
	/// </summary>
	[RPC]
	public void updatePlayerInfo(string name, int lv){
		playerName = name;
		level = lv;
	}
	
	/// <summary>
	/// Hides every leg mesh, then shows the one at index id.
	/// </summary>
	[RPC]
	public void updateEquipLegs(int id){
		foreach(GameObject bodypart in Equip_legs){
			bodypart.SetActive(false);
		}
		Equip_legs[id].SetActive(true);
	}
	
	/// <summary>
	/// Hides every body mesh, then shows the one at index id.
	/// </summary>
	[RPC]
	public void updateEquipBody(int id){
		foreach(GameObject bodypart in Equip_body){
			bodypart.SetActive(false);
		}
		Equip_body[id].SetActive(true);
	}
	
	/// <summary>
	/// Shows or hides the hat on every copy of this player.
	/// </summary>
	[RPC]
	public void enable_wizardHat(bool enable){
		wizardHat.SetActive(enable);
	}
	
	[RPC]
	public void enable_gloves(bool enable){
		basicGloves.SetActive(enable);
	}
	
	[RPC]
	public void enable_kabukimask(bool enable){
		kabukiMask.SetActive(enable);
	}
	
}
