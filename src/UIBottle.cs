/*
 * Shows a fill level on a bottle. Set stores the amount, applies it to the inner image's fill and
 * picks the active outline when the amount is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBottle : MonoBehaviour
{
    [SerializeField] private Image outline = default;
    [SerializeField] private Image inline = default;
    [SerializeField] private Sprite activeOutline = default;
    [SerializeField] private Sprite inactiveOutline = default;
    [Range(0, 1)]
    public float fillAmount;

    public void Set(float fillAmount = 0.0f)
    {
        this.fillAmount = fillAmount;
        inline.fillAmount = this.fillAmount;
        outline.sprite = this.fillAmount > 0 ? activeOutline : inactiveOutline;
    }

    /// <summary>
    /// Reapplies the inspector value whenever it is edited.
    /// </summary>
    private void OnValidate()
    {
        Set(fillAmount);
    }
}
