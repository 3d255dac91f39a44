using UnityEngine;

/// <summary>
/// Selected-card box that shows each chosen card in one of its slots; a shown card dragged out of the box is removed.
/// </summary>
public class SlotCardBox : Base_SelectedCardBox {

	public Transform[] slots;

	/// <summary>Shows a card for cardName if allowed and not shown yet; returns it, or null when refused.</summary>
	protected GameObject PutCard (string cardName, bool allowed) {
		GameObject card = null;
		isSuccessAddCard = allowed && FindCard (cardName) == null;
		if (isSuccessAddCard) {
			card = new GameObject (cardName);
			card.transform.parent = transform;
			card.AddComponent<BoxCollider> ().size = new Vector3 (2f, 2.5f, 0.2f);
			CardBeh cardBeh = card.AddComponent<CardBeh> ();
			cardBeh.sprite = card.AddComponent<tk2dSprite> ();
			cardBeh._isSelected = true;
			list_of_selectedCard.Add (card);
		}
		Arrange ();
		return card;
	}

	/// <summary>Takes the shown card away; false when there is none.</summary>
	protected bool TakeCard (string cardName) {
		GameObject card = FindCard (cardName);
		if (card == null)
			return false;
		list_of_selectedCard.Remove (card);
		Destroy (card);
		Arrange ();
		return true;
	}

	GameObject FindCard (string cardName) {
		return list_of_selectedCard.Find (card => card.name == cardName);
	}

	void Arrange () {
		for (int i = 0; i < list_of_selectedCard.Count; i++)
			list_of_selectedCard[i].transform.position = slots[i].position;
	}

	protected static void EnableButton (Mz_GuiButtonBeh button, bool enable) {
		button.sprite.color = enable ? Color.white : Color.grey;
		button._isEnable = enable;
	}
}
