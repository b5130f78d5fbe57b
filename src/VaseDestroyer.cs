/*
 * A breakable vase. The Destroy RPC may award XP and count challenge progress, then spawns pieces
 * and hides the vase. Update counts down spawnTimer and restores the vase at its start position
 * once.
 */
using UnityEngine;

public class VaseDestroyer : MonoBehaviour {

public GameObject piece1, piece2;

public Connecter connecter;
public Vector3 startPos;
public float spawnTimer = -2;
	// Use this for initialization
	void Start () {
connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
startPos = transform.position;
	}
	
	[RPC]
	public void Destroy () {
	if(connecter.menuCtrl.vasemateactive){
		System.Random rnd2 = new System.Random();
		// Next excludes its upper bound, so the award is 5 to 19 XP.
		int i = rnd2.Next(5, 20);
	
	connecter.menuCtrl.addXp(i);
	connecter.menuCtrl.vasesDestroyed++;
	
	if(connecter.menuCtrl.vaseChallenge != 0){
	connecter.menuCtrl.vaseChallengeStarted = true;
	connecter.menuCtrl.vaseChallengeCounter++;}
	}
	
		connecter.effectCtrl.spelleffect(2, gameObject.transform.position, Quaternion.identity);
		Instantiate(piece1, transform.position, Quaternion.identity);
		Instantiate(piece2, transform.position, Quaternion.identity);
		Instantiate(piece1, transform.position, Quaternion.identity);
		Instantiate(piece2, transform.position, Quaternion.identity);
		connecter.soundCtrl.playSoundNetwork(3, gameObject.transform.position);
		GetComponent<Rigidbody>().useGravity = false;
		spawnTimer = 0.3f;
		
		GetComponent<Collider>().enabled = false;
		GetComponent<Renderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		// spawnTimer is a countdown: 0.3 falling by 0.1 per second takes about 3 seconds. The next
		// branch then respawns the vase once and parks the timer at -2, its starting value, where
		// neither branch runs until Destroy sets it again.
		if(spawnTimer > 0){
		spawnTimer -= 0.1f * Time.deltaTime;
		}else if(spawnTimer > -1){
		
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Renderer>().enabled = true;
		transform.position = startPos;
		GetComponent<Collider>().enabled = true;
		
		connecter.soundCtrl.playSoundNetwork(2, gameObject.transform.position);

		spawnTimer = -2;
		}


	}
}
