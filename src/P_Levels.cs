/*
 * Owns level progress and level loading. Start builds the level button array from the table's
 * children, reads the unlocked count from PlayerPrefs and picks the current level. OnLevelComplete
 * advances and saves the counts, and after the last level it shows the completion screen.
 * LoadSelectedLevel loads the map for the current level, then resets the crowd, HUD, timer,
 * health, camera and vehicle in turn. LevelGui reads LevelUnlockedCnt to decide which buttons are
 * open. Level numbers are 1-based, while the button array is 0-based.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class P_Levels : GuiALRORIO<P_Levels>
{
	private const string CURRENT_LEVEL_STRING = "CurrentLevelGui";

	/// <summary>
	/// NOT SUPPOSED TO BE EDITED! Last level played is for high scores
	/// </summary>
	[HideInInspector]
	[TooltipAttribute("This is cached for the Highscores please do not change this variable at all in the inspector")]
	public int lastLevelPlayed = 1;
	
	public LookAtTargetSpot lookAtTargetSpot;
	[TooltipAttribute("The level table is in P_Levels please attach it here if it is not attached")]
	[SerializeField]
	private Transform _levelTableParent;
	[TooltipAttribute("This is your starting position object that is used by the LEVEL EDITOR for your vehicles starting position on the map, it should be called StartingPosition")]
    public Transform startingPosition;
    [TooltipAttribute("This is the amount of levels the player has played")]
    public int levelsPlayed;
    [TooltipAttribute("This is the amount of levels you have")]
    public int CurrentLevelCnt;

    [TooltipAttribute("This is the map data, you would of created it the first time you created a project, find it and place it in here, it is a scriptable object")]
    [SerializeField]
    private ImlLevelEditorData _mapData;

	private LevelGui[] _levelsGui;
	
	public int LevelUnlockedCnt
	{
		get;
		private set;
	}

	[TooltipAttribute("Main camera is the camera the player will be using, Vehicle selection cam is your Vehicle selection camera, make sure your vehicles selection cam is turned off")]
	public GameObject mainCamera, vehicleSelectionCamera;

	private void Start()
	{
		// Saved count of unlocked levels; a new player starts with only level 1 open.
		LevelUnlockedCnt = PlayerPrefs.GetInt(CURRENT_LEVEL_STRING, 1);
		_levelsGui = new LevelGui[_levelTableParent.childCount];

		for (int i = 0; i < _levelTableParent.childCount; i++)
		{
			var levelTransform = _levelTableParent.GetChild(i);
			var level = levelTransform.GetComponent<LevelGui>();
			level.SetLevelNum();
			// The slot comes from the parsed level number, not the child order, so children named
			// 1 to N fill the array whatever their sibling order; a number above the child count
			// throws here.
			_levelsGui[level.LevelNum - 1] = level;
		}

		CurrentLevelCnt = LevelUnlockedCnt;

		// If the saved unlocked count is larger than the number of levels, the current level is
		// clamped to the last one.
		if (OnHighestLevel)
		{
			CurrentLevelCnt = _levelsGui.Length;
		}
		
		
		lookAtTargetSpot = GameObject.Find("Arrow").GetComponent<LookAtTargetSpot>();
	}

    public void OnLevelComplete()
    {
        // Only finishing the highest unlocked level unlocks a new one, while replaying an earlier
        // level just moves to the next. With 5 levels, unlocked 3 and current 3 become unlocked 4
        // (saved) and current 4.
        if (CurrentLevelCnt >= LevelUnlockedCnt)
        {
            PlayerPrefs.SetInt(CURRENT_LEVEL_STRING, ++LevelUnlockedCnt);
        }

        CurrentLevelCnt++;

        if (OnHighestLevel)
        {
            
            // Example with 5 levels: unlocked 5 and current 5 become unlocked 6 (saved) and
            // current 6. This branch then sets current to 1 and unlocked back to 5 in memory,
            // while PlayerPrefs keeps 6, which Start later clamps.
            CurrentLevelCnt = 1;
            LevelUnlockedCnt--;
            OnGameCompleted();
            ALRORIOSingleton<GuiManager>.I.FadeOutAll();
            ALRORIOSingleton<GuiManager>.I.FadeInAShitTone(new[] { GuiALRORIO<P_GameCompletedScreen>.PT });
        }
		
        UpdateAllLevelGui();
        ALRORIOSingleton<P_HUD>.I.steeringWheel.enabled = false;
        ALRORIOSingleton<ReferenceManager>.I.playerHealth.MPlayerHealth = 100F;
    }

    public void UpdateAllLevelGui()
    {
        foreach(var level in _levelsGui)
        {
            level.UpdateGui();
        }
    }

    public void LoadSelectedLevel()
    {
        levelsPlayed++;
        // Load level
        _mapData.LoadLevel(CurrentLevelCnt);
        ALRORIOSingleton<P_HUD>.I.steeringWheel.enabled = true;
	
        foreach (var person in ALRORIOSingleton<crowdController>.I.activeCrowd) {
            person.GetComponent<global::person>().canCountTime = true;
            person.gameObject.SetActive(true);
            person.GetComponent<global::person>().pickedUp = false;
            crowdController.collectedAll = false;
        }
	
        ALRORIOSingleton<GuiManager>.I.FadeOutAll();
        ALRORIOSingleton<GuiManager>.I.FadeInAShitTone(new[] { GuiALRORIO<P_HUD>.PT });
	
        ALRORIOSingleton<GameManager>.I.GetGameReady();
        ALRORIOSingleton<GameManager>.I.EnablePlayer();
	
        // Must come after the level is loaded, because CurrentLevelGui indexes the button array
        // with the 1-based CurrentLevelCnt.
        ALRORIOSingleton<MinuteCounter>.I.timer = CurrentLevelGui.TimeToComplete; // once it's been loaded update time
        ALRORIOSingleton<MinuteCounter>.I.ResetAnalyticsTimer(); // resetting the timer 'Cause it'll be -1 previously
        ALRORIOSingleton<ReferenceManager>.I.playerHealth.ResetHealth();
	
        ALRORIOSingleton<P_HUD>.I.UpdateHealthBar();
	
        lookAtTargetSpot.GetCrowdSpot();
	
	
	
        ALRORIOSingleton<ReferenceManager>.I.player.inGame = true;
	
        // A paused game (time scale 0) is restarted at normal speed; scales whose size is 1 or
        // more are left as they are.
        if(Mathf.Abs(Time.timeScale) < 1f)
        {
            Time.timeScale = 1f;     //Only here to ensure players can only reset the level when the timer is running
        }

        ALRORIOSingleton<ParkingChecker>.I.enabled = true;
        // Vehicle placement, camera target, brake reset and vehicle enable run last, after the map
        // has been loaded.
        PlaceVehicleAtLevelStartingPosition();
        SetVehicleCameraTarget();
        ResetPlayer();
        EnableSelectedVehicleFromVehicleSelection();
        // Recorded so the high score panel opens on this level.
        lastLevelPlayed = CurrentLevelCnt;  
    }
	
	// this moves your user to the correct starting position based on the level you're currently on
    private void PlaceVehicleAtLevelStartingPosition()
    {
        ALRORIOSingleton<P_VehicleSelection>.I.PlaceVehicleAtStartingPosition();
    }
	
    private void SetVehicleCameraTarget()
    {
        ALRORIOSingleton<CamSmoothFollow>.I.target =
            ALRORIOSingleton<VehicleSelection>.I.SelectedVehicle.GetComponent<Transform>();
    }
	
    private void EnableSelectedVehicleFromVehicleSelection()
    {
        ALRORIOSingleton<ReferenceManager>.I.RefreshRefrences();
        ALRORIOSingleton<P_VehicleSelection>.I.EnableSelectedVehicle();
    }
	
    public void ResetPlayer()
    {
	
        // Full brake and handbrake plus zero velocity stop any motion carried over from before the
        // reload.
        ALRORIOSingleton<ReferenceManager>.I.carControl.brakeInput = 1f;
        ALRORIOSingleton<ReferenceManager>.I.carControl.handbrakeInput = 1f;
        ALRORIOSingleton<ReferenceManager>.I.player.rigidbody.velocity = Vector3.zero;
	
        Camera.main.GetComponent<CamSmoothFollow>().reset = true;
    }
	

    public LevelGui CurrentLevelGui
    {
        // CurrentLevelCnt is 1-based, so level 1 is slot 0.
        get { return _levelsGui[CurrentLevelCnt - 1]; }
    }

    public int AllStars
    {
        // Locked levels are left out of the sum, so their stars are not counted.
        get { return _levelsGui.Where((l) => l.IsUnlocked).Sum((l) => l.Stars); }
    }

    public int AllStarsAvailable
    {
        // Three stars per level, so 10 levels give 30.
        get { return _levelsGui.Length * 3; }
    }

    private void OnGameCompleted()
    {
        Debug.LogError("YOU FUCKING WON!");
    }

    private bool OnHighestLevel
    {
        // True once the current level number passes the last level, for example 6 with 5 levels.
        get { return CurrentLevelCnt > _levelsGui.Length; }
    }

    private void Back()
    {
        ALRORIOSingleton<GuiManager>.I.GoBack();
    }
	
	public IEnumerator CR_ShowRateUsScreenAfterCompleted()
	{
		yield return new WaitForSeconds(1f);
		ALRORIOSingleton<GuiManager>.I.FadeOutAll();
		ALRORIOSingleton<GuiManager>.I.FadeInAShitTone(new[] { GuiALRORIO<P_RateUsScreen>.PT });
		ALRORIOSingleton<ReferenceManager>.I.carControl.readUserInput = false;
		levelsPlayed = 0;
	}
	
	
	private void RateApp()
	{
		// Shows the rate screen only after at least six level loads and while hasBeenRated is
		// below 1. The coroutine waits one second, then swaps panels, blocks input and resets the
		// counter.
		if (levelsPlayed >= 6 && ALRORIOSingleton<P_RateUsScreen>.I.hasBeenRated < 1)
		{
			ALRORIOSingleton<ReferenceManager>.I.carControl.StopCar();
			StartCoroutine(CR_ShowRateUsScreenAfterCompleted());
		}
	}
	
	// Access function to vehicle selection menu
	public void VehicleSelectionMenu()
	{
		ALRORIOSingleton<GuiManager>.I.FadeOutAll();
		ALRORIOSingleton<ReferenceManager>.I.playerHealth.ResetHealth();
		mainCamera.SetActive(false);
		vehicleSelectionCamera.SetActive(true);
		ALRORIOSingleton<GuiManager>.I.FadeInAShitTone(new[] { GuiALRORIO<P_VehicleSelection>.PT });
		ALRORIOSingleton<ReferenceManager>.I.carControl.readUserInput = false;
		// The selected vehicle goes back to the position and rotation its Player component stores,
		// so it stands in place on the selection screen.
		ALRORIOSingleton<VehicleSelection>.I.SelectedVehicle.transform.position = ALRORIOSingleton<VehicleSelection>.I.SelectedVehicle.GetComponent<Player>().startingPos;
		ALRORIOSingleton<VehicleSelection>.I.SelectedVehicle.transform.rotation = ALRORIOSingleton<VehicleSelection>.I.SelectedVehicle.GetComponent<Player>().startingRot;
    }
	
	
}
