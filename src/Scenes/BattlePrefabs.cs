/*
 * Registers builder functions with Resources under the prefab paths that the battle code loads, so
 * each object is assembled in code when it is requested. Heroes, units, attackers and bosses share
 * Character, which adds the behaviour and a Spine animation child. Clips then fills every
 * AudioClip field of the added scripts with an empty clip. Each boss gets a one-skill SkillAbility
 * built from the arguments of its Boss call.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The prefabs that the battle loads: heroes, units, attackers, bosses, the world tree, the coin,
/// the HUD cards, effects and projectiles (blank art, Spine characters).
/// </summary>
public static class BattlePrefabs
{
	public static void Register()
	{
		Hero<PaladinSkill>(HeroesManager.Paladin);
		Hero<HunterSkill>(HeroesManager.Hunter);
		Hero<BishopSkill>(HeroesManager.Bishop);
		Hero<SaberSkill>(HeroesManager.Saber);
		Hero<WitchSkill>(HeroesManager.Witch);
		foreach (string unit in UnitManager.AllUnitName_List)
			Prefab("Prototypes/Units/" + unit, () => {
				GameObject obj = Character(unit, typeof(MonsterBeh));
				obj.GetComponent<MonsterBeh>().tileArea = new TileArea();
				return obj;
			});
		foreach (string path in PathManager.PATH_MONSTERS_DICT.Values)
			Prefab(path, () => Character("Monster", typeof(MonsterBeh)));
		// Only the first three boss paths are registered here; the fourth entry repeats the
		// Asmodius path, so it resolves to the same builder.
		Boss<BarphometSkill>(PathManager.PATH_BOSSES[0], "FireOfDeath", 300, 8f);
		Boss<DriderSkill>(PathManager.PATH_BOSSES[1], "PoisonWind", 100, 10f);
		Boss<AsmodiusSkill>(PathManager.PATH_BOSSES[2], "ChargingBeam", 400, 12f);

		Prefab("Stages/WorldTree", () => SceneKit.Obj("WorldTree", (Transform)null).AddComponent<WorldTreeBeh>().gameObject);
		Prefab("Stages/Coin", () => {
			tk2dSprite coin = SceneKit.Sprite("Coin", null);
			SceneKit.Box(coin.gameObject, 1f, 1f);
			Clips(coin.gameObject.AddComponent<CoinBeh>());
			return coin.gameObject;
		});
		Prefab("Prototypes/GUI/Support_card", () => Card<SupportCard>("Support_card"));
		Prefab("Prototypes/GUI/Shovel_card", () => Card<ShovelCard>("Shovel_card"));

		foreach (string name in new[] { "VioletSoul", "RebornEffect", "RegenParticle", "AllHealEffect", "ProtectionRing",
			"Meteor", "ThunderStorm", "magic ring", "IceFreezing", "BigArrow" })
			Prefab("ParticleFX/" + name, () => SceneKit.Sprite(name, null).gameObject);
		Prefab("ParticleFX/ArrowShower", () => {
			GameObject obj = SceneKit.Obj("ArrowShower", (Transform)null);
			obj.AddComponent<ParticleEmitter>();
			return obj;
		});
		Bullet<ArrowBeh>("Arrow");
		Bullet<ArrowBeh>("nArrow");
		Bullet<BulletBeh>("BlueMagic");
		Bullet<BulletBeh>("GreenBullet");

		foreach (string name in new[] { "Stuning", "SlashEffect", "PoisonWind", "FireOfDeath", "ChargingBeam", "Lighting" })
			Prefab("EffectSpriteAnim/" + name + "_AnimSprite", () => {
				tk2dSprite sprite = SceneKit.Sprite(name + "_AnimSprite", null);
				// The code plays the beam itself and times the lightning; the others play on their own.
				if (name != "Lighting")
					sprite.gameObject.AddComponent<tk2dSpriteAnimator>().playAutomatically = name != "ChargingBeam";
				return sprite.gameObject;
			});
	}

	static void Prefab(string path, Func<GameObject> build)
	{
		Resources.Register(path, build);
	}

	/// <summary>A fighter: its behaviour and a CharacterAnimationManager over a Spine "animation_data" child.</summary>
	static GameObject Character(string name, Type behaviour)
	{
		GameObject obj = SceneKit.Obj(name, (Transform)null);
		GameObject data = SceneKit.Obj("animation_data", obj);
		data.AddComponent<MeshRenderer>();
		CharacterAnimationManager animation = obj.AddComponent<CharacterAnimationManager>();
		animation.animation_data_obj = data;
		animation.spineAnim = data.AddComponent<SkeletonAnimation>();
		// Clips runs on the behaviour instance just added, so that instance's clip fields get
		// filled.
		Clips(obj.AddComponent(behaviour));
		return obj;
	}

	static void Hero<T>(string name) where T : HeroSkillManager
	{
		Prefab("Prototypes/Characters/" + name, () => {
			GameObject hero = Character(name, typeof(HeroBeh));
			hero.tag = "Hero";
			// A 2 by 3 box with its centre raised 1.5, so it spans y 0 to 3 upward from the hero's
			// origin.
			SceneKit.Box(hero, 2f, 3f).center = new Vector3(0, 1.5f, 0);
			T skill = hero.AddComponent<T>();
			Clips(skill);
			HunterSkill hunter = skill as HunterSkill;
			if (hunter != null)
				hunter.bigArrow = Resources.Load("ParticleFX/BigArrow") as GameObject;
			return hero;
		});
	}

	static void Boss<T>(string path, string skill, int damage, float cooldown) where T : BossSkillManager
	{
		Prefab(path, () => {
			// Names the boss after the path's last segment: "Prototypes/Bosses/Drider" gives
			// "Drider".
			GameObject boss = Character(path.Substring(path.LastIndexOf('/') + 1), typeof(BossBeh));
			T skillManager = boss.AddComponent<T>();
			// One skill, so each array has one element; abilityTypes holds the enum's default
			// value.
			skillManager.skillAbility = new SkillAbility {
				skills_name = new[] { skill },
				skills_damage = new[] { damage },
				cooldown = new[] { cooldown },
				abilityTypes = new SkillAbility.AbilityType[1]
			};
			Clips(skillManager);
			return boss;
		});
	}

	static GameObject Card<T>(string name) where T : DragableObject
	{
		tk2dSprite sprite = SceneKit.Sprite(name, null);
		SceneKit.Box(sprite.gameObject, 2f, 2f);
		sprite.gameObject.AddComponent<T>().sprite = sprite;
		return sprite.gameObject;
	}

	static void Bullet<T>(string name) where T : BulletBeh
	{
		// Bullets are plain sprites carrying ArrowBeh or BulletBeh, registered under ParticleFX
		// like the effects.
		Prefab("ParticleFX/" + name, () => SceneKit.Sprite(name, null).gameObject.AddComponent<T>().gameObject);
	}

	/// <summary>An empty clip in each AudioClip field, as the inspector would hold.</summary>
	static void Clips(Component component)
	{
		// Returns the fields declared on the concrete type plus inherited public and protected
		// ones; private fields of base classes are not returned. Each AudioClip field gets an
		// empty clip named after the field.
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			if (field.FieldType == typeof(AudioClip))
				field.SetValue(component, SceneKit.EmptyClip(field.Name));
	}
}
