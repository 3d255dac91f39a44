/*
 * Tests the battle HUD by dropping cards on tiles and tapping its buttons and windows. It then
 * checks the shown text, souls, card colours and the units placed. Battle writes a fresh save with
 * the team, helper cards, level and gold, and taps through the menu into a battle half a second
 * in. Souls start at 100 and each placement spends the card's cost, so most expected totals are
 * that start less the costs, with AddSoul topping up where needed. The helpers find units,
 * attackers and cards through the managers' lists and dictionaries.
 */
using UnityEngine;
using Xunit;

/// <summary>The battle HUD: cards, units and traps, shovel, pause, upgrade and inventory windows.</summary>
public class HudTests
{
	/// <summary>
	/// Gold is written into the save, so the HUD shows it (120 in the first test).
	/// </summary>
	static void Battle(int level = 0, string helpers = "[\"Swordman\",\"Bowman\",\"PunjiTraps\",\"Mud\"]", int gold = 0)
	{
		Game.Start();
		SaveManager save = SaveManager.GetInstance;
		save.currentLevel = level;
		save.gold = gold;
		save.teamData.selectedHeroes = "[\"Hunter\",\"Witch\",\"Paladin\"]";
		save.teamData.selectedHelperList = save.teamData.unlockedHelperCard_List = helpers;
		save.Save();
		Game.Tap("play_button");
		Game.Tap("sanctuary_island");
		Game.Tap("EnterButton");
		EngineHost.Wait(0.5f);
	}

	/// <summary>
	/// Waits the whole difference to the given level time in one call, rather than stepping frame
	/// by frame.
	/// </summary>
	static void WaitUntil(float battleTime) { EngineHost.Wait(battleTime - Time.timeSinceLevelLoad); }
	/// <summary>
	/// The prefix and the trailing newline match a whole shown line, so Text("Soul : 50") does not
	/// match "Soul : 500".
	/// </summary>
	static string Text(string line) { return "text: " + line + "\n"; }
	static Vector3 Tile(int x, int y) { return OrthographicTilemapEngine.TilePosition(x, y); }
	/// <summary>
	/// The first unit with that name, or null.
	/// </summary>
	static MonsterBeh Unit(string name) { return UnitManager.GetInstance.list_ofUnits.Find(u => u.name == name); }
	/// <summary>
	/// Finds an attacker by its tile row, where 4 is the top row and 0 the bottom.
	/// </summary>
	static MonsterBeh Attacker(int row) { return WaveController.GetInstance.monsterBehList.Find(m => m.TilePosY == row); }
	static HeroBeh Hero(int i) { return HeroesManager.Get_Instance.list_heroBeh[i]; }
	static SupportCard Card(string name)
	{
		GUIManager gui = GUIManager.GetInstance;
		// The card's name gives its slot id, and that slot's transform holds the SupportCard as a
		// child.
		return gui.supportCard_transform[gui.dict_unitNamePairID[name]].GetComponentInChildren<SupportCard>();
	}

	[Fact]
	public void TheHudShowsTheScoresTheTeamsCardsAndTheShovel()
	{
		Battle(gold: 120);
		string shown = Game.Show();
		// Souls start at 100, exp at 0, and gold as saved.
		foreach (string line in new[] { "Soul : 100", "Exp : 0", "Gold : 120" })
			Assert.Contains(Text(line), shown);
		// Mole was not among the helpers, so it has no card.
		Assert.DoesNotContain("button: Mole", shown);
		string[] names = { "Swordman", "Bowman", "PunjiTraps", "Mud" };
		int[] costs = { 50, 80, 50, 60 };
		for (int i = 0; i < 4; i++) {
			Assert.Contains("button: " + names[i], shown);
			// Cards fill slots 0 to 3 in the order of the helper list.
			Assert.Equal(GUIManager.GetInstance.supportCard_transform[i], Card(names[i]).transform.parent);
			Assert.Equal(costs[i], Card(names[i]).cost);
		}
		// The shovel sits in slot 8.
		Assert.Equal(GUIManager.GetInstance.supportCard_transform[8], ShovelCard.Get_instance.transform.parent);
		Assert.Contains("button: Shovel", shown);
	}

