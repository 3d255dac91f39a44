/*
 * Fills and toggles the world map's events window. The instance is found lazily on the
 * GameController object, and each toggle shows or hides the window together with the map's dark
 * cover. ConnectingGameService saves the service's current events as JSON and adds one button per
 * event, stacked downward. Clicking a button switches to event mode and prepares that event's
 * battle. UpdateLatePlayEventDate stores today's date per event in PlayerPrefs.
 */
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Event Mode: fetches the current events from the game server and lists them in the events window of the world map.
/// </summary>
public class GameEventManager : MonoBehaviour
{
	static GameEventManager instance;
	public static GameEventManager GetInstance { get { if (instance == null) InitSingleton(); return instance; } }

	public GameObject eventsWindow_anchor;
	public Mz_GuiButtonBeh eventsWindow_button;
	public Mz_GuiButtonBeh closeEventsWindow_button;

	public static void InitSingleton()
	{
		instance = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameEventManager>();
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Start()
	{
		eventsWindow_button.clickEvent += (sender, e) => SetActiveEventsWindow(true);
		closeEventsWindow_button.clickEvent += (sender, e) => SetActiveEventsWindow(false);
	}

	void SetActiveEventsWindow(bool active)
	{
		eventsWindow_anchor.SetActive(active);
		WorldMapStage.GetInstance.coverDarkPlane.SetActive(active);
	}

	public void ConnectingGameService()
	{
		List<string> events = GameService.GetInstance.currentEvents;
		SaveManager.GetInstance.eventdata = JsonWriter.Serialize(events);
		SaveManager.GetInstance.SaveEVENTDATA();

		for (int i = 0; i < events.Count; i++)
		{
			string eventName = events[i];
			// Buttons step down 2.5 units from y 4, so the third event (i = 2) sits at y -1.
			Mz_GuiButtonBeh button = SceneKit.Button(eventName.Replace(' ', '_'), eventsWindow_anchor.transform, 0, 4f - i * 2.5f, -0.5f, 8f, 2f);
			SceneKit.Text("Label", button.transform, eventName, 0, 0, -0.1f);
			// eventName is declared inside the loop, so each lambda captures its own event's name.
			button.clickEvent += (sender, e) => {
				BattleNames.SelectedBattleMode = "EventMode";
				WorldMapStage.GetInstance.PrepareForJoinBattle(eventName);
			};
		}
	}

	public void UpdateLatePlayEventDate(string eventName)
	{
		PlayerPrefs.SetString("LatePlayEventDate_" + eventName, DateTimeManager.GetInstance.TodayText);
		PlayerPrefs.Save();
	}
}
