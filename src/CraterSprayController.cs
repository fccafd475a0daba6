/*
 * Runs an endless spray cycle on the attached Animator once enabled: after a random 1–6 s wait it
 * triggers "sprayOn" with a sound, holds for 8 s, triggers "sprayOff", then rests 8–12 s before
 * repeating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraterSprayController : MonoBehaviour
{
    public AudioSource craterSpraySound;

    private Animator sprayAnim;
    private float randomPitch;
    private float nextEruption;

    private void OnEnable()
    {
        sprayAnim = GetComponent<Animator>();
        StartCoroutine(EnableEruption());
    }

    IEnumerator EnableEruption()
    {
        nextEruption = Random.Range(1f, 6f);
        yield return new WaitForSeconds(nextEruption);
        while (true)
        {
            sprayAnim.SetTrigger("sprayOn");
            // Pitch is drawn from 0.8–1 each time, so repeated eruptions vary in pitch.
            randomPitch = Random.Range(0.8f, 1f);
            craterSpraySound.pitch = randomPitch;
            craterSpraySound.Play();
            yield return new WaitForSeconds(8f);
            sprayAnim.SetTrigger("sprayOff");
            nextEruption = Random.Range(8f, 12f);
            yield return new WaitForSeconds(nextEruption);
        }
    }
}
