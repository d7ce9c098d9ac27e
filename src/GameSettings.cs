/*
 * Holds inspector-set feature switches, mostly for ads, rewards and VIP features, and exposes each
 * one as a read-only property, so other code can read them but not change them at runtime. Every
 * switch defaults to true. Awake stores the component in a static Instance, so this object must be
 * awake before anything reads GameSettings.Instance. A second GameSettings that wakes later
 * replaces the first.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    [SerializeField] bool reviveEnabled = true;
    public bool ReviveEnabled { get { return reviveEnabled; } }

    [SerializeField] bool levelOverRewardEnabled = true;
    public bool LevelOverRewardEnabled { get { return levelOverRewardEnabled; } }

    [SerializeField] bool bannerEnabled = true;
    public bool BannerEnabled { get { return bannerEnabled; } }

    [SerializeField] bool interstitialEnabled = true;
    public bool InterstitialEnabled { get { return interstitialEnabled; } }

    [SerializeField] bool rewardedEnabled = true;
    public bool RewardedEnabled { get { return rewardedEnabled; } }

    [SerializeField] bool vipReminderEnabled = true;
    public bool VipReminderEnabled { get { return vipReminderEnabled; } }

    [SerializeField] bool noAdsEnabled = true;
    public bool NoAdsEnabled { get { return noAdsEnabled; } }

    [SerializeField] bool userReturnIntersitital = true;
    public bool UserReturnIntersitital { get { return userReturnIntersitital; } }

    [SerializeField] bool vipModeEnabled = true;
    public bool VipModeEnabled { get { return vipModeEnabled; } }

    [SerializeField] bool bannerBackEnabled = true;
    public bool BannerBackEnabled { get { return bannerBackEnabled; } }

    /// <summary>
    /// Stays null until Awake runs, and only this class can set it.
    /// </summary>
    static public GameSettings Instance { get; private set; }

    void Awake()
    {
        Instance = this;    
    }
}
