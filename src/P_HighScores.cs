/*
 * Shows the online high score table for a level chosen in a popup list, which starts on the last
 * level P_Levels recorded as played. GetScores asks BratalinAPI for the top ten scores of that
 * level and shows a placeholder at once. The success callback then fills the two columns, and the
 * failure callback sets a message on the status label.
 */
using UnityEngine;
using System.Linq;
using System;

public class P_HighScores : GuiALRORIO<P_HighScores>
{
    [TooltipAttribute("This is the Labels required for the highscores, you will find them attached to this object in the hierarchy")]
	public UILabel hsUser, hsScoreLabel;

    [TooltipAttribute("This is the Labels required for the highscores, you will find them attached to this object in the hierarchy")]
	public UILabel hsLevelNum;

    [TooltipAttribute("This is the label that will return the state of the post scores or get scores, it will return failure or non failure")]
    public UILabel _statusLabel;

    [TooltipAttribute("This is the list of levels the player can check highscores on")]
    public UIPopupList levels;
	
	private int levelSelected;
	
	public void GetStringToInt(string levelNum)
	{
		levelSelected = int.Parse(levelNum);
	}
	
	 void Start()
	{
        levels.value = ALRORIOSingleton<P_Levels>.I.lastLevelPlayed.ToString();
	}
	
	/// <summary>
	/// Gets the scores from the server.
	/// </summary>
    public void GetScores()
    {
        // levels.value must hold an integer string such as "4", or int.Parse throws.
        hsLevelNum.text = " Level " + int.Parse(levels.value).ToString();
        GetStringToInt(levels.value); // making sure i retrieve the correct level number
        ALRORIOSingleton<BratalinAPI>.I.GetHighscores(levelSelected, 10, GetSuccess, GetFailed);  // Refreshes the highscore list
        // A single "..." row with score 0 stands in until the request returns.
        DisplayHighscores(new [] { new HighScore("...", 0)});
        _statusLabel.text = "Getting awesome highscores...";
    }

	/// <summary>
    /// This method is called on fetch highscores success.
	/// </summary>
    void GetSuccess(HighScore[] hs)
    {
        var currentTime = System.DateTime.Now;
        // Only the seconds are zero-padded, so 14:05:07 shows as "14.5.07".
        _statusLabel.text = "Refreshed highscores at " + currentTime.Hour + "." + currentTime.Minute + "." + currentTime.Second.ToString("00");
        DisplayHighscores(hs);
    }
	
	/// <summary>
    /// This method is called when retrieving highscores fails
	/// </summary>
    void GetFailed(System.Exception e)
    {
        _statusLabel.text = "We couldn't fetch the highscores for you.\nThere may not be any scores posted.";
    }
	
	 void DisplayHighscores(HighScore[] highScores)
    {
        var passedColor = Color.white.Hex();

        // Each column starts with a header line plus the value Color.white.Hex() returns, then one
        // line per score in the order received; an empty array leaves only the header.
        hsUser.text = highScores.Aggregate("Player ------\n" + passedColor,
            (current, highScore) => current + highScore.User + "\n");

        hsScoreLabel.text = highScores.Aggregate("------ Score\n" + passedColor,
            (current, highScore) => current + highScore.Score + "\n");
    }

    private void Back()
    {
        ALRORIOSingleton<GuiManager>.I.GoBack();
    }
}
