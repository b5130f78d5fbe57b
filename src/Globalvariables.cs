using UnityEngine;

public class Globalvariables : MonoBehaviour {

    public int totalplayers = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each received call adds one on that peer, so every peer's count depends on how many calls it
    /// receives.
    /// </summary>
    [RPC]
    public void increasePlayers()
    {
        totalplayers++;
    }
}
