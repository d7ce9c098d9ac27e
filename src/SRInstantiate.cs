/*
 * Thin static wrappers that pass prefabs, and optionally a position and rotation, to
 * Object.Instantiate and return the new copy.
 */
using UnityEngine;

public static class SRInstantiate
{
    public static T Instantiate<T>(T prefab) where T : Component
    {
        return Object.Instantiate(prefab);
    }

    public static GameObject Instantiate(GameObject prefab)
    {
        return Object.Instantiate(prefab);
    }

    public static T Instantiate<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        return Object.Instantiate(prefab, position, rotation);
    }
}