	[Fact]
	public void DroppingCardsSendsASoldierInFromTheLeftAndSetsATrapOnTheTile()
	{
		Battle();
		// The Swordman costs 50: 100 → 50.
		Game.Drag("Swordman", "3:2");
		Assert.Contains(Text("Soul : 50"), Game.Show());
		Vector3 soldier = Unit("Swordman").transform.position;
		// A soldier enters from the left edge, with x below -9, on the dropped tile's row rather
		// than on the tile.
		Assert.True(soldier.x < -9f);
		Assert.Equal(Tile(3, 2).y, soldier.y, 2);
		Assert.Equal(Color.grey, Card("Swordman").sprite.color);
		// After the drop, the card is back at rest in its slot.
		Assert.Equal(Vector3.zero, Card("Swordman").transform.localPosition);
		Game.Drag("PunjiTraps", "5:1");
		// The trap costs 50 more, leaving 0, and stands exactly on tile 5:1.
		Assert.Contains(Text("Soul : 0"), Game.Show());
		Assert.Equal(Tile(5, 1).x, Unit("PunjiTraps").transform.position.x, 2);
		Assert.Equal(Tile(5, 1).y, Unit("PunjiTraps").transform.position.y, 2);
		EngineHost.Wait(1f);
		// The soldier walks right, more than 1.5 in one second.
		Assert.True(Unit("Swordman").transform.position.x > soldier.x + 1.5f);
	}

