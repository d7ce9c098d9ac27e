/*
 * Star rating dialog. A star button sets the vote, UpdateStars shows that many star images, and OK
 * is enabled only for a non-zero vote. Each time it is shown, the vote resets and saved data
 * records that the dialog was shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIRateUs : UIScreen {
    [SerializeField]
    private List<Image> starsUpvote;

    [SerializeField]
    private Button btnOk;

    private int currentVote;

    protected override void OnAwake()
    {
        base.OnAwake();

        currentVote = 0;
        UpdateStars();
    }

    void UpdateStars() {
        // With a vote of 3 out of 5 stars, images 0 to 2 are turned on and images 3 and 4 are
        // turned off. The counter must not exceed the list size, or the index runs past the end.
        for (var i = 0; i < currentVote; i++) {
            starsUpvote[i].gameObject.SetActive(true);
        }

        for (var i = currentVote; i < starsUpvote.Count; i++) {
            starsUpvote[i].gameObject.SetActive(false);
        }

        if (currentVote == 0) {
            btnOk.interactable = false;
        } else {
            btnOk.interactable = true;
        }
    }

    protected override void OnUpdateStart()
    {
        base.OnUpdateStart();

        currentVote = 0;
        UpdateStars();
        NSGameData.GameData.Instance.RateShowed = true;
        NSGameData.GameData.Instance.Save();
    }

    public void OnBtnStarClicked(int counter) {
        currentVote = counter;
        UpdateStars();
    }

    public void OnOkClicked() {
        NSGameData.GameData.Instance.Rated = true;
        NSGameData.GameData.Instance.Save();
        // Only a five-star vote opens the store page, but any confirmed vote marks the game as
        // rated.
        if (currentVote == 5) {
            Application.OpenURL(@"http://play.google.com/store/apps/details?id=com.games.bottle");
        }
        Return();
    }

    public void OnCloseClicked() {
        Return();
    }
}
