/*
 * Builds the main menu in code and assigns each object to its MainMenu field. Everything except
 * the background, the plane cover, the credit group and the leave window hangs under GUI_anchor.
 * The setting, about, reset and restore groups come from SceneKit.Window, and their contents sit
 * at z -0.5 in front of them. Two text fields are handed over by name through SceneKit.SetField.
 */
using UnityEngine;

/// <summary>
/// The MainMenu scene: menu buttons, settings, about, credits, reset/restore windows and the leave window.
/// </summary>
public static class MainMenuScene
{
	public static void Build()
	{
		SceneKit.MainCamera();
		MainMenu menu = SceneKit.Controller<MainMenu>();
		// Background music is an empty clip named after the scene.
		menu.background_clip = SceneKit.EmptyClip("MainMenu");
		menu.background_transform = SceneKit.Sprite("background", null, 0, 0, 10).transform;
		// Starts inactive; at z -1 it lies in front of the background at z 10.
		menu.planeCover = SceneKit.Sprite("planeCover", null, 0, 0, -1).gameObject;
		menu.planeCover.SetActive(false);

		GameObject gui = menu.GUI_anchor = SceneKit.Obj("GUI_anchor", (Transform)null);
		SceneKit.Text("title", gui.transform, "Heroes Defender", 0, 5);
		// Play sits in the lower centre, with settings and about in the bottom corners at x -14
		// and 14.
		menu.play_button = SceneKit.Button("play_button", gui.transform, 0, -6, 0, 4, 2);
		menu.setting_button = SceneKit.Button("setting_button", gui.transform, -14, -8, 0, 3, 2);
		menu.aboutus_button = SceneKit.Button("aboutus_button", gui.transform, 14, -8, 0, 3, 2);

		Transform setting = (menu.setting_group = SceneKit.Window("setting_group", gui.transform)).transform;
		menu.music_button = SceneKit.Button("music_button", setting, -4, 3, -0.5f, 6, 2);
		// The label starts as "On" whatever is saved; the text mesh reaches MainMenu by field name
		// rather than by a typed assignment.
		SceneKit.SetField(menu, "musicButton_textmesh", SceneKit.Text("music_text", menu.music_button.transform, "Music : On", 0, 0, -0.1f));
		menu.effects_button = SceneKit.Button("effects_button", setting, 4, 3, -0.5f, 6, 2);
		SceneKit.SetField(menu, "effectsButton_textmesh", SceneKit.Text("effects_text", menu.effects_button.transform, "Effects : On", 0, 0, -0.1f));
		menu.resetProgress_button = SceneKit.Button("resetProgress_button", setting, -4, 0, -0.5f, 6, 2);
		menu.restoreProgress_button = SceneKit.Button("restoreProgress_button", setting, 4, 0, -0.5f, 6, 2);
		// Close buttons sit at the window's top right, at (9, 6).
		menu.closeSetting_button = SceneKit.Button("closeSetting_button", setting, 9, 6, -0.5f);

		Transform about = (menu.aboutUs_group = SceneKit.Window("aboutUs_group", gui.transform)).transform;
		// The about window has three link buttons in a row 6 apart, with credits below.
		menu.bugReport_button = SceneKit.Button("bugReport_button", about, -6, 3, -0.5f, 4, 2);
		menu.developmentForum = SceneKit.Button("developmentForum", about, 0, 3, -0.5f, 4, 2);
		menu.likeUs_button = SceneKit.Button("likeUs_button", about, 6, 3, -0.5f, 4, 2);
		menu.credit_button = SceneKit.Button("credit_button", about, 0, 0, -0.5f, 4, 2);
		menu.back_button = SceneKit.Button("back_button", about, 9, 6, -0.5f);

		Transform reset = (menu.resetProgressWindow = SceneKit.Window("resetProgressWindow", gui.transform)).transform;
		SceneKit.Text("reset_text", reset, "Reset all progress?", 0, 3, -0.5f);
		// Confirm and cancel sit 3 to either side of the centre.
		menu.reset_button = SceneKit.Button("reset_button", reset, -3, 0, -0.5f, 4, 2);
		menu.closeResetProgressWindow_button = SceneKit.Button("closeResetProgressWindow_button", reset, 3, 0, -0.5f, 4, 2);

		Transform restore = (menu.restoreProgressWindow = SceneKit.Window("restoreProgressWindow", gui.transform)).transform;
		SceneKit.Text("restore_text", restore, "Restore progress", 0, 3, -0.5f);
		// The restore window has a single close button.
		menu.closeRestoreWindowButton = SceneKit.Button("closeRestoreWindowButton", restore, 0, 0, -0.5f, 4, 2);

		// The credit group is a root window, not under GUI_anchor; its close button sits at (15,
		// 8), z -1.
		menu.creditGroup_anchor = SceneKit.Window("creditGroup_anchor", null);
		menu.credit_transform = SceneKit.Obj("credit", menu.creditGroup_anchor, 0, 0, 0).transform;
		SceneKit.Text("credit_line1", menu.credit_transform, "Credits", 0, 0, -0.5f);
		SceneKit.Text("credit_line2", menu.credit_transform, "Thanks for playing", 0, -2, -0.5f);
		menu.closeCreditUI_button = SceneKit.Button("closeCreditUI_button", menu.creditGroup_anchor.transform, 15, 8, -1);

		// Slides in from y = 20 on escape (MainMenu tweens it to (0, 0, -4)).
		GameObject leave = menu.leaveGameWindow = SceneKit.Obj("leaveGameWindow", (Transform)null, 0, 20, -4);
		SceneKit.Text("leave_text", leave.transform, "Leave the game?", 0, 3, -0.5f);
		menu.confirmYesBT = SceneKit.Button("confirmYesBT", leave.transform, -3, 0, -0.5f, 4, 2);
		menu.confirmNoBT = SceneKit.Button("confirmNoBT", leave.transform, 3, 0, -0.5f, 4, 2);
		leave.SetActive(false);
	}
}
