/*
 * Makes a Light flicker by nudging its intensity by a random step each frame, within half a unit
 * of its starting value.
 */
using UnityEngine;

public class Lightscript : MonoBehaviour {

	public float changeintensity;
	public float maxvalue;
	public float minvalue;
	public float current;
	
	private float randomvalue;
	private float startvalue;
	
	// Use this for initialization
	void Start () {
		Light lightComp = gameObject.GetComponent<Light>();

		current = lightComp.intensity;
		startvalue = current;
		
		// For a start intensity of 1.0, the band is 0.5 to 1.5.
		maxvalue = current + 0.5f;
		minvalue = current - 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		
		randomvalue = Random.Range(-changeintensity,changeintensity);
		// Once a step carries current to or past either bound, the next frame snaps it back to the
		// start intensity.
		if(current > minvalue && current < maxvalue){
			current = current + randomvalue;
		}
		else
		{
			current = startvalue;
		}
		
		GetComponent<Light>().intensity = current;
	}
}
