// The example host's scene: what the game's scripts look up by name, tag or inspector field,
// with blank placeholder art. In the engine these come from the game's scene and prefabs.
using UnityEngine;

public static class Scene
{
	// Where Player.setUp puts a player that logs in; the stations below are in reach of it.
	public static readonly Vector3 Spawn = new Vector3(-408.46f, 10f, 27.07f);
	// Battle 1's arena place for the first queued player (Player.Update).
	public static readonly Vector3 Arena = new Vector3(-3650.156f, 14.17098f, 24.38354f);
	// Stations stand in a row along +x, 5 units apart; at station k a player who looks ahead
	// (camera pitch as it starts) sees what stands there.
	public const float StationSpacing = 5f;

	/// <summary>
	/// Station k lies 5k units along +x from Spawn, at the same height: Station(1) is (-403.46, 10,
	/// 27.07). NPCs take stations 1 to 8, the portal 9, the vase 10, the practice range 11, the
	/// market stand 12, the pad 13 and the teleport zone 14.
	/// </summary>
	public static Vector3 Station(int k) { return Spawn + new Vector3(StationSpacing * k, 0, 0); }

	/// <summary>
	/// A blank 1-by-1 texture. Only its name tells it apart from the others.
	/// </summary>
	static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	/// <summary>
	/// Textures("avatar", 2) gives textures named avatar0 and avatar1. The count is the array
	/// length that the scripts index into.
	/// </summary>
	static Texture2D[] Textures(string name, int count)
	{
		Texture2D[] all = new Texture2D[count];
		for (int i = 0; i < count; i++) all[i] = Tex(name + i);
		return all;
	}

