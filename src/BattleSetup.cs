/*
 * Runs a battle portal over Unity's legacy networking, so most state changes travel as NetworkView
 * RPCs to every peer. A player joins through addPlayerToQueue, which broadcasts setPlayersInQueue;
 * when the count reaches maxPlayersInQueue, startBattle marks the battle active and sends each
 * queued player its opponents and allies. checkDeadPlayers counts deaths per team, and in battle 1
 * the first death starts a boss fight after a timer that Update counts down before calling
 * showBossOpenAnimation. A death during the boss fight, or the y key, resets the battle along with
 * its pillars, floors, Hellsmith and fire cave pillars.
 */
using UnityEngine;
using System.Collections;

public class BattleSetup : MonoBehaviour {

	public string[] HS_1V1_playerNames;
	public int playersInQueue;
	public int maxPlayersInQueue;
	public int battleID;
	/// <summary>
	/// Queued names in join order; an index here decides the opponent and ally order that
	/// startBattle sends.
	/// </summary>
	public ArrayList playerNames = new ArrayList();
	public ArrayList survivedPlayerNames = new ArrayList();
	float resetTimer;
	public Player[] playerCtrls;
	/// <summary>
	/// Recounted from zero on each checkDeadPlayers call: battlePlayerID 0 and 2 count for team 1,
	/// and 1 and 3 count for team 2.
	/// </summary>
	public int team1dead;
	public int team2dead;
	public bool bossfight;
	public Hellsmithcontroller hellsmithCtrl;
	/// <summary>
	/// Idle at -4 or below; set to 2 to fire showBossOpenAnimation about two seconds later in
	/// Update.
	/// </summary>
	public float showBossOpenAnimationTimer;
	public bool battleInAction;

	void Start () {
	
	}

	/// <summary>
	/// Does nothing unless a battle is active; recounts deaths only among players whose name is in
	/// playerNames, and adds each living one to survivedPlayerNames.
	/// </summary>
	[RPC]
	public void checkDeadPlayers()
	{
		if (battleInAction)
		{
			team1dead = 0;
			team2dead = 0;
	
			Debug.Log("checkomg");
			GameObject[] objectsArr = GameObject.FindGameObjectsWithTag("Player");
			
			// These two loops only log names; the matching happens in the nested loop below.
			foreach (string n in playerNames)
			{
				Debug.Log("battlename:" + n);
			}
			
			foreach (GameObject g in objectsArr)
			{	 
				Player player = (Player)g.GetComponent (typeof (Player));
				Debug.Log("name:" + player.playerName);
			}
			
			foreach (string n in playerNames)
			{
				foreach (GameObject g in objectsArr)
				{
					Player player = (Player)g.GetComponent (typeof (Player));
					
					if (player.playerName == n){
						if (player.deadInBattle) {
							if (player.battlePlayerID == 0 || player.battlePlayerID == 2) {
								team1dead++;
								Debug.Log(player.playerName + " dead team  1");
							}
							if (player.battlePlayerID == 1 || player.battlePlayerID == 3) {
								team2dead++;
								Debug.Log(player.playerName + " dead team 2");
							}
						}
						else
						{
							Debug.Log(player.playerName + " not dead");
							survivedPlayerNames.Add(player.playerName);
						}
					}
				}
			}
			
			// Only battle 1 has a boss phase. The first call that finds a death starts the intro
			// timer; any later call that finds a death, once bossfight is set, ends the battle on
			// all peers.
			if (battleID == 1)
			{
				if (team1dead == 1 || team2dead == 1)
				{
						// Start Boss Battle!
					if (!bossfight)
					{
						showBossOpenAnimationTimer = 2f;
						bossfight = true;
						Debug.Log("starting bossfight. Survived players:");
						foreach (string n in survivedPlayerNames)
						{
							Debug.Log(n);
						}
			
					}
						// Player died DURING bossfight
					else if ( team1dead == 1 || team2dead == 1 )
					{
						Debug.Log("bossfight was going and someone died lol");
						GetComponent<NetworkView>().RPC("reset", RPCMode.All, 1);
						GetComponent<NetworkView>().RPC("changeInActionStatus", RPCMode.All, false);
					}
				}
			}
		}
		
	}
	
