/*
 * Per-player name tag and chat HUD on a networked object. The owner's OnGUI draws channel buttons,
 * a scrolling log and an input field. On Return it sends the message by RPC to all clients:
 * updateChat shows it above the tag and sendGeneralChatMessage adds it to the log. The owner's
 * Update broadcasts the tag text every frame and runs a timer that later clears the speech text.
 * checkCommand accepts text commands only from one hard-coded player name.
 */
using System;
using UnityEngine;
public class NameTagController : MonoBehaviour {
	public GameObject[] cameras;

	private TextMesh textmesh;
	public string text = "";
	public string chatMessage;
	public string publicChatText = "a";
	public GameObject admintags;
	public Vector2 scrollPosition;
	public GUISkin skin;
	public Texture2D guiBar;
	public Texture2D red, blue, spellbg, plusmark, horizontalline;
	public bool disableGUI = false;
	public int currentHealth = 0;
	public int maxHealth = 100;
	public Texture2D word_light, word_self, word_enemy, word_fire,word_shield, word_team;
	public Texture2D spelltex_teamlight, spelltex_selflight, spelltex_fireball, spelltex_enemylight, spelltex_generalshield, spelltex_fireshield;
	public Texture2D defaultWindowBg;
	public  GameObject chatobj;
	public TextMesh chat;
	/// <summary>
	/// Chat log, with the newest message first.
	/// </summary>
	private string longString;
	/// <summary>
	/// Remaining display time for the speech text above the tag; it is set by message length.
	/// </summary>
	private float chatDisappearTimer=0f;
	/// <summary>
	/// 0 local, 1 world, 2 allies; it only selects which prefix label is drawn.
	/// </summary>
	private int chatChannel = 0;
	public GameObject player;
	public Connecter connecter;
	public Player playerCtrl;
	
	void Start () {
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		textmesh = (TextMesh) GetComponent(typeof(TextMesh));
		chat = (TextMesh) chatobj.GetComponent(typeof(TextMesh));
		sendChatMessage("Welcome to <b>č</b>iegus Magik.\nBasic commands: \n Release mouse - Hold Ctrl\n R - menu");	
	}
	
	[RPC]public void updateChat(string tx){
		chat.text = tx;
	}

	[RPC]public void updateText(string tx){
		if(textmesh != null){
			textmesh.text = tx;
			// Shows the admin tag object only for one hard-coded name.
			if(tx == "Tallabex"){
				admintags.SetActive(true);
			}else{
				admintags.SetActive(false);
			}
		}
	}
	
	[RPC]public void sendGeneralChatMessage(string msg, Vector3 pos){
		Debug.Log(msg);
		publicChatText = msg;
		sendChatMessage(msg);
	}
	public void checkCommand(string t){
		if(connecter.playerCtrl.playerName != "Tallabex"){
			return;
		}
		// "<givemoney" adds 10000 to the player's money.
		if(t == "<givemoney"){
			connecter.playerCtrl.money = connecter.playerCtrl.money + 10000;
		}
		if(t.StartsWith("<item ")){
			string[] newstr = t.Split(' ');
			int test;
			// "<item 123" creates item 123. "<item abc", or "<item " alone (which splits to an
			// empty second token), fails to parse and posts an error instead.
			bool success = Int32.TryParse(newstr[1],out test);
			if(success){
				connecter.playerCtrl.inventory.createItem(Convert.ToInt32(newstr[1]));
			}else{
				connecter.playerCtrl.tagCtrl.sendChatMessage("Please enter a correct value");
			}
		}
	}
	public void sendChatMessage(string msg){
		// Prepends with no size limit, so the log keeps growing.
		longString = msg+"\n"+longString;
	}
	void OnGUI(){
		GUI.skin = skin;
		if(GetComponent<NetworkView>().isMine && !disableGUI){
			if(GUI.Button(new Rect(Screen.width-320,Screen.height-225,93,25), "Local")){
				chatChannel = 0;
			}
			if(GUI.Button(new Rect(Screen.width-320+93,Screen.height-225,93,25), "World")){
				chatChannel = 1;
			}
			if(GUI.Button(new Rect(Screen.width-320+93+93,Screen.height-225,93,25), "Allies")){
				chatChannel = 2;
			}
			GUI.SetNextControlName("Chatbox");
			// A 150-px-tall view over 800 px of content.
			scrollPosition =  GUI.BeginScrollView(new Rect(Screen.width-320,Screen.height-160,300,150),scrollPosition, new Rect(0,0,0,800));
			GUI.TextArea(new Rect(0,0,280,800), ""); 
			GUI.TextArea(new Rect(0,0,280,800), "");
			GUI.TextArea(new Rect(0,0,280,800), "");
			GUI.TextArea(new Rect(0,0,280,800), ""+longString);
			GUI.EndScrollView();
			// checkCommand runs before the message is broadcast, so commands are also sent as
			// chat.
			if(Event.current.keyCode == KeyCode.Return && chatMessage != String.Empty){
				checkCommand(chatMessage);
				GetComponent<NetworkView>().RPC("updateChat",RPCMode.All,chatMessage);
				GetComponent<NetworkView>().RPC("sendGeneralChatMessage",RPCMode.All,"<color=#ffa500ff>"+text+" says: </color>"+chatMessage,gameObject.transform.position);
				// Timer by length: under 5 characters 0.1, 5–14 characters 0.25, longer 0.5.
				// Because it drops 0.1 per second, these last about 1, 2.5 and 5 seconds.
				if(chatMessage.Length < 5){
					chatDisappearTimer = 0.1f;
				}else if(chatMessage.Length >= 5 && chatMessage.Length < 15){
					chatDisappearTimer = 0.25f;
				}else{
					chatDisappearTimer = 0.5f;
				}
				chatMessage = String.Empty;
				GUI.FocusControl("");
			}
			// Pressing Return with an empty field moves focus into the input.
			if(Input.GetKeyDown(KeyCode.Return) && chatMessage == String.Empty){
				GUI.FocusControl("Chatinput");
			}
			GUI.SetNextControlName("Chatinput");
			// Input is limited to 35 characters.
			chatMessage = GUI.TextField(new Rect(Screen.width-320,Screen.height-200,280,35), chatMessage, 35);
			if(chatChannel == 0){
				GUI.Label(new Rect(Screen.width-340,Screen.height-195,280,35), "/l");
			}else if(chatChannel == 1){
				GUI.Label(new Rect(Screen.width-340,Screen.height-195,280,35), "/w");
			}else if(chatChannel == 2){
				GUI.Label(new Rect(Screen.width-340,Screen.height-195,280,35), "/a");
			}

		}
	}
	// Update is called once per frame
	void Update () {
		if(connecter.playerCtrl != null && connecter.playerCtrl.camerarotation!=null){
			transform.LookAt(connecter.playerCtrl.camerarotation.position);
			transform.Rotate(0f,180f,0f);
		}

		if(GetComponent<NetworkView>().isMine){
			if(chatDisappearTimer > 0){
				// Drops 0.1 per second of real time; once it goes below zero, the speech text is
				// cleared on all clients.
				chatDisappearTimer -= 0.1f*Time.deltaTime;
				if(chatDisappearTimer < 0){
					chatDisappearTimer = 0;
					GetComponent<NetworkView>().RPC("updateChat",RPCMode.All,"");
				}
			}
			// Broadcasts the tag text every frame, so other clients stay current.
			GetComponent<NetworkView>().RPC("updateText",RPCMode.All,text);
		}
	}

}
