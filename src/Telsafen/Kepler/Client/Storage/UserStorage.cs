/*
 * Static properties that persist user counters, dates and purchase state in PlayerPrefs, each
 * under a fixed private key. Values are read and written on every access, with no cached copy, so
 * any instance or scene sees the same data. Dates are stored as text; UserController writes them
 * in the invariant culture and parses them back.
 */
using UnityEngine;

namespace Telsafen.Kepler.Client.Storage{
	public class UserStorage : MonoBehaviour {
		

		//Counters
		private const string userCoin = "UserCoin";
		private const string userEnergy = "UserEnergy";
		//From persistent
		private const string userDailyCounter = "UserDailyCounter";
		/// <summary>
		/// The property name and the stored key differ here, and changing any key string leaves
		/// values saved under the old key unread.
		/// </summary>
		private const string userEnergyWaitingId = "UserEnergyToday";

		//DATE 
		private const string userDailyRunDate = "FirstRun";
		private const string userEndTimeForAddEnergy = "EndTimeForEnergy";

		private const string winCounter = "WinUser";
		private const string isBought = "isBought";

		private static string firstGameTime;
		private static int dailyGiftNumber;

		public static int UserCoin{
			// An unset key returns the PlayerPrefs default.
			get { return PlayerPrefs.GetInt (userCoin); }
			set { PlayerPrefs.SetInt (userCoin, value); }
		}

		public static int UserEnergy{
			get { return PlayerPrefs.GetInt (userEnergy); }
			set { PlayerPrefs.SetInt (userEnergy, value); }
		}

		public static int UserEnergyWaitingId{
			get { return PlayerPrefs.GetInt (userEnergyWaitingId); }
			set { PlayerPrefs.SetInt (userEnergyWaitingId, value); }
		}

		public static int UserDailyCounter{
			get { return PlayerPrefs.GetInt (userDailyCounter); }
			set { PlayerPrefs.SetInt (userDailyCounter, value); }
		}

		public static string UserDailyRunDate{
			get { return PlayerPrefs.GetString (userDailyRunDate); }
			set { PlayerPrefs.SetString (userDailyRunDate, value); }
		}

		public static string UserEndTimeForAddEnergy{
			get { return PlayerPrefs.GetString (userEndTimeForAddEnergy); }
			set { PlayerPrefs.SetString (userEndTimeForAddEnergy, value); }
		}

		public static int WinCounter{
			get { return PlayerPrefs.GetInt (winCounter); }
			set { PlayerPrefs.SetInt (winCounter, value); }
		}
		public static int IsBought{
			// UnityIAP treats 0 as not bought and any other value as bought.
			get { return PlayerPrefs.GetInt (isBought); }
			set { PlayerPrefs.SetInt (isBought, value); }
		}

	}//EndOfClass

}//EndOfNamespace
