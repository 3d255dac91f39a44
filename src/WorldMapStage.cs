/*
 * Runs the world map scene, the hub from which the player opens the shop, the manual, the social
 * window, team selection or a battle. Awake creates the manager singletons, and Start wires the
 * button click handlers, fits the camera and GUI anchors to the screen ratio, starts the
 * background music and clears the saved event data. curSceneState records which overlay is open,
 * so the escape handler and OnInput can send their work to it. Entering a battle goes through
 * PrepareForJoinBattle: it shows a confirm window with a dark cover behind it and binds the enter
 * and cancel handlers. Progress is saved before going to the main menu, on pause and on quit.
 */
using System;
using UnityEngine;

/// <summary>
/// World map stage is the central stage that connect with other side stage. This scene in the center of all stage.
/// From this stage player can make a decision for fight in Challenge Mode, Event Mode or doing something else. 
/// </summary>
public class WorldMapStage : Mz_BaseScene
{
    private static WorldMapStage instance;
    /// <summary>
    /// Lazily finds the object tagged GameController and caches its WorldMapStage component, so
    /// that object must exist and carry this component when the property is first read.
    /// </summary>
    public static WorldMapStage GetInstance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = GameObject.FindGameObjectWithTag("GameController");
                instance = obj.GetComponent<WorldMapStage>();
            }

            return instance;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the static cache means that after a scene reload the getter looks up the new
        // component instead of returning the destroyed one.
        instance = null;
    }

    /// <summary>
    /// general means no overlay is open; the manual and shop buttons set the other two values,
    /// which the escape handler and OnInput then read.
    /// </summary>
    public enum SceneState 
    { 
        general,
        manual,
        shop
    };

    public SceneState curSceneState; 
    public Mz_GuiButtonBeh mainMenu_button;
    public Mz_GuiButtonBeh sanctuary_island;
    public Mz_GuiButtonBeh social_button;
    public Mz_GuiButtonBeh fbFriendButton;
    public Mz_GuiButtonBeh shop_button;
    public Mz_GuiButtonBeh manual_button;
    public Mz_GuiButtonBeh team_button;

    public GameObject coverDarkPlane;
    /// <summary>
    /// Captured in Start while the plane is still hidden, and restored by the cancel handler,
    /// because PrepareForJoinBattle moves the plane along z.
    /// </summary>
    Vector3 darkCoverPlaneOriPos;
    public Transform topLeftGUI_anchor;
    public Transform topRightGUI_anchor;
    public GameObject ShopGUI_anchor;
    public GameObject socialWindowObj;
    public GameObject manualUI_anchor;
    public Camera clipingCamera;

    public Mz_GuiButtonBeh gold_button;
    public tk2dTextMesh gold_textmesh;
    public tk2dTextMesh exp_textmesh;
    public tk2dTextMesh challengeModeLevelTextmesh;

    public Transform sanctuaryIslandBase;
    public Transform fog_transform;

    public ShopControl shopGUI;

    public GameObject confirmBattleWindows;
    public Mz_GuiButtonBeh enterBattleButton;
    public Mz_GuiButtonBeh cancelButton;
    public tk2dTextMesh body_textmesh;

    /// <summary>
    /// Name passed to PrepareForJoinBattle; it is shown in the confirm window and given to the
    /// event date update when an event battle starts.
    /// </summary>
    string selectedBattle = string.Empty;

    public GameObject teamNotificationWindow;

    //Game just started !
    //***********************************************************************
    void Awake()
    {
        //Setting up important class before implement into scene
        ParseManager.InitSingleton();
        // Unity runs Awake before Start, so these singletons exist before Start calls
        // GameEventManager.GetInstance and before any later use of ManualManager.
        GameService.InitSingleton();
		DateTimeManager.InitSingleton ();
		ExpManager.InitSingleton ();
		ManualManager.InitSingleton ();
		GameEventManager.InitSingleton ();
    }

    // Use this for initialization
    void Start()
    {
        AdMob_androidPlugin.ShowBannerView();

        Mz_ResizeScale.ResizingScale(sanctuaryIslandBase);
        Mz_ResizeScale.ResizingScale(fog_transform);

        mainMenu_button.clickEvent += MainMenu_button_click_event;
        sanctuary_island.clickEvent += Handle_SanctuaryIsland;
        social_button.clickEvent += SocialButton_click_event;
        fbFriendButton.clickEvent += Handle_fbFriendButton_click_event;
        shop_button.clickEvent += Shop_buttonClick_event;
        manual_button.clickEvent += Manual_buttonclick_event;
        team_button.clickEvent += Handle_TeamButtonClickEvent;

        escapeCommandEvent += Handle_escapeCommandEvent;

        SyncDisplayTextmeshLabel();

        // The config is built only when none exists, so a shared config that already exists is
        // kept.
        if (UnitManager.ShareUnitConfig == null){
            UnitManager.ShareUnitConfig = new UnitConfig(true);
        }

        AdjustCameraCliping();
        InitializeAudio();

        // Clears any stored event data and saves it, so later scenes start from an empty event
        // entry.
        SaveManager.GetInstance.eventdata = string.Empty;
        SaveManager.GetInstance.SaveEVENTDATA();
		GameEventManager.GetInstance.ConnectingGameService ();

        // The position must be read before PrepareForJoinBattle can move the plane.
        darkCoverPlaneOriPos = coverDarkPlane.transform.localPosition;
        coverDarkPlane.SetActive(false);

        System.GC.Collect();
    }

    private void AdjustCameraCliping()
    {
        // Matches the current screen ratio against 4:3, 3:2, 16:10 and 16:9 and narrows the camera
        // viewport as the screen gets wider, pushing the top anchors outward. For example, at 16:9
        // the viewport runs from 15% to 85% of the width and the anchors sit at x = ±14. Any other
        // ratio leaves the rect and anchors as they are set in the scene.
        float clip_pos_y = 0.0f;
        float clip_scale_y = 1.0f;

        if (Mz_CameraHelper.IsApproximately(Mz_CameraHelper.GetCurrentRatio, 4f / 3f))
        {
            clipingCamera.rect = new Rect(0.025f, clip_pos_y, 0.95f, clip_scale_y);
            topLeftGUI_anchor.localPosition = new Vector3(-10, 0, 0);
            topRightGUI_anchor.localPosition = new Vector3(10, 0, 0);
        }
        else if (Mz_CameraHelper.IsApproximately(Mz_CameraHelper.GetCurrentRatio, 3f / 2f))
        {
            clipingCamera.rect = new Rect(0.075f, clip_pos_y, 0.85f, clip_scale_y);
            topLeftGUI_anchor.localPosition = new Vector3(-11.5f, 0, 0);
            topRightGUI_anchor.localPosition = new Vector3(11.5f, 0, 0);
        }
        else if (Mz_CameraHelper.IsApproximately(Mz_CameraHelper.GetCurrentRatio, 16f / 10f))
        {
            clipingCamera.rect = new Rect(0.1f, clip_pos_y, 0.78f, clip_scale_y);
            topLeftGUI_anchor.localPosition = new Vector3(-12.4f, 0, 0);
            topRightGUI_anchor.localPosition = new Vector3(12.5f, 0, 0);
        }
        else if (Mz_CameraHelper.IsApproximately(Mz_CameraHelper.GetCurrentRatio, 16f / 9f))
        {
            clipingCamera.rect = new Rect(0.15f, clip_pos_y, 0.70f, clip_scale_y);
            topLeftGUI_anchor.localPosition = new Vector3(-14, 0, 0);
            topRightGUI_anchor.localPosition = new Vector3(14, 0, 0);
        }
    }

    /// <summary>
    /// Calls the base method, which creates the audio object, then sets the clip to loop at 0.6
    /// volume. It plays only if the source is not already playing, so an ongoing track is not
    /// restarted.
    /// </summary>
    private void InitializeAudio()
    {
        //Create audio object
        base.InitializeAudio();

        //Play background
        audioBackground_Obj.audio.clip = background_clip;
        audioBackground_Obj.audio.loop = true;
        audioBackground_Obj.audio.volume = 0.6f;
        if (!audioBackground_Obj.audio.isPlaying)
            audioBackground_Obj.audio.Play();
    }

    //Event Methods
    //***********************************************************************
    private void Manual_buttonclick_event(object sender, EventArgs e)
    {
        // Setting the manual state makes escape close the manual and makes OnInput forward input
        // names to ManualManager.
        curSceneState = SceneState.manual;
        manualUI_anchor.SetActive(true);
		ManualManager.GetInstance.OpenManualBook ();
    }

    private void Handle_TeamButtonClickEvent(object sender, EventArgs e)
    {
        // Also bound to the button inside the team notification window, so both buttons lead to
        // the hero selection scene.
        StartCoroutine_Auto(GotoOtherStage(ScenesInstance.SelectHero));
    }

    private void MainMenu_button_click_event(object sender, EventArgs e)
    {
		// The save runs before the scene change starts.
		SaveManager.GetInstance.Save ();
        StartCoroutine_Auto(GotoOtherStage(ScenesInstance.MainMenu));
    }

    private void SocialButton_click_event(object sender, EventArgs e)
    {
        SetActiveSocialWindow();
    }

    /// <summary>
    /// Toggles the social window and the dark cover together, so a second call hides both.
    /// </summary>
    internal void SetActiveSocialWindow()
    {
        if (!socialWindowObj.activeSelf)
        {
            socialWindowObj.SetActive(true);
            coverDarkPlane.SetActive(true);
        }
        else
        {
            socialWindowObj.SetActive(false);
            coverDarkPlane.SetActive(false);
        }
    }

    private void Handle_fbFriendButton_click_event(object sender, EventArgs e)
    {
        // Login is requested only when the Facebook integration is initialised and no user is
        // logged in; otherwise the click does nothing.
        if (MzFacebookIntegration.GetInstance.isInit && !FB.IsLoggedIn)
        {
            MzFacebookIntegration.GetInstance.CallFBLogin();
        }
    }

    private void Shop_buttonClick_event(object sender, EventArgs e)
    {
        curSceneState = SceneState.shop;
        ShopGUI_anchor.SetActive(true);
    }

    private void Handle_escapeCommandEvent()
    {
        // In the general state escape saves and leaves for the main menu; in the manual and shop
        // states it only closes that overlay.
        if (curSceneState == SceneState.general)
        {
			SaveManager.GetInstance.Save();
			StartCoroutine_Auto(GotoOtherStage(ScenesInstance.MainMenu));
			return;
        }
        else if (curSceneState == SceneState.manual)
        {
            ManualManager.GetInstance.CloseThisObject();
            return;
        }
        else if (curSceneState == SceneState.shop)
        {
            shopGUI.CloseThisObject();
            return;
        }
    }

    internal void SyncDisplayTextmeshLabel()
    {
        gold_textmesh.text = SaveManager.GetInstance.gold.ToString();
        gold_textmesh.Commit();

        exp_textmesh.text = SaveManager.GetInstance.remainEXP.ToString() + " EXP";
        exp_textmesh.Commit();

        // currentLevel counts from zero, so a stored 0 shows as "1". Each Commit makes the tk2d
        // mesh show the new text.
        challengeModeLevelTextmesh.text = (SaveManager.GetInstance.currentLevel + 1).ToString();
        challengeModeLevelTextmesh.Commit();
    }

    private void Handle_SanctuaryIsland(object sender, EventArgs e)
    {
        Debug.Log("Team heroes: " + SaveManager.GetInstance.teamData.selectedHeroes);
        Debug.Log("Helper Team: " + SaveManager.GetInstance.teamData.selectedHelperList);

        // The heroes and the helpers must both be set before a battle can start. A null value does
        // not equal string.Empty and so goes to the battle branch.
        if (SaveManager.GetInstance.teamData.selectedHeroes == string.Empty || SaveManager.GetInstance.teamData.selectedHelperList == string.Empty)
        {
            Debug.LogWarning("Team never set up !");
            ActiveTeamNotificationWindow();
        }
        else
        {
            // The assignment expression sets BattleNames.SelectedBattleMode to "Challenge Mode"
            // and passes the same string as the battle name.
            PrepareForJoinBattle(BattleNames.SelectedBattleMode = "Challenge Mode");
        }
    }

    internal void PrepareForJoinBattle(string _name)
    {
        selectedBattle = _name;
        confirmBattleWindows.SetActive(true);

        coverDarkPlane.SetActive(true);
        Vector3 orip = coverDarkPlane.transform.localPosition;
        // Places the cover one unit beyond the window's z, keeping its x and y; the cancel handler
        // puts it back at the saved position.
        coverDarkPlane.transform.localPosition = new Vector3(orip.x, orip.y, confirmBattleWindows.transform.localPosition.z + 1.0f);

        // These three lookups by child name run only when the inspector fields are unassigned;
        // after that the found components are kept in the fields.
        if (enterBattleButton == null)
        {
            Transform enterBattleButton_tf = confirmBattleWindows.transform.Find("EnterButton");
            enterBattleButton = enterBattleButton_tf.GetComponent<Mz_GuiButtonBeh>();
        }

        if (cancelButton == null)
        {
            Transform cancelButton_tf = confirmBattleWindows.transform.Find("CancelButton");
            cancelButton = cancelButton_tf.GetComponent<Mz_GuiButtonBeh>();
        }

        if (body_textmesh == null)
        {
            Transform body_textmesh_tf = confirmBattleWindows.transform.Find("BodyTextmesh");
            body_textmesh = body_textmesh_tf.GetComponent<tk2dTextMesh>();
        }

        // Removing before adding leaves exactly one subscription of each handler, however often
        // this method is called, because removing a handler that is not subscribed does nothing.
        enterBattleButton.clickEvent -= Handle_EnterBattleButtonclick_event;
        cancelButton.clickEvent -= Handle_CancelButtonclick_event;
        enterBattleButton.clickEvent += Handle_EnterBattleButtonclick_event;
        cancelButton.clickEvent += Handle_CancelButtonclick_event;

        body_textmesh.text = selectedBattle;
        body_textmesh.Commit();
    }

    private void Handle_CancelButtonclick_event(object sender, EventArgs e)
    {
        // Both handlers are detached so that the closed window's buttons no longer act.
        enterBattleButton.clickEvent -= Handle_EnterBattleButtonclick_event;
        cancelButton.clickEvent -= Handle_CancelButtonclick_event;

        confirmBattleWindows.SetActive(false);

        coverDarkPlane.transform.localPosition = darkCoverPlaneOriPos;

        // The events window shares the dark cover, so the cover stays up while that window is
        // still open.
        if(!GameEventManager.GetInstance.eventsWindow_anchor.activeSelf){
            coverDarkPlane.SetActive(false);
        }
    }

    private void Handle_EnterBattleButtonclick_event(object sender, EventArgs e)
    {
        enterBattleButton.clickEvent -= Handle_EnterBattleButtonclick_event;
        cancelButton.clickEvent -= Handle_CancelButtonclick_event;

        // Only "EventMode" records the play date for the selected event; "Challenge Mode" skips
        // this step.
        if (BattleNames.SelectedBattleMode == "EventMode")
        {
            GameEventManager.GetInstance.UpdateLatePlayEventDate(selectedBattle);
        }
		StartCoroutine_Auto(GotoOtherStage(ScenesInstance.BattleStage));

        confirmBattleWindows.SetActive(false);

        // The cover stays on after the confirm window closes, for the scene change that follows.
        coverDarkPlane.SetActive(true);
    }

    private void ActiveTeamNotificationWindow()
    {
        teamNotificationWindow.SetActive(true);
        coverDarkPlane.SetActive(true);

        // Team_button is a new local variable, so the child lookup runs on each call.
        Mz_GuiButtonBeh Team_button = null;
        if (Team_button == null)
        {
            Transform Team_button_tf = teamNotificationWindow.transform.Find("Team_button");
            Team_button = Team_button_tf.GetComponent<Mz_GuiButtonBeh>();
        }

        // Remove-then-add keeps one subscription even when the notification window is opened
        // several times.
        Team_button.clickEvent -= Handle_TeamButtonClickEvent;
        Team_button.clickEvent += Handle_TeamButtonClickEvent;
    }

    public override void OnInput(string nameInput)
    {
        base.OnInput(nameInput);

        if (curSceneState == SceneState.manual)
        {
            // Input names reach the manual only while its state is active.
            ManualManager.GetInstance.ReceiveMessage(nameInput);
        }
    }

    protected override void OnApplicationPause(bool pauseStatus)
    {
        base.OnApplicationPause(pauseStatus);

        // Saves only when the application is paused, not when it resumes.
        if (pauseStatus)
        {
            SaveManager.GetInstance.Save();
        }
    }

    protected override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
        // Saves after the base quit handling has run.
        SaveManager.GetInstance.Save();
    }
}
