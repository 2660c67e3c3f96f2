/*
 * Works out the player's level from the stored win count and shows it on the main screen. On start
 * it compares that level with the level saved in GameplayStorage. If they differ, it shows a
 * level-up panel, saves the new level and logs an analytics event. It then sets the daily trophy
 * text for the level's tier and grants achievements.
 */
using UnityEngine;
using UnityEngine.UI;
using Telsafen.Kepler.Client.Storage;

public class PlayerLevelController : MonoBehaviour {
	[SerializeField] private Text playerLevelText;
	[SerializeField] private Text dailyCupText;
	[SerializeField] private GameObject[] playerLevelCase;
	[SerializeField] private GameObject levelUpPanel;
	[SerializeField] private GameObject mainScreenPanel;
	[SerializeField] private GameObject logoImage;
	int playerLevel;

	public AudioClip levelSound;

	public int PlayerLevel {
		get { return playerLevel; }
		set { playerLevel = value; 
		}
	}

	void Start () {
		playerLevel = SwitchPlayerLevel ();
		// ShowLevelUpPanel saves the new level, so the panel appears once per change rather than
		// on every start.
		if (GameplayStorage.PlayerLevel != PlayerLevel) {
			ShowLevelUpPanel ();
			Amplitude.Instance.logEvent ("LEVEL_UP_TO_" + PlayerLevel);
		}
		playerLevelText.text = playerLevel.ToString ();

		// Levels 1–4 give 10 trophies, 5–8 give 12 and 9 or more give 15. For example, 120 wins
		// gives level 5, which shows 12. Level 0 sets no text.
		if (playerLevel > 0 && playerLevel <= 4) {
			if (Application.systemLanguage == SystemLanguage.Russian) {
				dailyCupText.text = "10 кубков";
			} else {
				dailyCupText.text = "10 trophys";
			}

		} else if (playerLevel > 4 && playerLevel <= 8) {
			if (Application.systemLanguage == SystemLanguage.Russian) {
				dailyCupText.text = "12 кубков";
			} else {
				dailyCupText.text = "12 trophys";
			}

		} else if (playerLevel > 8) {
			if (Application.systemLanguage == SystemLanguage.Russian) {
				dailyCupText.text = "15 кубков";
			} else {
				dailyCupText.text = "15 trophys";
			}
		}

		// This runs after the comparison, so it receives the level that was just saved.
		GameObject.Find("GoogleAPI").GetComponent<GPSController>().GiveAchievements(GameplayStorage.PlayerLevel);
	}

	/// <summary>
	/// The win-count thresholds are 10, 25, 50, 100, 250, 500, 1000, 1500 and 2500. A count of 2500
	/// or more also sets ZombieSkin on every call.
	/// </summary>
	public static int SwitchPlayerLevel () {
		if (GameplayStorage.WinCounter >= 0 && GameplayStorage.WinCounter < 10) {	
			return 1;
		} else if (GameplayStorage.WinCounter >= 10 && GameplayStorage.WinCounter < 25) {		
			return 2;
		} else if (GameplayStorage.WinCounter >= 25 && GameplayStorage.WinCounter < 50) {		
			return 3;
		} else if (GameplayStorage.WinCounter >= 50 && GameplayStorage.WinCounter < 100) {		
			return 4;
		} else if (GameplayStorage.WinCounter >= 100 && GameplayStorage.WinCounter < 250) {			
			return 5;
		} else if (GameplayStorage.WinCounter >= 250 && GameplayStorage.WinCounter < 500) {			
			return 6;
		} else if (GameplayStorage.WinCounter >= 500 && GameplayStorage.WinCounter < 1000) {			
			return 7;
		} else if (GameplayStorage.WinCounter >= 1000 && GameplayStorage.WinCounter < 1500) {			
			return 8;
		} else if (GameplayStorage.WinCounter >= 1500 && GameplayStorage.WinCounter < 2500) {			
			return 9;
		} else if (GameplayStorage.WinCounter >= 2500) {			
			ContentStorage.ZombieSkin = 1; //автоматически зомби 1 уровня
			return 10;
		} else {
			return 0;
		}
	}

	void ShowLevelUpPanel () {
		mainScreenPanel.SetActive (false);
		logoImage.SetActive (false);
		levelUpPanel.SetActive (true);
		// The array is ordered by level, with level 1 at index 0.
		playerLevelCase [playerLevel - 1].SetActive (true);
		GameplayStorage.PlayerLevel = playerLevel;
        // Invoke finds the method by name, so renaming PlayLevelSound silently drops the delayed
        // sound.
        Invoke("PlayLevelSound", 1);
	}

	void PlayLevelSound() {
		Camera.main.GetComponent<AudioSource>().PlayOneShot(levelSound);
	}

	public void CloseLevelUpPanel () {
		logoImage.SetActive (true);
		mainScreenPanel.SetActive (true);
		playerLevelCase [playerLevel - 1].SetActive (false);
		levelUpPanel.SetActive (false);
	}

}
