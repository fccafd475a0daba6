/*
 * Runs one of three platform behaviours chosen by inspector flags, with gravity taking priority
 * over horizontal and horizontal over vertical. A gravity platform starts gaining mass once the
 * player lands on it and is destroyed past a limit, with an optional splash on its first water
 * contact. A moving platform shuttles back and forth by moveDistance along one axis, alternating
 * going and return legs that each set their own start time and target. It carries the player by
 * parenting it while the player is on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformController : MonoBehaviour
{
	Rigidbody2D rb;

	[Header("=== PLATFORM TYPE GRAVITY ===")]
	public bool gravityPlatform;

	[Header("=== IS WATER GRAVITY ===")]
	public bool isWaterGravity;
	public ParticleSystem splash;
	AudioSource splashSound;
	bool onceWater;

	[Header("=============================")]

	[Space(6)]
	[Header("=== PLATFORM TYPE HORIZONTAL ===")]
	public bool horMovePlatform;
	public bool inverseHor;

	[Space(6)]
	[Header("=== PLATFORM TYPE VERTICAL ===")]
	public bool verMovePlatform;
	public bool inverseVer;

	[Space(6)]
	[Header("=== PLATFORM MOVEMENT VALUES ===")]
	public float moveDistance;
	public float speed;
	float startTime;
	float journeyLength;
	Vector3 finalPosition;
	Vector3 startPosition;
	bool startGoing;
	bool startReturn;
	/// <summary>
	/// Shared by both kinds: on a gravity platform it keeps the sinking coroutine from starting
	/// twice, and on a moving one it marks that the player is already parented.
	/// </summary>
	bool once;

	private void Awake()
	{
		if (gravityPlatform)
		{
			rb = GetComponent<Rigidbody2D>();
			rb.gravityScale = 1;
			if (isWaterGravity)
			{
				splashSound = GetComponent<AudioSource>();
			}
		}
		else if (horMovePlatform)
		{
			// inverseHor starts with the return leg, so the platform first moves toward negative
			// x.
			if (!inverseHor)
			{
				SetGoing();
			}
			else
			{
				SetReturn();
			}
		}
		else if (verMovePlatform)
		{
			if (!inverseVer)
			{
				SetGoing();
			}
			else
			{
				SetReturn();
			}
		}
	}

	private void Update()
	{
		if (startGoing)
		{
			MovementGoing();
		}
		if (startReturn)
		{
			MovementReturn();
		}
	}
	private void OnTriggerEnter2D(Collider2D collision)
	{
		//Turtle declares Platform.
		if (collision.CompareTag("Player"))
		{
			//On gravity platform
			if(gravityPlatform == true && once == false)
			{
				// once is set as the coroutine starts, so later landings do not start a second one
				// while it stays set.
				StartCoroutine(EnableLoseGravity());
			}
			//On moving Platform
			else
			{
				if (horMovePlatform || verMovePlatform)
				{
					//Is this Player
					if (once == false)
					{
						EnableChildPlayer(collision);
					}
				}
			}
		}
		//Play water on gravity platform
		if (isWaterGravity)
		{
			if (collision.CompareTag("Water"))
			{
				if (onceWater == false)
				{
					onceWater = true;
					splash.transform.position = new Vector3(transform.position.x, transform.position.y - 0.1f, -3.5f);
					splash.Play();
					splashSound.Play();
				}
			}
		}
	}
	private void OnTriggerExit2D(Collider2D collision)
	{
		//Turtle gets away from Platform.
		if (collision.CompareTag("Player"))
		{
			//On moving platform. 
			if (horMovePlatform || verMovePlatform)
			{
				DisableChildPlayer(collision);
			}
		}
	}
	//Platform gravity config
	IEnumerator EnableLoseGravity()
	{
		once = true;

		yield return new WaitForSeconds(1f);
		// Mass rises by 1 every 0.1 seconds after a one second grace period; starting from a mass
		// of 1, the limit of 35 is reached after 34 steps, about 4.4 seconds after landing.
		while (true)
		{
			rb.mass += 1;
			yield return new WaitForSeconds(0.1f);
			//If object is too weak, Destroy
			if (rb.mass >= 35)
			{
				Destroy(gameObject);
			}
		}
	}
	//Movement config
	void SetGoing()
	{
		startTime = Time.time;
		startPosition = transform.position;
		if (horMovePlatform)
		{
			finalPosition = new Vector3(transform.position.x + moveDistance, transform.position.y, transform.position.z);
		}
		else if (verMovePlatform)
		{
			finalPosition = new Vector3(transform.position.x, transform.position.y + moveDistance, transform.position.z);
		}
		// journeyLength equals the absolute moveDistance and turns speed into a fraction per
		// second.
		journeyLength = Vector3.Distance(startPosition, finalPosition);
		startGoing = true;
	}
	void SetReturn()
	{
		startTime = Time.time;
		startPosition = transform.position;
		if (horMovePlatform)
		{
			finalPosition = new Vector3(transform.position.x - moveDistance, transform.position.y, transform.position.z);
		}
		else if (verMovePlatform)
		{
			finalPosition = new Vector3(transform.position.x, transform.position.y - moveDistance, transform.position.z);
		}
		journeyLength = Vector3.Distance(startPosition, finalPosition);
		startReturn = true;
	}
	//Move platform "Going"
	void MovementGoing()
	{
		float distCovered = (Time.time - startTime) * speed;
		float fracJourney = distCovered / journeyLength;
		// Lerping from the current position with a growing fraction makes the motion fast at first
		// and slower near the end; with moveDistance 4 and speed 2 the fraction reaches 0.5 after
		// one second, closing half the remaining gap in that frame.
		transform.position = Vector3.Lerp(transform.position, finalPosition, fracJourney);
		//Condition to Return
		if (horMovePlatform)
		{
			// A leg ends within 0.1 units of its target, and the next leg's target is measured
			// from where the platform stopped.
			if (transform.position.x >= finalPosition.x - 0.1f)
			{
				startGoing = false;
				SetReturn();
				startReturn = true;
			}
		}
		else if(verMovePlatform)
		{
			if (transform.position.y >= finalPosition.y - 0.1f)
			{
				startGoing = false;
				SetReturn();
				startReturn = true;
			}
		}
	}
	//Move platform "Return"
	void MovementReturn()
	{
		float distCovered = (Time.time - startTime) * speed;
		float fracJourney = distCovered / journeyLength;
		transform.position = Vector3.Lerp(transform.position, finalPosition, fracJourney);
		//Condition to return back to "going"
		if (horMovePlatform)
		{
			if (transform.position.x <= finalPosition.x + 0.1f)
			{
				startReturn = false;
				SetGoing();
				startGoing = true;
			}
		}
		else if(verMovePlatform)
		{
			if (transform.position.y <= finalPosition.y + 0.1f)
			{
				startReturn = false;
				SetGoing();
				startGoing = true;
			}
		}
	}
	void EnableChildPlayer(Collider2D coll)
	{
		once = true;
		// Parenting to the platform makes the player move with it until DisableChildPlayer undoes
		// this on exit.
		coll.transform.parent = transform;
	}
	void DisableChildPlayer(Collider2D coll)
	{
		once = false;
		coll.transform.parent = null;
	}
}
