/*
 * Shows one character slot in the showcase: the 3D model, a premium icon, a border for the current
 * character and an Instagram icon for locked Instagram characters. Init records the data and asks
 * for a new model only when there is none or the type changed. UpdateView redraws icons and tint
 * from GameData, and GroupPlayersView also calls it with false when its data refreshes. Clicks are
 * passed on through onClick with this slot's PlayerData.
 */
using UnityEngine;

using NSGameData;

using UnityEngine.UI;

using System;

using UnityEngine.EventSystems;

public class VitrinePlayerItemView : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Image bgImage;
    [SerializeField] private Image borderImage;
    [SerializeField] private Image instaIconImage;
    [SerializeField] private Image vipIconImage;
    [SerializeField] private GameObject adsCountRoot;
    [SerializeField] private Text adsCountText;
    [SerializeField] private Transform modelRoot;
    [SerializeField] private PlayersSettings _playersSettings;

    private PlayerData _playerData;
    private GameObject modelObj;
    private Material modelMat;


    public Action<PlayerData> onClick;

    public PlayerData PlayerData
    {
        get { return _playerData; }
    }

    public void Init(PlayerData playerData)
    {
        var needPlayerInstanceCreate = false;

        // When modelObj is null the check stops there, so a first call with no previous data never
        // reads the null field.
        if (modelObj == null || _playerData.PlayerType != playerData.PlayerType)
        {
            needPlayerInstanceCreate = true;
        }

        _playerData = playerData;

        UpdateView(needPlayerInstanceCreate);
    }

    public void UpdateView(bool createModel)
    {
        if (_playerData == null)
            return;

        if (createModel) 
        {
            PlayerPreviewCreate(_playerData.PlayerType);
        }

        // The premium icon shows only for a premium character, as a reused view may have shown one.
        if (_playerData.groupType == EPlayerGroupType.Premium)
        {
            vipIconImage.gameObject.SetActive(true);
        }
        else
        {
            vipIconImage.gameObject.SetActive(false);
        }

        var isUnlocked = GameData.Instance.IsPlayerUnlocked(_playerData.PlayerType);
        borderImage.gameObject.SetActive(_playerData.PlayerType == GameData.Instance.CurrentPlayer);

        // The Instagram icon shows only while such a character is still locked.
        instaIconImage.gameObject.SetActive(_playerData.isInstagram && !isUnlocked);

        ChangePlayerViewHide(isUnlocked);
    }

    private void PlayerPreviewCreate(EPlayerType playerType)
    {
        if (modelObj != null)
        {
            Destroy(modelObj);

            modelObj = null;
            modelMat = null;
        }

        var playerData = _playersSettings.GetPlayerData(playerType);

        if (playerData == null)
        {
            return;
        }

        modelObj = Instantiate(playerData.bottlePrefab, modelRoot, false);
        modelObj.transform.SetParent(modelRoot);
        modelObj.transform.localPosition = Vector3.zero;

        // The Default character's material is not taken; ChangePlayerViewHide returns for Default
        // before it would use it.
        if (playerType != EPlayerType.Default)
        {
            modelMat = modelObj.GetComponent<Renderer>().material;
        }

        LayerReset(modelObj, LayerMask.NameToLayer("UI"));
    }

    private void LayerReset(GameObject go, int layerNumber)
    {
        if (go == null) return;

        go.layer = layerNumber;

        foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = layerNumber;
        }
    }

    private void ChangePlayerViewHide(bool isUnlocked)
    {
        if (_playerData.PlayerType == EPlayerType.Default)
            return;

        // Premium models stay white even when locked; other locked models are tinted black and
        // unlocked ones white.
        if (isUnlocked || _playerData.groupType == EPlayerGroupType.Premium) {
            modelMat.color = Color.white;
            return;
        }

        modelMat.color = Color.black;
    }

    /// <summary>
    /// The EventSystem calls this when the slot is clicked; nothing happens when no listener is
    /// set.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) 
        {
            onClick(_playerData);
        }
    }
}
