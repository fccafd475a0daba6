/*
 * Plays the tree's awake animation while the player's animator speed exceeds 60. A Player trigger
 * at that speed plays its sound at a random pitch.
 */
using UnityEngine;

public class TreeState : MonoBehaviour
{
    public PlayerMovement playerMovement;
    private Animator treeAnim;
    private AudioSource treeSound;
    private float randomPitch;

    private void Awake()
    {
        treeAnim = GetComponent<Animator>();
        treeSound = GetComponent<AudioSource>();
    }

    private void Update()
    {
        TreeAnimation();
    }

    private void TreeAnimation()
    {
        // Re-evaluated every frame, so the tree falls back when speed drops to 60 or below.
        if (playerMovement.playerAnim.GetFloat("speed") > 60)
        {
            treeAnim.SetBool("awake", true);
        }
        else
        {
            treeAnim.SetBool("awake", false);
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && playerMovement.playerAnim.GetFloat("speed") > 60)
        {
            //PLAY SOUND
            randomPitch = Random.Range(0.8f, 1.0f);
            treeSound.pitch = randomPitch;
            treeSound.Play();
        }
    }
}
