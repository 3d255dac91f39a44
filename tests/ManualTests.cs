/*
 * Opens the hero manual from the world map with a chosen amount of saved experience, then checks
 * cards, skill windows, level-ups and leaving. OpenManual saves the experience before leaving the
 * menu, so the manual starts from that value. Handlers counts subscribers on a button's private
 * clickEvent. This catches handlers that pile up when a card or level is redrawn.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ManualTests
{
	static void OpenManual(int exp)
	{
		Game.Start();
		SaveManager.GetInstance.remainEXP = exp;
		SaveManager.GetInstance.Save();
		Game.Tap("play_button");
		Game.Tap("manual_button");
		EngineHost.Wait(1f);
	}

	static int Count(string text, string part)
	{
		// Splitting on the part gives one more piece than there are matches. For example, "a x b
		// x" split on " x" gives "a", " b" and "", so 3 - 1 = 2.
		return text.Split(part).Length - 1;
	}

	static int Handlers(string button)
	{
		// clickEvent is non-public, so reflection reads it. A null delegate means no subscriber
		// and counts as 0. Otherwise each entry of the invocation list counts once.
		FieldInfo field = typeof(Mz_GuiButtonBeh).GetField("clickEvent", BindingFlags.Instance | BindingFlags.NonPublic);
		System.Delegate handler = (System.Delegate)field.GetValue(GameObject.Find(button).GetComponent<Mz_GuiButtonBeh>());
		return handler == null ? 0 : handler.GetInvocationList().Length;
	}

	[Fact]
	public void CardsShowEachCharactersLevelAndStats()
	{
		OpenManual(0);
		string shown = Game.Show();
		// The trailing newline stops "Lv: 1" from also matching "Lv: 10" and up. On a fresh save,
		// five cards show level 1.
		Assert.Equal(5, Count(shown, "text: Lv: 1\n"));
		Game.Tap("Hunter");
		shown = Game.Show();
		Assert.Contains("text: MaxHp : 400", shown);
		Assert.Contains("text: Attack : 50", shown);
		Game.Tap("support_button");
		EngineHost.Wait(0.5f);
		Assert.Contains("Swordman", Game.Show());
		// The support page puts eight helper cards under cardsTransform.
		Assert.Equal(8, Object.FindObjectOfType<ManualManager>().cardsTransform.childCount);
		Game.Tap("hero_button");
		EngineHost.Wait(0.5f);
		Assert.Contains("button: Witch", Game.Show());
	}

	[Fact]
	public void TheSkillWindowDescribesTheSkill()
	{
		OpenManual(0);
		Game.Tap("Hunter");
		Game.Tap("skill1_button");
		string shown = Game.Show();
		Assert.Contains("text: Damage: 600", shown);
		Assert.Contains("text: Cooldown: 15 Sec", shown);
		Game.Tap("closeSkillWindow_button");
		Assert.DoesNotContain("Cooldown", Game.Show());
		Game.Tap("skill1_button");
		Assert.Contains("text: Cooldown: 15 Sec", Game.Show());
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AnUpgradeOrASwitchLeavesOneHandlerOnEachSkillButton()
	{
		OpenManual(1000);
		Game.Tap("Hunter");
		// 1000 experience covers the first upgrade, so upgradeButton is shown.
		Game.Tap("levelUpButton");
		EngineHost.Wait(1f);
		Game.Tap("upgradeButton");
		Game.Tap("closeLevelUpWindowButton");
		EngineHost.Wait(1f);
		// After the upgrade, and again after switching to the Witch, each skill button has exactly
		// one handler. With more, a single tap would run each one.
		Assert.Equal(1, Handlers("skill1_button"));
		Game.Tap("Witch");
		Assert.Equal(1, Handlers("skill2_button"));
		Game.Tap("skill1_button");
		// skill1_button now opens the Witch's skill, not the Hunter's 600.
		Assert.Contains("text: Damage: 450", Game.Show());
	}

	[Fact]
	public void NotEnoughExpKeepsTheUpgradeDisabled()
	{
		OpenManual(100);
		Game.Tap("Hunter");
		Game.Tap("levelUpButton");
		EngineHost.Wait(1f);
		string shown = Game.Show();
		// 100 experience falls short of the 250 needed for level 2, so no upgrade button is shown.
		Assert.Contains("text: To the next Lv: 250 Exp", shown);
		Assert.DoesNotContain("button: upgradeButton", shown);
	}

	[Fact]
	public void LevellingUpSpendsExpAndIsKept()
	{
		OpenManual(1000);
		Game.Tap("Hunter");
		Game.Tap("levelUpButton");
		// A second tap on levelUpButton must not spend twice: 1000 - 250 leaves 750.
		Game.Tap("levelUpButton");
		EngineHost.Wait(1f);
		Game.Tap("upgradeButton");
		string shown = Game.Show();
		Assert.Contains("text: You have: 750 Exp.", shown);
		Assert.Contains("text: Lv: 2 / 30", shown);
		Game.Tap("closeLevelUpWindowButton");
		Assert.Equal(750, SaveManager.GetInstance.remainEXP);
		Game.Restart();
		Game.Tap("play_button");
		Game.Tap("manual_button");
		EngineHost.Wait(1f);
		Assert.Contains("text: Lv: 2\n", Game.Show());
		// The level also survives the restart in the static dictionary.
		Assert.Equal(2, (int)ManualManager.All_heroesData_dict["Hunter"]);
	}

	[Fact]
	public void ALockedHelperCannotLevelUp()
	{
		OpenManual(1000);
		Game.Tap("support_button");
		EngineHost.Wait(0.5f);
		Game.Tap("Spearman");
		Game.Tap("levelUpButton");
		EngineHost.Wait(1f);
		Assert.DoesNotContain("To the next Lv", Game.Show());
		// Spearman is locked, so its level-up button is grey and opens no window. Swordman is
		// unlocked and opens it.
		Assert.Equal(Color.grey, GameObject.Find("levelUpButton").GetComponent<tk2dSprite>().color);
		Game.Tap("Swordman");
		Game.Tap("levelUpButton");
		EngineHost.Wait(1f);
		Assert.Contains("To the next Lv", Game.Show());
	}

	[Fact]
	public void BackOrEscapeSlidesTheManualOut()
	{
		OpenManual(0);
		Game.Tap("back_button");
		EngineHost.Wait(1f);
		Assert.DoesNotContain("button: hero_button", Game.Show());
		// Back slides the manual out and returns the map to its general state. Escape does the
		// same and stays on the WorldMap scene.
		Assert.Equal(WorldMapStage.SceneState.general, WorldMapStage.GetInstance.curSceneState);
		Game.Tap("manual_button");
		EngineHost.Wait(1f);
		EngineHost.KeyEscape();
		EngineHost.Wait(1f);
		Assert.DoesNotContain("button: hero_button", Game.Show());
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}
}
