/*
 * A serializable list of camera start positions that can be edited in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StartCameraPosition {

	public List<Vector3> cameraStartPosition;

}//EndOfStartCameraPosition
