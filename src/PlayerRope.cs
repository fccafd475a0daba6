/*
 * Lets the player catch a chain rope while airborne, climb and swing on it with touch input, and
 * jump off again. OnCollisionEnter2D attaches the player to a link when the "ArmR2" collider hits
 * an enabled link tagged rope2D. It also disables PlayerMovement and gravity and fills the static
 * chains list with that link's siblings. While attached, LateUpdate runs Movement, which pins the
 * player beside the current link and reads input: left-half swipes climb or swing, and right-half
 * taps jump. MoveDown and MoveUp slide the player between links. Jump detaches the player and
 * waits until ground is detected or a rope is caught again; a landing after more than 1.1 seconds
 * of falling calls PlayerState.PlayerIsDeath, otherwise PlayerMovement is restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;

public class PlayerRope : MonoBehaviour
{	
	public Camera2DFollow camera2DFollow;
	private PlayerMovement playerMovement;
	private PlayerState playerState;
	private UseLineRenderer useLineRenderer;
	private Rigidbody2D rB;
	private Rigidbody2D collidedChainRB;
	private Vector2 startPosLeft;
	/// <summary>
	/// Minimum pixel distance a tracked left-half finger must travel from startPosLeft, vertically
	/// or horizontally, before a climb or swing registers.
	/// </summary>
	private float minSwipeDistYMove = 25;
	private float minSwipeDistXMove = 25;
	private float swipeDistHorizontalRope;
	private float swipeDistVerticalRope;
	private float swipeDistVertical;
	/// <summary>
	/// Static, so all instances share the current link and the chain list; chains is rebuilt from
	/// the grabbed link's parent on every grab.
	/// </summary>
	private static Transform collidedChain;
	private static Transform currentChain;
	public static List<Transform> chains;
	private Transform playerTransform;
	/// <summary>
	/// Position of collidedChain inside chains; ClimbUp moves to index - 1 and ClimbDown to index +
	/// 1.
	/// </summary>
	private int chainIndex;
	public Collider2D[] colliders;
	public CapsuleCollider2D[] deathColliders;
	public Animator playerAnim;
	public bool onRope;
	/// <summary>
	/// Set on grab to Mathf.Sign of a dot product, so it is always 1 or -1; Movement uses it as a
	/// rotation angle in degrees about the z axis.
	/// </summary>
	private float direction;
	/// <summary>
	/// Either 0 or ±0.05 while swiping; multiplied by swingForce (500) this pushes the link with 25
	/// units of force each LateUpdate.
	/// </summary>
	private float forceOnRope;
	/// <summary>
	/// Keeps a second jump from starting until the current one lands or a rope is caught again.
	/// </summary>
	private bool oneJump;
	private bool isCurrFacingRight;
    /// <summary>
    /// -1 means no left-half finger is being tracked on the rope.
    /// </summary>
    private int finId1 = -1;
	private float swipeValueHorRope;
	private float swipeValueVerRope;
	public Transform groundState;
	public LayerMask groundLayer;
	public float swingForce = 500;
	private float jumpForce = 5;
	/// <summary>
	/// Radius of the ground overlap circle at groundState.
	/// </summary>
	private float ratioState = 0.05f;
	public bool isGroundedRope = true;
	public bool onceRope = true;
	public Transform leftArm;
	public Transform leftLeg;
	private float startTime;
	private float journeyLength;
	private bool goDown = false;
	private bool goUp = false;
	private bool verticalMove = false;
	private bool horizontalMove = false;
	public bool playerOnRope = false;
	/// <summary>
	/// While true, PlayerFalling adds each frame's time to fallTime; Jump compares the total
	/// against 1.1 seconds on landing.
	/// </summary>
	private bool oneJumpFalling = false;
	public float fallTime = 0f;
	public ParticleSystem jumpDust;
	[Header("SOUNDS")]
	public AudioClip[] ropeEnter;
	public AudioClip[] ropeMove;
	public AudioClip playerLand;
	private int randomSound;
	private bool leftMove;
	private bool rightMove;
	public Animator controlAnim;
	/// <summary>
	/// Climb speeds in world units per second, used by MoveDown/MoveUp to turn elapsed time into a
	/// lerp fraction.
	/// </summary>
	private float speedDown = 1.6f;
	private float speedUp = 1.3f;
	[Header("=== ROPE INSTRUCTIONS ===")] 
	public bool enableRopeIns = false;
	/// <summary>
	/// Cleared for 11 seconds by EnableRopeInstructions, which blocks all rope touch input in
	/// Movement.
	/// </summary>
	private bool enableMovement = true;

	private void Awake() {
		playerMovement = GetComponent<PlayerMovement>();
		playerState = GetComponent<PlayerState>();
    	rB = GetComponent<Rigidbody2D>();
    	playerTransform = transform;
    	// Includes colliders on this object and all children; Jump and the grab toggle them all
    	// together.
    	colliders = GetComponentsInChildren<Collider2D>();
	}
	

	private void LateUpdate() {
    	// Checked every frame, not only on the rope, because Jump's wait loop polls this flag
    	// after the player has left the rope.
    	isGroundedRope = Physics2D.OverlapCircle(groundState.position, ratioState, groundLayer);

    	if(onRope) {
    		Movement();
    		if(goDown) {
    			MoveDown();
    		}
    		if(goUp) {
    			MoveUp();
    		}
    	}

    	if(oneJumpFalling) {
    		PlayerFalling();
    	}
	}


    private void Movement() {
    	// On the first frame after a grab, playerOnRope is false, so the position snap is skipped
    	// and only the flag is set.
    	if(playerOnRope) {
    		if(goDown == false && goUp == false) {
	    		if(isCurrFacingRight) {
	    			// The player hangs 0.3 units to the side of the link opposite their facing
	    			// direction; this is the same offset the climb lerps use.
	    			playerTransform.position = new Vector3(collidedChain.position.x-0.3f, collidedChain.position.y, 
	    				collidedChain.position.z);
	    		}
	    		else if(isCurrFacingRight == false) {
    				playerTransform.position = new Vector3(collidedChain.position.x+0.3f, collidedChain.position.y, 
	    				collidedChain.position.z);
	    		}
    		}
    	} else {
    		playerOnRope = true;
    	}

		playerTransform.localRotation = Quaternion.AngleAxis(direction, Vector3.forward);

		if(Input.touchCount > 0 && enableMovement) {
        	foreach (Touch touch in Input.touches) {
        		if(touch.phase == TouchPhase.Began) {
        			// A left-half touch is adopted only if no finger is tracked yet; right-half
        			// touches begin a jump unless they are over a UI element.
        			if(touch.position.x <= Screen.width/2 && finId1 == -1) {
	            		finId1 = touch.fingerId;
	            		startPosLeft = touch.position;
	            	}
        		}

        		if(touch.phase == TouchPhase.Began) {
        			if(touch.position.x > Screen.width/2) {
	            		if(oneJump == false && !EventSystem.current.IsPointerOverGameObject(touch.fingerId)) {
							oneJump = true;
		            		StartCoroutine(Jump());
	            		}
	            	}
        		}
        		
				if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
					if(touch.position.x <= Screen.width/2) {
						// The first left-half move after a grab adopts that finger and centres
						// startPosLeft.x at a quarter of the screen width. For example, on a
						// 1080-pixel-wide screen the centre is x = 270, and a finger at x = 300 is
						// 30 pixels right, which is past the 25-pixel threshold.
						if(onceRope) {
							onceRope = false;
							finId1 = touch.fingerId;
							startPosLeft  = new Vector2(Screen.width/4, touch.position.y);
						}
						
						if(finId1 == touch.fingerId) {
							swipeDistVerticalRope = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPosLeft.y, 0)).magnitude;
							// Vertical and horizontal modes exclude each other: whichever passes
							// its threshold first blocks the other until the finger lifts.
							if (swipeDistVerticalRope > minSwipeDistYMove && horizontalMove == false) {
				                verticalMove = true;
				                swipeValueVerRope = Mathf.Sign(touch.position.y - startPosLeft.y);
				                // Climbing up needs chainIndex above 10, and climbing down needs
				                // chainIndex below Count - 3. For a 20-link chain, the player can
				                // descend no further than index 16. On a downward swipe this else
				                // branch sets idle first, and the block below then overrides it.
				                if(swipeValueVerRope > 0 && chainIndex > 10) {
					            	finId1 = touch.fingerId;
									playerAnim.SetBool("ropeIdle", false);
									playerAnim.SetFloat("ropeVer", swipeValueVerRope);
									if(goUp == false) {
										ClimbUp();
									}
				            	} else {
				            		playerAnim.SetBool("ropeIdle", true);
									playerAnim.SetFloat("ropeVer", 0f);
				            	}
				            	if(swipeValueVerRope < 0) {
				            		if(chainIndex < chains.Count - 3) {
					            		finId1 = touch.fingerId;
										playerAnim.SetBool("ropeIdle", false);
										playerAnim.SetFloat("ropeVer", swipeValueVerRope);
										if(goDown == false) {
											ClimbDown();
										}
					            	} else {
					            		playerAnim.SetBool("ropeIdle", true);
										playerAnim.SetFloat("ropeVer", 0f);
					            	}
				            	}
				            } 

				            swipeDistHorizontalRope = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPosLeft.x, 0, 0)).magnitude;
				            if (swipeDistHorizontalRope > minSwipeDistXMove && verticalMove == false) {
				                horizontalMove = true;
				                // The direction sign is taken against the fixed quarter-width
				                // centre, while the distance above is taken against
				                // startPosLeft.x.
				                swipeValueHorRope = Mathf.Sign(touch.position.x - Screen.width/4);
				                if(swipeValueHorRope > 0) {
				                	finId1 = touch.fingerId;
				                	forceOnRope = 0.05f;
				            		playerAnim.SetBool("ropeIdle", false);
				            		if(isCurrFacingRight) {
				            			// ropeHor is mirrored according to the facing direction
				            			// captured at grab time, so the animation swings the right
				            			// way.
				            			playerAnim.SetFloat("ropeHor", swipeDistHorizontalRope);
				            		} else if(isCurrFacingRight == false) {
				            			playerAnim.SetFloat("ropeHor", -swipeDistHorizontalRope);
				            		}

				            		// The swing sound plays only when the swipe direction changes,
				            		// not on every frame of the same swipe.
				            		if(rightMove == false) {
				            			AudioSource.PlayClipAtPoint(ropeMove[0], Camera.main.transform.position, 0.5f);
				            			leftMove = false;
				            			rightMove = true;
				            		}
								} else if(swipeValueHorRope < 0) {
									finId1 = touch.fingerId;
									forceOnRope = -0.05f;
				            		playerAnim.SetBool("ropeIdle", false);
				            		if(isCurrFacingRight) {
				            			playerAnim.SetFloat("ropeHor", -swipeDistHorizontalRope);
				            		} else if(isCurrFacingRight == false) {
				            			playerAnim.SetFloat("ropeHor", swipeDistHorizontalRope);
				            		}

				            		if(leftMove == false) {
				            			AudioSource.PlayClipAtPoint(ropeMove[1], Camera.main.transform.position, 0.5f);
				            			leftMove = true;
				            			rightMove = false;
				            		}
				            	}
				            }
						}
            		}
				}

				// Lifting the tracked finger stops the swing force and returns the animation to
				// idle.
				if(touch.phase == TouchPhase.Ended && touch.fingerId == finId1) {
					finId1 = -1;
					horizontalMove = false;
                	verticalMove = false;
                	forceOnRope = 0f;
	                swipeDistHorizontalRope = 0;
					swipeValueHorRope = 0;
				    startPosLeft = Vector2.zero;

	            	playerAnim.SetBool("ropeIdle", true);
					playerAnim.SetFloat("ropeVer", 0f);
					playerAnim.SetFloat("ropeHor", 0f);
				    leftMove = false;
				    rightMove = false;
            	}
            }
    	}

    	// Force is added only while the link's horizontal speed is between -2 and 2, which caps
    	// how fast swiping can swing the rope.
    	if(collidedChainRB.velocity.x > -2f) {
			if(collidedChainRB.velocity.x < 2f) {
    			collidedChainRB.AddForce((Vector2.right) * forceOnRope * swingForce);
    		}
    	}
    	
    }

    private void ClimbDown() {
		// Reads index + 1 without a bounds check; Movement calls this only while chainIndex <
		// Count - 3. If the next link's hinge is disabled, the player jumps off instead of
		// climbing onto it.
		HingeJoint2D nextChainCheck = chains[chainIndex+1].GetComponent<HingeJoint2D>();

		if(nextChainCheck && nextChainCheck.enabled == false) {
			StartCoroutine(Jump());
		} else {
			currentChain = collidedChain;
			collidedChain = chains[chainIndex+1];

			// Parenting to the new link makes the player follow it as the rope swings.
			playerTransform.parent = collidedChain;
			chainIndex++;

			SetDownMovement();
		}
	}

	private void SetDownMovement() {
		startTime = Time.time;
		// The distance is measured once at the start. As an example, links 0.4 apart at speedDown
		// 1.6 take 0.25 seconds to traverse.
		journeyLength = Vector3.Distance(currentChain.position, collidedChain.position);
		goDown = true;
	}

    private void MoveDown()
    {
        float distCovered = (Time.time - startTime) * speedDown;
    	float fractionOfJourney = distCovered / journeyLength;
    	if(isCurrFacingRight) {
        	playerTransform.position = Vector3.Lerp(new Vector3(currentChain.position.x-0.3f, currentChain.position.y, 
        		currentChain.position.z), new Vector3(collidedChain.position.x-0.3f, collidedChain.position.y, 
    				collidedChain.position.z), fractionOfJourney);
    	} else if(isCurrFacingRight == false) {
        	playerTransform.position = Vector3.Lerp(new Vector3(currentChain.position.x+0.3f, currentChain.position.y, 
        		currentChain.position.z), new Vector3(collidedChain.position.x+0.3f, collidedChain.position.y, 
    				collidedChain.position.z), fractionOfJourney);
    	}

        // The climb ends once the fraction reaches 1; Lerp clamps there, so the position is on the
        // target link.
        if(fractionOfJourney >= 1f) {
			goDown = false;
		}
    }

    private void ClimbUp() {
		// If the link above has a disabled hinge, the player simply stays on the current link.
		HingeJoint2D nextChainCheck = chains[chainIndex-1].GetComponent<HingeJoint2D>();
		if(nextChainCheck && nextChainCheck.enabled == false) {
			return;
		} else {
			currentChain = collidedChain;
			collidedChain = chains[chainIndex-1];

			playerTransform.parent = collidedChain;
			chainIndex--;

			SetUpMovement();
		}
	}

	private void SetUpMovement() {
		startTime = Time.time;
		// At speedUp 1.3, a 0.4-unit gap takes about 0.31 seconds, which is slower than climbing
		// down.
		journeyLength = Vector3.Distance(currentChain.position, collidedChain.position);
		goUp = true;
	}

    private void MoveUp() {
        float distCovered = (Time.time - startTime) * speedUp;
    	float fractionOfJourney = distCovered / journeyLength;
    	if(isCurrFacingRight) {
        	playerTransform.position = Vector3.Lerp(new Vector3(currentChain.position.x-0.3f, currentChain.position.y, 
        		currentChain.position.z), new Vector3(collidedChain.position.x-0.3f, collidedChain.position.y, 
    				collidedChain.position.z), fractionOfJourney);
    	} else if(isCurrFacingRight == false) {
        	playerTransform.position = Vector3.Lerp(new Vector3(currentChain.position.x+0.3f, currentChain.position.y, 
        		currentChain.position.z), new Vector3(collidedChain.position.x+0.3f, collidedChain.position.y, 
    				collidedChain.position.z), fractionOfJourney);
    	}

		// Lerp clamps at 1, so the player ends exactly on the target link.
		if(fractionOfJourney >= 1f) {
			goUp = false;
		}
    }
    
	private IEnumerator Jump() {
		oneJumpFalling = true;
		// Colliders stay off for 0.25 seconds so the player does not collide with the rope just
		// left.
		foreach(var col in colliders) {
			col.enabled = false;
		}

		// Range(0, 2) on ints yields 0 or 1, so ropeEnter needs at least two clips.
		randomSound = Random.Range(0, 2);
		AudioSource.PlayClipAtPoint(ropeEnter[randomSound], Camera.main.transform.position, 1f);				            		

		onRope = false;
		transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		playerAnim.SetBool("ropeIdle", false);
		playerAnim.SetFloat("ropeVer", 0f);
		playerAnim.SetFloat("ropeHor", 0f);

		rB.velocity = Vector2.zero;

		// A swipe toward the facing direction keeps the facing; a swipe against it flips the
		// player first. Either way the horizontal speed is ±5. With no swipe, the jump goes toward
		// the facing direction.
		if(isCurrFacingRight && swipeValueHorRope > 0) {
			rB.velocity = new Vector2(rB.velocity.x+5, jumpForce);
		} else if(isCurrFacingRight && swipeValueHorRope < 0) {
			playerMovement.Flip();

			rB.velocity = new Vector2(rB.velocity.x-5, jumpForce);
			// Seeds PlayerMovement's swipe origin to match the new facing after the flip.
			playerMovement.startPosLeft.x = Screen.width/2;
		} else if(isCurrFacingRight == false && swipeValueHorRope < 0) {
			rB.velocity = new Vector2(rB.velocity.x-5, jumpForce);
		} else if(isCurrFacingRight == false && swipeValueHorRope > 0) {
			playerMovement.Flip();

			rB.velocity = new Vector2(rB.velocity.x+5, jumpForce);
			playerMovement.startPosLeft.x = 0;
		} else if(isCurrFacingRight) {
			rB.velocity = new Vector2(rB.velocity.x+5, jumpForce);
		} else if(isCurrFacingRight == false) {
			rB.velocity = new Vector2(rB.velocity.x-5, jumpForce);
		}
		swipeValueHorRope = 0;
		playerAnim.SetBool("ropeJump", true);

		// Restores gravity after the grab set it to 0, and detaches the player from the link.
		rB.gravityScale = 2;
		playerTransform.parent = null;
		transform.position = new Vector3(transform.position.x, transform.position.y, -1.3f);

		yield return new WaitForSeconds(0.25f);

		foreach(var col in colliders) {
			col.enabled = true;
		}
		foreach(var col in deathColliders) {
			col.enabled = false;
		}

		// Polls once per frame. If OnCollisionEnter2D catches a rope mid-air (onRope becomes
		// true), the jump state resets and the coroutine ends without the landing logic.
		while(isGroundedRope == false) {
			if(onRope) {
				rB.velocity = Vector2.zero;
				playerAnim.SetBool("ground", isGroundedRope);
				playerAnim.SetBool("ropeJump", false);

				forceOnRope = 0;
		        swipeDistHorizontalRope = 0;
				swipeValueHorRope = 0;
				startPosLeft  = Vector2.zero;
				oneJumpFalling = false;
				oneJump = false;
				playerOnRope = false;
				fallTime = 0;

				yield break;
			}
			yield return null;
		}

		rB.velocity = Vector2.zero;
		jumpDust.transform.position = new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z);
		jumpDust.Play();
		AudioSource.PlayClipAtPoint(playerLand, Camera.main.transform.position, 0.6f);
		playerAnim.SetBool("ground", isGroundedRope);
		playerAnim.SetBool("ropeJump", false);
		oneJumpFalling = false;
		// Restores the camera's vertical offset to PlayerMovement's value.
		camera2DFollow.offset.y = playerMovement.cameraPosY;

		// A fall of at most 1.1 seconds is survived; after 0.4 seconds, the player's depth and
		// limb z are restored and PlayerMovement is re-enabled.
		if(fallTime <= 1.1f) {
			fallTime = 0;
			yield return new WaitForSeconds(.4f);

			transform.position = new Vector3(transform.position.x, transform.position.y, -1.3f);
			leftArm.localPosition = new Vector3(leftArm.localPosition.x, leftArm.localPosition.y, 0f);
			leftLeg.localPosition = new Vector3(leftLeg.localPosition.x, leftLeg.localPosition.y, 0f);
			playerMovement.enabled = true;

			// swipeDistHorizontalRope was already zeroed when the rope was grabbed or by the
			// finger-lift reset, so it is nonzero only if the left finger stayed down through the
			// jump; then finId1 hands that finger to PlayerMovement.
			if(swipeDistHorizontalRope != 0) {
				if(Input.touchCount > 0) {
					playerMovement.finId1 = finId1;
					playerMovement.finId2 = -1;
				} else {
					playerMovement.startTime = 0;
					playerMovement.startPosLeft = Vector2.zero;
					playerMovement.swipeDistHorizontal = 0;
					playerMovement.swipeValueHor = 0;
					playerMovement.finId1 = -1;
					playerMovement.finId2 = -1;
				}
			} else {
				playerMovement.startTime = 0;
				playerMovement.startPosLeft = Vector2.zero;
				playerMovement.swipeDistHorizontal = 0;
				playerMovement.swipeValueHor = 0;
				playerMovement.finId1 = -1;
				playerMovement.finId2 = -1;
			}								

	        forceOnRope = 0;
			swipeDistHorizontalRope = 0;
			swipeValueHorRope = 0;
			oneJump = false;
			playerOnRope = false;

			// The camera resumes following only if the player has not died.
			if(playerState.playerDeath == false) {
				camera2DFollow.followPlayer = true;
				camera2DFollow.onceStopFollow = false;
			}
		} else {
			// Falls longer than 1.1 seconds kill the player.
			fallTime = 0;
			playerState.PlayerIsDeath();
		}
	}

	private IEnumerator OnCollisionEnter2D(Collision2D coll) {
		// Only an airborne player can catch a rope, and only when the collider named ArmR2 makes
		// contact with a link tagged rope2D.
		if(playerMovement.isGrounded == false) {
			if(coll.gameObject.tag == "rope2D" && coll.otherCollider.gameObject.name == "ArmR2") {
				HingeJoint2D chainHinge = coll.gameObject.GetComponent<HingeJoint2D>();
				if(chainHinge && chainHinge.enabled == true) {
					playerAnim.SetBool("ropeIdle", true);

					if(enableRopeIns) {
						// The instructions run once; EnableRopeInstructions stores the PlayerPrefs
						// flag so later grabs skip them.
						if(PlayerPrefs.GetInt("Prefs_onceRopeIns") == 0) StartCoroutine(EnableRopeInstructions());
					}

					randomSound = Random.Range(0, 2);
					AudioSource.PlayClipAtPoint(ropeEnter[randomSound], Camera.main.transform.position, 1f);					
					onceRope = true;

					useLineRenderer = coll.gameObject.GetComponentInParent<UseLineRenderer>();				
					useLineRenderer.LeavesState();				
					// The camera stops following unless the rope's UseLineRenderer has
					// followCamera set.
					if(useLineRenderer.followCamera == false) camera2DFollow.followPlayer = false;

					// Moves the left arm and leg to z 0.1 while hanging; the landing path sets
					// them back to 0.
					leftArm.localPosition = new Vector3(leftArm.localPosition.x, leftArm.localPosition.y, 0.1f);
					leftLeg.localPosition = new Vector3(leftLeg.localPosition.x, leftLeg.localPosition.y, 0.1f);

					isCurrFacingRight = playerMovement.facingRight;

					playerMovement.startTime = 0;
					// PlayerMovement's touch state is cleared and the component is disabled, so
					// only this script reads input while the player is on the rope.
					playerMovement.finId1 = -2;
					playerMovement.finId2 = -2;

					playerMovement.swipeDistHorizontal = 0;
					playerMovement.swipeValueHor = 0;

					playerMovement.enabled = false;
				    rB.gravityScale = 0f;
					playerAnim.SetFloat("ropeVer", 0f);
					playerAnim.SetFloat("ropeHor", 0f);
					playerAnim.SetFloat("speed", 0f);
					// Disabling all colliders prevents further contacts while the player is
					// carried by the link.
					foreach(var col in colliders) {
						col.enabled = false;
					}
					
					Transform chainObj = coll.transform.parent;

					// The list holds the parent's children in hierarchy order, and IndexOf finds
					// where the grabbed link sits in it.
					chains = new List<Transform>();
					foreach(Transform chain in chainObj) {
						chains.Add(chain);
					}
					
					collidedChain = coll.transform;
					collidedChainRB = coll.gameObject.GetComponent<Rigidbody2D>();

					chainIndex = chains.IndexOf(collidedChain);
					
					playerTransform.parent = collidedChain;

					onRope = true;
					
					// forceOnRope may still hold ±0.05 from a swipe before the last jump, which
					// gives the new link 0.05 × 10000 = 500 units of force; otherwise it is 0.
					collidedChainRB.AddForce((Vector2.right) * forceOnRope * (swingForce*20));

					// Gives a sign of 1 or -1, which Movement applies each frame as the player's z
					// rotation.
					direction = Mathf.Sign(Vector3.Dot(-collidedChain.right, Vector3.up));
				}
			}
		}

		return null;
	}

	private IEnumerator EnableRopeInstructions() {
		// The flag is written before the waits, so the instructions do not repeat even if this
		// coroutine is interrupted.
		PlayerPrefs.SetInt("Prefs_onceRopeIns", 1);
		enableMovement = false;
		yield return new WaitForSeconds(1f);
		controlAnim.Play("RopeIns");
		yield return new WaitForSeconds(10f);
		enableMovement = true;
	}

    private void PlayerFalling() {
    	// Time accumulates from the jump until landing or a new grab.
    	fallTime += Time.deltaTime;
    }
}
