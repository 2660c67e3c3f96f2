/*
 * Holds Inspector-assigned references to nine Text and Image components of one board entry and
 * exposes each one through a read/write property, so other code can fill in names, counters,
 * images and the alliance icon. It has no behaviour of its own. Every field stays null until it is
 * set in the Inspector or through its property.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBoard : MonoBehaviour {

    [SerializeField]
    private Text counterLeaderboard;

    [SerializeField]
    private Text playerName;

    [SerializeField]
    private Text playerCounter;

    [SerializeField]
    private Text towerCounter;

    [SerializeField]
    private Image playerImage;

    [SerializeField]
    private Image towerImage;

    [SerializeField]
    private Image playerImageColor;

    [SerializeField]
    private Image towerImageColor;
	
    [SerializeField]
	private Image allianceIcon;

    /// <summary>
    /// The setters change which component a property points at. They do not change any text or
    /// sprite already on screen.
    /// </summary>
    public Text CounterLeaderboard {
        get { return counterLeaderboard; }
        set { counterLeaderboard = value; }
    }

    public Text PlayerName {
        get { return playerName; }
        set { playerName = value; }
    }

    public Text PlayerCounter {
        get { return playerCounter; }
        set { playerCounter = value; }
    }

    public Text TowerCounter {
        get { return towerCounter; }
        set { towerCounter = value; }
    }

    public Image PlayerImage {
        get { return playerImage; }
        set { playerImage = value; }
    }

    public Image TowerImage {
        get { return towerImage; }
        set { towerImage = value; }
    }

    public Image PlayerImageColor {
        get { return playerImageColor; }
        set { playerImageColor = value; }
    }

    public Image TowerImageColor {
        get { return towerImageColor; }
        set { towerImageColor = value; }
    }

    public Image AllianceIcon {
        get { return allianceIcon; }
        set { allianceIcon = value; }
    }

}
