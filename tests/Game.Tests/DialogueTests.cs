// NPCs, dialogue and quests.
using UnityEngine;
using Xunit;

public class DialogueTests
{
	[Fact]
	public void TheBookSellersTreeGivesTheBarberQuestAndTheLogListsIt()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			play.WalkTo(4);
			Assert.True(play.Shows("<Book seller>\nBook seller"));
			play.Do("press E", "frames 1");
			Assert.Contains(Engine.Drawn, r => r.kind == "Button" && r.text == "Talk");
			play.Do("click Talk", "frames 3");
			NPCDialogue dialogue = play.Connecter.dialogueCtrl;
			Assert.True(dialogue.dialogueActive);
			// Three frames type out only the start of the line; Hurry up shows the whole line.
			Assert.True(play.Shows("u w"));
			Assert.False(play.Shows("u want buy"));
			play.Do("click Hurry up", "frames 1");
			Assert.True(play.Shows("u want buy???? books dude"));
			play.Do("click Continue", "click Hurry up", "click No");
			Assert.Equal(18, dialogue.currentLine);
			play.Do("click Hurry up", "click Continue", "click Hurry up", "click Yes", "click Hurry up", "click Continue");
			Menucontroller menu = play.Connecter.menuCtrl;
			// Saying Yes sets the first quest to stage 1; talking at spot 2 later moves it to
			// stage 2.
			Assert.Equal(1, menu.quests[0]);
			Assert.False(dialogue.dialogueActive);
			play.Do("frames 1");
			Assert.True(play.Shows("New quest added"));
			Assert.True(play.Player.characterMovement.enabled);

			// Opens the menu, then the quest log tab, then the first quest entry.
			play.Do("press R", "clickat 870 442", "clickat 600 222", "frames 1");
			Assert.True(play.Shows("Part 1:\nGo find the barber"));

			play.Do("press R");
			play.WalkTo(2);
			play.Talk();
			Assert.Equal(2, menu.quests[0]);
			play.Do("frames 1");
			Assert.True(play.Shows("Quest updated"));
		}
	}

	[Fact]
	public void EachNpcOffersItsOwnOption()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			// Option text for the NPC at each spot 1 to 8, indexed from 0; the first NPC also
			// offers Trade.
			string[] options = { "Talk", "Talk", "Find battle", "Talk", "Talk", "Trade", "Interact", "Talk" };
			for (int id = 0; id < 8; id++)
			{
				play.WalkTo(id + 1);
				play.Do("press E", "frames 1");
				Assert.Contains(Engine.Drawn, r => r.kind == "Button" && r.text == options[id]);
				if (id == 0) Assert.Contains(Engine.Drawn, r => r.kind == "Button" && r.text == "Trade");
				// Pressing and releasing the right mouse button closes the options.
				play.Do("mousedown 1", "mouseup 1", "frames 1");
				Assert.False(play.Player.showNPCoptions);
			}
		}
	}
}
