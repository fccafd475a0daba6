/*
 * Runs once when the player enters this 2D trigger: plays the sound at a random 0.6–0.8 pitch and
 * spawns the activated marker 0.2 closer on Z. After 0.25 seconds it hides the effect's particles
 * and reports triggerNum to goalMain, then destroys both objects 3.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoalTrigger : MonoBehaviour {

	public GoalMain goalMain;
	AudioSource triggerSound;

	public ParticleSystem goalTriggerEffect;

	[Header("=== TRIGGER NUMBER ===")]
	public int triggerNum;

	bool once;
	float randomPitch;

	public GameObject GoaltriggerActivated;


	//Awake
	void Awake(){
		triggerSound = GetComponent<AudioSource> ();
	}

	//TRIGGER METHOD
	void OnTriggerEnter2D(Collider2D collision){
		if (collision.CompareTag ("Player") && !once) {
			StartCoroutine (TriggerActivated ());
		}
	}

	IEnumerator TriggerActivated(){
		// Set before any wait, so further player entries during the 3.75 seconds before
		// destruction start no second coroutine.
		once = true;
		randomPitch = Random.Range (0.6f, 0.8f);
		triggerSound.pitch = randomPitch;
		triggerSound.Play ();

		//Instantiate the triggerActivated object on trigger position, 0.2f closer on Z position
		GameObject triggerActivatedObj = Instantiate (GoaltriggerActivated,new Vector3(transform.position.x,transform.position.y,transform.position.z - 0.2f),Quaternion.identity);
		yield return new WaitForSeconds(0.25f);

		//TRIGGER ACTIVATED PARTICLE SYSTEM
		var col = goalTriggerEffect.colorOverLifetime;
		col.enabled = true;

		Gradient grad = new Gradient ();

		//Use this to create a particle system double color
		grad.SetKeys (new GradientColorKey[] {new GradientColorKey(Color.white, 0.0f),new GradientColorKey(Color.white,0.0f)}, new GradientAlphaKey[] {new GradientAlphaKey(0.0f, 0.0f),new GradientAlphaKey(0.0f, 0.0f)});


		col.color = grad;

		goalMain.SetTriggerCount (triggerNum);
		yield return new WaitForSeconds (3.5f);
		Destroy (triggerActivatedObj);
		Destroy (gameObject);
	}

}
