/*
 * After a one-second delay, a first launch goes offline into the tutorial scene; later launches
 * load build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Telsafen.Kepler.Client.Storage;

public class Loading : MonoBehaviour
{
	[SerializeField]
	GameObject loadPanel;

	[SerializeField]
	GameObject subsPanel;

	void Start()
	{
		Invoke("LoadMenu", 1f);
	}

	void LoadMenu()
	{
		// FirstGameTrigger becomes 1 when TutorialController.CompleteTutorial runs.
		if (GameplayStorage.FirstGameTrigger == 0)
		{
			GameplayStorage.Sound = 1;
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.CreateRoom(null);
			PhotonNetwork.LoadLevel(LevelsNames.TutorialSceneName);
		}
		else
		{
			StartGame();
		}
	}

	public void StartGame()
	{
		SceneManager.LoadScene(1);
	}
}
