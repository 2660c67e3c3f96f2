using UnityEngine;
using Telsafen.Kepler.Client.Storage;

/// <summary>
/// On AI players: sends all its towers at the weakest tower that neither it nor its ally holds.
/// </summary>
public class Enemy : MonoBehaviour {

	void AiMovement () {
		Player player = GetComponent<Player> ();
		Tower target = null;
		foreach (GameObject tower in GameplayStorage.AllTower) {
			Tower candidate = tower.GetComponent<Tower> ();
			if (candidate.OwnerId == player.playerId || (player.friendId != 0 && candidate.OwnerId == player.friendId)) {
				continue;
			}
			if (target == null || candidate.UnitCount < target.UnitCount) {
				target = candidate;
			}
		}
		if (target != null) {
			player.towerSelect = target.gameObject;
			player.TauntActionAllTower ();
		}
	}
}
