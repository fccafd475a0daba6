/*
 * Spawns a flight effect when created, reacts to its first collision by spawning an impact effect
 * and acting on the struck object, and otherwise removes itself after two seconds. Targets are
 * picked by tag, and enemies further by exact GameObject name. Both end paths detach trail
 * children so they fade out for a few seconds after the projectile is gone.
 */
using System.Collections;
using UnityEngine;

public class PlayerProjectile : MonoBehaviour
{
    private PlantController plantController;
    private FrogController frogController;
    private TurtleController turtleController;
    private InsectController insectController;
    //SOUNDS
    private AudioSource projectileSound;
    private AudioSource impactSound;
    
    public GameObject impactParticle;
    public GameObject projectileParticle;
    public GameObject[] trailParticles;
    [HideInInspector] public Vector3 impactNormal;

    /// <summary>
    /// Ensures only the first contact is handled.
    /// </summary>
    private bool hasCollided;
    private GameObject impactParticleObj;

    private void Start()
    {
        // The flight effect is parented to the projectile so it follows it, and its sound gets a
        // random pitch from 0.8 to 1.2.
        impactParticleObj = Instantiate(projectileParticle, transform.position, transform.rotation);
        projectileSound = impactParticleObj.GetComponent<AudioSource>();
        projectileSound.pitch = Random.Range(0.8f, 1.2f);
        projectileSound.Play();

        impactParticleObj.transform.parent = transform;

        // Lifetime when nothing is hit.
        StartCoroutine(DestroyProjectile());
    }

    void OnCollisionEnter2D(Collision2D hit)
    {
        if (!hasCollided)
        {
            hasCollided = true;
            // The field now holds the spawned instance instead of the prefab; hasCollided keeps
            // this from running twice.
            impactParticle = Instantiate(impactParticle, transform.position,
                Quaternion.FromToRotation(Vector3.up, impactNormal));
            impactSound = impactParticle.GetComponent<AudioSource>();
            impactSound.pitch = Random.Range(0.9f, 1f);
            impactSound.Play();

            if (hit.gameObject.CompareTag("PlantEnemie"))
            {
                plantController = hit.gameObject.GetComponent<PlantController>();
                plantController.SleepPlant();
            }
            else if (hit.gameObject.CompareTag("Enemie"))
            {
                // Enemies are matched by exact object name; the turtle is moved rather than put to
                // sleep.
                if (hit.gameObject.name == "Frog")
                {
                    frogController = hit.gameObject.GetComponent<FrogController>();
                    frogController.SleepFrog();
                }
                
                else if (hit.gameObject.name == "Master_Insect")
                {
                    insectController = hit.gameObject.GetComponent<InsectController>();
                    insectController.SleepInsect();
                }

                else if (hit.gameObject.name == "Turtle")
                {
                    turtleController = hit.gameObject.GetComponent<TurtleController>();
                    turtleController.MoveTurtle();
                }
            }
            
            else if (hit.gameObject.CompareTag("Rock"))
            {
                // The rock's Animator and AudioSource are looked up from its parent, and its
                // collider is disabled so it cannot be hit again.
                hit.gameObject.GetComponentInParent<Animator>().SetTrigger("fall");
                hit.gameObject.GetComponentInParent<AudioSource>().Play();
                hit.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            }

            foreach (var trail in trailParticles)
            {
                // Each trail is found by path under the flight effect using the prefab's name,
                // then unparented so destroying the projectile leaves it to fade for 3 seconds.
                GameObject curTrail = transform.Find(impactParticleObj.name + "/" + trail.name).gameObject;
                curTrail.transform.parent = null;
                Destroy(curTrail, 3f);
            }

            Destroy(impactParticleObj, 3f);
            Destroy(impactParticle, 5f);
            // Destroy takes effect at the end of the frame, so the loop below still runs.
            Destroy(gameObject);

            ParticleSystem[] trails = GetComponentsInChildren<ParticleSystem>();
            //Component at index 0 is that of the parent i.e. this object (if you want to include it)
            for (int i = 1; i < trails.Length; i++)
            {
                ParticleSystem trail = trails[i];

                if (trail.gameObject.name.Contains("Trail"))
                {
                    trail.transform.SetParent(null);
                    Destroy(trail.gameObject, 2f);
                }
            }
        }
    }

    /// <summary>
    /// A coroutine stops when its object is destroyed, so this runs to the end only when nothing
    /// was hit within 2 seconds.
    /// </summary>
    private IEnumerator DestroyProjectile()
    {
        yield return new WaitForSeconds(2f);
        
        foreach (var trail in trailParticles)
        {
            GameObject curTrail = transform.Find(impactParticleObj.name + "/" + trail.name).gameObject;
            curTrail.transform.parent = null;
            Destroy(curTrail, 3f);
        }

        Destroy(impactParticleObj, 3f);
        Destroy(gameObject);

        ParticleSystem[] trails = GetComponentsInChildren<ParticleSystem>();
        //Component at index 0 is that of the parent i.e. this object (if you want to include it)
        for (int i = 1; i < trails.Length; i++)
        {
            ParticleSystem trail = trails[i];

            if (trail.gameObject.name.Contains("Trail"))
            {
                trail.transform.SetParent(null);
                Destroy(trail.gameObject, 2f);
            }
        }
    }
}
