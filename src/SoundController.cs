/*
 * Spawns sound objects with a maximum distance of 50. playSound plays a clip locally.
 * playSoundNetwork network-instantiates the object and sends its clip index to all peers through
 * playnw.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public GameObject soundobj;
	public GameObject soundnetworkobj;

	public AudioClip[] audioClips;

	void Start () {
	
	}

	public void playSound(int id, Vector3 pos) {
		// Spawned at this controller's position, then play moves it to pos.
		GameObject go = (GameObject)Instantiate(soundobj, gameObject.transform.position, Quaternion.identity);
		Sound s = (Sound)go.GetComponent(typeof(Sound));
		s.play(50, audioClips[id], pos);
	}

	public void playSoundNetwork(int id, Vector3 pos) {
		GameObject go = (GameObject)Network.Instantiate(soundnetworkobj, gameObject.transform.position, Quaternion.identity, 0);
		Sound s = (Sound)go.GetComponent(typeof(Sound));
		s.GetComponent<NetworkView>().RPC("playnw", RPCMode.All, 50, id, pos);
	}

	void Update () {

	}
}
