/*
 * Moves the object away from its start position by the player's offset from reference, scaled by
 * move and clamped to length limit.
 */
using UnityEngine;

public class TreeFollow : MonoBehaviour
{
    public Transform player;
    public Transform reference;
    public float move;

    public float limit;

    private Vector3 origin;

    void Start()
    {
        origin = transform.position;
    }

    void Update()
    {
        Follow();
    }

    void Follow()
    {
        Vector3 playerPos = player.position;
        // Player z is ignored; reference's z still counts.
        playerPos.z = 0;

        Vector3 offset = (playerPos - reference.position) * move;
        offset = Vector3.ClampMagnitude(offset, limit);

        transform.position = origin + offset;
    }
}
