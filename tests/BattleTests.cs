/*
 * Drives whole battles through the game's own menus and checks them with xUnit asserts. Enter
 * writes a team into a fresh save and taps from the main menu into a battle. Each test then
 * advances the engine frame by frame or by waits, and checks positions, stats, shown HUD text and
 * saved PlayerPrefs values. The helpers read the scene by object name: tiles are named
 * "column:row", wave attackers "Mon" plus a number, and icons use the hero name with "_icon".
 * Every test calls Enter first, so each starts from Game.Start's fresh save and reset shared
 * tables rather than from the previous test's state. Most tests end by checking that the engine
 * logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Anim = Base_CharacterBeh.AnimationState;
using State = Base_CharacterBeh.CharacterState;

public class BattleTests
{
	/// <summary>From the menu into the battle with a saved team (and hero levels, or through an event).</summary>
	static void Enter(int level = 0, string heroLevels = null, string eventButton = null)
	{
		// Game.Start points PlayerPrefs at a new temp file and reloads the menu, so the save
		// fields set below start from defaults.
		Game.Start();
		SaveManager save = SaveManager.GetInstance;
		save.currentLevel = level;
		// 45 is the base that the victory test later adds the battle's exp to (45 + exp).
		save.remainEXP = 45;
		// Hero lists are JSON arrays of names, and their order fixes list_heroBeh's order: Hero(0)
		// is the Hunter, 1 the Witch, 2 the Paladin.
		save.teamData.selectedHeroes = "[\"Hunter\",\"Witch\",\"Paladin\"]";
		// The same two helpers are both selected and unlocked, so the Swordman and Mud cards are
		// on the HUD.
		save.teamData.selectedHelperList = save.teamData.unlockedHelperCard_List = "[\"Swordman\",\"Mud\"]";
		// Hero levels come as a JSON object of name to level; null is written as an empty string.
		save.teamData.allHeroesDataDict = heroLevels ?? "";
		save.Save();
		Game.Tap("play_button");
		// With an event, its button is reached through events_button and tapped in place of
		// sanctuary_island.
		if (eventButton != null)
			Game.Tap("events_button");
		Game.Tap(eventButton ?? "sanctuary_island");
		Game.Tap("EnterButton");
	}

	/// <summary>
	/// Steps one frame at a time until the level clock reaches the time, so it stops on the first
	/// frame at or past it; a time already passed runs no frame.
	/// </summary>
	static void WaitUntil(float timeSinceLevelLoad)
	{
		while (Time.timeSinceLevelLoad < timeSinceLevelLoad)
			EngineHost.Frame();
	}

	static HeroBeh Hero(int i) { return HeroesManager.Get_Instance.list_heroBeh[i]; }

	/// <summary>Wave 1's attacker on row i (0 top .. 4 bottom).</summary>
	static MonsterBeh Monster(int row) { return GameObject.Find("Mon" + 5 * row).GetComponent<MonsterBeh>(); }

	/// <summary>
	/// Only x changes, so the object keeps its row and depth.
	/// </summary>
	static void Place(Component c, float x) { c.transform.position = new Vector3(x, c.transform.position.y, c.transform.position.z); }

	static Color IconColor(string icon) { return GameObject.Find(icon).GetComponent<tk2dSprite>().color; }

	/// <summary>
	/// Counts lines of the shown scene that end in a space and the name, e.g. Count("Coin(Clone)")
	/// is the number of coins lying out; a name in mid-line is not counted.
	/// </summary>
	static int Count(string name) { return Game.Show().Split('\n').Count(l => l.EndsWith(" " + name)); }

	/// <summary>Seeds the dice so that the next Random.Range(0, 100), the coin roll, gives roll.</summary>
	static void NextRoll(int roll)
	{
		// Tries seeds 1, 2, 3 … and draws one Random.Range(0, 100) after each, until the draw
		// equals roll.
		int seed = 0;
		do Random.seed = ++seed; while (Random.Range(0, 100) != roll);
		// The check used up the matching draw, so the seed is set again to make the game's next
		// Range(0, 100) give roll once more.
		Random.seed = seed;
	}

	[Fact]
	public void EnteringBuildsTheGridSpawnsTheSavedHeroesAndStartsTheWavesOneSecondIn()
	{
		Enter(1, "{\"Hunter\":3,\"Witch\":2}");
		EngineHost.Wait(0.5f);
		// One WalkingTable object per tile of the grid.
		Assert.Equal(OrthographicTilemapEngine.COLUMNS * OrthographicTilemapEngine.ROWS, GameObject.FindGameObjectsWithTag("WalkingTable").Length);
		// Tile "9:4" is on the top row at y 2.35, and each row below sits 2.2 lower (0.15, -2.05,
		// -4.25, -6.45).
		Assert.Equal(2.35f, GameObject.Find("9:4").transform.position.y, 3);
		string shown = Game.Show();
		Assert.Contains("text: Lv : 3 / 30", shown);
		Assert.Contains("text: Lv : 2 / 30", shown);
		Assert.Equal(new[] { "Hunter", "Witch", "Paladin" }, HeroesManager.Get_Instance.list_heroBeh.Select(h => h.name));
		// The Witch stands on the middle row, y -2.05.
		Assert.Equal(-2.05f, Hero(1).transform.position.y);
		Assert.Equal(600f, Hero(0).stat.hp);
		Assert.Equal(620f, Hero(1).stat.maxHP);
		// The first hero starts selected (Active) and the others Idle.
		Assert.Equal(new[] { State.Active, State.Idle, State.Idle }, HeroesManager.Get_Instance.list_heroBeh.Select(h => h.characterStatus));
		Assert.Equal(-9.8f, GameObject.Find("WorldTree").transform.position.x);
		// The waves have not begun at 0.95 s but have by 1.05 s; on level 1 the counter then reads
		// 11, while event mode shows 1.
		WaitUntil(0.95f);
		Assert.Equal(0, WaveController.GetInstance.currentWave);
		WaitUntil(1.05f);
		Assert.Equal(11, WaveController.GetInstance.currentWave);
		// The run logged no engine error.
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void WavesSpawnMonstersByPatternThatWalkLeftAndHitTheTree()
	{
		Enter();
		// By 5.1 s, wave 1 has put one attacker on each of the five rows.
		WaitUntil(5.1f);
		Assert.Equal(5, WaveController.GetInstance.monsterBehList.Count);
		// Rows run top to bottom, so row 0 has tile y 4: TilePosY is 4 − row.
		float[] ys = { 2.35f, 0.15f, -2.05f, -4.25f, -6.45f }, hps = { 150, 400, 120, 150, 400 };
		for (int row = 0; row < 5; row++) {
			Assert.Equal(ys[row], Monster(row).transform.position.y);
			Assert.Equal(4 - row, Monster(row).TilePosY);
			Assert.Equal(hps[row], Monster(row).stat.hp);
		}
		float x = Monster(0).transform.position.x;
		EngineHost.Wait(1f);
		// The attacker walks left 1.5 per second, checked to one decimal.
		Assert.Equal(x - 1.5f, Monster(0).transform.position.x, 1);
		// An Orc (attack 40) by the tree, on a row without heroes, hits it through its defense 1.
		Place(Monster(1), -7.6f);
		// 1.4 s lets the Orc reach the tree and land a hit.
		EngineHost.Wait(1.4f);
		// By the numbers these tests assert, damage is attack divided by 1 + 0.06 × defense: 40 /
		// 1.06 ≈ 37.7 off 5000, and 50 / 1.12 for defense 2 further on.
		Assert.Equal(5000 - 40 / 1.06f, WorldTreeBeh.GetInstance.stat.hp, 0);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void EventModeBringsABossThatFightsAndCastsOnItsCooldown()
	{
		// The third argument takes the event path into the Halloween_Night battle.
		Enter(0, null, "Halloween_Night");
		WaitUntil(1.05f);
		// Event mode starts the wave counter at 1.
		Assert.Equal(1, WaveController.GetInstance.currentWave);
		WaitUntil(5.1f);
		BossBeh boss = WaveController.GetInstance.bossBehList.Single();
		// Checks the boss's maxHP, attack and defense together in one array.
		Assert.Equal(new[] { 2000f, 200f, 1f }, new[] { boss.stat.maxHP, boss.stat.attack, boss.stat.defense });
		Assert.Equal(-2.05f, boss.transform.position.y);
		// It walks in, hits the Witch on its row (200) and casts Fire of Death (300) 8 s after it came.
		while (boss.GetCurrentAction != "Skill") {
			// Fails once the level clock passes 14.5 s without a Skill action.
			Assert.True(Time.timeSinceLevelLoad < 14.5f);
			EngineHost.Frame();
		}
		// The cast must not come before 13 s.
		Assert.True(Time.timeSinceLevelLoad > 13f);
		// The Witch's 500 hp, less a hit of 200 and the cast of 300, each divided by 1.06: 500 −
		// 188.7 − 283.0 ≈ 28.3.
		Assert.Equal(500 - 200 / 1.06f - 300 / 1.06f, Hero(1).stat.hp, 0);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void HeroesAreSelectedWalkToATappedTileAndShootWhatIsInRange()
	{
		Enter();
		EngineHost.Wait(0.5f);
		// Tapping an icon selects its hero and turns the rest Idle.
		Game.Tap("Witch_icon");
		Assert.Equal(new[] { State.Idle, State.Active, State.Idle }, HeroesManager.Get_Instance.list_heroBeh.Select(h => h.characterStatus));
		// An unselected hero's icon is grey.
		Assert.Equal(Color.grey, IconColor("Hunter_icon"));
		// Tapping the hero's own object selects it too.
		Game.Tap("Paladin");
		Assert.Equal(new[] { State.Idle, State.Idle, State.Active }, HeroesManager.Get_Instance.list_heroBeh.Select(h => h.characterStatus));
		// The tap sends the selected Paladin to tile 3:0; 2.4 s later it stands on that tile, to
		// two decimals.
		Game.Tap("3:0");
		EngineHost.Wait(2.4f);
		Assert.Equal(0f, Vector3.Distance(GameObject.Find("3:0").transform.position, Hero(2).transform.position), 2);

		// An Orc (defense 2) in the Hunter's range 15: her arrow deals 50 when it arrives.
		WaitUntil(5.1f);
		MonsterBeh orc = Monster(1);
		Place(orc, 5f);
		Transform arrow = null;
		// Waits for the arrow to appear as a child of the Hunter, failing after 7 s.
		while (arrow == null) {
			Assert.True(Time.timeSinceLevelLoad < 7f);
			EngineHost.Frame();
			arrow = Hero(0).transform.Find("Arrow");
		}
		// Unity's bool test on a Transform turns false once the arrow is destroyed; until then the
		// Orc's hp must not move, so the damage lands on arrival.
		while (arrow) {
			Assert.Equal(400f, orc.stat.hp);
			EngineHost.Frame();
		}
		// 400 − 50 / 1.12 ≈ 355.4, checked to one decimal.
		Assert.Equal(400 - 50 / 1.12f, orc.stat.hp, 1);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void AKillGivesSoulsExpAKillAndACoinThatPaysGold()
	{
		Enter();
		WaitUntil(5.1f);
		// A roll of 0 makes the coin drop; rolls 0 to 5 do.
		NextRoll(0);
		// 1000 is more than any wave-1 hp (at most 400), so one call kills.
		Monster(0).ReceiveDamage(1000f);
		EngineHost.Frame();
		string shown = Game.Show();
		// For the kill, souls rise from 100 to 110 and Exp from 0 to 20.
		Assert.Contains("text: Soul : 110", shown);
		Assert.Contains("text: Exp : 20", shown);
		Assert.Equal(1, SaveManager.GetInstance.monsterKills);
		Assert.NotNull(GameObject.Find("VioletSoul(Clone)"));
		// The coin pays nothing at the tap: gold stays 0, then shows 10 a second later and is
		// saved in PlayerPrefs.
		Game.Tap("Coin(Clone)");
		Assert.Contains("text: Gold : 0", Game.Show());
		EngineHost.Wait(1f);
		Assert.Contains("text: Gold : 10", Game.Show());
		Assert.Equal(10, PlayerPrefs.GetInt("gold"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ADeadHeroIsRebornAfterItsTimeAndTheSpringHeals()
	{
		Enter(0, "{\"Hunter\":10}");
		EngineHost.Wait(1.5f);
		HeroBeh hunter = Hero(0);
		// Far above any hp, so the Hunter dies.
		hunter.ReceiveDamage(100000f);
		EngineHost.Frame();
		float died = Time.timeSinceLevelLoad;
		Assert.Equal(State.Dead, hunter.characterStatus);
		EngineHost.Wait(1.1f);
		// The dead hero's icon is grey and counts down, showing "40" 1.1 s into a 41 s wait.
		Assert.Equal(Color.grey, IconColor("Hunter_icon"));
		Assert.Equal("40", GameObject.Find("Hunter_icon/Cooldown").GetComponent<tk2dTextMesh>().text);
		// No object named Hunter is shown while the hero is dead.
		Assert.Equal(0, Count("Hunter"));
		// A dead hero cannot be selected.
		Game.Tap("Hunter_icon");
		Assert.Equal(State.Dead, hunter.characterStatus);
		// The spring (x -10..-6) where the heroes start adds 25 to the Paladin's regen 1.
		HeroBeh paladin = Hero(2);
		// After 372 damage, the Paladin on the spring heals 26 a second: 2 s gives +52, checked to
		// whole numbers.
		paladin.ReceiveDamage(372f);
		float hp = paladin.stat.hp;
		EngineHost.Wait(2f);
		Assert.Equal(hp + 2 * 26f, paladin.stat.hp, 0);
		// Selecting the Paladin and tapping 3:0 walks it off the spring, where only its own regen
		// of 1 per second remains: +2 in 2 s.
		Game.Tap("Paladin");
		Game.Tap("3:0");
		EngineHost.Wait(3f);
		paladin.ReceiveDamage(372f);
		hp = paladin.stat.hp;
		EngineHost.Wait(2f);
		Assert.Equal(hp + 2 * 1f, paladin.stat.hp, 1);
		// Level 10: 10 + 10 % of 10 + 30 = 41 seconds.
		WaitUntil(died + 40.8f);
		Assert.Equal(State.Dead, hunter.characterStatus);
		WaitUntil(died + 41.2f);
		// Reborn with 1300 hp at level 10, and the icon's countdown is gone.
		Assert.Equal(1300f, hunter.stat.hp);
		Assert.Null(GameObject.Find("Hunter_icon/Cooldown"));
		Game.Tap("Hunter_icon");
		// The reborn hero can be selected again.
		Assert.Equal(State.Active, hunter.characterStatus);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ABrokenTreeLosesTheBattleOnceAndLeadsBackToTheMap()
	{
		Enter();
		WaitUntil(5.1f);
		int broken = 0;
		WorldTreeBeh tree = WorldTreeBeh.GetInstance;
		// Counts each raise of the tree-broken event.
		tree.worldTreeBroken_event += (s, e) => broken++;
		// 6000 is more than the tree's 5000 hp.
		tree.ReceiveDamage(6000f);
		EngineHost.Wait(0.2f);
		Assert.Equal(1, broken);
		Assert.Contains("text: Defeat", Game.Show());
		float x = Monster(0).transform.position.x;
		// A further hit after the break must raise no second event, and the attackers stand still.
		tree.ReceiveDamage(100f);
		EngineHost.Wait(2f);
		Assert.Equal(1, broken);
		Assert.Equal(x, Monster(0).transform.position.x);
		// The lost button leads back to the map and opens no level: currentLevel stays 0.
		Game.Tap("lost_button");
		EngineHost.Wait(1f);
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.Equal(0, SaveManager.GetInstance.currentLevel);
	}

	[Fact]
	public void BeatingTheLevelsWavesWinsAndOpensTheNextLevel()
	{
		Enter();
		// Runs frames until the GUI reaches its end state, failing after 150 s.
		while (GUIManager.GetInstance.currentState != GUIManager.GUI_state.end) {
			Assert.True(Time.timeSinceLevelLoad < 150f);
			EngineHost.Frame();
		}
		int exp = GUIManager.GetInstance.exp_score;
		// Level 0's waves hold 30 attackers, and all of them are killed.
		Assert.Equal(30, SaveManager.GetInstance.monsterKills);
		Assert.Contains("text: Victory", Game.Show());
		// Winning saves the next level (1) and adds the battle's exp to the 45 left.
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal(45 + exp, PlayerPrefs.GetInt("remainEXP"));
		Game.Tap("won_button");
		EngineHost.Wait(1f);
		string shown = Game.Show();
		Assert.Contains("scene: WorldMap", shown);
		// The map shows the next level as 2, and the new exp total.
		Assert.Contains("text: 2\n", shown);
		Assert.Contains("text: " + (45 + exp) + " EXP", shown);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void FightersAttackOnlyWithinTheirRange()
	{
		Enter();
		WaitUntil(5.1f);
		// The Goblin (melee, range 2) on the Hunter's row, the Dark Archer (range 6) on the Witch's.
		MonsterBeh goblin = Monster(0), archer = Monster(2);
		// Each is placed a little ahead of where it stops: both still walk at 0.2 s, then attack
		// by 0.6 s, having moved about 0.5 left.
		Place(goblin, -4.9f);
		Place(archer, -0.9f);
		EngineHost.Wait(0.2f);
		Assert.Equal(new[] { Anim.walk, Anim.walk }, new[] { goblin.animState, archer.animState });
		EngineHost.Wait(0.4f);
		Assert.Equal(new[] { Anim.attack, Anim.attack }, new[] { goblin.animState, archer.animState });
		Assert.Equal(-5.4f, goblin.transform.position.x, 0.1f);
		Assert.Equal(-1.4f, archer.transform.position.x, 0.1f);
		// The Paladin (range 5) is 7.4 from the archer and does not attack; the Witch (10) does.
		Assert.Equal(Anim.idle, Hero(2).animState);
		Assert.Equal(Anim.attack, Hero(1).animState);
		// The archer's arrow hits the Witch for 25 when it arrives.
		bool arrow = false;
		// Frames run until the Witch's hp falls from 500, noting on the way whether the archer's
		// "nArrow" appeared; fails after 8 s.
		while (Hero(1).stat.hp == 500f) {
			Assert.True(Time.timeSinceLevelLoad < 8f);
			EngineHost.Frame();
			arrow |= GameObject.Find("nArrow") != null;
		}
		Assert.True(arrow);
		// 500 − 25 / 1.06 ≈ 476.4.
		Assert.Equal(500 - 25 / 1.06f, Hero(1).stat.hp, 0);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void TrapsTakeOnlyWalkersOfTheirRowAndAttackersWalkOverThem()
	{
		Enter();
		EngineHost.Wait(0.5f);
		// Mud costs 60, so souls go 100 → 40; it lands at x 10.2, on column 8.
		Game.Drag("Mud", "8:3");
		MonsterBeh mud = UnitManager.GetInstance.list_ofUnits.Single();
		Assert.Equal(10.2f, mud.transform.position.x, 3);
		Assert.Contains("text: Soul : 40", Game.Show());
		// The Goblin and the Dark Archer on the rows beside come within its range 3 first (10.2 s),
		// the Orc of its row at 11.8 s: only the Orc is slowed, and hits once a second keep it at half.
		WaitUntil(12.5f);
		MonsterBeh goblin = Monster(0), orc = Monster(1), archer = Monster(2);
		// At 12.5 s the goblin and the archer keep 1.5 and the Orc has 1; by 18.5 s the Orc is
		// down to 0.5.
		Assert.Equal(new[] { 1.5f, 1.5f, 1f }, new[] { goblin.stat.walkSpeed, archer.stat.walkSpeed, orc.stat.walkSpeed });
		// The trap's art faces the Orc: as it comes, then mirrored once it has passed.
		Transform art = mud.GetComponent<CharacterAnimationManager>().animation_data_obj.transform;
		// A positive x scale faces the art toward the coming Orc; the scale turns negative once
		// the Orc is past.
		Assert.True(art.localScale.x > 0);
		WaitUntil(18.5f);
		Assert.Equal(0.5f, orc.stat.walkSpeed);
		Assert.True(orc.transform.position.x < mud.transform.position.x);
		Assert.True(art.localScale.x < 0);
		// The trap's 500 hp is untouched: attackers walk over it without hitting it.
		Assert.Equal(500f, mud.stat.hp);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void OverlappingHoldsAndSlowsLastUntilTheLastEnds()
	{
		Enter();
		WaitUntil(5.1f);
		MonsterBeh orc = Monster(1);
		// The Orc's unslowed speed, kept for comparison.
		float speed = orc.stat.walkSpeed;
		// A stun and a slow at time 0; by the timings checked, the last argument is a 2 s length.
		orc.BridgeEffect(Base_CharacterBeh.CharacterEffectState.stunning, 0, 1, 2f);
		orc.BridgeEffect(Base_CharacterBeh.CharacterEffectState.slow, 0, 1, 2f);
		EngineHost.Wait(1f);
		// A freeze and a second slow from 1 s, lasting to 3 s.
		orc.BridgeEffect(Base_CharacterBeh.CharacterEffectState.freezing, 0, 1, 2f);
		orc.BridgeEffect(Base_CharacterBeh.CharacterEffectState.slow, 0, 1, 2f);
		// At 2.5 s the first pair has run out but the second still holds: the Orc is still
		// disabled and at half speed.
		EngineHost.Wait(1.5f);
		Assert.False(orc.enabled);
		Assert.Equal(speed / 2, orc.stat.walkSpeed);
		// At 3.5 s both have ended and the speed is restored exactly.
		EngineHost.Wait(1f);
		Assert.True(orc.enabled);
		Assert.Equal(speed, orc.stat.walkSpeed);
	}

	[Fact]
	public void DeathRewardsDependOnWhoDied()
	{
		Enter(0, null, "Halloween_Night");
		WaitUntil(5.1f);
		// The coin falls on a roll of 0..5 in 100.
		NextRoll(6);
		// A roll of 6 drops no coin and then a roll of 5 does, so one coin lies out.
		Monster(0).ReceiveDamage(1000f);
		EngineHost.Frame();
		NextRoll(5);
		Monster(1).ReceiveDamage(1000f);
		EngineHost.Frame();
		Assert.Equal(1, Count("Coin(Clone)"));
		// A boss gives its 300 souls and 1000 EXP.
		WaveController.GetInstance.bossBehList.Single().ReceiveDamage(100000f);
		EngineHost.Frame();
		// The killed boss leaves the boss list.
		Assert.Empty(WaveController.GetInstance.bossBehList);
		Assert.Contains("text: Soul : 430", Game.Show());
		Assert.Contains("text: Exp : 1060", Game.Show());
		// The boss counts as a kill too: three in all.
		Assert.Equal(3, SaveManager.GetInstance.monsterKills);
		// A unit's death gives nothing.
		Game.Drag("Swordman", "1:3");
		// The Swordman's 50 souls took 430 to 380; its death returns none and adds no kill.
		UnitManager.GetInstance.list_ofUnits.Single().ReceiveDamage(100000f);
		// 1.2 s lets the unit's removal finish.
		EngineHost.Wait(1.2f);
		Assert.Empty(UnitManager.GetInstance.list_ofUnits);
		Assert.Contains("text: Soul : 380", Game.Show());
		Assert.Equal(3, SaveManager.GetInstance.monsterKills);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
