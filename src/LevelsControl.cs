/*
 * Builds the track of rooms for the current progress and keeps the player's respawn checkpoint.
 * RefreshAll chooses a prepared level or a composite one from saved progress. Each scene builder
 * then erases the old rooms and chains new instances end to start through CreatePoolessLevel,
 * which shares lastSpawnedPosition and the Rooms list. A scene is a leading empty room, then the
 * level rooms, then a finish room decorated for the last room's type. RefreshLevel rebuilds with
 * the scene type already chosen, and ReviveLevel rebuilds and then moves the checkpoint to the
 * latest spawn or save point the bottle has passed.
 */
using NSGameData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Sets itself as the static Instance in Awake, so scripts that read LevelsControl.Instance in
/// their own Awake depend on this one running first.
/// </summary>
public class LevelsControl : MonoBehaviour
{
    public enum SceneType
    {
        Regular,
        Random
    }

    public enum RoomType
    {
        Bethroom, //0
        Kitchen, //1
        Garage, // 2
        KidsRoom, // 3
        Gym, // 4
        LivingRoom, //5
        Undefined = -1
    }

    [System.Serializable]
    public struct PairTypePrefab
    {
        [SerializeField]
        public RoomType Key;

        [SerializeField]
        public Finisher Value;
    }

    /// <summary>
    /// Prepared levels in progress order, indexed by ProgressLvl, or filtered by roomType and
    /// indexed by that room's progress.
    /// </summary>
    [SerializeField] private List<LevelDef> roomsPrefabs;
    [SerializeField] private CompositeLevels _compositeLevels;
    [SerializeField] private GameObject emptyRoomPrefab;
    [SerializeField] private LevelDef _finishLevelPrefab;
    [SerializeField] private LevelDef _variativeFinishLevelPrefab;
    [SerializeField] private Transform finishPrefab;
    [SerializeField] private Transform titlePrefab;
    [SerializeField] public Transform CheckpointPrefab;
    [SerializeField] private float spawnDistanceAhead = 100f;
    [SerializeField] private float despawnOffsetX;
    [SerializeField] private Transform trackedObject;

    /// <summary>
    /// Filled in Awake; each entry's levelsNums lists the prefab indices that make up one composite
    /// level.
    /// </summary>
    private List<CompositeLevel> randomLevels;
    private float latestPoint = 0;
    /// <summary>
    /// Where the next room's start is placed; it moves to each new room's end point and goes back
    /// to zero in EraseLevels.
    /// </summary>
    private Vector3 lastSpawnedPosition;
    public int RandomLevelsCount => randomLevels.Count;
    public Vector3 LastCheckpoint { get; private set; }
    public List<LevelDef> RandomRoomsPrefabs => _compositeLevels.prefabs;
    /// <summary>
    /// Spawned rooms in track order: Rooms[0] is the empty lead room and Rooms[1] is the first real
    /// level room.
    /// </summary>
    public List<LevelDef> Rooms { get; private set; }

    public Transform Title { get; private set; }

    public static LevelsControl Instance { get; private set; }

    public int RoomCount
    {
        get { return roomsPrefabs.Count; }
    }

    public SceneType CurrentSceneType { get; private set; }

    [SerializeField]
    private List<PairTypePrefab> landPoints;

    /// <summary>
    /// Read fresh on each access; Undefined means progress is tracked by the global ProgressLvl
    /// instead of per room type.
    /// </summary>
    private RoomType nextRoomType => NSGameData.GameData.Instance.LastRoomType;

    private void Awake()
    {
        // Rooms must exist before any scene is built, and randomLevels before a composite scene is
        // built.
        Instance = this;
        Rooms = new List<LevelDef>();
        randomLevels = CompositeLevelsData.Load();
        NSGameData.GameData.Instance.Save();
    }

    private void CreateNewLevel(bool hide = false)
    {
        // The empty lead room always becomes Rooms[0], because the scene builders erase the list
        // just before calling this.
        CreatePoolessLevel(Instantiate(emptyRoomPrefab).transform, hide);
    }

    private void CreateEndLevel()
    {
        var currentLvl = Instantiate(_finishLevelPrefab).gameObject;
        CreateEnd(currentLvl.GetComponent<LevelDef>());
        CreatePoolessLevel(currentLvl.transform);
    }

    private void CreateEndLevelVariative(LevelDef prevLevel)
    {
        var currentLvl = Instantiate(_variativeFinishLevelPrefab).gameObject;
        CreateEndVariative(prevLevel.roomType, currentLvl.GetComponent<LevelDef>());
        CreatePoolessLevel(currentLvl.transform);
    }

    [SerializeField]
    private GameObject finishTrigger;
    [SerializeField]
    private GameObject finishTittle;
    
