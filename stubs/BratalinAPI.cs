// Stand-in for the online high-score service (outside code): it answers a frame later, as a server
// would, from the local file highscores.txt in the working folder, one "level,player,score" a line.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

public class HighScore
{
    public string User;
    public int Score;

    public HighScore(string user, int score)
    {
        User = user;
        Score = score;
    }
}

public class BratalinAPI : MonoBehaviour
{
    public const string ScoresFile = "highscores.txt";

    // The best count scores of the level, highest first; onFailure when there are none.
    public void GetHighscores(int level, int count, Action<HighScore[]> onSuccess, Action<Exception> onFailure)
    {
        StartCoroutine(Answer(level, count, onSuccess, onFailure));
    }

    private IEnumerator Answer(int level, int count, Action<HighScore[]> onSuccess, Action<Exception> onFailure)
    {
        yield return null;
        var scores = !File.Exists(ScoresFile) ? new HighScore[0] : File.ReadLines(ScoresFile)
            .Select(line => line.Split(',')).Where(f => f.Length == 3 && f[0].Trim() == level.ToString())
            .Select(f => new HighScore(f[1].Trim(), int.Parse(f[2]))).OrderByDescending(h => h.Score).Take(count).ToArray();
        if (scores.Length > 0)
            onSuccess(scores);
        else
            onFailure(new Exception("No highscores for level " + level));
    }
}
