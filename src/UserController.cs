/*
 * Drives the lobby energy display and its refill timer. Stored energy ranges from 0 to 3, and the
 * refill end time is saved as invariant text. FixedUpdate counts down to that time, and when it
 * passes, AddEnergy adds one unit, redraws the icons through SwitchEnergyCounter, and starts a new
 * 20-minute period while energy is 1 or 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;
using Telsafen.Kepler.Client.Storage;
using Prototype.NetworkLobby;

public class UserController : MonoBehaviour {

	//Const
	private const string MainPanelLobby = "MainPanelLobby";
	private const string UserInterface = "UserInterface";

	private const int ThousandCoins = 1000;
	/// <summary>
	/// Also used as switch labels, with MinEnergy serving as the sprite index for unlit slots.
	/// </summary>
	private const int MaxEnergy = 3;
	private const int MinEnergy = 0;
	private const int MaxEnergyTimeSpan = 8;
	/// <summary>
	/// After an increment, energy values of 1 and 2 restart the refill timer in AddEnergy.
	/// </summary>
	private const int MinWaitingForBuyEnergy = 2;
	private const int MinPriceForEnergy = 1;

	//Temp counter
	private int coinCounter;
	/// <summary>
	/// A cached copy of the stored energy, refreshed only by SwitchEnergyCounter.
	/// </summary>
	private int energyCounter;
	private int energyWaitingId;

	//Timer
	private DateTime endTimeForAddEnergy;
	private DateTime dailyRunDate;
	private TimeSpan duration;
	private TimeSpan durationDaily;
	private int addToTimerMinutes;

	//Flags
	private bool readyTimerEnergy;
	//For buy energy
	private int priceEnergy;
	private RectTransform buyEnergyPanel;

	//Classes
	[SerializeField] LobbyMainMenu mainMenu;

	//UI
	[SerializeField] Text coinCounterText;

	[SerializeField] GameObject dailyGiftsPanel;
	[SerializeField] GameObject energyTimerPanel;
	[SerializeField] Text energyTimerText;
	//Energy icon
	[SerializeField] Image[] energyIconArray;
	[SerializeField] Sprite[] iconStatusEnergy;

	//State
	public CanvasGroup[] hideCanvas;//2
	/// <summary>
	/// hideCanvas must have at least two slots assigned before these lines run.
	/// </summary>
	void Awake () {
		hideCanvas [0] = GameObject.Find(UserInterface).GetComponent<CanvasGroup> ();
		hideCanvas [1] = GameObject.Find(MainPanelLobby).GetComponent<CanvasGroup> ();
		//Check energy panel
		if (UserStorage.UserEnergy < MaxEnergy) {
			readyTimerEnergy = true;
		}
		// This must be assigned before SwitchEnergyCounter, which toggles its energyPanelButton.
		// When the stored end time is missing or unparsable, TryParse leaves DateTime.MinValue, so
		// the first FixedUpdate adds energy at once.
		mainMenu = GameObject.Find (MainPanelLobby).GetComponent<LobbyMainMenu> ();
		//Читаем таймер энергии
		DateTime.TryParse (UserStorage.UserEndTimeForAddEnergy, CultureInfo.InvariantCulture, DateTimeStyles.None, out endTimeForAddEnergy);
		//Check button
		SwitchEnergyCounter ();
	}//EndOfAwake

	/// <summary>
	/// Hides both lobby canvases by making them transparent and turning off raycasts and
	/// interaction.
	/// </summary>
	private void ShowDailyScreen(){
		dailyGiftsPanel.SetActive (true);
		for (int i = 0; i < hideCanvas.Length; i++) {
			hideCanvas[i].alpha = 0;
			hideCanvas[i].blocksRaycasts = false;
			hideCanvas[i].interactable = false;
		}
	}//EndOfShowDailyScreen

	/// <summary>
	/// Several missed periods are caught up one per fixed step. For example, with energy 1, an end
	/// time of 10:00 and a current time of 10:45, energy becomes 2 and the end time 10:20; because
	/// that is still in the past, energy becomes 3 on the next step, and then the timer stops.
	/// </summary>
	void FixedUpdate () {
		//Таймер энергии
		if (readyTimerEnergy) {
			duration = endTimeForAddEnergy - DateTime.UtcNow;
			//Если время закончилось обнулить
			if (duration <= TimeSpan.Zero) {
				// Clearing the flag first lets SetEnergyTime, called from AddEnergy, start the
				// next period.
				readyTimerEnergy = false;
				AddEnergy ();
				return;
			}
			//Если часы больше 0 разные представления
			if (duration.Hours != 0) {
				// Hours is only the hours component. For example, 1:05:07 shows with hours, and 4
				// minutes 9 seconds shows as 4:09.
				energyTimerText.text = duration.Hours.ToString ("D") + ":" + duration.Minutes.ToString ("00") + ":" + duration.Seconds.ToString ("00");	

			} else {
				energyTimerText.text = duration.Minutes.ToString () + ":" + duration.Seconds.ToString ("00");	
			}
		}
	}//EndOfUpdate

	//Добавление энергии по времени
	public void AddEnergy () {
		//Пересчитали энергию если меньше 3
		if(energyCounter < MaxEnergy){
			// The check uses the cached counter, so the stored value must not change without a
			// call to SwitchEnergyCounter.
			UserStorage.UserEnergy++;
			SwitchEnergyCounter ();
			//Перезапуск таймера
			if (energyCounter == MinPriceForEnergy || energyCounter == MinWaitingForBuyEnergy) {			
				SetEnergyTime (true);
			}
		}
	}//EndOfAddEnergy

	//Установка таймера
	public void SetEnergyTime(bool isAdd){
		addToTimerMinutes = 20;
		// A running timer is left unchanged, but the icons are still refreshed.
		if (!readyTimerEnergy) {
			if (isAdd) {
				// Counting from the previous end time rather than from now means time spent
				// offline still counts toward the next unit.
				UserStorage.UserEndTimeForAddEnergy = endTimeForAddEnergy.AddMinutes (addToTimerMinutes).ToString (CultureInfo.InvariantCulture);
				// Reading back the stored text keeps the in-memory time equal to the saved one, at
				// whole-second precision.
				DateTime.TryParse (UserStorage.UserEndTimeForAddEnergy, CultureInfo.InvariantCulture, DateTimeStyles.None, out endTimeForAddEnergy);
			} else {
				UserStorage.UserEndTimeForAddEnergy = DateTime.UtcNow.AddMinutes(addToTimerMinutes).ToString (CultureInfo.InvariantCulture);
				DateTime.TryParse (UserStorage.UserEndTimeForAddEnergy, CultureInfo.InvariantCulture, DateTimeStyles.None, out endTimeForAddEnergy);
			}
			readyTimerEnergy = true;
		}
		SwitchEnergyCounter ();
	}//EndOfEnergyTimer

	//Switchenergycounter
	public void SwitchEnergyCounter(){
		// Values outside 0 to 3 match no case and leave the icons unchanged, but the counter is
		// still updated.
		energyCounter = UserStorage.UserEnergy;
		switch (UserStorage.UserEnergy) {
		case MinEnergy: 
			{
				energyIconArray [0].sprite = iconStatusEnergy [MinEnergy];
				energyIconArray [1].sprite = iconStatusEnergy [MinEnergy];
				energyIconArray [2].sprite = iconStatusEnergy [MinEnergy];

				energyTimerPanel.SetActive (true);
				mainMenu.energyPanelButton.SetActive (true);
				break;
			}//EndOfSwitchCase0
		case 1: 
			{
				//On one and timer on
				energyIconArray [0].sprite = iconStatusEnergy [1];
				energyIconArray [1].sprite = iconStatusEnergy [MinEnergy];
				energyIconArray [2].sprite = iconStatusEnergy [MinEnergy];
				energyTimerPanel.SetActive (true);
				mainMenu.energyPanelButton.SetActive (true);
				break;
			}//EndOfSwitchCase1
		case 2: 
			{
				//On two and timer on
				energyIconArray [0].sprite = iconStatusEnergy [1];
				energyIconArray [1].sprite = iconStatusEnergy [1];
				energyIconArray [2].sprite = iconStatusEnergy [MinEnergy];
				energyTimerPanel.SetActive (true);
				mainMenu.energyPanelButton.SetActive (true);
				break;
			}//EndOfSwitchCase2
		case MaxEnergy: 
			{
				//ALL ON and timer off
				energyIconArray [0].sprite = iconStatusEnergy [1];
				energyIconArray [1].sprite = iconStatusEnergy [1];
				energyIconArray [2].sprite = iconStatusEnergy [1];
				energyTimerPanel.SetActive (false);
				mainMenu.energyPanelButton.SetActive (false);
				// At full energy the timer stops, so FixedUpdate no longer counts down.
				readyTimerEnergy = false;
				break;
			}//EndOfSwitchCase3
		}//EndOfSwitch
	}//EndOfSwitchEnergyCounter

}//EndOfClass
