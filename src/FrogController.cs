/*
 * Drives a hopping frog: each movement run resets it to its first-enable position facing positive
 * x with thrustX -40, waits a random start delay, then jumps jumpNum times with a sound and an
 * impulse before Flip reverses facing and thrust. SleepFrog halts jumping, cuts player contact and
 * starts WakeUpFrog, which restores contact after 5.5 s and sets a 1–3 s delay used before the
 * next jump. Instruction frogs skip the start on enable and begin through
 * EnableFrogAfterInstructionsDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrogController : MonoBehaviour
{
    private Rigidbody2D rb;
    public Animator anim;
    private Collider2D detectColl;
    public Collider2D playerColl;
    public Collider2D impactColl;
    public bool isSleeping;

    [Header("===THRUST===")]
    public float thrustX;
    public float thrustY;

    [Header("===JUMP CONFIG===")]
    public int jumpNum;
    private int currJump;
    private float nextJump;
    private float startJump;

    [Header("===IS INSTRUCTION FROG===")]
    public bool isInstFrog;

    private AudioSource sound;
    private float randomPitch;
    private float timeToWakeUp;
    private float nextJumpMin = 0.6f;
    private float nextJumpMax = 1.5f;

    private bool setStartPosOnce;
    private Vector3 startPosToEnable;

    public void Awake()
    {
        detectColl = GetComponent<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        sound = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // The start position is captured only on the first enable, so every later movement run
        // returns the frog to that spot.
        if (!setStartPosOnce)
        {
            setStartPosOnce = true;
            startPosToEnable = transform.position;
        }

        if (!isInstFrog)
        {
            startJump = Random.Range(0f, 5f);
            StartCoroutine(EnableMovement());
        }
    }

    IEnumerator EnableMovement()
    {
        transform.position = startPosToEnable;
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        thrustX = -40;
        currJump = 0;
        yield return new WaitForSeconds(startJump);
        while (true)
        {
            if (currJump < jumpNum  && !isSleeping )
            {
                // timeToWakeUp is 0 except just after waking, and is cleared again once the next
                // jump completes.
                yield return new WaitForSeconds(timeToWakeUp);
                anim.SetBool("jump", true);
                yield return new WaitForSeconds(0.65f);
                // Sleep can begin during the 0.65 s wind-up; then the jump is skipped and currJump
                // is unchanged.
                if (!isSleeping)
                {
                    randomPitch = Random.Range(0.8f, 1.1f);
                    sound.pitch = randomPitch;
                    sound.Play();
                    rb.AddForce(new Vector2(thrustX, thrustY), ForceMode2D.Impulse);
                    nextJump = Random.Range(nextJumpMin, nextJumpMax);
                    yield return new WaitForSeconds(0.5f);
                    anim.SetBool("jump", false);
                    currJump++;
                    timeToWakeUp = 0;
                }
                yield return new WaitForSeconds(nextJump);
            }
            // While asleep neither branch yields, so the 1 s wait below keeps the loop from
            // running without pause.
            if (currJump == jumpNum & !isSleeping)
            {
                Flip();
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Mirrors the sprite and thrust and restarts the jump count; e.g. scale x 1 and thrustX -40
    /// become -1 and 40.
    /// </summary>
    public void Flip()
    {
        currJump = 0;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        thrustX *= -1;
        transform.localScale = scale;
    }

    public void SleepFrog()
    {
        if (!isSleeping)
        {
            isSleeping = true;
            detectColl.enabled = false;
            // Both the frog's own collider and impactColl ignore playerColl while asleep.
            Physics2D.IgnoreCollision(detectColl, playerColl, true);
            Physics2D.IgnoreCollision(impactColl, playerColl, true);
            anim.SetBool("jump", false);
            anim.SetTrigger("sleep");
            StartCoroutine(WakeUpFrog());
        }
    }

    IEnumerator WakeUpFrog()
    {
        yield return new WaitForSeconds(3f);
        anim.SetBool("jump", false);
        anim.SetTrigger("wakeUp");
        yield return new WaitForSeconds(2f);
        detectColl.enabled = true;
        Physics2D.IgnoreCollision(detectColl, playerColl, false);
        Physics2D.IgnoreCollision(impactColl, playerColl, false);
        yield return new WaitForSeconds(0.5f);
        isSleeping = false;
        timeToWakeUp = Random.Range(1f, 3f);
    }

    public void EnableFrogAfterInstructionsDelay()
    {
        StartCoroutine(EnableFrogAfterInstructions());
    }
    IEnumerator EnableFrogAfterInstructions()
    {
        yield return new WaitForSeconds(3f);
        startJump = Random.Range(0f, 3f);
        StartCoroutine(EnableMovement());
    }
}
