/*
 * Runs an NPC conversation as a numbered-line state machine. updateDialogue(line) freezes player
 * movement and unlocks the cursor. Its switch then sets the text, a four-choice question or a side
 * effect for that line number. Update reveals dialogueText into currentText one character per
 * frame. OnGUI draws the box with "Hurry up" while text is still appearing, answer buttons when
 * question is set, and otherwise "Continue", which requests currentLine+1. Line numbers without a
 * case fall to default, which closes the dialogue and restores movement, cursor lock and the
 * player camera. Start must run before any line is requested, because every path goes through
 * connecter.
 */
using System;
using UnityEngine;
public class NPCDialogue : MonoBehaviour {
	/// <summary>
	/// Line being shown; Continue moves to the next number, so a gap in the case numbering ends the
	/// talk, e.g. 10 leads to 11, which has no case and closes the dialogue.
	/// </summary>
	public int currentLine;
	public GUISkin skin;
	/// <summary>
	/// Gates both the typing in Update and all drawing in OnGUI.
	/// </summary>
	public bool dialogueActive= false;
	public string dialogueText;
	private string currentText;
	private int characterCounter = 0;
	/// <summary>
	/// When true and the text is fully shown, OnGUI offers the choice buttons instead of Continue;
	/// it is cleared after a choice is clicked.
	/// </summary>
	public bool question = false;
	/// <summary>
	/// Choice labels; an empty label hides that button.
	/// </summary>
	private string q1,q2,q3,q4;
	/// <summary>
	/// Line number that each matching choice jumps to.
	/// </summary>
	private int q1goto,q2goto,q3goto,q4goto;
	/// <summary>
	/// Found by object name in Start; the shared hub for player, menu and sound controllers.
	/// </summary>
	public Connecter connecter;
	public bool showShop = false;
	
