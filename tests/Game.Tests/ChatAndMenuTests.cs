// Chat and the game menu.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChatAndMenuTests
{
	[Fact]
	public void ChatShowsTheBubbleAndTheLogLineThenClearsTheBubble()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			play.Chat("hello");
			TextMesh bubble = play.Player.tagCtrl.chat;
			Assert.Equal("hello", bubble.text);
			Assert.True(play.Shows("Wizard says: </color>hello"));
			// The bubble still shows after 120 frames and is empty by 130.
			play.Do("frames 120");
			Assert.Equal("hello", bubble.text);
			play.Do("frames 10");
			Assert.Equal(string.Empty, bubble.text);
			play.Do("click World");
			Assert.True(play.Shows("/w"));
			play.Do("click Allies");
			Assert.True(play.Shows("/a"));
		}
	}

	[Fact]
	public void ChatCommandsGiveTheAdminMoneyAndItemsAndRefuseABadValue()
	{
		using (Play player = new Play())
		{
			player.LogIn("Wizard", "magic");
			// As Wizard, neither command changes anything: money stays 100 and the inventory keeps
			// its 3 items.
			player.Chat("<givemoney");
			player.Chat("<item 10004");
			Assert.Equal(100, player.Player.money);
			Assert.Equal(3, player.Player.inventory.items.Count);
		}
		using (Play play = new Play())
		{
			// Copies Wizard's save under the name Tallabex, changing only the first line, so the
			// same password logs in and the commands take effect.
			File.WriteAllLines("Userdata/Tallabex.txt", File.ReadAllLines("Userdata/Wizard.txt").Select((l, i) => i == 0 ? "Name=Tallabex" : l));
			play.LogIn("Tallabex", "magic");
			play.Chat("<givemoney");
			Assert.Equal(10100, play.Player.money);
			play.Chat("<item 10004");
			Assert.Equal("Newcomer guidebook", play.Player.inventory.items.Last().itemName);
			// A non-numeric item id is refused with a message.
			play.Chat("<item x");
			Assert.True(play.Shows("Please enter a correct value"));
		}
	}

	[Fact]
	public void TheMenuOpensOnItsLastTabAndEachTabOpensItsWindow()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Menucontroller menu = play.Connecter.menuCtrl;
			play.Do("press R");
			Assert.True(menu.showMenu);
			Assert.True(play.Player.inventory.showInventory);
			// Menu tabs sit at x 870, 50 pixels apart from y 192: spells 192, stats 242, market
			// 292, map 342, friends 392, quest log 442.
			play.Do("clickat 870 192");
			Assert.True(play.Player.spellList.showSpellList);
			Assert.False(play.Player.inventory.showInventory);
			play.Do("clickat 870 242");
			Assert.True(menu.showStats);
			play.Do("clickat 870 292", "frames 1");
			Assert.False(play.Connecter.marketCtrl.showMarket);
			Assert.True(play.Shows("The market tab is only accessible on the kakkamarket stand"));
			play.Do("clickat 870 342");
			Assert.True(menu.showMap);
			play.Do("clickat 870 392");
			Assert.True(menu.showFriends);
			play.Do("clickat 870 442");
			Assert.True(menu.showQuestlog);
			// Closing with R hides the open window too, and reopening restores the last tab, the
			// quest log.
			play.Do("press R");
			Assert.False(menu.showMenu);
			Assert.False(menu.showQuestlog);
			play.Do("press R");
			Assert.True(menu.showQuestlog);
		}
	}

	[Fact]
	public void RClosesAShopAndIsRefusedInADialogue()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			play.WalkTo(6);
			play.Talk();
			Menucontroller menu = play.Connecter.menuCtrl;
			// Talking at spot 6 opens shop 2; R then closes it without opening the menu and gives
			// movement back.
			Assert.Equal(2, menu.showShop);
			play.Do("press R");
			Assert.Equal(0, menu.showShop);
			Assert.False(menu.showMenu);
			Assert.True(play.Player.characterMovement.enabled);
			play.WalkTo(1);
			play.Talk();
			Assert.True(play.Connecter.dialogueCtrl.dialogueActive);
			// During a dialogue R is refused, and a message says why.
			play.Do("press R", "frames 1");
			Assert.False(menu.showMenu);
			Assert.True(play.Shows("Finish what you're doing before opening the menu."));
		}
	}
}
