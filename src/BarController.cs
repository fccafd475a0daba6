/*
 * Empties a status bar for ten seconds: StatusBarDelay starts a coroutine that clears barLoaded,
 * stops the particle and fires the "emptyBar" trigger, then refills only if the player has not
 * died.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BarController : MonoBehaviour
{
    public bool barLoaded = true;
    public PlayerState playerState;
    public Animator barAnim;
    public ParticleSystem barParticle;

    public void StatusBarDelay()
    {
        StartCoroutine(StatusBar());
    }

    IEnumerator StatusBar()
    {
        barLoaded = false;
        barParticle.Stop();
        barAnim.SetTrigger("emptyBar");
        yield return new WaitForSeconds(10f);
        if (!playerState.playerDeath)
        {
            barParticle.Play();
            barLoaded = true;
        }
    }
}
