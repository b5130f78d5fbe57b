/*
 * Spawns spell objects over the network, chosen by numeric id. instantSpell places a prefab at
 * pos, plays effects through the Connecter's effect controller, and hands the caster to buff
 * projectiles or the teleporter. projectileSpell spawns from castFromPos and either gives the
 * object a target position or pushes its rigidbody along the caster's forward direction. Both
 * methods end by clearing buffered RPCs in group 0.
 */
using UnityEngine;

public class SpellController : MonoBehaviour {

	public Connecter connecter;
	
	public GameObject fireboltPrefab;
	public GameObject teamlightPrefab;
	public GameObject blindnessPrefab;
	public GameObject shieldPrefab;
	public GameObject fireburstPrefab;
	public GameObject firewallPrefab;
	public GameObject fireshieldselfPrefab;
	public GameObject teleporter;
	public GameObject insanityPrefab;
	public GameObject insanitydebuffPrefab;
	public GameObject paranoiaPrefab;
	public GameObject paranoiaProcPrefab;
	public GameObject paranoiaParticlesPrefab;
	public GameObject selfhealprefab;

	void Start () {
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
	}

	public void instantSpell(int id, Vector3 pos, Vector3 rot, GameObject caster) {//Network instantiate
		if(id==5) {
			Network.Instantiate(fireburstPrefab, pos, Quaternion.identity, 0);
			connecter.effectCtrl.spelleffect(8, pos, Quaternion.identity);
			connecter.effectCtrl.spelleffect(9, pos, Quaternion.identity);
		} else if(id==6) {
			connecter.effectCtrl.spelleffect(8, pos, Quaternion.identity);
			GameObject fire;
			fire = (GameObject)Network.Instantiate(firewallPrefab, pos, Quaternion.identity, 0);
			fire.transform.rotation = Quaternion.Euler(0,fire.transform.rotation.y,0);
			// Turns the wall to face the caster horizontally. Using the wall's own height keeps it
			// upright: with the caster at (5,1,0) and the wall at (0,0,0), it looks at (5,0,0).
			fire.transform.LookAt(new Vector3(caster.transform.position.x, fire.transform.position.y, caster.transform.position.z));
		} else if(id==7) {
			GameObject fire = (GameObject)Network.Instantiate(fireshieldselfPrefab, pos, Quaternion.identity, 0);
			fire.transform.rotation = Quaternion.Euler(0,fire.transform.rotation.y,0);
			BuffProjectile bp = (BuffProjectile)fire.GetComponent(typeof(BuffProjectile));
			// The spawned BuffProjectile gets the caster as its target.
			bp.target = caster;
		} else if(id==8) {
			GameObject tele = (GameObject)Network.Instantiate(teleporter, pos, Quaternion.identity, 0);
			Teleporter t = (Teleporter)tele.GetComponent(typeof(Teleporter));
			// Sends the caster's current coordinates to the teleporter on all peers as three
			// separate floats.
			t.GetComponent<NetworkView>().RPC("updateCoords", RPCMode.All, caster.transform.position.x, caster.transform.position.y, caster.transform.position.z);
		} else if(id==10) {
			connecter.effectCtrl.spelleffect(8, pos, Quaternion.identity);
			Network.Instantiate(insanityPrefab, pos, Quaternion.identity, 0);
		} else if (id==11) {
			connecter.effectCtrl.spelleffect(8, pos, Quaternion.identity);
			GameObject hit = (GameObject)Network.Instantiate(insanitydebuffPrefab, pos, Quaternion.identity, 0);
			BuffProjectile bp = (BuffProjectile)hit.GetComponent(typeof(BuffProjectile));
			bp.target = caster;
		} else if(id==12) {
			connecter.effectCtrl.spelleffect(8, pos, Quaternion.identity);
			Network.Instantiate(paranoiaPrefab, pos, Quaternion.identity, 0);
		} else if(id==13) {
			connecter.effectCtrl.spelleffect(8, pos, Quaternion.identity);
			GameObject hit = (GameObject)Network.Instantiate(paranoiaProcPrefab, pos, Quaternion.identity, 0);
			BuffProjectile bp = (BuffProjectile)hit.GetComponent(typeof(BuffProjectile));
			// Ids 13 and 14 also set offset and id. Id 13 uses offset (2,2,0) with id 1, and id 14
			// uses (0,2,0) with id 2.
			bp.offset = new Vector3(2,2,0);
			bp.id = 1;
			bp.target = caster;
		} else if(id==14) {
			connecter.effectCtrl.spelleffect(8, pos, Quaternion.identity);
			GameObject hit = (GameObject)Network.Instantiate(paranoiaParticlesPrefab, pos, Quaternion.identity, 0);
			BuffProjectile bp = (BuffProjectile)hit.GetComponent(typeof(BuffProjectile));
			bp.id = 2;
			bp.offset = new Vector3(0,2,0);
			bp.target = caster;
		} else if(id==15) {
			GameObject hit = (GameObject)Network.Instantiate(selfhealprefab, pos, Quaternion.identity, 0);
			hit.transform.rotation = Quaternion.Euler(0,hit.transform.rotation.y,0);
			BuffProjectile bp = (BuffProjectile)hit.GetComponent(typeof(BuffProjectile));
			bp.target = caster;
		}
		// Runs for every id, including ids that have no branch. It discards buffered RPCs in group
		// 0 so that peers joining later do not receive them.
		Network.RemoveRPCsInGroup(0);
	}

