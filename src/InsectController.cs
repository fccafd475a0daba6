using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks back and forth between startPos and endPos on the ground, takes off and lands at random
/// times, and can be put to sleep for about 4.5 seconds.
/// </summary>
public class InsectController : MonoBehaviour {

	//COMPONENTS
	Rigidbody2D rb;
	AudioSource insectAudio;

	//MOVEMENTS
	bool going, returning;
	float startTime;
	float journeyLength;
	Vector3 finalPosition;
	Vector3 startPosition;
	float startYPos;

	//COLLIDERS
	Collider2D detectColl;

	//NUMBERS
	[Header("=== INSECT MOVEMENT VALUES ===")]
	public float speed;
	float timeToFly;
	float timeToLand;

	//BOOLS
	bool isFlying;

	//FORCE
	float thrustY;

	//OTHER
	float enableMoveTime;

	[Header("=== INSECT START AND END MOVEMENT POINT ===")]
	public Transform groundState;
	public Vector2 groundStateSize;
	public LayerMask groundLayer;
	public bool isSleeping;

	//ANIMATOR
	public Animator anim;

	//COLLIDERS IGNORE
	public Collider2D playerColl, playerArmColl, impactColl;

	//ORIGINAL INSECT POSITION
	public Transform startPos, endPos;

	/// <summary>
	/// Starts true so callers reading it before the first Update see a grounded insect.
	/// </summary>
	public bool isGrounded = true; //Need this set to true for methods setter

	bool setStartPosOnce;
	Vector3 startPosToEnable;

	//----------------------------------------------------------
	void Awake(){
		rb = GetComponent<Rigidbody2D> ();
		insectAudio = GetComponent<AudioSource> ();
		detectColl = GetComponent<Collider2D> ();
	}

	//Enable Movement
	void OnEnable(){
		//Position
		if (!setStartPosOnce) {
			// Only the first enable records the spawn point and ground height; later re-enables
			// reset to that same spot.
			setStartPosOnce = true;
			startPosToEnable = transform.position;
			// Ground-level Y that walking paths and landing targets snap back to.
			startYPos = rb.position.y; //Ground height
		}
			
		// First take-off comes 5 to 12 seconds after enabling, first landing countdown 3 to 10
		// seconds.
		timeToFly = Random.Range (5f, 12f);
		timeToLand = Random.Range (3f, 10f);
		StartCoroutine (EnableMovement ());
	}

	void Update(){
		//In the air or not
		//Sets the isGrounded used by the other methods
		isGrounded = Physics2D.OverlapCapsule (groundState.position, groundStateSize, CapsuleDirection2D.Horizontal, 0, groundLayer);
		anim.SetBool ("grounded", isGrounded);

		//Enable or Disable flying on random time
		if (!isFlying && !isSleeping) {
			timeToFly -= Time.deltaTime;
			if (timeToFly < 0){
				StartCoroutine (Fly ());
			}
		} else {
			// While flying or sleeping, the landing countdown runs; sleep therefore can also
			// trigger Land.
			timeToLand -= Time.deltaTime;
			if (timeToLand < 0){
				Land ();
			}
		}
	}

	void FixedUpdate(){
		if (!isSleeping) {
			//Running on ground
			if (going) {
				MovementGoing ();
			}
			if (returning) {
				MovementReturn ();
			}
		}
	}

	IEnumerator EnableMovement (){
		transform.position = startPosToEnable;
		// Forces a positive X scale so facing matches the initial "going" direction toward endPos.
		transform.localScale = new Vector3 (1, transform.localScale.y, transform.localScale.z);

		startPosition = Vector3.zero;
		finalPosition = Vector3.zero;
		startTime = 0;
		journeyLength = 0;

		isFlying = false;

		going = false;
		returning = false;

		//Start moving with a delay
		enableMoveTime = Random.Range (0, 3f);
		yield return new WaitForSeconds (enableMoveTime);
		SetGoing ();
	}

	/// <summary>
	/// Update keeps calling this only until isFlying is set, which happens at once here.
	/// </summary>
	IEnumerator Fly(){
		isFlying = true;
		timeToFly = Random.Range (5, 15f);
		anim.SetTrigger ("fly");
		yield return new WaitForSeconds (0.2f);
		// Rechecked after the 0.2 second delay because the insect may have been put to sleep
		// meanwhile.
		if (!isSleeping) {
			thrustY = Random.Range (1, 1.3f);
			rb.gravityScale = 0;
			// Impulse reuses current horizontal velocity as force; thrust upward is 1 to 1.3.
			rb.AddForce (new Vector2 (rb.velocity.x, thrustY), ForceMode2D.Impulse);
		}
	}

