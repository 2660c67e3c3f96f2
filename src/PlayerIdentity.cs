/*
 * Registers a networked player once its level has loaded. Only the local player waits for the
 * MapSocket TileMap to report islevelLoad, then enables its listed components and objects and asks
 * the server to register it. The server gives the player an id of its lobby index plus one and
 * sends that id to every client, where the player is created.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using UnityEngine.Networking;
using System.Collections.Generic;
using Telsafen.Kepler.Client.Storage;

public class PlayerIdentity : NetworkBehaviour {

	private const float ConnectionTime = 0.1f;

	[SerializeField] Behaviour[] componentToDisable;
	[SerializeField] GameObject[] objectToDisable;
	[SerializeField]
	private TileMap mapSocket;

	//0 - Host	 players > 0
	public int playerIdFromLobby;


	void Start(){

		// This runs on every instance, local or not, and stores a taunt time one minute in the
		// past as invariant-culture UTC text.
		PlayerPrefs.SetString ("TauntTime", DateTime.UtcNow.AddMinutes (-1).ToString (CultureInfo.InvariantCulture));
		if (!isLocalPlayer) {
			return;
		}

		StartCoroutine (WaitToConnect());

	}

	//Connection to GameServer
	IEnumerator WaitToConnect(){

		yield return new WaitForSeconds (ConnectionTime);
		mapSocket = GameObject.Find("MapSocket").GetComponent<TileMap>();
		// The wait is polled once per frame, with no time limit.
		while (!mapSocket.islevelLoad) {
			yield return null;
		}
		ConnectToServer ();
	}//EndOfWaitToConnect

	void ConnectToServer(){

		for (int i = 0; i < componentToDisable.Length; i++) {
			componentToDisable[i].enabled = true;
		}
		for (int k = 0; k < objectToDisable.Length; k++) {
			objectToDisable[k].SetActive(true);
		}

		CmdAddPlayer();

		//LocalPlayerNEtwork
		GetComponent<Player> ().thisPlayer = true;
	}//EndOfConnectToServer

	//Network Function

	[Command]
	void CmdAddPlayer(){
		//Change player ID for all instantiated gameobject
		GetComponent<Player>().NetworkplayerId = playerIdFromLobby + 1;
		// A Command runs on the server copy of this object, so the id comes from the server's
		// playerIdFromLobby; lobby index 0, the host, becomes id 1.
		RpcAddPlayer (playerIdFromLobby + 1);
		GameplayStorage.AllPlayer.Add(GetComponent<Player>());
	}//EndOfCmdAddPlayer

	[ClientRpc]
	void RpcAddPlayer(int id){

		GetComponent<Player> ().NetworkplayerId = id;

		GetComponent<Player> ().Create ();
	}//EndOfRpcAddPlayer




}//EndOfClass
