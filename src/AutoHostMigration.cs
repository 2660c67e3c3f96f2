/*
 * Handles UNET host migration for the clients and the host. When a client loses its host,
 * FindNewHost picks the next host, and this peer is marked either to become that host or to
 * reconnect to it. A coroutine then retries the marked step every frame for up to 100 seconds of
 * game time. A peer that becomes host runs ClientMigrate, which refills GameplayStorage's tower
 * and player lists from tagged scene objects and restarts the AI timers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.UI;
using Telsafen.Kepler.Client.Storage;

public class AutoHostMigration : NetworkMigrationManager
{
	// timeout if the reconnect fails
	const float RecconnectTimeOut = 100.0f;

	//disconnect
	bool isDisconnect;



	/// <summary>
	/// Holds the running countdown and is set back to null when it ends.
	/// </summary>
	Coroutine reconnectCoroutine;

	//host
	PeerInfoMessage newHostInfo;
	/// <summary>
	/// Set by FindNewHost; true means this peer takes over as host rather than reconnecting.
	/// </summary>
	bool youAreNewHost;

	protected override void OnClientDisconnectedFromHost(NetworkConnection conn, out SceneChangeOption sceneChange)
	{
		Debug.Log("Migration >> On Client Disconnected From Host");
		base.OnClientDisconnectedFromHost(conn ,out sceneChange);
		// If no new host is found, neither flag is set, and the coroutine below still runs but
		// does nothing until it times out.
		if (FindNewHost(out newHostInfo, out youAreNewHost))
		{
			// Stored before the flags so that the reconnect branch of the coroutine has an address
			// to use.
			newHostAddress = newHostInfo.address;

			// if this is the new host...
			if (youAreNewHost)
			{
				waitingToBecomeNewHost = true;
			}
			else
			{
				waitingReconnectToNewHost = true;
				
			}
		}




		// start a coroutine to count down until we give up on connecting
		reconnectCoroutine = StartCoroutine(ReconnectCoroutine());
	}

	IEnumerator ReconnectCoroutine()
	{
		float timer = 0;

		// The timer sums Time.deltaTime, which is scaled game time, so with a timeScale of 0 it
		// never reaches the limit.
		while (timer < RecconnectTimeOut)
		{
			// if this is the new host...
			if (waitingToBecomeNewHost && NetworkManager.singleton != null)
			{
				Debug.Log("RECCONECT 1");
				// The same port as the old session is reused, and ClientMigrate runs only when the
				// takeover succeeds; the attempt repeats each frame while the flag stays set.
				if (base.BecomeNewHost(NetworkManager.singleton.networkPort))
				{
					ClientMigrate();
				}
			}
			else if (waitingReconnectToNewHost)
			{
				Debug.Log("RECCONECT 2");
				// The old server connection id is passed to Reset before the reconnect call below.
				Reset(oldServerConnectionId);
				if (NetworkManager.singleton != null)
				{
					// networkAddress is updated so that the NetworkManager also reports the new
					// host.
					NetworkManager.singleton.networkAddress = newHostAddress;
					NetworkManager.singleton.client.ReconnectToNewHost(newHostAddress, NetworkManager.singleton.networkPort);
				}
			}

			yield return null;

			// Time is added after the yield, so at 60 fps the 100-second limit takes about 6000
			// frames.
			timer += Time.deltaTime;
		}

		reconnectCoroutine = null;
	}

	protected override void OnServerHostShutdown()
	{
		Debug.Log("HOST SHUTDOWN");
		if (NetworkManager.singleton != null) {
			// The migration manager is detached before StopHost, and Reset(-1) then clears state
			// with no old connection id.
			NetworkManager.singleton.SetupMigrationManager (null);
			NetworkManager.singleton.StopHost ();
		}
		Reset (-1);

	}

	void ClientMigrate ()
	{
		// Each Tower-tagged object needs a Tower component and a child named towerModel, or this
		// line throws.
		foreach (GameObject tower in GameObject.FindGameObjectsWithTag("Tower")) {
			tower.GetComponent<Tower> ().TowerModelPublic = tower.transform.FindChild ("towerModel").gameObject;
			GameplayStorage.AllTower.Add(tower);
		}
		//Все игроки
		foreach (GameObject player in GameObject.FindGameObjectsWithTag ("Player")) {
			//ЕСЛИ ИГРОК ЭТО ИИ
			if (player.GetComponent<Enemy> ()) {
				// The AI timers are restarted with random values, for example a first AiMovement
				// call after 2 to 3.5 s and then one every 7 to 8 s.
				player.GetComponent<Enemy> ().InvokeRepeating ("AiMovement",
					                            UnityEngine.Random.Range (2.0f, 3.5f),
					                            UnityEngine.Random.Range (7.0f, 8.0f));
				player.GetComponent<Enemy> ().InvokeRepeating ("AllianceAi",
					                            UnityEngine.Random.Range (30.0f, 60.0f),
					                            UnityEngine.Random.Range (60.0f, 90.0f));
			}
			// Every Player-tagged object is added, AI players included.
			GameplayStorage.AllPlayer.Add (player.GetComponent<Player> ());

		}
		Debug.Log(GameplayStorage.AllPlayer.Count);
	}
}
