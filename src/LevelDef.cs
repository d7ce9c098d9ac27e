/*
 * Holds a room's anchor points so rooms can be chained. ToPos aligns the start point to a given
 * position, EndPointPos reports where the next room attaches, and the spawn marker can be toggled
 * and given one checkpoint.
 */
using UnityEngine;

public class LevelDef : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public Transform spawnPoint;
    public Transform finishPos;
    public Transform[] savePoints;
    private Transform checkpoint;

    public bool canBeSpawnRoom;
    public bool canBeLastRoom;
    public LevelsControl.RoomType roomType;

    public Vector3 SpawnPointPos => spawnPoint.position;
    public Vector3 EndPointLocalPos => endPoint.localPosition;
    /// <summary>
    /// Rotation and scale are ignored: a room at (10,0,0) with its end point at local (20,5,0)
    /// reports (30,5,0).
    /// </summary>
    public Vector3 EndPointPos => transform.position + endPoint.localPosition;
    public Vector3 StartPointLocalPos => startPoint.localPosition;


    public void ToPos(Vector3 stickPosition)
    {
        // A start point at local (2,0,0) and a target of (50,0,0) put the room at (48,0,0).
        transform.position = stickPosition - startPoint.localPosition;
    }

    public void CreatePointOn()
    {
        if (null != spawnPoint)
        {
            spawnPoint.gameObject.SetActive(true);
        }
    }

    public void CreatePointOff()
    {
        if (null != spawnPoint)
        {
            spawnPoint.gameObject.SetActive(false);
        }
    }

    public void AddSaveDot(Transform checkpointPrefab)
    {
        if (null != checkpoint)
        {
            return;
        }

        checkpoint = Instantiate(checkpointPrefab, spawnPoint);
        // With x zeroed, the checkpoint keeps the spawn point's x but sits at the room origin's y
        // and z, provided spawnPoint is unrotated and unscaled.
        Vector3 t = -spawnPoint.localPosition;
        t.x = 0;
        checkpoint.localPosition = t;
    }
}
