using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rooms that composed levels are built from; CompositeLevelsData numbers index this list.
/// </summary>
[CreateAssetMenu(fileName = "CompositeLevels", menuName = "Create composite levels")]
public class CompositeLevels : ScriptableObject
{
    public List<LevelDef> prefabs;
}
