/*
 * Loops forever, every 1 to 3 seconds playing one of two insectSound clips at a random 0.7–1 pitch
 * on this AudioSource, and skips playback while the linked InsectController is sleeping.
 */
using System.Collections;
using UnityEngine;

public class InsectSound : MonoBehaviour {

	public InsectController insectController;

	//SOUND
	AudioSource sound;
	public AudioClip[] insectSound;
	int randSound;
	float nextSound;
	float randomPitch;

	//----------------------------------------------------------
	void Start(){
		sound = GetComponent<AudioSource> ();

		StartCoroutine (EnableSound ());
	}

	//Randomize insect sound over specific time
	IEnumerator EnableSound(){
		nextSound = Random.Range (1,3f);
		yield return new WaitForSeconds (nextSound);

		//Loop that plays sound forever
		while (true) {
			nextSound = Random.Range (1,3f);
			// Range with ints excludes the upper bound, so randSound is 0 or 1 and insectSound
			// needs at least two clips.
			randSound = Random.Range (0, 2); //Sound variation: 0 or 1
			randomPitch = Random.Range (0.7f,1); //Pitch
			sound.clip = insectSound[randSound];
			sound.pitch = randomPitch;
			yield return new WaitForSeconds (nextSound);
			if (!insectController.isSleeping) {
				sound.Play ();
			}
		}
	}
}
