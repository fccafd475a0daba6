/*
 * Each time this animator state is entered, plays the assigned clip on the animated object's
 * AudioSource, at pitch 1.2 when isRunning is set and 1.1 otherwise.
 */
using UnityEngine;

public class InsectAnimBehavior : StateMachineBehaviour {

	//Scripts
	AudioSource audio;

	//Sounds
	public AudioClip sound;

	//Bools
	public bool isRunning;

	//=============================================================
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		audio = animator.GetComponent<AudioSource> ();

		//Set sound pitch
		if (isRunning) {
			audio.pitch = 1.2f;
		} else{
			audio.pitch = 1.1f;
		}

		audio.clip = sound;
		audio.Play ();
	}
}
