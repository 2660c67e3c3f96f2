/*
 * Each time the object is enabled, it shows the stored trophy total and posts it to the
 * leaderboard through the GPSController on the GoogleAPI object.
 */
using Telsafen.Kepler.Client.Storage;
using UnityEngine;
using UnityEngine.UI;

public class WinCounter : MonoBehaviour {

    [SerializeField]
    Text winCounter;

    private void OnEnable()
    {
        winCounter.text = GameplayStorage.WinCounter.ToString();

        GameObject.Find("GoogleAPI").GetComponent<GPSController>().PostToLeaderBoard(GameplayStorage.WinCounter, "LEADERBOARD_ID_PLACEHOLDER");
    }
}
