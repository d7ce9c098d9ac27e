/*
 * Base class for every stacked screen. It shows and hides a root object, fires the configured show
 * and hide events, and triggers the show or hide animation. Subclasses hook in through OnAwake,
 * OnStart, OnUpdateStart and OnOffStart instead of overriding the Unity callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using DG.Tweening;

public class UIScreen : MonoBehaviour {
    [SerializeField]
    protected EUIType screenType;

    [SerializeField]
    private GameObject rootView;
	
	[SerializeField]
	private UnityEvent hideBegin;

	[SerializeField]
	private UnityEvent showBegin;

    [SerializeField]
    private Animator animatorUI;

    static private int showId;
    static private int hideId;

    /// <summary>
    /// The trigger names are hashed once and shared by all screens.
    /// </summary>
    static UIScreen() {
        showId = Animator.StringToHash("show");
        hideId = Animator.StringToHash("hide");
    }

    public EUIType ScreenType {
        get {
            return screenType;
        }
    }

    protected virtual void Awake() 
    {
        // Screens start hidden until UIController calls On.
        rootView.SetActive(false);        
        OnAwake();
    }

    protected virtual void OnAwake()
    {        
    }

    protected virtual void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    public virtual void On()
    {
        rootView.SetActive(true);

        OnUpdateStart();

        if (animatorUI) {
            animatorUI.SetTrigger(showId);
            // Advancing the animator by one frame's time applies the show trigger immediately,
            // rather than waiting for the next animator update.
            animatorUI.Update(Time.deltaTime);
        }
    }

    public virtual void Off()
    {    
        OnOffStart();

        if (animatorUI) {
            animatorUI.SetTrigger(hideId);
        }

        rootView.SetActive(false);
    }

    /// <summary>
    /// Hides the screen without raising events or playing the animation.
    /// </summary>
    public virtual void OffNow()
    {        
        rootView.SetActive(false);
    }

    public virtual void Return() {
        UIController.Return();
    }

    protected virtual void OnOffStart()
    {
		this.hideBegin.Invoke ();
    }

    protected virtual void OnUpdateStart()
    {
		this.showBegin.Invoke ();
    }
}
