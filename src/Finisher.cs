using UnityEngine;

/// <summary>
/// Landing marker of the finish room; LevelsControl lays three of them per finish room.
/// </summary>
public class Finisher : MonoBehaviour
{
}
