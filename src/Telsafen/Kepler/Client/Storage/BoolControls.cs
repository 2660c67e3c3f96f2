/*
 * Stores bools in PlayerPrefs as 1 or 0; any stored value other than 1 reads false.
 */
using UnityEngine;

namespace Telsafen.Kepler.Client.Storage
{
	public class BoolControls
	{
		static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value?1:0);	
		}

		static bool GetBool(string key, bool defaultBool=false)
		{
			return PlayerPrefs.GetInt(key, defaultBool?1:0)==1;
		}
	}
} 
