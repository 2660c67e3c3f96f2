/*
 * Keeps a button non-interactable for its first 2 seconds; on the WinPanel it also picks which
 * award objects to show.
 */
using Telsafen.Kepler.Client.Storage;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.UI;

public class DelayActiveButton : MonoBehaviour {

	[SerializeField] GameObject[] winAwards;
	void Start () {
		GetComponent<Button> ().interactable = false;
		Invoke("ButtonEnable", 2f);
		//Awards
		if (gameObject.name == "WinPanel") {
			//Проверяем окончание обучения
			if (GameObject.Find ("LobbyManager").GetComponent<LobbyManager> ().isTutorial) {
				winAwards [0].SetActive (false);
				winAwards [1].SetActive (true);
				Amplitude.Instance.logEvent ("TUTORIAL_COMPLETE");
			} else {
				winAwards [0].SetActive (false);
				winAwards [1].SetActive (false);
			}
		}
	}

	void ButtonEnable(){
		GetComponent<Button> ().interactable = true;
	}
}
