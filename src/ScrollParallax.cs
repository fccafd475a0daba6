/*
 * Builds an endless side-scrolling background. Each frame moves this object by the camera's x
 * delta times parallaxSpeed, then recycles tiles. When the camera comes within viewZone of the
 * leftmost or rightmost layers_one tile, the opposite-end tile of all three arrays moves one
 * backgroundSize beyond it and the indices rotate. The three arrays are indexed together, so each
 * needs at least layers_one's length.
 */
using UnityEngine;

public class ScrollParallax : MonoBehaviour
{
    public float backgroundSize;
    public float parallaxSpeed;

    [Header("=== LAYERS SETTINGS ===")]
    public Transform[] layers_one;
    public float layer_OnePosZ;

    public Transform[] layers_two;
    public float layer_TwoPosZ;

    public Transform[] layers_three;
    public float layer_TrheePosZ;

    private int leftIndex;
    private int rightIndex;

    private float lastCameraX;
    private Transform cameraTransform;

    float viewZone = 15f;

    void Start()
    {
        cameraTransform = Camera.main.transform;
        lastCameraX = cameraTransform.position.x;

        // Assumes tiles start ordered left to right in the array.
        leftIndex = 0;
        rightIndex = layers_one.Length - 1;
    }

    public void Update()
    {
        float deltaX = cameraTransform.position.x - lastCameraX;
        // A speed of 1 moves the background with the camera; 0 leaves it unmoved.
        transform.position += Vector3.right * (deltaX * parallaxSpeed);

        lastCameraX = cameraTransform.position.x;

        if (cameraTransform.position.x < (layers_one[leftIndex].transform.position.x + viewZone))
        {
            ScrollLeft();
        }
        if (cameraTransform.position.x > (layers_one[rightIndex].transform.position.x - viewZone))
        {
            ScrollRight();
        }

    }

    private void ScrollLeft()
    {
        // Example: tiles at x 0, 20, 40 with size 20 and leftIndex 0 move the right tile to -20,
        // which becomes the new left.
        layers_one[rightIndex].position = new Vector3((layers_one[leftIndex].position.x - backgroundSize),
            0.0f, layer_OnePosZ);

        layers_two[rightIndex].position = new Vector3((layers_two[leftIndex].position.x - backgroundSize),
            0.0f, layer_TwoPosZ);

        layers_three[rightIndex].position = new Vector3((layers_three[leftIndex].position.x - backgroundSize),
            0.0f, layer_TrheePosZ);

        leftIndex = rightIndex;
        rightIndex--;

        // Indices wrap so the ring of tiles cycles indefinitely.
        if (rightIndex < 0)
            rightIndex = layers_one.Length - 1;
    }

    private void ScrollRight()
    {
        layers_one[leftIndex].position = new Vector3((layers_one[rightIndex].position.x + backgroundSize),
            0.0f, layer_OnePosZ);

        layers_two[leftIndex].position = new Vector3((layers_two[rightIndex].position.x + backgroundSize),
            0.0f, layer_TwoPosZ);

        layers_three[leftIndex].position = new Vector3((layers_three[rightIndex].position.x + backgroundSize),
            0.0f, layer_TrheePosZ);

        rightIndex = leftIndex;
        leftIndex++;

        if (leftIndex == layers_one.Length)
            leftIndex = 0;
    }
}
