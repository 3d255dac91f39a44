/*
 * Covers team building: dragging hero cards into the selected box, turning the hero carousel,
 * paging and unlocking helper cards, buying card slots, and the saved team the world map uses.
 * OpenSelectHero goes from the main menu to hero selection. OpenSelectHelper fills the box with
 * three heroes and moves on to helper selection, with the chosen gold set before any purchase.
 * DragIn waits a second after each drag so the card finishes moving.
 */
using UnityEngine;
using Xunit;

public class TeamTests
{
	static void OpenSelectHero()
	{
		Game.Start();
		Game.Tap("play_button");
		Game.Tap("team_button");
	}

	static void DragIn(string card)
	{
		Game.Drag(card, "SelectedCardBox");
		EngineHost.Wait(1f);
	}

	static void OpenSelectHelper(int gold)
	{
		OpenSelectHero();
		// Gold is set in the live save before the helper scene opens, so its purchases see it.
		SaveManager.GetInstance.gold = gold;
		// Greyed until the box is full: the tap neither leaves nor turns the carousel.
		Game.Tap("play_button");
		DragIn("Paladin");
		DragIn("Hunter");
		DragIn("Bishop");
		Game.Tap("play_button");
	}

	[Fact]
	public void ThreeHeroesFillTheBoxAndAFourthIsRefused()
	{
		OpenSelectHero();
		Assert.Contains("text: Lv: 1", Game.Show());
		DragIn("Paladin");
		// Dragging the same hero twice adds it once.
		DragIn("Paladin");
		Assert.Equal(new[] { "Paladin" }, SelectHeroesStage.GetInstance.selectedHeroes_list.ToArray());
		DragIn("Hunter");
		// With two of three heroes, play stays disabled.
		Assert.False(SelectHeroesStage.GetInstance.play_button._isEnable);
		DragIn("Bishop");
		DragIn("Saber");
		Assert.Equal(3, SelectHeroesStage.GetInstance.selectedHeroes_list.Count);
		Assert.Contains("button: Saber", Game.Show());
		// A fourth hero is refused: its card stays in the carousel and nothing is added to the
		// box.
		Assert.Null(GameObject.Find("SelectedCardBox/Saber"));
		Assert.True(SelectHeroesStage.GetInstance.play_button._isEnable);
		// A full box enables play and turns its sprite white.
		Assert.Equal(Color.white, SelectHeroesStage.GetInstance.play_button.sprite.color);
	}

	[Fact]
	public void DraggingAHeroOutGivesTheCardBack()
	{
		OpenSelectHero();
		DragIn("Paladin");
		// Dragging a selected card onto back_button takes it out, and its carousel card returns.
		Game.Drag("SelectedCardBox/Paladin", "back_button");
		EngineHost.Wait(1f);
		Assert.Empty(SelectHeroesStage.GetInstance.selectedHeroes_list);
		Assert.Contains("button: Paladin", Game.Show());
	}

