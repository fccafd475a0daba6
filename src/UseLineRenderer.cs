using UnityEngine;

/// <summary>
/// Draws the rope with its LineRenderer through the positions of its links, the children of this
/// object, and plays the rope's leaves when the player grabs it.
/// </summary>
public class UseLineRenderer : MonoBehaviour
{
    [Header("=== CAMERA FOLLOWS THE PLAYER ON THIS ROPE ===")]
    public bool followCamera;

    [Header("=== LEAVES ===")]
    public ParticleSystem leaves;

    private LineRenderer lineRenderer;

    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    private void LateUpdate()
    {
        lineRenderer.positionCount = transform.childCount;
        for (int i = 0; i < transform.childCount; i++)
        {
            lineRenderer.SetPosition(i, transform.GetChild(i).position);
        }
    }

    public void LeavesState()
    {
        leaves.Play();
    }
}
