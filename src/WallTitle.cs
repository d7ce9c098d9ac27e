/*
 * A singleton wrapper over a DOTween animation: Show rewinds it to its start and Hide restarts it.
 */
using DG.Tweening;
using UnityEngine;


public class WallTitle : MonoBehaviour
{
    public static WallTitle Instance { get; private set; }

    [SerializeField] private DOTweenAnimation thisAnimation;


    private void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        thisAnimation.DORewind();
    }

    public void Hide()
    {
        thisAnimation.DORestart(false);
    }
}
