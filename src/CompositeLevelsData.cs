using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// One composed level: the numbers of the rooms it chains, in order.
/// </summary>
[Serializable]
public class CompositeLevel
{
    public int[] levelsNums;
}

public static class CompositeLevelsData
{
    /// <summary>
    /// Reads the composed levels from Resources/CompositeLevels.
    /// </summary>
    public static List<CompositeLevel> Load()
    {
        var asset = Resources.Load<TextAsset>("CompositeLevels");
        return JsonConvert.DeserializeObject<List<CompositeLevel>>(asset.text);
    }
}
