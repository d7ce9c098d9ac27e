using NSGameData;
using RemoteConfig;
using UnityEngine;

/// <summary>
/// Bonus rules of the current level: coin frenzy and the lava floor come on every X-th level, and
/// double fun is rolled once per room.
/// </summary>
public static class BonusLevels
{
    public static bool overrideLava;
    public static bool LavaPlaced;

    public static bool DoubleFun { get; private set; }

    public static bool IsCoinFrenzy
    {
        get { return IsEveryLevel(RemoteConfigUpdater.COIN_FRENZY_EVERY_X_LEVEL); }
    }

    public static bool IsLava
    {
        get { return overrideLava || IsEveryLevel(RemoteConfigUpdater.FLOOR_IS_LAVA_EVERY_X_LEVEL); }
    }

    public static void RollDoubleFun()
    {
        DoubleFun = Random.value < RemoteConfigUpdater.DOUBLE_FUN_PROBABILITY;
    }

    /// <summary>
    /// Counts shown level numbers, so every 5 means levels 5, 10, 15; zero or less means never.
    /// </summary>
    private static bool IsEveryLevel(int every)
    {
        return every > 0 && (GameData.Instance.ProgressLvl + 1) % every == 0;
    }
}
