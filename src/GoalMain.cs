/*
 * Opens a goal once three triggers report in: each SetTriggerCount call whitens the icon at its
 * index, and the third call raises ambience, shows the UI and completion effects, hides the icons
 * and enables the collider. PlayerOnGoal then plays a sound at the camera, spawns a prefab and
 * fades the ambience before hiding the effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoalMain : MonoBehaviour
{
    private Collider2D coll;
    private AudioSource goalAmbience;

    private int triggerCount;

    public SpriteRenderer[] triggersImage;
    public GameObject[] completedEffects;
    public GameObject playerOnGoal;
    public GameObject triggerEffectUI;

    public AudioClip playerOnGoalSound;

    private void Awake()
    {
        coll = GetComponent<Collider2D>();
        goalAmbience = GetComponent<AudioSource>();
    }

    public void SetTriggerCount(int num)
    {
        triggersImage[num].color = Color.white;
        triggerCount++;
        // The count tallies calls, not distinct indexes, and is reset to 0 when the goal opens.
        if (triggerCount == 3)
        {
            EnableGoal();
        }
    }

    private void EnableGoal()
    {
        triggerCount = 0;
        goalAmbience.volume = 1f;
        triggerEffectUI.SetActive(true);
        foreach (SpriteRenderer spriteTrigger in triggersImage)
        {
            spriteTrigger.enabled = false;
        }
        foreach (GameObject effect in completedEffects)
        {
            effect.SetActive(true);
        }
        coll.enabled = true;
    }

    public void PlayerOnGoal()
    {
        StartCoroutine(EnableFinishAnim());
    }

    IEnumerator EnableFinishAnim()
    {
        AudioSource.PlayClipAtPoint(playerOnGoalSound, Camera.main.transform.position, 1f);

        Instantiate(playerOnGoal, transform.position, Quaternion.identity);

        yield return new WaitForSeconds(1.2f);
        // Volume steps down 0.1 every 0.1 s, so a full volume of 1 fades in about one second.
        while (goalAmbience.volume > 0)
        {
            goalAmbience.volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        foreach (GameObject effect in completedEffects)
        {
            effect.SetActive(false);
        }
    }
}
