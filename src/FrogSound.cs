/*
 * Plays frog calls at random: after a first 1–3 s wait, every 1–4 s it loads one of the first two
 * clips at pitch 0.7–1 and plays it unless the linked FrogController is asleep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrogSound : MonoBehaviour
{
    public FrogController frogMovement;
    public AudioClip[] frogSound;

    private AudioSource sound;
    private int randSound;
    private float nextSound;

    private float randomPitch;

    private void Start()
    {
        sound = GetComponent<AudioSource>();
        StartCoroutine(EnableSound());
    }

    IEnumerator EnableSound()
    {
        nextSound = Random.Range(1f, 3f);
        yield return new WaitForSeconds(nextSound);
        while (true)
        {
            nextSound = Random.Range(1f, 4f);
            // Integer Random.Range excludes its upper bound, so randSound is 0 or 1 and frogSound
            // needs at least two clips.
            randSound = Random.Range(0, 2);
            randomPitch = Random.Range(0.7f, 1f);
            sound.clip = frogSound[randSound];
            sound.pitch = randomPitch;
            yield return new WaitForSeconds(nextSound);
            if (!frogMovement.isSleeping)
            {
                sound.Play();
            }
        }
    }
}
