/*
 * Shows the win or lose result panels and awards cups by adding to GameplayStorage.WinCounter.
 * Show picks the panel and, outside the tutorial, logs an analytics event. It then decides whether
 * the double-reward ad button and the rate prompt appear, and adds an amount based on player count
 * and level. The field winCounterAdd carries that amount between Show, TimeUtcLoad, AddDubleCups
 * and RefreshCounter, which writes it into the panel's cup text. Panel buttons stay disabled for
 * one second after Show.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using Telsafen.Kepler.Client.Storage;

/// <summary>
/// Panels for one outcome; the owner panel's Button is blocked for a second after Show.
/// </summary>
[System.Serializable]
class GameOverScreen
{
	public GameObject ownerPanel;
	public GameObject tutorialPanel;
	public GameObject battlePanel;
	public GameObject cupPanel;
	public GameObject dubleAwardsButton;
}

public class GameOver : MonoBehaviour
{
	const string ads = "Appodeal";

	[SerializeField]
	GameOverScreen winScreen;
	
	[SerializeField]
	GameOverScreen loseScreen;

	[SerializeField]
	GameObject ratePanel;

	/// <summary>
	/// Amount awarded by the current result; RefreshCounter shows it as "+N" and AddDubleCups adds
	/// it again.
	/// </summary>
	int winCounterAdd;

	DateTime dailyBonusTime;
	DateTime timeUtcNow;
	TimeSpan duration;

	public void Show(bool isWin)
	{
		// Both owner buttons are blocked, and ButtonEnable, invoked by name one second later,
		// unblocks them.
		winScreen.ownerPanel.GetComponent<Button>().interactable = false;
		loseScreen.ownerPanel.GetComponent<Button>().interactable = false;
		Invoke("ButtonEnable", 1);
		// The number of objects tagged Player picks the award row in both branches below.
		List<GameObject> players = new List<GameObject>();
		foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
		{
			players.Add(player);
		}
		if (isWin)
		{
			winScreen.ownerPanel.SetActive(true);
			// A tutorial win shows its own panel and returns before any logging or award.
			if (Application.loadedLevelName == LevelsNames.TutorialSceneName)
			{
				winScreen.tutorialPanel.SetActive(true);
				return;
			}
			else 
			{
				Amplitude.Instance.logEvent("GAMES_WIN");
				winScreen.battlePanel.SetActive(true);
				// The double-reward button appears only with a loaded rewarded video, online play
				// and IsBought 0.
				if(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
				{
					if (!PhotonNetwork.offlineMode && GameplayStorage.IsBought == 0)
					{
						winScreen.dubleAwardsButton.SetActive(true);
					}
					else
					{
						winScreen.dubleAwardsButton.SetActive(false);
					}
					ratePanel.SetActive(false);
				}
				// RateWinCounter 0 means no prompt has been shown yet. After that, the prompt
				// returns once WinCounter reaches it, and it then moves 50 further.
				if (GameplayStorage.RateWinCounter == 0)
				{
					// Example: at WinCounter 30 with Rated 0 the prompt shows and the next
					// threshold becomes 50, then 100; showing it hides the double-reward button.
					if (GameplayStorage.WinCounter >= 30 && GameplayStorage.Rated == 0)
					{
						winScreen.dubleAwardsButton.SetActive(false);
						ratePanel.SetActive(true);
						GameplayStorage.RateWinCounter = 50;
					}
				}
				else if (GameplayStorage.WinCounter >= GameplayStorage.RateWinCounter && GameplayStorage.Rated == 0)
				{
					winScreen.dubleAwardsButton.SetActive(false);
					ratePanel.SetActive(true);
					GameplayStorage.RateWinCounter += 50;
				}
				// Offline wins award nothing and hide the cup and double buttons, even if they
				// were enabled above.
				if(PhotonNetwork.offlineMode)
				{
					winScreen.cupPanel.SetActive(false);
					winScreen.dubleAwardsButton.SetActive(false);
				}
				else
				{
					winScreen.cupPanel.SetActive(true);
					// Reset so that a player count other than 1 or 2, or a level outside 1 to 10,
					// awards 0 and leaves the text unchanged.
					winCounterAdd = 0;
					// Example: two players at level 3 adds 3 and shows "+3"; one player at level 7
					// adds 5.
					switch(players.Count)
					{
					case (2):
						switch(GameplayStorage.PlayerLevel)
						{
						case (1): 
							winCounterAdd = 2;
							break;
						case (2):
						case (3):
						case (4):
						case (5): 
							winCounterAdd = 3;
							break;
						case (6):
						case (7):
						case (8):
						case (9):
						case (10): 
							winCounterAdd = 4;
							break;
						}
						GameplayStorage.WinCounter += winCounterAdd;
						RefreshCounter(winScreen.cupPanel);
						break;
						
					case (1):
						switch(GameplayStorage.PlayerLevel)
						{
						case (1): 
							winCounterAdd = 3;
							break;
						case (2):
						case (3):
						case (4):
						case (5): 
							winCounterAdd = 4;
							break;
						case (6):
						case (7):
						case (8):
						case (9):
						case (10): 
							winCounterAdd = 5;
							break; 
						}
						GameplayStorage.WinCounter += winCounterAdd;
						RefreshCounter(winScreen.cupPanel);
						break;
					}
					// Tripling comes after WinCounter and the text were updated, so it changes
					// only later refreshes and what AddDubleCups adds.
					if (GameplayStorage.IsBought == 1)
					{
						winCounterAdd = winCounterAdd * 3;
					}
					TimeUtcLoad();
				}
			}
		}
		else
		{
			loseScreen.ownerPanel.SetActive(true);
			if (Application.loadedLevelName == LevelsNames.TutorialSceneName)
			{
				loseScreen.tutorialPanel.SetActive(true);
				return;
			}
			else
			{
				Amplitude.Instance.logEvent("GAMES_LOSE");
				loseScreen.battlePanel.SetActive(true);
				if(PhotonNetwork.offlineMode)
				{
					loseScreen.cupPanel.SetActive(false);
					loseScreen.dubleAwardsButton.SetActive(false);
				}
				else
				{
					// Three players gives no cups, two adds 1 and one adds 2.
					switch(players.Count)
					{
					case (3):
						loseScreen.cupPanel.SetActive(false);
						loseScreen.dubleAwardsButton.SetActive(false);
						break;
						
					case (2):
						GameplayStorage.WinCounter += 1;
						winCounterAdd = 1;
						RefreshCounter(loseScreen.cupPanel);
						break;
						
					case (1):
						GameplayStorage.WinCounter += 2;
						winCounterAdd = 2;
						RefreshCounter(loseScreen.cupPanel);
						break;
					}
					// The double button needs a non-zero award, IsBought 0 and a loaded rewarded
					// video; when bought, the amount is tripled after it was added and shown.
					if (winCounterAdd != 0 && GameplayStorage.IsBought == 0)
					{
						if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
						{
							loseScreen.dubleAwardsButton.SetActive(true);
						}
					}
					else if (GameplayStorage.IsBought == 1)
					{
						loseScreen.dubleAwardsButton.SetActive(false);
						winCounterAdd = winCounterAdd * 3;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Grants the daily bonus once the stored next-bonus time has passed, adding it to both
	/// WinCounter and the shown amount.
	/// </summary>
	void TimeUtcLoad ()
	{
		// If the stored string doesn't parse, TryParse leaves DateTime.MinValue, so the bonus is
		// granted.
		DateTime.TryParse(DailyBonus.userTimeCounter, CultureInfo.InvariantCulture, DateTimeStyles.None, out dailyBonusTime);
		
		duration = dailyBonusTime - DateTime.UtcNow;
		if(duration <= TimeSpan.Zero)
		{
			// Levels 1 to 4 get 10, 5 to 8 get 12 and above 8 get 15; level 0 or below gets
			// nothing but still restarts the timer.
			if (GameplayStorage.PlayerLevel > 0 && GameplayStorage.PlayerLevel <= 4)
			{
				GameplayStorage.WinCounter += 10;
				winCounterAdd += 10;
			}
			else if (GameplayStorage.PlayerLevel > 4 && GameplayStorage.PlayerLevel <= 8)
			{
				GameplayStorage.WinCounter += 12;
				winCounterAdd += 12;
			}
			else if (GameplayStorage.PlayerLevel > 8)
			{
				GameplayStorage.WinCounter += 15;
				winCounterAdd += 15;
			}
			RefreshCounter(winScreen.cupPanel);
			// The next bonus is allowed 24 hours from now, written in the invariant culture so the
			// parse above reads it back.
			DailyBonus.userTimeCounter = DateTime.UtcNow.AddDays(1).ToString(CultureInfo.InvariantCulture);
		}
	}

	void ButtonEnable()
	{
		winScreen.ownerPanel.GetComponent<Button>().interactable = true;
		loseScreen.ownerPanel.GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Finds the object named Appodeal and asks its AdsController to play the video.
	/// </summary>
	public void DubleCupAds()
	{
		GameObject.Find(ads).GetComponent<AdsController>().ShowVideo();
	}
	/// <summary>
	/// Adds the current amount a second time, then doubles winCounterAdd so the text shows the
	/// total, e.g. "+4" becomes "+8".
	/// </summary>
	public void AddDubleCups()
	{
		GameplayStorage.WinCounter += winCounterAdd;
		winCounterAdd = winCounterAdd * 2; 
		// An active lose panel means the result was a loss; otherwise the win panel is refreshed.
		RefreshCounter(loseScreen.ownerPanel.activeSelf ? loseScreen.cupPanel : winScreen.cupPanel);
		if (loseScreen.ownerPanel.activeSelf)
		{
			loseScreen.dubleAwardsButton.SetActive(false);
		}
		else
		{
			winScreen.dubleAwardsButton.SetActive(false);
			// After a doubled win, the rate prompt shows from 25 cups if not yet rated.
			if (GameplayStorage.WinCounter >= 25 && GameplayStorage.Rated == 0)
			{
				ratePanel.SetActive(true);
			}
		} 
	}

	/// <summary>
	/// Every branch writes "+" and winCounterAdd, e.g. "+7", into CupCounterPanel/CupText, so the
	/// panel must contain that child path.
	/// </summary>
	void RefreshCounter(GameObject panel)
	{
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			if (winCounterAdd > 5)
			{
				panel.transform.FindChild("CupCounterPanel").FindChild("CupText").GetComponent<Text>().text = "+" + winCounterAdd;
			}
			else
			{
				panel.transform.FindChild("CupCounterPanel").FindChild("CupText").GetComponent<Text>().text = "+" + winCounterAdd;
			}
		}
		else
		{
			panel.transform.FindChild("CupCounterPanel").FindChild("CupText").GetComponent<Text>().text = "+" + winCounterAdd;
		}
	}
}