	void Land(){
		isFlying = false;
		timeToLand = Random.Range (3f, 15f);
		// Low gravity lets the insect drift down slowly rather than drop.
		rb.gravityScale = 0.1f;

		//Set the landing position
		if (going) {
			// Retargets the current leg to ground height so the remaining lerp also brings the
			// insect down.
			finalPosition = new Vector2 (endPos.position.x, startYPos);
		} else if(returning){
			finalPosition = new Vector2 (startPos.position.x, startYPos);
		}
	}

	public void SetGoing(){
		startTime = Time.time;
		startPosition = startPos.position;

		//Set a Vector to go based on if is flying or not
		if (!isFlying) {
			// When flying, the target keeps the current height so the insect travels level in the
			// air.
			finalPosition = new Vector2 (endPos.position.x, startYPos);
		} else {
			finalPosition = new Vector2 (endPos.position.x, transform.position.y);
		}

		journeyLength = Vector3.Distance (startPosition, finalPosition);
		going = true;
	}

	public void SetReturn(){
		startTime = Time.time;
		startPosition = endPos.position;

		//Set a Vector to return based on if is flying or not
		if (!isFlying) {
			finalPosition = new Vector2 (startPos.position.x, startYPos);
		} else {
			finalPosition = new Vector2 (startPos.position.x, transform.position.y);
		}

		journeyLength = Vector3.Distance (startPosition, finalPosition);
		returning = true;
	}

	void MovementGoing(){
		// Lerp is from the current position, with a fraction that grows over time, so motion eases
		// out; with speed 2 after 1 second on a 4-unit leg the fraction is 0.5 and the fraction
		// reaches 1 after 2 seconds. journeyLength of 0 would divide by zero.
		float distCovered = (Time.time - startTime) * speed;
		float fracJourney = distCovered / journeyLength;
		rb.position = Vector3.Lerp (rb.position, finalPosition, fracJourney);
		// A 0.1 tolerance ends the leg, since an easing lerp approaches the target slowly.
		if (rb.position.x >= finalPosition.x - 0.1f){
			going = false;
			SetReturn ();
			Flip ();
		}
	}

	void MovementReturn(){
		float distCovered = (Time.time - startTime) * speed;
		float fracJourney = distCovered / journeyLength;
		rb.position = Vector3.Lerp (rb.position, finalPosition, fracJourney);
		if (rb.position.x <= finalPosition.x + 0.1f){
			returning = false;
			SetGoing ();
			Flip ();
		}
	}

	//Use this to change the character orientation
	public void Flip(){
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	public void SleepInsect(){
		if (!isSleeping) {
			isSleeping = true;
			insectAudio.Stop ();

			//Sleep
			rb.velocity = Vector2.zero;
			// Disabling the detector and ignoring both player colliders stops the player from
			// interacting with a sleeping insect.
			detectColl.enabled = false;
			Physics2D.IgnoreCollision (detectColl, playerArmColl, true);
			Physics2D.IgnoreCollision (impactColl, playerArmColl, true);
			Physics2D.IgnoreCollision (detectColl, playerColl, true);
			Physics2D.IgnoreCollision (impactColl, playerColl, true);

			//Dont allow flying when put to sleep
			if (!isGrounded) {
				// Stronger gravity pulls an airborne sleeper down instead of letting it hover.
				rb.gravityScale = 0.8f;
			}
			anim.SetTrigger ("sleep");

			StartCoroutine (WakeUpInsect ());
		}
	}

	//Wake up Logic and Animator set
	IEnumerator WakeUpInsect(){
		yield return new WaitForSeconds (3);
		anim.SetBool ("wakeUp", true);
		yield return new WaitForSeconds (1f);
		detectColl.enabled = true;
		// Restores the drifting gravity used after landing.
		rb.gravityScale = 0.1f;
		Physics2D.IgnoreCollision (detectColl, playerArmColl, false);
		Physics2D.IgnoreCollision (impactColl, playerArmColl, false);
		Physics2D.IgnoreCollision (detectColl, playerColl, false);
		Physics2D.IgnoreCollision (impactColl, playerColl, false);
		yield return new WaitForSeconds (0.5f);
		anim.SetBool ("wakeUp", false);
		// Restarting the timer stops the lerp fraction, which kept growing during sleep, from
		// snapping the insect straight to its target.
		startTime = Time.time; //Needed to avoid the insect shoot on its directions when is enabled movement
		isSleeping = false;
	}
}
