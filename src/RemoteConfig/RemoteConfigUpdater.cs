/*
 * Fetches remote settings through Unity Remote Config at startup and copies them into the GameData
 * singleton, where they persist between launches. Each static property forwards to a field on
 * GameData.Instance, so touching any of them loads the saved data first. Init runs automatically
 * before the splash screen, subscribes ApplyFetchedConfig and starts the fetch. On success,
 * ApplyFetchedConfig reads each key with the current value as its fallback, so keys the server
 * omits keep their previous or default values. It then sets Ready, saves the game data and sets
 * the AB flag in PlayerPrefs.
 */
using Newtonsoft.Json;
using NSGameData;
using Unity.RemoteConfig;
using UnityEngine;

namespace RemoteConfig
{
	public class RemoteConfigUpdater
	{
		/// <summary>
		/// Set only after a successful fetch has been applied, and never reset. If the fetch fails
		/// it stays false for the whole run. It is separate from GameData.Ready.
		/// </summary>
		public static bool Ready;

		/// <summary>
		/// These properties hold no state of their own. Reads and writes go straight to
		/// GameData.Instance fields and are persisted only when GameData.Save runs.
		/// </summary>
		public static string ABTestName
		{
			get 
			{
				return GameData.Instance.ABTestName;
			}
			set 
			{
				GameData.Instance.ABTestName = value;
			}
		}

		public static string ABTestGroup {
			get 
			{
				return GameData.Instance.ABTestGroup;
			}
			set 
			{
				GameData.Instance.ABTestGroup = value;
			}
		}

		public static float REPLACE_INTERSTITIAL_PROBABILITY 
		{
			get 
			{
				return GameData.Instance.REPLACE_INTERSTITIAL_PROBABILITY;
			}
			set 
			{
				GameData.Instance.REPLACE_INTERSTITIAL_PROBABILITY = value;
			}
		}

		public static int LEVEL_WITHOUT_INTERSTITIAL
		{
			get 
			{
				return GameData.Instance.LEVEL_WITHOUT_INTERSTITIAL;
			}
			set 
			{
				GameData.Instance.LEVEL_WITHOUT_INTERSTITIAL = value;
			}
		}

		public static int RATEUS_INTERVAL
		{
			get 
			{
				return GameData.Instance.RATEUS_INTERVAL;
			}
			set 
			{
				GameData.Instance.RATEUS_INTERVAL = value;
			}
		}

		public static float SECOND_CHANCE_PROBABILITY
		{
			get 
			{
				return GameData.Instance.SECOND_CHANCE_PROBABILITY;
			}
			set 
			{
				GameData.Instance.SECOND_CHANCE_PROBABILITY = value;
			}
		}

		public static float INTERSTITIAL_INTERVAL
		{
			get 
			{
				return GameData.Instance.INTERSTITIAL_INTERVAL;
			}
			set 
			{
				GameData.Instance.INTERSTITIAL_INTERVAL = value;
			}
		}

		public static bool INTERSTITIAL_ON_LOSE
		{
			get 
			{
				return GameData.Instance.INTERSTITIAL_ON_LOSE;
			}
			set 
			{
				GameData.Instance.INTERSTITIAL_ON_LOSE = value;
			}
		}

		public static int COIN_REWARD_AMOUNT
		{
			get 
			{
				return GameData.Instance.COIN_REWARD_AMOUNT;
			}
			set 
			{
				GameData.Instance.COIN_REWARD_AMOUNT = value;
			}
		}

		public static int COIN_REWARD_PERCENT
		{
			get 
			{
				return GameData.Instance.COIN_REWARD_PERCENT;
			}
			set 
			{
				GameData.Instance.COIN_REWARD_PERCENT = value;
			}
		}

		public static bool COIN_REWARD_ENABLED
		{
			get 
			{
				return GameData.Instance.COIN_REWARD_ENABLED;
			}
			set 
			{
				GameData.Instance.COIN_REWARD_ENABLED = value;
			}
		}

		public static int TOUCHES_TO_REVIVE
		{
			get 
			{
				return GameData.Instance.TOUCHES_TO_REVIVE;
			}
			set 
			{
				GameData.Instance.TOUCHES_TO_REVIVE = value;
			}
		}

		public static int COIN_MULTYPLY_X_3
		{
			get 
			{
				return GameData.Instance.COIN_MULTYPLY_X_3;
			}
			set 
			{
				GameData.Instance.COIN_MULTYPLY_X_3 = value;
			}
		}

