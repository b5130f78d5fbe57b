/*
 * Maps an NPC's numeric id to its interaction. getOptions gives the menu label for an option slot,
 * and selectOption performs it. Most ids start NPCDialogue at that id's first line, play a sound
 * and switch to the NPC's cinematic camera. getNpcInfo builds a title and name string from the
 * linked nametag. Start must run first to resolve connecter and npcnametag.
 */
using UnityEngine;
public class NPCcontroller : MonoBehaviour {
	public GameObject nametag;
	public NPCnametag npcnametag;
	public int id;
	public Connecter connecter;
	void Start () {
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		npcnametag = (NPCnametag)nametag.GetComponent(typeof(NPCnametag)); 
	}

	/// <summary>
	/// Ids 0–4 enable npcCameras at the same index; any other id only sets cinematics.
	/// NPCDialogue's default case reverses both.
	/// </summary>
	public void setCamera(){

		connecter.playerCtrl.cinematics = true;
		if(id == 0){
			connecter.npcCameras[0].GetComponent<Camera>().enabled = true;
		}else if(id == 1){
			connecter.npcCameras[1].GetComponent<Camera>().enabled = true;
		}else if(id == 2){
			connecter.npcCameras[2].GetComponent<Camera>().enabled = true;
		}else if(id == 3){
			connecter.npcCameras[3].GetComponent<Camera>().enabled = true;
		}else if(id == 4){
			connecter.npcCameras[4].GetComponent<Camera>().enabled = true;
		}
	}

	/// <summary>
	/// The labels that getOptions returns must stay in step with the branches here.
	/// </summary>
	public void selectOption(int option){
		if(option == 0){
			if(id == 0){
				connecter.dialogueCtrl.updateDialogue(1);
				connecter.soundCtrl.playSound(21,connecter.player.transform.position);
				setCamera();
			}
			if(id == 1){
				connecter.dialogueCtrl.updateDialogue(6);
				connecter.soundCtrl.playSound(19,connecter.player.transform.position);
				setCamera();
			}
			if(id == 2){
				// Opens the battle menu and freezes movement without starting a dialogue.
				connecter.menuCtrl.showBattleMenu = true;
				connecter.playerCtrl.characterMovement.enabled = false;
				setCamera();
			}
			if(id == 3){
				connecter.soundCtrl.playSound(20,connecter.player.transform.position);
				connecter.dialogueCtrl.updateDialogue(15);
				setCamera();
			}
			if(id == 4){
				connecter.dialogueCtrl.updateDialogue(30);
				connecter.soundCtrl.playSound(19,connecter.player.transform.position);
				setCamera();
			}
			if(id == 5){
				connecter.soundCtrl.playSound(21,connecter.player.transform.position);
				// Opens shop 2 directly; no dialogue starts and the camera does not change.
				connecter.menuCtrl.showShop = 2;
								connecter.menuCtrl.getShopItems(2);
			}
			if(id == 6){
				connecter.dialogueCtrl.updateDialogue(36);
				setCamera();
			}
			if(id == 7){
				connecter.dialogueCtrl.updateDialogue(40);
				setCamera();
			}
		}
		// Option slot 1 only logs, and only for id 0.
		if(option == 1 && id == 0){
			Debug.Log("option1");
		}
	}
	public string getOptions(int option){
		if(option == 0){
			if(id == 0){
				return "Talk";
			}
			if(id == 1){
				return "Talk";
			}
			if(id == 2){
				return "Find battle";
			}
			if(id == 3){
				return "Talk";
			}
			if(id == 4){
				return "Talk";
			}
			if(id == 5){
				return "Trade";
			}
			if(id == 6){
				return "Interact";
			}
			if(id == 7){
				return "Talk";
			}
		}
		if(option == 1 && id == 0){
			return "Trade";
		}
		// Returned for every id and option pair without a label.
		return "-";
	}
	public string getNpcInfo(){
		TextMesh titleMesh = (TextMesh)npcnametag.title.GetComponent(typeof(TextMesh)); 
		// Title text, a newline, then the name cached by NPCnametag.
		return ""+titleMesh.text + '\n'+npcnametag.showName;
	}
	
	void Update () {
	
	}
}