    private void AddName(Vector3 spawnPosition)
    {
        if (null == Title)
        {
            Title = Instantiate(titlePrefab);
        }
        // The title is created once and then only moved: its x is 1 unit past the given point, and
        // its y and z stay as they are.
        Title.position = new Vector3(spawnPosition.x + 1f, Title.position.y, Title.position.z);
    }
    private void CreatePoolessLevel(Transform room, bool hide = false)
    {
        var spawnedLvl = room.GetComponent<LevelDef>();
        // Chains rooms: a room placed at (0,0,0) with its end point at (12,0,0) makes the next
        // room start at (12,0,0).
        spawnedLvl.ToPos(lastSpawnedPosition);
        lastSpawnedPosition = spawnedLvl.EndPointPos;
        // The count is taken before Add: the lead room (count 0) gets neither call, the first
        // level room gets CreatePointOff, and later rooms get CreatePointOn.
        if (this.Rooms.Count > 1)
            spawnedLvl.CreatePointOn();
        else if (1 == this.Rooms.Count)
            spawnedLvl.CreatePointOff();
        Rooms.Add(spawnedLvl);
        // The room is still positioned and listed while hidden, so later rooms chain after it as
        // usual.
        if (hide)
            spawnedLvl.gameObject.SetActive(false);
    }

    private void CreateEnd(LevelDef level)
    {
        // The finish marker is parented to the level so that destroying the level also removes the
        // marker.
        if (null != level.finishPos)
        {
            var finish = Instantiate(finishPrefab);
            finish.parent = level.transform;
            finish.position = level.finishPos.position;
        }
        else
            CreateEndLevel();
    }

    private void CreateEndVariative(RoomType type, LevelDef level)
    {
        // List.Find returns a default struct when no key matches, so Value is null and the
        // Bethroom entry is used instead.
        var pair = landPoints.Find(k => k.Key == type);
        var prefab = pair.Value;
        if (null == prefab)
        {
            pair = landPoints.Find(k => k.Key == RoomType.Bethroom);
            prefab = pair.Value;
        }
        var f1 = Instantiate(prefab);
        f1.transform.parent = level.transform;
        // Three finishers go 1.5, 3 and 4.5 units along x from the room's start point, with the
        // title at 3 and the trigger at 1.5.
        f1.transform.position = level.startPoint.position + new Vector3(1.5f, 0, 0);
        
        var f2 = Instantiate(prefab);
        f2.transform.parent = level.transform;
        f2.transform.position = level.startPoint.position + new Vector3(3f, 0, 0);
        
        finishTittle.SetActive(true);
        finishTittle.transform.parent = level.transform;
        // The title's own y and z are added to the start point rather than replacing it, so they
        // act as offsets.
        finishTittle.transform.position = level.startPoint.position + new Vector3(3, finishTittle.transform.position.y, finishTittle.transform.position.z);
        
        var f3 = Instantiate(prefab);
        f3.transform.parent = level.transform;
        f3.transform.position = level.startPoint.position + new Vector3(4.5f, 0, 0);

        // The trigger is parented to the level like the finishers, so it goes away with it in
        // EraseLevels.
        Instantiate(finishTrigger, level.startPoint.position + new Vector3(1.5f, 0, 0), Quaternion.identity, level.transform);
    }

    public void RefreshAll()
    {
        // With 4 prefabs of the saved room type, room progress 0 to 3 gives Regular and progress 4
        // or more gives Random.
        if (nextRoomType != RoomType.Undefined)
        {
            var roomsCountByType = roomsPrefabs.FindAll(f => f.roomType == nextRoomType);
            if (NSGameData.GameData.Instance.GetRoomProgress(nextRoomType) < roomsCountByType.Count)
                CurrentSceneType = SceneType.Regular;
            else
                CurrentSceneType = SceneType.Random;
        }
        else
        {
            // With no room type, the global level index is compared with the total number of
            // prepared prefabs.
            if (NSGameData.GameData.Instance.ProgressLvl < roomsPrefabs.Count)
                CurrentSceneType = SceneType.Regular;
            else
                CurrentSceneType = SceneType.Random;
        }
        switch (CurrentSceneType)
        {
            case SceneType.Regular:
                SetPreparedLevelScene();
                break;
            case SceneType.Random:
                SetCompositeLevelScene();
                break;
        }
    }

    private void SetPreparedLevelScene()
    {
        EraseLevels();
        // The lead room is hidden here, but stays visible in the composite scene.
        CreateNewLevel(true);
        LevelDef levelToSpawn;
        if (nextRoomType != RoomType.Undefined)
        {
            var roomProgress = NSGameData.GameData.Instance.GetRoomProgress(nextRoomType);
            // Negative room progress is treated as the first level of that type.
            if (roomProgress < 0)
                roomProgress = 0;
            levelToSpawn = roomsPrefabs.FindAll(f => f.roomType == nextRoomType)[roomProgress];
        }
        else
        {
            var lvl = NSGameData.GameData.Instance.ProgressLvl;
            // Past the end, the last prepared level repeats: with 10 prefabs, progress 15 loads
            // index 9.
            if (lvl >= roomsPrefabs.Count)
                lvl = roomsPrefabs.Count - 1;
            levelToSpawn =  roomsPrefabs[lvl];
        }


        var currentLvl = Instantiate(levelToSpawn).gameObject;
        CreatePoolessLevel(currentLvl.transform);
        CreateEndLevelVariative(currentLvl.GetComponent<LevelDef>());
        // Rooms[1] is the level just spawned, so the first checkpoint is that level's spawn point.
        LastCheckpoint = Rooms[1].SpawnPointPos;
        AddName(LastCheckpoint);
        WallTitle.Instance.Show();
    }

