/*
 * Covers scene flow and stored settings: reaching the goal, the last scene's fade to the intro,
 * scene failure and the interstitial cache, the intro's hand-off to Scene_1, object groups swapped
 * on contact, the pause menu with home and music, first-run instructions, and the prefs reset.
 * OpenGoal is the shared setup for the goal tests. Several tests write PlayerPrefs keys themselves
 * and reload with Host.Load. The flags they check survive the load, while scene objects must be
 * looked up again afterwards.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using ChartboostSDK;
using Xunit;

public class SceneTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Holds the player half a second at each of x 200, 203 and 206, which must enable the goal's
    /// collider, then places it at x 212.
    /// </summary>
    static void OpenGoal()
    {
        for (int i = 0; i < 3; i++)
        {
            Game.Place(200 + 3 * i, 1);
            Host.Run(0.5f);
        }
        Assert.True(Game.Get<BoxCollider2D>("Goal").enabled);
        Game.Place(212, 1);
    }

    [Fact]
    public void GoalCompletesTheSceneAndLoadsTheNext()
    {
        Game.Start("Scene_2");
        OpenGoal();
        // Two seconds later the scene must not have changed yet, though a PlayerOnGoal clone
        // exists. After 1.5 more seconds the completion flag is saved and Scene_3 is active.
        Host.Run(2);
        Assert.Equal("Scene_2", Scene);
        Assert.NotNull(GameObject.Find("PlayerOnGoal(Clone)"));
        Host.Run(1.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("Prefs_scene_2_Completed"));
        Assert.Equal("Scene_3", Scene);
        Assert.True(Chartboost.hasInterstitial(CBLocation.HomeScreen));
    }

    [Fact]
    public void LastScenesFadeTheVignetteAndGoToTheIntro()
    {
        Game.Start("Scene_9");
        OpenGoal();
        // After 5.6 seconds the vignette intensity must exceed 0.9 while Scene_9 is still active;
        // 2.5 seconds later Scene_0 must be loaded.
        Host.Run(5.6f);
        Assert.True(Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity > 0.9f);
        Assert.Equal("Scene_9", Scene);
        Host.Run(2.5f);
        Assert.Equal("Scene_0", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("Prefs_scene_9_Completed"));
    }

    [Fact]
    public void FailedSceneCachesAnAdFirstAndShowsItNext()
    {
        Game.Start("Scene_2");
        var handler = Game.Get<SceneHandler>("SceneHandler");
        // The first failure only caches an interstitial. After one frame, a second failure on a
        // freshly looked-up handler must leave none cached.
        handler.SceneFailed();
        Assert.True(Chartboost.hasInterstitial(CBLocation.HomeScreen));
        Host.Frames(1);
        Game.Get<SceneHandler>("SceneHandler").SceneFailed();
        Assert.False(Chartboost.hasInterstitial(CBLocation.HomeScreen));

        // With Prefs_purchaseStatus set to 1, a failure must leave nothing cached.
        PlayerPrefs.SetInt("Prefs_purchaseStatus", 1);
        Host.Frames(1);
        Game.Get<SceneHandler>("SceneHandler").SceneFailed();
        Assert.False(Chartboost.hasInterstitial(CBLocation.HomeScreen));
    }

    [Fact]
    public void IntroGoesToSceneOneWithTheIntroFlag()
    {
        Game.Start("Scene_0");
        // At 27.5 seconds into the intro the camera animator must be in CamEnd. A second later
        // Scene_1 is active, Prefs_isComingFromIntro reads 0, and the camera is in CamStart.
        Host.Run(27.5f);
        Assert.Equal("Scene_0", Scene);
        Assert.True(Camera.main.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CamEnd"));
        Host.Run(1);
        Assert.Equal("Scene_1", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("Prefs_isComingFromIntro"));
        Assert.True(Camera.main.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CamStart"));
        Host.Run(4);
        Assert.True(Game.Get<Camera>("UI Camera").enabled);
        Assert.False(Game.Get<PlayerMovement>("Player").enabled);

        // Setting Prefs_onceInitialIns before reloading skips the instructions: the vignette is at
        // 0.25, movement is enabled and the pause button exists.
        PlayerPrefs.SetInt("Prefs_onceInitialIns", 1);
        Host.Load("Scene_1");
        Host.Frames(1);
        Assert.Equal(0.25f, Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity);
        Assert.True(Game.Get<PlayerMovement>("Player").enabled);
        Assert.NotNull(GameObject.Find("PauseButton"));
    }

    [Fact]
    public void ObjectGroupsSwapOnEachContact()
    {
        Game.Start("Scene_2");
        // Each arrival at x 195 swaps which group exists. The first arrival leaves only
        // CaveObjects; the second, after stepping back to 190, leaves only ForestObjects and sets
        // the handler's counter to 2.
        Game.Place(195, 1);
        Assert.Null(GameObject.Find("ForestObjects"));
        Assert.NotNull(GameObject.Find("CaveObjects"));
        Game.Place(190, 1);
        Game.Place(195, 1);
        Assert.NotNull(GameObject.Find("ForestObjects"));
        Assert.Null(GameObject.Find("CaveObjects"));
        Assert.Equal(2, Game.Get<SceneHandler>("SceneHandler").contactOnSceneObjectState);

        // ObjectsStateIndividual keeps its own counter, which one contact at x 251 sets to 1 while
        // ForestObjects2 is removed.
        Game.Place(251, 1);
        Assert.Null(GameObject.Find("ForestObjects2"));
        Assert.Equal(1, Game.Get<SceneObjectsState>("ObjectsStateIndividual").contactOnSceneObjectState);
    }

    [Fact]
    public void PauseHomeAndMusic()
    {
        Game.Start("Scene_2");
        // Pausing sets timeScale to 0 and shows HomeButton, and a second click resumes and hides
        // it.
        Program.Click("PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("HomeButton"));
        Program.Click("PauseButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("HomeButton"));

        var music = Game.Get<AudioSource>("SceneHandler");
        Assert.True(music.isPlaying);
        Program.Click("PauseButton");
        // Turning the sound off stores 1 in Prefs_playBgMusic and stops the handler's music. That
        // stored value keeps the music off in Scene_3 after the load.
        Program.Click("SoundButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Prefs_playBgMusic"));
        Assert.False(music.isPlaying);
        Host.Load("Scene_3");
        Host.Frames(1);
        Assert.False(Game.Get<AudioSource>("SceneHandler").isPlaying);
        Program.Click("PauseButton");
        Program.Click("SoundButton");
        Program.Click("SoundButton");
        Assert.Equal(0, PlayerPrefs.GetInt("Prefs_playBgMusic"));
        Assert.True(Game.Get<AudioSource>("SceneHandler").isPlaying);
        // HomeButton must leave timeScale at 1 when it loads Scene_Main, even though it is pressed
        // while paused.
        Program.Click("HomeButton");
        Host.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Scene_Main", Scene);
    }

    [Fact]
    public void FirstRunInstructionsEnableMovementAndSaveTheFlag()
    {
        Game.Start("Scene_1");
        var movement = Game.Get<PlayerMovement>("Player");
        // On first run, Controls plays InitialIns at 4.1 seconds with the UI camera on. Movement
        // stays off until about 14.1 seconds, then it is enabled and Prefs_onceInitialIns is
        // saved.
        Host.Run(4.1f);
        Assert.True(Game.Get<Animator>("Controls").GetCurrentAnimatorStateInfo(0).IsName("InitialIns"));
        Assert.True(Game.Get<Camera>("UI Camera").enabled);
        Host.Run(9.5f);
        Assert.False(movement.enabled);
        Host.Run(0.5f);
        Assert.True(movement.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Prefs_onceInitialIns"));
        Assert.True(Game.Get<Animator>("Bar").GetCurrentAnimatorStateInfo(0).IsName("IdleBarInstr"));

        // With Prefs_onceFrogIns also set, a reload must start the bar in Idle with its particle
        // playing and movement enabled.
        PlayerPrefs.SetInt("Prefs_onceFrogIns", 1);
        Host.Load("Scene_1");
        Host.Frames(1);
        Assert.True(Game.Get<Animator>("Bar").GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Assert.True(Game.Get<ParticleSystem>("BarParticle").isPlaying);
        Assert.True(Game.Get<PlayerMovement>("Player").enabled);
    }

    [Fact]
    public void DelatePrefsClearsThePrefsAtAwake()
    {
        Game.Start("Scene_2");
        PlayerPrefs.SetInt("Prefs_firstGame", 1);
        // The scene's DelatePrefs object is destroyed and a new one is built inactive, so
        // delatePrefs can be set before activation runs Awake. The prefs must be cleared by the
        // time SetActive returns.
        var go = Game.Obj("DelatePrefs");
        Object.Destroy(go);
        var copy = new GameObject("DelatePrefs");
        copy.SetActive(false);
        copy.AddComponent<DelatePrefsValues>().delatePrefs = true;
        copy.SetActive(true);
        Assert.Equal(0, PlayerPrefs.GetInt("Prefs_firstGame"));
    }
}