	[Fact]
	public void TrapsHurtSlowAndReboundAttackersAndTheWallBlocks()
	{
		// Wave 1 rows: 4 Goblin, 3 Orc, 2 DarkArcher, 1 Goblin, 0 Orc, all from x 20.
		Battle(helpers: "[\"PunjiTraps\",\"Mud\",\"Mole\",\"BarrierSpikes\"]");
		// 100 + 120 = 220 souls pay for all four traps.
		GUIManager.GetInstance.AddSoul(120);
		Game.Drag("Mud", "9:4");
		Game.Drag("PunjiTraps", "9:3");
		Game.Drag("Mole", "9:1");
		Game.Drag("BarrierSpikes", "9:0");
		Assert.Contains(Text("Soul : 0"), Game.Show());
		WaitUntil(9.6f);
		// The goblin's x on row 4 at 9.6 s, to measure how far it gets over the next 0.6 s.
		float mud = Attacker(4).transform.position.x;
		WaitUntil(10.2f);
		// A goblin walks 0.9 in 0.6 s; unhindered, the one on row 1 would be near x 12.5.
		Assert.True(mud - Attacker(4).transform.position.x < 0.6f, "Mud slows");
		Assert.True(Attacker(1).transform.position.x > 14.5f, "the Mole knocks back");
		WaitUntil(12.4f);
		Assert.True(Attacker(3).stat.hp < 400, "Punji hurts");
		// The row-0 Orc stops behind the BarrierSpikes and brings them below their 2000 hp.
		Assert.True(Attacker(0).transform.position.x > 14f, "the wall blocks");
		Assert.True(Unit("BarrierSpikes").stat.hp < 2000);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ADeadTrapFreesItsTile()
	{
		// Level 2: a Digger on row 0 disarms the trap it reaches.
		Battle(level: 2);
		// The trap is placed on row 0 of level 2 and is gone by 12 s.
		Game.Drag("Mud", "9:0");
		WaitUntil(12f);
		Assert.Null(Unit("Mud"));
		// 40 souls are left after the first Mud; 60 more pay for a second one, which the freed
		// tile accepts.
		GUIManager.GetInstance.AddSoul(60);
		Game.Drag("Mud", "9:0");
		Assert.NotNull(Unit("Mud"));
	}

	[Fact]
	public void TheShovelRemovesATrapOnConfirmAndKeepsItOnCancel()
	{
		Battle();
		// 160 souls: the Swordman and the trap take 50 each.
		GUIManager.GetInstance.AddSoul(60);
		Game.Drag("Swordman", "3:2");
		// Tile 0:0 is freed of the Paladin: the soldier, which holds no tile, is never offered for it.
		Game.Tap("Paladin_icon");
		// Tapping the Paladin's icon and then tile 4:0 walks it off 0:0 within 5 s.
		Game.Tap("4:0");
		EngineHost.Wait(5f);
		Game.Drag("PunjiTraps", "0:0");
		// A shovel dropped on a tile with no trap opens no prompt.
		Game.Drag("Shovel", "0:1");
		Assert.DoesNotContain("Remove", Game.Show());
		Game.Drag("Shovel", "0:0");
		Assert.Contains(Text("Remove PunjiTraps ?"), Game.Show());
		// No closes the prompt and keeps the trap; Unity's bool test on the trap stays true while
		// it exists.
		Game.Tap("shovelNo_button");
		Assert.DoesNotContain("shovelYes_button", Game.Show());
		MonsterBeh trap = Unit("PunjiTraps");
		Assert.True(trap);
		Game.Drag("Shovel", "0:0");
		// The open window lies over the shovel: a second drop asks nothing more.
		Game.Drag("Shovel", "0:0");
		// Yes destroys the trap, so the reference tests false, and it leaves the soldier alone.
		Game.Tap("shovelYes_button");
		Assert.False(trap);
		Assert.Null(Unit("PunjiTraps"));
		Assert.NotNull(Unit("Swordman"));
		Assert.DoesNotContain("shovelYes_button", Game.Show());
		// The freed tile takes a Mud for the last 60 souls.
		Game.Drag("Mud", "0:0");
		Assert.NotNull(Unit("Mud"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void PauseStopsTheBattleResumeGoesOnAndExitLeadsToTheMap()
	{
		Battle();
		Game.Drag("Swordman", "3:2");
		// The Witch dies, so her icon shows a reborn countdown during the pause.
		Hero(1).stat.hp = 0;
		WaitUntil(6f);
		Game.Tap("pause_button");
		string shown = Game.Show();
		Assert.Contains(Text("Pause"), shown);
		// Positions taken at the pause, compared after 1.5 s of pause.
		float attacker = Attacker(4).transform.position.x, soldier = Unit("Swordman").transform.position.x;
		// The window lies over the cards: a drop spends no souls and places nothing.
		Game.Drag("PunjiTraps", "5:1");
		EngineHost.Wait(1.5f);
		// The reborn countdown on the dead hero's icon holds too.
		Assert.Equal(shown, Game.Show());
		// Neither the attacker nor the soldier moved while paused.
		Assert.Equal(attacker, Attacker(4).transform.position.x);
		Assert.Equal(soldier, Unit("Swordman").transform.position.x);
		Game.Tap("resume_button");
		EngineHost.Wait(1f);
		Assert.DoesNotContain(Text("Pause"), Game.Show());
		// After resume both move on more than 1 in a second, and the drop made during the pause
		// left no trap.
		Assert.True(Attacker(4).transform.position.x < attacker - 1f);
		Assert.True(Unit("Swordman").transform.position.x > soldier + 1f);
		Assert.Null(Unit("PunjiTraps"));
		// The Escape key opens the pause window as well.
		EngineHost.KeyEscape();
		Assert.Contains(Text("Pause"), Game.Show());
		// Exit leaves the battle for the map.
		Game.Tap("exit_button");
		EngineHost.Wait(1f);
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void AWavePausedBeforeItSpawnsStaysPut()
	{
		Battle();
		Game.Tap("pause_button");
		EngineHost.Wait(7f);
		// Attackers come in at x 20; paused from the start, none has moved more than 0.1 after 7
		// s.
		Assert.True(WaveController.GetInstance.monsterBehList.TrueForAll(m => m.transform.position.x >= 19.9f));
	}

	[Fact]
	public void TheUpgradeWindowLevelsHeroesAndHelpersWithBattleExp()
	{
		Battle();
		Game.Drag("Swordman", "3:2");
		// 400 battle exp to spend.
		GUIManager.GetInstance.AddExp(400);
		Game.Tap("upgrade_button");
		float soldier = Unit("Swordman").transform.position.x;
		string shown = Game.Show();
		// The window opens on the Hunter: level 1, MaxHp 400, and 250 exp for the next level.
		foreach (string line in new[] { "Exp:400", "Level : 1 / 30", "MaxHp : 400", "Require Exp : 250" })
			Assert.Contains(Text(line), shown);
		// A quick click on a card, press and release in two frames, turns nothing.
		EngineHost.MouseDown(Camera.main.WorldToScreenPoint(GameObject.Find("upCard_0").collider.bounds.center));
		// A press and release on the card one frame apart keep the Hunter shown.
		EngineHost.MouseUp();
		Assert.Contains(Text("MaxHp : 400"), Game.Show());
		// Right turns to the Witch (MaxHp 500), and left goes back to the Hunter, whom levelUp
		// raises to 2 for 250: 400 − 250 = 150.
		Game.Tap("upRight_button");
		Assert.Contains(Text("MaxHp : 500"), Game.Show());
		Game.Tap("upLeft_button");
		Game.Tap("levelUp_button");
		shown = Game.Show();
		Assert.Contains(Text("Exp:150"), shown);
		Assert.Contains(Text("Level : 2 / 30"), shown);
		Assert.DoesNotContain("levelUp_button", shown);
		Assert.Equal(2, Hero(0).stat.level);
		// The support tab shows the Swordman, which needs 150, exactly what is left.
		Game.Tap("upSupport_button");
		Assert.Contains(Text("Require Exp : 150"), Game.Show());
		Game.Tap("levelUp_button");
		Assert.Contains(Text("Exp:0"), Game.Show());
		Assert.Equal(2, UnitManager.ShareUnitConfig.unitsConfig_Dict["Swordman"].level);
		// The placed soldier takes its new attack of 92, and the card takes the new cost from the
		// shared config.
		Assert.Equal(92, Unit("Swordman").stat.attack);
		Assert.Equal(UnitManager.ShareUnitConfig.unitsConfig_Dict["Swordman"].cost, Card("Swordman").cost);
		// The soldier stood still while the window was open.
		Assert.Equal(soldier, Unit("Swordman").transform.position.x);
		Game.Tap("upBack_button");
		// Back closes the window and the battle goes on: within 0.6 s the soldier moves more than
		// 1.
		EngineHost.Wait(0.6f);
		Assert.DoesNotContain("levelUp_button", Game.Show());
		Assert.Contains(Text("Exp : 0"), Game.Show());
		Assert.True(Unit("Swordman").transform.position.x > soldier + 1f);
		// The Hunter's level-up regen (0.3) outlasts the spring checks that follow: 1 + 25 + 0.3.
		EngineHost.Wait(1.2f);
		Assert.Equal(26.3f, Hero(0).stat.regen, 3);
	}

	[Fact]
	public void AWindowTappedAgainWhileItSlidesOutStaysShutAndTheBattleGoesOn()
	{
		Battle();
		// Each pair is a window's open button and its back button.
		foreach (string[] window in new[] { new[] { "upgrade_button", "upBack_button" }, new[] { "inventory_button", "invBack_button" } }) {
			Game.Tap(window[0]);
			EngineHost.Wait(1f);
			// Back and then open at once: the open tap comes while the window slides out and is
			// ignored, so after 1 s no back button is shown.
			Game.Tap(window[1]);
			Game.Tap(window[0]);
			EngineHost.Wait(1f);
			Assert.DoesNotContain("button: " + window[1], Game.Show());
			// Pause and resume still work afterwards, and a later tap opens the window again.
			Game.Tap("pause_button");
			Assert.Contains(Text("Pause"), Game.Show());
			Game.Tap("resume_button");
			Game.Tap(window[0]);
			Assert.Contains("button: " + window[1], Game.Show());
			Game.Tap(window[1]);
			EngineHost.Wait(1f);
		}
	}

	[Fact]
	public void TheInventoryShowsBagsOfNineDescribesAndUsesAPotionOnTheCardsHero()
	{
		Battle();
		// Ten items: a Medium Herb first, eight Small Herbs, and a Small Soul tenth.
		SaveManager.GetInstance.itemDataDict = "[\"Herb_M\",\"Herb_S\",\"Herb_S\",\"Herb_S\",\"Herb_S\",\"Herb_S\",\"Herb_S\",\"Herb_S\",\"Herb_S\",\"Soul_S\"]";
		Game.Tap("inventory_button");
		Assert.Contains(Text("1 / 4"), Game.Show());
		// Next turns to the second bag, whose first slot holds the tenth item.
		Game.Tap("next_button");
		Game.Tap("slot_1");
		Assert.Contains("label: Small Soul", Game.Show());
		Game.Tap("previous_button");
		Game.Tap("slot_1");
		Assert.Contains("label: Medium Herb", Game.Show());
		// The card turns to the Witch; the potion heals her from 100 to 400 and leaves the Hunter
		// alone.
		Game.Tap("invRight_button");
		Hero(1).stat.hp = 100;
		float hunter = Hero(0).stat.hp;
		Game.Tap("use_button");
		Assert.Equal(400, Hero(1).stat.hp);
		Assert.Equal(hunter, Hero(0).stat.hp);
		// The used item leaves the saved list: nine remain, with a Small Herb first.
		Assert.StartsWith("[\"Herb_S\"", PlayerPrefs.GetString("itemDataDict"));
		Assert.Equal(9, JsonFx.Json.JsonReader.Deserialize<string[]>(PlayerPrefs.GetString("itemDataDict")).Length);
		Game.Tap("invBack_button");
		// Back closes the window; a second later the battle has run on and the Witch has
		// regenerated above 400.
		Assert.DoesNotContain("button: use_button\n", Game.Show());
		EngineHost.Wait(1f);
		Assert.True(Hero(1).stat.hp > 400, "the battle goes on: the hero regenerates");
	}

	[Fact]
	public void TheInventorysSlotsAndUseTakeTheShownPotionAndAPlainClickKeepsTheCard()
	{
		Battle();
		SaveManager.GetInstance.itemDataDict = "[\"Sword_S\",\"Herb_S\"]";
		Game.Tap("inventory_button");
		// Slot 1 is the Small Herb, so use heals the Hunter by 100 and removes only that item from
		// the save.
		Game.Tap("slot_1");
		Assert.Contains("label: Small Herb", Game.Show());
		Hero(0).stat.hp = 100;
		Game.Tap("use_button");
		Assert.Equal(200, Hero(0).stat.hp);
		Assert.Equal("[\"Sword_S\"]", PlayerPrefs.GetString("itemDataDict"));
		// A plain click on the hero card keeps the Hunter's card, still showing Hp 200.
		EngineHost.MouseDown(Camera.main.WorldToScreenPoint(GameObject.Find("invCard_0").collider.bounds.center));
		EngineHost.MouseUp();
		Assert.Contains(Text("Hp : 200"), Game.Show());
	}

	[Fact]
	public void TilesHoldOneTrapWhileSoldiersShare()
	{
		Battle();
		// 400 souls. The trap takes 5:1 for 50, and the Mud and Swordman drops on that tile place
		// nothing: 350 and one unit.
		GUIManager.GetInstance.AddSoul(300);
		Game.Drag("PunjiTraps", "5:1");
		Game.Drag("Mud", "5:1");
		Game.Drag("Swordman", "5:1");
		Assert.Contains(Text("Soul : 350"), Game.Show());
		Assert.Single(UnitManager.GetInstance.list_ofUnits);
		// Both soldiers share 6:2 for 50 + 80, leaving 220 and three units.
		Game.Drag("Swordman", "6:2");
		Game.Drag("Bowman", "6:2");
		// A card dropped on a button spends nothing and returns to its slot.
		Game.Drag("Mud", "pause_button");
		Assert.Contains(Text("Soul : 220"), Game.Show());
		Assert.Equal(3, UnitManager.GetInstance.list_ofUnits.Count);
		Assert.Equal(Vector3.zero, Card("Mud").transform.localPosition);
	}

	[Fact]
	public void ATrapStandsOnTheGridsLastColumn()
	{
		Battle();
		// The last column index is COLUMNS − 1; the trap stands there after 1 s, for 60 souls.
		Game.Drag("Mud", (OrthographicTilemapEngine.COLUMNS - 1) + ":1");
		EngineHost.Wait(1f);
		Assert.NotNull(Unit("Mud"));
		Assert.Contains(Text("Soul : 40"), Game.Show());
	}

	[Fact]
	public void ACardIsGreyBelowItsCostAndAtCostItPlaces()
	{
		Battle();
		Assert.Equal(Color.white, Card("Mud").sprite.color);
		Game.Drag("Swordman", "3:2");
		// With 50 souls left, the Mud card (60) is grey and PunjiTraps (50) is white.
		Assert.Equal(Color.grey, Card("Mud").sprite.color);
		Assert.Equal(Color.white, Card("PunjiTraps").sprite.color);
		// A grey card places and spends nothing, while the trap at exactly its cost places and
		// leaves 0.
		Game.Drag("Mud", "4:3");
		Assert.Null(Unit("Mud"));
		Assert.Contains(Text("Soul : 50"), Game.Show());
		Game.Drag("PunjiTraps", "4:3");
		Assert.NotNull(Unit("PunjiTraps"));
		Assert.Contains(Text("Soul : 0"), Game.Show());
	}

	[Fact]
	public void APlacedCardWaitsItsDelayBeforeItPlacesAgain()
	{
		Battle();
		// 200 souls.
		GUIManager.GetInstance.AddSoul(100);
		Game.Drag("Swordman", "3:1");
		EngineHost.Wait(2.2f);
		// 2.2 s after placing, the card is still grey, and a second drop places nothing.
		Assert.Equal(Color.grey, Card("Swordman").sprite.color);
		Game.Drag("Swordman", "3:3");
		Assert.Single(UnitManager.GetInstance.list_ofUnits);
		EngineHost.Wait(0.5f);
		// By 2.7 s the card is white again and places: 200 − 50 − 50 = 100.
		Assert.Equal(Color.white, Card("Swordman").sprite.color);
		Game.Drag("Swordman", "3:3");
		Assert.Equal(2, UnitManager.GetInstance.list_ofUnits.Count);
		Assert.Contains(Text("Soul : 100"), Game.Show());
	}

	[Fact]
	public void PotionsHealCappedRaiseTheDeadHealAllAndAddSouls()
	{
		Battle();
		// Five potions, each used from slot 1 as the list shrinks.
		SaveManager.GetInstance.itemDataDict = "[\"Herb_S\",\"Herb_L\",\"Resurrection_S\",\"Health_S\",\"Soul_S\"]";
		// The Paladin dies, so that it can be raised.
		Hero(2).stat.hp = 0;
		EngineHost.Wait(0.5f);
		Game.Tap("inventory_button");
		// A Small Herb on 350 hp stops at the Hunter's 400.
		Hero(0).stat.hp = 350;
		Hero(1).stat.hp = 100;
		Game.Tap("slot_1");
		Game.Tap("use_button");
		Assert.Equal(400, Hero(0).stat.hp);
		// Herb_L raises the Witch by 250: 100 → 350.
		Game.Tap("invRight_button");
		Game.Tap("slot_1");
		Game.Tap("use_button");
		Assert.Equal(350, Hero(1).stat.hp);
		Game.Tap("invRight_button");
		Game.Tap("slot_1");
		// Resurrection brings the dead Paladin back with 500 hp.
		Game.Tap("use_button");
		Assert.Equal(500, Hero(2).stat.hp);
		Assert.NotEqual(Base_CharacterBeh.CharacterState.Dead, Hero(2).characterStatus);
		// Health_S heals every hero, to 400, 500 and 800.
		Game.Tap("slot_1");
		Game.Tap("use_button");
		Assert.Equal(new[] { 400f, 500f, 800f }, new[] { Hero(0).stat.hp, Hero(1).stat.hp, Hero(2).stat.hp });
		Game.Tap("slot_1");
		// Soul_S adds 100 souls, 100 → 200, and the saved list ends empty.
		Game.Tap("use_button");
		Assert.Contains(Text("Soul : 200"), Game.Show());
		Assert.Equal("[]", PlayerPrefs.GetString("itemDataDict"));
		// Use with nothing left must log no error.
		Game.Tap("use_button");
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
