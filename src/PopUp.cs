/*
 * Drives a pop-up opened for a tower. Start chooses which of the add-alliance, remove-alliance and
 * taunt buttons to show. The button handlers send the alliance RPCs or start a taunt, then ask the
 * tower to hide the pop-up. ClickTowerId, ClickedPlayerId and PopUpTower must be set before Start
 * runs, because Start looks the tower up by id and every handler calls PopUpHide on PopUpTower.
 * The one-minute taunt cooldown is kept across pop-ups in PlayerPrefs and counted down in
 * FixedUpdate.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopUp : MonoBehaviour {

    /// <summary>
    /// PhotonView id of the clicked tower. Its GameObject also carries the Player whose playerId is
    /// compared with the local player's friendId.
    /// </summary>
    private int clickTowerId;
    private int clickedPlayerId;
    private GameObject popUpTower;

    [SerializeField]
    private GameObject addAllianceButton;

    [SerializeField]
    private GameObject removeAllianceButton;

    [SerializeField]
    private GameObject tauntButton;

    [SerializeField]
    private GameObject[] tutorialTextObject;

    public int ClickTowerId {
        get { return clickTowerId; }
        set { clickTowerId = value; }
    }

    public int ClickedPlayerId {
        get { return clickedPlayerId; }
        set { clickedPlayerId = value; }
    }

    public GameObject PopUpTower {
        get { return popUpTower; }
        set { popUpTower = value; }
    }

    private DateTime tauntTime;
    private TimeSpan tauntTimeNumber;
    private bool tauntButtonLockTrigger;

    private List<GameObject> playerListOffline;

    public void Start() {

        // In offline mode there is no Photon player list, so Player-tagged objects are counted
        // instead. playerListOffline is created only here and is read only when offlineMode is
        // true.
        if (PhotonNetwork.offlineMode) {
            playerListOffline = new List<GameObject>();
            foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
                playerListOffline.Add(player);
            }
        }
        
        // Without a view for the tower, no owner can be read. Both alliance buttons are hidden,
        // and the taunt button is left as it was.
        if (!PhotonView.Find(clickTowerId)) {
            addAllianceButton.SetActive(false);
            removeAllianceButton.SetActive(false);
            return;
        }

        // An alliance needs more than two players, so with two or fewer the add button is hidden.
        if ((!PhotonNetwork.offlineMode && PhotonNetwork.playerList.Length <= 2) || (PhotonNetwork.offlineMode && playerListOffline.Count <= 2)) {
            addAllianceButton.SetActive(false);
        }
        else {
            addAllianceButton.SetActive(true);
        }

        //Set disable tutorial
        if (Camera.main.GetComponent<CameraController>().isTutorial) {
            transform.FindChild("AddAllianceButton").GetComponent<Button>().interactable = false;
            transform.FindChild("TauntButton").GetComponent<Button>().interactable = false;

            foreach (GameObject temTutoText in tutorialTextObject) {
                temTutoText.SetActive(true);
            }
        }
        else {
            transform.FindChild("AddAllianceButton").GetComponent<Button>().interactable = true;
            transform.FindChild("TauntButton").GetComponent<Button>().interactable = true;
        }

        //Set button to disable when request
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
            // Only the local player's object (photonView.isMine) decides the buttons. If its
            // friendId already equals the tower owner's playerId, only the remove button is
            // offered.
            if (player.GetComponent<Player>().photonView.isMine && player.GetComponent<Player>().friendId == PhotonView.Find(clickTowerId).gameObject.GetComponent<Player>().playerId) {
                addAllianceButton.SetActive(false);
                tauntButton.SetActive(false);
                removeAllianceButton.SetActive(true);
                return;
            }
            else if (player.GetComponent<Player>().photonView.isMine && player.GetComponent<Player>().friendId != PhotonView.Find(clickTowerId).gameObject.GetComponent<Player>().playerId) {
                tauntButton.SetActive(true);
                removeAllianceButton.SetActive(false);

                // Because && binds tighter than ||, the Tutorial object check applies only to the
                // offline player count.
                if ((!PhotonNetwork.offlineMode && PhotonNetwork.playerList.Length <= 2) || (PhotonNetwork.offlineMode && playerListOffline.Count <= 2) && !GameObject.Find("Tutorial")) {
                    addAllianceButton.SetActive(false);
                }
                else {
                    addAllianceButton.SetActive(true);
                }

                // A failed parse leaves tauntTime at DateTime.MinValue, which is long past, so no
                // lock is set. For example, a taunt stored at 12:00:00 UTC with the pop-up opened
                // at 12:00:20 locks the button for 40 more seconds.
                if (PlayerPrefs.GetString("TauntTime") != string.Empty) {
                    DateTime.TryParse(PlayerPrefs.GetString("TauntTime"), CultureInfo.InvariantCulture, DateTimeStyles.None, out tauntTime);

                    if (tauntTime.AddMinutes(1) > DateTime.UtcNow) {
                        tauntButton.GetComponent<Button>().interactable = false;
                        tauntButtonLockTrigger = true;
                    }
                }
                
                return;
            }
        }
    }

    public void AddToAlliance() {

        if (PhotonNetwork.offlineMode) {
            // Offline, the RPC goes through the clicked player's view; online, it goes through the
            // tower's view. Both calls send the same two ids to all targets.
            PhotonView.Find(clickedPlayerId).gameObject.GetComponent<Player>().photonView.RPC("AddToAlliance", PhotonTargets.All, this.clickTowerId, this.clickedPlayerId);
        }
        else {
            PhotonView.Find(clickTowerId).gameObject.GetComponent<Player>().photonView.RPC("AddToAlliance", PhotonTargets.All, this.clickTowerId, this.clickedPlayerId);
        }

        PopUpTower.GetComponent<Tower>().PopUpHide();
    }

    public void RemoveToAlliance() {
        if (PhotonNetwork.offlineMode) {
            // Uses the same routing as AddToAlliance, but sends the remove RPC.
            PhotonView.Find(clickedPlayerId).gameObject.GetComponent<Player>().photonView.RPC("RemoveToAlliance", PhotonTargets.All, this.clickTowerId, this.clickedPlayerId);
        }
        else {
            PhotonView.Find(clickTowerId).gameObject.GetComponent<Player>().photonView.RPC("RemoveToAlliance", PhotonTargets.All, this.clickTowerId, this.clickedPlayerId);
        }

        PopUpTower.GetComponent<Tower>().PopUpHide();
    }

    public void TountTower() {
        // Stored in UTC in the invariant culture and read back with TryParse in Start in the same
        // culture, so a change of the device's culture does not lift the lock.
        PlayerPrefs.SetString("TauntTime", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
        PopUpTower.GetComponent<Tower>().PopUpHide();
        
        // Only the object flagged thisPlayer gets the clicked tower as its selection before
        // TauntActionAllTower runs.
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
            if (player.GetComponent<Player>().thisPlayer) {
                player.GetComponent<Player>().towerSelect = popUpTower;
                player.GetComponent<Player>().TauntActionAllTower();
            }
        }
    }

    public void ClosePopUp() {
        this.PopUpTower.GetComponent<Tower>().PopUpHide();
    }

    private void FixedUpdate() {

        if (tauntButtonLockTrigger) {
            // Shows the time left as mm:ss, so 40 seconds left gives 00:40. Once the minute has
            // passed, the button is re-enabled, its label is reset to Taunt and the countdown
            // stops.
            tauntTimeNumber = tauntTime.AddMinutes(1) - DateTime.UtcNow;
            tauntButton.transform.FindChild("TauntText").GetComponent<Text>().text = tauntTimeNumber.Minutes.ToString("00") + ":" + tauntTimeNumber.Seconds.ToString("00");

            if (tauntTime.AddMinutes(1) <= DateTime.UtcNow) {
                tauntButton.GetComponent<Button>().interactable = true;
                tauntButton.transform.FindChild("TauntText").GetComponent<Text>().text = "Taunt";
                tauntButtonLockTrigger = false;
            }
        }

    }

}
