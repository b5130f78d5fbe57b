/*
 * Runs the character customization screen for the locally owned player: while active, OnGUI draws
 * lighting and rotation sliders plus skin, hairstyle, beard and hair color choices, and Update
 * turns the preview model to the chosen angle. The update methods are RPC targets that show or
 * hide style objects and recolor renderers, and each records its choice in the matching field.
 * Pressing Done closes the screen and sends those recorded fields to the server. The server's
 * writePlayerDetails rewrites fixed lines of that player's text file under Userdata.
 */
using UnityEngine;
using System.IO;

public class CharacterModification : MonoBehaviour {

    public GUISkin skin;
    public bool active = false;
    public GameObject model;
    public GameObject light1;
    public GameObject light2;
    /// <summary>
    /// Shared palette for the skin row and the hair and beard row; OnGUI reads indices 0 to 13, so
    /// it must hold at least 14 colors.
    /// </summary>
    public Color[] skinColors;
    /// <summary>
    /// Style k shows hairstyles[k-1] and hides the rest; style 0 hides all of them.
    /// </summary>
    public GameObject[] hairstyles;
    public GameObject[] beardstyles;
    public Player playerCtrl;
    public int hairStyle = 0;
    public Color hairColor;
    public int beardStyle = 0;
    public Color skinColor;
    public Connecter connecter;
    public Vector2 scrollPosition;
    /// <summary>
    /// Light intensity for both spotlights, driven by the 0 to 10 Lighting slider.
    /// </summary>
    public float scale = 2.5f;
    /// <summary>
    /// Y angle in degrees for the preview model, read by Update while active.
    /// </summary>
    public float playerRotation = 180f;

