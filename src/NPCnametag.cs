/*
 * Turns an NPC's name tag toward the local player's camera each frame, but only while a network
 * session is running. Start caches the TextMesh's initial text as showName.
 */
using UnityEngine;
public class NPCnametag : MonoBehaviour {
	public Connecter connecter;
	public string showName;
	public string showTitle;
	public GameObject title;
	// Use this for initialization
	void Start () {
		TextMesh tm = (TextMesh) gameObject.GetComponent(typeof(TextMesh));
		showName = tm.text;
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
	}
	
	// Update is called once per frame
	void Update () {
		if(Network.isClient || Network.isServer){
			if(connecter.playerCtrl != null && connecter.playerCtrl.camerarotation!=null){
				transform.LookAt(connecter.playerCtrl.camerarotation.position);
				// After LookAt, the tag is turned half a circle so the text reads the right way
				// from the camera instead of mirrored.
				transform.Rotate(0f,180f,0f);
			}
		}
	}
}
