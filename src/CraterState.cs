/*
 * Cycles a crater eruption forever once enabled: particle eruption[0] plays as a 2.5 s lead-in,
 * then a random-pitched sound, eruption[1] and the BoxCollider2D come on together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraterState : MonoBehaviour
{
    public ParticleSystem[] eruption;

    private BoxCollider2D coll;
    private AudioSource craterSound;

    private float randomPitch;
    private float nextEruption;

    private void OnEnable()
    {
        coll = GetComponent<BoxCollider2D>();
        craterSound = GetComponent<AudioSource>();
        StartCoroutine(EnableEruption());
    }

    IEnumerator EnableEruption()
    {
        nextEruption = Random.Range(1f, 6f);
        yield return new WaitForSeconds(nextEruption);
        while (true)
        {
            // eruption needs at least two entries, since indexes 0 and 1 are both used.
            eruption[0].Play();
            yield return new WaitForSeconds(2.5f);
            randomPitch = Random.Range(0.8f, 1f);
            craterSound.pitch = randomPitch;
            craterSound.Play();
            eruption[1].Play();
            // The collider stays on for only 0.5 s per cycle, and each cycle after the first 1–6 s
            // wait lasts 2.5 + 0.5 + 0.1–0.6, so 3.1–3.6 s.
            coll.enabled = true;
            yield return new WaitForSeconds(0.5f);
            coll.enabled = false;
            nextEruption = Random.Range(0.1f, 0.6f);
            yield return new WaitForSeconds(nextEruption);
        }
    }
}
