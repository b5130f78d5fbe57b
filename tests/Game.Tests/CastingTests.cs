// The spell bar, casting, health and death.
using System.Linq;
using UnityEngine;
using Xunit;

public class CastingTests
{
	/// <summary>
	/// Looks for an active object named after the prefab with the (Clone) suffix that spawned
	/// copies carry.
	/// </summary>
	static bool Spawned(string name)
	{
		return GameObject.Find(name + "(Clone)") != null;
	}

	[Fact]
	public void APickedSpellCastsWhenItsSlotIsOffCooldownAndManaLasts()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Player p = play.Player;
			// Holding LeftAlt and clicking the slot opens the spell picker, checked by button
			// position: one at y 608, none at y 547.
			play.Do("hold LeftAlt", "clickat 461 758", "frames 1");
			Assert.Contains(Engine.Drawn, r => r.kind == "Button" && r.rect.x == 433 && r.rect.y == 608);
			Assert.DoesNotContain(Engine.Drawn, r => r.kind == "Button" && r.rect.x == 433 && r.rect.y == 547);
			play.Do("clickat 461 636", "release LeftAlt");
			// A cast leaves 90 mana and a 0.5 s cooldown; the second cast, still on cooldown,
			// spends nothing, and 12 frames later mana is 95.
			play.Cast();
			Assert.Equal(90, p.currentMana);
			Assert.Equal(0.5f, p.slot1Cooldown);
			Assert.True(Spawned("fireburst"));
			play.Cast();
			Assert.Equal(90, p.currentMana);
			play.Do("frames 12");
			Assert.Equal(95, p.currentMana);
			play.Do("press 2");
			Assert.Equal(2, p.selectedSpellSlot);
			play.Cast();
			Assert.Equal(85, p.currentMana);
			p.currentMana = 5;
			play.Do("press 3");
			play.Cast();
			Assert.Equal(-3f, p.slot3CooldownCurrent);
			play.Do("frames 5", "press R", "press 4");
			play.Cast();
			Assert.Equal(-3f, p.slot4CooldownCurrent);
		}
	}

	[Fact]
	public void EachSpellDoesWhatItsCastSays()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Player p = play.Player;
			// Learns spells 1 to 13; index 0 is left as it was.
			for (int i = 1; i < 14; i++) p.spellList.learnedSpells[i] = true;
			play.SetSlot(1, 5);
			play.Cast();
			Assert.True(p.spell_smallLight);
			Assert.True(Spawned("lighteffect1"));
			play.Do("frames 30");
			play.Cast();
			Assert.False(p.spell_smallLight);

			play.Do("press T");
			play.SetSlot(2, 12);
			play.SetSlot(3, 9);
			play.Do("press 2");
			play.Cast();
			Assert.Equal(100, p.currentHealth);

			play.WalkTo(10);
			play.SetSlot(5, 10);
			play.Do("press 5");
			play.Cast();
			Assert.False(GameObject.Find("vase").GetComponent<Collider>().enabled);
			Assert.True(Spawned("insanity"));

			play.SetSlot(4, 8);
			play.Do("press 4");
			play.Cast();
			Teleporter tele = GameObject.Find("teleporter(Clone)").GetComponent<Teleporter>();
			Assert.Equal(p.transform.position.x, tele.x, 3);
			Assert.Equal(p.transform.position.z, tele.z, 3);

			play.Do("frames 30");
			play.SetSlot(1, 13);
			play.Do("press 1");
			play.Cast();
			GameObject bolt = GameObject.Find("firebolt(Clone)");
			Vector3 start = bolt.transform.position;
			play.Do("frames 5");
			Assert.True(bolt.transform.position.z > start.z);

			play.Do("frames 30", "press 3");
			float z = p.transform.position.z;
			play.Cast();
			Assert.True(p.transform.position.z > z + 5);

			// Indexed by spell id; the loop uses only ids 2, 3, 4, 6, 7 and 11, so the empty
			// entries are never looked up.
			string[] spawns = { "", "", "firewall", "fireshieldself", "shield", "", "teamlight", "blindness", "", "", "", "paranoia" };
			foreach (int spell in new[] { 3, 4, 6, 7, 2, 11 })
			{
				// Waits out slot 1's cooldown plus 10 spare frames; for example, 0.5 s at a 0.02 s
				// frame is 25 + 10 = 35 frames.
				play.Do("frames " + (int)(p.slot1CooldownCurrent / Time.deltaTime + 10));
				play.SetSlot(1, spell);
				play.Do("press 1");
				play.Cast();
				Assert.True(Spawned(spawns[spell]), spawns[spell]);
			}
			// Across all these casts, exactly one hit on id 2 is logged.
			Assert.Single(Engine.Log, e => e == "hit id:2");
		}
	}

	[Fact]
	public void TAndYChangeHealthAndDeathLeadsToTheDefeatScreen()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Player p = play.Player;
			play.Do("press T");
			Assert.Equal(80, p.currentHealth);
			// The white health bar is 270 wide per 100 health, so 80 health draws it 216 wide.
			Assert.Contains(Engine.Drawn, r => r.style == "White" && r.rect.width == 270 * 80 / 100);
			play.Do("press Y");
			Assert.Equal(88, p.currentHealth);
			play.Do("peer Rival");
			Player rival = play.Peer;
			int rivalHealth = rival.currentHealth;
			// The spellHit RPC changes only the local player's health: the rival keeps its value
			// while the Wizard drops from 88 to 83.
			rival.GetComponent<NetworkView>().RPC("spellHit", RPCMode.All, 1);
			Assert.Equal(rivalHealth, rival.currentHealth);
			p.GetComponent<NetworkView>().RPC("spellHit", RPCMode.All, 1);
			Assert.Equal(83, p.currentHealth);
			while (!p.showDeathScreen) play.Do("press T");
			play.Do("frames 1");
			Assert.True(play.Shows("You have been defeated!"));
			play.Do("click Return", "frames 260");
			Assert.True(play.Shows("Defeat"));
			Assert.Single(p.lootItems);
			play.Do("click Continue");
			// 3 starting items plus the single loot item.
			Assert.Equal(4, p.inventory.items.Count);
			Assert.False(p.deadInBattle);
		}
	}
}
