using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Movable object the player drags with touch; it can be lifted to a drag point, dropped, floated
/// on water or sunk, depending on its scene name.
/// </summary>
public class ObjectMovil : MonoBehaviour
{
	public PlayerMovement playerMovement;
	public PlayerDrag playerDrag;
	public PlayerState playerState;
	Rigidbody2D rb;
	Collider2D objectColl;
	public bool isDragging;
	float dragSpeed = 0.3f;
	float smooth = 0.1f;
	public ParticleSystem particleEffect;
	int onObjTouch;
	bool once;
	bool objectPressed;
	float startTime;
	float journeyLength;
	public Transform dragPos;
	public Transform playerPos;
	bool moveDisable;
	int randomAngle;
	Quaternion targetRotation;
	bool goingTrunk;
	float startTimeWater;
	float journeyLengthOnWater;
	Vector3 finalPositionWater;
	Vector3 startPositionWater;

	[Header("SOUNDS")]
	public AudioClip dragSound;
	public AudioClip onGroundSound;
	public AudioClip onWaterSound;
	AudioSource objectSound;
	bool oneGroundSound;
	bool onWater;

	[Header("=== IS WATER OBJECT? ===")]
	public ParticleSystem splash;
	public Transform endPosWater;
	bool oncePlayerCollision;
	public GameObject objectDetector;
	public float speedOnWater;
	public bool moveObjectOnWater;

	[Header("=== IS GROUND OBJECT? ===")]
	public bool isGroundObj;