	public void projectileSpell(int id, Vector3 castFromPos, Transform caster, int speed, Vector3 targetPos) {
		if(id==1) {
			// The bolt gets no force. It receives targetPos, and ProjectileSpell moves toward that
			// point in FixedUpdate when its id is 1.
			GameObject fire = (GameObject)Network.Instantiate(fireboltPrefab, castFromPos, Quaternion.identity, 0);
			ProjectileSpell ps = (ProjectileSpell)fire.GetComponent(typeof(ProjectileSpell));
			ps.targetPos = targetPos;
		} else if(id==2) {
			GameObject fire;
			// Spawns one unit ahead of the caster because transform.forward has unit length. For
			// example, castFromPos (0,1,0) facing +z spawns at (0,1,1).
			fire = (GameObject)Network.Instantiate(teamlightPrefab, castFromPos +caster.transform.forward, Quaternion.identity, 0);
			fire.transform.rotation = caster.rotation;
			// A single push along forward, so a larger speed gives proportionally more force.
			fire.GetComponent<Rigidbody>().AddForce(caster.transform.forward * speed);
			connecter.effectCtrl.spelleffect(1, castFromPos , caster.rotation);
		} else if(id==3) {
			GameObject fire;
			fire = (GameObject)Network.Instantiate(blindnessPrefab, castFromPos +caster.transform.forward, Quaternion.identity, 0);
			fire.transform.rotation = caster.rotation;
			fire.GetComponent<Rigidbody>().AddForce(caster.transform.forward * speed);
			connecter.effectCtrl.spelleffect(1, castFromPos , caster.rotation);
		} else if(id==4) {
			GameObject fire;
			fire = (GameObject)Network.Instantiate(shieldPrefab, castFromPos +caster.transform.forward + new Vector3(0,0.5f,0), Quaternion.identity, 0);
			// The shield spawns half a unit higher than the other projectiles and is rolled 90
			// degrees about its local z axis relative to the caster's rotation.
			fire.transform.rotation = caster.rotation * Quaternion.Euler(new Vector3(0,0,90));
			fire.GetComponent<Rigidbody>().AddForce(caster.transform.forward * speed);
			connecter.effectCtrl.spelleffect(1, castFromPos , caster.rotation);
		}
		// Same group 0 clearing as in instantSpell. It also runs for ids that spawn nothing.
		Network.RemoveRPCsInGroup(0);
	}

	void Update () {
	}
}
