/*
 * Toggles a pause overlay and background audio from UI buttons, using press counters whose parity
 * picks which branch runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasPauseManager : MonoBehaviour
{
    public GameObject buttonHome;
    public GameObject buttonSound;
    public GameObject imagePauseBG;
    public AudioSource sceneHandler;

    private int pressNum;
    private int pressNumSound;

    public void ButtonPause()
    {
        // Even counts show the overlay and set timeScale to 0, freezing scaled time; odd counts
        // hide it and restore 1, so the first press pauses.
        if (pressNum % 2 == 0)
        {
            imagePauseBG.SetActive(true);
            buttonHome.SetActive(true);
            buttonSound.SetActive(true);
            Time.timeScale = 0;
        }
        else
        {
            imagePauseBG.SetActive(false);
            buttonHome.SetActive(false);
            buttonSound.SetActive(false);
            Time.timeScale = 1;
        }
        pressNum++;
    }
    public void ButtonHome()
    {
        // Time scale is reset before loading so the loaded scene does not start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("Scene_Main");
    }
    public void ButtonSound()
    {
        if (pressNumSound % 2 == 0)
        {
            PlayerPrefs.SetInt("Prefs_playBgMusic", 1);
            sceneHandler.Stop();
        }
        else
        {
            PlayerPrefs.SetInt("Prefs_playBgMusic", 0);
            sceneHandler.Play();
        }
        pressNumSound++;
    }

}
