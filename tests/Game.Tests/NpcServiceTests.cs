// Shops, the barber and the well.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NpcServiceTests
{
	[Fact]
	public void ShopsSellWhatIsAffordableAndCloseGivesControlBack()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			play.WalkTo(4);
			play.Talk();
			// These dialogue answers, in this order, reach the shop. The frame after them lets the
			// shop be drawn before Shows reads the drawn records.
			play.Do("click Hurry up", "click Continue", "click Hurry up", "click Yes", "frames 1");
			Assert.True(play.Shows("Vendor buy's buy vendor shop shop"));
			// The free book's price is drawn in orange.
			Assert.True(play.Shows("Basics of spell combat, <color=#ffa500ff>0g</color>"));
			play.Do("click Buy");
			Assert.Equal("Basics of spell combat", play.Player.inventory.items.Last().itemName);
			// Closing resets showShop to 0 and gives movement back.
			play.Do("click Close");
			Menucontroller menu = play.Connecter.menuCtrl;
			Assert.Equal(0, menu.showShop);
			Assert.True(play.Player.characterMovement.enabled);

			play.WalkTo(6);
			play.Talk();
			// The shop at station 6 has 40 entries.
			Assert.Equal(40, menu.shopItems.Count);
			play.Do("click Buy");
			// Money starts at 100, so the first Buy spent 52 on the metal bar: 100 - 52 = 48.
			Assert.Equal(48, play.Player.money);
			Assert.Equal("Hellsmith's metal bar", play.Player.inventory.items.Last().itemName);
			play.Do("frames 1");
			// With 48 left, the 52g bar is drawn in maroon and its Buy button at y 215 is gone.
			// The next Buy therefore goes to the strap, which costs 8 (48 - 40).
			Assert.True(play.Shows("Hellsmith's metal bar,<color=#800000ff> 52g</color>"));
			Assert.DoesNotContain(Engine.Drawn, r => r.kind == "Button" && r.text == "Buy" && r.rect.y == 215);
			play.Do("click Buy");
			Assert.Equal("Thick leather strap", play.Player.inventory.items.Last().itemName);
			Assert.Equal(40, play.Player.money);
		}
	}

	[Fact]
	public void TheBarberChangesTheLookAndWritesItDone()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Player p = play.Player;
			Menucontroller menu = play.Connecter.menuCtrl;
			// Puts quest 0 at stage 1 first. Talking moves it to 2 and Done moves it to 3.
			menu.quests[0] = 1;
			play.WalkTo(2);
			play.Talk();
			Assert.Equal(2, menu.quests[0]);
			play.Do("click Hurry up", "click Continue", "click Hurry up", "click Yes", "click Hurry up", "click Continue", "click Hurry up", "click Yes", "frames 1");
			Assert.True(p.modScreen.active);
			Assert.True(play.Shows("Character customization"));
			// Picks options by button text and by fixed screen points; the expected styles and
			// colours below follow from these points.
			play.Do("click Samurai", "click Long", "clickat 895 185", "clickat 640 710", "clickat 590 770", "frames 1");
			Assert.True(p.modScreen.hairstyles[2].activeSelf);
			Assert.False(p.modScreen.hairstyles[0].activeSelf);
			Assert.True(p.modScreen.beardstyles[2].activeSelf);
			Assert.Equal(p.modScreen.skinColors[5].r, p.bodyParts[1].GetComponent<Renderer>().material.color.r, 3);
			Assert.Equal(5f, GameObject.Find("Spotlight1").GetComponent<Light>().intensity, 1);
			// While the screen is open, the model faces 90 degrees and the camera and spotlight
			// take fixed values.
			Assert.Equal(90f, p.model.transform.eulerAngles.y, 0);
			Assert.Equal(new Vector3(1.679382f, 0f, -1001.065f), p.cameraCtrl.transform.position);
			play.Do("click Done", "frames 1");
			Assert.False(p.modScreen.active);
			Assert.Equal(3, menu.quests[0]);
			Assert.True(play.Shows("Quest completed!"));
			// The account file stores a style one above the index of the shown object:
			// hairstyles[2] is saved as 3.
			Assert.Equal("Hairstyle=3", play.AccountLine("Wizard", 2));
			Assert.Equal("Beardstyle=3", play.AccountLine("Wizard", 14));
			Assert.Equal("Skincolor_r=" + p.modScreen.skinColors[5].r, play.AccountLine("Wizard", 3));
			Assert.Equal("Haircolor_r=0.3", play.AccountLine("Wizard", 11));
			play.Do("peer Rival");
			Player rival = play.Peer;
			// The RPC names "Rival", so only that player's body colour changes and the Wizard
			// keeps skin colour 5.
			rival.modScreen.GetComponent<NetworkView>().RPC("updatePlayerSkinColor", RPCMode.All, "Rival", 0.1f, 0.2f, 0.3f);
			Assert.Equal(0.1f, rival.bodyParts[1].GetComponent<Renderer>().material.color.r, 3);
			Assert.Equal(p.modScreen.skinColors[5].r, p.bodyParts[1].GetComponent<Renderer>().material.color.r, 3);
		}
	}

	[Fact]
	public void TheWellGivesWaterOrABucket()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			play.WalkTo(7);
			play.Talk();
			play.Do("click Hurry up", "click Take water", "frames 1");
			// Take water gives item 10013. Take a bucket gives 10012, the Wooden bucket from the
			// catalogue.
			Assert.Equal(10013, play.Player.inventory.items.Last().itemID);
			Assert.True(play.Shows("You fill a bucket with water and take it"));
			play.Talk();
			play.Do("click Hurry up", "click Take a bucket", "frames 1");
			Assert.Equal(10012, play.Player.inventory.items.Last().itemID);
			Assert.True(play.Shows("You take a bucket"));
		}
	}
}
