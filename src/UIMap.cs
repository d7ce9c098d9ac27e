/*
 * Map screen that refreshes every child UILevelButton each time its update-start hook runs, and
 * returns from the screen on exit.
 */
using UnityEngine;

public class UIMap : UIScreen
{
    [SerializeField] private Transform levelButtonRoot;
    [SerializeField] private UILevelButton levelButtonPrefab;

    public void OnBtnExitClick()
    {
        Return();
    }

    protected override void OnUpdateStart()
    {
        base.OnUpdateStart();

        var levelButtons = GetComponentsInChildren<UILevelButton>();
        foreach(var levelButton in levelButtons)
        {
            levelButton.Refresh();
        }
    }
}
