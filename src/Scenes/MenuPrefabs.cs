/*
 * Registers builders for the menu prefab paths: the shop player, a ManualCard button tagged Card
 * with an empty Level text, and one bare object for each hero and helper model.
 */
using UnityEngine;

/// <summary>The prefabs that the menus load: the shop's player and the manual's cards and character models.</summary>
public static class MenuPrefabs
{
	public static void Register()
	{
		Resources.Register("player", () => SceneKit.Obj("player", (Transform)null).AddComponent<Character>().gameObject);
		Resources.Register("ManualObjs/ManualCard", () =>
		{
			Mz_GuiButtonBeh card = SceneKit.Button("ManualCard", null, 0, 0, 0, 4, 3);
			card.tag = "Card";
			SceneKit.Text("Level", card.transform, "", 0, -1.2f, -0.1f);
			return card.gameObject;
		});
		foreach (string name in new[] { "Heroes/Paladin", "Heroes/Bishop", "Heroes/Hunter", "Heroes/Saber", "Heroes/Witch",
			"Helpers/Archer", "Helpers/Spearman", "Helpers/Swordman", "Helpers/Wizard", "Helpers/Mole", "Helpers/Mud", "Helpers/Spikywood", "Helpers/Wall" })
		{
			string path = "ManualObjs/" + name + "_animObj";
			// Each object is named after the path's last segment, such as "Paladin_animObj". path
			// is declared inside the loop, so each lambda keeps its own value.
			Resources.Register(path, () => SceneKit.Obj(path.Substring(path.LastIndexOf('/') + 1), (Transform)null));
		}
	}
}
