// Item creation through ItemController on the started server.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ItemCreationTests
{
	/// <summary>
	/// Looks the controller up by object name on every access, so each call sees the scene of
	/// whichever Play is running now.
	/// </summary>
	static ItemController Items { get { return (ItemController)GameObject.Find("ItemController").GetComponent(typeof(ItemController)); } }

	/// <summary>
	/// Reads the first line of the id counter file as an integer. The relative path resolves
	/// against the current directory.
	/// </summary>
	static int Counter() { return Convert.ToInt32(File.ReadAllLines("Items/#.txt")[0]); }

	[Fact]
	public void RolledItemTakesTheServersNextIdAndStaysInsideItsRanges()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			Assert.True(Network.isServer);
			int before = Counter();
			Item item = Items.createItem(8);
			Assert.Equal("Ring shirt", item.itemName);
			Assert.Equal(8, item.itemtypeID);
			Assert.InRange(item.itemStatHealth, 12, 55);
			Assert.InRange(item.itemStatDamage, 122, 333);
			Assert.InRange(item.itemStatMovementspeed, 2, 3);
			Assert.Equal(0, item.itemStatCooldowns);
			Assert.InRange(item.itemStatMana, 3, 4);
			// The new id must be above the counter read before the call and, by the next
			// assertion, equal to the counter afterwards.
			Assert.True(item.itemID > before);
			Assert.Equal(item.itemID, Counter());
			string[] file = File.ReadAllLines("Items/" + item.itemID + ".txt");
			Assert.Equal("8", file[0].Split('=')[1]);
			Assert.Equal("Ring shirt", file[1].Split('=')[1]);
			Assert.Equal(string.Empty + item.itemStatDamage, file[3].Split('=')[1]);
			play.Do("frames 1");
			// Expects the id counter to move once more during that frame, so the next item lands
			// two past the first.
			Assert.Equal(item.itemID + 2, Items.createItem(1).itemID);
		}
	}

	[Fact]
	public void CatalogueIdsGiveTheSharedItemAndUnknownOnesNull()
	{
		using (Play play = new Play())
		{
			// No login here: catalogue lookups are expected to work without a server.
			play.Do("frames 2");
			Item bucket = Items.createItem(10012);
			Assert.Equal("Wooden bucket", bucket.itemName);
			Assert.Same(bucket, Items.createItem(10012));
			Assert.Null(Items.createItem(10099));
		}
	}
}