	static GameObject Obj(string name, Vector3 position, GameObject parent)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = position;
		return g;
	}

	static GameObject Obj(string name, Vector3 position) { return Obj(name, position, null); }

	/// <summary>
	/// center is an offset from the object's position and size is the full extent, so the box spans
	/// position + center ± size/2 through Collider.bounds.
	/// </summary>
	static Collider Box(GameObject g, Vector3 center, Vector3 size)
	{
		Collider c = g.AddComponent<Collider>();
		c.center = center;
		c.size = size;
		return c;
	}

	// A box in front of a player standing at the station, where the camera's centre ray falls.
	static Collider AheadBox(GameObject g)
	{
		// Centred 0.5 up and 2 ahead along +z, 2 wide, 4 tall and 3 deep. Relative to the station
		// it spans x from -1 to 1, y from -1.5 to 2.5 and z from 0.5 to 3.5.
		return Box(g, new Vector3(0, 0.5f, 2f), new Vector3(2, 4, 3));
	}

	/// <summary>
	/// Unlike Obj, a prefab comes from Engine.NewPrefab and gets no position. Its components are
	/// added in the order given.
	/// </summary>
	static GameObject Prefab(string name, params System.Type[] components)
	{
		GameObject p = Engine.NewPrefab(name);
		foreach (System.Type t in components) p.AddComponent(t);
		return p;
	}

	static GameObject Sounding(string name, Vector3 position)
	{
		GameObject g = Obj(name, position);
		g.AddComponent<AudioSource>();
		return g;
	}

	static GameObject Particles(string name, Vector3 position, GameObject parent)
	{
		GameObject g = Obj(name, position, parent);
		g.AddComponent<ParticleSystem>();
		return g;
	}

	public static void Build()
	{
		// One skin is shared by every GUI script below. GetStyle makes a style on its first
		// request for a name and then reuses it, so every script gets the same style object for
		// that name.
		GUISkin skin = new GUISkin();
		skin.name = "skin";

		// Controllers found by name.
		GameObject connecterObj = Obj("Connecter", Vector3.zero);
		Connecter connecter = connecterObj.AddComponent<Connecter>();
		connecter.playerAvatars = Textures("avatar", 2);
		connecter.mapAvatars = Textures("mapavatar", 2);
		// Five NPC cameras, one for each of stations 1 to 5, each 2 up and 6 ahead of its station.
		// All start disabled.
		connecter.npcCameras = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			connecter.npcCameras[i] = Obj("npccamera" + i, Station(i + 1) + new Vector3(0, 2, 6));
			connecter.npcCameras[i].AddComponent<Camera>().enabled = false;
		}
		// The box is 200 by 20 by 200 around (-3700, 5, 75), so it covers x from -3800 to -3600, y
		// from -5 to 15 and z from -25 to 175. The point Arena (-3650, 14.17, 24.38) lies inside
		// it.
		GameObject boundries = Obj("boundries", new Vector3(-3700, 5, 75));
		Box(boundries, Vector3.zero, new Vector3(200, 20, 200));
		connecter.boundries = boundries;

		BuildEffects();
		BuildSpells();
		BuildSounds();

		GameObject itemObj = Obj("ItemController", Vector3.zero);
		itemObj.AddComponent<ItemController>();
		itemObj.AddComponent<NetworkView>();

		GameObject marketObj = Obj("Marketcontroller", Vector3.zero);
		MarketController market = marketObj.AddComponent<MarketController>();
		marketObj.AddComponent<NetworkView>();
		market.skin = skin;
		market.redarrow = Tex("redarrow");

		GameObject menuObj = Obj("Menucontroller", Vector3.zero);
		Menucontroller menu = menuObj.AddComponent<Menucontroller>();
		menu.skin = skin;
		menu.menuicons = Textures("menuicon", 6);
		menu.skillIcons = Textures("skillicon", 3);
		menu.maps = Textures("map", 1);
		menu.mapIcons = Textures("minimapicon", 1);
		menu.minimapFrame = Tex("minimapframe");
		menu.buttonIcon = Tex("menubutton");
		menu.buttonIconPressed = Tex("menubuttonpressed");
		menu.secondXPfocus = 1;

		GameObject dialogueObj = Obj("NPCDialogue", Vector3.zero);
		dialogueObj.AddComponent<NPCDialogue>().skin = skin;

		GameObject battleObj = Obj("BattleSetup", Vector3.zero);
		BattleSetup battle = battleObj.AddComponent<BattleSetup>();
		battleObj.AddComponent<NetworkView>();
		// This BattleSetup, found by the name BattleSetup, has no battleID set. The one on the
		// portal is given battle 1. Both allow two players in the queue.
		battle.maxPlayersInQueue = 2;
		battle.showBossOpenAnimationTimer = -4f;

		GameObject globals = Obj("Globalvariables", Vector3.zero);
		globals.AddComponent<Globalvariables>();
		globals.AddComponent<NetworkView>();

		Obj("Spotlight1", Vector3.zero).AddComponent<Light>();
		Obj("Spotlight2", Vector3.zero).AddComponent<Light>();
		Obj("Directional light", Vector3.zero).AddComponent<Light>().intensity = 0.2f;
		GameObject flicker = Obj("Torch", Spawn + new Vector3(0, 3, -3));
		flicker.AddComponent<Light>().intensity = 2f;
		flicker.AddComponent<Lightscript>().changeintensity = 0.1f;

		// Each name gets its own object at the origin, with only an AudioSource.
		foreach (string music in new string[] { "Musiccontroller", "Hellsmithmusic", "Battlestartmusic", "Trainingmusic", "hellsmithdidadude", "hellsmithfloorbreakingsound" })
			Sounding(music, Vector3.zero);

		// The intro and the menu camera.
		GameObject introcamera = Obj("introcamera", new Vector3(47, 8, 42));
		introcamera.AddComponent<Camera>();
		Obj("introplayer", new Vector3(40, 5, 48)).AddComponent<Animation>();
		Obj("introplayer2", new Vector3(36, 5, 48)).AddComponent<Animation>();
		GameObject intro = Obj("Intro", Vector3.zero);
		intro.AddComponent<Light>();
		introcontroller introCtrl = intro.AddComponent<introcontroller>();
		introCtrl.pl1cast = Particles("introcast1", Vector3.zero, null);
		introCtrl.pl2cast = Particles("introcast2", Vector3.zero, null);

		// The menu camera starts disabled, 5 up and 10 behind Spawn. NetworkManager.logIn also
		// sets it disabled after a login.
		GameObject menucamera = Obj("Menucamera", Spawn + new Vector3(0, 5, -10));
		menucamera.AddComponent<Camera>().enabled = false;

		GameObject managerObj = Obj("NetworkManager", Spawn);
		NetworkManager manager = managerObj.AddComponent<NetworkManager>();
		manager.menucamera = menucamera;
		manager.skin = skin;
		// The player prefab is built once here. logIn spawns copies at the NetworkManager's
		// position, which is Spawn.
		manager.playerPrefab = BuildPlayer(skin);

		// BuildStations gets the Connecter built above because it fills connecter.practicevases.
		BuildStations(skin, connecter);
		BuildArena();
	}

	static void BuildEffects()
	{
		GameObject effects = Obj("EffectController", Vector3.zero);
		EffectController e = effects.AddComponent<EffectController>();
		e.spelleffect1 = Prefab("spelleffect1", typeof(NetworkView));
		e.spellexplosioneffect1 = Prefab("spellexplosioneffect1", typeof(NetworkView));
		e.lighteffect1 = Prefab("lighteffect1", typeof(NetworkView));
		e.lighteffect2 = Prefab("lighteffect2", typeof(NetworkView));
		e.teleporteffect = Prefab("teleporteffect", typeof(NetworkView));
		e.levelupeffect = Prefab("levelupeffect", typeof(NetworkView), typeof(BuffProjectile));
		e.fireburneffect = Prefab("fireburneffect", typeof(NetworkView), typeof(BuffProjectile));
		e.smokePrefab = Prefab("smoke", typeof(NetworkView));
		// The burst's light is a child of the prefab and is reached through lb.lightObj.
		GameObject burst = Prefab("lightbursteffect", typeof(NetworkView));
		LightBurst lb = burst.AddComponent<LightBurst>();
		lb.lightObj = Obj("light", Vector3.zero, burst);
		lb.lightObj.AddComponent<Light>();
		e.lightbursteffect = burst;
	}

	/// <summary>
	/// A spell projectile prefab. useGravity is off, so gravity does not bend its path. The
	/// half-unit box is what the stub's Physics.Raycast tests against.
	/// </summary>
	static GameObject Projectile(string name, int id, float lifetime)
	{
		GameObject p = Prefab(name, typeof(NetworkView));
		ProjectileSpell ps = p.AddComponent<ProjectileSpell>();
		ps.id = id;
		ps.lifetime = lifetime;
		p.AddComponent<Rigidbody>().useGravity = false;
		Box(p, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
		return p;
	}

	static void BuildSpells()
	{
		GameObject spells = Obj("SpellController", Vector3.zero);
		SpellController s = spells.AddComponent<SpellController>();
		// The four projectile spells take ids 1 to 4, each with a lifetime of 3. The other spells
		// are plain prefabs.
		s.fireboltPrefab = Projectile("firebolt", 1, 3f);
		s.teamlightPrefab = Projectile("teamlight", 2, 3f);
		s.blindnessPrefab = Projectile("blindness", 3, 3f);
		s.shieldPrefab = Projectile("shield", 4, 3f);
		s.fireburstPrefab = Prefab("fireburst", typeof(NetworkView));
		s.firewallPrefab = Prefab("firewall", typeof(NetworkView));
		s.fireshieldselfPrefab = Prefab("fireshieldself", typeof(NetworkView), typeof(BuffProjectile));
		s.insanityPrefab = Prefab("insanity", typeof(NetworkView));
		s.insanitydebuffPrefab = Prefab("insanitydebuff", typeof(NetworkView), typeof(BuffProjectile));
		s.paranoiaPrefab = Prefab("paranoia", typeof(NetworkView));
		s.paranoiaProcPrefab = Prefab("paranoiaproc", typeof(NetworkView), typeof(BuffProjectile));
		s.paranoiaParticlesPrefab = Prefab("paranoiaparticles", typeof(NetworkView), typeof(BuffProjectile));
		s.selfhealprefab = Prefab("selfheal", typeof(NetworkView), typeof(BuffProjectile));
		// The teleporter prefab shares the Teleporter tag with the pad at station 13 and gets a
		// unit box.
		GameObject teleporter = Prefab("teleporter", typeof(NetworkView), typeof(Teleporter));
		teleporter.tag = "Teleporter";
		Box(teleporter, Vector3.zero, Vector3.one);
		s.teleporter = teleporter;
	}

	static void BuildSounds()
	{
		GameObject sounds = Obj("SoundController", Vector3.zero);
		SoundController s = sounds.AddComponent<SoundController>();
		// 24 clips named clip0 to clip23, so valid indexes run from 0 to 23.
		s.audioClips = new AudioClip[24];
		for (int i = 0; i < 24; i++)
		{
			s.audioClips[i] = new AudioClip();
			s.audioClips[i].name = "clip" + i;
		}
		// Two sound prefabs, one local and one with a NetworkView. Each Sound gets the AudioSource
		// from its own prefab, read right after that source is added.
		GameObject local = Prefab("sound", typeof(AudioSource));
		local.AddComponent<Sound>().audiosource = local.GetComponent<AudioSource>();
		s.soundobj = local;
		GameObject networked = Prefab("soundnetwork", typeof(AudioSource), typeof(NetworkView));
		networked.AddComponent<Sound>().audiosource = networked.GetComponent<AudioSource>();
		s.soundnetworkobj = networked;
	}

	/// <summary>
	/// Builds the Player prefab. Player, SpellList, Inventory and CharacterMotor sit on the root.
	/// The model, name tag, modification screen, camera and map are children, each linked back
	/// through a field.
	/// </summary>
	static GameObject BuildPlayer(GUISkin skin)
	{
		GameObject p = Engine.NewPrefab("Player");
		p.tag = "Player";
		p.AddComponent<NetworkView>();
		// The box starts at the feet: centred 1 up and 2 tall, it spans y from 0 to 2 above the
		// player's position, 1 wide and 1 deep.
		Box(p, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
		Player player = p.AddComponent<Player>();
		SpellList spells = p.AddComponent<SpellList>();
		Inventory inventory = p.AddComponent<Inventory>();
		p.AddComponent<CharacterMotor>();

		player.skin = skin;
		// 14 spell icons, matching the 14 entries of spells.learnedSpells below.
		player.spellIcons = Textures("spellicon", 14);
		player.crosshair = Tex("crosshair");
		player.spellSlot_selected = Tex("selectedslot");
		player.cooldownbackground = Tex("cooldown");
		player.battleswordicon = Tex("battlesword");
		player.spellList = spells;
		player.inventory = inventory;
		player.model = Obj("model", p.transform.position, p);
		player.model.AddComponent<Animation>();
		player.leftLeg = Obj("leftLeg", Vector3.zero, player.model).transform;
		player.rightLeg = Obj("rightLeg", Vector3.zero, player.model).transform;
		player.spine = Obj("spine", new Vector3(0, 1, 0), player.model).transform;
		player.upperSpine = Obj("upperSpine", new Vector3(0, 1.4f, 0), player.model).transform;
		player.rightHand = Obj("rightHand", new Vector3(0.4f, 1.2f, 0), player.model).transform;
		player.leftHand = Obj("leftHand", new Vector3(-0.4f, 1.2f, 0), player.model).transform;
		player.wandHand = Obj("wandHand", new Vector3(0.4f, 1.3f, 0.2f), player.model).transform;
		player.wand = Obj("wand", new Vector3(0.4f, 1.4f, 0.4f), player.model).transform;
		player.smallLight = Obj("smallLight", Vector3.zero, p);
		player.smallLight.AddComponent<Light>();
		player.spellCastSmoke = Particles("spellCastSmoke", new Vector3(0.4f, 1.4f, 0.4f), p);
		// The four body parts each get a Renderer. The same array is handed to inventory.bodyparts
		// below, so both scripts work on the same objects.
		player.bodyParts = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			player.bodyParts[i] = Obj("bodypart" + i, Vector3.zero, player.model);
			player.bodyParts[i].AddComponent<Renderer>();
		}

		spells.skin = skin;
		spells.learnedSpells = new bool[14];
		spells.spellsBg = Tex("spellsbg");
		spells.windowBg = Tex("windowbg");

		inventory.skin = skin;
		inventory.playerCtrl = player;
		inventory.itemIcons = Textures("itemicon", 28);
		inventory.itemIconsResources = Textures("resourceicon", 14);
		inventory.bodyparts = player.bodyParts;
		inventory.exceptionalHalo = Tex("halo");
		inventory.bookpage = Tex("bookpage");

		// The name tag is a child 2.5 up with its own NetworkView. The host's peer command sends
		// updateText through it. Chat text sits 3 up and the admin tags 3.2 up.
		GameObject nametag = Obj("nametag", new Vector3(0, 2.5f, 0), p);
		nametag.AddComponent<TextMesh>();
		nametag.AddComponent<NetworkView>();
		NameTagController tag = nametag.AddComponent<NameTagController>();
		tag.skin = skin;
		tag.chatobj = Obj("chat", new Vector3(0, 3f, 0), nametag);
		tag.chatobj.AddComponent<TextMesh>();
		tag.admintags = Obj("admintags", new Vector3(0, 3.2f, 0), nametag);
		tag.player = p;
		tag.playerCtrl = player;
		player.tagCtrl = tag;

		GameObject mod = Obj("modScreen", Vector3.zero, p);
		mod.AddComponent<NetworkView>();
		CharacterModification modScreen = mod.AddComponent<CharacterModification>();
		modScreen.skin = skin;
		modScreen.playerCtrl = player;
		modScreen.skinColors = new Color[14];
		// The red channel steps by 1/14 while green and blue stay fixed: colour 0 is (0, 0.6, 0.5)
		// and colour 7 is (0.5, 0.6, 0.5).
		for (int i = 0; i < 14; i++) modScreen.skinColors[i] = new Color(i / 14f, 0.6f, 0.5f);
		modScreen.hairstyles = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Names count from 1 (hairstyle1 to hairstyle3, beardstyle1 to beardstyle4), while the
			// arrays count from 0.
			modScreen.hairstyles[i] = Obj("hairstyle" + (i + 1), new Vector3(0, 1.9f, 0), player.model);
			modScreen.hairstyles[i].AddComponent<Renderer>();
		}
		modScreen.beardstyles = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			modScreen.beardstyles[i] = Obj("beardstyle" + (i + 1), new Vector3(0, 1.6f, 0.1f), player.model);
			modScreen.beardstyles[i].AddComponent<Renderer>();
		}
		player.modScreen = modScreen;

		// The camera is a child 6 up and 4 behind, tagged MainCamera and left enabled. Camera.main
		// picks the first enabled camera with that tag, so it finds this one rather than the
		// untagged intro camera or the disabled NPC cameras.
		GameObject cam = Obj("camera", new Vector3(0, 6, -4), p);
		cam.tag = "MainCamera";
		CameraController cameraCtrl = cam.AddComponent<CameraController>();
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<NetworkView>();
		cameraCtrl.target = p.transform;
		cameraCtrl.changeBattlecamBackTimer = -4f;
		player.cameraCtrl = cameraCtrl;
		player.camerarotation = cam.transform;

		GameObject map = Obj("map", Vector3.zero, p);
		Mapcontroller mapCtrl = map.AddComponent<Mapcontroller>();
		mapCtrl.skin = skin;
		mapCtrl.mapIcons = Textures("mapicon", 9);
		mapCtrl.lobbymap = Tex("lobbymap");
		mapCtrl.player = p;
		mapCtrl.terrainPos = new Vector2(-550, -100);
		return p;
	}

	/// <summary>
	/// A breakable vase with a 0.6 box for hits. The kinematic Rigidbody keeps physics from moving
	/// it. Each call makes a new pair of piece prefabs.
	/// </summary>
	static GameObject Vase(string name, Vector3 position)
	{
		GameObject vase = Obj(name, position);
		VaseDestroyer v = vase.AddComponent<VaseDestroyer>();
		Box(vase, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f));
		vase.AddComponent<Renderer>();
		vase.AddComponent<Rigidbody>().isKinematic = true;
		vase.AddComponent<NetworkView>();
		v.piece1 = Prefab("vasepiece1", typeof(Renderer));
		v.piece2 = Prefab("vasepiece2", typeof(Renderer));
		return vase;
	}

	static void BuildStations(GUISkin skin, Connecter connecter)
	{
		// names[id] labels npc{id}, which stands at Station(id + 1). So npc0 is at Station(1) and
		// npc7 at Station(8).
		string[] names = { "Old man", "Sinyi", "Battle master", "Book seller", "Banker", "Trader", "Well", "General Hughes" };
		for (int id = 0; id < 8; id++)
		{
			GameObject npc = Obj("npc" + id, Station(id + 1));
			NPCcontroller ctrl = npc.AddComponent<NPCcontroller>();
			ctrl.id = id;
			AheadBox(npc);
			// The tag sits 3 up and 2 ahead of the NPC and the title 3.3 up. The title shows the
			// name in angle brackets, for example "<Banker>" for npc4.
			GameObject tag = Obj("nametag", Station(id + 1) + new Vector3(0, 3, 2), npc);
			tag.AddComponent<TextMesh>().text = names[id];
			NPCnametag npcTag = tag.AddComponent<NPCnametag>();
			npcTag.title = Obj("title", Station(id + 1) + new Vector3(0, 3.3f, 2), npc);
			npcTag.title.AddComponent<TextMesh>().text = "<" + names[id] + ">";
			ctrl.nametag = tag;
		}

		// The host's peerqueue command finds this BattleSetup by the object name portal.
		GameObject portal = Obj("portal", Station(9));
		portal.tag = "portal";
		BattleSetup battle = portal.AddComponent<BattleSetup>();
		battle.battleID = 1;
		battle.maxPlayersInQueue = 2;
		battle.showBossOpenAnimationTimer = -4f;
		portal.AddComponent<NetworkView>();
		AheadBox(portal);

		// Placed 0.5 up and 2 ahead, which is the centre of AheadBox, so its 0.6 box sits where
		// the camera's centre ray falls.
		Vase("vase", Station(10) + new Vector3(0, 0.5f, 2));

		// Five practice vases one behind the other along the camera's centre ray, behind the
		// range's barrier, so each fire blast breaks the next one.
		connecter.practicevases = new GameObject[5];
		// The camera point is Station(11) + (0, 6.73, -3.215). The ray is about 1 long, so vase i
		// lies 7 + 0.8i along it. Vase 0 is at Station(11) + (0, 1.37, 1.29) and vase 4 at (0,
		// -1.08, 3.34).
		Vector3 camera = Station(11) + new Vector3(0, 2.9f + 5f * 0.766f, -5f * 0.643f);
		Vector3 ray = new Vector3(0, -0.766f, 0.643f);
		for (int i = 0; i < 5; i++)
			connecter.practicevases[i] = Vase("Practicevase", camera + ray * (7f + 0.8f * i));
		GameObject barrier = Obj("Vasematecollider", Station(11));
		// The barrier spans z from 0.8 to 1.0 and y from 0 to 3 at station 11. The ray reaches it
		// at about 6.24 units, at height 1.95, so the barrier is met before vase 0 at 7.
		Box(barrier, new Vector3(0, 1.5f, 0.9f), new Vector3(2, 3, 0.2f));

		GameObject stand = Obj("Marketstandcollider", Station(12));
		Box(stand, new Vector3(0, 1, 0), new Vector3(3, 4, 3));

		GameObject pad = Obj("teleportpad", Station(13));
		pad.tag = "Teleporter";
		Teleporter padCtrl = pad.AddComponent<Teleporter>();
		// The pad sends the player 40 units along +z from Spawn. The zone below sends them 40
		// units along -z, and only the zone sets forceteleport.
		padCtrl.x = Spawn.x;
		padCtrl.y = Spawn.y;
		padCtrl.z = Spawn.z + 40;
		Box(pad, Vector3.zero, new Vector3(1, 0.2f, 1));

		GameObject shopkeeper = Obj("shopkeeper", Station(6) + new Vector3(1, 0, 4));
		Loopingaction loop = shopkeeper.AddComponent<Loopingaction>();
		loop.id = 1;
		// Indexing the stub's Animation creates the state, so its length is set before CrossFade
		// starts it.
		shopkeeper.AddComponent<Animation>()["mp_sitshopkeeper"].length = 2f;
		shopkeeper.GetComponent<Animation>().CrossFade("mp_sitshopkeeper");
		loop.pipesmoke = Particles("pipesmoke", shopkeeper.transform.position, shopkeeper);
		// Looping action 3, 4 up and 4 ahead of the portal at station 9.
		GameObject spinner = Obj("spinner", Station(9) + new Vector3(0, 4, 4));
		spinner.AddComponent<Loopingaction>().id = 3;

		// The last station: walking into it fades the screen and moves the player.
		GameObject zone = Obj("teleportzone", Station(14));
		Teleporter zoneCtrl = zone.AddComponent<Teleporter>();
		zoneCtrl.forceteleport = true;
		zoneCtrl.x = Spawn.x;
		zoneCtrl.y = Spawn.y;
		zoneCtrl.z = Spawn.z - 40;
		Box(zone, new Vector3(0, 1, 0), new Vector3(2, 4, 2));
	}

	static void BuildArena()
	{
		GameObject hellsmith = Obj("Hellsmith", Arena + new Vector3(0, 0, 12));
		Hellsmithcontroller smith = hellsmith.AddComponent<Hellsmithcontroller>();
		hellsmith.AddComponent<NetworkView>();
		hellsmith.AddComponent<Animation>();
		hellsmith.AddComponent<AudioSource>();
		Box(hellsmith, new Vector3(0, 2, 0), new Vector3(4, 6, 4));
		smith.burst = Particles("burst", hellsmith.transform.position, hellsmith);
		smith.pillarexplosion = Prefab("pillarexplosion", typeof(ParticleSystem));
		Particles("hellsmithdeathburst", hellsmith.transform.position, null);

		for (int i = 1; i <= 6; i++)
		{
			// Six pillars alternate sides: odd i at x -8 and even i at +8, each 4i along z. Pillar
			// 1 is at Arena + (-8, 2, 4) and pillar 6 at Arena + (8, 2, 24). They all share the
			// smith's pillarexplosion prefab, and each gets its own particle object
			// pillarexplosion1 to pillarexplosion6.
			GameObject pillar = Obj("firesmithpillar" + i, Arena + new Vector3((i % 2 == 0 ? 8 : -8), 2, 4 * i));
			pillar.tag = "Hellsmithpillar1v1";
			pillar.AddComponent<NetworkView>();
			pillar.AddComponent<Rigidbody>().useGravity = false;
			Loopingaction lp = pillar.AddComponent<Loopingaction>();
			lp.id = 2;
			lp.pillarexplosion = smith.pillarexplosion;
			pillar.AddComponent<AudioSource>();
			Box(pillar, new Vector3(0, 2, 0), new Vector3(1, 4, 1));
			Particles("pillarexplosion" + i, pillar.transform.position, null);
		}
		for (int i = 0; i < 4; i++)
		{
			// Four 20-wide floors centred at x -40, -20, 0 and 20 tile x from -50 to 30 around
			// Arena without gaps, 4 below it. Kinematic and without gravity, they are not moved by
			// physics.
			GameObject floor = Obj("floor" + i, Arena + new Vector3(-40 + 20 * i, -4, 50));
			floor.tag = "Breakingfloor";
			Box(floor, Vector3.zero, new Vector3(20, 1, 20));
			Rigidbody rb = floor.AddComponent<Rigidbody>();
			rb.isKinematic = true;
			rb.useGravity = false;
		}
		for (int i = 0; i < 2; i++)
		{
			// Two cave pillars at x -20 and +20, 10 below Arena. Each has its own burst and a
			// separate lava-burst object tagged Hellsmithlavaburst.
			GameObject cave = Obj("firecavepillar" + i, Arena + new Vector3(-20 + 40 * i, -10, 30));
			cave.tag = "Firecavepillar";
			cave.AddComponent<NetworkView>();
			cave.AddComponent<AudioSource>();
			firecavepillar fc = cave.AddComponent<firecavepillar>();
			// Here the ParticleSystem component itself is stored, while the smith's burst stores
			// the GameObject.
			fc.burst = Particles("caveburst", cave.transform.position, cave).GetComponent<ParticleSystem>();
			Particles("lavaburst" + i, cave.transform.position, null).tag = "Hellsmithlavaburst";
		}
		// Look-at points 20, 40 and 60 ahead of Arena along z.
		Obj("Firecavelookatme", Arena + new Vector3(0, 0, 20));
		Obj("Firecavelookatme2", Arena + new Vector3(0, 0, 40));
		Obj("Firecavelookatme3", Arena + new Vector3(0, 0, 60));
	}
}
