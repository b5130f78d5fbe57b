// Stand-in for the Standard Assets CharacterMotor script: while enabled it moves its object
// with W, A, S and D along the object's own axes.
using UnityEngine;

public class CharacterMotor : MonoBehaviour {
	public float speed = 5f;

	void Update () {
		Vector3 move = Vector3.zero;
		if (Input.GetKey(KeyCode.W)) move = move + transform.forward;
		if (Input.GetKey(KeyCode.S)) move = move - transform.forward;
		if (Input.GetKey(KeyCode.D)) move = move + transform.right;
		if (Input.GetKey(KeyCode.A)) move = move - transform.right;
		transform.position = transform.position + move * speed * Time.deltaTime;
	}
}
