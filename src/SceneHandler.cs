/*
 * Runs level flow through PlayerPrefs. Start records sceneNum and runs the intro timer in scene 0.
 * In scene 1 it either enables UI and player at once or plays a camera intro first. SceneCompleted
 * and SceneFailed may show or cache a Chartboost interstitial for non-purchasers, then load the
 * next or same scene. Scene_9 and Scene_10 instead fade a vignette and return to Scene_0.
 */
using ChartboostSDK;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class SceneHandler : MonoBehaviour
{
    private AudioSource bgMusic;

    [Header("=== ONLY IN SCENE 1 ===")]
    public PlayerMovement playerMovement;

    [Header(" === SCENE NUMBER === ")]
    public int sceneNum;

    [Header(" ANIM SCENE 1, 9 & 10 === ")]
    public Camera uiCamera;
    public GameObject pauseCanvas;

    //INDICATES THE SCENE
    private Scene currScene;

    /// <summary>
    /// Parity counter shared with SceneObjectsState triggers, which read and increment it.
    /// </summary>
    [Header(" === CONTACT STATE: 0 FOREST/CAVE & 1 CAVE/FOREST === ")]
    public int contactOnSceneObjectState;
    /// <summary>
    /// FinalCameraAnim raises this in place, so it is also that loop's counter.
    /// </summary>
    private float vignetteIntensity = 0.25f;

    //SET INITIAL SCENE ELEMENTS STATES
    void Start()
    {
        //ADD BGM
        bgMusic = GetComponent<AudioSource>();
        //INDICATES THE SCENE TO EDIT ON
        currScene = SceneManager.GetActiveScene();

        // This is 1 only when GotToFirstScene set it before loading Scene_1; a missing key reads
        // 0.
        int isComingFromIntro = PlayerPrefs.GetInt("Prefs_isComingFromIntro", 0);

        //THE CURRENT SCENE ON THE NOW PLAYING HOLDER
        PlayerPrefs.SetInt("Prefs_currentScene", sceneNum);

        if (PlayerPrefs.GetInt("Prefs_playBgMusic") == 1)
        {
            bgMusic.Stop();
        }

        // After 28 seconds in total, the intro hands off to Scene_1.
        if (sceneNum == 0)
        {
            StartCoroutine(GotToFirstScene());
        }

        if (sceneNum == 1 && isComingFromIntro == 0)
        {
            Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = vignetteIntensity;
            // UI and movement wait for Prefs_onceInitialIns to be 1.
            if (PlayerPrefs.GetInt("Prefs_onceInitialIns") == 1)
            {
                uiCamera.enabled = true;
                pauseCanvas.SetActive(true);
                playerMovement.enabled = true;
            }            
        }
        else if (sceneNum == 1 && isComingFromIntro == 1)
        {
            StartCoroutine(EnableVignetteAnim());
        }
    }

    /// <summary>
    /// Key example: sceneNum 3 writes Prefs_scene_3_Completed and loads Scene_4.
    /// </summary>
    public void SceneCompleted()
    {
        //SET SCENE STATE
        PlayerPrefs.SetInt("Prefs_scene_" + sceneNum.ToString() + "_Completed", 1);

        //CHANGE SCENE HERE
        if (currScene.name == "Scene_9" || currScene.name == "Scene_10")
        {
            StartCoroutine(FinalCameraAnim());
        }
        else
        {
            // Scene 0 and purchasers skip ads. Without a ready interstitial, one is cached instead
            // of shown.
            if(sceneNum != 0 && PlayerPrefs.GetInt("Prefs_purchaseStatus") == 0)
            {
                if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
                {
                    Chartboost.showInterstitial(CBLocation.HomeScreen);
                }
                else
                {
                    Chartboost.cacheInterstitial(CBLocation.HomeScreen);
                }
                Debug.Log("SE MUESTRA AD CHARTBOOST");
            }

            SceneManager.LoadScene("Scene_" + (sceneNum + 1).ToString());
        }
        
    }

    /// <summary>
    /// Starting from 0.25 in 0.01 steps, the loop runs about 76 times, each wait lasting at least a
    /// frame.
    /// </summary>
    IEnumerator FinalCameraAnim()
    {
        uiCamera.enabled = false;
        pauseCanvas.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        while (vignetteIntensity <= 1.0f)
        {
            Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity = vignetteIntensity;
            yield return new WaitForSeconds(0.01f);
            vignetteIntensity += 0.01f;
        }
        yield return new WaitForSeconds(2.0f);
        if (sceneNum != 0 && PlayerPrefs.GetInt("Prefs_purchaseStatus") == 0)
        {
            if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
            {
                Chartboost.showInterstitial(CBLocation.HomeScreen);
            }
            else
            {
                Chartboost.cacheInterstitial(CBLocation.HomeScreen);
            }
            Debug.Log("SE MUESTRA AD CHARTBOOST");
        }
        SceneManager.LoadScene("Scene_0");
    }

    /// <summary>
    /// Reloads the active scene; here the ad check does not exclude scene 0.
    /// </summary>
    public void SceneFailed()
    {
        if (PlayerPrefs.GetInt("Prefs_purchaseStatus") == 0)
        {
            if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
            {
                Chartboost.showInterstitial(CBLocation.HomeScreen);
            }
            else
            {
                Chartboost.cacheInterstitial(CBLocation.HomeScreen);
            }
            Debug.Log("SE MUESTRA AD CHARTBOOST");
        }

        // currScene was captured in Start, so this reloads the scene that was active then.
        SceneManager.LoadScene(currScene.name);
    }

    /// <summary>
    /// The flag set here is what sends Scene_1's Start down the animated branch.
    /// </summary>
    IEnumerator GotToFirstScene()
    {
        yield return new WaitForSeconds(24.0f);
        Camera.main.GetComponent<Animator>().Play("CamEnd");
        yield return new WaitForSeconds(4.0f);
        PlayerPrefs.SetInt("Prefs_isComingFromIntro", 1);
        SceneManager.LoadScene("Scene_1");
    }

    /// <summary>
    /// Clears the intro flag so a reload skips this path. Waits 4 s for key 0, 2 s for key 1, and
    /// none otherwise.
    /// </summary>
    IEnumerator EnableVignetteAnim()
    {
        PlayerPrefs.SetInt("Prefs_isComingFromIntro", 0);
        Camera.main.GetComponent<Animator>().enabled = true;
        Camera.main.GetComponent<Animator>().Play("CamStart");

        if (PlayerPrefs.GetInt("Prefs_onceInitialIns") == 0)
        {
            yield return new WaitForSeconds(4.0f);
        }
        else if (PlayerPrefs.GetInt("Prefs_onceInitialIns") == 1)
        {
            yield return new WaitForSeconds(2.0f);
        }

        Camera.main.GetComponent<Animator>().enabled = false;
        uiCamera.enabled = true;
        pauseCanvas.SetActive(true);

        if (PlayerPrefs.GetInt("Prefs_onceInitialIns") == 1)
        {
            playerMovement.enabled = true;
        }
    }
}
