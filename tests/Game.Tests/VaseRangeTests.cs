// The vase range and its challenges.
using UnityEngine;
using Xunit;

public class VaseRangeTests
{
	/// <summary>
	/// Logs in, pays the 15g entry at station 8, puts spell 1 in all five bar slots and walks to
	/// the range at station 11.
	/// </summary>
	static void EnterRange(Play play)
	{
		play.LogIn("Wizard", "magic");
		play.WalkTo(8);
		play.Talk();
		play.Do("click Hurry up", "click Continue", "click Hurry up", "click Enter (15g)", "click Hurry up", "click Continue");
		for (int slot = 1; slot <= 5; slot++) play.SetSlot(slot, 1);
		play.WalkTo(11);
	}

	/// <summary>
	/// Asks for a challenge with the given time label, then returns to the range.
	/// </summary>
	static void PickChallenge(Play play, string time)
	{
		play.WalkTo(8);
		play.Talk();
		play.Do("click Hurry up", "click Challenges", "click Hurry up", "click Continue", "click Hurry up", "click " + time, "click Hurry up", "click Continue");
		play.WalkTo(11);
	}

	/// <summary>
	/// The number key selects the slot before the cast.
	/// </summary>
	static void Shoot(Play play, int slot)
	{
		play.Do("press " + slot);
		play.Cast();
	}

	[Fact]
	public void ABrokenVaseGivesXpCountsAndRespawns()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			play.WalkTo(11);
			play.SetSlot(1, 1);
			// Before the entry is paid, a shot leaves vase 0 whole.
			Shoot(play, 1);
			Assert.True(play.Connecter.practicevases[0].GetComponent<Collider>().enabled);

			play.WalkTo(8);
			// With 10 gold the 15g entry fails: the range stays shut and money is unchanged.
			play.Player.money = 10;
			play.Talk();
			play.Do("click Hurry up", "click Continue", "click Hurry up", "click Enter (15g)", "click Hurry up", "click Continue");
			Menucontroller menu = play.Connecter.menuCtrl;
			Assert.False(menu.vasemateactive);
			Assert.Equal(10, play.Player.money);
			play.Player.money = 100;
			// Walks away and back before talking again.
			play.WalkTo(11);
			play.WalkTo(8);
			play.Talk();
			play.Do("click Hurry up", "click Continue", "click Hurry up", "click Enter (15g)");
			Assert.True(menu.vasemateactive);
			// 100 - 15 = 85.
			Assert.Equal(85, play.Player.money);
			Assert.False(GameObject.Find("Vasematecollider").GetComponent<Collider>().enabled);
			Assert.True(GameObject.Find("Trainingmusic").GetComponent<AudioSource>().isPlaying);
			play.Do("click Hurry up", "click Continue");
			play.WalkTo(11);
			int xp = play.Player.spellList.furyXP;
			Shoot(play, 1);
			GameObject vase = play.Connecter.practicevases[0];
			Assert.False(vase.GetComponent<Collider>().enabled);
			Assert.False(vase.GetComponent<Renderer>().enabled);
			// A broken vase disables its collider and renderer and gives between 5 and 19 fury XP.
			Assert.InRange(play.Player.spellList.furyXP - xp, 5, 19);
			Assert.Equal(1, menu.vasesDestroyed);
			play.Do("frames 1");
			Assert.True(play.Shows("Total vases destroyed: 1"));
			// The vase is still down after 140 frames and back by 160.
			play.Do("frames 140");
			Assert.False(vase.GetComponent<Collider>().enabled);
			play.Do("frames 20");
			Assert.True(vase.GetComponent<Collider>().enabled);
		}
	}

	[Fact]
	public void AllFiveVasesInTimeWinTheChallenge()
	{
		using (Play play = new Play())
		{
			EnterRange(play);
			// The "1.5 seconds" label sets vaseChallenge to 3.
			PickChallenge(play, "1.5 seconds");
			Menucontroller menu = play.Connecter.menuCtrl;
			Assert.Equal(3, menu.vaseChallenge);
			// One shot from each slot breaks all five vases.
			for (int slot = 1; slot <= 5; slot++) Shoot(play, slot);
			play.Do("frames 1");
			Assert.Equal(57, play.Connecter.dialogueCtrl.currentLine);
			Assert.True(play.Shows("Recieved 20 000 gold from General Hughes!"));
			// The 15g entry fee was already paid out of 100, so the reward is added to 85.
			Assert.Equal(85 + 20000, play.Player.money);
			Assert.False(menu.vaseChallengeStarted);
		}
	}

	[Fact]
	public void TooSlowLosesTheChallenge()
	{
		using (Play play = new Play())
		{
			EnterRange(play);
			PickChallenge(play, "6 seconds");
			Menucontroller menu = play.Connecter.menuCtrl;
			Shoot(play, 1);
			Assert.True(menu.vaseChallengeStarted);
			play.Do("frames 290");
			Assert.True(menu.vaseChallengeStarted);
			play.Do("frames 20");
			Assert.False(menu.vaseChallengeStarted);
			Assert.Equal(55, play.Connecter.dialogueCtrl.currentLine);
			Assert.Equal(0, menu.vaseChallenge);
		}
	}
}
