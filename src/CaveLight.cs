/*
 * Animates two sprites' colour back and forth between currAlpha and newAlpha, each instance with
 * its own random period.
 */
using UnityEngine;

public class CaveLight : MonoBehaviour
{
    public Color32 currAlpha;
    public Color32 newAlpha;
    public SpriteRenderer lightRay;
    public SpriteRenderer lightFlash;

    private float duration;

    private void Awake()
    {
        duration = Random.Range(2f, 4f);
    }

    private void Update()
    {
        LerpAlpha();
    }

    private void LerpAlpha()
    {
        // PingPong runs from 0 up to duration and back; e.g. duration 3 at time 4 gives 2, so lerp
        // is 0.67.
        float lerp = Mathf.PingPong(Time.time, duration) / duration;
        lightRay.color = Color32.Lerp(currAlpha, newAlpha, lerp);
        lightFlash.color = Color32.Lerp(currAlpha, newAlpha, lerp);
    }
}
