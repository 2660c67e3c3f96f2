/*
 * Thirty seconds after Start, returns the lobby to its previous screen if the object is still
 * active in the Menu scene.
 */
using UnityEngine;
using Prototype.NetworkLobby;

public class Recconect : MonoBehaviour {

	void Start () {
		Invoke("CountdownConnect", 30);
	}

	void CountdownConnect(){
		if (Application.loadedLevelName == "Menu" && gameObject.activeSelf) {
			GameObject.Find ("LobbyManager").GetComponent<LobbyManager> ().GoBackButton ();
			Debug.Log ("CONNECT IS LOST");
		}
	}
}
