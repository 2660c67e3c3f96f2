/*
 * Declares a Unity component type that can be attached at most once to any GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
internal class SteamManager : MonoBehaviour
{

}
