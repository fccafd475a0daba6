/*
 * Dims the attached Light linearly to zero over life seconds and, with killAfterLife, destroys the
 * object once it is dark; without a Light it logs a message and does nothing.
 */
using UnityEngine;

namespace MagicArsenal
{
    public class MagicLightFade : MonoBehaviour
    {
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;
        private Light li;
        private float initIntensity;
		
        void Start()
        {
            if (gameObject.GetComponent<Light>())
            {
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
            {
                print("No light object found on " + gameObject.name);
            }
        }
		
        void Update()
        {
            if (gameObject.GetComponent<Light>())
            {
                // Each frame removes the share of the starting intensity matching elapsed time;
                // e.g. intensity 2 with life 0.2 drops 10 per second.
                li.intensity -= initIntensity * (Time.deltaTime / life);
                if (killAfterLife && li.intensity <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