	void Start(){
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
	}
	void Update(){

		// Compares lengths rather than the counter, so nothing more is appended once the text is
		// complete or skipped. Example: "Yo" shows "Y" on one frame, "Yo" on the next, then stops.
		if(dialogueActive && currentText.Length < dialogueText.Length){
			currentText += dialogueText[characterCounter];
			characterCounter++;
		}
	}
	/// <summary>
	/// Only stores the prompt and choices. It relies on updateDialogue having already cleared
	/// currentText, so the prompt types out like normal text. Targets paired with empty labels are
	/// never reachable.
	/// </summary>
	public void setQuestion(string questiontext, string q11,string q22,string q33, string q44 ,int goto1, int goto2, int goto3,int goto4){
		question = true;
		dialogueText = questiontext;
		q1 = q11;
		q2 = q22;
		q3 = q33;
		q4 = q44;
		q1goto = goto1;
		q2goto = goto2;
		q3goto = goto3;
		q4goto = goto4;
	}
	void OnGUI(){
		if(dialogueActive==true){

			GUI.skin=skin;
			// A 400x200 box centred horizontally whose top is 300 px above the bottom edge. On a
			// 1920-wide screen it starts at x=760, and the single button sits at x=900, 135 px
			// above the bottom.
			GUI.Box(new Rect((((Screen.width/2))-200),(Screen.height-300),400,200), ""+currentText,skin.GetStyle("NPCinfowindow"));

			if(currentText.Length<dialogueText.Length){
				if(GUI.Button(new Rect((((Screen.width/2))-200+140),Screen.height-300+165,118,22), "Hurry up")){
					// Copying the whole text makes the length checks here and in Update treat the
					// line as finished from the next frame on.
					currentText = dialogueText;
				}
			}else if(question == true){
				if(q1!=String.Empty){
					// Choices form a 2x2 grid: q1 and q2 sit 30 px above the Continue position,
					// shifted 80 px left and right; q3 and q4 sit on the same row as Continue.
					if(GUI.Button(new Rect((((Screen.width/2))-200+140-80),Screen.height-300+165-30,118,22), q1)){
						// question is cleared after updateDialogue returns. A choice target must
						// therefore be a plain text line: a target that called setQuestion would
						// lose its choices and show Continue instead.
						updateDialogue(q1goto);
						question = false;
					}
				}
				if(q2!=String.Empty){
					if(GUI.Button(new Rect((((Screen.width/2))-200+140+80),Screen.height-300+165-30,118,22), q2)){
						updateDialogue(q2goto);
						question = false;
					}
				}
				if(q3!=String.Empty){
					if(GUI.Button(new Rect((((Screen.width/2))-200+140-80),Screen.height-300+165,118,22), q3)){
						updateDialogue(q3goto);
						question = false;
					}
				}
				if(q4!=String.Empty){
					if(GUI.Button(new Rect((((Screen.width/2))-200+140+80),Screen.height-300+165,118,22), q4)){
						updateDialogue(q4goto);
						question = false;
					}
				}

			}else{
				// Example chain: 1 → 2 → 3 → 4 → 5, and 5 has no case, so the talk ends.
				if(GUI.Button(new Rect((((Screen.width/2))-200+140),Screen.height-300+165,118,22), "Continue")){
					updateDialogue(currentLine+1);
				}
			}
		}
	}
	/// <summary>
	/// Called by NPCcontroller and by this class's own buttons. Movement is disabled for every
	/// line, including lines that fall to default, which re-enables it.
	/// </summary>
	public void updateDialogue(int line){
		connecter.playerCtrl.characterMovement.enabled = false;
		connecter.playerCtrl.cameraCtrl.lockCursor = false;

		currentLine = line;
		dialogueActive = true;
		// Resets the typing state so each new line starts blank.
		characterCounter = 0;
		currentText = "";
		GameObject vasemateCollider;
		Collider vasemateColliderScript;
		switch(line){
		case 1:
			dialogueText = "Yo man :DDDDDD";
			break;
		case 2:
			dialogueText = "If you are in a hurry you might want me to talk faster, otherwise it might ŧake a long time to hear all the useless stuff I have to say. You can press the button below to do this. Otherwise I'll just keep talking and wasting your precious time and most of all your precious XP blah blah bbeleeeeeeeeehhhh blah blah Kappa Kappa Kappa Kappa blah blah blah blah blah blah blah blah blah blah blah blah blah blaaaaaaaaaaaaah bbbbbbbl llll aaaaaa hhh A q p W lololo hahahahahah blaaah";
			break;
		case 3:	
			dialogueText = "Understood? Let's practice one more time.";
			break;
		case 4:	
			dialogueText = "AAAaAAAAAAAA   AAAAAAAAAAAAAAAAAAAAAAAAAA   AAAAAAAAAAAAAAAAAAA  AAAAAAAAAAAAAAA  AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA  AAAAAAAAAAAAAAAAAAAAAAAAAAAAA  AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAaAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAa";
			break;
		case 6:
			dialogueText = "halooooo speciaaall ofeeeer just for youuuuu";
			if(connecter.menuCtrl.quests[0] == 1){
				connecter.menuCtrl.notification("Quest updated");
				connecter.menuCtrl.quests[0] = 2;
			}
			break;
		case 7:
			setQuestion("Accept special offer just for you??","Yes","No","","",8,10,0,0);
			break;
		case 8:
			dialogueText = "I can make yuu look beutifuuuull okeeeee???";
			break;
		case 9: 
			setQuestion("Become more beautiful?","Yes","No","","",12,10,0,0);
			break;
		case 10:
			dialogueText = "okeee come ageennnn";
			break;
		case 12:
			connecter.playerCtrl.activeCharacterMod();
			goto default;
		case 15:
			dialogueText = "u want buy???? books dude";
			break;
		case 16:
			setQuestion("buy?","Yes","No","","",17,18,0,0);
			break;
		case 17:
			// Closes the dialogue without running default, so movement stays disabled and the
			// cursor stays unlocked while the shop is open.
			connecter.menuCtrl.showShop = 1;
			connecter.menuCtrl.getShopItems(1);
			dialogueActive = false;
			break;
		case 18:
			// Offers the quest only if quest 0 has not been started.
			if(connecter.menuCtrl.quests[0] == 0){
				dialogueText = "ok then u want quest?? ??";
			}else{
				// Without this, Continue would go to 19 and offer the quest again; from 22 it goes
				// to 23, which ends the talk.
				currentLine = 22;
				goto case 22;
			}
			break;
		case 19:
			setQuestion("Quest?","Yes","No","","",20,22,0,0);
			break;
		case 20:
			dialogueText = "okee pliz go barber then u look ugly dude";
			break;
		case 21:
			connecter.menuCtrl.notification("New quest added");
			connecter.menuCtrl.quests[0] = 1;
			goto default;
		case 22:
			dialogueText = "oke then";
			break;
		case 30:
			dialogueText = "Welcome bank :D how can i help u??";
			break;
		case 31:
			setQuestion("Wat u want?","Access bank account","Nevermind","","",32,34,0,0);
			break;
		case 32:
			dialogueText = "sry not available yet xd";
			break;
		case 34:
			dialogueText = "okke bye";
			break;
		case 36:
			setQuestion("This is a public well","Take water","Take a bucket","Nevermind","",37,38,39,0);
			break;
		case 37:
			// Gives the item, posts a chat line and closes through default.
			connecter.playerCtrl.inventory.createItem(10013);
			connecter.playerCtrl.tagCtrl.sendChatMessage("You fill a bucket with water and take it");
			goto default;
		case 38:
			connecter.playerCtrl.inventory.createItem(10012);
			connecter.playerCtrl.tagCtrl.sendChatMessage("You take a bucket");
			goto default;
		case 39:
			goto default;
		case 40:
			// If the range is already active, the greeting is skipped and the challenge menu opens
			// directly.
			if(!connecter.menuCtrl.vasemateactive){
				dialogueText = "Welcome to Vasemate 2000 shooting range! We offer combat magic practice for beginners in a safe and easy way.";
			}else{
				goto case 46;
			}
			break;
		case 41:
			// A level above 5 in any one of the three spell lines only changes the prompt text;
			// both prompts lead to the same choices.
			if(connecter.playerCtrl.spellList.furyLevel > 5 || connecter.playerCtrl.spellList.assistanceLevel > 5 || connecter.playerCtrl.spellList.protectionLevel > 5){
				setQuestion("For 15 gold you may use the range for as long as you wish. Although unfortunately there's nothing you can learn from practicing here anymore, you may want to head down to the advanced combat area for more practice.","Enter (15g)","No thank you","","",42,45,0,0);
			}else{
				setQuestion("For 15 gold you may use the range for as long as you wish. You still seem to have a lot to learn from here, come on in!","Enter (15g)","No thank you","","",42,45,0,0);
			}
				break;
		case 42:
			if(connecter.playerCtrl.money < 15){
				// Continue then goes to 43, which has no case, so the talk ends without charging.
				dialogueText = "You don't have enough gold for the range.";
				break;
			}
			connecter.playerCtrl.money -= 15;
			connecter.menuCtrl.vasemateactive = true;
			GameObject musicObject;
			musicObject = GameObject.Find("Musiccontroller"); 
			musicObject.GetComponent<AudioSource>().Stop();
			musicObject = GameObject.Find("Trainingmusic"); 
			musicObject.GetComponent<AudioSource>().Play();
			connecter.soundCtrl.playSound(6,connecter.player.transform.position);
			connecter.playerCtrl.tagCtrl.sendChatMessage("The general activates Vasemate 2000 for you");
			vasemateCollider = GameObject.Find("Vasematecollider");
			vasemateColliderScript = (Collider)vasemateCollider.GetComponent(typeof(Collider));
			vasemateColliderScript.enabled = false;
			dialogueText = "Safe shooting! Talk to me again if it feels too easy, I've got a few shooting challenges and rewards for the most skilled ones.";
			break;
		case 45:
			goto default;
		case 46:
			setQuestion("Yes?","Challenges","Nevermind","","",47,45,0,0);
			break;
		case 47:
			dialogueText = "Challenges? Certainly! Destroy all 5 vases within a time limit and you win, it's as simple as that. I can offer you three difficulty levels: 6 secconds, 3 seconds and 1 second time limit to shoot all 5 vases.";
			break;
		case 48:
			setQuestion("Pick a difficulty","6 seconds","3 seconds","1.5 seconds","Nevermind",49,51,53,45);
			break;
		case 49:
			dialogueText = "Alright, 6 seconds, 5 vases! Time starts ticking when you hit your first vase. Good luck!";
			connecter.menuCtrl.vaseChallenge = 1;
			connecter.menuCtrl.vaseChallengeTimer = 6f;
			break;
		case 51:
			dialogueText = "Alright, 3 seconds, 5 vases! Time starts ticking when you hit your first vase. Good luck!";
			connecter.menuCtrl.vaseChallenge = 2;
			connecter.menuCtrl.vaseChallengeTimer = 3f;
			break;
		case 53:
			dialogueText = "Alright, 1.5 seconds, 5 vases! Time starts ticking when you hit your first vase. Good luck!";
			connecter.menuCtrl.vaseChallenge = 3;
			connecter.menuCtrl.vaseChallengeTimer = 1.5f;
			break;
		case 55:
			// Continue from here reaches 56's retry prompt, and from 57 it reaches 58's.
			dialogueText = "Time's up! Not quite.. Not quite.. Better luck next time.";
			break;
		case 56:
			setQuestion("Try again?","6 seconds","3 seconds","1 second","Nevermind",49,51,53,45);
			break;
		case 57:
			dialogueText = "Good shooting!! As promised, here's your reward!";
			break;
		case 58:
			setQuestion("Try again?","6 seconds","3 seconds","1.5 seconds","Nevermind",49,51,53,45);
			break;
		default:
			// Closes the dialogue and hands control back: movement, the cinematics flag, cursor
			// lock and the player camera are restored, and every NPC camera is switched off.
			dialogueActive = false;
			connecter.playerCtrl.characterMovement.enabled = true;
			connecter.playerCtrl.cinematics = false;
			connecter.playerCtrl.cameraCtrl.lockCursor = true;
			connecter.playerCtrl.cameraCtrl.GetComponent<Camera>().enabled = true;
			foreach(GameObject npcCamera in connecter.npcCameras){
				npcCamera.GetComponent<Camera>().enabled = false;
			}
			break;
		}
	}
}
