// The portal battle with a second player and the Hellsmith.
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Finds the object named portal, which must be active for Find to see it, and casts its
	/// BattleSetup component.
	/// </summary>
	static BattleSetup Portal { get { return (BattleSetup)GameObject.Find("portal").GetComponent(typeof(BattleSetup)); } }

	static void Queue(Play play)
	{
		play.LogIn("Wizard", "magic");
		play.WalkTo(9);
		play.Cast();
	}

	[Fact]
	public void CastingAtThePortalQueuesAndLeaveQueueLeaves()
	{
		using (Play play = new Play())
		{
			Queue(play);
			play.Do("frames 1");
			Assert.True(play.Player.inQueue);
			Assert.True(play.Shows("Signed up for battle!"));
			Assert.True(play.Shows("Joined queue for battle. ID:1"));
			Assert.Equal(1, Portal.playersInQueue);
			play.Do("click Leave queue");
			Assert.False(play.Player.inQueue);
			Assert.Empty(Portal.playerNames);
			Assert.Equal(0, Portal.playersInQueue);
		}
	}

	[Fact]
	public void AFullQueueStartsTheBattleAndTheBossFightEndsInVictory()
	{
		using (Play play = new Play())
		{
			Queue(play);
			// peer Rival adds a second player and peerqueue queues it; with both signed up, one
			// frame is enough for the battle to start.
			play.Do("peer Rival", "peerqueue", "frames 1");
			Player p = play.Player;
			Assert.True(Portal.battleInAction);
			Assert.True(p.inBattle);
			Assert.Equal("Rival", p.opponent1.playerName);
			Assert.True(play.Shows("Opponent found!"));
			// After 160 frames the cinematic runs on battle camera 1; 850 more frames put the
			// player at the arena with camera 0.
			play.Do("frames 160");
			Assert.Equal(1, p.cameraCtrl.battlecamera);
			Assert.True(p.cinematics);
			play.Do("frames 850");
			Assert.Equal(Scene.Arena, p.transform.position);
			Assert.Equal(0, p.cameraCtrl.battlecamera);

			// Killing the rival and waiting 105 frames opens the boss fight on camera 2.
			play.Do("peerdie", "frames 105");
			Assert.True(Portal.bossfight);
			Assert.True(p.inBossFight);
			Assert.Equal(2, p.cameraCtrl.battlecamera);
			Assert.True(play.Shows("Entrance to the\nfinal room has\n been opened!"));
			Assert.True(play.Shows("Hellsmith :D 500/500"));
			Assert.Equal(1, GameObject.Find("firecavepillar0").GetComponent<firecavepillar>().active);
			play.Do("frames 260");

			Hellsmithcontroller smith = GameObject.Find("Hellsmith").GetComponent<Hellsmithcontroller>();
			play.SetSlot(1, 1);
			// Aiming with Mouse Y before casting slot 1's spell lands a hit, leaving the Hellsmith
			// between 481 and 499.
			play.Do("axis Mouse Y 16.7", "frames 1");
			play.Cast();
			Assert.InRange(smith.hp, 481, 499);
			// The updateHealth RPC of -500 finishes the Hellsmith; one frame later victory camera
			// 3 is on.
			smith.GetComponent<NetworkView>().RPC("updateHealth", RPCMode.All, -500);
			play.Do("frames 1");
			Assert.Equal(3, p.cameraCtrl.battlecamera);
			play.Do("frames 410");
			Assert.True(p.showVictoryScreen);
			Assert.True(play.Shows("Victory"));
			Assert.Equal(500, smith.hp);
			Assert.False(Portal.battleInAction);
			Assert.Empty(Portal.playerNames);
			Assert.False(p.inBattle);
			int loot = p.lootItems.Count;
			play.Do("click Continue");
			// 3 is the Wizard's starting item count.
			Assert.Equal(3 + loot, p.inventory.items.Count);
			Assert.False(p.showVictoryScreen);
		}
	}

	[Fact]
	public void KeyYEndsTheBattleAsADefeatForItsPlayers()
	{
		using (Play play = new Play())
		{
			Queue(play);
			// 1011 frames is 1 + 160 + 850, the same wait that brought the player to the arena
			// above; the defeat timer is compared to one decimal place.
			play.Do("peer Rival", "peerqueue", "frames 1011", "press y");
			Assert.Equal(5f, play.Player.endbattletimerdefeat, 1);
			play.Do("frames 260");
			Assert.True(play.Shows("Defeat"));
			play.Do("click Continue");
			play.WalkTo(9);
			play.Cast();
			play.Do("frames 1");
			Assert.True(play.Shows("Joined queue for battle. ID:1"));
			Assert.Equal(new[] { "Wizard" }, Portal.playerNames.ToArray());
		}
	}

	[Fact]
	public void TheHellsmithChoosesItsActionByItsHp()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Hellsmithcontroller smith = GameObject.Find("Hellsmith").GetComponent<Hellsmithcontroller>();
			smith.hp = 420;
			smith.actionTimer = 1.5f;
			play.Do("frames 10");
			Assert.Equal(1, smith.actionId);
			play.Do("frames 70");
			Assert.Equal(1, smith.pillarcounter);
			Assert.True(GameObject.Find("firesmithpillar1").GetComponent<Rigidbody>().velocity.x > 0);
			Assert.True(GameObject.Find("firesmithpillar1").GetComponent<Loopingaction>().active);

			// The same hp and timer now give action 0, so the choice does not rest on hp alone.
			smith.hp = 420;
			smith.actionTimer = 1.5f;
			play.Do("frames 10");
			Assert.Equal(0, smith.actionId);
			Assert.Contains("smith_usehammer", smith.GetComponent<Animation>().playing);
			play.Do("frames 70");
			// Zero decimal places, so any timer that rounds to 7 passes.
			Assert.Equal(7f, smith.actionTimer, 0);

			smith.hp = 150;
			smith.actionTimer = 4f;
			play.Do("frames 10");
			Assert.Equal(4, smith.actionId);
			play.Do("frames 200");
			Assert.Equal(1, smith.breakingfloor);
		}
	}
}
