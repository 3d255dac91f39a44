/*
 * Runs the battle scene. Start lays out the camera for the screen's aspect ratio, starts the
 * loading coroutines, and begins the first wave one second later. Update counts whole game seconds
 * while the stage is active. SetActiveGameState pauses or resumes the heroes, monsters, bosses,
 * units and timers together. The static GetInstance lets other scripts reach the scene object, and
 * OnDestroy clears it so a reloaded scene finds the new one.
 */
using UnityEngine;
using System.Collections;
using System;

public class BattleStage : Mz_BaseScene {
	
	#region Static field
	public static event EventHandler newGameStartup_Event;
	
	private static BattleStage instance;
	
	/// <summary>
	/// Looks up the component the first time it is asked for, on the object tagged
	/// "GameController", and keeps it until OnDestroy clears it.
	/// </summary>
	public static BattleStage GetInstance
	{
		get {
			if( instance == null)
			{
				GameObject tempGameObject = GameObject.FindGameObjectWithTag( "GameController");

				instance = tempGameObject.GetComponent<BattleStage>();
			}
				
			return instance;
		}
	}
	#endregion
	#region Field
	public float updatetime = 0f;
	public float gametime = 0f;
	
	//Pausing Game Feature
	public UpdatableState updatableState = UpdatableState.active;
	/// <summary>
	/// SetActiveGameState switches only between active and pause, so a stage in the waiting state
	/// is left alone by it.
	/// </summary>
	public enum UpdatableState
	{
		active = 0,
		pause = 1,	
		waiting = 2,	
	}

	public Transform backgroundT;

