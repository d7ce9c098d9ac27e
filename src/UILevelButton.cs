/*
 * Level-map button for one room. Awake wires the click and collects the child UIBottle indicators.
 * Refresh, called by the map screen, fills each bottle from the saved room progress and sets the
 * button's sprites and interactivity by whether progress is at least zero. A click starts the room
 * through StateGameManager and returns from the current UI screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILevelButton : MonoBehaviour
{
    [SerializeField] private LevelsControl.RoomType roomType = LevelsControl.RoomType.Undefined;
    [SerializeField] private Button button = default;

    [SerializeField] private Image buttonIcon = default;
    [SerializeField] private Image buttonOutline = default;
    [SerializeField] private Image buttonGradient = default;

    [SerializeField] private Sprite activeIcon = default;
    [SerializeField] private Sprite inactiveIcon = default;
    [SerializeField] private Sprite activeOutline = default;
    [SerializeField] private Sprite inactiveOutline = default;
    [SerializeField] private Sprite activeGradient = default;
    [SerializeField] private Sprite inactiveGradient = default;

    private List<UIBottle> bottles = new List<UIBottle>();

    private void Awake()
    {
        button.onClick.AddListener(OnButtonClick);
        bottles.AddRange(GetComponentsInChildren<UIBottle>());
    }

    public void OnButtonClick()
    {
        StateGameManager.Instance.StartRoom();
        UIController.Return();
    }

    internal void Refresh()
    {
        int index = 0;
        int count = GamePresets.LEVELS_TO_UNLOCK_NEXT_ROOM;
        int roomProgress = NSGameData.GameData.Instance.GetRoomProgress(roomType);

        foreach (var bottle in bottles)
        {
            // Each bottle covers count levels. With a count of 3 and progress 4, bottle 0 gets
            // 4/3, bottle 1 gets 1/3 and bottle 2 gets -2/3. Image clamps these to 0..1, and only
            // values above zero get the active outline.
            bottle.Set((roomProgress - index * count) / (float)count);
            index++;

            button.interactable = roomProgress >= 0;
        }

        // Negative progress marks a locked room: the button is disabled and the inactive sprites
        // are shown.
        var isActive = NSGameData.GameData.Instance.GetRoomProgress(roomType) >= 0;
        button.interactable = isActive;
        buttonIcon.sprite = isActive ? activeIcon : inactiveIcon;
        buttonOutline.sprite = isActive ? activeOutline : inactiveOutline;
        buttonGradient.sprite = isActive ? activeGradient : inactiveGradient;
    }

    private void OnValidate()
    {
        button = GetComponentInChildren<Button>(true);
    }
}
