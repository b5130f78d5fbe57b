/*
 * Each frame, moves this object to its target's position plus offset. With id 1 it also turns to
 * face a point 2 units above the target. Any other id, or a null target, leaves it where it is.
 */
using UnityEngine;

public class BuffProjectile : MonoBehaviour {
	public GameObject target;
	public int id = 0;
	public Vector3 offset = new Vector3(0, 0, 0);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (target != null) {
			if (id == 0) {
				transform.position = target.transform.position + offset;
			}
			else if (id == 1) {
				
				transform.position = target.transform.position + offset;
				
				transform.LookAt(target.transform.position + new Vector3(0, 2.0f, 0));
			}
			else if (id == 2) {
				transform.position = target.transform.position + offset;
			}
		}
	
	}
}
