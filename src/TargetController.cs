/*
 * Each frame, scans new touches. While the player is grounded and no target is already pressed, it
 * forwards a touch landing on this object's collider to playerInteraction.TargetIsPressed, with
 * the world touch point and this object's position.
 */
using UnityEngine;

public class TargetController : MonoBehaviour
{
    public PlayerInteraction playerInteraction;
    public PlayerMovement playerMovement;

    private Collider2D objectColl;

    //if the player has touched on place without pressing for any reason
    private bool playerOnPos;

    private void Awake()
    {
        objectColl = GetComponent<Collider2D>();
    }

    //CALL TOUCH EVENTS
    private void Update()
	{
		TouchEvents();
	}

	private void TouchEvents()
	{
		Touch[] touches = Input.touches;

		for (var i = 0; i < Input.touchCount; i++)
		{
			if (touches[i].phase == TouchPhase.Began && !playerInteraction.targetPressed && playerMovement.isGrounded)
			{
				Vector3 touchPos = Camera.main.ScreenToWorldPoint(touches[i].position);

				Vector2 touchPos2D = new Vector2(touchPos.x, touchPos.y);
				// OverlapPoint tests a 2D point, so the camera's z is dropped.
				bool fingerOn = objectColl.OverlapPoint(touchPos2D);
				if (fingerOn)
				{
					Vector2 finger = Camera.main.ScreenToWorldPoint(touches[i].position);
					playerInteraction.TargetIsPressed(finger, transform.position, touches[i]);
				}
			}
		}
	}        
}
