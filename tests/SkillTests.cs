/*
 * Builds a battle with no waves, places still goblins, helper units and bosses at known rows and x
 * positions, then casts skills and compares hit points, effect children and states. Goblin, Unit
 * and Boss each run a frame or two so the spawning coroutine finishes before the newest object is
 * taken. Still then pins that object by zeroing its walk speed and attack. xUnit builds one
 * instance per test, so Dispose runs after every test and fails it if the engine logged an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Base_CharacterBeh;
using Object = UnityEngine.Object;

/// <summary>The heroes' skills through the Skill_0 / Skill_1 buttons, and the bosses' casts.</summary>
public class SkillTests : IDisposable
{
	public void Dispose() { Assert.Equal(0, EngineHost.ErrorCount); }

	// The battle from the menu without its waves; the heroes' own attacks do no harm, so only skills hurt.
	static List<HeroBeh> Battle(string heroes = "[\"Hunter\",\"Witch\",\"Paladin\"]")
	{
		Game.StartBattle(0, heroes);
		EngineHost.Wait(0.6f);
		// Destroying every WaveBeh stops further spawns, so only monsters placed by the test are
		// on the field.
		foreach (WaveBeh wave in Object.FindObjectsOfType<WaveBeh>())
			Object.Destroy(wave.gameObject);
		foreach (HeroBeh hero in HeroesManager.Get_Instance.list_heroBeh) {
			hero.stat.attack = 0;
			// Zero attack with a near-zero attack speed keeps ordinary attacks from moving any
			// checked hit points.
			hero.stat.attackSpeed = 0.001f;
		}
		// One frame lets the destroyed waves and changed stats take effect before the list is
		// returned.
		EngineHost.Frame();
		return HeroesManager.Get_Instance.list_heroBeh;
	}

	// A still, harmless goblin of 2000 HP that a wave spawns on a grid row (4 top, 0 bottom), set at x.
	static MonsterBeh Goblin(int row, float x)
	{
		WaveBeh wave = new GameObject("TestWave").AddComponent<WaveBeh>();
		wave.InitDelay = 0;
		// Row 4 passes 0 to CreateMonster and row 0 passes 4, so the wave's index runs opposite to
		// the test's rows.
		wave.StartCoroutine(wave.CreateMonster(1, 4 - row, 0));
		EngineHost.RunFrames(2);
		// FindLast with an always-true test takes the most recently added monster, which is the
		// one just spawned.
		return Still(WaveController.GetInstance.monsterBehList.FindLast(m => true), x, 2000);
	}

	static T Still<T>(T who, float x, float hp = 0) where T : Base_CharacterBeh
	{
		// Only x moves; y and z keep the row the spawner chose.
		who.transform.position = new Vector3(x, who.transform.position.y, who.transform.position.z);
		who.stat.walkSpeed = who.stat.attack = 0;
		// A positive hp sets both maxHP and current hp. An hp of 0 keeps the spawned values.
		if (hp > 0)
			who.stat.maxHP = who.stat.hp = hp;
		return who;
	}

	// A helper unit that the UnitManager places on a row, set at x.
	static MonsterBeh Unit(string name, int row, float x)
	{
		UnitManager units = UnitManager.GetInstance;
		Vector3 at = OrthographicTilemapEngine.TilePosition(0, row);
		// BarrierSpikes is a trap, so it goes through the trap path with an empty TileArea. Any
		// other name makes a normal unit.
		units.StartCoroutine(name == UnitManager.BarrierSpikes ? units.CreateTrapOnWalkableArea(name, at, new TileArea())
			: units.CreateUnitOnWalkableArea(name, at));
		EngineHost.RunFrames(2);
		return Still(units.list_ofUnits.FindLast(u => true), x);
	}

	// The boss of a level as the wave controller makes it (0 Barphomet, 1 Drider, 2 Asmodius) on row 2, set at x; it never attacks.
	static BossBeh Boss(int level, float x)
	{
		WaveController waves = WaveController.GetInstance;
		// CreateBoss is non-public, so it is found by reflection and its enumerator is started on
		// the controller, with the level and 0 as arguments.
		waves.StartCoroutine((IEnumerator)typeof(WaveController).GetMethod("CreateBoss", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(waves, new object[] { level, 0f }));
		EngineHost.Frame();
		// The first entry of bossBehList is taken, so each test makes one boss at most.
		BossBeh boss = Still(waves.bossBehList[0], x);
		// A range of 0 keeps the boss from attacking, so only its skill changes hit points.
		boss.stat.range = 0;
		return boss;
	}

	static void WaitUntil(Func<bool> done, float seconds)
	{
		// Steps one frame at a time until done holds or the given seconds of frame time pass, then
		// fails if done still does not hold.
		for (float t = 0; t < seconds && !done(); t += EngineHost.FrameTime)
			EngineHost.Frame();
		Assert.True(done());
	}

	/// <summary>
	/// Returns hit points in argument order, so one array comparison checks several characters.
	/// </summary>
	static float[] HP(params Base_CharacterBeh[] all) { return Array.ConvertAll(all, c => c.stat.hp); }

	// The hp right after a hit, with at most one point of regeneration on top.
	static void Near(float expected, Base_CharacterBeh c) { Assert.InRange(c.stat.hp, expected - 0.01f, expected + 1f); }

	static tk2dSprite Icon(string name) { return GameObject.Find(name).GetComponent<tk2dSprite>(); }

	// The shown cooldown text (a bare number), or "".
	static string Countdown() { return Regex.Match(Game.Show(), @"text: (\d+)\n").Groups[1].Value; }

	/// <summary>
	/// Unity names instantiated copies with a "(Clone)" suffix, so an effect spawned under a
	/// character is found by that name.
	/// </summary>
	static Transform Effect(Component on, string name) { return on.transform.Find(name + "(Clone)"); }

	[Fact]
	public void ASkillButtonCastsTheActiveHerosSkillThenCoolsDown()
	{
		Battle();
		MonsterBeh goblin = Goblin(2, 0);
		Game.Tap("Skill_1");
		// Casting greys the icon and starts the counter at 8.
		Assert.Equal(Color.grey, Icon("Skill_1").color);
		Assert.Equal("8", Countdown());
		Assert.Null(GameObject.Find("ThunderStorm_timerObj"));
		EngineHost.Wait(1f);
		// One cast takes 300: 2000 - 300 = 1700.
		Assert.Equal(1700, goblin.stat.hp);
		Game.Tap("pause_button");
		EngineHost.Wait(3f);
		Game.Tap("resume_button");
		// Three paused seconds still leave 7, so the cooldown does not run while paused.
		Assert.Equal("7", Countdown());
		EngineHost.Wait(2f);
		Game.Tap("Skill_1");
		EngineHost.Wait(1.2f);
		// A tap during the cooldown casts nothing, and only one CountingTimeBeh exists.
		Assert.Equal(1700, goblin.stat.hp);
		Assert.Single(Object.FindObjectsOfType<CountingTimeBeh>());
		EngineHost.Wait(4f);
		Assert.Empty(Countdown());
		// After about eight unpaused seconds the counter is gone and the icon is white. A new cast
		// takes another 300.
		Assert.Equal(Color.white, Icon("Skill_1").color);
		Game.Tap("Skill_1");
		EngineHost.Wait(1.1f);
		Assert.Equal(1400, goblin.stat.hp);
	}

	[Fact]
	public void SelectingAnotherHeroShowsItsSkillIconsAndCooldown()
	{
		Battle();
		// The Hunter is active first, so this starts the Hunter's Skill_0 cooldown.
		Game.Tap("Skill_0");
		EngineHost.Wait(3f);
		Game.Tap("Witch");
		Assert.Equal("Meteor", Icon("Skill_0").CurrentSprite.name);
		// The Witch's own Skill_0 is ready, so it shows a white icon and no counter.
		Assert.Equal(Color.white, Icon("Skill_0").color);
		Assert.Empty(Countdown());
		Game.Tap("Skill_0");
		Game.Tap("Hunter");
		Assert.Equal("ChargeArrow", Icon("Skill_0").CurrentSprite.name);
		Assert.Equal(Color.grey, Icon("Skill_0").color);
		// The Hunter's cooldown kept running while the Witch was shown: 3 seconds gone leaves 12
		// of 15.
		Assert.Equal("12", Countdown());
		Game.Tap("Witch");
		EngineHost.Wait(12f);
		Assert.Equal(Color.grey, Icon("Skill_0").color);
		// Twelve seconds later the Witch's meteor shows 3 left, and the Hunter's 3 + 12 = 15
		// seconds are up.
		Assert.Equal("3", Countdown());
		Game.Tap("Hunter");
		Assert.Equal(Color.white, Icon("Skill_0").color);
		Assert.Empty(Countdown());
	}

	[Fact]
	public void PaladinStunsWithinRangeWhenTheEffectEndsAndFreezesTheRowAhead()
	{
		HeroBeh paladin = Battle("[\"Paladin\",\"Hunter\",\"Bishop\"]")[0];
		MonsterBeh near = Goblin(4, -3), below = Goblin(3, -4), far = Goblin(4, -2);
		Game.Tap("Skill_0");
		Assert.NotNull(Effect(paladin, "Stuning_AnimSprite"));
		Assert.Equal(2000, near.stat.hp);
		EngineHost.Wait(0.5f);
		Assert.Null(Effect(paladin, "Stuning_AnimSprite"));
		// The stun lands when the effect ends 0.5 s later, taking 300 from near and from below.
		// Far stays out of reach.
		Assert.Equal(new float[] { 1700, 1700, 2000 }, HP(near, below, far));
		Assert.Equal(CharacterEffectState.stunning, near.currentEffectStatus);
		// A stunned monster has its behaviour component disabled.
		Assert.False(near.enabled);
		MonsterBeh ahead = Goblin(4, 8), behind = Goblin(4, -9), aside = Goblin(3, 8);
		Game.Tap("Skill_1");
		Assert.NotNull(paladin.transform.Find("IceFreezing"));
		// The freeze reaches only the monster ahead in the paladin's row. Those behind or in
		// another row stay unaffected.
		Assert.Equal(new[] { CharacterEffectState.freezing, CharacterEffectState.none, CharacterEffectState.none },
			new[] { ahead.currentEffectStatus, behind.currentEffectStatus, aside.currentEffectStatus });
		EngineHost.Wait(3f);
		Assert.Null(paladin.transform.Find("IceFreezing"));
	}

	[Fact]
	public void HunterChargesAnArrowAlongTheRowAndShowersArrowsAheadWithin15()
	{
		HeroBeh hunter = Battle()[0];
		MonsterBeh ahead = Goblin(4, 5), behind = Goblin(4, -9.5f), aside = Goblin(3, 5), far = Goblin(4, 8.5f);
		Game.Tap("Skill_0");
		Assert.NotNull(Effect(hunter, "magic ring"));
		EngineHost.Wait(0.7f);
		// At 0.7 s the charged arrow has not landed. By 1 s, ahead and far in the same row lose
		// 600 each, while behind and aside do not.
		Assert.Equal(2000, ahead.stat.hp);
		EngineHost.Wait(0.3f);
		Assert.Equal(new float[] { 1400, 2000, 2000, 1400 }, HP(ahead, behind, aside, far));
		Game.Tap("Skill_1");
		EngineHost.Wait(1f);
		// The arrow shower takes 300 from ahead and aside, but not from far at 8.5 or from behind.
		Assert.Equal(new float[] { 1100, 2000, 1700, 1400 }, HP(ahead, behind, aside, far));
		Assert.Null(Effect(hunter, "magic ring"));
	}

	[Fact]
	public void BishopHealsTheLivingUpToMaxAndShieldsThemForEightSeconds()
	{
		var heroes = Battle("[\"Bishop\",\"Paladin\",\"Hunter\"]");
		HeroBeh bishop = heroes[0], paladin = heroes[1], hunter = heroes[2];
		hunter.stat.hp = 0;
		bishop.stat.hp = 450;
		paladin.stat.hp = 500;
		EngineHost.Frame();
		float before = paladin.stat.hp;
		Game.Tap("Skill_0");
		// The paladin gains 300, allowing a few points of regeneration. The bishop's 450 + 300 is
		// capped at 600, and the dead hunter stays at 0 without an effect.
		Assert.InRange(paladin.stat.hp - before, 300, 306);
		Assert.Equal(new float[] { 600, 0 }, HP(bishop, hunter));
		Assert.NotNull(Effect(paladin, "AllHealEffect"));
		Assert.Null(Effect(hunter, "AllHealEffect"));
		EngineHost.Wait(2f);
		Assert.Null(Effect(paladin, "AllHealEffect"));
		before = paladin.stat.hp;
		Game.Tap("Skill_1");
		// The shield cast also heals 100.
		Assert.InRange(paladin.stat.hp - before, 100, 106);
		// Living heroes gain 5 defense; the dead hunter stays at 1.
		Assert.Equal(new[] { 8f, 9f, 1f }, new[] { bishop.stat.defense, paladin.stat.defense, hunter.stat.defense });
		EngineHost.Wait(7.7f);
		Assert.Equal(8f, bishop.stat.defense);
		Assert.NotNull(Effect(bishop, "ProtectionRing"));
		EngineHost.Wait(0.3f);
		// After eight seconds the 5 points are removed (8 to 3, 9 to 4), along with the ring.
		Assert.Equal(new[] { 3f, 4f }, new[] { bishop.stat.defense, paladin.stat.defense });
		Assert.Null(Effect(bishop, "ProtectionRing"));
	}

	[Fact]
	public void SaberDashesAlongTheRowFromWhereSheStoodAndStrikesTenTimesAround()
	{
		HeroBeh saber = Battle("[\"Saber\",\"Hunter\",\"Bishop\"]")[0];
		Game.Tap("1:4");
		// Tapping "1:4" walks Saber to a tile first, and the wait lets her arrive.
		EngineHost.Wait(0.6f);
		MonsterBeh behind = Goblin(4, -9.5f), ahead = Goblin(4, -3), beyond = Goblin(4, 15), aside = Goblin(3, 12.5f);
		Game.Tap("Skill_0");
		Assert.NotNull(Effect(saber, "SlashEffect_AnimSprite"));
		EngineHost.Wait(0.5f);
		// The dash ends at x 11.75 and takes 500 from ahead and beyond in her row. Behind and
		// aside are untouched.
		Assert.Equal(11.75f, saber.transform.position.x, 2);
		Assert.Null(Effect(saber, "SlashEffect_AnimSprite"));
		Assert.Equal(new float[] { 2000, 1500, 1500, 2000 }, HP(behind, ahead, beyond, aside));
		saber.stat.attack = 100;
		Game.Tap("Skill_1");
		EngineHost.Wait(1.7f);
		float[] before = HP(beyond, aside);
		EngineHost.Wait(0.2f);
		// With attack 100, the 1.7 to 1.9 s window takes 1000 from beyond and aside near her end
		// point. Ahead, back at -3, keeps 1500.
		Assert.Equal(new[] { before[0] - 1000, before[1] - 1000, 1500 }, HP(beyond, aside, ahead));
	}

	[Fact]
	public void WitchsMeteorHitsWithin8AndHerStormWithin10WithLightningOnEach()
	{
		HeroBeh witch = Battle("[\"Witch\",\"Hunter\",\"Paladin\"]")[0];
		MonsterBeh a = Goblin(4, 0), b = Goblin(2, -1.5f), c = Goblin(2, -0.5f), d = Goblin(4, 2.2f), e = Goblin(4, 2.8f);
		Game.Tap("Skill_0");
		// The meteor takes 450 from a and b; c, d and e are outside it.
		Assert.Equal(new float[] { 1550, 1550, 2000, 2000, 2000 }, HP(a, b, c, d, e));
		Game.Tap("Skill_1");
		Assert.NotNull(Effect(witch, "ThunderStorm"));
		// The storm takes 300 from a through d. e at 2.8 stays outside, so d gets a lightning
		// child and e does not.
		Assert.Equal(new float[] { 1250, 1250, 1700, 1700, 2000 }, HP(a, b, c, d, e));
		Assert.NotNull(Effect(d, "Lighting_AnimSprite"));
		Assert.Null(Effect(e, "Lighting_AnimSprite"));
		EngineHost.Wait(1.5f);
		Assert.Null(Effect(d, "Lighting_AnimSprite"));
	}

	[Fact]
	public void SkillSoundsPlayOnlyWithEffectsOn()
	{
		Battle();
		// OneShotCount counts one-shot sounds, so differences show how many skill casts played a
		// sound.
		int sounds = AudioSource.OneShotCount;
		Game.Tap("Skill_1");
		Assert.Equal(sounds + 1, AudioSource.OneShotCount);
		BattleStage stage = Object.FindObjectOfType<BattleStage>();
		// With effects off, the next casts stay silent even across hero switches. Once they are
		// back on, the paladin's two casts add two.
		stage.SetToggleEffectsAudio();
		Game.Tap("Skill_0");
		EngineHost.Wait(1.1f);
		Game.Tap("Witch");
		Game.Tap("Skill_0");
		Game.Tap("Skill_1");
		Assert.Equal(sounds + 1, AudioSource.OneShotCount);
		stage.SetToggleEffectsAudio();
		Game.Tap("Paladin");
		Game.Tap("Skill_0");
		Game.Tap("Skill_1");
		Assert.Equal(sounds + 3, AudioSource.OneShotCount);
	}

	[Fact]
	public void BarphometsFireBurnsUnitsAndHeroesInItsRowToItsLeft()
	{
		var heroes = Battle();
		BossBeh boss = Boss(0, 0);
		MonsterBeh left = Unit("Swordman", 2, -5), aside = Unit("Swordman", 3, -5), right = Unit("BarrierSpikes", 2, 3);
		// Barphomet's fire starts between 7.8 s and 8.1 s after it appears.
		EngineHost.Wait(7.8f);
		Assert.NotEqual("Skill", boss.GetCurrentAction);
		WaitUntil(() => boss.GetCurrentAction == "Skill", 0.3f);
		Assert.NotNull(Effect(boss, "FireOfDeath_AnimSprite"));
		// The left unit and heroes[1] in row 2 lose 300, each divided by its own factor. Aside in
		// row 3, the spikes to the right and the other heroes keep full hit points.
		Near(500 - 300 / 1.09f, left);
		Near(500 - 300 / 1.06f, heroes[1]);
		Assert.Equal(new float[] { 500, 2000, 400, 1000 }, HP(aside, right, heroes[0], heroes[2]));
	}

	[Fact]
	public void DridersPoisonWindHurtsEveryUnitAndHero()
	{
		var heroes = Battle();
		BossBeh boss = Boss(1, 5);
		MonsterBeh soldier = Unit("Swordman", 0, -5), wall = Unit("BarrierSpikes", 4, 8);
		// Within 10.2 s the poison wind takes 100 from every unit and hero, each divided by its
		// own factor.
		WaitUntil(() => boss.GetCurrentAction == "Skill", 10.2f);
		Near(500 - 100 / 1.09f, soldier);
		Near(2000 - 100 / 1.24f, wall);
		Near(400 - 100 / 1.06f, heroes[0]);
		Near(500 - 100 / 1.06f, heroes[1]);
		Near(1000 - 100 / 1.24f, heroes[2]);
		Assert.NotNull(Effect(wall, "PoisonWind_AnimSprite"));
		EngineHost.Wait(0.6f);
		// The wind effect is gone 0.6 s later.
		Assert.Null(Effect(wall, "PoisonWind_AnimSprite"));
	}

	[Fact]
	public void AsmodiusSlidesLeftThenBeamsAndStunsItsRowAndTheRowsBesideAndHitsEveryWall()
	{
		var heroes = Battle();
		BossBeh boss = Boss(2, 5);
		MonsterBeh beside = Unit("Swordman", 3, -6), above = Unit("Swordman", 4, -6), passed = Unit("Swordman", 2, 0), wall = Unit("BarrierSpikes", 0, 6);
		WaitUntil(() => boss.GetCurrentAction == "Skill", 12.2f);
		WaitUntil(() => beside.stat.hp < 500, 1.1f);
		// Before the beam, the boss has slid left to between -3.4 and -3.
		Assert.InRange(boss.transform.position.x, -3.4f, -3f);
		Near(500 - 400 / 1.09f, beside);
		Near(500 - 400 / 1.06f, heroes[1]);
		Near(2000 - 800 / 1.24f, wall);
		// Beside in row 3 and heroes[1] lose 400 scaled, and the wall in row 0 loses 800 scaled.
		// Above in row 4, passed at x 0 in row 2 and the other heroes keep full hit points. Beside
		// and heroes[1] end stunned.
		Assert.Equal(new float[] { 500, 500, 400, 1000 }, HP(above, passed, heroes[0], heroes[2]));
		Assert.Equal(CharacterEffectState.stunning, beside.currentEffectStatus);
		Assert.False(heroes[1].enabled);
	}

	[Fact]
	public void RowSkillsFollowTheHerosFacingAndHitBossesToo()
	{
		HeroBeh hunter = Battle()[0];
		// Walking to tile "5:4" for 3.7 s leaves the hunter facing left.
		Game.Tap("5:4");
		EngineHost.Wait(3.7f);
		MonsterBeh behind = Goblin(4, -2), ahead = Goblin(4, 8);
		BossBeh boss = Boss(0, -4);
		EngineHost.Frame();
		Assert.Equal(HeroBeh.FlipState.isLeft, hunter.flipState);
		Game.Tap("Skill_0");
		EngineHost.Wait(1f);
		// Facing left, the charged arrow hits behind at -2 but not ahead at 8, and the boss keeps
		// 2000.
		Assert.Equal(new float[] { 1400, 2000, 2000 }, HP(behind, ahead, boss));
		Game.Tap("Skill_1");
		EngineHost.Wait(1f);
		Assert.Equal(new float[] { 1100, 2000 }, HP(behind, ahead));
		// The shower then hits behind and the boss (scaled for the boss), but not ahead.
		Near(2000 - 300 / 1.06f, boss);
	}
}
