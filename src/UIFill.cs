/*
 * Level progress bar. Two labels show the current and next level numbers counted from one, and the
 * fill image follows the progress checker's normalized progress every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFill : MonoBehaviour {
    [SerializeField]
    private Text labelA;

    [SerializeField]
    private Text labelB;

    [SerializeField]
    private Image levelProgress;


	void Start () {
        NewRoom();
	}	

    public void NewRoom() {
        // When a saved room type exists, the saved ProgressLvl is used; for example, 4 shows 5 and
        // 6, and a value of -1 is raised to 0 first. Otherwise the live CurrentLevel is used.
        if (NSGameData.GameData.Instance.LastRoomType != LevelsControl.RoomType.Undefined) {
            int levelIndex = NSGameData.GameData.Instance.ProgressLvl;

            if (levelIndex < 0) {
                levelIndex++;
            }

            labelA.text = (levelIndex + 1).ToString();
            labelB.text = (levelIndex + 2).ToString();
        } else {
            labelA.text = (GameController.Instance.ProgressChecker.CurrentLevel + 1).ToString();
            labelB.text = (GameController.Instance.ProgressChecker.CurrentLevel + 2).ToString();
        }
    }

    void FillUpdate()
    {
        levelProgress.fillAmount = GameController.Instance.ProgressChecker.CurrentProgressNormalized;
    }

    void Update()
    {
        FillUpdate();
    }
}
