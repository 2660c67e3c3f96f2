using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On each "Player"-tagged object: the player's towers, selection, path and ally.
/// </summary>
public class Player : Photon.PunBehaviour {

	public int playerId;
	public string playerName;
	public int playerTowerCounter;
	//0 - no ally
	public int friendId;
	//This client's own human player
	public bool thisPlayer;

	public GameObject towerSelect;
	public List<GameObject> selectableTower = new List<GameObject> ();
	//Path points: tower local positions
	public List<Vector3> pathList = new List<Vector3> ();

	void Start () {
		// PlayerIdentity set this in the UNet version.
		thisPlayer = photonView.isMine && GetComponent<Enemy> () == null;
	}

	/// <summary>
	/// Every tower this player holds becomes its selection, and its path ends at towerSelect.
	/// </summary>
	public void TauntActionAllTower () {
		selectableTower.Clear ();
		foreach (GameObject tower in GameObject.FindGameObjectsWithTag ("Tower")) {
			if (tower.GetComponent<Tower> ().OwnerId == playerId) {
				selectableTower.Add (tower);
			}
		}
		pathList.Clear ();
		pathList.Add (towerSelect.transform.localPosition);
	}

	/// <summary>
	/// ownerViewId: the view of the clicked tower's owner; askingViewId: the asking player's view.
	/// </summary>
	[PunRPC]
	public void AddToAlliance (int ownerViewId, int askingViewId) {
		Player owner = PhotonView.Find (ownerViewId).GetComponent<Player> ();
		Player asking = PhotonView.Find (askingViewId).GetComponent<Player> ();
		if (owner.GetComponent<Enemy> ()) {
			owner.friendId = asking.playerId;
			asking.friendId = owner.playerId;
		} else if (owner.thisPlayer) {
			GameObject.Find ("Ui").GetComponent<Ui> ().ShowAllianceBanner (asking, owner);
		}
	}

	[PunRPC]
	public void RemoveToAlliance (int ownerViewId, int askingViewId) {
		PhotonView.Find (ownerViewId).GetComponent<Player> ().friendId = 0;
		PhotonView.Find (askingViewId).GetComponent<Player> ().friendId = 0;
	}
}
