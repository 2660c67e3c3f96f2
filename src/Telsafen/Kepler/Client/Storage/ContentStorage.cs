/*
 * Stores three integer skin values in Unity PlayerPrefs through static properties, each tied to
 * its own fixed key, so they persist between sessions and need no component instance. Reading a
 * key that was never written returns 0.
 */
using UnityEngine;

namespace Telsafen.Kepler.Client.Storage
{
    public class ContentStorage : MonoBehaviour
    {
        /// <summary>
        /// Keep this key unchanged, or values saved under the old key are no longer read.
        /// </summary>
        private const string zombieSkin = "zombieSkin";
        public static int ZombieSkin
        {
            set
            {
                // Unity writes this to disk on a normal quit or when PlayerPrefs.Save is called.
                PlayerPrefs.SetInt(zombieSkin, value);
            }
            get { return PlayerPrefs.GetInt(zombieSkin); }
        }
        //----------------
        private const string xmasSkin = "xmasSkin";
        public static int XmasSkin
        {
            set
            {
                PlayerPrefs.SetInt(xmasSkin, value);
            }
            get { return PlayerPrefs.GetInt(xmasSkin); }
        }
        //----------------
        private const string hipsterSkin = "hipsterSkin";
        public static int HipsterSkin
        {
            set
            {
                PlayerPrefs.SetInt(hipsterSkin, value);
            }
            get { return PlayerPrefs.GetInt(hipsterSkin); }
        }
        //----------------
    }
}
