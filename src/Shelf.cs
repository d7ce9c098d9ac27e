/*
 * When play starts, initialises one of the shelf's interaction movers: a random one when there are
 * several, otherwise the first.
 */
using UnityEngine;

public class Shelf : MonoBehaviour
{
    public enum Mode
    {
        Static,
        HorizontalMove,
        VerticalMove,
        BreakRight,
    }
    public Mode mode = Mode.Static;

    [SerializeField]
    private InteractPrimitive[] movers;


    private void Start()
    {
        if (movers.Length > 1)
            movers[Random.Range(0, movers.Length)].Init();
        else
            movers[0].Init();
    }

    public void ColliderTrigger()
    {
        
    }
}
