using UnityEngine;

/// <summary>
/// Keeps one music object across scene loads so menu music plays on uninterrupted.
/// </summary>
public class MenuMusic : MonoBehaviour {

	//Used to instantiate the MenuScene with no change or sound stoping
	public static MenuMusic menuMusic;

	//--------------------------------------------------------------------------------
	void Awake () {
		if (menuMusic == null) {
			menuMusic = this;
			DontDestroyOnLoad (gameObject);
		} else if (menuMusic != this) {
			Destroy (gameObject);
		}
	}
}
