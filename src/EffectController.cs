/*
 * Maps integer effect ids to prefabs and spawns them across the network. Ids 6 and 7 also attach
 * the spawned effect to the local player through Connecter, using a BuffProjectile with a height
 * offset.
 */
using UnityEngine;

public class EffectController : MonoBehaviour {

    public GameObject spelleffect1;
    public GameObject spellexplosioneffect1;
    public GameObject lighteffect1;
    public GameObject lighteffect2;
    public GameObject teleporteffect;
    public GameObject levelupeffect;
    public GameObject fireburneffect;
    public GameObject lightbursteffect;
    public GameObject smokePrefab;
    public Connecter connecter;

	// Use this for initialization
	void Start () {
        connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
	}

    /// <summary>
    /// Ids 1 to 9 each pick one prefab; any other id spawns nothing. Every spawn uses network group
    /// 0.
    /// </summary>
    public void spelleffect(int i, Vector3 pos, Quaternion rot)
    {
        if (i == 1)
        {
            Network.Instantiate(spelleffect1, pos, rot, 0);
        }
        else if (i == 2)
        {
            Network.Instantiate(spellexplosioneffect1, pos, rot, 0);
        }
        else if (i == 3)
        {
            Network.Instantiate(lighteffect1, pos, rot, 0);
        }
        else if (i == 4)
        {
            Network.Instantiate(lighteffect2, pos, rot, 0);
        }
        else if (i == 5)
        {
            Network.Instantiate(teleporteffect, pos, rot, 0);
        }
        else if (i == 6) //LEVEL UP
        {
            // Ignores rot and uses a fixed 90 degree X tilt. It follows connecter.player 4 units
            // up, while the fire effect below uses 1 unit.
            GameObject levelup = (GameObject)Network.Instantiate(levelupeffect, pos, Quaternion.Euler(90, 0, 0), 0);
            BuffProjectile script = (BuffProjectile)levelup.GetComponent(typeof(BuffProjectile));
            script.target = connecter.player;
            script.offset = new Vector3(0, 4, 0);
        }
        else if (i == 7) //Firerain
        {
            GameObject fire = (GameObject)Network.Instantiate(fireburneffect, pos, Quaternion.Euler(90, 0, 0), 0);
            BuffProjectile script = (BuffProjectile)fire.GetComponent(typeof(BuffProjectile));
            script.target = connecter.player;
            script.offset = new Vector3(0, 1, 0);
        }
        else if (i == 8)
        {
            Network.Instantiate(lightbursteffect, pos, rot, 0);
        }
        else if (i == 9)
        {
            Network.Instantiate(smokePrefab, pos, rot, 0);
        }
    }

	// Update is called once per frame
	void Update () {

	}
}
