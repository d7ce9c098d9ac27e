/*
 * Holds the player's persistent game state and a set of remotely tunable settings in one object,
 * stored as a single JSON string in PlayerPrefs. Instance loads it lazily through LoadOrMake,
 * which either deserializes the saved string or builds a new object, then makes sure every
 * EPlayerType has an entry in bottlesStates. Mutating methods change fields and raise events. Only
 * some of them call Save, so changes made through the others persist only when a later Save runs.
 * Room progress is kept in roomsProgress and cached as progressLvl, and the current room and
 * in-room progress are derived from that cached value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using static LevelsControl;
using System.Linq;

namespace NSGameData
{
    /// <summary>
    /// Per-character record serialized inside bottlesStates. A new one starts locked with no ads
    /// counted; the callers that build lists are the ones that unlock the BottleDefault entry.
    /// </summary>
    [Serializable]
    public class PlayerStateData
    {
        public EPlayerType PlayerType;
        public bool isUnlocked;
        /// <summary>
        /// Incremented by AddShowedAdsPlayer, which returns the new total.
        /// </summary>
        public int adsShowed;

        public PlayerStateData()
        {
            isUnlocked = false;
            adsShowed = 0;
        }
    }

    public class GameData
    {
        public int GamesInSession;
        public int VipGems;
        public int nextSessionCountForVipShow;
        /// <summary>
        /// Serialized backing value for ProgressLvl. Null means it has not been computed yet, in
        /// which case the first access fills it from the sum of roomsProgress.
        /// </summary>
        public int? progressLvl;
        public int Played;
        public DateTime LastActivity;
        public bool IsUpdateNeeded;
        public bool FirstPurchaseTime;
        public int calculatedOnLevelInt;
        public int currentLevelReward;
        public int OfflineLVL;
        public int MaxReward;
        public bool VIP;
        public bool ShopVisited;
        public bool GDPRShown;
        public bool AnaliticsAllowed;
        public bool AdsAllowed;
        public int allTimePlayedSessions;
        public bool instagramClicked;
        public bool vipShowed;
        public bool isRewardButtonShown;



        /// <summary>
        /// These private backing fields are not written to JSON themselves. They are saved and
        /// restored through their public properties, so the SoundEnabled and CurrentPlayer setters
        /// also run while a save is being loaded.
        /// </summary>
        private bool soundEnabled = true;
        private bool vibroEnabled;
        private bool rated;
        private bool rateShowed;
        private EPlayerType _currentPlayer;
        /// <summary>
        /// Holds one entry per EPlayerType after LoadOrMake. Lookups use List.Find, so if a type
        /// has duplicate entries only the first one is read or changed.
        /// </summary>
        public List<PlayerStateData> bottlesStates;

        /// <summary>
        /// Kept out of JSON so that only progressLvl is stored. With roomsProgress holding just
        /// Bethroom at 0, the first read computes 0 and caches it. Once cached, later changes to
        /// roomsProgress do not affect the value.
        /// </summary>
        [JsonIgnore]
        public int ProgressLvl 
        {
            get 
            {
                if (progressLvl == null)
                {
                    progressLvl = roomsProgress.Values.Sum();
                }
                return progressLvl.Value;
            }
            set
            {
                if (progressLvl == null)
                {
                    progressLvl = roomsProgress.Values.Sum();
                }
                progressLvl = value;
            }
        }

		/// <summary>
		/// Raises OnSoundStateChanged on every assignment, even when the value is unchanged.
		/// </summary>
		public bool SoundEnabled
		{
			get { return soundEnabled; }
			set
			{
				soundEnabled = value;
				if (OnSoundStateChanged != null)
					OnSoundStateChanged();
			}
		}

        public bool VibroEnabled
        {
            get { return vibroEnabled; }
            set { vibroEnabled = value; }
        }

        public bool Rated
        {
            get { return rated; }
            set { rated = value; }
        }

        public bool RateShowed
        {
            get { return rateShowed; }
            set { rateShowed = value; }
        }

        public event Action OnSoundStateChanged;
        
        /// <summary>
        /// Raises OnCurrentPlayerChanged on every set. VipOff relies on this to tell listeners when
        /// it moves the player off a premium character.
        /// </summary>
        public EPlayerType CurrentPlayer
        {
            get
            {
                return _currentPlayer;
            }
            set
            {
                _currentPlayer = value;
				if (OnCurrentPlayerChanged != null)
					OnCurrentPlayerChanged();
            }
        }

        public event Action OnCurrentPlayerChanged;

        private static GameData _instance;
        private bool vipEnabled;

        /// <summary>
        /// The first access loads or creates the data. Refresh later swaps in a new object, so
        /// handlers attached to an earlier instance stay on that old object.
        /// </summary>
        public static GameData Instance
        {
            get
            {
                if (_instance == null)
                    _instance = LoadOrMake();
                return _instance;
            }
        }

        public bool IsSubscription { get; set; }

        public bool IsNoAds { get; set; }
        public bool IsVip { get; set; }
        public bool ShowVip { get; set; }
        /// <summary>
        /// Separate from IsVip. VipOn leaves it untouched, while VipOff clears it and so raises
        /// OnVipModeChanged(false).
        /// </summary>
        public bool VipEnabled 
        { 
            get 
            {
                return vipEnabled;
            } 
            set 
            {
                vipEnabled = value;
                if (OnVipModeChanged != null)
                    OnVipModeChanged.Invoke(vipEnabled);
            }
        }
        /// <summary>
        /// Cycles through ROOM_SEQUENCE as progress grows. For example, if
        /// LEVELS_TO_UNLOCK_NEXT_ROOM were 10 and the sequence held 3 rooms, ProgressLvl 25 gives
        /// 25/10=2, 2%3=2, the third room. ProgressLvl 35 gives 3%3=0, wrapping back to the first
        /// room.
        /// </summary>
        public RoomType LastRoomType 
        { 
            get 
            {
                return GamePresets.ROOM_SEQUENCE[ProgressLvl / GamePresets.LEVELS_TO_UNLOCK_NEXT_ROOM % GamePresets.ROOM_SEQUENCE.Count];
            }
        }

        public event Action<int> OnAddGems;
        public event Action<int> OnDeductGems;
        public event Action<int> OnChangeGems;
        public event Action OnDisableAds;
        public event Action<bool> OnChangeVip;
        public event Action<bool> OnVipModeChanged;
        public event Action<Dictionary<RoomType, int>> OnRoomProgress;

        /// <summary>
        /// Sets defaults, including those for the remote settings. Json.NET falls back to this
        /// non-public constructor before filling fields, so keys missing from a saved string keep
        /// these values.
        /// </summary>
        protected GameData()
        {
            LastActivity = DateTime.Now;
            IsUpdateNeeded = true;
            OfflineLVL = 1;
            calculatedOnLevelInt = -1;
            this.ABTestName = "unity";
            this.ABTestGroup = "unity";
            RATEUS_INTERVAL = 30;
            SECOND_CHANCE_PROBABILITY = 1.0f;
            INTERSTITIAL_INTERVAL = 40f;
            INTERSTITIAL_ON_LOSE = true;
            COIN_REWARD_AMOUNT = 10;
            COIN_REWARD_PERCENT = 10;
            COIN_REWARD_ENABLED = true;
            COIN_MULTYPLY_X_3 = 3;
            COIN_MULTYPLY_X_5 = 5;
            COIN_MULTYPLY_X_10 = 10;
            SHOP_COINS_AD_VALUE = 900;
            REWARDED_PROBABLILITY = 0.30f;
            RATEUS_FIRSTOCCURRENCE = 10;
            FIRST_BOTTLE_PRICE = 250;
            NEXT_BOTTLE_PRICE = 1000;
            COIN_FRENZY_EVERY_X_LEVEL = 5;
            FLOOR_IS_LAVA_EVERY_X_LEVEL = 15;
            VIP_FIRST_LEVEL_SHOW = 11;
			VIP_PERIODICAL_SHOW = 10;
			DOUBLE_FUN_PROBABILITY = 0.5f;
			MapNotification = true;
			roomsProgress = new Dictionary<RoomType, int>() { { RoomType.Bethroom, 0}};
        }

        /// <summary>
        /// Used for a fresh start by Refresh, and by LoadOrMake when the string deserializes to
        /// null. Beyond what the constructor does, it zeroes VipGems, clears ShopVisited and builds
        /// bottlesStates.
        /// </summary>
        private void Init()
		{
			VipGems = 0;
			LastActivity = DateTime.Now;
			IsUpdateNeeded = true;
			OfflineLVL = 1;
			ShopVisited = false;
			InitPlayersStates();
			roomsProgress = new Dictionary<RoomType, int>() { { RoomType.Bethroom, 0 } };
		}

		/// <summary>
		/// Rebuilds the list from scratch with one entry per EPlayerType value, discarding any
		/// existing entries. Only BottleDefault starts unlocked.
		/// </summary>
		private void InitPlayersStates()
        {
			bottlesStates = new List<PlayerStateData>();
            foreach (var bottleType in Enum.GetValues(typeof(EPlayerType)))
            {
				var data = new PlayerStateData();
				data.PlayerType = (EPlayerType)bottleType;
                if (data.PlayerType == EPlayerType.BottleDefault)
                {
                    data.isUnlocked = true;
                }                
				bottlesStates.Add(data);
            }
        }
        
        /// <summary>
        /// The result depends only on ProgressLvl and the presets; the argument is not used. With
        /// 10 levels per room and 3 rooms, ProgressLvl 25 gives 5 + 10*(25/30=0) = 5. ProgressLvl
        /// 35 gives 5 + 10*(35/30=1) = 15.
        /// </summary>
        internal int GetRoomProgress(RoomType nextRoomType = RoomType.Undefined)
        {
            return ProgressLvl % GamePresets.LEVELS_TO_UNLOCK_NEXT_ROOM
				+ GamePresets.LEVELS_TO_UNLOCK_NEXT_ROOM * (ProgressLvl / (GamePresets.LEVELS_TO_UNLOCK_NEXT_ROOM * GamePresets.ROOM_SEQUENCE.Count))
			       ;
        }

        /// <summary>
        /// Appends entries for any enum values that have no entry in a loaded list. Existing
        /// entries, including their lock state, are left unchanged.
        /// </summary>
        private void CheckPlayersStates()
        {
            if (bottlesStates == null)
                return;

            foreach (var bottleType in Enum.GetValues(typeof(EPlayerType)))
            {
                if (bottlesStates.Find(x => x.PlayerType == (EPlayerType)bottleType) == null)
                {
                    var data = new PlayerStateData();
                    data.PlayerType = (EPlayerType)bottleType;
                    if (data.PlayerType == EPlayerType.BottleDefault)
                    {
                        data.isUnlocked = true;
                    }
                    bottlesStates.Add(data);
                }
            }
        }

        /// <summary>
        /// Builds and saves a new object as the static instance, which wipes progress. The object
        /// Refresh is called on is left as it was.
        /// </summary>
        public void Refresh()
        {
            _instance = new GameData();
            _instance.Init();
            _instance.Save();
        }

		/// <summary>
		/// LoadOrMake reads only this key, so changing version makes earlier saves invisible and
		/// the game starts from defaults.
		/// </summary>
		private static string version = "001";
		private static string blockName = typeof(GameData).FullName + "_save_" + "v" + version;

		/// <summary>
		/// Calls PlayerPrefs.SetString only; it does not flush to disk. The explicit
		/// PlayerPrefs.Save in RemoteConfigUpdater is one place that does flush.
		/// </summary>
		public void Save()
		{
			var json = JsonConvert.SerializeObject(this);
			PlayerPrefs.SetString(blockName, json);
		}


		private static void ProcessData(GameData data)
		{
		}

		/// <summary>
		/// A string that throws during deserialization is logged, then overwritten by a new default
		/// object. That path runs only the constructor, not Init.
		/// </summary>
		private static GameData LoadOrMake()
		{
			var json = PlayerPrefs.GetString(blockName, null);
			if (json != null)
			{
				try
				{
					var instance = JsonConvert.DeserializeObject<GameData>(json);
					if (instance == null)
					{
						instance = new GameData();
						instance.Init();
						instance.Save();
					}
					// Either builds the full list when it is absent, or tops up types missing from
					// a loaded one.
					if (instance.bottlesStates == null)
						instance.InitPlayersStates();
					else
						instance.CheckPlayersStates();
					ProcessData(instance);
					return instance;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			var newInstance = new GameData();
			if (newInstance.bottlesStates == null)
				newInstance.InitPlayersStates();
			newInstance.Save();
			return newInstance;
		}

		/// <summary>
		/// Returns null when no entry has this type.
		/// </summary>
		public PlayerStateData GetPlayerStateData(EPlayerType playerType)
		{
			return bottlesStates.Find(x => x.PlayerType == playerType);
		}
        

		public bool IsPlayerUnlocked(EPlayerType playerType)
		{
			var data = bottlesStates.Find(x => x.PlayerType == playerType);
			if (data != null)
				return data.isUnlocked;
            return false;
		}

		/// <summary>
		/// An existing entry gets exactly the given status, even for BottleDefault. BottleDefault
		/// is forced unlocked only when its entry is newly added here.
		/// </summary>
		public void SetPlayerLockStatus(EPlayerType playerType, bool isUnlocked)
		{
			var data = bottlesStates.Find(x => x.PlayerType == playerType);
			if (data != null)
			   data.isUnlocked = isUnlocked;
            else
            {
                var dataToAdd = new PlayerStateData();
                dataToAdd.PlayerType = playerType;
				dataToAdd.isUnlocked = isUnlocked;
				if (dataToAdd.PlayerType == EPlayerType.BottleDefault)
				{
                    dataToAdd.isUnlocked = true;
				}
                bottlesStates.Add(dataToAdd);    
            }
		}

        /// <summary>
        /// Covers BottleDefault too, so passing false locks it as well.
        /// </summary>
        public void SetAllPlayersUnlocked(bool isUnlocked)
        {
            foreach (var state in bottlesStates)
            {
                state.isUnlocked = isUnlocked;
            }
		}

		/// <summary>
		/// Returns the new count, or 0 when the type has no entry. Does not save.
		/// </summary>
		public int AddShowedAdsPlayer(EPlayerType playerType)
		{
			var data = bottlesStates.Find(x => x.PlayerType == playerType);
			if (data != null)
            {
				data.adsShowed++;
				return data.adsShowed;
            }
			return 0;
		}

		/// <summary>
		/// Sets the flag and notifies listeners but does not save.
		/// </summary>
		public void HideAds()
		{
			IsNoAds = true;
			if (OnDisableAds != null)
				OnDisableAds();
		}

        /// <summary>
        /// Returns early if already VIP, so the events fire once per change. Unlocks the three
        /// premium characters and raises OnDisableAds without setting IsNoAds. Nothing is saved
        /// here.
        /// </summary>
        public void VipOn()
        {            
            if (IsVip)
                return;
            IsVip = true;
            SetPlayerLockStatus(EPlayerType.BottlePremium1, true);
            SetPlayerLockStatus(EPlayerType.BottlePremium2, true);
            SetPlayerLockStatus(EPlayerType.BottlePremium3, true);
            if (OnChangeVip != null)
                OnChangeVip(IsVip);
			if (OnDisableAds != null)
                OnDisableAds();
        }

        /// <summary>
        /// Clears VipEnabled first, which raises OnVipModeChanged. It then keeps ads off for
        /// subscribers through IsNoAds, relocks the premium characters, and switches a premium
        /// current character to BottleDefault. OnCurrentPlayerChanged is raised before OnChangeVip.
        /// </summary>
        public void VipOff()
        {
            if (!IsVip)
                return;

            IsVip = false;
            VipEnabled = false;
            if (IsSubscription)
            {
                IsNoAds = true;
            }
            SetPlayerLockStatus(EPlayerType.BottlePremium1, false);
            SetPlayerLockStatus(EPlayerType.BottlePremium2, false);
            SetPlayerLockStatus(EPlayerType.BottlePremium3, false);
            if (IsCurrentPlayerPremium())
            {
                CurrentPlayer = EPlayerType.BottleDefault;
            }
            if (OnChangeVip != null)
                OnChangeVip(IsVip);
        }

        /// <summary>
        /// Ignores zero or negative amounts. Saves before raising events, so handlers see the
        /// stored total. OnAddGems receives the amount and OnChangeGems the new balance: adding 25
        /// to 40 passes 25, then 65.
        /// </summary>
        public void AddCurrency(int amountToAdd)
        {
            if (amountToAdd <= 0)
                return;

            VipGems += amountToAdd;

            Save();
            if (OnAddGems != null)
                OnAddGems(amountToAdd);
            if (OnChangeGems != null)
                OnChangeGems(VipGems);

        }

        /// <summary>
        /// Fails without any change when the balance is short; for example, 100 gems against a cost
        /// of 150 returns false. A cost equal to the balance succeeds and leaves 0.
        /// </summary>
        public bool MinusCurrency(int amountToDeduct)
        {
            if (amountToDeduct > VipGems)
                return false;

            VipGems -= amountToDeduct;

            Save();
            if (OnDeductGems != null)
                OnDeductGems(amountToDeduct);
            if (OnChangeGems != null)
                OnChangeGems(VipGems);

            return true;
        }

        private bool IsCurrentPlayerPremium()
        {
            return _currentPlayer == EPlayerType.BottlePremium1 ||
            _currentPlayer == EPlayerType.BottlePremium2 ||
            _currentPlayer == EPlayerType.BottlePremium3;
        }

        /// <summary>
        /// Records the activity time only once per IsUpdateNeeded cycle; SetUpdateNeeded re-arms it.
        /// </summary>
        public void UpdateLastActivityTime()
        {
            if (IsUpdateNeeded)
            {
                LastActivity = DateTime.Now;
                IsUpdateNeeded = false;
                Save();
            }
        }

        /// <summary>
        /// Saves immediately, so the re-armed flag survives a restart before the next
        /// UpdateLastActivityTime.
        /// </summary>
        public void SetUpdateNeeded(bool isNeeded)
        {
            IsUpdateNeeded = isNeeded;
            Save();
        }

		/// <summary>
		/// Accumulates into coinsOnThisLvl without saving or raising events. Nothing in this class
		/// resets the total.
		/// </summary>
		public void GemsOnThisLevel(int value)
        {
			coinsOnThisLvl += value;
        }


		#region Remote Data

		/// <summary>
		/// These start from the constructor's values and are overwritten and saved by
		/// RemoteConfigUpdater after a successful fetch. As a result, the last fetched values are
		/// used on later launches even before a new fetch completes.
		/// </summary>
		public string ABTestName;
		public string ABTestGroup;
        public float REPLACE_INTERSTITIAL_PROBABILITY;
        public int LEVEL_WITHOUT_INTERSTITIAL;
		public int RATEUS_INTERVAL;
		public float SECOND_CHANCE_PROBABILITY;
		public float INTERSTITIAL_INTERVAL;
		public bool INTERSTITIAL_ON_LOSE;
		public int COIN_REWARD_AMOUNT;
		public int COIN_REWARD_PERCENT;
		public bool COIN_REWARD_ENABLED;
		public int TOUCHES_TO_REVIVE;
		public int COIN_MULTYPLY_X_3;
		public int COIN_MULTYPLY_X_5;
		public int COIN_MULTYPLY_X_10;
		public int SHOP_COINS_AD_VALUE;
		public float REWARDED_PROBABLILITY;
		public bool INTERSTITIAL_TIMER_STOP;
		public int RATEUS_FIRSTOCCURRENCE;
		public int FIRST_BOTTLE_PRICE;
		public int NEXT_BOTTLE_PRICE;
		public int COIN_FRENZY_EVERY_X_LEVEL;
		public int FLOOR_IS_LAVA_EVERY_X_LEVEL;
		public int VIP_FIRST_LEVEL_SHOW;
		public int VIP_PERIODICAL_SHOW;
		public float DOUBLE_FUN_PROBABILITY;
		/// <summary>
		/// RemoteConfigUpdater keeps its own static Ready and never sets this field.
		/// </summary>
		public bool Ready;
		#endregion


		public bool MapNotification;
		public int coinsOnThisLvl;
		/// <summary>
		/// Starts with Bethroom at 0. ProgressLvl sums its values only while progressLvl is null.
		/// </summary>
		public Dictionary<RoomType, int> roomsProgress;
    }
}