	public void showBossOpenAnimation()
	{
		Debug.Log("showing boss :D");
		
		GameObject[] objectsArr = GameObject.FindGameObjectsWithTag("Player");
			
			foreach (GameObject g in objectsArr)
			{	 
				Player player = (Player)g.GetComponent (typeof (Player));
				Debug.Log("Going through names: " + player.playerName);
				// Only living queued players are sent into the boss fight; dead or unqueued
				// players are just logged.
				if (playerNames.Contains(player.playerName)) {	
					if (!player.deadInBattle)
					{
						Debug.Log("eveything good sengin prepare xD" + player.playerName);
				       player.GetComponent<NetworkView>().RPC("prepareBossFight", RPCMode.All, 1);
				    }
				    else
				    {
				    	Debug.Log(player.playerName + " is dead lol");
				    }
				}
				else
				{
					Debug.Log(player.playerName + "doesn't exist in battle lol ");
					foreach (string n in playerNames)
					{
						Debug.Log(n);
					}
					Debug.Log("DONE");
				}
			}
			
		   GameObject[] firecavePillars = GameObject.FindGameObjectsWithTag("Firecavepillar");
			
			// Each pillar gets an even index in the order FindGameObjectsWithTag returns them: 0,
			// 2, 4 and so on.
			int count = 0;
			
			foreach (GameObject g in firecavePillars)
			{	 
				firecavepillar cave = (firecavepillar)g.GetComponent (typeof (firecavepillar));
				cave.GetComponent<NetworkView>().RPC("changeActive", RPCMode.All, 1, count);
				count = count + 2;
			}
			
	}

