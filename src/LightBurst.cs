using UnityEngine;

/// <summary>
/// Light flash that fades from intensity 2 to 0 at 2 per second, about 1 second, then removes
/// itself.
/// </summary>
public class LightBurst : MonoBehaviour {

	public float lightI;
	public GameObject lightObj;
	public bool intro;
	// Use this for initialization
	void Start () {
		lightI=2f;
	}
	
	// Update is called once per frame
	void Update () {
		lightI-=2f*Time.deltaTime;
		lightObj.GetComponent<Light>().intensity=lightI;

		if (lightI<0){
			// A networked flash is destroyed only by its owner, through Network.Destroy, so every
			// peer removes it. An intro flash is only local.
			if (!intro){
				if (GetComponent<NetworkView>().isMine){
					Network.Destroy(gameObject);
				}
			}
			else{
				Destroy (gameObject);
			}
		}
	}
}
