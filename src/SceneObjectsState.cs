/*
 * Swaps which of two object groups is active when the Player tag enters this trigger. Even counts
 * hide the first group and show the second; odd counts reverse it. The count then increments, so
 * successive crossings alternate. Shared mode uses the counter on sceneHandler, so triggers
 * pointing at the same handler advance one count together; individual mode keeps its own.
 */
using UnityEngine;

public class SceneObjectsState : MonoBehaviour
{
    /// <summary>
    /// Needed only when isIndividual is false; its counter is read and bumped here.
    /// </summary>
    public SceneHandler sceneHandler;

    [Header("=== IS INDIVIDUAL ONLY SCENES 9 & 10  ===")]
    public bool isIndividual;

    /// <summary>
    /// Used only in individual mode; starting it at 1 reverses the first swap.
    /// </summary>
    [Header(" === INDIVIDUAL CONTACT STATE: 0 FOREST/CAVE & 1 CAVE/FOREST === ")]
    public int contactOnSceneObjectState;

    /// <summary>
    /// Shown on odd counts, hidden on even ones.
    /// </summary>
    [Header("=== FOREST OBJECTS GROUP ===")]
    public GameObject[] firstObjectGroup;

    [Header("=== CAVE OBJECTS GROUP ===")]
    public GameObject[] secondObjectGroup;

    /// <summary>
    /// Only the Player tag triggers a swap; other colliders are ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (!isIndividual)
            {
                // Example: counter 0 hides the first group and shows the second, then becomes 1,
                // so the next crossing restores the first group.
                if (sceneHandler.contactOnSceneObjectState % 2 == 0)
                {
                    Debug.Log("ENTRA UNO NORMAL");

                    // Hiding runs before showing, so an object listed in both groups ends active.
                    foreach (GameObject obj in firstObjectGroup)
                    {
                        // Null slots, such as destroyed objects, are skipped.
                        if (obj != null)
                        {                            
                            obj.SetActive(false);
                        }
                    }

                    foreach (GameObject obj in secondObjectGroup)
                    {
                        if (obj != null)
                        {
                            obj.SetActive(true);
                        }
                    }
                }
                else
                {
                    Debug.Log("ENTRA DOS NORMAL");

                    foreach (GameObject obj in secondObjectGroup)
                    {
                        if (obj != null)
                        {
                            obj.SetActive(false);
                        }
                    }

                    foreach (GameObject obj in firstObjectGroup)
                    {
                        if (obj != null)
                        {
                            obj.SetActive(true);
                        }
                    }
                }

                //INCREASE CONTACT STATE
                sceneHandler.contactOnSceneObjectState++;
            }
            else
            {
                //CHANGES ON SCENES 9 AND 10
                if (contactOnSceneObjectState % 2 == 0)
                {
                    // Same swap as the shared branch, but driven by this component's own counter.
                    Debug.Log("ENTRA UNO INDIVIDUAL");

                    foreach (GameObject obj in firstObjectGroup)
                    {
                        if (obj != null)
                        {
                            obj.SetActive(false);
                        }
                    }

                    foreach (GameObject obj in secondObjectGroup)
                    {
                        if (obj != null)
                        {
                            obj.SetActive(true);
                        }
                    }
                }
                else
                {
                    Debug.Log("ENTRA DOS INDIVIDUAL");

                    foreach (GameObject obj in secondObjectGroup)
                    {
                        if (obj != null)
                        {
                            obj.SetActive(false);
                        }
                    }

                    foreach (GameObject obj in firstObjectGroup)
                    {                        
                        if (obj != null)
                        {
                            obj.SetActive(true);
                        }
                    }
                }

                //INCREASE CONTACT STATE
                contactOnSceneObjectState++;
            }            
        }
    }
}
