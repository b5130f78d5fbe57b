// Friends and maps.
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendsAndMapTests
{
	[Fact]
	public void FriendsShowOnlineFromThePlayersPresentAndCanBeAddedAndRemoved()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			// With Kikkoman present, the list of 4 friends, with Kikkoman first, shows 1 online.
			play.Do("peer Kikkoman", "press R", "clickat 870 392", "frames 1");
			Assert.True(play.Shows("1/4 online"));
			Menucontroller menu = play.Connecter.menuCtrl;
			Assert.Equal("Kikkoman", menu.friendsList[0]);
			// Adding Wizard itself makes 5 friends with 2 online, both labelled Online.
			play.Do("clickat 550 297", "type Wizard", "click Add friend", "frames 1");
			Assert.True(play.Shows("2/5 online"));
			Assert.Equal(2, Engine.Drawn.Count(r => r.text == "Online"));
			// The remove button at 795 342 belongs to the first row, Kikkoman.
			play.Do("clickat 795 342", "frames 1");
			Assert.DoesNotContain("Kikkoman", menu.friendsList);
			Assert.Equal(4, menu.friendsList.Count);
		}
	}

	[Fact]
	public void MapsShowThePlayerAndZoomAndDrag()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			play.Do("press M", "frames 1");
			Assert.True(play.Shows("Legend:"));
			GuiRecord icon = Engine.Drawn.First(r => r.text == "mapicon0" && r.rect.width == 30);
			// Holding D for 50 frames moves the player icon 10 pixels right on the map.
			play.Do("hold D", "frames 50", "release D", "frames 1");
			Assert.Equal(icon.rect.x + 10, Engine.Drawn.First(r => r.text == "mapicon0" && r.rect.width == 30).rect.x, 1);
			play.Do("press M", "frames 1");
			Assert.False(play.Shows("Legend:"));

			// Two frames pass after the scroll before the 480-wide map at x 400 is checked.
			play.Do("press R", "clickat 870 342", "axis Mouse ScrollWheel 1", "frames 1", "frames 1");
			Assert.Contains(Engine.Drawn, r => r.text == "map0" && r.rect.width == 480 && r.rect.x == 400);
			// Each drag of 50 right and 20 down shifts the map by the same amount: x goes 400,
			// 450, 500 and y goes 190, 210, 230.
			play.Do("mouse 600 400", "mousedown 0", "mouse 650 420", "frames 1", "mouseup 0", "frames 1");
			Assert.Contains(Engine.Drawn, r => r.text == "map0" && r.rect.width == 480 && r.rect.x == 450 && r.rect.y == 210);
			play.Do("mouse 600 400", "mousedown 0", "mouse 650 420", "frames 1", "mouseup 0", "frames 1");
			Assert.Contains(Engine.Drawn, r => r.text == "map0" && r.rect.width == 480 && r.rect.x == 500 && r.rect.y == 230);

			// The + button gives width 1200; two clicks on - bring it to 800.
			play.Do("click +", "frames 1");
			Assert.Contains(Engine.Drawn, r => r.text == "map0" && r.rect.width == 1200);
			play.Do("click -", "click -", "frames 1");
			Assert.Contains(Engine.Drawn, r => r.text == "map0" && r.rect.width == 800);
		}
	}
}
