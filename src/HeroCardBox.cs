/*
 * Keeps the hero slots and SelectHeroesStage's selectedHeroes_list in step, and enables
 * play_button only when the list fills every slot.
 */
using System.Collections.Generic;

/// <summary>
/// The box of SelectHero: holds the three heroes of the team.
/// </summary>
public class HeroCardBox : SlotCardBox {

	internal override bool AddCard (string cardName) {
		List<string> heroes = SelectHeroesStage.GetInstance.selectedHeroes_list;
		// The list grows only when PutCard returns non-null; the flag passed is whether the list
		// is still shorter than the slots.
		if (PutCard (cardName, heroes.Count < slots.Length) != null)
			heroes.Add (cardName);
		EnableButton (SelectHeroesStage.GetInstance.play_button, heroes.Count == slots.Length);
		return isSuccessAddCard;
	}

	internal override void RemoveCard (string cardName) {
		List<string> heroes = SelectHeroesStage.GetInstance.selectedHeroes_list;
		if (TakeCard (cardName)) {
			heroes.Remove (cardName);
			SelectHeroesStage.GetInstance.ActiveUnAvailableCard (cardName);
		}
		EnableButton (SelectHeroesStage.GetInstance.play_button, heroes.Count == slots.Length);
	}
}
