/*
 * Runs the in-game HUD. It scales player health into the health slider, restarts the current
 * level, and returns to the level list while stopping the car. It also cycles the follow camera
 * through preset height and distance pairs when C is pressed.
 */
using UnityEngine;

public class P_HUD : GuiALRORIO<P_HUD> 
{
	// Store info about the cameras update positions in here
	[System.Serializable]
	public class CamPostions
	{
		public int camHeight;
		public int camDistance;
	}

	[TooltipAttribute("Attach the health bar to this object, the health bar will be found within this scripts gameobject")]
	public UISlider _healthBar;																		
	public TouchWheel steeringWheel;

	public CamPostions[] camPositions;

	[TooltipAttribute("This is the current index the camera is at")]
	public int camIndex = 0;

    public void UpdateHealthBar()
    {
        // Health is taken as 0 to 100 and divided down to the slider's 0 to 1 range, so 75 health
        // shows as 0.75.
        _healthBar.value = (ALRORIOSingleton<ReferenceManager>.I.playerHealth.MPlayerHealth / 100f);
    }

	public void Restart()
	{
        ALRORIOSingleton<P_HUD>.I.steeringWheel.enabled = true;
        // LoadSelectedLevel reloads the level at CurrentLevelCnt and already resets the crowd, and
        // the loop below repeats that reset.
        ALRORIOSingleton<P_Levels>.I.LoadSelectedLevel();

        foreach (var person in ALRORIOSingleton<crowdController>.I.activeCrowd) {
            person.GetComponent<global::person>().canCountTime = true;
            person.gameObject.SetActive(true);
            person.GetComponent<global::person>().pickedUp = false;
            crowdController.collectedAll = false;
        }
	}

	public void Levels()
	{
        ALRORIOSingleton<P_HUD>.I.steeringWheel.enabled = false;
        // Input is cut and the car stopped before the level list fades in, so the vehicle does not
        // keep moving behind the menu.
        ALRORIOSingleton<ReferenceManager>.I.carControl.DisableUserInput();
        ALRORIOSingleton<ReferenceManager>.I.carControl.StopCar();
		ALRORIOSingleton<GuiManager>.I.FadeOutAll();
		ALRORIOSingleton<GuiManager>.I.FadeInAShitTone(new[] { GuiALRORIO<P_Levels>.PT });
	}

	void Update()
	{
		// This lets us switch through the cameras positions!
		if(Input.GetKeyDown(KeyCode.C))
		{
			NextCam();
		}
	}
	void NextCam()
	{
		// Wraps round: with three positions the index goes 0, 1, 2, then back to 0.
		if(camIndex < camPositions.Length - 1)
		{
			camIndex ++ ;
		}
		else
		{
			camIndex = 0;
		}

		Camera.main.GetComponent<CamSmoothFollow>().height = camPositions[camIndex].camHeight;
		Camera.main.GetComponent<CamSmoothFollow>().distance = camPositions[camIndex].camDistance ;
	}
}
