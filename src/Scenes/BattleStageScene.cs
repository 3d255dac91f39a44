/*
 * Builds the BattleStage scene in code and wires each object into the fields of the components
 * that drive it. The main camera carries a HUD with hero icons, resource texts, skill and pause
 * buttons, and nine card slots, all read by managers on the BattleStage controller. The four modal
 * windows are built hidden by Window. The upgrade and inventory windows wait above the view at y
 * 25 and share two sprite collections. A button with no click handler reports its object name to
 * OnInput of the GameController-tagged scene, so the names given here are what input handling
 * receives.
 */
using UnityEngine;

/// <summary>
/// The BattleStage scene: the camera carrying the HUD (hero icons, skill buttons, scores, card
/// slots), the GameController with the battle classes, and the pause, shovel, won, lost, upgrade
/// and inventory windows.
/// </summary>
public static class BattleStageScene
{
	public static void Build()
	{
		Camera camera = SceneKit.MainCamera(4.4f, -1f);
		BattleStage stage = SceneKit.Controller<BattleStage>();
		GameObject controller = stage.gameObject;
		stage.background_clip = SceneKit.EmptyClip("BattleStage");
		stage.backgroundT = SceneKit.Sprite("background", null, 0, 0, 10).transform;
		controller.AddComponent<UnitManager>();
		controller.AddComponent<WaveController>();
		HeroesManager heroes = controller.AddComponent<HeroesManager>();
		GUIManager gui = controller.AddComponent<GUIManager>();

		// The HUD rides on the camera: a top bar and the card slots at the bottom.
		Transform hud = SceneKit.Obj("HUD", camera.transform, 0, 0, 80).transform;
		// Three hero icons along the top bar at x -16, -13 and -10.
		heroes.hero_0_icon_group = HeroIcon(hud, 0, -16);
		heroes.hero_1_icon_group = HeroIcon(hud, 1, -13);
		heroes.hero_2_icon_group = HeroIcon(hud, 2, -10);
		// The soul, exp and gold texts start empty; all sit on the top bar at y 8.6.
		gui.soul_textmesh = SceneKit.Text("soul", hud, "", -7, 8.6f);
		gui.exp_textmesh = SceneKit.Text("exp", hud, "", -3.5f, 8.6f);
		gui.gold_textmesh = SceneKit.Text("gold", hud, "", 0, 8.6f);
		Mz_GuiButtonBeh upgradeButton = Button("upgrade_button", hud, 4, 8.6f);
		Mz_GuiButtonBeh inventoryButton = Button("inventory_button", hud, 7, 8.6f);
		heroes.topRight_anchor = SceneKit.Obj("topRight_anchor", hud, 16, 8.6f).transform;
		// Two skill buttons at x -4.5 and -2 relative to topRight_anchor (world x 11.5 and 14),
		// each with an empty cooldown text just in front at z -0.1.
		for (int i = 0; i < 2; i++)
			SceneKit.Text("cooldown_textmesh", Button("Skill_" + i, heroes.topRight_anchor, -4.5f + 2.5f * i, 0).transform, "", 0, 0, -0.1f);
		Mz_GuiButtonBeh pauseButton = Button("pause_button", hud, 16.5f, 8.6f);
		// Nine slots: slot0 to slot7 form a bottom row from x -15 to 3.2, spaced 2.6 apart (-15 +
		// 2.6 × 7 = 3.2), and slot8 stands apart at (6, -7).
		gui.supportCard_transform = new Transform[9];
		for (int i = 0; i < 8; i++)
			gui.supportCard_transform[i] = SceneKit.Obj("slot" + i, hud, -15 + 2.6f * i, -8.3f).transform;
		gui.supportCard_transform[8] = SceneKit.Obj("slot8", hud, 6, -7).transform;

		Transform pause = Window("pauseWindow", "Pause");
		gui.pauseWindow = pause.gameObject;
		Transform shovel = Window("shovelWindow", "");
		gui.shovelWindow = shovel.gameObject;
		// The shovel window's title is empty and is exposed as shovel_textmesh, found by the
		// "title" name that Window gives it.
		gui.shovel_textmesh = shovel.Find("title").GetComponent<tk2dTextMesh>();
		gui.wonWindow = Window("wonWindow", "Victory").gameObject;
		gui.lostWindow = Window("lostWindow", "Defeat").gameObject;
		// Collects all nine HUD and window buttons. The window buttons sit 2 below each window's
		// centre, 3 to either side or centred.
		gui.buttons = new[] { pauseButton, upgradeButton, inventoryButton,
			Button("resume_button", pause, -3, -2), Button("exit_button", pause, 3, -2),
			Button("shovelYes_button", shovel, -3, -2), Button("shovelNo_button", shovel, 3, -2),
			Button("won_button", gui.wonWindow.transform, 0, -2), Button("lost_button", gui.lostWindow.transform, 0, -2) };

		// Two empty sprite collections shared by the upgrade and inventory windows below.
		tk2dSpriteCollectionData heroCards = SceneKit.Obj("heroCardCollection", (Transform)null).AddComponent<tk2dSpriteCollectionData>();
		tk2dSpriteCollectionData supportCards = SceneKit.Obj("supportCardCollection", (Transform)null).AddComponent<tk2dSpriteCollectionData>();

		// Active at first: UpgradeStatGUI hides itself in Awake; both windows slide in from y 25.
		Transform up = SceneKit.Obj("upgradeWindow", (Transform)null, 0, 25, -25).transform;
		UpgradeStatGUI upgrade = gui.upgradeStatGUI = up.gameObject.AddComponent<UpgradeStatGUI>();
		// Carousel places at y 3 within the window, with the three cards placed on them.
		upgrade.fixedCardTransforms = CardSlots(up, 3);
		upgrade.cardSprites = Cards("upCard_", up, 3);
		upgrade.hero_cardCollection = heroCards;
		upgrade.support_cardCollection = supportCards;
		// Texts sit in two columns at x -5 and 5, in rows 1.5 apart from y -3 down to -6.
		upgrade.exp_textmesh = SceneKit.Text("upExp", up, "", 0, 8);
		upgrade.lv_textmesh = SceneKit.Text("upLevel", up, "", -5, -3);
		upgrade.maxHP_textmesh = SceneKit.Text("upMaxHP", up, "", -5, -4.5f);
		upgrade.attack_textmesh = SceneKit.Text("upAttack", up, "", -5, -6);
		upgrade.requireExp_textmesh = SceneKit.Text("upRequireExp", up, "", 5, -3);
		upgrade.atk_speed_textmesh = SceneKit.Text("upAtkSpeed", up, "", 5, -4.5f);
		upgrade.defense_textmesh = SceneKit.Text("upDefense", up, "", 5, -6);
		// Left and right arrows at the window's sides; the four other buttons run along y -8.
		upgrade.left_button = Button("upLeft_button", up, -11, 3);
		upgrade.right_button = Button("upRight_button", up, 11, 3);
		upgrade.hero_button = Button("upHero_button", up, -9, -8);
		upgrade.support_button = Button("upSupport_button", up, -5, -8);
		upgrade.levelUp_button = Button("levelUp_button", up, 5, -8);
		upgrade.back_button = Button("upBack_button", up, 9, -8);

		// Inactive at first, so GameControl's Awake (which loads the bag) runs when it opens.
		Transform inv = SceneKit.Obj("inventoryWindow", (Transform)null, 0, 25, -25).transform;
		inv.gameObject.SetActive(false);
		GameControl inventory = gui.inventoryGUI = inv.gameObject.AddComponent<GameControl>();
		inv.gameObject.AddComponent<MessageControl>();
		// The inventory carousel sits at y 4, one unit higher than the upgrade window's.
		inventory.fixedCardTransforms = CardSlots(inv, 4);
		inventory.cardSprites = Cards("invCard_", inv, 4);
		inventory.hero_cardCollection = heroCards;
		inventory.support_cardCollection = supportCards;
		inventory.gold_textmesh = SceneKit.Text("invGold", inv, "", -6, 8);
		inventory.soul_textmesh = SceneKit.Text("invSoul", inv, "", 0, 8);
		inventory.exp_textmesh = SceneKit.Text("invExp", inv, "", 6, 8);
		// Stat column at x -10, in rows 1 apart from y -1 down to -6.
		inventory.lv_textmesh = SceneKit.Text("invLevel", inv, "", -10, -1);
		inventory.HP_textmesh = SceneKit.Text("invHP", inv, "", -10, -2);
		inventory.maxHP_textmesh = SceneKit.Text("invMaxHP", inv, "", -10, -3);
		inventory.attack_textmesh = SceneKit.Text("invAttack", inv, "", -10, -4);
		inventory.atk_speed_textmesh = SceneKit.Text("invAtkSpeed", inv, "", -10, -5);
		inventory.defense_textmesh = SceneKit.Text("invDefense", inv, "", -10, -6);
		inventory.bag_textmesh = SceneKit.Text("bag", inv, "", 2.5f, -8.5f);
		inventory.left_button = Button("invLeft_button", inv, -11, 4);
		inventory.right_button = Button("invRight_button", inv, 11, 4);
		inventory.previous_button = Button("previous_button", inv, -1.5f, -8.5f);
		inventory.next_button = Button("next_button", inv, 6.5f, -8.5f);
		inventory.use_button = Button("use_button", inv, 10, -4);
		inventory.back_button = Button("invBack_button", inv, 10, -8);
		inventory.i_slot_button = new Mz_GuiButtonBeh[9];
		inventory.items = new tk2dSprite[9];
		for (int i = 0; i < 9; i++) {
			// Nine slots in a 3 by 3 grid, 2.5 apart: column i % 3, row i / 3. For example, i = 4
			// is slot_5 at (2.5, -4).
			inventory.i_slot_button[i] = Button("slot_" + (i + 1), inv, 2.5f * (i % 3), -1.5f - 2.5f * (i / 3));
			// Each slot holds an item sprite just in front of its button.
			inventory.items[i] = SceneKit.Sprite("item", inventory.i_slot_button[i].transform, 0, 0, -0.1f);
		}
	}

