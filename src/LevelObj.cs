/*
 * Holds a level object's start, end and top anchor transforms, with no behaviour.
 */
using UnityEngine;

public class LevelObj : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public Transform topPoint;
}
