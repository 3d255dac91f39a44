/*
 * Builds the hidden shop window under one anchor that carries ShopControl and MessageControl. The
 * window has two three-by-three grids of slot buttons with an item sprite on each, a column of
 * preview, detail, price and buy/sell controls between the grids, and the gold, paging and back
 * controls.
 */
using UnityEngine;

/// <summary>The world map's shop window.</summary>
public static class ShopUI
{
	/// <summary>The returned ShopControl's gameObject is ShopGUI_anchor: inactive, waiting above the view at (0, 25, -25) until shop_button opens it.</summary>
	public static ShopControl Build(Transform parent)
	{
		GameObject anchor = SceneKit.Obj("ShopGUI_anchor", parent);
		// The position is set in world space after parenting, so the window waits at this spot
		// whatever its parent is.
		anchor.transform.position = new Vector3(0, 25, -25);
		anchor.AddComponent<MessageControl>();
		ShopControl shop = anchor.AddComponent<ShopControl>();
		Transform t = anchor.transform;
		shop.s_slot_button = new Mz_GuiButtonBeh[9];
		shop.s_items = new tk2dSprite[9];
		shop.i_slot_button = new Mz_GuiButtonBeh[9];
		shop.items = new tk2dSprite[9];
		for (int i = 0; i < 9; i++)
		{
			// Slots fill columns left to right, then rows downward. For i = 4 this gives x 2.2 and
			// y 2.8, so the shop slot sits at (-3.3, 2.8) and the bag slot at (8.7, 2.8).
			float x = (i % 3) * 2.2f, y = 5 - (i / 3) * 2.2f;
			shop.s_slot_button[i] = SceneKit.Button((i + 1).ToString(), t, x - 5.5f, y, 0, 2, 2);
			shop.s_items[i] = SceneKit.Sprite("s_item", shop.s_slot_button[i].transform, 0, 0, -0.1f);
			shop.i_slot_button[i] = SceneKit.Button("i_slot" + (i + 1), t, x + 6.5f, y, 0, 2, 2);
			shop.items[i] = SceneKit.Sprite("item", shop.i_slot_button[i].transform, 0, 0, -0.1f);
		}
		shop.item_preview = SceneKit.Sprite("item_preview", t, 2.7f, 5);
		shop.Detail_textmesh = SceneKit.Text("Detail_textmesh", t, "", 2.7f, 3);
		shop.price_textmesh = SceneKit.Text("price_textmesh", t, "", 2.7f, 1.5f);
		shop.buysell_button = SceneKit.Button("buysell_button", t, 2.7f, -0.5f);
		shop.buysell_textmesh = SceneKit.Text("buysell_textmesh", shop.buysell_button.transform, "Buy", 0, 0, -0.1f);
		shop.gold_textmesh = SceneKit.Text("gold_textmesh", t, "", -3.3f, -2);
		shop.previous_button = SceneKit.Button("previous_button", t, 6.5f, -2);
		shop.bag_textmesh = SceneKit.Text("bag_textmesh", t, "", 8.7f, -2);
		shop.next_button = SceneKit.Button("next_button", t, 10.9f, -2);
		shop.back_button = SceneKit.Button("back_button", t, 10, 8.5f);
		// The anchor is hidden last, after all its children exist, and the whole window stays
		// hidden with it.
		anchor.SetActive(false);
		return shop;
	}
}
