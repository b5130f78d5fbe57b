// Selling and buying through the market tab on the market stand.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MarketTests
{
	/// <summary>
	/// Walks to station 12, opens the menu with R and clicks the market tab at fixed screen
	/// coordinates, so the test depends on the menu layout.
	/// </summary>
	static void OpenMarket(Play play)
	{
		play.WalkTo(12);
		play.Do("press R", "clickat 870 292");
	}

	/// <summary>
	/// Captures sellingItem before posting. The first Post offer is made with no price typed and
	/// must not raise the confirmation.
	/// </summary>
	static Item Sell(Play play, int itemId, string price)
	{
		play.Player.inventory.createItem(itemId);
		OpenMarket(play);
		play.Do("click Sell an item", "click Select item", "clickat 877 236");
		Item item = play.Connecter.marketCtrl.sellingItem;
		play.Do("click Post offer");
		Assert.False(play.Connecter.marketCtrl.showSellingConfirmation);
		play.Do("clickat 645 257", "type " + price, "click Post offer", "click Yes");
		return item;
	}

	[Fact]
	public void AnOfferIsPostedThenBoughtBackAndGone()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			// The price is typed as "12ab5" and the offer line expects 125, so the letters are
			// dropped.
			Item shirt = Sell(play, 8, "12ab5");
			Assert.Equal(8, shirt.itemtypeID);
			Assert.DoesNotContain(shirt, play.Player.inventory.items);
			Assert.Equal("0-" + shirt.itemID + "-1-125-Wizard-Ring shirt-8", File.ReadAllLines("Market/Offers.txt")[1]);
			play.Do("frames 1");
			Assert.True(play.Shows("Wizard: 1 Ring shirt for 125"));

			play.Do("click Return", "click Buy an item", "clickat 705 397");
			Assert.True(play.Shows("Price: 125"));
			play.Do("click Buy");
			Item bought = play.Player.inventory.items.Single(i => i.itemID == shirt.itemID);
			Assert.Equal(shirt.itemStatDamage, bought.itemStatDamage);
			// A bought offer's line is overwritten with a dash rather than taken out of the file.
			Assert.Equal("-", File.ReadAllLines("Market/Offers.txt")[1]);
			Assert.Empty(play.Connecter.marketCtrl.offers);
		}
	}

	[Fact]
	public void BuyingAnOfferThatIsAlreadyGoneShowsTheError()
	{
		using (Play play = new Play())
		{
			play.LogIn("Wizard", "magic");
			string[] offers = File.ReadAllLines("Market/Offers.txt");
			offers[0] = "40";
			File.WriteAllLines("Market/Offers.txt", offers);
			Item skirt = Sell(play, 1, "40");
			Assert.Equal("0-" + skirt.itemID + "-1-40-Wizard-Braided skirt-1", File.ReadAllLines("Market/Offers.txt")[41]);
			play.Do("click Return", "click Buy an item", "clickat 705 397");
			MarketController market = play.Connecter.marketCtrl;
			// Removes the offer on the server as if another buyer took it, between opening the
			// offer and clicking Buy.
			market.GetComponent<NetworkView>().RPC("removeMarketOffer", RPCMode.Server, skirt.itemID, 1, 40, "Wizard", "Someone else");
			play.Do("click Buy", "frames 1");
			Assert.True(play.Shows("already sold"));
			Assert.DoesNotContain(play.Player.inventory.items, i => i.itemID == skirt.itemID);
		}
	}
}
