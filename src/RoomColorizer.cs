/*
 * Colors and textures one room's wall, floor and skirting renderers from the level color table on
 * StateGameManager, chosen by the last room type and the progress level. Start and OnEnable both
 * call SetRoomColors, which may also place a lava floor and then passes the chosen colors to
 * SwitchColorAroundMarketingBuild; the Hub.SwitchColorAround stream triggers that method too.
 * Static flags are shared by every instance: the chroma flags hide renderers, AroundColor paints
 * everything green, and a room with a custom material sets a wallpaper override that makes later
 * rooms hide their own renderers.
 */
using System;
using System.Collections.Generic;
using NSGameData;
using UniRx;
using UnityEngine;

[Serializable]
public class RoomColor
{
    public Color wallColor = Color.blue;
    public Color plintusColor = Color.red;
    public Color floorColor = Color.white;
}

[Serializable]
public class RoomColorData
{
    public RoomColor[] configColors;
    public Texture2D[] configTextures;
}

public class RoomColorizer : MonoBehaviour
{
    [SerializeField]
    private Renderer wallRender;

    [SerializeField]
    private Renderer floorRender;

    [SerializeField]
    private Renderer plintusRender;
    /// <summary>
    /// Wall width factor computed in OnValidate for rooms with a custom material.
    /// </summary>
    private float estimatedScale =1f;

    private StateGameManager manager;
    [SerializeField]
    private Material customMaterial;

    [SerializeField]
    private Color plintusColor;
    [SerializeField]
    private Color floorColor;
    /// <summary>
    /// Static, so a custom-material room's override reaches other rooms until that room is disabled
    /// or destroyed.
    /// </summary>
    private static bool overrideWallpaper = false;
    private static Material overrideMaterial;

    [SerializeField] private LevelDef levelDef;
    [SerializeField] private GameObject lavaFloorGameObject;
    public static bool ChromaFloor;
    public static bool ChromaWall;
    public static bool ChromaKey;

    public static bool AroundColor = false;
    private Color _floorColor;
    private Color _plintusColor;
    private Color _wallColor;
    [SerializeField] private List<Renderer> _listRenderers = new List<Renderer>();
    [Space]
    [SerializeField] private Material _matForObject;

    private void Awake()
    {
        // AddTo ties the subscription to this object's lifetime.
        Hub.SwitchColorAround
            .Subscribe(x =>
            {
                SwitchColorAroundMarketingBuild();
            })
            .AddTo(this);
    }

    private void Start()
    {
        manager = StateGameManager.Instance;
        // A custom-material room clears any stale override before SetRoomColors sets it again.
        if(customMaterial != null)
            overrideWallpaper = false;
        if (ChromaWall || ChromaKey)
        {
            wallRender.enabled = false;
            plintusRender.enabled = false;
        }

        if (ChromaFloor || ChromaKey)
        {
            floorRender.enabled = false;
        }
        
        SetRoomColors();
    }

    public void OnEnable()
    {
        // The first OnEnable runs before Start, while manager is still null, so it exits early;
        // later re-enables recolor the room.
        SetRoomColors();
    }