	//For Time training game
	private System.DateTime startTime;
	public TimeSpan currentTimeSpent;
	#endregion
	#region Method
	/// <summary>
	/// The start time is added and then subtracted, so the result is Time.timeSinceLevelLoad as a
	/// TimeSpan. For example, 75.5 seconds gives 00:01:15.5.
	/// </summary>
	public TimeSpan GetCurrentTimeSpent()
	{
		float timeSinceLevelLoad = Time.timeSinceLevelLoad;
		
		DateTime inGameNow = startTime.AddSeconds( timeSinceLevelLoad);

		currentTimeSpent = inGameNow - startTime;
		
		return currentTimeSpent;
	}
	#endregion
	#region OnEvent
	private void OnnewGameStartup_Event( EventArgs e)
	{
		if( newGameStartup_Event != null)
			newGameStartup_Event( this, e);
	}
	/// <summary>
	/// Removes itself from the event, so it handles only the first raise after it is added.
	/// </summary>
	public static void Handle_NewGameStartupEvent (object sender, EventArgs e)
	{
		newGameStartup_Event -= Handle_NewGameStartupEvent;
	}
	#endregion

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		
		instance = null;
	}
	
	#region MonoBehaviour
	// Use this for initialization
	void Start()
	{
		AdMob_androidPlugin.HideBannerView();

		this.AdjustScreenRatio();

		//Registering Event
		escapeCommandEvent += Handle_escapeCommandEvent;
		
		//Initializing field.
		OrthographicTilemapEngine.InitSingleton();
		// Heroes are loaded only after the tilemap reports it is complete, so the handler is added
		// right after the engine singleton exists.
		OrthographicTilemapEngine.GetInstance.CreateTileMapCompleteEvent += () => StartCoroutine_Auto( HeroesManager.Get_Instance.IE_LoadCharacter());
		
		StartCoroutine_Auto( CreateWorldTree());
		
		StartCoroutine_Auto( InitializeAudio());
		
		UnitManager.InitSingleton();
		
		GUIManager.InitSingleton();
		
		StartCoroutine_Auto( GUIManager.GetInstance.Initializing());
		
		StartCoroutine_Auto( WaitForStartWaveController());

		//For Time training game
		startTime = System.DateTime.UtcNow;
	}
	/// <summary>
	/// If no listed ratio matches, the camera and background keep their scene positions. At 16:9,
	/// for example, the camera moves to x 4.4 and the background is widened 1.35 times.
	/// </summary>
	private void AdjustScreenRatio()
	{
		if( Mz_CameraHelper.IsApproximately( Mz_CameraHelper.GetCurrentRatio, 16f/9f))
		{
			Camera.main.transform.position = new Vector3( 4.4f, -1f, -100f);
			
			backgroundT.localPosition = new Vector3( 4.5f, 0, 0);
			backgroundT.localScale = new Vector3( 1.35f, 1f, 1f);
			
			return;
		}
		else if( Mz_CameraHelper.IsApproximately( Mz_CameraHelper.GetCurrentRatio, 8f/5f))
		{
			Camera.main.transform.position = new Vector3( 2.6f, -1f, -100f);
			
			backgroundT.localPosition = new Vector3( 2.6f, 0, 0);
			backgroundT.localScale = new Vector3( 1.2f, 1f, 1f);
			
			return;
		}
		else if( Mz_CameraHelper.IsApproximately( Mz_CameraHelper.GetCurrentRatio, 3f/2f))
		{
			Camera.main.transform.position = new Vector3( 1.65f, -1f, -100f);
			
			backgroundT.localPosition = new Vector3( 1.65f, 0, 0);
			backgroundT.localScale = new Vector3( 1.13f, 1f, 1f);
			
			return;
		}
		else if( Mz_CameraHelper.IsApproximately( Mz_CameraHelper.GetCurrentRatio, 5f/3f))
		{
			Camera.main.transform.position = new Vector3( 3.32f, -1f, -100f);
			
			backgroundT.localPosition = new Vector3( 3.3f, 0, 0);
			backgroundT.localScale = new Vector3( 1.25f, 1f, 1f);
			
			return;
		}
	}
	private IEnumerator InitializeAudio()
	{
		base.InitializeAudio();
		
		
		audioBackground_Obj.audio.clip = background_clip;
		audioBackground_Obj.audio.loop = true;
		audioBackground_Obj.audio.volume = 0.5f;
		audioBackground_Obj.audio.Play();	

		yield return null;
	}
	/// <summary>
	/// The wave starts one second after Start. Outside "EventMode" the starting value is
	/// level*10+1, so level 2 gives 21.
	/// </summary>
	private IEnumerator WaitForStartWaveController()
	{
		yield return new WaitForSeconds( 1f);
		
		if( BattleNames.SelectedBattleMode == "EventMode")
			WaveController.GetInstance.ForceStartEvent();
		else
			WaveController.GetInstance.ForceStart( ( SaveManager.GetInstance.currentLevel*10)+1 );
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();
		
		if( updatableState == UpdatableState.active)
		{
			// This adds at most one second per frame, and only after more than a second has
			// passed. With updatetime at 3.0 and a load time of 4.02, for example, elapsed is
			// 1.02, so gametime goes up and updatetime becomes 4.02.
			float elapsed = Time.timeSinceLevelLoad - updatetime;
			
			if( elapsed > 1f)
			{
				updatetime = Time.timeSinceLevelLoad;
				gametime += 1;
				
			} 
		}
	}

	/// <summary>
	/// A call acts only when it changes the state. Pausing while already paused, or resuming while
	/// active, does nothing.
	/// </summary>
	internal void SetActiveGameState( bool _activeState)
	{
		if( updatableState == UpdatableState.active && ! _activeState)
		{
			updatableState = UpdatableState.pause;
			//---
			WaveController.GetInstance.enabled = false;
			//--
			foreach( CountingTimeBeh cT in CountingTimeBeh.countingTimeBeh_list)
				cT.canUpdatable = false;
			//--
			foreach( HeroBeh hB in HeroesManager.Get_Instance.list_heroBeh)
				hB.enabled = false;
			//--
			foreach( MonsterBeh mB in WaveController.GetInstance.monsterBehList)
				mB.enabled = false;
			//--
			foreach( BossBeh b in WaveController.GetInstance.bossBehList)
				b.enabled = false;
			//--
			foreach( MonsterBeh mB in UnitManager.GetInstance.list_ofUnits)
				mB.enabled = false;
		}
		else if( updatableState == UpdatableState.pause && _activeState)
		{
			updatableState = UpdatableState.active;
			//---
			WaveController.GetInstance.enabled = true;
			//--
			foreach( CountingTimeBeh cT in CountingTimeBeh.countingTimeBeh_list)
				cT.canUpdatable = true;
			//--
			foreach( HeroBeh hB in HeroesManager.Get_Instance.list_heroBeh)
				hB.enabled = true;
			//--
			foreach( MonsterBeh mB in WaveController.GetInstance.monsterBehList)
				mB.enabled = true;
			//--
			foreach( BossBeh b in WaveController.GetInstance.bossBehList)
				b.enabled = true;
			//--
			foreach( MonsterBeh mB in UnitManager.GetInstance.list_ofUnits)
				mB.enabled = true;
		}
	
	}
	
	protected override void MovingCameraTransform ()
	{
		base.MovingCameraTransform ();
		
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The finger's pixel delta is scaled by both frame times. At 60 fps with a fixed step
			// of 0.02, each pixel moves the camera about 0.167 units, opposite to the swipe.
			float panScale = (500f) * Time.deltaTime*Time.fixedDeltaTime;
			
			Vector2 touchDeltaPos = touch.deltaPosition;
			
			Camera.main.transform.Translate( -touchDeltaPos.x*panScale, 0f, 0f);
		}
		else if( Application.isWebPlayer || Application.isEditor)
		{
			if( _isDragMove)
			{
				// In the editor and web player the camera slides at a fixed 200 units per second,
				// opposite to the drag direction, whatever the drag distance.
				float xDeltaPosition = currentMousePos.x - originalPos.x;
				
				if( xDeltaPosition < 0)
				{
					Camera.main.transform.position += Vector3.right*Time.deltaTime*200f;
				}
				else if( xDeltaPosition > 0)
				{
					Camera.main.transform.position += Vector3.left*Time.deltaTime*200f;
				}
			}
		}

		
		// Keeps the camera's x between 0 and 266 after either kind of panning.
		if( Camera.main.transform.position.x > 266f)
			Camera.main.transform.position = new Vector3( 266f, Camera.main.transform.position.y, Camera.main.transform.position.z);
		else if( Camera.main.transform.position.x < 0)
			Camera.main.transform.position = new Vector3( 0, Camera.main.transform.position.y, Camera.main.transform.position.z);
	}
	
	
	public override void OnInput( string nameInput)
	{
		base.OnInput( nameInput);
		
		// Only the first three icon names are checked. Icon i selects hero i and deselects the
		// others, so each array needs at least three entries.
		if( nameInput == HeroesManager.Get_Instance.heroesIconsName_Array[0])
		{
			HeroesManager.Get_Instance.list_heroBeh[0].SetActive();
			HeroesManager.Get_Instance.list_heroBeh[0].SetUnActiveOther();
		} 
		else if( nameInput == HeroesManager.Get_Instance.heroesIconsName_Array[1])
		{
			HeroesManager.Get_Instance.list_heroBeh[1].SetActive();
			HeroesManager.Get_Instance.list_heroBeh[1].SetUnActiveOther();
		}
		else if( nameInput == HeroesManager.Get_Instance.heroesIconsName_Array[2])
		{
			HeroesManager.Get_Instance.list_heroBeh[2].SetActive();
			HeroesManager.Get_Instance.list_heroBeh[2].SetUnActiveOther();
		}
	}
	#endregion
 
	public IEnumerator CreateWorldTree()
	{
		string name = "WorldTree";
		GameObject obj;
		
		// Loads the prefab from Resources at "Stages/WorldTree" and puts it on the far left of the
		// stage.
		obj = (GameObject) Instantiate( Resources.Load( "Stages/"+name));
		obj.gameObject.name = name;
		
		obj.gameObject.tag = "Unit";
		
		obj.transform.position = new Vector3( -9.8f, -1f, -4f);
		
		yield return null;
		
		// The broken-tree handler is added only after a one-frame yield following the spawn.
		WorldTreeBeh.GetInstance.worldTreeBroken_event += GUIManager.GetInstance.Handle_worldTreeBroken_event;
	}
	
	protected override void OnApplicationPause (bool pauseStatus)
	{
		base.OnApplicationPause (pauseStatus);
		
		// Unity passes false when the app resumes, so on a device the pause window opens on
		// return.
		if( Application.isEditor == false)
		{
			//Check if pausing statue
			if( !pauseStatus)
			{
				//done. pause the game.
				GUIManager.GetInstance.SetActivePauseGameWindow();
			}
		}
	}
	
	private void Handle_escapeCommandEvent ()
	{
		GUIManager.GetInstance.SetActivePauseGameWindow();
	}
}
