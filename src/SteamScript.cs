/*
 * Declares a Unity component type that can be attached to GameObjects.
 */
using UnityEngine;

public class SteamScript : MonoBehaviour {

}
