/*
 * Animates a settings dropdown between collapsed and expanded with DOTween. StateChange toggles
 * it: ToRight grows the background to panelHeight and then scales the sound and exit buttons in,
 * while ToLeft scales them out as the background shrinks, and it deactivates the object when done.
 * isTweening blocks toggles until a run ends, and ToLeftFast resets everything at once. Panel
 * height is 490 when GameData reports RateShowed and 390 otherwise.
 */
using DG.Tweening;
using NSGameData;
using System.Collections;
using UnityEngine;

public class SettingsBack : MonoBehaviour
{
    public bool IsShow { get { return isShow; } }

    [SerializeField] private RectTransform settingsBg;
    [SerializeField] private RectTransform buttonsPanel;
    [SerializeField] private Transform soundButtonTransform;
    [SerializeField] private Transform vibroButtonTransform;
    [SerializeField] private Transform exitButtonTransform;

    /// <summary>
    /// Seconds for the background height tween, in both directions.
    /// </summary>
    private float timeToShowPanel = 0.18f;
    private bool isShow = false;
    /// <summary>
    /// Set while an open or close animation runs; cleared by the end of ButtonsEnable or by the
    /// background tween's completion in ButtonsHide.
    /// </summary>
    private bool isTweening = false;
    private float panelHeight = 390;

    void Start()
    {
        // Vibration is forced off and saved on start, and its button in this panel is hidden
        // below.
        GameData.Instance.VibroEnabled = false;
        GameData.Instance.Save();

        panelHeight = 390f;

        buttonsPanel.sizeDelta = new Vector2(buttonsPanel.sizeDelta.x, panelHeight);
        vibroButtonTransform.gameObject.SetActive(false);
    }

    public void StateChange()
    {
        // Toggles are ignored mid-animation so that a second tap cannot start opposing tweens on
        // the same transforms.
        if (isTweening)
        {
            Debug.Log("StateChange " + isTweening);
            return;
        }

        if (isShow)
        {
            ToLeft();
        }
        else
        {
            ToRight();
        }
    }

    /// <summary>
    /// Collapses the panel instantly with no tweens, stopping any running tween and button coroutine.
    /// </summary>
    public void ToLeftFast()
    {
        if (GameData.Instance.RateShowed)
        {
            panelHeight = 490f;
            buttonsPanel.sizeDelta = new Vector2(buttonsPanel.sizeDelta.x, panelHeight);
        }
        else
        {
            panelHeight = 390f;
        }

        // Killing tweens and coroutines first keeps a pending ButtonsEnable or ButtonsHide
        // completion from overwriting the collapsed state set below.
        StopAllCoroutines();
        settingsBg.DOKill();
        soundButtonTransform.DOKill();
        exitButtonTransform.DOKill();

        isTweening = false;
        isShow = false;
        // 45 is the collapsed background height, the same target ButtonsHide shrinks to.
        settingsBg.sizeDelta = new Vector2(settingsBg.sizeDelta.x, 45);

        soundButtonTransform.localScale = Vector3.zero;
        exitButtonTransform.localScale = Vector3.zero;
    }

    private void ToRight()
    {
        isTweening = true;
        // The object must be active before StartCoroutine runs, and closing deactivates it when
        // its tween completes.
        gameObject.SetActive(true);

        if (GameData.Instance.RateShowed)
        {
            panelHeight = 490f;
            buttonsPanel.sizeDelta = new Vector2(buttonsPanel.sizeDelta.x, panelHeight);
        }
        else
        {
            panelHeight = 390f;
        }

        settingsBg.sizeDelta = new Vector2(settingsBg.sizeDelta.x, 45);

        soundButtonTransform.localScale = Vector3.zero;
        exitButtonTransform.localScale = Vector3.zero;

        settingsBg.DOSizeDelta(new Vector2(settingsBg.sizeDelta.x, panelHeight), timeToShowPanel)
            .SetEase(Ease.InOutBack)
            .SetAutoKill(true);

        StartCoroutine(ButtonsEnable());
    }

    /// <summary>
    /// Staggers the buttons: sound starts scaling after 0.05 s and exit after 0.1 s. isShow flips
    /// once both tweens have started, not when they finish.
    /// </summary>
    private IEnumerator ButtonsEnable()
    {
        yield return new WaitForSeconds(0.05f);
        soundButtonTransform.DOScale(new Vector3(1, 1, 1), 0.15f).SetEase(Ease.InOutBack)
            .SetAutoKill(true);

        yield return new WaitForSeconds(0.05f);
        exitButtonTransform.DOScale(new Vector3(1, 1, 1), 0.15f).SetEase(Ease.InOutBack)
            .SetAutoKill(true);

        isShow = true;
        isTweening = false;
    }

    private void ToLeft()
    {
        isTweening = true;
        // isShow is cleared at once, but isTweening stays set until the background tween
        // completes.
        isShow = false;

        if (GameData.Instance.RateShowed)
        {
            panelHeight = 490f;
            buttonsPanel.sizeDelta = new Vector2(buttonsPanel.sizeDelta.x, panelHeight);
        }
        else
        {
            panelHeight = 390f;
        }

        StartCoroutine(ButtonsHide());
    }

    private IEnumerator ButtonsHide()
    {
        yield return new WaitForSeconds(0.05f);
        settingsBg.DOSizeDelta(new Vector2(settingsBg.sizeDelta.x, 45), timeToShowPanel)
            .SetEase(Ease.InBack)
            .SetAutoKill(true)
            .OnComplete(() =>
            {
                gameObject.SetActive(false);
                isShow = false;
                isTweening = false;
            });

        yield return new WaitForSeconds(0.05f);
        // Scales to (0,0,1), keeping z at 1; ToRight resets both buttons to Vector3.zero before it
        // scales them up again.
        soundButtonTransform.DOScale(new Vector3(0, 0, 1), 0.15f).SetEase(Ease.InBack)
            .SetAutoKill(true);
        yield return new WaitForSeconds(0.05f);
        exitButtonTransform.DOScale(new Vector3(0, 0, 1), 0.15f).SetEase(Ease.InBack)
            .SetAutoKill(true);
    }
}
