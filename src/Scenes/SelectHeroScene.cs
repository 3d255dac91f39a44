using UnityEngine;

/// <summary>
/// The SelectHero scene: the carousel of the five hero cards, the team box, play and back.
/// </summary>
public static class SelectHeroScene
{
	public static void Build()
	{
		SceneKit.MainCamera();
		SelectHeroesStage stage = SceneKit.Controller<SelectHeroesStage>();
		stage.background_clip = SceneKit.EmptyClip("SelectHero");
		// Anchor 0 is the front of the carousel, straight above the box; 1 and 2 lie to its right, 3 and 4 to its left.
		float[] anchorX = { 0, 6, 12, -12, -6 };
		Transform cards = SceneKit.Obj("cards", (Transform)null, 0, 3).transform;
		stage.cards_transform = new Transform[SelectHeroesStage.AMOUNT_OF_CARDS];
		for (int i = 0; i < anchorX.Length; i++) {
			Transform anchor = stage.originalCardTransforms[i] = SceneKit.Obj("cardAnchor" + i, cards, anchorX[i]).transform;
			anchor.localScale = new Vector3(i == 0 ? 1f : 0.8f, i == 0 ? 1f : 0.8f, 1f);
			Transform card = stage.cards_transform[i] = Card(HeroesManager.AllHeroNames_List[i], cards, anchorX[i], 0, 4, 5).transform;
			card.localScale = anchor.localScale;
		}
		CardBox<HeroCardBox>(-6, 30, 6, 3, 6);
		stage.play_button = SceneKit.Button("play_button", null, 15, 8.5f, 0, 3, 2);
		stage.back_button = SceneKit.Button("back_button", null, -15, 8.5f, 0, 3, 2);
	}

	/// <summary>A card named after its hero or helper, with its Level_TextMesh; a refused drop sends it back to its place.</summary>
	internal static CardBeh Card(string name, Transform parent, float x, float y, float width, float height)
	{
		tk2dSprite sprite = SceneKit.Sprite(name, parent, x, y);
		SceneKit.Box(sprite.gameObject, width, height);
		CardBeh card = sprite.gameObject.AddComponent<CardBeh>();
		card.sprite = sprite;
		SceneKit.SetField(card, "_allowCardRollbackToOldPos", true);
		// Left uncommitted, so the level that the stage writes shows even where it does not commit it.
		SceneKit.Obj("Level_TextMesh", sprite.transform, 0, 0.5f - height / 2, -0.1f).AddComponent<tk2dTextMesh>();
		return card;
	}

	/// <summary>The box tagged SelectedCardBox behind the cards (z 1), its slots in front of them (z -1).</summary>
	internal static GameObject CardBox<T>(float y, float width, float height, int slots, float slotStep) where T : SlotCardBox
	{
		GameObject obj = SceneKit.Obj("SelectedCardBox", (Transform)null, 0, y, 1);
		obj.tag = SelectHeroesStage.SELECT_CARD_BOX;
		SceneKit.Box(obj, width, height);
		T box = obj.AddComponent<T>();
		box.slots = new Transform[slots];
		for (int i = 0; i < slots; i++)
			box.slots[i] = SceneKit.Obj("slot" + i, obj, (i - (slots - 1) / 2f) * slotStep, 0, -2).transform;
		return obj;
	}
}
