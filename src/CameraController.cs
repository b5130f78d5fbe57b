/*
 * Drives a third-person orbit camera for the player that owns this NetworkView, plus scripted
 * battle views and a fixed character-modification view. Update first counts down the timed battle
 * view, then places the camera for battlecamera 1 to 3 or the modification screen. Otherwise it
 * orbits the target with the mouse, pulls in when something blocks the view, locks or frees the
 * cursor, and turns the target to the camera's yaw. Instances on other peers switch off their
 * Camera and AudioListener.
 */
using UnityEngine;

public class CameraController : MonoBehaviour 
{
	/// <summary>
	/// Yaw and pitch in degrees, built up from mouse movement; the pitch starts at 50, which looks
	/// down on the target.
	/// </summary>
	private float x = 0.0f;
    private float y = 50f;
		  
	public float currentDistance = 20.0f;
	public float minDistance;
	public float maxDistance;
	
	public float xSpeed = 250;
	public float ySpeed = 120;

	public MonoBehaviour mouseLook;
	public AudioListener audioListener; 
	public bool characterModScreen;
	public Connecter connecter;

	/// <summary>
	/// Delay before the camera may zoom back out. It is set to 0.1 on each obstruction, counts
	/// down, and then rests at -3 until the next hit.
	/// </summary>
	private float cameraReturnTimer;
	
	public Transform target;

	public float battleCameraMoveZ;
	public float changeBattlecamBackTimer;
	public int battlecamera = 0;
	void Start()
	{
		connecter = (Connecter)GameObject.Find("Connecter").GetComponent (typeof (Connecter));

		audioListener = (AudioListener)GetComponent (typeof (AudioListener));
		
		currentDistance = 5;
		lockCursor = true;
		
	}
	
	
	/// <summary>
	/// Touching any non-Player collider keeps restarting the return delay, so the camera does not
	/// zoom back out while it is touching something.
	/// </summary>
	void OnCollisionStay (Collision collision) {	
		if (collision.collider.gameObject.tag != "Player") {
			if (currentDistance > 0.0f) {
			cameraReturnTimer = 0.1f;
			}
		}
	}
	

	/// <summary>
	/// Views 2 and 3 start cinematics and revert after 5 and 8 seconds. View 1 sets no timer, so it
	/// stays until it is changed again.
	/// </summary>
	[RPC]
	public void changeBattlecam(int cam)
	{
	battlecamera = cam;
	battleCameraMoveZ = 0f;
	
	// Giantmysterycave boss open animation
		if (cam == 2)
		{
			changeBattlecamBackTimer = 5f;
			connecter.playerCtrl.cinematics = true;
		}

	// Firecave boss open animation
		if (cam == 3)
		{
			changeBattlecamBackTimer = 8f;
			connecter.playerCtrl.cinematics = true;
		}

	}
	
