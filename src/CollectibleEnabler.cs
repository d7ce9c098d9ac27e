/*
 * Decides in Awake whether its coin appears this run, then keeps the coin hidden once
 * CollectibleCoin sets collected. The coin starts disabled, and any exception thrown while
 * deciding is logged instead of propagating.
 */
using UnityEngine;

public class CollectibleEnabler : MonoBehaviour
{
    [SerializeField] private CollectibleCoin collectibleCoin;

    public bool collected = false;

    private void Awake()
    {
        try
        {
            collectibleCoin.gameObject.SetActive(false);

            if (RemoteConfig.RemoteConfigUpdater.COIN_REWARD_ENABLED && !collected)
            {
                // The int upper bound of Range is exclusive, so this rolls 1 to 100. A
                // COIN_REWARD_PERCENT of 30 shows the coin on rolls 1 through 30.
                if (Random.Range(1, 101) <= RemoteConfig.RemoteConfigUpdater.COIN_REWARD_PERCENT)
                {
                    collectibleCoin.gameObject.SetActive(true);
                }

                // Coin frenzy on a non-lava level, or DoubleFun, forces the coin on whatever the
                // roll gave.
                if (BonusLevels.IsCoinFrenzy && !BonusLevels.IsLava)
                {
                    collectibleCoin.gameObject.SetActive(true);
                    Debug.Log("Coin Frenzy!");
                }
                else if (BonusLevels.DoubleFun)
                {
                    collectibleCoin.gameObject.SetActive(true);
                    Debug.Log("DoubleFun!");
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("WTF: " + e, this);
        }
    }


    private void Update()
    {
        if (collected)
        {
            collectibleCoin.gameObject.SetActive(false);
        }
    }

    private void OnValidate()
    {
        if (collectibleCoin == null)
        {
            Debug.LogError("AAAAA PAcnick!!" + transform.parent.name);
        }
    }
}