    private void SetCompositeLevelScene()
    {
        EraseLevels();
        CreateNewLevel();

        LevelDef levelToSpawn;

        if (nextRoomType != RoomType.Undefined)
        {
            var j = 0;
            // Skips the leading entries whose levelsNums are empty; room progress then counts on
            // from the first entry that has levels.
            while (randomLevels[j].levelsNums.Length == 0)
            {
                j++;
            }

            var nums = randomLevels[j + NSGameData.GameData.Instance.GetRoomProgress(nextRoomType)].levelsNums;
            
            var levels = _compositeLevels.prefabs.FindAll(f => f.roomType == nextRoomType);
            
            // The ratio of prefabs of this type to all prefabs: 6 of 24 gives 0.25.
            float indexScale = (float) levels.Count / _compositeLevels.prefabs.Count;
            
            levelToSpawn = levels[(int) (nums[0] * indexScale)];
            
            // An index below the filtered count is used as it is; a larger one is scaled, so with
            // 6 levels and 0.25, index 10 becomes 2.
            for (int i = 0; i < nums.Length; i++)
            {
                if (nums[i] < levels.Count)
                {
                    levelToSpawn = Instantiate(levels[nums[i]]);
                    CreatePoolessLevel(levelToSpawn.transform);
                }
                else
                {
                    levelToSpawn = Instantiate(levels[(int) (nums[i] * indexScale)]);
                    CreatePoolessLevel(levelToSpawn.transform);
                }
                    
            }
        }
        else
        {
            // Without a room type, the composite entry is picked by the global level, and each
            // number indexes the full prefab list directly.
            var nums = randomLevels[NSGameData.GameData.Instance.ProgressLvl].levelsNums;
            levelToSpawn = _compositeLevels.prefabs[nums[0]];
            for (int i = 0; i < nums.Length; i++)
            {
                levelToSpawn = Instantiate(_compositeLevels.prefabs[nums[i]]);
                CreatePoolessLevel(levelToSpawn.transform);
            }
        }

        // levelToSpawn holds the last room instantiated, so the finish room is decorated for that
        // room's type.
        CreateEndLevelVariative(levelToSpawn);
        LastCheckpoint = Rooms[1].SpawnPointPos;
        AddName(LastCheckpoint);
        WallTitle.Instance.Show();
    }

    public void RefreshLevel()
    {
        // Rebuilds with the stored scene type without checking progress again; RefreshAll must
        // have set it first.
        switch (CurrentSceneType)
        {
            case SceneType.Regular:
                SetPreparedLevelScene();

                break;
            case SceneType.Random:
                SetCompositeLevelScene();
                break;
        }
    }


    public void ReviveLevel()
    {
        RefreshLevel();
        // Walks back from the last room to the nearest one whose spawn point lies behind the
        // bottle's x and that may serve as a spawn room.
        var i = Rooms.Count - 1;
        for (; i >= 0; i--)
        {
            if (PlayerBottleManager.Instance.transform.position.x > Rooms[i].SpawnPointPos.x
                && Rooms[i].canBeSpawnRoom)
                break;
        }

        // No spawn room behind the bottle: RefreshLevel's checkpoint at the level's start stays.
        if (i < 0)
            return;

        // A room with no save points respawns the player at its own spawn point.
        if (Rooms[i].savePoints == null || Rooms[i].savePoints.Length == 0)
            LastCheckpoint = Rooms[i].SpawnPointPos;
        else
        {
            var points = Rooms[i].savePoints;
            var j = points.Length - 1;
            for (; j >= 0; j--)
            {
                if (PlayerBottleManager.Instance.transform.position.x > points[j].position.x)
                    break;
            }

            // No save point behind the bottle yet: the room's spawn point, which it has passed.
            LastCheckpoint = j < 0 ? Rooms[i].SpawnPointPos : Rooms[i].savePoints[j].position;
        }
    }
    
    public void EraseLevels()
    {
        // The next scene chains from the origin again. Destroying each room also destroys
        // everything parented to it.
        lastSpawnedPosition = Vector3.zero;
        foreach (var lvl in Rooms)
        {
            Destroy(lvl.gameObject);
        }
        Rooms.Clear();
    }
}
