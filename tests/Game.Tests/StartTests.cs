// The intro, logging in, and saving and reloading a character.
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void IntroHandsOverToTheLoginScreenOnItsFirstFrame()
	{
		using (Play play = new Play())
		{
			// The intro hands over on the first frame that Play runs, so the login screen is up
			// with no further frames.
			Assert.False(GameObject.Find("introcamera") != null);
			Assert.True(GameObject.Find("Menucamera").GetComponent<Camera>().enabled);
			Assert.True(play.Shows("Name"));
			Assert.Contains(Engine.Drawn, r => r.kind == "Button" && r.text == "Log in");
			Assert.Contains(Engine.Drawn, r => r.kind == "PasswordField");
			// Nothing is hosted before a login.
			Assert.False(Network.isServer);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void LoggingInSetsThePlayerUpFromTheAccountFile()
	{
		using (Play play = new Play())
		{
			// With the counter set to 10, the three starting items take ids 12, 14 and 16. These
			// ids appear below in the item list and in the Legs, Body and Head lines.
			System.IO.File.WriteAllText("Items/#.txt", "10");
			play.LogIn("Wizard", "magic");
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			Assert.Single(players);
			Player p = play.Player;
			Assert.Same(players[0], p.gameObject);
			Assert.Equal("Wizard", p.playerName);
			Assert.Equal(100, p.money);
			Assert.Equal(100, p.maxHealth);
			Assert.Equal(10, p.damage);
			// Values loaded from the account file: Fury level 1, assistance XP 150, spell 1
			// learned and hairstyle index 0.
			Assert.Equal(1, p.spellList.furyLevel);
			Assert.Equal(150, p.spellList.assistanceXP);
			Assert.True(p.spellList.learnedSpells[1]);
			Assert.True(p.modScreen.hairstyles[0].activeSelf);
			Assert.False(p.modScreen.hairstyles[1].activeSelf);
			Assert.Equal(0.75f, p.bodyParts[0].GetComponent<Renderer>().material.color.g, 3);
			// The starting item types 1, 6 and 3 are worn on legs, body and head.
			Assert.Equal(new[] { 1, 6, 3 }, p.inventory.items.Select(i => i.itemtypeID).ToArray());
			Assert.Equal(1, p.inventory.eq_legs.itemtypeID);
			Assert.Equal(6, p.inventory.eq_body.itemtypeID);
			Assert.Equal(3, p.inventory.eq_head.itemtypeID);
			Assert.Equal("First time=false", play.AccountLine("Wizard", 23));
			Assert.Equal("12,14,16", play.AccountLine("Wizard", 30));
			Assert.Equal("Legs=12", play.AccountLine("Wizard", 6));
			Assert.Equal("Body=14", play.AccountLine("Wizard", 7));
			Assert.Equal("Head=16", play.AccountLine("Wizard", 9));
			Assert.False(GameObject.Find("Menucamera").GetComponent<Camera>().enabled);
			Assert.False(play.Shows("Log in"));
			// Only errors that mention RPC are ruled out here.
			Assert.DoesNotContain(Engine.Errors, e => e.Contains("RPC"));
		}
	}

	[Theory]
	[InlineData("Wizard", "wand", "Wrong password.")]
	[InlineData("", "magic", "Please enter your name.")]
	[InlineData("Nobody", "magic", "There is no account with that name.")]
	[InlineData("../Items/#", "0", "There is no account with that name.")]
	public void ABadLoginIsRefusedAndSpawnsNothing(string name, string password, string message)
	{
		using (Play play = new Play())
		{
			play.LogIn(name, password);
			Assert.True(play.Shows(message));
			Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
			// A refused login starts no server.
			Assert.False(Network.isServer);
		}
	}

	[Fact]
	public void QSavesTheCharacterAndTheNextLoginRestoresIt()
	{
		using (Play first = new Play())
		{
			first.LogIn("Wizard", "magic");
			Player p = first.Player;
			// 40 XP raises Fury to level 2, as in the spell book tests, which gives one point to
			// spend on spell 11 at (603, 320).
			first.Connecter.menuCtrl.addXp(40);
			Assert.Equal(2, p.spellList.furyLevel);
			first.Do("click Okay", "press R", "clickat 870 195", "frames 1");
			first.ClickControl("Button", 603, 320);
			Assert.True(p.spellList.learnedSpells[11]);
			// R closes the menu before createItem. The clicks that follow open the inventory tab
			// and equip the new type 2 item on the legs.
			first.Do("press R");
			p.inventory.createItem(2);
			first.Do("press R", "clickat 870 142", "clickat 674 377", "clickat 674 377");
			Assert.Equal(2, p.inventory.eq_legs.itemtypeID);
			Item skirt = p.inventory.eq_legs;
			// Q saves the character. The second Play reopens the same working folder, and only the
			// first Play deletes that folder when disposed.
			first.Do("press R", "press Q");
			using (Play second = new Play(first))
			{
				second.LogIn("Wizard", "magic");
				Player again = second.Player;
				// Three starting items plus the new one.
				Assert.Equal(4, again.inventory.items.Count);
				Item loaded = again.inventory.items.Single(i => i.itemID == skirt.itemID);
				Assert.Equal(skirt.itemStatHealth, loaded.itemStatHealth);
				Assert.Equal(skirt.itemStatCooldowns, loaded.itemStatCooldowns);
				Assert.Equal(skirt.itemStatMana, loaded.itemStatMana);
				Assert.Equal(skirt.description, loaded.description);
				Assert.Same(loaded, again.inventory.eq_legs);
				// healthBonus is the sum of the three worn items' health, while maxHealth stays at
				// 100.
				Assert.Equal(again.inventory.eq_head.itemStatHealth + again.inventory.eq_body.itemStatHealth + loaded.itemStatHealth, again.healthBonus);
				Assert.Equal(p.inventory.eq_head.itemID, again.inventory.eq_head.itemID);
				Assert.Equal(p.inventory.eq_body.itemID, again.inventory.eq_body.itemID);
				Assert.Equal(2, again.spellList.furyLevel);
				Assert.Equal(p.spellList.furyXP, again.spellList.furyXP);
				Assert.True(again.spellList.learnedSpells[11]);
				Assert.True(again.spellList.learnedSpells[1]);
				Assert.Equal(100, again.maxHealth);
			}
		}
	}
}
