/*
 * MoveTurtle starts a one-shot sequence. After timed waits it triggers wake-up, plays the first
 * sound, triggers move, then records start, target and distance. Update then eases the turtle
 * toward rightPos each frame until it is within 0.1 on x, firing the idle animation and second
 * sound once within 1.0. Rocks named MO Rock lose their colliders on contact.
 */
using System.Collections;
using UnityEngine;

public class TurtleController : MonoBehaviour
{
    public PlayerMovement playerMovement;

    //TURTLE RIGIDBODY
    private Rigidbody2D rb;

    //TURTLE AUDIO SOURCE
    private AudioSource turtleAudio;

    //ANIMATOR
    private Animator anim;

    [Header("=== TURTLE MOVEMENT VALUES ===")]
    public float speed;
    public bool isMoving;

    //MOVEMENT LENGTH
    private float startTime;
    private float journeyLength;
    private Vector3 finalPosition;
    private Vector3 startPosition;

    //if is on std position
    private bool onPosition;
    private bool onceAnimSleep;

    //used for coroutine, because it must be executed once
    private bool once;

    //if turtle is moving forward
    public bool goingTurtle;

    //TURTLE POSITIONS
    public Transform leftPos;
    public Transform rightPos;

    //TURTLE SOUNDS CLIPS
    public AudioClip[] sounds;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        turtleAudio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (goingTurtle)
        {
            MovementGoing();
        }
    }

    //SET ANIMATIONS AND SETS OPERATIONS
    public void MoveTurtle()
    {
        // once is set at the coroutine's start and onPosition on arrival, so later calls do
        // nothing.
        if (!onPosition && !once)
        {            
            StartCoroutine(SetGoing());
        }
    }

    //MATCH ANIMATIONS AND SOUNDS EVENTS
    IEnumerator SetGoing()
    {
        once = true;

        // Delays total 2.4 s before motion: 0.2 s, then 1 s after wakeUp, then 1.2 s after the
        // first sound.
        yield return new WaitForSeconds(0.2f);

        isMoving = true;

        anim.SetTrigger("wakeUp");

        yield return new WaitForSeconds(1.0f);

        turtleAudio.pitch = Random.Range(1.0f,1.2f);
        // sounds needs at least two clips: index 0 here, 1 on arrival.
        turtleAudio.clip = sounds[0];
        turtleAudio.Play();

        yield return new WaitForSeconds(1.2f);

        //IS READY TO MOVE
        anim.SetTrigger("move");

        //RESULT VALUES
        startTime = Time.time;
        startPosition = transform.position;
        finalPosition = rightPos.position;
        journeyLength = Vector3.Distance(startPosition, finalPosition);

        //IS READY TO MOVE
        goingTurtle = true;
    }

    //LERP MOVEMENT
    private void MovementGoing()
    {
        float distCovered = (Time.time - startTime) * speed;
        // Lerp's t grows with time and is applied to the current position, so motion eases faster
        // than linear. A t at or above 1 lands exactly on finalPosition; with speed 2 and length
        // 10, t is 0.2 after 1 s.
        float fracJourney = distCovered / journeyLength;

        transform.position = Vector3.Lerp(transform.position, finalPosition, fracJourney);

        // Only x is checked, which assumes rightPos lies to the right of the start.
        if (transform.position.x >= finalPosition.x - 0.1f)
        {
            goingTurtle = false;
            onPosition = true;
        }
        else if (transform.position.x >= finalPosition.x - 1.0f && !onceAnimSleep)
        {
            onceAnimSleep = true;
            anim.SetTrigger("moveIdle");
            turtleAudio.pitch = Random.Range(1.0f, 1.2f);
            turtleAudio.clip = sounds[1];
            turtleAudio.Play();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name == "MO Rock")
        {
            collision.GetComponent<Collider2D>().enabled = false;
            collision.GetComponentInChildren<Collider2D>().enabled = false;
        }
    }
}
