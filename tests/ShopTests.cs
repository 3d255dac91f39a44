/*
 * Opens the shop from the world map with a chosen amount of gold and a saved bag, then checks
 * stock, buying, selling, bag paging and leaving. OpenShop writes the save before leaving the
 * menu, so the shop loads those values. It returns the live ShopControl, so tests can read the
 * stock (npcChar) and the bag (currentChar) directly.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	static ShopControl OpenShop(int gold, string items = "")
	{
		Game.Start();
		SaveManager.GetInstance.gold = gold;
		SaveManager.GetInstance.itemDataDict = items;
		SaveManager.GetInstance.Save();
		Game.Tap("play_button");
		Game.Tap("shop_button");
		EngineHost.Wait(1f);
		return Object.FindObjectOfType<ShopControl>();
	}

	[Fact]
	public void TheStockShowsTheNinePotionsAndTheirDetails()
	{
		ShopControl shop = OpenShop(0);
		Assert.Equal(new[] { "Herb_S", "Herb_M", "Herb_L", "Herb_XL", "Health_S", "Health_M", "Resurrection_S", "Soul_S", "Soul_M" },
			shop.npcChar.inventory.ConvertAll(item => item.name).ToArray());
		// Tile "7" is the seventh stock entry, Resurrection_S, shown with its price and a Buy
		// action.
		Game.Tap("7");
		string shown = Game.Show();
		Assert.Contains("Resurrection Potion", shown);
		Assert.Contains("text: Price : 800", shown);
		Assert.Contains("text: Buy", shown);
	}

	[Fact]
	public void BuyingSpendsGoldAndKeepsThePotionForTheNextStart()
	{
		OpenShop(1000);
		Game.Tap("9");
		// Tile "9" is Soul_M at 250: 1000 - 250 = 750. The new total is written to PlayerPrefs at
		// once, and the potion is still in the bag after a restart.
		Game.Tap("buysell_button");
		Assert.Contains("text: Gold : 750", Game.Show());
		Assert.Equal(750, PlayerPrefs.GetInt("gold"));
		Game.Restart();
		Game.Tap("play_button");
		Game.Tap("shop_button");
		EngineHost.Wait(1f);
		Assert.Equal("Soul_M", Object.FindObjectOfType<ShopControl>().currentChar.inventory[0].name);
	}

	[Fact]
	public void TooLittleGoldBuysNothing()
	{
		ShopControl shop = OpenShop(100);
		Game.Tap("7");
		Game.Tap("buysell_button");
		Assert.Contains("text: Gold : 100", Game.Show());
		// With 100 gold the 800 potion is refused, and both gold and bag stay unchanged.
		Assert.Empty(shop.currentChar.inventory);
	}

	[Fact]
	public void SellingGivesHalfThePrice()
	{
		ShopControl shop = OpenShop(1000);
		Game.Tap("9");
		Game.Tap("buysell_button");
		Game.Tap("i_slot1");
		Assert.Contains("text: Price : 125", Game.Show());
		Assert.Contains("text: Sell", Game.Show());
		// Selling pays half of the 250 price: 750 + 125 = 875. The bag is empty again and the gold
		// is saved.
		Game.Tap("buysell_button");
		Assert.Contains("text: Gold : 875", Game.Show());
		Assert.Empty(shop.currentChar.inventory);
		Assert.Equal(875, PlayerPrefs.GetInt("gold"));
	}

	[Fact]
	public void TheBagsHoldPotionsOnlyAndASlotSellsThePotionItShows()
	{
		// The saved bag lists a non-potion first, yet slot 1 shows Soul_M. Selling it leaves only
		// Sword_S in the saved list.
		OpenShop(0, "[\"Sword_S\",\"Soul_M\"]");
		Game.Tap("i_slot1");
		Assert.Contains("text: Price : 125", Game.Show());
		Game.Tap("buysell_button");
		Assert.Equal(125, PlayerPrefs.GetInt("gold"));
		Assert.Equal("[\"Sword_S\"]", PlayerPrefs.GetString("itemDataDict"));
	}

	[Fact]
	public void BagsPageAndBackClosesTheShop()
	{
		OpenShop(40);
		for (int i = 0; i < 4; i++)
			Game.Tap("next_button");
		Assert.Contains("text: 4 / 4", Game.Show());
		Game.Tap("previous_button");
		Assert.Contains("text: 3 / 4", Game.Show());
		// Gold changed while the shop is open shows on the map once back is tapped.
		SaveManager.GetInstance.gold = 60;
		Game.Tap("back_button");
		EngineHost.Wait(1f);
		string shown = Game.Show();
		Assert.DoesNotContain("buysell_button", shown);
		Assert.Contains("text: 60", shown);
		Assert.Equal(WorldMapStage.SceneState.general, WorldMapStage.GetInstance.curSceneState);
	}
}
