/*
 * Moves a platform between bottomPos and topPos: SetGoing or SetReturn records the start time,
 * start point, target and distance and starts looping sounds[0], then raising leaverOn or
 * leaverOff lets Update step it every frame until it is within 0.1 units vertically, where it
 * switches to a one-shot sounds[1]. A player entering the trigger is parented to the platform so
 * it rides along.
 */
using UnityEngine;

public class ElevatorController : MonoBehaviour
{
    [Header("=== ELEVATOR MOVEMENT VALUES ===")]
    public float speed;
    private float startTime;
    float journeyLength;
    Vector3 finalPosition;
    Vector3 startPosition;
    private bool once;
    /// <summary>
    /// Movement reads the values the matching Set call stored, so that call comes before raising
    /// the flag.
    /// </summary>
    public bool leaverOn;
    public bool leaverOff;
    public Transform bottomPos;
    public Transform topPos;
    public Transform pulley;
    public Renderer ropeLeft;
    public Renderer ropeRight;
    public AudioClip[] sounds;
    private AudioSource elevatorSound;

    [Header("=== ELEVATOR DOWN / UP ===")]
    public int pressNumDir;

    private void Awake()
    {
        elevatorSound = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (leaverOn) // ELEVATOR UP
        {
            MovementGoing();
        }
        if (leaverOff) // ELEVATOR DOWN
        {
            MovementReturn();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // once blocks re-parenting on repeated enters until the player exits.
        if (collision.CompareTag("Player") && !once)
        {
            EnableChildPlayer(collision);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            DisableChildPlayer(collision);
        }
    }

    public void SetGoing()
    {
        startTime = Time.time;
        startPosition = transform.position;
        finalPosition = topPos.position;
        journeyLength = Vector3.Distance(startPosition, finalPosition);
        elevatorSound.loop = true;
        elevatorSound.clip = sounds[0];
        elevatorSound.Play();
    }
    public void SetReturn()
    {
        startTime = Time.time;
        startPosition = transform.position;
        finalPosition = bottomPos.position;
        journeyLength = Vector3.Distance(startPosition, finalPosition);
        elevatorSound.loop = true;
        elevatorSound.clip = sounds[0];
        elevatorSound.Play();
    }

    void MovementGoing()
    {
        // The fraction grows with elapsed time; e.g. speed 2 over a 4-unit journey gives 0.5 after
        // 1 s and 1 after 2 s. Lerping from the current position rather than startPosition closes
        // a share of the remaining gap each frame.
        float distCovered = (Time.time - startTime) * speed;
        float fractionOfJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(transform.position, finalPosition, fractionOfJourney);
        pulley.Rotate(-Vector3.forward * 5f);
        // Time.time % 1 keeps each offset within one texture repeat; opposite signs scroll the two
        // ropes in opposite directions, while the pulley turns 5 degrees each frame.
        ropeLeft.material.mainTextureOffset = new Vector2(0, Time.time * -1f % 1f);
        ropeRight.material.mainTextureOffset = new Vector2(0, Time.time * 1f % 1f);
        if (transform.position.y >= finalPosition.y -0.1f)
        {
            leaverOn = false;
            elevatorSound.Stop();
            elevatorSound.loop = false;
            elevatorSound.clip = sounds[1];
            elevatorSound.Play();
        }
    }

    void MovementReturn()
    {
        float distCovered = (Time.time - startTime) * speed;
        float fractionOfJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(transform.position, finalPosition, fractionOfJourney);
        pulley.Rotate(Vector3.forward * 5f);
        ropeLeft.material.mainTextureOffset = new Vector2(0, Time.time * 1f % 1f);
        ropeRight.material.mainTextureOffset = new Vector2(0, Time.time * -1f % 1f);
        if (transform.position.y <= finalPosition.y + 0.1f)
        {
            leaverOff = false;
            elevatorSound.Stop();
            elevatorSound.loop = false;
            elevatorSound.clip = sounds[1];
            elevatorSound.Play();
        }
    }

    void EnableChildPlayer(Collider2D coll)
    {
        once = true;
        coll.transform.parent = this.transform;
    }
    void DisableChildPlayer(Collider2D coll)
    {
        once = false;
        // Exiting detaches the player to the scene root and clears once.
        coll.transform.parent = null;
    }
}
