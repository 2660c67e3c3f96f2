using UnityEngine;
using UnityEngine.SceneManagement;
using Telsafen.Kepler.Client.Alliance;

/// <summary>
/// On the object "Ui": the battle's alliance banners, the tutorial's closing panel and leaving.
/// </summary>
public class Ui : MonoBehaviour {

	[SerializeField]
	GameObject allianceBannerPrefab;

	[SerializeField]
	GameObject tutorialClosePanel;

	AllianceBannerButton allianceBanner;

	/// <summary>
	/// Offers an alliance from outPlayer to inPlayer, this client's own player.
	/// </summary>
	public void ShowAllianceBanner (Player outPlayer, Player inPlayer) {
		allianceBanner = Instantiate (allianceBannerPrefab).GetComponent<AllianceBannerButton> ();
		allianceBanner.transform.SetParent (transform, false);
		allianceBanner.OutPlayerId = outPlayer.photonView.viewID;
		allianceBanner.InPlayerId = inPlayer.photonView.viewID;
		allianceBanner.FirstPlayerName.text = outPlayer.playerName;
		allianceBanner.SecondPlayerName.text = inPlayer.playerName;
	}

	public void AcceptAlliance () {
		Player outPlayer = PhotonView.Find (allianceBanner.OutPlayerId).GetComponent<Player> ();
		Player inPlayer = PhotonView.Find (allianceBanner.InPlayerId).GetComponent<Player> ();
		outPlayer.friendId = inPlayer.playerId;
		inPlayer.friendId = outPlayer.playerId;
	}

	public void TutorialUi (bool show) {
		tutorialClosePanel.SetActive (show);
	}

	public void LeaveGame () {
		PhotonNetwork.LeaveRoom ();
		SceneManager.LoadScene (1);
	}
}
