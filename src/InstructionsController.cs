/*
 * Plays start-of-scene tutorials from saved flags: the control instructions after a 4-second delay
 * until Prefs_onceInitialIns is saved, and a UI bar animation chosen by Prefs_onceFrogIns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstructionsController : MonoBehaviour {

	public PlayerMovement playerMovement;

	[Header("=== CONTROL INSTRUCTIONS ===")]
	public bool enableStartIns;

	[Header("=== UI INSTRUCTIONS ===")]
	public bool enableUIIns;

	//UI CAMERA
	public Camera uiCamera;

	//ANIMATIONS
	public Animator animUI;
	public Animator controlAnim;

	//OTHERS
	public GameObject pauseButton;
	public ParticleSystem barParticle;

	//------------------------------------------------------------
	void Start(){
		PlayerPrefs.GetInt ("Prefs_onceInitialIns", 0);
		StartCoroutine (EnableControlAnim());
		EnableUIAnim ();
	}

	//Starting instructions
	IEnumerator EnableControlAnim(){
		if (enableStartIns) {
			if (PlayerPrefs.GetInt ("Prefs_onceInitialIns") == 0) {
				yield return new WaitForSeconds(4);
				controlAnim.Play ("InitialIns");
				uiCamera.enabled = true;
				pauseButton.SetActive (true);

				yield return new WaitForSeconds(10);
				// Saved only after the full 14 seconds, so leaving the scene earlier shows the
				// instructions again.
				PlayerPrefs.SetInt ("Prefs_onceInitialIns",1);
				playerMovement.enabled = true;
			}
		}
 	}

	//Instructions based in start and save data for frog collection
	void EnableUIAnim(){
		// A value of 1 shows the idle bar with particles regardless of enableUIIns; an absent key
		// reads as 0.
		if (PlayerPrefs.GetInt ("Prefs_onceFrogIns") == 1) {
			animUI.Play ("Idle");
			barParticle.Play ();
		}
		if (enableUIIns) {
			if (PlayerPrefs.GetInt ("Prefs_onceFrogIns") == 0) {
				animUI.Play ("IdleBarInstr");
			}
		}
	}
}
