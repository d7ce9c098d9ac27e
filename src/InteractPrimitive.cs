using UnityEngine;

/// <summary>
/// A moving part of a shelf; Shelf starts one of its movers with Init.
/// </summary>
public abstract class InteractPrimitive : MonoBehaviour
{
    public abstract void Init();

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }
}
