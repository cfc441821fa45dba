/*
 * Counts timer down by frame time while canCount is set, writes it to the HUD label as mm:ss, and
 * ends the game once it reaches zero. With canCount off, the label reads Practice Mode instead. A
 * second timer counts up alongside it and is zeroed by ResetAnalyticsTimer.
 */
using UnityEngine;

public class MinuteCounter : ALRORIOSingleton<MinuteCounter> {
	
    [Tooltip("This is the current timer.\nThere is no need to set it from here.\nIt gets set within the levels panel in the main menu")]
    public float timer;
	        
    [Tooltip("This is the timer we use for analytics\n In Analytics.cs we access it")]
    float analyticsTimer;

    [Tooltip("This is the label we use within P_Hud\n if this is not on you will find it there" )]
    public UILabel timerLabel;

    private float minutes;
    [Tooltip("This is the amount of seconds we have\n I know this is trivial :) \n Again do not set this here it is done within\nLevels")]
    public float seconds;
	public float milliseconds;

    [Tooltip("This is a little hack\n I do this so that when in practice mode you cannot count down\n and lose the game")]
    public bool canCount;

	// Use this for initialization
	void Start () {
		
		// The label is found by its full hierarchy path, so Update needs that object to exist when
		// Start runs.
		timerLabel = GameObject.Find("MainMenu/Camera/P_HUD/Top/Label").GetComponent<UILabel>();

	}
	
	// Update is called once per frame
	void Update () {

        if ( canCount ) {



				timer -= Time.deltaTime;

				// It grows by the same frame time, so it measures time spent counting rather than
				// time left.
				analyticsTimer += Time.deltaTime;
        
                // For example, timer 125.5 gives minutes 2, seconds 5 and milliseconds 500, shown
                // as 02:05.
                minutes = Mathf.FloorToInt(timer/60f);
                seconds = Mathf.FloorToInt(timer - minutes * 60);
                milliseconds = timer - (Mathf.Floor(timer));
                milliseconds = Mathf.Floor(milliseconds*1000);
                string niceTime = string.Format("{0:00}:{1:00}", minutes, seconds);
	                 timerLabel.text = niceTime;

					// The time runs out once the countdown reaches zero.
					if(timer <= 0)
					{
                        // At zero or below, the player is disabled, all panels fade out, the lost
                        // screen fades in, and the player is marked out of game.
                        ALRORIOSingleton<GameManager>.I.DisablePlayer();
                        ALRORIOSingleton<GuiManager>.I.FadeOutAll();
                        ALRORIOSingleton<GuiManager>.I.FadeInAShitTone(GuiALRORIO<P_YouLostScreen>.PT);
						print("GameLost Because we ran out of time or did not set the timer");
						ReferenceManager.I.player.inGame = false;
					}
				

        } else {

            timerLabel.text = "Practice Mode";

            return;
         }

	}

	public void ResetAnalyticsTimer () {

		analyticsTimer = 0f;
	}

}
