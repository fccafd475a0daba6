/*
 * Drives a stationary plant enemy that watches a sight line for the player and lobs projectiles at
 * it. Update casts a line between two sight points each frame unless the plant sleeps, and starts
 * at most one attack coroutine at a time, guarded by oneShoot. Each attack waits a random cadence,
 * picks a low or high throw by distance, then spawns a projectile whose force grows with distance.
 * SleepPlant pauses detection for a fixed time and a wake-up coroutine resumes it, while enabling
 * the object resets the flags and replays the start animation after a random delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PlantController : MonoBehaviour
{
	[Header("===== PLANT FACING =====")]
	public bool isFacingLeft;
	public Transform player;
	public float speed = 40f;
	public GameObject projectile;
	public GameObject muzzleParticle;
	public Transform spawnPosition;
	public Transform startSight;
	public Transform endSight;
	Animator plantAnim;
	bool detected;
	bool oneShoot;
	bool firstShoot;
	float dist;
	float timeToShoot;
	bool isSleeping;

	private void OnEnable()
	{
		plantAnim = GetComponent<Animator>();
		StartCoroutine(StartAnim());
	}
	private void Update()
	{
		//Linecast To Player
		if (!isSleeping)
		{
			// Only colliders on the Player layer count; the bit shift turns the layer index into a
			// mask. While sleeping, detected keeps the false value SleepPlant set.
			detected = Physics2D.Linecast(startSight.position, endSight.position, 1 << LayerMask.NameToLayer("Player"));
		}
		//Start Attack
		if (detected && !oneShoot)
		{
			// oneShoot stays true until the coroutine finishes, so only one attack runs at a time
			// even though this check repeats every frame.
			StartCoroutine(PlantAttack());
		}
	}
	//Starting plant animation
	IEnumerator StartAnim()
	{
		isSleeping = false;
		detected = false;
		oneShoot = false;
		// A random delay of 0 to 3 seconds staggers the start animations of plants enabled
		// together.
		float timeStart = Random.Range(0f, 3f);
		yield return new WaitForSeconds(timeStart);
		plantAnim.SetTrigger("start");
	}

	/// FUNCTION TO ATTACKING ///
	IEnumerator PlantAttack()
	{
		//Plant shooting cadence
		oneShoot = true;
		// firstShoot is not reset in OnEnable, so only the first attack waits 1.5 to 2.5 seconds
		// and later ones wait 3 to 4.
		if (!firstShoot)
		{
			firstShoot = true;
			timeToShoot = Random.Range(1.5f, 2.5f);
		}
		else
		{
			timeToShoot = Random.Range(3f, 4f);
		}
		// The sight check keeps running during this wait, and the throw below happens only if the
		// player is still detected when it ends.
		yield return new WaitForSeconds(timeToShoot);
		//Instantiate Projectile
		if (detected)
		{
			//Distance and animation high/low
			dist = Vector3.Distance(player.transform.position, transform.position);
			// Within 4 units the plant throws low from a lower spawn offset, otherwise high from a
			// raised one.
			if (dist <= 4)
			{
				spawnPosition.localPosition = new Vector3(0.4f, -0.48f, 0.2f);
				plantAnim.SetTrigger("attackLow");
			}
			else
			{
				spawnPosition.localPosition = new Vector3(-0.18f, -0.07f, 0.2f);
				plantAnim.SetTrigger("attackHigh");
			}
			// Gives the attack animation time to reach its throw; if the plant falls asleep
			// meanwhile, no projectile is spawned.
			yield return new WaitForSeconds(0.68f);

			//Creating projectile
			if(!isSleeping)
			{
				GameObject pooObj = Instantiate(projectile, spawnPosition.position, Quaternion.identity);
				pooObj.transform.LookAt(Vector3.forward);
				//Force and rotation of object depends of distance
				if (isFacingLeft)
				{
					if (dist <= 4)
					{
						// Force is the direction (-1, 0.75) times speed*dist*factor, with the
						// factor shrinking as range grows: with speed 40 and dist 3 the scale is
						// 216, giving (-216, 162); at dist 7 it is 40*7*1.17 = 327.6.
						pooObj.GetComponent<Rigidbody2D>().AddForce(new Vector3(-1, 0.75f, 0) * (speed * (dist * 1.8f)));
						pooObj.transform.eulerAngles = new Vector3(-5, -90, 90);
					}
					else if (dist > 4 && dist <= 6)
					{
						pooObj.GetComponent<Rigidbody2D>().AddForce(new Vector3(-1, 0.75f, 0) * (speed * (dist * 1.3f)));
						pooObj.transform.eulerAngles = new Vector3(-40, -90, 90);
					}
					else if (dist > 6 && dist <= 8)
					{
						pooObj.GetComponent<Rigidbody2D>().AddForce(new Vector3(-1, 0.75f, 0) * (speed * (dist * 1.17f)));
						pooObj.transform.eulerAngles = new Vector3(-40, -90, 90);
					}
					else if (dist > 8)
					{
						pooObj.GetComponent<Rigidbody2D>().AddForce(new Vector3(-1, 0.75f, 0) * (speed * (dist * 1.02f)));
						pooObj.transform.eulerAngles = new Vector3(-40, -90, 90);
					}
				}
				else
				{
					// Same distance bands as the left-facing case, with the x direction mirrored
					// and different rotations.
					if (dist <= 4)
					{
						pooObj.GetComponent<Rigidbody2D>().AddForce(new Vector3(1, 0.75f, 0) * (speed * (dist * 1.8f)));
						pooObj.transform.eulerAngles = new Vector3(-180, -90, 90);
					}
					else if (dist > 4 && dist <= 6)
					{
						pooObj.GetComponent<Rigidbody2D>().AddForce(new Vector3(1, 0.75f, 0) * (speed * (dist * 1.3f)));
						pooObj.transform.eulerAngles = new Vector3(-150, -90, 90);
					}
					else if (dist > 6 && dist <= 8)
					{
						pooObj.GetComponent<Rigidbody2D>().AddForce(new Vector3(1, 0.75f, 0) * (speed * (dist * 1.17f)));
						pooObj.transform.eulerAngles = new Vector3(-150, -90, 90);
					}
					else if (dist > 8)
					{
						pooObj.GetComponent<Rigidbody2D>().AddForce(new Vector3(1, 0.75f, 0) * (speed * (dist * 1.02f)));
						pooObj.transform.eulerAngles = new Vector3(-150, -90, 90);
					}
				}
				//Creating muzzle particle detailing poo
				GameObject muzzleObj = Instantiate(muzzleParticle, transform.position, pooObj.transform.rotation);
				// The muzzle effect removes itself after 1.5 seconds.
				Destroy(muzzleObj, 1.5f);
			}
		}
		//Ready for next shoot
		oneShoot = false;
	}
	/// PUBLIC VOID TO SLEEEP PLANT ///
	public void SleepPlant()
	{
		// Calls made while already asleep are ignored, so the sleep is neither extended nor
		// stacked.
		if (isSleeping == false)
		{
			detected = false;
			isSleeping = true;
			plantAnim.SetTrigger("sleep");
			StartCoroutine(WakeUpPlant());
		}
	}
	///FUNCTION TO WAKE UP PLANT
	IEnumerator WakeUpPlant()
	{
		yield return new WaitForSeconds(4.0f);
		plantAnim.SetTrigger("wakeUp");
		// Detection resumes 4.3 seconds after SleepPlant, once the wake-up animation has had 0.3
		// seconds to play.
		yield return new WaitForSeconds(0.3f);
		isSleeping = false;
	}
}
