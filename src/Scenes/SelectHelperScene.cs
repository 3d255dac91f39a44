using UnityEngine;

/// <summary>
/// The SelectHelper scene: two pages of helper cards with their unlock buttons, the support box, the card-slot buttons and both confirm windows.
/// </summary>
public static class SelectHelperScene
{
	public static void Build()
	{
		SceneKit.MainCamera();
		GameObject clip = SceneKit.Obj("ClipingCamera", (Transform)null, 0, 0, -100);
		SelectHelperStage stage = SceneKit.Controller<SelectHelperStage>();
		stage.background_clip = SceneKit.EmptyClip("SelectHelper");
		stage.clipingCamera = clip.AddComponent<Camera>();
		stage.clipingCamera.orthographic = true;

		// A page is a column of four cards straight above the box; the next page lies a page width (20.8) to the right.
		stage.cards_transform = SceneKit.Obj("cards", (Transform)null).transform;
		for (int i = 0; i < UnitManager.AllUnitName_List.Count; i++) {
			CardBeh card = SelectHeroScene.Card(UnitManager.AllUnitName_List[i], stage.cards_transform, i / 4 * 20.8f, 8 - i % 4 * 2.5f, 5, 2);
			SceneKit.Text("TextMesh1", SceneKit.Button("Unlock_BT", card.transform, 4, 0, -0.1f, 2, 1.5f).transform, "", 0, 0, -0.1f);
		}
		stage.selectLeft_button = SceneKit.Button("left_button", null, -9, 4, 0, 2, 2);
		stage.selectRight_button = SceneKit.Button("right_button", null, 9, 4, 0, 2, 2);
		stage.back_button = SceneKit.Button("back_button", null, -15, 8.5f, 0, 3, 2);
		stage.play_button = SceneKit.Button("play_button", null, 15, 8.5f, 0, 3, 2);
		stage.coin_textmesh = SceneKit.Text("coin", null, "0", -9, 8.5f);

		Transform window = (stage.unlockCardWindowUI = SceneKit.Window("unlockCardWindow", null)).transform;
		stage.confirmationTextmesh = SceneKit.Text("confirmation", window, "", -8, -1, -0.5f);
		stage.buy_button = SceneKit.Button("buy_button", window, -10, -2.5f, -0.5f, 3, 1.5f);
		stage.cancel_button = SceneKit.Button("cancel_button", window, -6, -2.5f, -0.5f, 3, 1.5f);

		string[] slotNames = { "first", "second", "third", "fourth" };
		for (int i = 0; i < slotNames.Length; i++)
			stage.purchaseSlotBTs[i] = SceneKit.Button(slotNames[i], null, 15, 5 - i * 2, 0, 3, 1.5f);
		window = (stage.purchaseCardWindow = SceneKit.Window("purchaseCardWindow", null)).transform;
		stage.purchaseSlotTextInfo = SceneKit.Text("purchaseSlotInfo", window, "", 8, -1, -0.5f);
		stage.confirmPurchaseBT = SceneKit.Button("confirmSlot_button", window, 6, -2.5f, -0.5f, 3, 1.5f);
		stage.cancelPurchaseBT = SceneKit.Button("cancelSlot_button", window, 10, -2.5f, -0.5f, 3, 1.5f);

		SelectHeroScene.CardBox<SupportCardBox>(-6.5f, 34, 5, 8, 4);
	}
}
