using System.Collections;
using UnityEngine;

/// <summary>
/// The player's state: death, a fall from an edge, the object being dragged, riding a floating
/// object, standing on a high cliff and reaching the goal.
/// </summary>
public class PlayerState : MonoBehaviour
{
    [Header("=== SCENE ===")]
    public SceneHandler sceneHandler;

    public bool playerDeath;
    public bool onMovilObject;
    public bool playerOnCliffHigh;

    private PlayerMovement playerMovement;
    private GameObject currentObject;
    private bool onGoal;

    private void Awake()
    {
        playerMovement = GetComponent<PlayerMovement>();
    }

    public void PlayerIsDeath()
    {
        // Only the first call counts; the scene reloads once.
        if (!playerDeath)
        {
            playerDeath = true;
            playerMovement.StopPlayer();
            playerMovement.enabled = false;
            if (currentObject != null)
            {
                currentObject.GetComponent<ObjectMovil>().ReleaseObject();
            }
            StartCoroutine(SceneFailedDelay());
        }
    }

    IEnumerator SceneFailedDelay()
    {
        yield return new WaitForSeconds(2f);
        sceneHandler.SceneFailed();
    }

    /// <summary>
    /// The player went off an edge without jumping: "ground" stays false until the player lands,
    /// then notGroundedOnce is cleared so that the next fall is reported too.
    /// </summary>
    public void PlayerNotGrounded()
    {
        StartCoroutine(WaitForGround());
    }

    IEnumerator WaitForGround()
    {
        playerMovement.playerAnim.SetBool("ground", false);
        while (!playerMovement.isGrounded)
        {
            yield return null;
        }
        playerMovement.playerAnim.SetBool("ground", true);
        playerMovement.notGroundedOnce = false;
    }

    public void EnableCurrenObject(GameObject obj)
    {
        currentObject = obj;
    }

    public void DisableCurrenObject()
    {
        currentObject = null;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A floating object carries the player, as moving platforms do.
        if (collision.CompareTag("ObjectMovil"))
        {
            onMovilObject = true;
            transform.parent = collision.transform;
        }
        else if (collision.CompareTag("CliffHigh"))
        {
            playerOnCliffHigh = true;
        }
        else if (collision.CompareTag("Goal") && !playerDeath && !onGoal)
        {
            onGoal = true;
            collision.GetComponent<GoalMain>().PlayerOnGoal();
            playerMovement.StopPlayer();
            playerMovement.enabled = false;
            StartCoroutine(SceneCompletedDelay());
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("ObjectMovil"))
        {
            onMovilObject = false;
            transform.parent = null;
        }
        else if (collision.CompareTag("CliffHigh"))
        {
            playerOnCliffHigh = false;
        }
    }

    IEnumerator SceneCompletedDelay()
    {
        // Waits for GoalMain's finish: 1.2 s and the ambience fading out.
        yield return new WaitForSeconds(3f);
        sceneHandler.SceneCompleted();
    }
}
