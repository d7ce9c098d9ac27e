/*
 * Shows a premium character model inside a UI slot. Init rebuilds the model only when none exists
 * or the type changed, then tints its material black or white at random. PlayerPreviewCreate
 * instantiates the prefab from PlayersSettings under modelRoot and moves it to the UI layer, and
 * ChangePlayerViewHide applies the tint to that material.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerItemVIPView : MonoBehaviour
{
    [SerializeField] private Image borderImage;
    [SerializeField] private Image vipIconImage;
    [SerializeField] private Transform modelRoot;
    [SerializeField] private PlayersSettings _playersSettings;

    private EPlayerType _playerType;
    private GameObject modelObj;
    private Material modelMat;


    public void Init(EPlayerType playerType)
    {
        if (modelObj == null || _playerType != playerType)
        {
            PlayerPreviewCreate(playerType);
        }

        _playerType = playerType;

        // The integer Range returns 0 to 99, so the values 51 to 99, 49 of 100, give the black
        // tint.
        if (UnityEngine.Random.Range(0, 100) > 50) 
        {
            ChangePlayerViewHide(true);
            return;
        } 

        ChangePlayerViewHide(false);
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
        // Renderer.material gives this instance its own material, so tinting one model leaves the
        // others alone.
        modelMat = modelObj.GetComponent<Renderer>().material;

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
