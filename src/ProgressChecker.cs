/*
 * Turns distance into level progress: Init measures the x span from the second room's spawn point
 * to the second-to-last room's end point, and UpdateProgress divides by it, clamped to 0..1.
 */
using UnityEngine;

public class ProgressChecker
{
    public int CurrentLevel;
    public float CurrentProgressNormalized;

    public float DistanceRequired;

    public void Init()
    {
        CurrentLevel = NSGameData.GameData.Instance.ProgressLvl;
        var begin = LevelsControl.Instance.Rooms[1];
        var end = LevelsControl.Instance.Rooms[LevelsControl.Instance.Rooms.Count - 2];

        DistanceRequired = end.EndPointPos.x - begin.SpawnPointPos.x;
        CurrentProgressNormalized = 0;
    }

    public void UpdateProgress(float distanceNow)
    {
        CurrentProgressNormalized = Mathf.Clamp01(distanceNow / DistanceRequired);
    }
}
