// Stand-in for Unity's network-lobby sample (Prototype.NetworkLobby), not to be had here: the
// lobby's panels and the members the game's scripts call.
using UnityEngine;

namespace Prototype.NetworkLobby
{
	public class LobbyManager : MonoBehaviour
	{
		public bool isTutorial;

		/// <summary>The main lobby panel, and the panel in front of it.</summary>
		public GameObject mainMenuPanel;
		public GameObject currentPanel;

		/// <summary>Closes the panel in front and shows the main lobby panel again.</summary>
		public void GoBackButton()
		{
			if (currentPanel != null) currentPanel.SetActive(false);
			mainMenuPanel.SetActive(true);
			currentPanel = mainMenuPanel;
		}
	}

	public class LobbyMainMenu : MonoBehaviour
	{
		public GameObject energyPanelButton;
	}
}