	/// <summary>
	/// Refused while a battle is active. Otherwise the matching player gets this controller and an
	/// enterQueue RPC, and every peer then learns the new count through setPlayersInQueue.
	/// </summary>
	public void addPlayerToQueue(string playerName) {
		if (!battleInAction)
		{
			if (!playerNames.Contains(playerName)) {
				GameObject[] objectsArr = GameObject.FindGameObjectsWithTag("Player");

				foreach (GameObject g in objectsArr) {	 
					Player player = (Player)g.GetComponent (typeof (Player));

					if (player.playerName == playerName){

						player.battleCtrl = (BattleSetup)gameObject.GetComponent (typeof (BattleSetup));

						// playerNames.Count is read before setPlayersInQueue appends the name, so
						// the first joiner gets 0 and the second gets 1.
						player.GetComponent<NetworkView>().RPC("enterQueue", RPCMode.All, playerName, battleID, playerNames.Count);

						Debug.Log("ADDed to que :DDD");
						player.tagCtrl.sendChatMessage("Joined queue for battle. ID:" + battleID );
					}
				}
				Debug.Log("players: " + playersInQueue);
				// Sends the new absolute count rather than an increment, so each receiver
				// overwrites its own playersInQueue.
				GetComponent<NetworkView>().RPC("setPlayersInQueue", RPCMode.All, playersInQueue+1, playerName);
			}
			else {
				Debug.Log("ur alredy que :DDD");
			}
		}
		else
		{
			Debug.Log("action");
			GameObject[] objectsArr = GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject g in objectsArr)
			{	 
				Player player = (Player)g.GetComponent (typeof (Player));
				if (player.playerName == playerName){
					// Reads the first two queue slots, which matches a two-player battle.
					player.tagCtrl.sendChatMessage("Players currently in battle: " + playerNames[0] + ", " + playerNames[1]);
					player.tagCtrl.sendChatMessage("This portal is already in use");
				}
			}
		}
	}
	
	/// <summary>
	/// Runs on every peer that reaches the limit in setPlayersInQueue. Each player gets four names:
	/// the two opponents first, then their own team. Battle 2 is two against two; battle 1 is one
	/// against one, with empty strings filling the unused slots.
	/// </summary>
	public void startBattle() {
		GetComponent<NetworkView>().RPC("changeInActionStatus", RPCMode.All, true);
		
		GameObject[] objectsArr = GameObject.FindGameObjectsWithTag("Player");

		foreach (GameObject g in objectsArr) {	 
			Player player = (Player)g.GetComponent (typeof (Player));

			if (playerNames.Contains(player.playerName)) {
				if (battleID == 2) {
					if (player.battlePlayerID == 0 || player.battlePlayerID == 2) {
						// A team 1 player (slot 0 or 2) gets opponents 1 and 3, then allies 0 and
						// 2; the branch below mirrors this for team 2.
						player.GetComponent<NetworkView>().RPC("startBattle", RPCMode.All, playerNames[1], playerNames[3], playerNames[0], playerNames[2] );

					}
					else if (player.battlePlayerID == 1 || player.battlePlayerID == 3) {
						player.GetComponent<NetworkView>().RPC("startBattle", RPCMode.All, playerNames[0], playerNames[2], playerNames[1], playerNames[3] );
					}
				}
				if (battleID == 1) {
					if (player.battlePlayerID == 0) {
						player.GetComponent<NetworkView>().RPC("startBattle", RPCMode.All, playerNames[1], string.Empty, playerNames[0], string.Empty );
					}
					else if (player.battlePlayerID == 1) {
						player.GetComponent<NetworkView>().RPC("startBattle", RPCMode.All, playerNames[0], string.Empty, playerNames[1], string.Empty );
					}
				}
			}
		}
	}

	[RPC]
	public void removePlayerFromQueue(string playername) {
		
		playerNames.Remove(playername);
		playersInQueue = playersInQueue - 1;

	}

	[RPC]
	public void setPlayersInQueue(int players, string playerName) {
		playerNames.Add(playerName);
		playersInQueue = players;
		Debug.Log(playersInQueue + " " + maxPlayersInQueue);
		// Equality test: the battle starts on the exact call that fills the queue, e.g. the second
		// join when maxPlayersInQueue is 2.
		if (playersInQueue == maxPlayersInQueue) {
			startBattle();
		}
	}

	[RPC]
	public void changeInActionStatus(bool a) {
		battleInAction = a;
	}

	[RPC]
	public void reset(int id)
	{
		// The id check makes a reset act only on the battle it names: checkDeadPlayers passes 1,
		// and Update passes this battle's own battleID.
		if (battleID == id) {
			
			battleInAction = false;
			playersInQueue = 0;
			bossfight = false;
			battleInAction = false;
			team1dead = 0;
			team2dead = 0;
			playerNames = new ArrayList();

			// Pillars
			GameObject[] hellsmithPillars = GameObject.FindGameObjectsWithTag("Hellsmithpillar1v1");
			
			foreach (GameObject g in hellsmithPillars) {	 
			g.GetComponent<NetworkView>().RPC("reset", RPCMode.All);
			}
			
			GameObject[] breakingFloors = GameObject.FindGameObjectsWithTag("Breakingfloor");
			
			// Each breaking floor is put back as a fixed, colliding object at a set height,
			// keeping its x and z.
			foreach (GameObject g in breakingFloors) {
				
				g.GetComponent<Collider>().enabled = true;
				g.GetComponent<Rigidbody>().isKinematic = true;
				g.GetComponent<Rigidbody>().useGravity = false;
				g.transform.position = new Vector3(g.transform.position.x,10.41071f, g.transform.position.z);
			}
			
			// Hellsmith
			
			hellsmithCtrl = (Hellsmithcontroller)GameObject.Find("Hellsmith").GetComponent (typeof (Hellsmithcontroller));
			
			hellsmithCtrl.GetComponent<NetworkView>().RPC("reset", RPCMode.All);
			
			// Firecaves
			
			GameObject[] firecavePillars = GameObject.FindGameObjectsWithTag("Firecavepillar");
			
			foreach (GameObject g in firecavePillars) {	 
				firecavepillar cave = (firecavepillar)g.GetComponent (typeof (firecavepillar));	 
				cave.GetComponent<NetworkView>().RPC("reset", RPCMode.All);
			}
		}
	}
	 
	void Update () {
		if (battleInAction) {
			// While a battle runs, pressing y gives every queued player a defeat and then resets
			// this battle on all peers.
			if (Input.GetKeyDown("y")) {
				
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("Player")) {
					Player player = (Player)g.GetComponent(typeof(Player));
					if (playerNames.Contains(player.playerName)) {
						player.GetComponent<NetworkView>().RPC("endBattle", RPCMode.All, player.playerName, "defeat");
					}
				}
				GetComponent<NetworkView>().RPC("reset", RPCMode.All, battleID);

			}
		}
		
		// The timer stops counting at -4. When it drops below 0 it is pinned to -4, so
		// showBossOpenAnimation runs once per countdown. For example, starting from 2 it fires
		// after about two seconds.
		if (showBossOpenAnimationTimer > -4f) {
			showBossOpenAnimationTimer -= 1f * Time.deltaTime;
			if (showBossOpenAnimationTimer < 0f && showBossOpenAnimationTimer > -4f){
				showBossOpenAnimationTimer = -4f;
				showBossOpenAnimation();
				Debug.Log("Showing bossssss sxDDD");
			}
		}
	}
}
