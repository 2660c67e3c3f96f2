using System;
using System.Globalization;
using Telsafen.Kepler.Client.Storage;

public class EnergyController {

	private const int MaxEnergy = 3;
	private const int MinEnergy = 0;
	private const int AddEnergyMinutes = 20;

	/// <summary>
	/// Takes one energy, never below 0; taken from full energy, the refill timer starts.
	/// </summary>
	public static void RemoveEnergy () {
		if (UserStorage.UserEnergy <= MinEnergy) {
			return;
		}
		if (UserStorage.UserEnergy >= MaxEnergy) {
			UserStorage.UserEndTimeForAddEnergy = DateTime.UtcNow.AddMinutes (AddEnergyMinutes).ToString (CultureInfo.InvariantCulture);
		}
		UserStorage.UserEnergy--;
	}
}
