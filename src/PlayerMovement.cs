/*
 * Turns touches into player motion: a finger on the left half of the screen steers and a tap on
 * the right half jumps. Update samples two ground overlaps, then reads the touches, which store
 * finger ids in finId1 (movement) and finId2 (jump) and choose a speed and direction that
 * FixedUpdate applies. A jump runs as the JumpRun coroutine, which holds oneJumpRun while
 * airborne, lowers the camera offset and on landing either restores state or reports death, based
 * on the fallTime that Update accumulates. Footstep loops start once per gait, and every stop
 * clears their flags.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets._2D;

public class PlayerMovement : MonoBehaviour
{
    private PlayerDrag playerDrag;
    private PlayerRope playerRope;
    private PlayerState playerState;
    public Camera2DFollow camera2DFollow;
    private Rigidbody2D rb;
    public bool facingRight = true;
    public float swipeValueHor;
    private Vector3 flipScale;
    /// <summary>
    /// Horizontal swipe distance in screen pixels from startPosLeft: above 10 the player walks,
    /// above 50 it runs.
    /// </summary>
    private float walkSwipeDistX = 10;
    private float runSwipeDistX = 50;
    public float speedWalk = 2.6f;
    public float speedRun = 4.8f;
    /// <summary>
    /// Vertical velocity set when the jump impulse fires.
    /// </summary>
    private float jumpForceRun = 9f;
    public Vector2 startPosLeft;
    private Touch currTouch;
    /// <summary>
    /// -1 means no finger is held; finId1 is the left-half movement finger and finId2 the
    /// right-half jump finger.
    /// </summary>
    public int finId1 = -1;
    public int finId2 = -1;
    public float swipeDistHorizontal;
    private float swipeDistVertical;
    /// <summary>
    /// Chosen by TouchEvents and applied by FixedUpdate while playerIsMoving is set.
    /// </summary>
    private float speedMove;
    public bool isGrounded = true;
    private bool playerIsMoving;
    public Transform groundState;
    public Transform groundStateLimit;
    public Vector2 groundStateSize;
    public LayerMask groundLayer;
    private bool isOnGroundLimit;
    /// <summary>
    /// True from the start of JumpRun until the landing settles; it blocks walking and a second
    /// jump, and makes Update add to fallTime.
    /// </summary>
    public bool oneJumpRun;
    public bool objOnDragPos;
    public bool playerCanJump = true;
    public float cameraPosY;
    public Animator playerAnim;
    public float startTime;
    /// <summary>
    /// Set when NotGrounded starts and never cleared in this class, so Update starts that check
    /// only while it is false.
    /// </summary>
    public bool notGroundedOnce;
    public ParticleSystem jumpDust;
    /// <summary>
    /// Seconds counted since the jump began, including the coroutine's own waits; 1.68 or more at
    /// landing means death.
    /// </summary>
    public float fallTime;
    private float jumpOffsetCam;
    public bool firstTouch;
    public bool firstTouchJump;

    // Sounds
    [Header("SOUNDS")]
    public AudioClip playerRunning;
   
    public AudioClip playerWalking;
    
    public AudioClip playerStand;
   
    public AudioClip playerLand;
   
    private AudioSource playerSound;
    /// <summary>
    /// Keep MovePlayer from restarting the loop clip on every physics step.
    /// </summary>
    private bool oneSoundRun;
    private bool oneSoundWalk;

    public void Awake()
    {
        // All components are taken from this GameObject, so they must sit beside this script.
        playerDrag = GetComponent<PlayerDrag>();
        playerRope = GetComponent<PlayerRope>();
        playerState = GetComponent<PlayerState>();
        rb = GetComponent<Rigidbody2D>();
        playerSound = GetComponent<AudioSource>();
        flipScale = transform.localScale;
        // Movement and jump fingers are tracked at the same time.
        Input.multiTouchEnabled = true;       
    }

    private void Update ()
    {
        // Vertical capsule at groundState for the main ground test; the small circle below checks
        // the groundStateLimit point.
        isGrounded = Physics2D.OverlapCapsule(groundState.position, groundStateSize, 
            CapsuleDirection2D.Vertical, 0f, groundLayer);

        isOnGroundLimit = Physics2D.OverlapCircle(groundStateLimit.position, 0.1f, groundLayer);

        TouchEvents();

        // Only when not jumping, so walking off an edge tells PlayerState after a short grace
        // period.
        if (!isGrounded && !oneJumpRun && !notGroundedOnce)
        {  
           StartCoroutine(NotGrounded());
        }
        
        if (oneJumpRun)
        {
           PlayerFalling();
        }

        // Reaching the limit while steering silences animation and sound but leaves playerIsMoving
        // set.
        if (isOnGroundLimit && finId1 != -1)
        {
           PlayerOnTerrainLimit();
        }
    }

    private void FixedUpdate()
    {
       if (playerIsMoving)
       {
          MovePlayer(swipeValueHor, speedMove);
       }
    }

    /// <summary>
    /// Runs every frame and walks through each active touch; several checks below can apply to the
    /// same touch.
    /// </summary>
    private void TouchEvents()
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                currTouch = touch;             

                // A movement finger that slid onto the right half, with no jump finger down, stops
                // the player.
                if (currTouch.position.x > Screen.width / 2 && finId1 == currTouch.fingerId && finId2 == -1)
                {
                    StopPlayer();
                }

                if (currTouch.phase == TouchPhase.Began)
                {
                    // A new left-half touch claims movement only when no movement finger is held;
                    // its position anchors the swipe.
                    if (currTouch.position.x <= Screen.width / 2 && finId1 == -1)
                    {
                        finId1 = currTouch.fingerId;
                        startPosLeft = currTouch.position;
                    }
                }

                if (currTouch.phase == TouchPhase.Began)
                {
                    if (currTouch.position.x > Screen.width / 2 && finId2 == -1)
                    {
                        // The first jump touch clears the camera's playerOnLimit flag, once.
                        if (!firstTouchJump)
                        {
                            firstTouchJump = true;
                            camera2DFollow.playerOnLimit = false;
                        }
                        
                        finId2 = currTouch.fingerId; //Assigns sprint id to avoid conflict with movement
                        // The jump is skipped when the touch is over a UI element.
                        if (playerCanJump &&
                            !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(finId2))
                        {
                            finId2 = currTouch.fingerId; //Assigns sprint id to avoid conflict with movement
                            // A jump needs ground contact and no jump already running.
                            if (isGrounded && !oneJumpRun)
                            {
                                StartCoroutine(JumpRun());
                            }
                        }
                    }
                }

                if (currTouch.phase == TouchPhase.Moved || currTouch.phase == TouchPhase.Stationary) //Movement screen conditions
                {
                    // Only the stored movement finger drives the movement.
                    if (currTouch.position.x <= Screen.width / 2 && finId1 == currTouch.fingerId)
                    {
                        if (!firstTouch)
                        {
                            firstTouch = true;
                            camera2DFollow.playerOnLimit = false;
                        }
                        
                        if (!objOnDragPos && !oneJumpRun && isGrounded) //Move player if not on special action(dragging)
                        {                           
                            playerAnim.SetFloat("timer", startTime);

                            // Only the x difference counts. Example: start x 100, touch at 130
                            // gives distance 30 and sign +1, a walk right; touch at 40 gives 60
                            // and -1, a run left.
                            swipeDistHorizontal =
                                (new Vector3(currTouch.position.x, 0f, 0f) - new Vector3(startPosLeft.x, 0f, 0f)).magnitude;
                            swipeValueHor = Mathf.Sign(currTouch.position.x - startPosLeft.x);

                            // Walking without dragging needs a distance strictly between 10 and 50
                            // and the animator's ground flag.
                            if (swipeDistHorizontal > walkSwipeDistX && swipeDistHorizontal < runSwipeDistX
                                                                     && playerAnim.GetBool("ground") &&
                                                                     !playerDrag.isDragging)
                            {
                                speedMove = speedWalk;  
                                playerIsMoving = true;
                            }

                            // While dragging, any distance above 10 walks; running is never
                            // chosen.
                            if (swipeDistHorizontal > walkSwipeDistX || swipeDistHorizontal > runSwipeDistX)
                            {
                                if (playerAnim.GetBool("ground") && playerDrag.isDragging)
                                {
                                    speedMove = speedWalk;
                                    playerIsMoving = true;
                                }
                            }

                            // Once moving, shortening the swipe below 10 does not stop the player;
                            // only StopPlayer clears playerIsMoving.
                            if (swipeDistHorizontal > runSwipeDistX && playerAnim.GetBool("ground") && !playerDrag.isDragging)
                            {
                                speedMove = speedRun;
                                playerIsMoving = true;
                            }
                        }
                    }
                }

                // A jump finger that is held still releases finId2, so a later right-half touch
                // can jump again.
                if (touch.phase == TouchPhase.Stationary)
                {
                    if (touch.position.x > Screen.width / 2 && finId2 == touch.fingerId)
                    {
                        finId2 = -1;
                    }
                }

                // Lifting the movement finger stops the player; lifting the jump finger frees its
                // id.
                if (currTouch.phase == TouchPhase.Ended)
                {
                    if (currTouch.fingerId == finId1)
                    {
                        StopPlayer();
                    }
                    else if (currTouch.fingerId == finId2)
                    {
                        finId2 = -1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends walking or running: resets swipe data and animator values, plays the standing clip at
    /// the camera, and clears the sound flags so the next move restarts a loop. It also releases
    /// finId1.
    /// </summary>
    public void StopPlayer()
    {
        startTime = 0;
        finId1 = -1;
        swipeDistHorizontal = 0;
        swipeValueHor = 0;
        playerAnim.SetFloat("speed", 0f);
        playerAnim.SetFloat("timer", startTime);

        AudioSource.PlayClipAtPoint(playerStand, Camera.main.transform.position, 0.4f);
        playerSound.Stop();
        oneSoundRun = false;
        oneSoundWalk = false;
        
        playerIsMoving = false; //Stop player
    }
    
    /// <summary>
    /// Same reset as StopPlayer but keeps finId1, so a finger still held resumes movement on its
    /// next Moved or Stationary phase.
    /// </summary>
    public void StopPlayerAttack()
    {
        startTime = 0;
        swipeDistHorizontal = 0;
        swipeValueHor = 0;
        playerAnim.SetFloat("speed", 0f);
        playerAnim.SetFloat("timer", startTime);
        
        AudioSource.PlayClipAtPoint(playerStand, Camera.main.transform.position, 0.4f);
        playerSound.Stop();
        oneSoundRun = false;
        oneSoundWalk = false;
        
        playerIsMoving = false; //Stop player
    }

    /// <summary>
    /// s is the swipe sign and v the speed; exact float comparisons work because speedMove is
    /// copied from speedRun or speedWalk.
    /// </summary>
    private void MovePlayer(float s, float v)
    {
        // The footstep loop follows the speed: running or walking.
        if (v == speedRun && !oneJumpRun && !oneSoundRun)
        {
            playerSound.clip = playerRunning;
            playerSound.pitch = 0.9f;
            playerSound.volume = 1f;
            playerSound.Play();
            oneSoundRun = true;
        }
        else if (v == speedWalk && !oneSoundWalk)
        {
            playerSound.clip = playerWalking;
            playerSound.pitch = 1f;
            playerSound.volume = 0.8f;
            playerSound.Play();
            oneSoundWalk = true;
        }
        
        // Off moving objects the x velocity is set and y kept; on an object flagged onMovilObject
        // the transform is shifted by v units per second instead.
        if (s > 0)
        {
            if (!playerState.onMovilObject)
            {
                rb.velocity = new Vector2(v, rb.velocity.y);
            }
            else
            {
                transform.Translate(Vector2.right * v * Time.deltaTime);
            }

            // The animator's speed receives the swipe distance in pixels, not the body's velocity.
            playerAnim.SetFloat("speed", swipeDistHorizontal);
            // Flip whenever the movement direction and facing disagree.
            if (!facingRight)
            {
                Flip();
            }
        }
        else if (s < 0)
        {
            if (!playerState.onMovilObject)
            {
                rb.velocity = new Vector2(-v, rb.velocity.y);
            }
            else
            {
                transform.Translate(-Vector2.right * v * Time.deltaTime);
            }
            
            playerAnim.SetFloat("speed", swipeDistHorizontal);
            if (facingRight)
            {
                Flip();
            }
        }
    }

    /// <summary>
    /// Order: stop ground movement, lift the animator off the ground, wait, apply the impulse,
    /// lower the camera, then wait for landing or a rope grab.
    /// </summary>
    private IEnumerator JumpRun()
    {
        oneJumpRun = true;
        startTime = 0;
        swipeDistHorizontal = 0;
        swipeValueHor = 0;
        playerAnim.SetFloat("timer", startTime);
        
        AudioSource.PlayClipAtPoint(playerStand, Camera.main.transform.position, 0.4f);
        playerSound.Stop();
        oneSoundRun = false;
        oneSoundWalk = false;

        playerIsMoving = false; //Stop player

        // A bigger camera drop is used when PlayerState reports a high cliff.
        if (!playerState.playerOnCliffHigh)
            jumpOffsetCam = 1.1f;
        else
            jumpOffsetCam = 5.1f;

        AudioSource.PlayClipAtPoint(playerStand, Camera.main.transform.position, 0.5f);
        playerSound.Stop();
        oneSoundRun = false;
        oneSoundWalk = false;
        
        playerAnim.SetBool("ground", false);

        yield return new WaitForSeconds(0.3f); //Increases jump time

        // The impulse adds 5 to the x velocity toward the facing side and sets y to jumpForceRun.
        if (isGrounded) //Ground validation prevents the character from stopping (bug)
        {
            if (facingRight)
            {
                rb.velocity = new Vector2(rb.velocity.x + 5, jumpForceRun);
            }
            else
            {
                rb.velocity = new Vector2(rb.velocity.x - 5, jumpForceRun);
            }
        }

        // The current offset is saved so a survived landing can restore it.
        cameraPosY = camera2DFollow.offset.y;
        camera2DFollow.offset.y = cameraPosY - jumpOffsetCam;

        // Gives the body time to leave the ground before the landing loop tests isGrounded.
        yield return new WaitForSeconds(0.2f);

        // Checked once per frame; grabbing a rope ends the jump early and skips the landing branch
        // below.
        while (!isGrounded) //Stays while jump
        {
            if (playerRope.onRope)
            {
                oneJumpRun = false; 
                fallTime = 0f;
                break;
            }
            yield return null;
        }

        if (!playerRope.onRope) //Empty while when only catching rope (conflict with jump)
        {
            jumpDust.transform.position = new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z);

            jumpDust.Play();
            AudioSource.PlayClipAtPoint(playerLand, Camera.main.transform.position, 0.6f);
            rb.velocity = Vector2.zero;
            playerAnim.SetBool("ground", true);

            // Example: with 0.5 seconds of waits before the loop, an airborne phase longer than
            // about 1.18 seconds reaches 1.68 and counts as a fatal fall.
            if (fallTime < 1.68f)
            {
                // The camera returns to its saved offset only on a survived landing.
                camera2DFollow.offset.y = cameraPosY;

                yield return new WaitForSeconds(0.5f); //Increases jump time

                // Cleared after the 0.5-second pause, so movement stays blocked while landing.
                oneJumpRun = false;
                // If the movement finger is still held, it keeps its id so the movement checks pick
                // it back up after the landing.
                if (finId1 != -1)
                {
                    finId2 = -1;
                }
                else
                {
                    // No movement finger is held, so all swipe and animator state is reset.
                    finId1 = -1;
                    finId2 = -1;
                    startPosLeft = Vector2.zero;
                    startTime = 0;
                    swipeDistHorizontal = 0;
                    swipeValueHor = 0;
                    playerAnim.SetFloat("speed", 0f);
                    playerAnim.SetFloat("timer", startTime);
                }

                fallTime = 0f;
            }
            else
            {
                //Player is death
                oneJumpRun = false;
                fallTime = 0f;
                playerState.PlayerIsDeath();
            }
        }
    }

    /// <summary>
    /// Mirrors the sprite by negating the current x scale and mirrors the camera's x offset to the
    /// new facing side.
    /// </summary>
    public void Flip()
    {
        facingRight = !facingRight;
        flipScale = transform.localScale;
        flipScale.x *= -1;
        camera2DFollow.offset.x *= -1f;
        transform.localScale = flipScale;
    }

    /// <summary>
    /// Gives a 0.1-second grace before telling PlayerState the player has left the ground.
    /// </summary>
    private IEnumerator NotGrounded()
    {
        notGroundedOnce = true;

        yield return new WaitForSeconds(0.1f);
        if (!isGrounded)
        {
            playerState.PlayerNotGrounded();
        }
    }

    /// <summary>
    /// Called by Update every frame while oneJumpRun is set.
    /// </summary>
    private void PlayerFalling()
    {
        fallTime += Time.deltaTime;
    }

    /// <summary>
    /// playerIsMoving stays set, so the next FixedUpdate calls MovePlayer again, which rewrites the
    /// speed value and, with the flags cleared, restarts the footstep clip.
    /// </summary>
    private void PlayerOnTerrainLimit()
    {
        startTime = 0f;
        playerAnim.SetFloat("speed", 0f);
        playerAnim.SetFloat("timer", startTime);
        playerSound.Stop();
        oneSoundRun = false;
        oneSoundWalk = false;
    }
}
