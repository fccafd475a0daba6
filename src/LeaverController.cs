using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeaverController : MonoBehaviour {

	public ElevatorController elevatorController;
	public PlayerMovement playerMovement;
	public PlayerState playerState;

	CircleCollider2D objectColl;
	Animator anim;

	public Animator otherLeaver;

	//Sound
	public AudioClip leaverSound;
	bool once;

	//----------------------------------------------------------
	[Header("=== LEAVER NUMBER ===")]
	public int leaverNum;

	//Awake
	public void Awake(){
		objectColl = GetComponent<CircleCollider2D> ();
		anim = GetComponent<Animator> ();
	}

	//Update
	void Update () {
		TouchEvents ();
	}

	//Touch to move things
	void TouchEvents(){

		Touch[] touch = Input.touches;

		// Every leaver checks every new touch, so each leaver must own its own collider.
		for (int i = 0; i < Input.touchCount; i++) {

			//If is touching
			if (touch [i].phase == TouchPhase.Began) {

				//New vector
				Vector3 touchPos = Camera.main.ScreenToWorldPoint (touch [i].position);
				Vector2 touchingPos = new Vector2 (touchPos.x, touchPos.y);

				//If touching the leaver collider
				bool onTouch = objectColl.OverlapPoint(touchingPos);

				//This is used to avoid more touches
				if (onTouch && !once) {

					// Blocks jumping so the tap on the leaver does not also make the player jump.
					playerMovement.playerCanJump = false;
					//Use this to set if goes down or up
					if (elevatorController.pressNumDir % 2 == 0) {
						StartCoroutine (LeaverOn());
					} else {
						StartCoroutine (LeaverOff ());
					}

					//Press number add
					elevatorController.pressNumDir += 1;

					//if is not on Death state, allow jump again
					if (!playerState.playerDeath) {
						StartCoroutine (EnablePlayerMovement());
					}
				}

			}
		}
	}

	//Enable the player state to avoid jumping the same times
	IEnumerator EnablePlayerMovement(){
		yield return new WaitForSeconds (0.2f);
		playerMovement.playerCanJump = true;
	}

	///Leaver on
	IEnumerator LeaverOn(){
		once = true;
		AudioSource.PlayClipAtPoint (leaverSound, Camera.main.transform.position, 1);

		// The two leavers show opposite poses; leaverNum 0 shows "On" when the elevator goes.
		if (leaverNum == 0) {
			anim.Play ("LeaverOn");
			otherLeaver.Play ("LeaverOff");
		} else {
			anim.Play ("LeaverOff");
			otherLeaver.Play ("LeaverOn");
		}

		yield return new WaitForSeconds(1.5f);
		// Movement starts only after the lever animation plays for 1.5 seconds.
		elevatorController.SetGoing ();
		elevatorController.leaverOff = false;
		elevatorController.leaverOn = true;
		yield return new WaitForSeconds (0.3f);
		once = false;
	}

	///Leaver off
	IEnumerator LeaverOff(){
		once = true;
		AudioSource.PlayClipAtPoint (leaverSound, Camera.main.transform.position, 1);

		if (leaverNum == 0) {
			anim.Play ("LeaverOff");
			otherLeaver.Play ("LeaverOn");
		} else {
			anim.Play ("LeaverOn");
			otherLeaver.Play ("LeaverOff");
		}

		yield return new WaitForSeconds(1.5f);
		elevatorController.SetReturn ();
		elevatorController.leaverOn = false;
		elevatorController.leaverOff = true;
		yield return new WaitForSeconds (0.3f);
		once = false;
	}
}
