/*
 * Plays a clip at a given position. play uses a clip passed in directly. The playnw RPC runs on
 * every peer and looks up a clip by index in the sound controller's audioClips. Objects with id 0
 * stay pinned to position and destroy themselves when destroyTimer runs out.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

	public AudioSource audiosource;
	public int id;
	public Vector3 position;
	public float destroyTimer;
	public Connecter connecter;
	// Use this for initialization
	void Start () {
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		destroyTimer = 5;
	}

	[RPC]
	public void playnw(int dist, int clip, Vector3 pos) {
		gameObject.transform.position = pos;
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		audiosource.maxDistance = dist;
		// clip indexes SoundController.audioClips, so an out-of-range value throws.
		audiosource.clip = connecter.soundCtrl.audioClips[clip];
		audiosource.Play();
		position = pos;
	}

	public void play(int dist, AudioClip clip, Vector3 pos) {
		gameObject.transform.position = pos;
		audiosource.maxDistance = dist;
		audiosource.clip = clip;
		audiosource.Play();
		position = pos;
	}

	void Update () {
		if(id==0) {
			this.transform.position = position;
			if(destroyTimer>0) {
				// Drops 0.1 per second, so the starting value of 5 lasts about 50 seconds.
				destroyTimer = destroyTimer-(0.1f*Time.deltaTime);
			} else {
				Destroy(gameObject);
			}
		}
	}

}