		public static int COIN_MULTYPLY_X_5
		{
			get 
			{
				return GameData.Instance.COIN_MULTYPLY_X_5;
			}
			set 
			{
				GameData.Instance.COIN_MULTYPLY_X_5 = value;
			}
		}

		public static int COIN_MULTYPLY_X_10
		{
			get 
			{
				return GameData.Instance.COIN_MULTYPLY_X_10;
			}
			set 
			{
				GameData.Instance.COIN_MULTYPLY_X_10 = value;
			}
		}

		public static int SHOP_COINS_AD_VALUE
		{
			get 
			{
				return GameData.Instance.SHOP_COINS_AD_VALUE;
			}
			set 
			{
				GameData.Instance.SHOP_COINS_AD_VALUE = value;
			}
		}

		public static float REWARDED_PROBABLILITY
		{
			get 
			{
				return GameData.Instance.REWARDED_PROBABLILITY;
			}
			set 
			{
				GameData.Instance.REWARDED_PROBABLILITY = value;
			}
		}

		public static bool INTERSTITIAL_TIMER_STOP
		{
			get 
			{
				return GameData.Instance.INTERSTITIAL_TIMER_STOP;
			}
			set 
			{
				GameData.Instance.INTERSTITIAL_TIMER_STOP = value;
			}
		}

		public static int RATEUS_FIRSTOCCURRENCE
		{
			get 
			{
				return GameData.Instance.RATEUS_FIRSTOCCURRENCE;
			}
			set 
			{
				GameData.Instance.RATEUS_FIRSTOCCURRENCE = value;
			}
		}

		public static int FIRST_BOTTLE_PRICE
		{
			get 
			{
				return GameData.Instance.FIRST_BOTTLE_PRICE;
			}
			set 
			{
				GameData.Instance.FIRST_BOTTLE_PRICE = value;
			}
		}

		public static int NEXT_BOTTLE_PRICE
		{
			get 
			{
				return GameData.Instance.NEXT_BOTTLE_PRICE;
			}
			set 
			{
				GameData.Instance.NEXT_BOTTLE_PRICE = value;
			}
		}

		public static int COIN_FRENZY_EVERY_X_LEVEL
		{
			get 
			{
				return GameData.Instance.COIN_FRENZY_EVERY_X_LEVEL;
			}
			set 
			{
				GameData.Instance.COIN_FRENZY_EVERY_X_LEVEL = value;
			}
		}

		public static int FLOOR_IS_LAVA_EVERY_X_LEVEL
		{
			get 
			{
				return GameData.Instance.FLOOR_IS_LAVA_EVERY_X_LEVEL;
			}
			set 
			{
				GameData.Instance.FLOOR_IS_LAVA_EVERY_X_LEVEL = value;
			}
		}

		public static int VIP_FIRST_LEVEL_SHOW
		{
			get 
			{
				return GameData.Instance.VIP_FIRST_LEVEL_SHOW;
			}
			set 
			{
				GameData.Instance.VIP_FIRST_LEVEL_SHOW = value;
			}
		}

		public static int VIP_PERIODICAL_SHOW
		{
			get 
			{
				return GameData.Instance.VIP_PERIODICAL_SHOW;
			}
			set 
			{
				GameData.Instance.VIP_PERIODICAL_SHOW = value;
			}
		}

		public static float DOUBLE_FUN_PROBABILITY
		{
			get 
			{
				return GameData.Instance.DOUBLE_FUN_PROBABILITY;
			}
			set 
			{
				GameData.Instance.DOUBLE_FUN_PROBABILITY = value;
			}
		}

