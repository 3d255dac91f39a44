using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using Holoville.HOTween;

/// <summary>
/// The battle HUD: souls, EXP and gold, the support cards and shovel, and the pause, shovel,
/// upgrade, inventory, won and lost windows.
/// </summary>
public class GUIManager : MonoBehaviour {

	public enum GUI_state { normal, pause, shovel, upgrade, inventory, end }

	private static GUIManager instance;
	public static GUIManager GetInstance { get { return instance; } }

	public static void InitSingleton() {
		if(instance == null)
			instance = GameObject.FindGameObjectWithTag("GameController").GetComponent<GUIManager>();
	}

	internal GUI_state currentState = GUI_state.normal;
	internal int soulsScore;
	internal int exp_score;
	internal Vector3 coinIcon_screenPos;
	/// <summary>Unit name of each support card in the battle, paired with its slot.</summary>
	internal Dictionary<string, int> dict_unitNamePairID = new Dictionary<string, int>();

	public int startSouls = 100;
	/// <summary>Card slots 0 to 7; the shovel goes under slot 8.</summary>
	public Transform[] supportCard_transform;
	public tk2dTextMesh soul_textmesh;
	public tk2dTextMesh exp_textmesh;
	public tk2dTextMesh gold_textmesh;
	public tk2dTextMesh shovel_textmesh;
	public GameObject pauseWindow;
	public GameObject shovelWindow;
	public GameObject wonWindow;
	public GameObject lostWindow;
	/// <summary>Every HUD and window button; each is handled by its name.</summary>
	public Mz_GuiButtonBeh[] buttons;
	public UpgradeStatGUI upgradeStatGUI;
	public GameControl inventoryGUI;

	void Start() {
		foreach(Mz_GuiButtonBeh button in buttons)
			button.clickEvent += Button_clickEvent;
	}

	void OnDestroy() {
		instance = null;
	}

	void Update() {
		// The HUD's cards and shovel take drags only while no window lies over them.
		foreach(Transform slot in supportCard_transform)
			foreach(Transform card in slot)
				card.collider.enabled = currentState == GUI_state.normal;
		if(currentState == GUI_state.upgrade)
			upgradeStatGUI.UpdateUpgradeState();
		else if(currentState == GUI_state.inventory)
			inventoryGUI.UpdateInventoryItem();
	}

	public IEnumerator Initializing() {
		if(UnitManager.ShareUnitConfig == null)
			UnitManager.ShareUnitConfig = new UnitConfig(true);
		soulsScore = startSouls;
		coinIcon_screenPos = Camera.main.WorldToScreenPoint(gold_textmesh.transform.position);
		RefreshScores();

		string[] helpers = JsonReader.Deserialize<string[]>(SaveManager.GetInstance.teamData.selectedHelperList);
		if(helpers != null) {
			for(int i = 0; i < helpers.Length; i++) {
				GameObject card = Instantiate(Resources.Load("Prototypes/GUI/Support_card", typeof(GameObject))) as GameObject;
				card.name = helpers[i];
				card.layer = LayerMask.NameToLayer("GUI");
				card.transform.parent = supportCard_transform[i];
				card.transform.localPosition = Vector3.zero;
				SupportCard supportCard = card.GetComponent<SupportCard>();
				supportCard.sprite.SetSprite(helpers[i]);
				supportCard.cost = UnitManager.ShareUnitConfig.unitsConfig_Dict[helpers[i]].cost;
				dict_unitNamePairID.Add(helpers[i], i);
			}
		}
		ShovelCard.InitSingleton();
		yield return null;
	}

	#region Scores
	internal void AddSoul(int soul) {
		soulsScore += soul;
		RefreshScores();
	}

	internal void RemoveSouls(int soul) {
		soulsScore -= soul;
		RefreshScores();
	}

	internal void AddExp(int exp) {
		exp_score += exp;
		RefreshScores();
	}

	internal void RemoveExp(int exp) {
		exp_score -= exp;
		RefreshScores();
	}

	internal void AddGold(int gold) {
		SaveManager.GetInstance.gold += gold;
		SaveManager.GetInstance.SaveTrade();
		RefreshScores();
	}

	private void RefreshScores() {
		soul_textmesh.text = "Soul : " + soulsScore;
		soul_textmesh.Commit();
		exp_textmesh.text = "Exp : " + exp_score;
		exp_textmesh.Commit();
		gold_textmesh.text = "Gold : " + SaveManager.GetInstance.gold;
		gold_textmesh.Commit();
	}
	#endregion

	internal void UpdateCostOfSupportCards(string unitName) {
		supportCard_transform[dict_unitNamePairID[unitName]].GetComponentInChildren<SupportCard>().cost =
			UnitManager.ShareUnitConfig.unitsConfig_Dict[unitName].cost;
	}

	#region Windows
	/// <summary>
	/// Opens a window over the paused battle; only from the normal state, and not while the
	/// window still slides (its slide out ends by hiding it).
	/// </summary>
	private void OpenWindow(GUI_state state, GameObject window) {
		if(currentState != GUI_state.normal || HOTween.IsTweening(window.transform))
			return;
		currentState = state;
		BattleStage.GetInstance.SetActiveGameState(false);
		window.SetActive(true);
	}

	public void SetActivePauseGameWindow() {
		OpenWindow(GUI_state.pause, pauseWindow);
	}

	internal void SetActiveShovelWindow(MonsterBeh unit) {
		currentState = GUI_state.shovel;
		shovel_textmesh.text = "Remove " + unit.name + " ?";
		shovel_textmesh.Commit();
		shovelWindow.SetActive(true);
	}

	public void Handle_worldTreeBroken_event(object sender, EventArgs e) {
		EndBattle(lostWindow);
	}

	/// <summary>
	/// Called by WaveController when the level's waves are beaten: the next level opens and the
	/// battle's EXP is saved.
	/// </summary>
	internal void Handle_battleWon() {
		if(BattleNames.SelectedBattleMode != "EventMode")
			SaveManager.GetInstance.currentLevel++;
		SaveManager.GetInstance.remainEXP += exp_score;
		SaveManager.GetInstance.Save();
		EndBattle(wonWindow);
	}

	private void EndBattle(GameObject window) {
		BattleStage.GetInstance.SetActiveGameState(false);
		currentState = GUI_state.end;
		window.SetActive(true);
	}

	private void Button_clickEvent(object sender, EventArgs e) {
		string buttonName = ((Mz_GuiButtonBeh)sender).name;
		switch(buttonName) {
		case "pause_button":
			SetActivePauseGameWindow();
			break;
		case "upgrade_button":
			OpenWindow(GUI_state.upgrade, upgradeStatGUI.gameObject);
			break;
		case "inventory_button":
			OpenWindow(GUI_state.inventory, inventoryGUI.gameObject);
			break;
		case "resume_button":
			pauseWindow.SetActive(false);
			currentState = GUI_state.normal;
			BattleStage.GetInstance.SetActiveGameState(true);
			break;
		case "shovelYes_button":
		case "shovelNo_button":
			if(buttonName == "shovelYes_button")
				ShovelCard.Get_instance.OnDestroyUnit_event();
			else
				ShovelCard.Get_instance.RemoveDestroyUnitEvent();
			shovelWindow.SetActive(false);
			currentState = GUI_state.normal;
			break;
		case "exit_button":
		case "won_button":
		case "lost_button":
			StartCoroutine(BattleStage.GetInstance.GotoOtherStage(Mz_BaseScene.ScenesInstance.WorldMap));
			break;
		}
	}
	#endregion
}
