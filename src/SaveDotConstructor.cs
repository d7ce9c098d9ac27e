/*
 * On Awake, gives the checkpoint prefab from LevelsControl to the level so the level can add its
 * save dot.
 */
using UnityEngine;

public class SaveDotConstructor: MonoBehaviour
{
    [SerializeField]
    private LevelDef _level;
    private void Awake()
    {
        // LevelsControl.Instance must already be set, so its Awake has to run before this one.
        _level.AddSaveDot(LevelsControl.Instance.CheckpointPrefab);
    }
}
