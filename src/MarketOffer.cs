/*
 * Holds one market listing (item id, type id, name, icon, amount, price and seller), all set at
 * once by the constructor and read through public fields.
 */
using UnityEngine;

public class MarketOffer 
{
    public int itemId;
    public int itemTypeId;
    public int offerPrice;
    public int amount;
    public string seller;
    public string itemName;
    public Texture2D icon;

    /// <summary>
    /// Argument order differs from field order: amount comes before price, and the item name before
    /// the type id.
    /// </summary>
    public MarketOffer( int itemid, int amo, int price, string sellername, string name, int typeid, Texture2D tex)
    {
        itemId = itemid;
        amount = amo;
        offerPrice = price;
        seller = sellername;
        itemTypeId = typeid;
        itemName = name;
        icon = tex;
    }

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
