// Stand-in for Photon PUN classic (not to be had here): with no server, a room is local to this
// client.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PhotonPlayer
{
	public int ID;

	public PhotonPlayer(int id) { ID = id; }
}

public static class PhotonNetwork
{
	static readonly List<PhotonPlayer> roomPlayers = new List<PhotonPlayer>();

	public static bool offlineMode;

	public static bool inRoom { get; private set; }

	public static PhotonPlayer[] playerList { get { return roomPlayers.ToArray(); } }

	/// <summary>Makes a room with this client's player in it.</summary>
	public static bool CreateRoom(string roomName)
	{
		roomPlayers.Clear();
		roomPlayers.Add(new PhotonPlayer(1));
		inRoom = true;
		return true;
	}

	public static void LoadLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}

	internal static void Reset()
	{
		offlineMode = false;
		inRoom = false;
		roomPlayers.Clear();
	}
}
