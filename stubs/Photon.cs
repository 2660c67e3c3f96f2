// Stand-in for Photon PUN classic (not to be had here): with no server, a room is local to this
// client; RPCs run the [PunRPC] methods here for targets on this client, and others are no one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PhotonPlayer
{
	public int ID;

	public PhotonPlayer(int id) { ID = id; }
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public static class PhotonNetwork
{
	internal static readonly List<PhotonPlayer> roomPlayers = new List<PhotonPlayer>();

	public static bool offlineMode;

	public static bool inRoom { get; private set; }

	/// <summary>This client's player: the one that made the room.</summary>
	public static PhotonPlayer player { get { return roomPlayers.FirstOrDefault(); } }

	public static PhotonPlayer[] playerList { get { return roomPlayers.ToArray(); } }

	/// <summary>Makes a room with this client's player in it.</summary>
	public static bool CreateRoom(string roomName)
	{
		roomPlayers.Clear();
		roomPlayers.Add(new PhotonPlayer(1));
		inRoom = true;
		return true;
	}

	public static bool LeaveRoom()
	{
		roomPlayers.Clear();
		inRoom = false;
		return true;
	}

	public static void LoadLevel(string levelName)
	{
		SceneManager.LoadScene(levelName);
	}

	internal static void Reset()
	{
		offlineMode = false;
		LeaveRoom();
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	static int lastViewID = 1000;

	public int viewID;

	/// <summary>The ID of the room player that owns this view.</summary>
	public int ownerId = 1;

	/// <summary>Every view is mine offline; online, those of this client's player.</summary>
	public bool isMine { get { return PhotonNetwork.offlineMode || (PhotonNetwork.player != null && ownerId == PhotonNetwork.player.ID); } }

	void Awake()
	{
		if (viewID == 0 || Engine.objects.SelectMany(o => o.components).OfType<PhotonView>().Any(v => v != this && v.viewID == viewID))
		{
			viewID = ++lastViewID;
		}
	}

	public static PhotonView Find(int viewID)
	{
		return Engine.objects.Where(o => !o.transform.root.gameObject.isPrefab).SelectMany(o => o.components).OfType<PhotonView>().FirstOrDefault(v => v.viewID == viewID);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		foreach (Component c in gameObject.components.ToList())
		{
			MethodInfo method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.IsDefined(typeof(PunRPC)));
			if (method != null) method.Invoke(c, parameters);
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}

	public class PunBehaviour : MonoBehaviour { }
}
