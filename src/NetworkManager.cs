/*
 * Runs the login in two steps that share the account field: OnGUI shows the form only once intro
 * is false and until loggedIn is true, logIn checks the typed name and password against the
 * account file and spawns the player, and Update, on a later frame, passes the stored lines to
 * Player.setUp. Update clears account before calling setUp, so each login sets the player up once.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Starts the game: after the intro it shows the login screen. A login checks the account file
/// Userdata/name.txt, makes this process the host, spawns the player prefab and sets the
/// player up from the file once the player's scripts have started.
/// </summary>
public class NetworkManager : MonoBehaviour {
	public bool intro = true;
	public GameObject menucamera;
	public GameObject playerPrefab;
	public GUISkin skin;
	public string userName = string.Empty;
	public string password = string.Empty;
	public string loginMessage = string.Empty;
	public bool loggedIn;
	private string[] account;
	private Player spawnedPlayer;

	void OnGUI () {
		if (intro || loggedIn) {
			return;
		}
		GUI.skin = skin;
		GUI.Box(new Rect(Screen.width/2-125, Screen.height/2-125, 256, 220), string.Empty, skin.GetStyle("Loginbg"));
		GUI.Label(new Rect(Screen.width/2-115, Screen.height/2-115, 236, 25), "Name");
		GUI.SetNextControlName("Name");
		userName = GUI.TextField(new Rect(Screen.width/2-115, Screen.height/2-90, 236, 25), userName, 20);
		GUI.Label(new Rect(Screen.width/2-115, Screen.height/2-60, 236, 25), "Password");
		GUI.SetNextControlName("Password");
		password = GUI.PasswordField(new Rect(Screen.width/2-115, Screen.height/2-35, 236, 25), password, '*');
		if (GUI.Button(new Rect(Screen.width/2-59, Screen.height/2, 118, 32), "Log in")) {
			logIn();
		}
		GUI.Label(new Rect(Screen.width/2-115, Screen.height/2+40, 236, 50), loginMessage);
	}

	void logIn () {
		if (userName == string.Empty) {
			loginMessage = "Please enter your name.";
			return;
		}
		string userFile;
		try {
			// If userDataPath throws ArgumentException for this name, the login treats it as an
			// account that does not exist instead of failing.
			userFile = Inventory.userDataPath(userName);
		} catch (System.ArgumentException) {
			userFile = null;
		}
		if (userFile == null || !File.Exists(userFile)) {
			loginMessage = "There is no account with that name.";
			return;
		}
		string[] lines = File.ReadAllLines(userFile);
		// The second line of the account file holds the password after its first '='. A file with
		// fewer than two lines throws here.
		if (value(lines[1]) != password) {
			loginMessage = "Wrong password.";
			return;
		}
		// Starts a server for up to 32 connections on port 25000 without NAT punchthrough, before
		// the player is spawned with Network.Instantiate at this object's position.
		Network.InitializeServer(32, 25000, false);
		GameObject player = (GameObject)Network.Instantiate(playerPrefab, transform.position, Quaternion.identity, 0);
		Connecter connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
		connecter.player = player;
		connecter.playerCtrl = (Player)player.GetComponent(typeof(Player));
		spawnedPlayer = connecter.playerCtrl;
		account = lines;
		loggedIn = true;
		loginMessage = string.Empty;
		menucamera.GetComponent<Camera>().enabled = false;
	}

	private static string value (string line) {
		// Gives everything after the first '=': "name=Ann" gives "Ann". A line with no '=' comes
		// back whole, because IndexOf gives -1 and Substring starts at 0.
		return line.Substring(line.IndexOf('=') + 1);
	}

	private static int number (string line) {
		return System.Convert.ToInt32(value(line));
	}

	private static float fraction (string line) {
		return System.Convert.ToSingle(value(line));
	}

	void Update () {
		// The spawned player's scripts start on the frame after the login, so it is set up here.
		if (account != null) {
			string[] a = account;
			account = null;
			// Fields are read by fixed position in the file, not in order. Indices 3 to 5 and 11
			// to 13 make two colours. a[30] is passed whole, without stripping a key. The last
			// flag is true only when the text after the '=' in a[23] is exactly "true".
			spawnedPlayer.setUp(value(a[0]), value(a[1]), number(a[2]), new Color(fraction(a[3]), fraction(a[4]), fraction(a[5])),
				number(a[6]), number(a[7]), new Color(fraction(a[11]), fraction(a[12]), fraction(a[13])), number(a[14]), a[30], value(a[10]),
				number(a[8]), number(a[15]), number(a[16]), number(a[17]), number(a[18]), number(a[19]), number(a[20]),
				number(a[21]), number(a[22]), number(a[24]), number(a[25]), number(a[26]), number(a[27]), value(a[23]) == "true");
		}
	}
}
