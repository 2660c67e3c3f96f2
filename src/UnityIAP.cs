/*
 * Shows or hides the buy button and the ads object based on the stored purchase flag.
 */
using UnityEngine;
using Telsafen.Kepler.Client.Storage;

public class UnityIAP : MonoBehaviour {

	[SerializeField] GameObject buyButton;
	[SerializeField] GameObject adsObject;

	void Start () {
		CheckBuyStat ();
	}//EndOfStart
		

	//Check buy stat
	void CheckBuyStat(){
		// Any nonzero value, not just 1, hides both objects.
		if (UserStorage.IsBought == 0) {
			buyButton.SetActive (true);
		} else {
			buyButton.SetActive (false);
			adsObject.SetActive (false);
		}
	}//EndOfCheckBuyStat

	//Buy full game
	public void BuyFullGame(int buy){
		UserStorage.IsBought = buy;
		CheckBuyStat ();
	}//EndOfBuyFullGame

}
