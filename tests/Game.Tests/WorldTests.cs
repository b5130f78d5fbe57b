// Teleporters, the camera, and world effects and sounds.
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	[Fact]
	public void ATeleportZoneFadesMovesAndFadesBack()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Menucontroller menu = play.Connecter.menuCtrl;
			// Entering station 14 starts the fade. Phase 1 freezes movement and draws the black
			// overlay.
			play.WalkTo(14);
			Assert.Equal(1, menu.doorFadeIn);
			Assert.False(play.Player.characterMovement.enabled);
			Assert.Contains(Engine.Drawn, r => r.style == "Completelyblack");
			// By 100 frames, phase 2 has moved the player 40 back along z from Spawn and given
			// movement back. 101 more frames end the fade at 0.
			play.Do("frames 100");
			Assert.Equal(2, menu.doorFadeIn);
			Assert.Equal(Scene.Spawn + new Vector3(0, 0, -40), play.Player.transform.position);
			Assert.True(play.Player.characterMovement.enabled);
			play.Do("frames 101");
			Assert.Equal(0, menu.doorFadeIn);
		}
	}

	[Fact]
	public void SpaceOnAPadJumpsToItsCoordinates()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			play.WalkTo(13);
			// Pressing Space on the pad at station 13 jumps to Spawn + (0, 0, 40) and spawns a
			// teleport effect.
			play.Do("press Space");
			Assert.Equal(Scene.Spawn + new Vector3(0, 0, 40), play.Player.transform.position);
			Assert.True(GameObject.Find("teleporteffect(Clone)") != null);
		}
	}

	[Fact]
	public void TheCameraOrbitsPullsInWhenBlockedAndFollowsItsModes()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Player p = play.Player;
			CameraController cam = p.cameraCtrl;
			// A Mouse X axis of 2 over one frame turns the player to 10 degrees of yaw. The -2
			// frame turns it back.
			play.Do("axis Mouse X 2", "frames 1");
			Assert.Equal(10f, p.transform.eulerAngles.y, 1);
			play.Do("axis Mouse X -2", "frames 1");
			Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
			// The cursor is locked during play and freed while LeftControl is held.
			play.Do("hold LeftControl", "frames 1");
			Assert.Equal(CursorLockMode.None, Cursor.lockState);
			// Holding LeftShift switches the camera to viewing mode at distance 4.
			play.Do("release LeftControl", "hold LeftShift", "frames 1");
			Assert.True(cam.viewingMode);
			Assert.Equal(4f, cam.currentDistance);
			play.Do("release LeftShift");

			play.WalkTo(1);
			// Walking forward from station 1 for 40 frames brings the camera in to under 2.
			// Walking back restores it to at least 4.
			play.Do("hold W", "frames 40", "release W", "frames 20");
			Assert.True(cam.currentDistance < 2f);
			play.Do("hold S", "frames 40", "release S", "frames 30");
			Assert.True(cam.currentDistance >= 4f);

			// Battle camera 2 starts a cinematic at a fixed position. Within 250 frames it ends
			// and resets to 0.
			cam.changeBattlecam(2);
			play.Do("frames 1");
			Assert.True(p.cinematics);
			Assert.Equal(new Vector3(-3598.404f, 39.72157f, 125.7352f), cam.transform.position);
			play.Do("frames 250");
			Assert.Equal(0, cam.battlecamera);
			Assert.False(p.cinematics);
		}
	}

	[Fact]
	public void SoundsEffectsAndPropsDoTheirWork()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Connecter c = play.Connecter;
			// playSound and playSoundNetwork each leave a source playing, for clip 6 and clip 8
			// respectively; the networked one sits at the given position.
			c.soundCtrl.playSound(6, Vector3.zero);
			c.soundCtrl.playSoundNetwork(8, Vector3.one);
			play.Do("frames 1");
			AudioSource[] sources = GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.GetComponent<AudioSource>()).Where(a => a != null && a.clip != null).ToArray();
			Assert.Contains(sources, a => a.clip.name == "clip6" && a.isPlaying);
			Assert.Contains(sources, a => a.clip.name == "clip8" && a.isPlaying && a.transform.position == Vector3.one);

			string[] effects = { "spelleffect1", "spellexplosioneffect1", "lighteffect1", "lighteffect2", "teleporteffect", "levelupeffect", "fireburneffect", "lightbursteffect", "smoke" };
			// Ids 1 to 9 together produce a clone of each effect named above.
			for (int i = 1; i <= 9; i++) c.effectCtrl.spelleffect(i, Vector3.zero, Quaternion.identity);
			foreach (string effect in effects) Assert.True(GameObject.Find(effect + "(Clone)") != null, effect);
			play.Do("frames 10");
			// After 10 frames, the level-up effect sits 4 above the player and the light burst has
			// dimmed below 2. The burst is gone by 55 frames.
			Assert.Equal(play.Player.transform.position + new Vector3(0, 4, 0), GameObject.Find("levelupeffect(Clone)").transform.position);
			Assert.True(GameObject.Find("lightbursteffect(Clone)").GetComponentsInChildren<Light>()[0].intensity < 2f);
			play.Do("frames 45");
			Assert.True(GameObject.Find("lightbursteffect(Clone)") == null);

			Light torch = GameObject.Find("Torch").GetComponent<Light>();
			// The torch flickers, but on every frame its intensity stays between 1.4 and 2.6.
			for (int i = 0; i < 100; i++)
			{
				play.Do("frames 1");
				Assert.InRange(torch.intensity, 1.4f, 2.6f);
			}
			// The spinner turns at 200 degrees per second of game time, wrapped at 360.
			Assert.Equal((Time.time * 200f) % 360f, GameObject.Find("spinner").transform.eulerAngles.y, 0);
			Assert.True(GameObject.Find("pipesmoke").GetComponent<ParticleSystem>().timesPlayed >= 1);

			firecavepillar cave = GameObject.Find("firecavepillar0").GetComponent<firecavepillar>();
			float y = cave.transform.position.y;
			// The second call with the same values does not replay the burst. After 150 frames the
			// pillar is at state 2 and has risen about 19.
			cave.changeActive(1, 2);
			cave.changeActive(1, 2);
			play.Do("frames 150");
			Assert.Equal(2, cave.active);
			Assert.Equal(1, cave.burst.timesPlayed);
			Assert.InRange(cave.transform.position.y - y, 19f, 19.2f);

			Loopingaction pillar = GameObject.Find("firesmithpillar1").GetComponent<Loopingaction>();
			pillar.active = true;
			// An active pillar with 0.1 left on its timer makes three explosions within 10 frames.
			pillar.pillarTimer = 0.1f;
			play.Do("frames 10");
			Assert.Equal(3, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "pillarexplosion(Clone)"));

			NameTagController tag = play.Player.tagCtrl;
			// The first name turns the admin tags on, and the player's own name turns them off.
			tag.updateText("Tallabex");
			Assert.True(tag.admintags.activeSelf);
			tag.updateText("Wizard");
			Assert.False(tag.admintags.activeSelf);
			Vector3 toCamera = play.Player.cameraCtrl.transform.position - tag.transform.position;
			Vector3 facing = tag.transform.forward;
			// A negative dot product means the tag's forward axis points away from the camera.
			Assert.True(facing.x * toCamera.x + facing.y * toCamera.y + facing.z * toCamera.z < 0);
		}
	}
}
