using UnityEngine;

/// <summary>
/// A tower slot: its owner (a player id, 0 neutral), units, level and model.
/// </summary>
public class Tower : Photon.PunBehaviour {

	public int OwnerId;
	public int UnitCount;
	public int LevelTower;
	public GameObject towerModel;

	[SerializeField]
	GameObject popUpPrefab;

	//Model prefab by LevelTower
	[SerializeField]
	GameObject[] towerModelPrefabs;

	GameObject popUp;

	/// <summary>
	/// A click on a tower that is not the local player's opens the popup.
	/// </summary>
	void OnMouseDown () {
		Player local = null;
		Player owner = null;
		foreach (GameObject player in GameObject.FindGameObjectsWithTag ("Player")) {
			Player p = player.GetComponent<Player> ();
			if (p.thisPlayer) {
				local = p;
			}
			if (p.playerId == OwnerId && OwnerId != 0) {
				owner = p;
			}
		}
		if (local == null || local == owner || popUp != null) {
			return;
		}
		popUp = Instantiate (popUpPrefab);
		PopUp popUpScript = popUp.GetComponent<PopUp> ();
		popUpScript.ClickTowerId = owner == null ? 0 : owner.photonView.viewID;
		popUpScript.ClickedPlayerId = local.photonView.viewID;
		popUpScript.PopUpTower = gameObject;
	}

	public void PopUpHide () {
		Destroy (popUp);
	}

	/// <summary>
	/// Replaces the model with the one for LevelTower; the other clients get its parent by RPC.
	/// </summary>
	public void SwitchTowerModel () {
		if (towerModel != null) {
			Destroy (towerModel);
		}
		GameObject model = Instantiate (towerModelPrefabs [LevelTower], transform.position, transform.rotation);
		model.transform.SetParent (transform);
		model.GetComponent<PhotonView> ().RPC ("SetParentOnClient", PhotonTargets.OthersBuffered, photonView.viewID);
	}
}
