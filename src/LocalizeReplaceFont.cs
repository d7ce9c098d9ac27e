/*
 * On Awake, reads the current I2 Localization language code once: ru or tr get the serialized
 * font, jp gets best-fit sizing turned off, and other codes are left alone. With no font assigned
 * it only warns, even for jp, and later language changes are not picked up.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizeReplaceFont : MonoBehaviour
{
    [SerializeField]
    Font font;

    Text text;

    void Awake()
    {
        if (font == null)
        {
            Debug.LogWarning("font is null on " + name, this);
            return;
        }

        text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogWarning("text is null on " + name, this);
            return;
        }

        switch (I2.Loc.LocalizationManager.CurrentLanguageCode)
        {
            case "ru":
            case "tr":
            {
                text.font = font;
                break;
            }
            case "jp":
                text.resizeTextForBestFit = false;
                return;
            default:
                return;
        }
    }
}
