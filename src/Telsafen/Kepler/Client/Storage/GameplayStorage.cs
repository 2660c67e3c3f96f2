using System.Collections.Generic;
using UnityEngine;

namespace Telsafen.Kepler.Client.Storage{
	/// <summary>
	/// The match's stored values; derives from UserStorage, so WinCounter and IsBought are one value
	/// under both names.
	/// </summary>
	public class GameplayStorage : UserStorage {

		private const string rateWinCounter = "RateWinCounter";
		private const string rated = "Rated";
		private const string playerLevel = "PlayerLevel";
		private const string firstGameTrigger = "FirstGameTrigger";
		private const string sound = "Sound";

		//Neutral towers (0), then players 1 to 4
		private static Color[] playerColor = { Color.gray, Color.red, Color.blue, Color.green, Color.yellow };
		/// <summary>
		/// Static, so the same list is shared by every scene and match for the life of the process.
		/// </summary>
		private static List<GameObject> allTower = new List<GameObject> ();

		public static int RateWinCounter{
			// An unset key reads as 0. The same holds for every counter below.
			get { return PlayerPrefs.GetInt (rateWinCounter); }
			set { PlayerPrefs.SetInt (rateWinCounter, value); }
		}

		public static int Rated{
			get { return PlayerPrefs.GetInt (rated); }
			set { PlayerPrefs.SetInt (rated, value); }
		}

		public static int PlayerLevel{
			get { return PlayerPrefs.GetInt (playerLevel); }
			set { PlayerPrefs.SetInt (playerLevel, value); }
		}

		public static int FirstGameTrigger{
			get { return PlayerPrefs.GetInt (firstGameTrigger); }
			set { PlayerPrefs.SetInt (firstGameTrigger, value); }
		}

		public static int Sound{
			get { return PlayerPrefs.GetInt (sound); }
			set { PlayerPrefs.SetInt (sound, value); }
		}

		public static Color[] PlayerColor{
			// Hands out the array itself, so writing an element changes that colour for everyone.
			// The index is the owner id, from 0 to 4.
			get { return playerColor; }
		}

		public static List<GameObject> AllTower{
			get { return allTower; }
		}

		//Map's columns and rows
		public static int MapSizeX { get; set; }
		public static int MapSizeZ { get; set; }

	}//EndOfClass

}//EndOfNamespace