	public void Awake()
	{
		//Setting Components
		rb = GetComponent<Rigidbody2D>();
		objectColl = GetComponent<Collider2D>();
		objectSound = GetComponent<AudioSource>();
	}
	void CheckTouchEvents()
	{
		//Touch Events on Object
		if (isGroundObj)
		{
			// Ground objects only react to touches while the player stands at most 1.2 units above
			// them, so one lying well below the player cannot be grabbed.
			if(playerPos.position.y - transform.position.y <= 1.2f)
			{
				TouchEvents();
			}
		}
		else
		{
			TouchEvents();
		}
	}
	private void Update()
	{
		CheckTouchEvents();
		//Moving object to drag postion
		if (objectPressed)
		{
			MoveToDragPos();
		}
		//On water
		if (goingTrunk)
		{
			MovementGoing();
		}
	}
	//Evaluating Phase of the Touch
	private void TouchEvents()
	{
		//Pointer on Object
		Touch[] objtouch = Input.touches;
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (objtouch[i].phase == TouchPhase.Began)
			{
				Vector3 target = Camera.main.ScreenToWorldPoint(objtouch[i].position);
				Vector2 touchPos = new Vector2(target.x, target.y);

				//If input is on object
				bool pressed = objectColl.OverlapPoint(touchPos);
				// once blocks further touch handling until the object reaches the drag point, lands
				// again or a touch drags nothing, so a single tap is counted once.
				if (pressed && !once)
				{
					once = true;
					onObjTouch += 1;
					// Only the first touch starts a drag, and only while on land and with the
					// player grounded; a second touch on the object drops it.
					if (onObjTouch == 1 && moveDisable == false && playerMovement.isGrounded)
					{
						StartCoroutine(DragObject());
					}
					//If more input are on object
					else
					{
						// Also reached when the first touch comes while the player is airborne or
						// the object is in water, which releases it at once and leaves it free for
						// the next touch.
						if (!isDragging) once = false;
						ReleaseObject();
					}
				}
			}
		}
	}
	//Getting drag postion and randomizing angle movement
	IEnumerator DragObject()
	{
		//Turning player to drag safe side
		if (playerPos.position.x < this.transform.position.x && playerMovement.facingRight == true)
		{
			// The player is turned to face away from the object before the drag begins.
			playerMovement.Flip();
		}
		else if(playerPos.position.x > this.transform.position.x && playerMovement.facingRight == false)
		{
			playerMovement.Flip();
		}
		//Setting rotation
		randomAngle = Random.Range(6, 11);
		targetRotation = this.transform.rotation;
		targetRotation *= Quaternion.AngleAxis(randomAngle, new Vector3(0, 0, 1));
		//Allow drag posiion on player
		playerMovement.StopPlayer();
		playerMovement.playerCanJump = false;
		playerMovement.objOnDragPos = true;
		objectSound.clip = dragSound;
		objectSound.volume = 1;
		objectSound.pitch = 1;
		objectSound.Play();
		//Setting Drag Config
		isDragging = true;
		playerDrag.DragState(isDragging);
		rb.gravityScale = 0;
		particleEffect.Play();
		// The half second lets the drag animation and particles start before the object moves.
		yield return new WaitForSeconds(0.5f);

		//Object movement
		startTime = Time.time;
		journeyLength = Vector3.Distance(transform.position, dragPos.transform.position);
		objectPressed = true;
		playerState.EnableCurrenObject(this.gameObject);
	}
	//Movement on Drag
	void MoveToDragPos()
	{
		//Object movement to dragging postion
		float distCovered = (Time.time - startTime) * dragSpeed;
		// fracJourney grows with time while the lerp starts from the current position, so motion
		// eases in and then snaps to the target; at dragSpeed 0.3 and a 1.5 unit journey it
		// reaches 1 after 5 seconds.
		float fracJourney = distCovered / journeyLength;
		transform.position = Vector3.Lerp(transform.position, dragPos.transform.position, fracJourney);

		//Randomizing rotation from minor to major
		if (transform.rotation == targetRotation)
		{
			//Switch angle to oposite direction
			randomAngle *= -1;
			//Setting new target rotation
			targetRotation = transform.rotation;
			targetRotation *= Quaternion.AngleAxis(randomAngle, new Vector3(0, 0, 1));
		}

		//Object rotation
		transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 10 * smooth * Time.deltaTime);

		//Object at drag position
		if (transform.position.y >= (dragPos.transform.position.y - 0.1f) && playerMovement.objOnDragPos)
		{
			playerMovement.objOnDragPos = false;
			once = false;
			// Arms the single landing sound for the next time the object touches ground.
			oneGroundSound = true;
		}
	}
	//Releasing Object
	public void ReleaseObject()
	{
		isDragging = false;
		objectPressed = false;
		playerDrag.DragState(isDragging);
		rb.gravityScale = 2;
		particleEffect.Stop();
		onObjTouch = 0;
		// z is reset to -0.5 so the dropped object sits at a fixed depth.
		transform.position = new Vector3(transform.position.x, transform.position.y, -0.5f);
		playerState.DisableCurrenObject();
	}
	//Setup movement on trunk on water.
	void SetGoing()
	{
		startTimeWater = Time.time;
		startPositionWater = transform.position;
		finalPositionWater = endPosWater.position;
		journeyLengthOnWater = Vector3.Distance(startPositionWater, finalPositionWater);
		goingTrunk = true;
	}
	//Movement on trunck on water.
	void MovementGoing()
	{
		// Same time-growing lerp as the drag: the trunk eases toward endPosWater and stops within
		// 0.1 on x, so endPosWater must lie to the right.
		float distCovered = (Time.time - startTimeWater) * speedOnWater;
		float fracJourney = distCovered / journeyLengthOnWater;
		transform.position = Vector3.Lerp(transform.position, finalPositionWater, fracJourney);

		if(transform.position.x >= finalPositionWater.x - 0.1f)
		{
			goingTrunk = false;
		}
	}
	/// COLLISION TRIGGER ///
	public void OnTriggerEnter2D(Collider2D collision)
	{
		//Touching water
		if (collision.CompareTag("Water"))
		{
			// onWater is never cleared, so splash, sound and the water behaviour happen only on
			// the first entry.
			if (!onWater)
			{
				//Setting Water Sound and Particle
				onWater = true;
				objectSound.clip = onWaterSound;
				objectSound.volume = 0.6f;
				objectSound.pitch = 0.6f;
				splash.transform.position = new Vector3(transform.position.x, transform.position.y - 0.1f, -3.5f);
				splash.Play();
				objectSound.Play();

				//Disable Drag
				moveDisable = true;
				playerMovement.playerCanJump = true;
				//Movement on water for trunk
				if(this.gameObject.name == "MO Trunk")
				{
					// The floating trunk becomes ground and its detector is retagged.
					this.gameObject.layer = LayerMask.NameToLayer("Ground");
					objectDetector.tag = "ObjectMovil";
					if (moveObjectOnWater)
					{
						SetGoing();
					}
				}
				else if(this.gameObject.name == "MO Rock")
				{
					//Gravity change for rock
					rb.gravityScale = -1;
				}
			}
		}
		//Touching Ground
		if (collision.CompareTag("Ground"))
		{
			// Only plays after a drag reached the drag point, so merely falling onto ground stays
			// silent.
			if (oneGroundSound)
			{
				oneGroundSound = false;
				objectSound.clip = onGroundSound;
				objectSound.volume = 1;
				if (this.gameObject.name != "MO Rock")
				{
					objectSound.pitch = 1;
				}
				else
				{
					objectSound.pitch = 0.8f;
				}
				objectSound.Play();
				playerMovement.playerCanJump = true;
				StartCoroutine(NextDrag());
			}
		}
	}
	//Next interaction movement
	IEnumerator NextDrag()
	{
		// Half a second after landing the object can be touched again.
		yield return new WaitForSeconds(0.5f);
		once = false;
	}
}
