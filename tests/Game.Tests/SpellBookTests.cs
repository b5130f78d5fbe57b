// The spell book, XP, the focus and the stats window.
using System.Linq;
using UnityEngine;
using Xunit;

public class SpellBookTests
{
	[Fact]
	public void ALevelUpGivesAPointThatLearnsASpellAndTheServerWritesIt()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			SpellList book = play.Player.spellList;
			// Fury is the first focus and starts at 150 XP. Adding 40 reaches 190, past the 188
			// needed at level 1, so Fury becomes level 2.
			play.Connecter.menuCtrl.addXp(40);
			play.Do("click Okay", "press R", "clickat 870 192", "frames 1");
			Assert.True(play.Shows("Spells of Fury Lv 2"));
			// One unspent point shows as +Lvl(1), and 234 is the next threshold at level 2.
			Assert.True(play.Shows("+Lvl(1)"));
			Assert.True(play.Shows("234"));
			// The Fury button at y 400 is absent, so that spell cannot be learned yet.
			Assert.DoesNotContain(Engine.Drawn, r => r.kind == "Button" && r.style == "Addbutton" && r.rect.y == 400);
			play.ClickControl("Button", 603, 320);
			Assert.True(book.learnedSpells[11]);
			Assert.Equal("Spells=1,11,", play.AccountLine("Wizard", 10));
			play.Do("frames 1");
			Assert.False(play.Shows("+Lvl("));
			// Hovering over a spell shows its name and cast time.
			play.Do("mouse 530 340", "frames 1");
			Assert.True(play.Shows("Fire blast"));
			Assert.True(play.Shows(" 0.5s"));
			play.Do("click Spells of\nProtection", "mouse 530 500", "frames 1");
			Assert.True(play.Shows("Self heal"));
			Assert.True(play.Shows(" 4s"));
		}
	}

	[Fact]
	public void SpellsNeedTheirPrerequisiteAndLevel()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			SpellList book = play.Player.spellList;
			// This gain takes Protection from level 1 to 2.
			book.addXp("protection", 1000);
			play.Do("click Okay", "press R", "clickat 870 192", "click Spells of\nProtection");
			Assert.DoesNotContain(Engine.Drawn, r => r.style == "Addbutton" && r.rect.y == 400);
			// At Protection level 2, spell 4 can be learned but spell 3 at y 400 cannot. Spell 3
			// stays hidden at level 3 and appears at level 5, with spell 4 already learned.
			play.ClickControl("Button", 512, 320);
			Assert.True(book.learnedSpells[4]);
			book.addXp("protection", 1000);
			play.Do("frames 1");
			Assert.DoesNotContain(Engine.Drawn, r => r.style == "Addbutton" && r.rect.y == 400);
			book.addXp("protection", 1000);
			book.addXp("protection", 1000);
			Assert.Equal(5, book.protectionLevel);
			play.Do("frames 1");
			play.ClickControl("Button", 512, 400);
			Assert.True(book.learnedSpells[3]);
		}
	}

	[Fact]
	public void ThresholdsGrowByAQuarterAndOneGainGivesOneLevel()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			SpellList book = play.Player.spellList;
			book.furyLevel = 0;
			// Thresholds are 150 × 1.25^level, rounded: 150, then 187.5 → 188, then 234.375 → 234.
			// The rounding applies to the exact product, since 188 × 1.25 would give 235.
			Assert.Equal(150, book.getNextLevelXp("fury"));
			book.furyLevel = 1;
			Assert.Equal(188, book.getNextLevelXp("fury"));
			book.furyLevel = 2;
			Assert.Equal(234, book.getNextLevelXp("fury"));
			// An unknown school name gives 0.
			Assert.Equal(0, book.getNextLevelXp("charm"));
			book.addXp("protection", 1000);
			// Gaining 1000 XP at once still gives only one level.
			Assert.Equal(2, book.protectionLevel);
		}
	}

	[Fact]
	public void TheFirstFocusGetsTheXpAndTheSecondHalf()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			SpellList book = play.Player.spellList;
			Menucontroller menu = play.Connecter.menuCtrl;
			// Fury, the first focus, takes all 21: 150 → 171. Assistance, the second, takes half
			// rounded down: 150 → 160. Protection gets nothing.
			menu.addXp(21);
			Assert.Equal(171, book.furyXP);
			Assert.Equal(160, book.assistanceXP);
			Assert.Equal(150, book.protectionXP);
			// 171 + 20 = 191, which passes 188 and raises the level-up screen.
			menu.addXp(20);
			Assert.True(menu.showLevelUpScreen);
			play.Do("frames 1");
			Assert.True(play.Shows("Your knowledge in Fury has increased, it is now level 2."));
			play.Do("click Okay", "press R", "clickat 870 242");
			Assert.True(play.Shows("Characteristics - Wizard Lv 1"));
			Assert.True(play.Shows("Knowledge of Fury <color=#00ff00ff>2</color>"));
			// The health bonus shown is the sum of itemStatHealth over every carried item; at
			// login these are the three worn ones.
			int worn = play.Player.inventory.items.Sum(i => i.itemStatHealth);
			Assert.True(play.Shows("Health 100<color=#00ff00ff> + " + worn + "</color>"));
			Assert.True(play.Shows("Assistance 50%"));
		}
	}

	[Fact]
	public void AFocusButtonCyclesPastTheOtherFocus()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Menucontroller menu = play.Connecter.menuCtrl;
			play.Do("press R", "clickat 870 242");
			// Focus values run from 0 to 2. The first focus starts at 0, skips 1 (held by the
			// second focus) and goes to 2, then wraps to 0. The second focus then goes from 1 to 2
			// and, skipping 0, back to 1.
			play.Do("clickat 652 185");
			Assert.Equal(2, menu.firstXPfocus);
			play.Do("clickat 652 185");
			Assert.Equal(0, menu.firstXPfocus);
			play.Do("clickat 652 210");
			Assert.Equal(2, menu.secondXPfocus);
			play.Do("clickat 652 210");
			Assert.Equal(1, menu.secondXPfocus);
			Assert.True(play.Shows("Fury 100%"));
		}
	}
}
