/*
 * Defines a scroller cell that shows one character model from PlayerItemData. UpdateByData stores
 * the data and calls RefreshCellView. RefreshCellView destroys any previous model and instantiates
 * the character's prefab from PlayersSettings under modelRoot on the UI layer. It then tints the
 * model black when IsBlocked is set and white otherwise.
 */
using UnityEngine;

using UnityEngine.UI;

using NSGameData;

using EnhancedUI.EnhancedScroller;

public class PlayerItemData
{
    public PlayerData PlayerData { get; set; }

    public bool IsBlocked { get; set; }

    /// <summary>
    /// New items start blocked, so a character renders dark until IsBlocked is cleared.
    /// </summary>
    public PlayerItemData()
    {
        IsBlocked = true;
    }
}

public class PlayerItemView : EnhancedScrollerCellView
{
    [SerializeField] private Transform modelRoot;
    [SerializeField] private PlayersSettings _playersSettings;

    private PlayerItemData _itemData;
    private GameObject modelObj;
    private Material modelMat;

    private void Start()
    {
        
    }

    private void Update()
    {
    }

    public virtual void UpdateByData(PlayerItemData data)
    {
        _itemData = data;
        RefreshCellView();
    }

    public override void RefreshCellView()
    {
        if (_itemData == null)
            return;

        // The model is recreated on every refresh, even for the same type, before the tint is
        // applied to its fresh material.
        PlayerPreviewCreate(_itemData.PlayerData.PlayerType);
        ChangePlayerViewHide(_itemData.IsBlocked);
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
        modelMat = modelObj.GetComponent<Renderer>().material;

        LayerReset(modelObj, LayerMask.NameToLayer("UI"));
    }

    private void LayerReset(GameObject go, int layerNumber)
    {
        if (go == null) return;

        go.layer = layerNumber;

        // GetComponentsInChildren with true includes inactive children and the root itself, so
        // every part of the model ends up on the layer.
        foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = layerNumber;
        }
    }

    private void ChangePlayerViewHide(bool isBlocked)
    {
        if (isBlocked)
        {
            modelMat.color = Color.black;
            return;
        }

        modelMat.color = Color.white;
    }
}
