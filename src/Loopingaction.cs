/*
 * Drives a scene prop whose behaviour is chosen by id. With 1 it loops a shopkeeper animation and
 * restarts its pipe smoke, with 2 it is a timed pillar that hurts players and then bursts, and
 * with 3 it spins on the vertical axis.
 */
using UnityEngine;

public class Loopingaction : MonoBehaviour {
	public int id;
	public GameObject pipesmoke;
	public GameObject piece1,piece2,piece3;
	public GameObject pillarexplosion;
	public bool active;
	public float pillarTimer;
	public Vector3 startingPos;
	public Quaternion startingRot;
	public float rotation;
	
	// Use this for initialization
	void Start () {
		// Saved so that the reset RPC can put the prop back where it started.
		startingPos = gameObject.transform.position;
		startingRot = gameObject.transform.rotation;
	}
	
	void OnCollisionEnter(Collision collision){
		if (active && id==2 && collision.gameObject.tag == "Player"){
			Player other = (Player) collision.gameObject.GetComponent(typeof (Player));
			
			other.tagCtrl.sendChatMessage("u get hitz loool");
			
			other.GetComponent<NetworkView>().RPC("updateHealth",RPCMode.All,-100);
			// A negative timer makes the next Update, while active is still true, trigger the
			// explosions at once.
			pillarTimer=-0.1f;
		}
	}
	
	[RPC]
	public void reset(){
		gameObject.transform.position=startingPos;
		gameObject.transform.rotation=startingRot;
	}
	void Update () {
		if (id==1){
			if (gameObject.GetComponent<Animation>()["mp_sitshopkeeper"].time>gameObject.GetComponent<Animation>()["mp_sitshopkeeper"].length){
				gameObject.GetComponent<Animation>()["mp_sitshopkeeper"].time=0;
				pipesmoke.GetComponent<ParticleSystem>().Stop();
				// Stopping and then playing restarts the smoke each time the animation wraps.
				pipesmoke.GetComponent<ParticleSystem>().Play();
			}
		}
		else if (id==2){
			if (active){
				pillarTimer-=1f*Time.deltaTime;
				if (pillarTimer<0){
					active = false;
					Instantiate(pillarexplosion,gameObject.transform.position,Quaternion.identity);
					// Three bursts spaced 5 units apart along world x.
					Instantiate(pillarexplosion,gameObject.transform.position+new Vector3(5f,0,0),Quaternion.identity);
					Instantiate(pillarexplosion,gameObject.transform.position+new Vector3(10f,0,0),Quaternion.identity);
				}
			}
		}
		else if (id==3){//spinning
			// Turns 200 degrees per second, independent of frame rate.
			rotation += 200f*Time.deltaTime;
			
			transform.rotation = Quaternion.Euler(0,rotation,0);
		}
	}
}
