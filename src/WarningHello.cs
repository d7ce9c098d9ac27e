/*
 * Shows a banner by lowering uiRoot's top edge by parentTransform's height, and hides it by
 * restoring that edge. Clicking the banner hides it and opens the GDPR screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WarningHello : MonoBehaviour, IPointerClickHandler
{
    public static WarningHello Instance { get; private set; }

    [SerializeField] private RectTransform parentTransform;
    [SerializeField] private RectTransform thisRoot;
    [SerializeField] private RectTransform uiRoot;

    private void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        thisRoot.gameObject.SetActive(true);
        // offsetMax.y is the top inset, so a parent 120 units tall pushes the UI down by 120.
        uiRoot.offsetMax = new Vector2(0, -parentTransform.sizeDelta.y);
    }

    public void Hide()
    {
        thisRoot.gameObject.SetActive(false);
        uiRoot.offsetMax = new Vector2(0, 0);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Hide();
        UIController.ShowWindow(EUIType.GdprScreen);
    }
}