    public void SetRoomColors()
    {
        if (manager == null)
        {
            return;
        }

        // Room types map to rows of levelColors; unlisted types and Undefined fall back to row 0.
        int colorProfile = 0;
        if (NSGameData.GameData.Instance.LastRoomType == LevelsControl.RoomType.Bethroom)
        {
            colorProfile = 0;
        }
        else if (NSGameData.GameData.Instance.LastRoomType == LevelsControl.RoomType.KidsRoom)
        {
            colorProfile = 1;
        }
        else if (NSGameData.GameData.Instance.LastRoomType == LevelsControl.RoomType.Garage)
        {
            colorProfile = 2;
        }
        else if (NSGameData.GameData.Instance.LastRoomType == LevelsControl.RoomType.Kitchen)
        {
            colorProfile = 3;
        }else if (NSGameData.GameData.Instance.LastRoomType == LevelsControl.RoomType.Gym)
        {
            colorProfile = 4;
        }else if (NSGameData.GameData.Instance.LastRoomType == LevelsControl.RoomType.LivingRoom)
        {
            colorProfile = 5;
        }else if (NSGameData.GameData.Instance.LastRoomType == LevelsControl.RoomType.Undefined)
        {
            colorProfile = 0;
        }

        var stateIndex = NSGameData.GameData.Instance.ProgressLvl;
        var configColors = manager.levelColors[colorProfile].configColors;
        // Textures always come from row 0. Both lookups wrap by progress level, so level 7 with 3
        // color entries uses index 1.
        var configsTextures = manager.levelColors[0].configTextures;
        var config = configColors[stateIndex % configColors.Length];
        var tex = configsTextures[stateIndex % configsTextures.Length];

        if(customMaterial != null)
        {
            wallRender.material = customMaterial;
            overrideWallpaper = true;
            overrideMaterial = customMaterial;
            floorRender.material.color = floorColor;
            plintusRender.material.color = plintusColor;
        }else if (overrideWallpaper && overrideMaterial != null)
        {
            // Another room's custom wallpaper is active, so this room hides its own surfaces.
            wallRender.enabled = false;
            floorRender.enabled = false;
            plintusRender.enabled = false;
        }
        else
        {
            wallRender.material.SetColor("_MainColor", config.wallColor);
            wallRender.material.mainTexture = tex;
            if(levelDef == null)
                levelDef = GetComponentInParent<LevelDef>();
            // Tiles twice per unit of room length: an end point at x 15 gives 30 repeats across
            // and 3.5 down.
            var tileRepeats = levelDef.endPoint.localPosition.x * 2;
            wallRender.material.mainTextureScale = new Vector2(tileRepeats, 3.5f);
        }

        //Lava
        if (BonusLevels.IsLava && lavaFloorGameObject != null && !BonusLevels.LavaPlaced)
        {
            // LavaPlaced is static, so only the first room to reach this point gets a lava floor.
            // It sits 70 units to the right once progress passes the room count, and 70 to the
            // left otherwise.
            BonusLevels.LavaPlaced = true;
            var lavaObj = GameObject.Instantiate(lavaFloorGameObject, gameObject.transform);
            if (GameData.Instance.progressLvl > LevelsControl.Instance.RoomCount)
            {
                lavaObj.transform.position = gameObject.transform.position + Vector3.right * 70;
            }
            else
            {
                lavaObj.transform.position = gameObject.transform.position + Vector3.left * 70;
            }
        }
        // Override rooms keep their colors and skip the stored palette and the color switch.
        if (overrideWallpaper) return;
        floorRender.material.color = config.floorColor;
        // Falls back to the first Renderer found in children when none was assigned.
        if (plintusRender != null)
        {
            plintusRender.material.color = config.plintusColor;
        }
        else if(InitPlintusRenderer())
        {
            plintusRender.material.color = config.plintusColor;
        }

        _wallColor = config.wallColor;
        _plintusColor = config.plintusColor;
        _floorColor = config.floorColor;
        SwitchColorAroundMarketingBuild();
    }



    private void OnValidate()
    {
        InitPlintusRenderer();

        if (levelDef == null)
            levelDef = GetComponentInParent<LevelDef>();
        if (customMaterial == null)
        {
            transform.localScale = Vector3.one;
        }
        else
        {
            wallRender.sharedMaterial = customMaterial;
            if (levelDef != null)
            {
                // Editor layout for custom wallpaper: with the end point at x 10 the scale is 3,
                // so the object is stretched to 6 across and moved 10 units left.
                estimatedScale = 1f + 20f / levelDef.endPoint.localPosition.x;
            }
            transform.localScale = new Vector3(estimatedScale * 2, 1, 1);
            transform.localPosition = Vector3.left * 10;
        }
    }

    private bool InitPlintusRenderer()
    {
        // GetComponentInChildren also checks this object itself.
        if(plintusRender == null)
            plintusRender = GetComponentInChildren<Renderer>();
        return plintusRender != null;
    }

    private void OnDestroy()
    {
        // Releases the override so other rooms draw their own surfaces again.
        if(customMaterial != null)
            overrideWallpaper = false;
    }

    private void OnDisable()
    {
        if(customMaterial != null)
            overrideWallpaper = false;
    }

    private void SwitchColorAroundMarketingBuild()
    {
        // Paints the surfaces green and puts _matForObject on the listed renderers; turning it off
        // restores the colors saved by SetRoomColors, which stay at their defaults until that
        // method has run.
        if (AroundColor)
        {
            wallRender.material.SetColor("_MainColor", Color.green);
            floorRender.material.color = Color.green;
            plintusRender.material.color = Color.green;
            foreach (var listedRenderer in _listRenderers)
            {
                if(_matForObject != null)
                    listedRenderer.material = _matForObject;
            }
        }
        else
        {
            wallRender.material.SetColor("_MainColor", _wallColor);
            floorRender.material.color = _floorColor;
            plintusRender.material.color = _plintusColor;
        }
    }
}
