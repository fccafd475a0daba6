/*
 * Handles a thrown plant projectile: on spawn it attaches a travel particle effect as a child. On
 * its first collision with anything not tagged PlantEnemie, it spawns an impact effect, kills the
 * player if hit, and detaches the trail effects so they fade out after the projectile is gone.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;

public class PlantProjectile : MonoBehaviour
{
	PlayerState playerState;
	public GameObject impactParticle;
	public GameObject projectileParticle;
	public GameObject[] trailParticles;
	[HideInInspector] public Vector3 impactNormal; //Used to rotate impactparticle.
	bool hasCollided;

	private void Start()
	{
		playerState = GameObject.Find("Player").GetComponent<PlayerState>();
		projectileParticle = Instantiate(projectileParticle, transform.position, transform.rotation);
		projectileParticle.transform.parent = transform;
	}
	void OnCollisionEnter2D(Collision2D hit)
	{
		// hasCollided makes the impact handling run only once, even if several contacts arrive.
		if(hasCollided == false)
		{
			if(hit.gameObject.CompareTag("PlantEnemie") == false)
			{
				hasCollided = true;

				//Instatiate particle on collision
				impactParticle = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal));

				//Killing player
				if (hit.gameObject.CompareTag("Player"))
				{
					playerState.PlayerIsDeath();
				}

				foreach (GameObject trail in trailParticles)
				{
					GameObject curTrail = transform.Find(projectileParticle.name + "/" + trail.name).gameObject;
					curTrail.transform.parent = null;
					Destroy(curTrail, 3f);
				}

				Destroy(projectileParticle, 3f);
				Destroy(impactParticle, 5f);
				// Destroy is deferred to the end of the frame, so the child lookup below still
				// finds the trails.
				Destroy(gameObject);
				ParticleSystem[] trails = GetComponentsInChildren<ParticleSystem>();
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
	}
}