	static Mz_GuiButtonBeh Button(string name, Transform parent, float x, float y)
	{
		// Every battle button gets the same trailing arguments: 0, 2 and 1.5.
		return SceneKit.Button(name, parent, x, y, 0, 2, 1.5f);
	}

	/// <summary>A hero's icon (a button passing its name to BattleStage.OnInput), level, HP frame and reborn count.</summary>
	static Transform HeroIcon(Transform hud, int i, float x)
	{
		// The level text sits 1 below the icon and the HP frame 1.8 below; the HP text is just in
		// front of the bar.
		Transform group = SceneKit.Obj("hero_" + i + "_icon_group", hud, x, 8.6f).transform;
		SceneKit.Text("Cooldown", Button("Icon", group, 0, 0).transform, "", 0, 0, -0.1f);
		SceneKit.Text("text_lv", group, "", 0, -1);
		Transform frame = SceneKit.Obj("HP_FRAME", group, 0, -1.8f).transform;
		SceneKit.Sprite("HP_BAR", frame);
		SceneKit.Text("Text_HP", frame, "", 0, 0, -0.1f);
		return group;
	}

	/// <summary>A window in front of the battle, hidden until the GUIManager opens it.</summary>
	static Transform Window(string name, string title)
	{
		// Every window sits at (4.4, -1, -28), the same x and y passed to MainCamera, and far in
		// front of the battle.
		GameObject window = SceneKit.Obj(name, (Transform)null, 4.4f, -1, -28);
		SceneKit.Text("title", window.transform, title, 0, 2);
		window.SetActive(false);
		return window.transform;
	}

	/// <summary>The carousel's fixed places: the selected card in the middle, the next ones right and left.</summary>
	static Transform[] CardSlots(Transform window, float y)
	{
		// Centre at x 0, right at 6, left at -6; Cards uses the same order for its x offsets.
		return new[] { SceneKit.Obj("cardSlot0", window, 0, y).transform,
			SceneKit.Obj("cardSlot1", window, 6, y).transform, SceneKit.Obj("cardSlot2", window, -6, y).transform };
	}

	/// <summary>Three swipeable cards tagged Card, on the carousel's places.</summary>
	static tk2dSprite[] Cards(string name, Transform window, float y)
	{
		tk2dSprite[] cards = new tk2dSprite[3];
		for (int i = 0; i < 3; i++) {
			// Card i starts on place i; for example, card 2 is at x -6.
			cards[i] = SceneKit.Sprite(name + i, window, new[] { 0f, 6f, -6f }[i], y);
			cards[i].tag = "Card";
			SceneKit.Box(cards[i].gameObject, 4, 4);
		}
		return cards;
	}
}
