/*
 * Caps the SelectHelper box at four cards plus one per bought slot. It keeps the chosen helpers in
 * a static map from name to card and enables play only while the map holds a card.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The box of SelectHelper: a card per helper, as many as the base slots plus the bought ones.
/// </summary>
public class SupportCardBox : SlotCardBox {

	public const int BASE_SLOTS = 4;

	public static Dictionary<string, GameObject> selectedSupportCards = new Dictionary<string, GameObject> ();

	internal override void Init () {
		selectedSupportCards.Clear ();
	}

	internal override bool AddCard (string cardName) {
		// With one bought slot the cap is 5, so a sixth card is refused. A repeated name also
		// gives null, so Add never meets a duplicate key.
		GameObject card = PutCard (cardName, selectedSupportCards.Count < BASE_SLOTS + SelectHelperStage.GetInstance.list_purchasedSlot.Count);
		if (card != null)
			selectedSupportCards.Add (cardName, card);
		EnableButton (SelectHelperStage.GetInstance.play_button, selectedSupportCards.Count > 0);
		return isSuccessAddCard;
	}

	internal override void RemoveCard (string cardName) {
		if (TakeCard (cardName)) {
			selectedSupportCards.Remove (cardName);
			SelectHelperStage.GetInstance.ActiveUnAvailableCard (cardName);
		}
		EnableButton (SelectHelperStage.GetInstance.play_button, selectedSupportCards.Count > 0);
	}
}
