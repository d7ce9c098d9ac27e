using UnityEngine;

/// <summary>
/// Screen transform in relation to screen notch
/// </summary>
public class ScreenRefactor : MonoBehaviour
{
    [SerializeField] private RectTransform screenRoot;

    private void Start()
    {
        // The bottom offset is set to the top notch inset, shrinking the root by that amount.
        float safeNotch = Screen.height - Screen.safeArea.yMax;

        screenRoot.offsetMin = new Vector2(screenRoot.offsetMin.x, safeNotch);
    }
}
