/*
 * Lets the player fire a projectile at a touched target. When the bar is loaded and no object is
 * being dragged, TargetIsPressed locks the touch, aims, and turns the player toward the target,
 * and Update then starts the attack while the player is grounded. The attack coroutine spawns the
 * projectile after an animation delay and drains the bar. After a cooldown it restores the
 * movement finger IDs and clears the flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInteraction : MonoBehaviour
{
	PlayerMovement playerMovement;
	PlayerState playerState;
	PlayerDrag playerDrag;
	TurtleController turtleControler;

	public BarController barController;
	Vector2 projectileDir;
	bool lookingAtTarget;
	float projectileSpeed = 15f;

	int currFing1;
	Touch touchOnTarget;

	GameObject currTurtleObj;

	//===== NORMAL ATTACK =====

	public Animator anim;
	public GameObject projectile;
	public Transform spawnPosition;
	public bool targetPressed;
	public bool attacking;

	//===== MOVABLE OBJ ATTACK =====
	public bool pushPressed;
	public bool pushing;

	private void Awake()
	{
		playerMovement = GetComponent<PlayerMovement>();
		playerState = GetComponent<PlayerState>();
		playerDrag = GetComponent<PlayerDrag>();
	}
	void Update()
	{
		TouchEvents();
	}

	//Checking every phase of the touch
	void TouchEvents()
	{
		//Evaluating phase of the active target touch
		if (targetPressed && lookingAtTarget && !attacking && playerMovement.isGrounded)
		{
			// Touch is a struct, so this reads the phase saved when TargetIsPressed ran, not the
			// finger's live state.
			if (touchOnTarget.phase == TouchPhase.Began || touchOnTarget.phase == TouchPhase.Stationary)
			{
				StartCoroutine(StartAttack());
			}
		}
	}
	//Calling this public void when a target is pressed
	public void TargetIsPressed(Vector2 touchPos, Vector2 targetPos, Touch t)
	{

		if (barController.barLoaded)
		{
			//Check if player is dragging
			if (playerDrag.isDragging == false)
			{
				playerMovement.StopPlayerAttack();
				//Saving fingerID before lock it to target touch
				currFing1 = playerMovement.finId1;
				// Setting both movement finger IDs to -2 takes the fingers away from movement
				// during the attack; EnableMovement restores the saved first ID and resets the
				// second to -1.
				playerMovement.finId1 = -2;
				playerMovement.finId2 = -2;
				//Target lock
				targetPressed = true;
				projectileDir = touchPos - new Vector2(transform.position.x, transform.position.y);
				projectileDir.Normalize();
				touchOnTarget = t;

				//Turning player if is needed
				if (!playerState.playerDeath)
				{
					if (transform.position.x < targetPos.x && playerMovement.facingRight == true)
					{
						lookingAtTarget = true;
					}
					else if (transform.position.x > targetPos.x && playerMovement.facingRight == false)
					{
						lookingAtTarget = true;
					}
					else
					{
						// All three branches set lookingAtTarget, and only a player facing away
						// from the target is flipped. A dead player never sets it, so no attack
						// starts.
						lookingAtTarget = true;
						playerMovement.Flip();
					}
				}

			}
		}
	}
	//Launching instantiated projectile
	IEnumerator StartAttack()
	{
		attacking = true;
		yield return new WaitForSeconds(0.2f);
		anim.SetTrigger("attack");
		yield return new WaitForSeconds(0.3f);
		//Creating projectile
		GameObject projectileObj = Instantiate(projectile, spawnPosition.position, Quaternion.identity);
		projectileObj.GetComponent<Rigidbody2D>().velocity = projectileDir * projectileSpeed;
		barController.StatusBarDelay();
		StartCoroutine(EnableMovement());
	}
	//Resetting Movement 
	IEnumerator EnableMovement()
	{
		// attacking stays true for 1.3 seconds in all, 0.5 before the shot and 0.8 after, which
		// blocks new attacks.
		yield return new WaitForSeconds(0.8f);
		lookingAtTarget = false;
		targetPressed = false;
		attacking = false;
		playerMovement.finId1 = currFing1;
		playerMovement.finId2 = -1;
	}
}
