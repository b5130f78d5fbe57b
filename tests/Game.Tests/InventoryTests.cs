// The inventory window.
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	// The middle of inventory slot i on screen.
	static string Slot(int i) { return (455 + (i % 5) * 64 + 27) + " " + (350 + 64 * (i / 5) + 27); }

	[Fact]
	public void ClickingShowsAnItemAndDoubleClickingEquipsIt()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Inventory inventory = play.Player.inventory;
			// Health from the starting items, the base that the ring's bonus is added to and later
			// removed from.
			int worn = inventory.items.Sum(i => i.itemStatHealth);
			inventory.createItem(17);
			// Index 3 because the Wizard starts with 3 items.
			Item ring = inventory.items[3];
			play.Do("press R", "clickat " + Slot(3));
			Assert.True(play.Shows("Hawaii ring"));
			Assert.True(play.Shows("+" + ring.itemStatHealth + " health"));
			play.Do("clickat " + Slot(3));
			Assert.Same(ring, inventory.eq_ring);
			Assert.True(ring.currentlyEquipped);
			Assert.Equal(worn + ring.itemStatHealth, play.Player.healthBonus);
			// Wearing the ring hides body part 2 and shows body part 3.
			Assert.False(inventory.bodyparts[2].activeSelf);
			Assert.True(inventory.bodyparts[3].activeSelf);
			// Clicking the ring's equipment spot takes it off, leaving an item of type 0 there.
			play.Do("clickat 124 437");
			Assert.Equal(0, inventory.eq_ring.itemtypeID);
			Assert.False(ring.currentlyEquipped);
			Assert.Equal(worn, play.Player.healthBonus);
		}
	}

	[Fact]
	public void ABookOpensItsPageAndKeysUAndICreateItems()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Inventory inventory = play.Player.inventory;
			play.Do("press U");
			Assert.Equal(1, inventory.items.Last().itemtypeID);
			play.Do("press I");
			Assert.Equal(4 + 37, inventory.items.Count);
			Assert.Equal("Hellsmith's metal bar", inventory.items[4].itemName);
			Assert.Equal(26, inventory.items.Last().itemtypeID);
			play.Do("press R", "clickat " + Slot(7), "clickat " + Slot(7), "frames 1");
			Assert.True(inventory.showBookPage);
			Assert.True(play.Shows("kakka  kirja"));
		}
	}

	[Fact]
	public void DestroyingAsksFirstAndRefusesAnEquippedItem()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Inventory inventory = play.Player.inventory;
			inventory.createItem(10003);
			// Slot 0 holds an equipped item, so the destroy button at 495 275 is refused.
			play.Do("press R", "clickat " + Slot(0), "frames 30");
			play.Do("clickat 495 275", "frames 1");
			Assert.True(play.Shows("Cannot destroy an equipped item!"));
			play.Do("click Okay", "rclickat " + Slot(3), "frames 1");
			Assert.True(inventory.showDropdown);
			// Picks the dropdown entry opened by right-clicking slot 3, 10 right of and 30 below
			// its middle: 684 407.
			play.Do("clickat " + (455 + 3 * 64 + 27 + 10) + " " + (350 + 27 + 30), "frames 1");
			Assert.True(play.Shows("Destroy 1 Branch? This action cannot be undone"));
			Assert.Equal(4, inventory.items.Count);
			play.Do("click Yes");
			Assert.Equal(3, inventory.items.Count);
			Assert.DoesNotContain(inventory.items, i => i.itemName == "Branch");
		}
	}
}
