using UnityEngine;

public static class CamMode
{
    /// <summary>
    /// The camera the level is seen through.
    /// </summary>
    public static Camera ActiveCamera
    {
        get { return Camera.main; }
    }
}
