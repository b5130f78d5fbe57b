/*
 * A pillar that the changeActive RPC starts only from rest, first lowering it by the delay. It
 * then rises at 8 units per second and plays its burst once. The reset RPC returns it to rest.
 */
using UnityEngine;

public class firecavepillar : MonoBehaviour {
public int active;
public float moved;
public int delay;

public ParticleSystem burst;
public bool bursted;
public Vector3 startPos;
	// Use this for initialization
	void Start () {
	startPos = gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	if(active == 1){
	transform.position += new Vector3(0,8 * Time.deltaTime,0);
	moved += 8 * Time.deltaTime;
	
	if(moved > 19 + delay)
	{
	active = 2;
	}
	
	// Example: a delay of 3 lowers the pillar 3 units. It bursts after 3.1 units and stops after
	// 22 units, about 19 above its start.
	if(moved > 0.1f + delay && !bursted){
	burst.Play();
	bursted = true;
	}
	
	
	}
	
	
	}
	
	[RPC]
	public void reset(){
	active = 0;
	bursted = false;
	gameObject.transform.position = startPos;
	moved = 0;
	}
	
	[RPC]
	public void changeActive(int a, int de){

		if(active == 0){
		delay = de;
	
		GetComponent<AudioSource>().Play();
	
		active = a;
		transform.position += new Vector3(0, -de,0);
		}
	
	}
}
