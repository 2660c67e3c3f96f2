/*
 * Builds the end-of-session leaderboard by collecting every Player-tagged object, sorting them by
 * tower count with the highest first, and creating one board row per player under the leaderboard
 * screen. While walking the sorted list, it passes the 1-based rank of a locally owned player
 * without an Enemy component to SetAward. SetAward shows the reward blocks and adds trophies to
 * the stored win counter. The button stays disabled during this and is re-enabled one second
 * later.
 */
using Telsafen.Kepler.Client.Storage;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SessionOver : MonoBehaviour {

    List<GameObject> allPlayerArray;
    List<Player> playerInGame;

    [SerializeField]
    GameObject cupBlock;
    [SerializeField]
    Text cupBlockText;
    [SerializeField]
    GameObject energyBlock;

    [SerializeField]
    GameObject boardPlayerPrefab;
    [SerializeField]
    GameObject leaderboardScreen;

    public void Show()
    {
        // Blocks clicks until ButtonEnable runs from the delayed Invoke at the end of Show.
        GetComponent<Button>().interactable = false;
        Amplitude.Instance.logEvent("SESSION_OVER");
        
        // Both lists are recreated on each call, so their contents do not carry over from an
        // earlier Show.
        allPlayerArray = new List<GameObject>();
        playerInGame = new List<Player>();

        //Search all gameobject in game by tag
        foreach (GameObject o in GameObject.FindGameObjectsWithTag("Player"))
        {
            playerInGame.Add(o.GetComponent<Player>());
        }


        // OrderByDescending is stable, so tied players keep the order the tag search returned; for
        // example, counts 5, 8, 8 become 8, 8, 5 with the two eights in found order.
        var topPlayer = playerInGame.OrderByDescending(pl => pl.playerTowerCounter).ToList();

        // ind is incremented before use, so the first row has rank 1.
        int ind = 0;
        foreach (Player pl in topPlayer)
        {
            ind++;
            var obj = Instantiate(boardPlayerPrefab, transform.position, transform.rotation);

            //check for my GO
            if (pl.photonView.isMine && pl.GetComponent<Enemy>() == null)
            {
                SetAward(ind);
            }
    

        // PlayerColor is indexed by playerId, so the tower image and the name use the same color.
        obj.GetComponent<PlayerBoard>().TowerImage.color = GameplayStorage.PlayerColor[pl.playerId];
        obj.GetComponent<PlayerBoard>().TowerCounter.text = pl.playerTowerCounter.ToString();
        obj.GetComponent<PlayerBoard>().PlayerName.text = pl.playerName;
            obj.GetComponent<PlayerBoard>().PlayerName.color = GameplayStorage.PlayerColor[pl.playerId];


            // Passing false makes the row take local layout under the leaderboard instead of
            // keeping the world position it was instantiated at.
            obj.transform.SetParent(leaderboardScreen.transform, false);
        allPlayerArray.Add(obj);
    }

    // ButtonEnable is called by its name as a string, so renaming it breaks this call without a
    // compile error.
    Invoke("ButtonEnable", 1.0f);
}

/// <summary>
/// Rank 1 shows both blocks and adds 3 trophies, ranks 2 and 3 show only the cup block and add 2 or
/// 1, rank 4 shows neither and adds none, and any higher rank changes nothing.
/// </summary>
void SetAward(int rank )
    {
        // Offline, both blocks are hidden, and no trophies, energy or analytics events are
        // recorded.
        if (PhotonNetwork.offlineMode)
        {
            cupBlock.SetActive(false);
            energyBlock.SetActive(false);
        }
        else
        {
            switch (rank)
            {
                case 1:
                    cupBlock.SetActive(true);
                    energyBlock.SetActive(true);

                    if (Application.systemLanguage == SystemLanguage.Russian)
                    {
                        cupBlockText.text = "   + 3 трофея";
                    }
                    else
                    {
                        cupBlockText.text = "   + 3 trophy";
                    }
                        
                    Amplitude.Instance.logEvent("GAMES_WIN");
                    GameplayStorage.WinCounter += 3;
                    break;
                case 2:
                    cupBlock.SetActive(true);
                    energyBlock.SetActive(false);

                    if (Application.systemLanguage == SystemLanguage.Russian)
                    {
                        cupBlockText.text = "   + 2 трофея";
                    }
                    else
                    {
                        cupBlockText.text = "   + 2 trophy";
                    }
                        
                    // When FirstGameTrigger is 0, placing 2nd to 4th costs no energy.
                    if(GameplayStorage.FirstGameTrigger != 0)
                        EnergyController.RemoveEnergy();
                    Amplitude.Instance.logEvent("GAMES_LOSE");
                    GameplayStorage.WinCounter += 2;
                    break;
                case 3:
                    cupBlock.SetActive(true);
                    energyBlock.SetActive(false);

                    if (Application.systemLanguage == SystemLanguage.Russian)
                    {
                        cupBlockText.text = "   + 1 трофей";
                    }
                    else
                    {
                        cupBlockText.text = "   + 1 trophy";
                    }
                        
                    if (GameplayStorage.FirstGameTrigger != 0)
                        EnergyController.RemoveEnergy();
                    Amplitude.Instance.logEvent("GAMES_LOSE");
                    GameplayStorage.WinCounter += 1;
                    break;
                case 4:
                    cupBlock.SetActive(false);
                    energyBlock.SetActive(false);
                    if (GameplayStorage.FirstGameTrigger != 0)
                        EnergyController.RemoveEnergy();
                    Amplitude.Instance.logEvent("GAMES_LOSE");
                    break;
                default:
                    break;
            }
        }
    }

    void ButtonEnable() {
        GetComponent<Button>().interactable = true;
    }
}
