/*
 * Runs the main menu scene. On start it hides the cover plane, starts looping background music,
 * and hooks up the menu, about and settings buttons. One frame later it initializes the
 * integration, save and ad singletons. Which panel is open (about, settings or credits) is tracked
 * in curGUIState, and opening a panel turns planeCover on. The escape handler offers the quit
 * window only when no panel is open. The reset and restore windows open after the settings group
 * slides up with HOTween; their buttons are subscribed when a window opens and unsubscribed when
 * it closes. Update scrolls the credits only while the credits state is active.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class MainMenu : Mz_BaseScene
{

    #region Public Field
    // ==================== Start Public Field ==================== 
	public Transform background_transform;

	/// <summary>
	/// Shown behind the quit window and the about and settings panels. Each close path that returns
	/// to the bare menu switches it off again.
	/// </summary>
	public GameObject planeCover;

    #region MainMenu Button Field
    // === NOTE : MainMenu Field ====
    public Mz_GuiButtonBeh play_button;
    public Mz_GuiButtonBeh setting_button;
    public Mz_GuiButtonBeh aboutus_button;

    public GameObject GUI_anchor;
    public GameObject aboutUs_group;
    public GameObject setting_group;
    #endregion  MainMenu Button Field
    // === NOTE : /MainMenu Field ====
	public GameObject creditGroup_anchor;
	public Transform credit_transform;

	/// <summary>
	/// Records which overlay is open. The escape handler treats any value other than none as "a
	/// panel is open" and does nothing. Serialized so it can be watched in the inspector.
	/// </summary>
	[SerializeField]
	GUIState curGUIState = GUIState.none;
	#region ProgressWindow Field
	// ==================== ProgressWindow Field ==================== 
	public GameObject leaveGameWindow;
	public Mz_GuiButtonBeh confirmYesBT;
	public Mz_GuiButtonBeh confirmNoBT;

	// ==================== /ProgressWindow Field ==================== 
	#endregion ProgressWindow Field

	#region AboutUi Field
	// ==================== AboutUi Field ==================== 
	public Mz_GuiButtonBeh bugReport_button;
	public Mz_GuiButtonBeh developmentForum;
	public Mz_GuiButtonBeh likeUs_button;
	public Mz_GuiButtonBeh credit_button;
	public Mz_GuiButtonBeh back_button;
	// ==================== /AboutUi Field ====================
	public Mz_GuiButtonBeh closeCreditUI_button;
	#endregion AboutUi Field

	#region Setting Field
	// ==================== Setting Field ==================== 
	public Mz_GuiButtonBeh closeSetting_button;
	public Mz_GuiButtonBeh resetProgress_button;
	public Mz_GuiButtonBeh restoreProgress_button;

	public Mz_GuiButtonBeh music_button;
	public Mz_GuiButtonBeh effects_button;

    [SerializeField]
    tk2dTextMesh musicButton_textmesh;
    [SerializeField]
    tk2dTextMesh effectsButton_textmesh;

    [SerializeField]
    tk2dTextMesh facebook_statusTextmesh;

	// ==================== /Setting Field ==================== 
	#endregion Setting Field

	#region Reset Progress Window
	// ==================== Reset Progress Window ==================== 
	public GameObject resetProgressWindow;
	public Mz_GuiButtonBeh closeResetProgressWindow_button;
	public Mz_GuiButtonBeh reset_button;

	// ==================== /Reset Progress Window ==================== 
	#endregion Reset Progress Window

	#region Restore Progress Window
	// ==================== Restore Progress Window ==================== 
	public GameObject restoreProgressWindow;
	public Mz_GuiButtonBeh closeRestoreWindowButton;
	// ==================== /Restore Progress Window ==================== 
	#endregion Restore Progress Window

    // ==================== /Start Public Field ==================== 
    #endregion  Public Field

    #region My Private Field
    // ==================== Start My Private Field ==================== 
	// ==================== /Start My Private Field ==================== 
	string username = string.Empty;
	enum GUIState
	{
		none,
		AboutUs,
		Setting,
		Credit,
	}
	/// <summary>
	/// Credits scroll speed in units per second. Update sets it to 0 while the left mouse button is
	/// held and to 1 otherwise.
	/// </summary>
	float creditMoveSpeed = 1f;
    #endregion
    #region Monobehavior

    // Use this for initialization
    IEnumerator Start () 
	{
		// Starts hidden so the menu is usable until a panel or the quit window turns it on.
		planeCover.SetActive(false);
		// Runs as a coroutine. The audio setup finishes within this frame and yields once at the
		// end.
		StartCoroutine( InitializeAudio() );

		Mz_ResizeScale.ResizingScale(background_transform);
		// ==================== MainMenu Button Area ==================== 
		play_button.clickEvent += new System.EventHandler(play_button_click_event);
		setting_button.clickEvent += new System.EventHandler(setting_button_click_event);
		aboutus_button.clickEvent += new System.EventHandler(aboutus_button_click_event);

		// Subscribes to the base scene's escape event. It only ever opens the quit window; closing
		// is left to the No button.
		escapeCommandEvent += Handle_escapeCommandEvent;
		confirmYesBT.clickEvent += new System.EventHandler(Handle_confirmYes_clickEvent);
		confirmNoBT.clickEvent += new System.EventHandler(Handle_confirmNo_clickEvent);
		leaveGameWindow.SetActive(false);

		// ==================== AboutUi Area ==================== 
		bugReport_button.clickEvent += new System.EventHandler(BugReport_button_click_event);
		developmentForum.clickEvent += new System.EventHandler(DevelopmentForum_click_event);
		likeUs_button.clickEvent += new System.EventHandler(likeUs_button_click_event);
		credit_button.clickEvent += new System.EventHandler(Credit_button_click_event);
		back_button.clickEvent += new System.EventHandler(Back_button_click_event);
		closeCreditUI_button.clickEvent += new System.EventHandler(CloseCreditUI_buttonClick_event);

		// ==================== Setting Area ==================== 
		closeSetting_button.clickEvent += new System.EventHandler(CloseSetting_buttonclick_event);
		resetProgress_button.clickEvent += new System.EventHandler(ResetProgress_buttonclick_event);
		restoreProgress_button.clickEvent += Handle_restoreProgress_button_click_event;
		music_button.clickEvent += new System.EventHandler(Music_button_click_event);
		effects_button.clickEvent += new System.EventHandler(Effects_button_click_event);

		// Waits one frame, so the singletons below are initialized after all button subscriptions
		// are in place.
		yield return null;
        MzFacebookIntegration.InitSingleton();
        SaveManager.InitSingleton();
        AdMob_androidConfig.Init();
    }

	void Handle_escapeCommandEvent ()
    {
		// Ignores escape while the quit window is already showing, or while any about, settings or
		// credits panel is open.
		if(leaveGameWindow.activeSelf == true || curGUIState != GUIState.none)
			return;

		leaveGameWindow.SetActive(true);
		planeCover.SetActive(true);
		// Slides the quit window from wherever it sits to the centre (0,0,-4) over one second.
		HOTween.To(leaveGameWindow.transform, 1f, 
		           new TweenParms ()
		           .Prop ("localPosition", new Vector3 (0, 0, -4))
		           .Ease (EaseType.EaseInOutBack));

    }
	void Handle_confirmYes_clickEvent (object sender, System.EventArgs e)
	{
		Application.Quit ();
	}

	/// <summary>
	/// Reverses the quit window slide to y=20. The window and cover are deactivated only when the
	/// tween completes, so the slide-out stays visible.
	/// </summary>
	void Handle_confirmNo_clickEvent (object sender, System.EventArgs e)
	{
		HOTween.To (leaveGameWindow.transform, 1f,
		            new TweenParms ()
		            .Prop ("localPosition", new Vector3 (0, 20, -4))
		            .Ease (EaseType.EaseInOutBack)
		            .OnComplete (() => {
			planeCover.SetActive (false);
			leaveGameWindow.SetActive (false);
		})
		            );
	}

	#endregion  Monobehavior
    #region MainMenu Button

	void play_button_click_event (object sender, System.EventArgs e)
	{
        // Leaves for the world map scene through the base class's stage-transition coroutine.
        StartCoroutine_Auto(GotoOtherStage(ScenesInstance.WorldMap));
    }

    void setting_button_click_event(object sender, System.EventArgs e)
    {
		curGUIState = GUIState.Setting;
		planeCover.SetActive(true);
		setting_group.SetActive(true);
		// Refreshes both labels on each opening, so they show the current toggle values even if
		// these changed elsewhere.
		RefreshAudioEffectStatus();
        RefreshAudioMusicStatus();
    }

    void aboutus_button_click_event(object sender , System.EventArgs e)
    {
		curGUIState = GUIState.AboutUs;
		planeCover.SetActive(true);
		aboutUs_group.SetActive(true);
	}

	#endregion MainMenu Button
    #region AboutUS Button
	void BugReport_button_click_event (object o, System.EventArgs e)
	{
	}

	void DevelopmentForum_click_event (object sender, System.EventArgs e)
	{
		Application.OpenURL("http://www.studio.example/forum");
	}

	void likeUs_button_click_event (object sender, System.EventArgs e)
	{
		Application.OpenURL("https://www.facebook.com/ExampleGamePage");
	}

	void Credit_button_click_event (object sender, System.EventArgs e)
	{
		GUI_anchor.SetActive(false);
		creditGroup_anchor.SetActive(true);
		// Resets the credits to their start position, so each visit scrolls from the beginning
		// rather than from where the last one stopped.
		credit_transform.localPosition = Vector3.zero;
		curGUIState = GUIState.Credit;
	}

	/// <summary>
	/// Closes both the about and settings groups and clears the state, returning to the bare menu
	/// from either panel.
	/// </summary>
	void Back_button_click_event (object sender, System.EventArgs e)
	{
		curGUIState = GUIState.none;
        planeCover.SetActive(false);
        aboutUs_group.SetActive(false);
		setting_group.SetActive (false);
	}
	void CloseCreditUI_buttonClick_event (object sender, System.EventArgs e)
	{
		creditGroup_anchor.SetActive(false);
		GUI_anchor.SetActive(true);
		// Returns to the about panel, not to the bare menu; planeCover is left on because the
		// about panel is still shown.
		curGUIState = GUIState.AboutUs;
	}
	#endregion AboutUS Button

	#region Setting button
	void CloseSetting_buttonclick_event (object sender, System.EventArgs e)
	{
		curGUIState = GUIState.none;
		planeCover.SetActive(false);
		setting_group.SetActive(false);
	}

	/// <summary>
	/// Flips the stored music flag first, then redraws the label from the new value. Reversing the
	/// order would show the old state.
	/// </summary>
	void Music_button_click_event (object sender, System.EventArgs e)
	{
		SetToggleMusicAudio();
		RefreshAudioMusicStatus();
	}

    void RefreshAudioMusicStatus()
    {
        if (ToggleMusicAudio)
        {
            musicButton_textmesh.text = "Music : On";
            // A tk2d text mesh does not rebuild its geometry when text is assigned; Commit applies
            // the change.
            musicButton_textmesh.Commit();
        }
        else
        {
            musicButton_textmesh.text = "Music : Off";
            musicButton_textmesh.Commit();
        }
    }

	void Effects_button_click_event (object sender, System.EventArgs e)
	{
		SetToggleEffectsAudio();
		RefreshAudioEffectStatus();
	}

    void RefreshAudioEffectStatus()
    {
        if (ToggleEffectAudio)
        {
            effectsButton_textmesh.text = "Effects : On";
            effectsButton_textmesh.Commit();
        }
        else
        {
            effectsButton_textmesh.text = "Effects : Off";
            effectsButton_textmesh.Commit();
        }
    }

	#region Reset GameData event
	void ResetProgress_buttonclick_event (object sender, System.EventArgs e)
	{
		// Slides the settings group off to y=20 in half a second. The reset window opens only in
		// OnComplete, so the two never overlap on screen.
		HOTween.To(setting_group.transform, 0.5f,
		           new TweenParms()
		           .Prop("localPosition", new Vector3(0,20,-4))
		           .Ease(EaseType.EaseInBack)
		           .OnComplete(()=>
		            {
				ActiveResetProgressWindow();
			}));
	}

	void Handle_restoreProgress_button_click_event (object sender, System.EventArgs e)
	{
		HOTween.To(setting_group.transform, 0.5f,
		           new TweenParms()
		           .Prop("localPosition", new Vector3(0,20,-4))
		           .Ease(EaseType.EaseInBack)
		           .OnComplete(()=>
		            {
				ActiveRestoreProgressWindow();
			}));
	}

	void ActiveResetProgressWindow ()
	{
		resetProgressWindow.SetActive(true);
		// Handlers are attached on each opening and removed in the close handler. This pairing
		// keeps a single subscription per open window; skipping the removal would make one click
		// run the handler several times.
		closeResetProgressWindow_button.clickEvent += new System.EventHandler(Handle_CloseResetWindowButton_click_event);
		reset_button.clickEvent +=new System.EventHandler(Handle_ResetButtonClick);
	}


	void Handle_CloseResetWindowButton_click_event (object sender, System.EventArgs e)
	{
		resetProgressWindow.SetActive(false);
		HOTween.To(setting_group.transform, 0.5f,
		           new TweenParms()
		           .Prop("localPosition", new Vector3(0,0,-4))
		           .Ease(EaseType.EaseOutBack));
		// Removing a newly constructed delegate works because C# delegates compare equal when they
		// have the same target and method.
		closeResetProgressWindow_button.clickEvent -= new System.EventHandler(Handle_CloseResetWindowButton_click_event);
		reset_button.clickEvent -=new System.EventHandler(Handle_ResetButtonClick);
	}

	void Handle_ResetButtonClick( object sender, System.EventArgs e)
	{
		// Erases every PlayerPrefs key, not only progress entries.
		PlayerPrefs.DeleteAll();
		// Reuses the close handler to hide the window, slide settings back to y=0 and unsubscribe
		// both buttons.
		Handle_CloseResetWindowButton_click_event(this, System.EventArgs.Empty);
	}
	#endregion Reset GameData
	#region Restore Progress
	/// <summary>
	/// Same open and close pattern as the reset window, but with a single close button.
	/// </summary>
	void ActiveRestoreProgressWindow ()
	{
		restoreProgressWindow.SetActive(true);
		closeRestoreWindowButton.clickEvent += new System.EventHandler(Handle_CloseRestoreWindowButtonclick_event);
	}


	/// <summary>
	/// Unsubscribes before starting the slide back. The reset close handler does the same steps
	/// with the tween first.
	/// </summary>
	void Handle_CloseRestoreWindowButtonclick_event (object sender, System.EventArgs e)
	{
		restoreProgressWindow.SetActive(false);
		closeRestoreWindowButton.clickEvent -= new System.EventHandler(Handle_CloseRestoreWindowButtonclick_event);
		HOTween.To(setting_group.transform, 0.5f,
		           new TweenParms()
		           .Prop("localPosition", new Vector3(0,0,-4))
		           .Ease(EaseType.EaseOutBack));
	}

	#endregion Restore Progress

	#endregion Setting button

	#region Background Music

	IEnumerator InitializeAudio()
	{
		// Lets the base scene set up its audio objects first; the lines below then configure the
		// background source it provides.
		base.InitializeAudio();
		audioBackground_Obj.audio.clip = background_clip;
		audioBackground_Obj.audio.loop = true;
		audioBackground_Obj.audio.volume = 0.8f;
		// Skips Play when the source is already playing, so the track does not restart from the
		// start if it was running.
		if(!audioBackground_Obj.audio.isPlaying)
		{
			audioBackground_Obj.audio.Play();
		}
		yield return null;
	}
	#endregion Background Music

	void MoveUPCreditAnchor ()
	{
		// Moves in the transform's local space. At 60 fps, deltaTime is about 0.0167, so with
		// speed 1 the credits rise about 0.0167 units per frame, or one unit per second.
		credit_transform.Translate(Vector3.up * Time.deltaTime * creditMoveSpeed);
	}

	protected override void Update ()
	{
		base.Update();
		if(curGUIState == GUIState.Credit)
		{
			// Holding the left mouse button or a touch sets the speed to 0 and pauses the scroll;
			// releasing it resumes at 1 unit per second.
			creditMoveSpeed = Input.GetMouseButton(0)? 0 : 1;
			MoveUPCreditAnchor();
		}

	}

}
