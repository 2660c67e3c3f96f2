/*
 * Once per second, shows 1/deltaTime of that one frame with one decimal.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fps : MonoBehaviour {

	[SerializeField]
	Text text;
	float timer;
	
	void Update () {
		timer += Time.deltaTime;
		if (timer >= 1)
		{
			float fps = 1.0f / Time.deltaTime;
			text.text = fps.ToString("0.0");
			timer = 0;
		}
	}
}
