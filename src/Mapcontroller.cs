/*
 * Toggles a full-screen-centred map overlay with the M key and draws it with Unity's
 * immediate-mode GUI. Update flips the shared active flag once per key press, and OnGUI reads that
 * flag on every GUI pass to draw the map background, the player's icon, fixed marker icons and a
 * legend.
 */
using UnityEngine;
public class Mapcontroller : MonoBehaviour
{
    public bool active;
    public Texture2D lobbymap;
    /// <summary>
    /// World origin of the mapped area: x is compared with the player's x, and y with the player's
    /// z.
    /// </summary>
    public Vector2 terrainPos;
    /// <summary>
    /// Must hold at least nine textures, because indices 0 to 8 are read while the map is shown;
    /// fewer throws IndexOutOfRangeException.
    /// </summary>
    public Texture2D[] mapIcons;
    public GameObject player;
    public GUISkin skin;
	void Start () 
    {	
	}
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, so every draw happens on each pass while
	/// active is true.
	/// </summary>
	void OnGUI()
    {
        if (active)
        {
            GUI.skin = skin;
            // Centres a 600x600 square on screen. On a 1920x1080 screen its top-left corner is
            // (660, 240).
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 300, 600, 600), lobbymap); //Draw background
            // Scales 300 world units to 600 pixels, and flips z because screen y grows downward. A
            // player at terrainPos plus (150, 150) lands at the map centre, shifted up and left by
            // 16 to roughly centre the icon.
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 16 + ((player.transform.position.x - terrainPos.x) / 300) * 600, Screen.height / 2 - 300 - 16 + 600 - ((player.transform.position.z - terrainPos.y) / 300) * 600, 30, 31), mapIcons[0]); //Draw player pos
            // Marker positions are fixed pixel offsets inside the map, minus 8 to centre each
            // 16-pixel icon.
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 340, Screen.height / 2 - 300 - 8 + 225, 16, 16), mapIcons[1]); //Draw pos of teleportation
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 380, Screen.height / 2 - 300 - 8 + 220, 16, 16), mapIcons[2]); //Draw pos of charger teleporation
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 170, Screen.height / 2 - 300 - 8 + 250, 16, 16), mapIcons[6]); //Draw pos of dude teleportation
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 230, Screen.height / 2 - 300 - 8 + 300, 16, 16), mapIcons[7]); //Draw pos of jump storage teleportation
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 271, Screen.height / 2 - 300 - 8 + 210, 16, 16), mapIcons[5]); //Draw pos of magic teleportation

            // Legend rows are 35 pixels apart, with label n paired with mapIcons[n]. Each label
            // sits 5 pixels below its icon.
            GUI.Label(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 20, 100, 25), "Legend:");
            GUI.Label(new Rect(Screen.width / 2 - 300 + 480, Screen.height / 2 - 300 + 55, 100, 25), "You");
            GUI.Label(new Rect(Screen.width / 2 - 300 + 480, Screen.height / 2 - 300 + 55 + 35, 100, 25), "Teleporter up");
            GUI.Label(new Rect(Screen.width / 2 - 300 + 480, Screen.height / 2 - 300 + 55 + 70, 100, 25), "Teleporter down");
            GUI.Label(new Rect(Screen.width / 2 - 300 + 480, Screen.height / 2 - 300 + 55 + 105, 100, 25), "Teleporter up");
            GUI.Label(new Rect(Screen.width / 2 - 300 + 480, Screen.height / 2 - 300 + 55 + 140, 100, 25), "Teleporter down");
            GUI.Label(new Rect(Screen.width / 2 - 300 + 480, Screen.height / 2 - 300 + 55 + 175, 100, 25), "Battle area");
            GUI.Label(new Rect(Screen.width / 2 - 300 + 480, Screen.height / 2 - 300 + 55 + 210, 100, 25), "Training area");
            GUI.Label(new Rect(Screen.width / 2 - 300 + 480, Screen.height / 2 - 300 + 55 + 245, 100, 25), "Bank");
            GUI.Label(new Rect(Screen.width / 2 - 300 + 480, Screen.height / 2 - 300 + 55 + 280, 100, 25), "Bank");

            //Map icon legend
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 50, 32, 32), mapIcons[0]); //Draw image of legend
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 50 + 35, 32, 32), mapIcons[1]);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 50 + 70, 31, 31), mapIcons[2]);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 50 + 105, 31, 31), mapIcons[3]);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 50 + 140, 31, 31), mapIcons[4]);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 50 + 175, 31, 31), mapIcons[5]);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 50 + 210, 31, 31), mapIcons[6]);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 50 + 245, 31, 31), mapIcons[7]);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 300 - 8 + 450, Screen.height / 2 - 300 + 50 + 280, 31, 31), mapIcons[8]);
        }

	}

    /// <summary>
    /// GetKeyDown is true only on the frame M is pressed, so holding the key toggles the map once.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            active = !active;
        }
    }
}
