/*
 * Pressing Escape clicks this object's Button; QuitGame exits only while the given panel is
 * active.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		}
	}

	public void QuitGame(GameObject panel)
	{
		if (panel.activeSelf)
		{
			Application.Quit();
		}
	}
}