	[Fact]
	public void PlaySavesTheHeroesAndTheSavedTeamComesBack()
	{
		OpenSelectHelper(0);
		Assert.Equal("SelectHelper", Application.loadedLevelName);
		Assert.Equal("[\"Paladin\",\"Hunter\",\"Bishop\"]", PlayerPrefs.GetString("selectedHeroes"));
		// Play saves the chosen heroes in order, and the others under unSelectHeroes.
		Assert.Contains("Saber", PlayerPrefs.GetString("unSelectHeroes"));
		Game.Tap("back_button");
		Assert.Equal("SelectHero", Application.loadedLevelName);
		// Going back restores the three saved heroes into the box.
		Assert.Equal(3, SelectHeroesStage.GetInstance.selectedHeroes_list.Count);
		EngineHost.KeyEscape();
		EngineHost.Frame();
		// Escape in hero selection goes to the world map.
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void SwipingTurnsTheCarouselAndWrapsAround()
	{
		OpenSelectHero();
		Transform paladin = GameObject.Find("Paladin").transform;
		Vector3 start = paladin.position;
		for (int i = 0; i < 5; i++)
		{
			Game.Drag("back_button", "play_button");
			EngineHost.Wait(1f);
			if (i == 0)
				Assert.NotEqual(start, paladin.position);
		}
		// Five swipes bring the paladin card back to its starting x, so the carousel wraps around.
		Assert.Equal(start.x, paladin.position.x, 2);
		// A quick click, press and release in two frames, turns nothing.
		EngineHost.MouseDown(new Vector3(Screen.width / 2f, 10f, 0f));
		EngineHost.MouseUp();
		EngineHost.Wait(1f);
		Assert.Equal(start.x, paladin.position.x, 2);
	}

	[Fact]
	public void AfterADragTheArrowsKeepToThePages()
	{
		OpenSelectHelper(0);
		Transform cards = SelectHelperStage.GetInstance.cards_transform;
		Game.Drag("left_button", "right_button");
		EngineHost.Wait(1f);
		Game.Tap("right_button");
		EngineHost.Wait(1.5f);
		// After a drag, right moves exactly one page to -20.8 and left returns to 0, so the drag
		// leaves no offset.
		Assert.Equal(-20.8f, cards.localPosition.x, 2);
		Game.Tap("left_button");
		EngineHost.Wait(1.5f);
		Assert.Equal(0f, cards.localPosition.x, 2);
	}

	[Fact]
	public void UnlockingAHelperNeedsEnoughGold()
	{
		OpenSelectHelper(100);
		Game.Tap("Bowman/Unlock_BT");
		Game.Tap("buy_button");
		// 100 gold is not enough, so the buy leaves gold unchanged.
		Assert.Equal(100, SaveManager.GetInstance.gold);
		Game.Tap("cancel_button");
		SaveManager.GetInstance.gold = 100000;
		Game.Tap("Bowman/Unlock_BT");
		// A double tap still charges once: 100000 - 99300 = 700 for the Bowman.
		Game.Tap("Bowman/Unlock_BT");
		Game.Tap("buy_button");
		Assert.True(SaveManager.GetInstance.gold < 100000);
		Assert.Equal(99300, SaveManager.GetInstance.gold);
		Assert.Contains("Bowman", PlayerPrefs.GetString("unlockedHelperCard_List"));
	}

	[Fact]
	public void BuyingACardSlotSpendsGold()
	{
		OpenSelectHelper(6000);
		Game.Tap("first");
		Game.Tap("first");
		Game.Tap("confirmSlot_button");
		// The first slot costs 6000 - 1000 = 5000. Its button disappears and it is saved as
		// purchased.
		Assert.Equal(1000, SaveManager.GetInstance.gold);
		Assert.DoesNotContain("button: first", Game.Show());
		Assert.Contains("first", PlayerPrefs.GetString("purchasedCardSlots"));
		Game.Tap("second");
		Game.Tap("confirmSlot_button");
		// With 1000 gold the second slot is not bought, and cancel leaves its button in place.
		Assert.Equal(1000, SaveManager.GetInstance.gold);
		Game.Tap("cancelSlot_button");
		Assert.Contains("button: second", Game.Show());
	}

	[Fact]
	public void HelpersChosenForTheTeamAreSavedAndOpenTheChallenge()
	{
		OpenSelectHelper(0);
		Game.Tap("play_button");
		Assert.Equal("SelectHelper", Application.loadedLevelName);
		DragIn("Swordman");
		// A helper dragged twice is selected once.
		DragIn("Swordman");
		Assert.Single(SupportCardBox.selectedSupportCards);
		Game.Tap("play_button");
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Equal("[\"Swordman\"]", PlayerPrefs.GetString("selectedHelperList"));
		Game.Tap("sanctuary_island");
		// With heroes and a helper saved, the island opens the challenge window.
		Assert.Contains("text: Challenge Mode", Game.Show());
	}
}
