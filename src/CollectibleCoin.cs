/*
 * Rewards the player on trigger contact. It adds the remote-configured amount to currency and to
 * the level tally, marks the paired CollectibleEnabler so that it hides the coin, then plays a
 * sound and particles.
 */
using UnityEngine;

public class CollectibleCoin : MonoBehaviour
{
    [SerializeField] private CollectibleEnabler enabler;
    [SerializeField] private ParticleSystem psPrefab;
    private ParticleSystem ps;

    private void Start()
    {
        if (psPrefab != null)
        {
            // The effect is parented beside the coin, not under it, so the burst keeps playing
            // after the coin object is deactivated.
            ps = Instantiate(psPrefab, transform.parent);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            NSGameData.GameData.Instance.AddCurrency(RemoteConfig.RemoteConfigUpdater.COIN_REWARD_AMOUNT);
            NSGameData.GameData.Instance.GemsOnThisLevel(RemoteConfig.RemoteConfigUpdater.COIN_REWARD_AMOUNT);
            enabler.collected = true;
            SFX.CollectCoin();

            if (ps != null)
            {
                ps.Play();
                ps.Emit(RemoteConfig.RemoteConfigUpdater.COIN_REWARD_AMOUNT);
            }
        }
    }
}
