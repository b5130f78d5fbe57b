/*
 * Acts as a shared lookup point: Start finds the scene objects of the game's controllers by fixed
 * names and caches their components. Other scripts find "Connecter" and reach controllers, the
 * player and the player controller through these fields. Fields that Start does not set keep their
 * assigned values.
 */
using UnityEngine;

public class Connecter : MonoBehaviour {

    public EffectController effectCtrl;
    public SpellController spellCtrl;
    public SoundController soundCtrl;
    public ItemController itemCtrl;
    /// <summary>
    /// Start never sets player, playerCtrl, the avatar arrays, cameras, boundries or practicevases.
    /// </summary>
    public GameObject player;
    public Player playerCtrl;
    public Menucontroller menuCtrl;
    public MarketController marketCtrl;
    public Texture2D[] playerAvatars;
    public NetworkManager networkManager;
    public NPCDialogue dialogueCtrl;
    public GameObject[] npcCameras;
    public Texture2D[] mapAvatars;
    public BattleSetup battleCtrl;
    public GameObject boundries;
    public GameObject[] practicevases;

	// Use this for initialization
	void Start () {
        // A missing object of the given name makes its Find return null and throws here.
        effectCtrl = (EffectController)GameObject.Find("EffectController").GetComponent(typeof(EffectController));
        spellCtrl = (SpellController)GameObject.Find("SpellController").GetComponent(typeof(SpellController));
        soundCtrl = (SoundController)GameObject.Find("SoundController").GetComponent(typeof(SoundController));
        itemCtrl = (ItemController)GameObject.Find("ItemController").GetComponent(typeof(ItemController));
        menuCtrl = (Menucontroller)GameObject.Find("Menucontroller").GetComponent(typeof(Menucontroller));
        // The scene object is spelled "Marketcontroller" while the type is MarketController.
        marketCtrl = (MarketController)GameObject.Find("Marketcontroller").GetComponent(typeof(MarketController));
        networkManager = (NetworkManager) GameObject.Find("NetworkManager").GetComponent(typeof(NetworkManager));
        dialogueCtrl = (NPCDialogue)GameObject.Find("NPCDialogue").GetComponent(typeof(NPCDialogue));
        battleCtrl = (BattleSetup)GameObject.Find("BattleSetup").GetComponent(typeof(BattleSetup));
	}
	
	// Update is called once per frame
	void Update () {

	}
}
