/*
 * Consent dialog made of several pages. OnAwake maps each page type to its body and loads the
 * analytics and ads choices into toggles, and ShowCanvas swaps the visible page and refreshes text
 * replacers. BeginOn opens on Welcome for players who have not seen the dialog, or on Select
 * otherwise. StartHello saves the toggles, then finishes, or shows the warning page when either
 * toggle is off.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using NSGameData;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class UiScreenHello : UIScreen {

    [Serializable]
    public enum PageType
    {
        Welcome,
        Description,
        Select,
        Warning
    }

    [Serializable]
    public class HelloPage
    {
        public PageType type;
        public GameObject body;
    }

    [SerializeField]
    private HelloPage[] pages;
    
    [SerializeField]
    private Toggle analyticsToggle;

    [SerializeField]
    private Toggle advertisingToggle;

    public PageType CurrentPage { get { return currentPage; } }
    
    private PageType currentPage;

    /// <summary>
    /// Built once in OnAwake. Add throws if two pages share the same type.
    /// </summary>
    private Dictionary<PageType, GameObject> pagesDict = new Dictionary<PageType, GameObject>();

    public static Action OnConsentDialogShownEvent;

    protected override void OnAwake()
    {
        foreach (var page in pages)
        {
            page.body.SetActive(false);
            pagesDict.Add(page.type, page.body);
        }

        analyticsToggle.isOn = GameData.Instance.AnaliticsAllowed;
        advertisingToggle.isOn = GameData.Instance.AdsAllowed;
    }

    public void ShowCanvas(PageType type)
    {
        // currentPage starts as Welcome, the enum's first value, so the first call hides the
        // Welcome body. Every type passed in must have a page, or the lookup throws.
        pagesDict[currentPage].SetActive(false);

        currentPage = type;

        pagesDict[currentPage].SetActive(true);

        // Includes inactive children, so the text on the newly shown page is refreshed too.
        foreach (var textReplacer in GetComponentsInChildren<TextReplacer>(true))
            textReplacer.Force();
    }
    
    public void StartHello()
    {
        GameData.Instance.AnaliticsAllowed = analyticsToggle.isOn;
        GameData.Instance.AdsAllowed = advertisingToggle.isOn;
        GameData.Instance.Save();

		if (analyticsToggle.isOn && advertisingToggle.isOn) {
			Debug.Log("GDPR ANALYTICS AND ADVERTISING ENABLED");
            this.HelloFinish();
		} else {
			Debug.Log("GDPR ANALYTICS OR ADVERTISING DISABLED");
            this.WarningCanvOn();
		}
    }

    public void WarningPass()
    {
        Debug.Log("IGNORE GDPR WARNING");
        this.HelloFinish();
    }

    // ReSharper disable once InconsistentNaming
    private void HelloFinish()
    {
        // The screen is popped from the stack before the event is raised.
        Return();
        OnConsentDialogShownEvent?.Invoke();
    }
    
    // ReSharper disable once InconsistentNaming
    public void DescriptionCanvOn()
    {
        this.ShowCanvas(PageType.Description);
    }
    
    // ReSharper disable once InconsistentNaming
    public void SelectCanvOn()
    {
        this.ShowCanvas(PageType.Select);
    }

    // ReSharper disable once InconsistentNaming
    public void WarningCanvOn()
    {
        this.ShowCanvas(PageType.Warning);
    }

    public void BeginOn()
    {
        // The GDPRShown flag chooses the starting page: Welcome the first time, Select afterwards.
        if (!NSGameData.GameData.Instance.GDPRShown)
        {
            this.ShowCanvas(PageType.Welcome);
        }
        else
        {
            this.ShowCanvas(PageType.Select);
        }
    }
}
