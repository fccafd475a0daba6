/*
 * When delatePrefs is ticked, wipes every PlayerPrefs key as the object awakens.
 */
using UnityEngine;

public class DelatePrefsValues : MonoBehaviour
{
    [Header("=== DELATE PREFS ===")]
    public bool delatePrefs;

	void Awake ()
    {
        if (delatePrefs)
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