		/// <summary>
		/// Unity calls this once per run before the splash screen, so the fetch starts before any
		/// scene loads.
		/// </summary>
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSplashScreen)]
		public static void Init()
		{
			// The platform attribute is fixed to Android, whatever device the build runs on.
			string platform = "Android";
			Debug.Log("platform Android");
			var appAttributes = new RemoteConfig.Data.appAttributes
			{
				platform = platform
			};


			ConfigManager.SetEnvironmentID("YOUR_ENVIRONMENT_ID");
			// The handler is attached before FetchConfigs so that the completion callback is in
			// place when the request starts.
			ConfigManager.FetchCompleted += ApplyFetchedConfig;			
			// Sends empty user attributes along with the app attributes built above. The result
			// arrives later through ApplyFetchedConfig.
			ConfigManager.FetchConfigs<RemoteConfig.Data.userAttributes, RemoteConfig.Data.appAttributes>(new RemoteConfig.Data.userAttributes(), appAttributes);
		}

		private static void ApplyFetchedConfig(ConfigResponse response)
		{
			// On any non-success status, logs and returns. Settings, Ready and the saved data are
			// left untouched, so values from the last successful run or from the constructor stay
			// in use.
			if (response.status != ConfigRequestStatus.Success)
			{
				Debug.LogError("UPDATE FAILDED");
				Debug.LogError("response.status" + response.status.ToString());
				return;
			}


			// Each line passes the current value as the default, so a key absent from the response
			// changes nothing. For example, a missing INTERSTITIAL_INTERVAL keeps its saved value,
			// or 40 from the constructor.
			var config = ConfigManager.appConfig;
			
			// The AB test name and group start as the constructor's value, are replaced here when
			// the server sends them, and are logged after the update.
			ABTestName = config.GetString("ABTestName", ABTestName);

			ABTestGroup = config.GetString("ABTestGroup", ABTestGroup);

			INTERSTITIAL_INTERVAL = config.GetFloat("INTERSTITIAL_INTERVAL", INTERSTITIAL_INTERVAL);

			// LEVEL_WITHOUT_INTERSTITIAL, REPLACE_INTERSTITIAL_PROBABILITY,
			// INTERSTITIAL_TIMER_STOP and TOUCHES_TO_REVIVE get no value in the GameData
			// constructor. They stay 0 or false until a successful fetch supplies them.
			LEVEL_WITHOUT_INTERSTITIAL = config.GetInt("LEVEL_WITHOUT_INTERSTITIAL", LEVEL_WITHOUT_INTERSTITIAL);

			REWARDED_PROBABLILITY = config.GetFloat("REWARDED_PROBABLILITY", REWARDED_PROBABLILITY);

			REPLACE_INTERSTITIAL_PROBABILITY = config.GetFloat("REPLACE_INTERSTITIAL_PROBABILITY", REPLACE_INTERSTITIAL_PROBABILITY);

			RATEUS_FIRSTOCCURRENCE = config.GetInt("RATEUS_FIRSTOCCURRENCE", RATEUS_FIRSTOCCURRENCE);

			RATEUS_INTERVAL = config.GetInt("RATEUS_INTERVAL", RATEUS_INTERVAL);

			INTERSTITIAL_TIMER_STOP = config.GetBool("INTERSTITIAL_TIMER_STOP", INTERSTITIAL_TIMER_STOP);

			INTERSTITIAL_ON_LOSE = config.GetBool("INTERSTITIAL_ON_LOSE", INTERSTITIAL_ON_LOSE);

			COIN_REWARD_AMOUNT = config.GetInt("COIN_REWARD_AMOUNT", COIN_REWARD_AMOUNT);

			COIN_REWARD_PERCENT = config.GetInt("COIN_REWARD_PERCENT", COIN_REWARD_PERCENT);

			COIN_REWARD_ENABLED = config.GetBool("COIN_REWARD_ENABLED", COIN_REWARD_ENABLED);

			FIRST_BOTTLE_PRICE = config.GetInt("FIRST_BOTTLE_PRICE", FIRST_BOTTLE_PRICE);

			NEXT_BOTTLE_PRICE = config.GetInt("NEXT_BOTTLE_PRICE", NEXT_BOTTLE_PRICE);

			COIN_FRENZY_EVERY_X_LEVEL = config.GetInt("COIN_FRENZY_EVERY_X_LEVEL", COIN_FRENZY_EVERY_X_LEVEL);

			FLOOR_IS_LAVA_EVERY_X_LEVEL = config.GetInt("FLOOR_IS_LAVA_EVERY_X_LEVEL", FLOOR_IS_LAVA_EVERY_X_LEVEL);

			DOUBLE_FUN_PROBABILITY = config.GetFloat("DOUBLE_FUN_PROBABILITY", DOUBLE_FUN_PROBABILITY);

			SHOP_COINS_AD_VALUE = config.GetInt("SHOP_COINS_AD_VALUE", SHOP_COINS_AD_VALUE);

			COIN_MULTYPLY_X_3 = config.GetInt("COIN_MULTYPLY_X_3", COIN_MULTYPLY_X_3);

			COIN_MULTYPLY_X_5 = config.GetInt("COIN_MULTYPLY_X_5", COIN_MULTYPLY_X_5);

			COIN_MULTYPLY_X_10 = config.GetInt("COIN_MULTYPLY_X_10", COIN_MULTYPLY_X_10);

			SECOND_CHANCE_PROBABILITY = config.GetFloat("SECOND_CHANCE_PROBABILITY", SECOND_CHANCE_PROBABILITY);

			TOUCHES_TO_REVIVE = config.GetInt("TOUCHES_TO_REVIVE", TOUCHES_TO_REVIVE);

			VIP_FIRST_LEVEL_SHOW = config.GetInt("VIP_FIRST_LEVEL_SHOW", VIP_FIRST_LEVEL_SHOW);

			VIP_PERIODICAL_SHOW = config.GetInt("VIP_PERIODICAL_SHOW", VIP_PERIODICAL_SHOW);


			// Ready marks that the fetched values are applied in memory. The save that follows
			// stores them for the next launch.
			Ready = true;
			Debug.Log("<color=red>UPDATE COMPLITE</color>");
			Debug.Log("<color=red>ABTestGroup</color> " + ABTestGroup);
			Debug.Log("<color=red>ABTestName</color> " + ABTestName);
			// GameData.Save only calls SetString. The PlayerPrefs.Save below, which runs only on
			// the first successful fetch, flushes everything to disk, including this JSON.
			GameData.Instance.Save();
			// GetInt returns 0 for a missing key, so this branch runs on the first successful
			// fetch on a device. It sets the flag to 1, after which the branch is skipped unless
			// PlayerPrefs is cleared.
			if (PlayerPrefs.GetInt("AB") == 0)
			{
				PlayerPrefs.SetInt("AB", 1);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Logs every remote setting and Ready. Reading them goes through GameData.Instance, so
		/// calling this loads the saved data if that has not happened yet.
		/// </summary>
		public static void DisplayOnDebugger()
		{
			Debug.Log("ABTestName " + ABTestName.ToString());
			Debug.Log("ABTestGroup " + ABTestGroup.ToString());
			Debug.Log("INTERSTITIAL_INTERVAL " + INTERSTITIAL_INTERVAL.ToString());
			Debug.Log("LEVEL_WITHOUT_INTERSTITIAL " + LEVEL_WITHOUT_INTERSTITIAL.ToString());
			Debug.Log("REWARDED_PROBABLILITY " + REWARDED_PROBABLILITY.ToString());
			Debug.Log("REPLACE_INTERSTITIAL_PROBABILITY " + REPLACE_INTERSTITIAL_PROBABILITY.ToString());
			Debug.Log("RATEUS_FIRSTOCCURRENCE " + RATEUS_FIRSTOCCURRENCE.ToString());
			Debug.Log("RATEUS_INTERVAL " + RATEUS_INTERVAL.ToString());
			Debug.Log("INTERSTITIAL_TIMER_STOP " + INTERSTITIAL_TIMER_STOP.ToString());
			Debug.Log("INTERSTITIAL_ON_LOSE " + INTERSTITIAL_ON_LOSE.ToString());
			Debug.Log("COIN_REWARD_AMOUNT " + COIN_REWARD_AMOUNT.ToString());
			Debug.Log("COIN_REWARD_PERCENT " + COIN_REWARD_PERCENT.ToString());
			Debug.Log("COIN_REWARD_ENABLED " + COIN_REWARD_ENABLED.ToString());
			Debug.Log("FIRST_BOTTLE_PRICE " + FIRST_BOTTLE_PRICE.ToString());
			Debug.Log("NEXT_BOTTLE_PRICE " + NEXT_BOTTLE_PRICE.ToString());
			Debug.Log("COIN_FRENZY_EVERY_X_LEVEL " + COIN_FRENZY_EVERY_X_LEVEL.ToString());
			Debug.Log("FLOOR_IS_LAVA_EVERY_X_LEVEL " + FLOOR_IS_LAVA_EVERY_X_LEVEL.ToString());
			Debug.Log("DOUBLE_FUN_PROBABILITY " + DOUBLE_FUN_PROBABILITY.ToString());
			Debug.Log("SHOP_COINS_AD_VALUE " + SHOP_COINS_AD_VALUE.ToString());
			Debug.Log("COIN_MULTYPLY_X_3 " + COIN_MULTYPLY_X_3.ToString());
			Debug.Log("COIN_MULTYPLY_X_5 " + COIN_MULTYPLY_X_5.ToString());
			Debug.Log("COIN_MULTYPLY_X_10 " + COIN_MULTYPLY_X_10.ToString());
			Debug.Log("SECOND_CHANCE_PROBABILITY " + SECOND_CHANCE_PROBABILITY.ToString());
			Debug.Log("TOUCHES_TO_REVIVE " + TOUCHES_TO_REVIVE.ToString());
			Debug.Log("VIP_FIRST_LEVEL_SHOW " + VIP_FIRST_LEVEL_SHOW.ToString());
			Debug.Log("VIP_PERIODICAL_SHOW " + VIP_PERIODICAL_SHOW.ToString());
			Debug.Log("Ready " + Ready.ToString());
		}
	}
}
