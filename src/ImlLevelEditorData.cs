/*
 * Applies one level's layout: LoadLevel moves the starting-position transform held by P_Levels,
 * the active object named TargetSpot[S] and every crowd member to that level's stored poses. A
 * level number outside 1..levels.Length throws, and a level with fewer passenger positions than
 * crowd members throws part-way, after the start and spot have moved.
 */
using UnityEngine;

public class ImlLevelEditorData : ScriptableObject
{
    [System.Serializable]
    public class LevelData
    {
        public Vector3 startingPosition;
        public Quaternion startingRotation;
        public Vector3 targetSpotPosition;
        public Quaternion targetSpotRotation;
        [TooltipAttribute("One position for each person of the crowd, in the crowd's order")]
        public Vector3[] passengerPositions;
    }

    [TooltipAttribute("Level 1 is the first entry")]
    public LevelData[] levels;

    public void LoadLevel(int levelNum)
    {
        var level = levels[levelNum - 1];

        var start = ALRORIOSingleton<P_Levels>.I.startingPosition;
        start.position = level.startingPosition;
        start.rotation = level.startingRotation;

        var targetSpot = GameObject.Find("TargetSpot[S]").transform;
        targetSpot.position = level.targetSpotPosition;
        targetSpot.rotation = level.targetSpotRotation;

        var crowd = ALRORIOSingleton<crowdController>.I.activeCrowd;
        for (int i = 0; i < crowd.Length; i++)
        {
            crowd[i].transform.position = level.passengerPositions[i];
        }
    }
}
