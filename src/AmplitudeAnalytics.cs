/*
 * Sets up the Amplitude analytics singleton with logging on, and keeps it across scene loads.
 */
using UnityEngine;

public class AmplitudeAnalytics : MonoBehaviour {

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Amplitude amplitude = Amplitude.Instance;
		amplitude.logging = true;
		amplitude.init("YOUR_AMPLITUDE_API_KEY");
	}
}
