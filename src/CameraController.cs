using UnityEngine;

/// <summary>
/// On the main camera.
/// </summary>
public class CameraController : MonoBehaviour {

	public bool isTutorial;
}
