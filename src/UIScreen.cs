using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;
using DG.Tweening;

/// <summary>
/// Base window: shows and hides a root view, fires the show and hide events, and drives optional
/// show and hide animator triggers.
/// </summary>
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

    static private int show_id;
    static private int hide_id;

    static UIScreen() {
        // Trigger hashes are computed once for all screens.
        show_id = Animator.StringToHash("show");
        hide_id = Animator.StringToHash("hide");
    }

    public EUIType ScreenType {
        get {
            return screenType;
        }
    }

    protected virtual void Awake() 
    {
        // The view starts hidden so a freshly created screen is invisible until On is called.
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
            animatorUI.SetTrigger(show_id);
            // Updating the animator right away applies the show state in the same frame rather
            // than on the next one.
            animatorUI.Update(Time.deltaTime);
        }
    }

    public virtual void Off()
    {    
        OnOffStart();

        if (animatorUI) {
            animatorUI.SetTrigger(hide_id);
        }

        // The view is deactivated right after the hide trigger, so a hide animation does not get
        // to play out.
        rootView.SetActive(false);
    }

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
