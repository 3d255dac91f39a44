/*
 * Builds the world map's manual book under a given parent and fills each ManualManager field that
 * Build sets. The book has tab and back buttons, a cards container, and a profile with stats and
 * skill, level-up and evolve buttons. Two popups, the skill window and the level-up window, are
 * built with their contents and then hidden.
 */
using UnityEngine;

/// <summary>The world map's manual book.</summary>
public static class ManualUI
{
	/// <summary>Returns manualUI_anchor ("ManualUI_anchor", with ManualManager): active, so that ManualManager loads the saved levels at once, waiting above the view at (0, 25, -25) until manual_button opens it.</summary>
	public static GameObject Build(Transform parent)
	{
		GameObject anchor = SceneKit.Obj("ManualUI_anchor", parent);
		// Set in world space after parenting, so the parent's position does not offset it.
		anchor.transform.position = new Vector3(0, 25, -25);
		ManualManager m = anchor.AddComponent<ManualManager>();
		Transform t = anchor.transform;
		// Both collections sit on the anchor object itself, as two separate components.
		m.heroCardSpriteCollData = anchor.AddComponent<tk2dSpriteCollectionData>();
		m.helperCardSpriteCollData = anchor.AddComponent<tk2dSpriteCollectionData>();
		m.hero_button = SceneKit.Button("hero_button", t, -5, 8.5f);
		m.support_button = SceneKit.Button("support_button", t, -2.5f, 8.5f);
		m.back_button = SceneKit.Button("back_button", t, 10, 8.5f);
		// Cards container at z -1, just in front of the book.
		m.cardsTransform = SceneKit.Obj("cards", t, 0, 0, -1).transform;

		m.profileGroupT = SceneKit.Obj("profile", t).transform;
		Transform p = m.profileGroupT;
		// The character model's place is on the left at (-11, 2); the stat texts form a column at
		// x -3 from y 6 down to 2.
		m.characterTransform = SceneKit.Obj("character", p, -11, 2).transform;
		m.range_textmesh = SceneKit.Text("range_textmesh", p, "", -3, 6);
		m.maxHP_textmesh = SceneKit.Text("maxHP_textmesh", p, "", -3, 5);
		m.attack_textmesh = SceneKit.Text("attack_textmesh", p, "", -3, 4);
		m.atk_speed_textmesh = SceneKit.Text("atk_speed_textmesh", p, "", -3, 3);
		m.defense_textmesh = SceneKit.Text("defense_textmesh", p, "", -3, 2);
		// Four buttons in a row, 3 apart, at y -2.5.
		m.skill1_button = SceneKit.Button("skill1_button", p, -4, -2.5f);
		m.skill2_button = SceneKit.Button("skill2_button", p, -1, -2.5f);
		m.levelUpButton = SceneKit.Button("levelUpButton", p, 2, -2.5f);
		m.evolveButton = SceneKit.Button("evolveButton", p, 5, -2.5f);

		// Both popups sit at z -2, in front of the profile; each is hidden once its contents are
		// built.
		m.skillWindowGroup = SceneKit.Obj("skillWindow", p, 0, 0, -2);
		Transform s = m.skillWindowGroup.transform;
		m.skillIcon_sprite = SceneKit.Sprite("skillIcon", s, 7, 6);
		m.headerSkill_textmesh = SceneKit.Text("headerSkill_textmesh", s, "", 10, 6);
		m.descriptionSkill_textmesh = SceneKit.Text("descriptionSkill_textmesh", s, "", 10, 5);
		m.damage_textmesh = SceneKit.Text("damage_textmesh", s, "", 10, 4);
		m.cooldown_textmesh = SceneKit.Text("cooldown_textmesh", s, "", 10, 3);
		m.closeSkillWindow_button = SceneKit.Button("closeSkillWindow_button", s, 10, 1);
		m.skillWindowGroup.SetActive(false);

		m.levelUpWindow = SceneKit.Obj("levelUpWindow", t, 0, 0, -2);
		Transform w = m.levelUpWindow.transform;
		// The level-up texts go to LevelUpWindowData on the window, while the header and icon go
		// to ManualManager itself.
		LevelUpWindowData d = m.levelUpWindow.AddComponent<LevelUpWindowData>();
		m.headerTextmesh = SceneKit.Text("headerTextmesh", w, "", 0, 6);
		m.characterIcon = SceneKit.Sprite("characterIcon", w, -8, 2);
		// Stat rows are 1 apart, from y 4 down to -1.
		d.lv_textmesh = SceneKit.Text("lv_textmesh", w, "", 0, 4);
		d.maxHP_textmesh = SceneKit.Text("maxHP_textmesh", w, "", 0, 3);
		d.attack_textmesh = SceneKit.Text("attack_textmesh", w, "", 0, 2);
		d.atk_speed_textmesh = SceneKit.Text("atk_speed_textmesh", w, "", 0, 1);
		d.defense_textmesh = SceneKit.Text("defense_textmesh", w, "", 0, 0);
		d.requireExp_textmesh = SceneKit.Text("requireExp_textmesh", w, "", 0, -1);
		m.upgradeButton = SceneKit.Button("upgradeButton", w, 0, -3.5f);
		m.closeLevelUpWindowButton = SceneKit.Button("closeLevelUpWindowButton", w, 8, 6);
		m.levelUpWindow.SetActive(false);

		return anchor;
	}
}