	public bool lockCursor;
	public bool viewingMode;
	void Update()
	{
		// reset camera 
			if (changeBattlecamBackTimer > -4f) {
				changeBattlecamBackTimer -= 1f * Time.deltaTime;
				if (changeBattlecamBackTimer < 0f && changeBattlecamBackTimer > -4f ) {
					if (battlecamera == 2)
					{
						connecter.playerCtrl.cinematics = false;
						connecter.playerCtrl.showBossOpenedText = false;
					}
					changeBattlecamBackTimer = -4f;
					battlecamera = 0;
					connecter.playerCtrl.cinematics = false;
				}
			}
		// Better battlecams etc xD
		if (battlecamera == 1) {
			battleCameraMoveZ += 5f * Time.deltaTime;
			transform.position = new Vector3(-3722.597f, 47.65044f, -1.634315f+battleCameraMoveZ);
			transform.LookAt(GameObject.Find("Firecavelookatme").gameObject.transform.position);
		}
		else if (battlecamera == 2) {
			transform.position = new Vector3(-3598.404f, 39.72157f, 125.7352f);
			transform.LookAt(GameObject.Find("Firecavelookatme2").gameObject.transform.position);
		}
		else if (battlecamera == 3) {
			transform.position = new Vector3(-3656.5f, 42.8f, 314.9f);
			transform.LookAt(GameObject.Find("Firecavelookatme3").gameObject.transform.position);
		}

		if (characterModScreen) {
			transform.position = new Vector3(1.679382f, 0f, -1001.065f);
			transform.LookAt(target.position + new Vector3(0, 1.5f, 0));
			Cursor.lockState = CursorLockMode.None;
		}

		if (!characterModScreen && battlecamera == 0) {

		// Only the owning peer runs the orbit; the else branch turns off the camera and listener
		// on other peers.
		if (GetComponent<NetworkView>().isMine)
		{ 

		if (cameraReturnTimer > -2f) {
			cameraReturnTimer -= 1f * Time.deltaTime;
			if (cameraReturnTimer < 0f ) {
				cameraReturnTimer = -3f;
			}
		}

		RaycastHit hit;
		
		// A line from the camera to the target that first hits a non-Player pulls the camera in by
		// 0.4 per frame. A clear line, or one that hits a Player, lets it grow by 0.4 per frame
		// once the delay has run out, until the distance reaches 4. The step is per frame, not
		// scaled by time.
		if (Physics.Linecast(this.gameObject.transform.position, target.transform.position, out hit)) {
			if (hit.collider.gameObject.tag != "Player") {
				if (currentDistance > 0.0f) { 
					currentDistance -= 0.4f;
					cameraReturnTimer = 0.1f;
				}
			}
			else {	
				if (currentDistance < 4f) {
					if (cameraReturnTimer < 0)
					currentDistance += 0.4f;
				}
			}
		}
		else {
			if (currentDistance < 4f) {
				if (cameraReturnTimer < 0)
				currentDistance += 0.4f;
					}
				}

		
		// Holding LeftControl, or clearing lockCursor, frees the cursor and also stops mouse
		// orbiting below.
		if (Input.GetKey (KeyCode.LeftControl) || lockCursor == false)
			Cursor.lockState = CursorLockMode.None;
		else
			Cursor.lockState = CursorLockMode.Locked;

		if(target != null) {
			
			if (!Input.GetKey (KeyCode.LeftControl) && lockCursor)	
			{
				// With xSpeed 250, one unit of Mouse X adds 250 × 0.02 = 5 degrees of yaw.
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
			}
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			
			// Puts the camera currentDistance behind the target along the view direction. For
			// example, at yaw 0 and pitch 0 with distance 4, it sits at the target's position plus
			// (0, 0, -4).
			Vector3 RotateValue = rotation * new Vector3(0.0f,0.0f, -currentDistance) + target.position;
			
			this.transform.rotation = rotation;

			if (Input.GetKey (KeyCode.LeftShift)) {
				viewingMode = true;
			}
			else 
			{
				viewingMode = false;
			}

			// Holding LeftShift forces distance 4, lowers the lift to 1 and leaves the target's
			// facing alone, so the player can look around the character.
			if (viewingMode) {
				currentDistance = 4f;
				this.transform.position = RotateValue + new Vector3(0, 1f, 0);
			}
			else {
				this.transform.position = RotateValue + new Vector3(0, 2.9f, 0);

				// Keeps the camera at least 2 units above the target.
				if (this.transform.position.y < target.transform.position.y + 2.0f) {
				this.transform.position = new Vector3(this.transform.position.x, target.transform.position.y + 2.0f, this.transform.position.z);
				}
				
				// Turns the character to the camera's yaw, so movement follows where the camera
				// looks.
				target.rotation = Quaternion.Euler(0.0f, x, 0);
			}
			if (characterModScreen == false) {

			Player player = (Player)target.gameObject.GetComponent (typeof (Player));

				// Hands the camera transform to the target's Player component on each frame
				// outside the modification screen.
				player.camerarotation = this.gameObject.transform;
			}
		}

		Camera cam = (Camera)GetComponent (typeof (Camera));
		cam.enabled = true;
		audioListener.enabled = true;
			
		}
		else
		{
			audioListener.enabled = false;
			Camera cam = (Camera)GetComponent (typeof (Camera));
			cam.enabled = false;
	
		}
		}
	}
}
