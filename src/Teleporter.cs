/*
 * When forceteleport is set and the player's position lies inside this collider's bounds, hands
 * the x, y, z destination to the menu controller's door fade and freezes movement. The
 * updateCoords RPC can replace the destination.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {
public float x,y,z;
public bool forceteleport;
public Connecter connecter;
	// Use this for initialization
	void Start () {
	connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
	}
	
	// Update is called once per frame
void Update () {
if(connecter.player != null && forceteleport)
{
	if(GetComponent<Collider>().bounds.Contains(connecter.player.transform.position))
	{
	// While a fade runs (doorFadeIn not 0), staying inside neither restarts it nor replays the
	// sounds.
	if(connecter.menuCtrl.doorFadeIn == 0){
	connecter.menuCtrl.screenDimmer = 0;
	connecter.menuCtrl.doorFadeIn = 1;
	connecter.playerCtrl.characterMovement.enabled = false;
	
	connecter.menuCtrl.teleportCoords = new Vector3(x,y,z);
	
	connecter.soundCtrl.playSound(23, connecter.player.transform.position);
	connecter.soundCtrl.playSound(23, new Vector3(x,y,z));
	}
	}
}
}
[RPC]
public void updateCoords(float xx, float yy, float zz){
x = xx;
y = yy;
z = zz;

}
}