	// Use this for initialization
	void Start () {
        // Each lookup is by exact scene object name and fails if that object is absent.
        connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));
        light1 = GameObject.Find("Spotlight1");
        light2 = GameObject.Find("Spotlight2");
        scale = 2.5f;
        // Reads the model through Connecter's playerCtrl, so that reference must already be
        // assigned when this Start runs.
        model = connecter.playerCtrl.model;
	}

    void OnGUI()
    {
        // Drawn only while the screen is open and this NetworkView belongs to the local player, so
        // other players' copies show nothing.
        if (active && this.GetComponent<NetworkView>().isMine)
        {
            GUI.skin = skin;
            GUI.Label(new Rect(Screen.width/2 -100, Screen.height - 130, 200, 30), "Lighting");
            scale = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 100, Screen.height - 100, 200, 20), scale, 0, 10);
            GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height - 70, 200, 30), "Rotation");
            playerRotation = GUI.HorizontalSlider(new Rect(Screen.width / 2 - 100, Screen.height - 40, 200, 20), playerRotation, 0, 360);
            // Intensity is reassigned on every OnGUI call, not only when the slider moves.
            light1.GetComponent<Light>().intensity = scale;
            light2.GetComponent<Light>().intensity = scale;

            GUI.Label(new Rect(Screen.width / 2 + 250, 30, 200, 30), "Character customization");
            GUI.Box(new Rect(Screen.width / 2 + 100, 50, 410, Screen.height-50), string.Empty);
            // The content rect is 1000 pixels tall, so the panel scrolls once the screen is
            // shorter than that.
            scrollPosition = GUI.BeginScrollView(new Rect(Screen.width / 2 + 100, 75, 400, Screen.height - 100), scrollPosition, new Rect(0, 0, 0, 1000));

            GUI.Label(new Rect(20, 70, 200, 30), "Skin color");
            // Swatch i sits at x = 20 + 25·i, so the 14th swatch (i = 13) starts at x = 345,
            // inside the 400-pixel view.
            for (int i = 0; i < 14; i++)
            {
                // The three-argument Color constructor sets alpha to 1, so any alpha stored in the
                // palette is dropped.
                GUI.backgroundColor = new Color(skinColors[i].r, skinColors[i].g, skinColors[i].b);
                if (GUI.Button(new Rect(20 + (i * 25), 100, 20, 20), string.Empty, skin.GetStyle("skinchangerbutton")))
                {
                    // RPCMode.All runs the recolor on every peer, including this one.
                    this.GetComponent<NetworkView>().RPC("updatePlayerSkinColor", RPCMode.All, playerCtrl.playerName, skinColors[i].r, skinColors[i].g, skinColors[i].b);
                    skinColor = new Color(skinColors[i].r, skinColors[i].g, skinColors[i].b);
                }
            }

            GUI.Label(new Rect(20, 130, 200, 30), "Hairstyle");
            // The hairstyle buttons call the method directly, not as an RPC, so only this instance
            // changes; Bald maps to style 0.
            if (GUI.Button(new Rect(25, 160, 60, 30), "Short"))
            {
                updatePlayerHairstyle(playerCtrl.playerName, 1);
            }
            if (GUI.Button(new Rect(80, 160, 60, 30), "Star Trek"))
            {
                updatePlayerHairstyle(playerCtrl.playerName, 2);
            }
            if (GUI.Button(new Rect(135, 160, 60, 30), "Samurai"))
            {
                updatePlayerHairstyle(playerCtrl.playerName, 3);
            }
            if (GUI.Button(new Rect(190, 160, 60, 30), "Bald"))
            {
                updatePlayerHairstyle(playerCtrl.playerName, 0);
            }

            GUI.Label(new Rect(20, 200, 200, 30), "Beard");
            if (GUI.Button(new Rect(25, 230, 60, 30), "None"))
            {
                updatePlayerBeard(playerCtrl.playerName, 0);
                beardStyle = 0;
            }
            if (GUI.Button(new Rect(80, 230, 60, 30), "Moustache"))
            {
                updatePlayerBeard(playerCtrl.playerName, 1);
                beardStyle = 1;
            }
            if (GUI.Button(new Rect(135, 230, 60, 30), "Donut"))
            {
                updatePlayerBeard(playerCtrl.playerName, 2);
                beardStyle = 2;
            }
            if (GUI.Button(new Rect(190, 230, 60, 30), "Long"))
            {
                updatePlayerBeard(playerCtrl.playerName, 3);
                beardStyle = 3;
            }
            if (GUI.Button(new Rect(245, 230, 60, 30), "Short full"))
            {
                updatePlayerBeard(playerCtrl.playerName, 4);
                beardStyle = 4;
            }

            GUI.Label(new Rect(20, 270, 200, 30), "Beard & hair color");
            for (int i = 0; i < 14; i++)
            {
                GUI.backgroundColor = new Color(skinColors[i].r, skinColors[i].g, skinColors[i].b);
                if (GUI.Button(new Rect(20 + (i * 25), 300, 20, 20), string.Empty, skin.GetStyle("skinchangerbutton")))
                {
                    // Called directly rather than as an RPC, so the color changes only on this
                    // instance.
                    updatePlayerHairColor(playerCtrl.playerName, skinColors[i].r, skinColors[i].g, skinColors[i].b);
                    hairColor = new Color(skinColors[i].r, skinColors[i].g, skinColors[i].b);
                }
            }

            if (GUI.Button(new Rect(200, 580, 60, 30), "Done"))
            {
                // Quest 0 in state 2 moves to state 3 when customization is confirmed.
                if (connecter.menuCtrl.quests[0] == 2)
                {
                    connecter.menuCtrl.notification("Quest completed!");
                    connecter.menuCtrl.quests[0] = 3;
                }
                active = false;
                // Puts the model back at 180 degrees, while playerRotation keeps the slider's
                // value.
                model.transform.rotation = Quaternion.Euler(0, 180, 0);
                // Sends the values held in the fields, so each choice must already have updated
                // its field.
                this.GetComponent<NetworkView>().RPC("writePlayerDetails", RPCMode.Server, playerCtrl.playerName, hairStyle, skinColor.r, skinColor.g, skinColor.b, hairColor.r, hairColor.g, hairColor.b, beardStyle);
                playerCtrl.deactiveCharacterMod();
            }
            GUI.EndScrollView();
        }
    }

    [RPC]
    void updatePlayerSkinColor(string name, float r, float g, float b)
    {
        skinColor = new Color(r, g, b);
        foreach (GameObject bodypart in playerCtrl.bodyParts)
        {
            bodypart.GetComponent<Renderer>().material.color = new Color(r, g, b);
        }
    }

    [RPC]
    void updatePlayerHairColor(string name, float r, float g, float b)
    {
        hairColor = new Color(r, g, b);
        // Applies the color to every hair and beard object, whether shown or hidden.
        foreach (GameObject hairstyle in hairstyles)
        {
            hairstyle.GetComponent<Renderer>().material.color = new Color(r, g, b);
        }

        foreach (GameObject hairstyle in beardstyles)
        {
            hairstyle.GetComponent<Renderer>().material.color = new Color(r, g, b);
        }
    }

    [RPC]
    public void updatePlayerHairstyle(string name, int style)
    {
        hairStyle = style;
        if (style != 0)
        {
            // The counter starts at 1 because style 0 means none, so style k matches array index
            // k-1.
            int i = 1;
            foreach (GameObject hairstyle in hairstyles)
            {
                if (i != style)
                {
                    hairstyle.SetActive(false);
                }
                else
                {
                    hairstyle.SetActive(true);
                }
                i++;
            }
        }
        else
        {
            foreach (GameObject hairstyle in hairstyles)
            {
                hairstyle.SetActive(false);
            }
        }
    }

    [RPC]
    public void updatePlayerBeard(string name, int style)
    {
        beardStyle = style;
        if (style != 0)
        {
            int i = 1;
            foreach (GameObject beardstyle in beardstyles)
            {
                if (i != style)
                {
                    beardstyle.SetActive(false);
                }
                else
                {
                    beardstyle.SetActive(true);
                }
                i++;
            }

            // Styles 1 to 4 also keep beardstyles[0] shown; style 3, for example, shows
            // beardstyles[2] and beardstyles[0].
            if (style == 1 || style == 2 || style == 3 || style == 4)
            {
                beardstyles[0].SetActive(true);
            }
        }
        else
        {
            foreach (GameObject beardstyle in beardstyles)
            {
                beardstyle.SetActive(false);
            }
        }

    }

    [RPC]
    public void writePlayerDetails(string name, int hair, float skinR, float skinG, float skinB, float hairR, float hairG, float hairB, int beard)
    {
        string userFile = getUserdataPath(name);
        // A name that resolves outside Userdata gives null, and nothing is written.
        if (userFile == null)
        {
            return;
        }
        string[] lines = File.ReadAllLines(userFile);
        lines[2] = "Hairstyle=" + hair;
        lines[3] = "Skincolor_r=" + skinR;
        lines[4] = "Skincolor_g=" + skinG;
        lines[5] = "Skincolor_b=" + skinB;

        lines[11] = "Haircolor_r=" + hairR;
        lines[12] = "Haircolor_g=" + hairG;
        lines[13] = "Haircolor_b=" + hairB;


        lines[14] = "Beardstyle=" + beard;

        File.WriteAllLines(userFile, lines);
    }

    private string getUserdataPath(string name)
    {
        // The trailing separator keeps a sibling folder such as "Userdata2" from passing the
        // prefix test below.
        string baseDir = Path.GetFullPath("Userdata").TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // A name containing ".." segments is resolved first, so the check sees the real target
        // path.
        string fullPath = Path.GetFullPath(Path.Combine("Userdata", name + ".txt"));
        if (!fullPath.StartsWith(baseDir, System.StringComparison.Ordinal))
        {
            return null;
        }
        return fullPath;
    }

    // Update is called once per frame
	void Update () {
        if (active)
        {
            // Runs every frame while the screen is open, so the slider turns the model at once.
            model.transform.rotation = Quaternion.Euler(0, playerRotation, 0);
            Debug.Log(playerRotation);
        }
	}
}
