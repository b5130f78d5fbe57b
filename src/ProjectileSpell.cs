/*
 * Drives a networked spell projectile. On hitting a player other than the local one, or any
 * non-camera object, every peer plays effect 2, and only the owning peer destroys it for all
 * peers. The owner also counts down lifetime and destroys the projectile when it runs out. For id
 * 3 the owner sends spellHit to nearby players, and for id 1 it steers toward targetPos. The
 * Connecter found in Start supplies the local player and the effect controller.
 */
using UnityEngine;

public class ProjectileSpell : MonoBehaviour {

	public int id;
	public float lifetime;
	public GameObject caster;
	public Connecter connecter;

	public Vector3 targetPos;
	/// <summary>
	/// Players already sent spellHit, so the id 3 check reaches each player at most once per
	/// projectile.
	/// </summary>
	private System.Collections.Generic.List<GameObject> hitPlayers = new System.Collections.Generic.List<GameObject>();

	void Start () {
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
	}

	void OnCollisionEnter(Collision collision) {
		// Projectiles with id 0 ignore collisions.
		if(id!=0) {
			// Collisions with the local player's own object match neither branch and are ignored.
			if(collision.gameObject.tag=="Player" && !collision.gameObject.Equals(connecter.playerCtrl.gameObject)) {
				Debug.Log("u hited player good job xDDDD!!!");
				connecter.effectCtrl.spelleffect(2, gameObject.transform.position, Quaternion.identity);
				// Only the owning peer calls Network.Destroy, which removes the object on all
				// peers.
				if(GetComponent<NetworkView>().isMine) {
					Network.Destroy(gameObject);
				}
			} else if(!collision.gameObject.Equals(connecter.playerCtrl.gameObject) && collision.gameObject.tag!="MainCamera" ) {
				Debug.Log("COLLISION with " +collision.gameObject.name);
				connecter.effectCtrl.spelleffect(2, gameObject.transform.position, Quaternion.identity);
				if(GetComponent<NetworkView>().isMine) {
					// Clearing this view's buffered RPCs before destroying it keeps them from
					// being replayed to peers that join later.
					Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
					Network.Destroy(gameObject);
					Debug.Log("Destroyed");
				}
			}
		}
	}

	void Update () {
		if(GetComponent<NetworkView>().isMine) {
			// Spell 3 sends spellHit once to each player that comes within 2 units.
			if(id==3) {
				GameObject[] gos;
				gos = GameObject.FindGameObjectsWithTag("Player");
				foreach(GameObject go in gos) {
					if(Vector3.Distance(gameObject.transform.position,go.transform.position)<2f && !hitPlayers.Contains(go)) {
						hitPlayers.Add(go);
						Player p = (Player)go.GetComponent(typeof(Player));
						p.GetComponent<NetworkView>().RPC("spellHit", RPCMode.All, 2);
						
					}
				}
			}
			if(lifetime>0) {
				// Counts down in seconds. For example, lifetime 3 at 60 fps loses about 0.0167 per
				// frame and reaches 0 after roughly 3 seconds.
				lifetime = lifetime-(1*Time.deltaTime);
			} else {
				if(GetComponent<NetworkView>().isMine) {
					Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
					Network.Destroy(gameObject);
					Debug.Log("Destroyed time");
				}
			}
		}
	}

	void FixedUpdate () {
		if(GetComponent<NetworkView>().isMine && id==1) {
			// Moves 15 units per second toward targetPos and stops there without overshooting.
			this.transform.position = Vector3.MoveTowards(this.transform.position, targetPos, 15 * Time.deltaTime); 
		}
	}
}
