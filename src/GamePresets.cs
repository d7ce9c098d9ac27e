using System.Collections.Generic;

public static class GamePresets
{
    public const int LEVELS_TO_UNLOCK_NEXT_ROOM = 10;

    /// <summary>
    /// Rooms in play order; the room changes every LEVELS_TO_UNLOCK_NEXT_ROOM levels and the list
    /// repeats.
    /// </summary>
    public static readonly List<LevelsControl.RoomType> ROOM_SEQUENCE = new List<LevelsControl.RoomType>
    {
        LevelsControl.RoomType.Bethroom,
        LevelsControl.RoomType.Kitchen,
        LevelsControl.RoomType.Garage,
        LevelsControl.RoomType.KidsRoom,
        LevelsControl.RoomType.Gym,
        LevelsControl.RoomType.LivingRoom
    };

    /// <summary>
    /// Height over width above which a screen counts as narrow.
    /// </summary>
    public const float SCREEN_ASPECT_RATIO_LIMIT = 1.9f;

    public const string PRIVACY_POLICY_URL = "https://example.com/privacy-policy";
    public const string SUBSCRIPTION_TERMS_URL = "https://example.com/subscription-terms";
    public const string INSTAGRAM_URL = "https://example.com/instagram";
}
