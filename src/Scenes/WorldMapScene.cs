/*
 * Builds the world map in code: the main and clipping cameras, the WorldMapStage controller with a
 * GameEventManager on the same object, the backdrop, fog and island, two side columns of buttons,
 * and the windows. The social, team, confirm, events and shop windows start inactive. Depth sorts
 * the layers: background at z 10, fog at 2, buttons at 0, dark cover at -2, windows at -4 and the
 * battle confirm at -8.
 */
using UnityEngine;

/// <summary>
/// The WorldMap scene: the island (challenge mode), the side buttons, the confirm, team-notice, social and events windows, the shop and the manual.
/// </summary>
public static class WorldMapScene
{
	public static void Build()
	{
		SceneKit.MainCamera();
		// The second orthographic camera gets its own object and no tag, so Camera.main still
		// finds the tagged main camera.
		GameObject clip = SceneKit.Obj("ClipingCamera", (Transform)null, 0, 0, -100);
		WorldMapStage map = SceneKit.Controller<WorldMapStage>();
		map.background_clip = SceneKit.EmptyClip("WorldMap");
		map.clipingCamera = clip.AddComponent<Camera>();
		map.clipingCamera.orthographic = true;
		SceneKit.Sprite("background", null, 0, 0, 10);
		map.fog_transform = SceneKit.Sprite("fog", null, 0, 0, 2).transform;

		map.sanctuaryIslandBase = SceneKit.Obj("sanctuaryIslandBase", (Transform)null, 0, 0, 5).transform;
		// With the base at z 5 and the island at local z -5, the island button lands at world (-9,
		// -2, 0), level with the other buttons.
		map.sanctuary_island = SceneKit.Button("sanctuary_island", map.sanctuaryIslandBase, -9, -2, -5, 4, 3);
		map.challengeModeLevelTextmesh = SceneKit.Text("challengeModeLevel", map.sanctuary_island.transform, "1", 0, -2.5f, -0.1f);

		// The side buttons hang off anchors at x -14 and 14, so each column moves with its anchor.
		map.topLeftGUI_anchor = SceneKit.Obj("topLeftGUI_anchor", (Transform)null, -14, 0, 0).transform;
		map.mainMenu_button = SceneKit.Button("mainMenu_button", map.topLeftGUI_anchor, 0, 8, 0, 3, 2);
		map.gold_textmesh = SceneKit.Text("gold", SceneKit.Button("gold_button", map.topLeftGUI_anchor, 5, 8, 0, 4, 1.5f).transform, "0", 0, 0, -0.1f);
		map.exp_textmesh = SceneKit.Text("exp", map.topLeftGUI_anchor, "0 EXP", 10, 8);

		map.topRightGUI_anchor = SceneKit.Obj("topRightGUI_anchor", (Transform)null, 14, 0, 0).transform;
		map.social_button = SceneKit.Button("social_button", map.topRightGUI_anchor, 0, 8, 0, 3, 2);
		map.shop_button = SceneKit.Button("shop_button", map.topRightGUI_anchor, 0, 5, 0, 3, 2);
		map.manual_button = SceneKit.Button("manual_button", map.topRightGUI_anchor, 0, 2, 0, 3, 2);
		map.team_button = SceneKit.Button("team_button", map.topRightGUI_anchor, 0, -1, 0, 3, 2);

		map.coverDarkPlane = SceneKit.Sprite("coverDarkPlane", null, 0, 0, -2).gameObject;

		Transform social = (map.socialWindowObj = SceneKit.Window("socialWindow", null)).transform;
		map.fbFriendButton = SceneKit.Button("fbFriendButton", social, 0, 0, -0.5f, 6, 2);

		Transform team = (map.teamNotificationWindow = SceneKit.Window("teamNotificationWindow", null)).transform;
		SceneKit.Text("notice", team, "Set up your team first", 0, 2, -0.5f);
		SceneKit.Button("Team_button", team, 0, -2, -0.5f, 4, 2);

		// In front of the events window, whose buttons it must not cover.
		GameObject confirm = map.confirmBattleWindows = SceneKit.Obj("confirmBattleWindows", (Transform)null, 0, 0, -8);
		confirm.SetActive(false);
		map.body_textmesh = SceneKit.Text("BodyTextmesh", confirm.transform, "", 0, -4, -0.5f);
		map.enterBattleButton = SceneKit.Button("EnterButton", confirm.transform, -4, -6, -0.5f, 4, 2);
		map.cancelButton = SceneKit.Button("CancelButton", confirm.transform, 4, -6, -0.5f, 4, 2);

		// The manager is added to the controller object itself, so it shares that object and its
		// GameController tag.
		GameEventManager events = map.gameObject.AddComponent<GameEventManager>();
		events.eventsWindow_button = SceneKit.Button("events_button", map.topRightGUI_anchor, 0, -4, 0, 3, 2);
		events.eventsWindow_anchor = SceneKit.Window("eventsWindow_anchor", null);
		events.closeEventsWindow_button = SceneKit.Button("closeEvents_button", events.eventsWindow_anchor.transform, 9, 7, -0.5f);

		// The shop is built at the scene root, and its own object is the anchor the stage also
		// holds.
		map.shopGUI = ShopUI.Build(null);
		map.ShopGUI_anchor = map.shopGUI.gameObject;
		map.manualUI_anchor = ManualUI.Build(null);
	}
}
