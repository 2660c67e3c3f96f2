/*
 * On Start, sets this object's Text to the Russian string on Russian systems, otherwise to the
 * English one.
 */
using UnityEngine;
using Telsafen.Kepler.Client.Storage;
using UnityEngine.UI;

public class Localization : MonoBehaviour 
{

	[SerializeField]
	string english;

	[SerializeField]
	public string russia;

	void Start()
	{
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			GetComponent<Text>().text = russia;
		}
		else
		{
			GetComponent<Text>().text = english;
		}
	}
}
