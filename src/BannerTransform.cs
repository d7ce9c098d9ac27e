using UnityEngine;

/// <summary>
/// Banner transform in relation to screen resolution and screen inches and dpi.
/// </summary> 
public class BannerTransform : MonoBehaviour
{
    [SerializeField] private RectTransform bannerBack;

    private void Start()
    {
        // Screen.safeArea is measured from the bottom, so the gap between its top edge and the
        // screen height is the notch inset.
        float safeNotch = Screen.height - Screen.safeArea.yMax;
        Vector2 bannerSize = GetPlatformSize();
        // The backing grows to the banner height plus the notch inset plus one pixel, keeping the
        // width from the layout.
        Vector2 bannerBackSize = new Vector2(bannerBack.sizeDelta.x, bannerSize.y + safeNotch + 1);
        bannerBack.sizeDelta = bannerBackSize;

        Debug.Log("Screen DPI: " + Screen.dpi);
        Debug.Log("Banner size: " + bannerSize);
        Debug.Log("Banner back size: " + bannerBackSize);
    }

    private Vector2 GetPlatformSize()
    {
        Vector2 size = Vector2.zero;
        // Diagonals above 6.5 inches get the larger banner; smaller screens get the standard one.
        if (InchedDeviceDiagonal() > 6.5f)
        {
            size = GetPlanshetSize();
        }
        else
        {
            size = GetUsualSize();
        }

        return new Vector2(TransformDotsInInchToPixels(size.x), TransformDotsInInchToPixels(size.y));
    }

    private Vector2 GetPlanshetSize()
    {
        return new Vector2(728, 90);
    }

    private Vector2 GetUsualSize()
    {
        return new Vector2(320, 50);
    }

    /// <summary>
    /// Google recomendation formula for banner size adaptation by dots in inches
    /// </summary>
    private int TransformDotsInInchToPixels(float dp)
    {
        // The dp value is truncated to an int before scaling. Example: 50 dp at 320 dpi gives 50 *
        // 2 = 100 pixels.
        return (int)(((int)dp) * (Screen.dpi / 160f));
    }

    /// <summary>
    /// For tablet devices and planshets, adaptation by inched diagonal
    /// </summary>
    private float InchedDeviceDiagonal()
    {
        // If Screen.dpi reports 0 these divisions give infinity, so the diagonal counts as a
        // tablet.
        float widthInches = Screen.width / Screen.dpi;
        float heightInches = Screen.height / Screen.dpi;

        float result = Mathf.Sqrt(Mathf.Pow(widthInches, 2) + Mathf.Pow(heightInches, 2));
        Debug.Log("Getting device inches: " + result);
        return result;
    }
}
