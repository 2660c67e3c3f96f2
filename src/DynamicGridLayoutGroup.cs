/*
 * Sizes a GridLayoutGroup once at Start so the map's columns and rows fill this RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using Telsafen.Kepler.Client.Storage;

public class DynamicGridLayoutGroup : MonoBehaviour {

	public int col ;
	public int row ;

	[SerializeField]
	int spaceX;

	[SerializeField]
	int spaceY;
	
	void Start () {
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
		GridLayoutGroup gridLayoutGroup = gameObject.GetComponent<GridLayoutGroup>();
		col = GameplayStorage.MapSizeX;
		row = GameplayStorage.MapSizeZ;
		gridLayoutGroup.spacing = new Vector2(spaceX, spaceY);
		// Example: a width of 600 with 6 columns and spaceX 10 gives cells 90 wide, and six cells
		// plus five gaps fill 590.
		gridLayoutGroup.cellSize = new Vector2(rectTransform.rect.width/col - spaceX , rectTransform.rect.height / row - spaceY);
	}
}
