/*
 * Checks the menu scenes: the logo's route on first and later starts, Continue, the scene menu's
 * buttons, the credits, purchase and restore panels, and the two link buttons. Scene state is set
 * through PlayerPrefs before a scene loads, and Host.Load reloads a scene within the same run.
 * After each click, a frame runs so that the asserts see the loaded scene or changed objects.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Runs one frame after the click so the asserts see the state that the click produced.
    /// </summary>
    static void Click(string name)
    {
        Program.Click(name);
        Host.Frames(1);
    }

    [Fact]
    public void LogoGoesToTheIntroOnTheFirstGameThenToTheMainMenu()
    {
        Game.Start("Scene_Logo");
        Host.Run(3.6f);
        Assert.Equal("Scene_0", Scene);
        // A second pass through the logo without Game.Start must lead to Scene_Main, so the first
        // pass's effect carries over the load.
        Host.Load("Scene_Logo");
        Host.Run(3.6f);
        Assert.Equal("Scene_Main", Scene);
    }

    [Fact]
    public void ContinueOnAFreshInstallLoadsTheIntroAndLaterTheLastScene()
    {
        Game.Start("Scene_Main");
        Click("ContinueButton");
        Assert.Equal("Scene_0", Scene);
        Assert.Null(GameObject.Find("MusicMenu"));
        // With a saved current scene of 4, Continue must load Scene_4.
        PlayerPrefs.SetInt("Prefs_currentScene", 4);
        Host.Load("Scene_Main");
        Click("ContinueButton");
        Assert.Equal("Scene_4", Scene);
    }

    [Fact]
    public void MenuEnablesTheButtonsOfCompletedScenes()
    {
        Game.Start("Scene_Main");
        var music = GameObject.Find("MusicMenu");
        // Set before the click so Scene_Menu reads it on load. Completing scene 3 must enable
        // button 4 and leave button 3 disabled, so clicking 3 stays in the menu.
        PlayerPrefs.SetInt("Prefs_scene_3_Completed", 1);
        Click("ScenesButton");
        Assert.Equal("Scene_Menu", Scene);
        Assert.True(music);
        // The music object must survive the load and be the static MenuMusic.menuMusic instance.
        Assert.Same(MenuMusic.menuMusic, music.GetComponent<MenuMusic>());
        Assert.True(Game.Get<Button>("SceneButton4").enabled);
        // A Color32 channel of 255 is 1 as a float, so button 4 must show full red.
        Assert.Equal(new Color32(255, 255, 255, 255).r / 255f, Game.Get<Image>("SceneButton4").color.r);
        Assert.False(Game.Get<Button>("SceneButton3").enabled);
        Assert.Null(GameObject.Find("BonusSceneButton"));
        Click("SceneButton3");
        Assert.Equal("Scene_Menu", Scene);
        Click("SceneButton4");
        Assert.Equal("Scene_4", Scene);
    }

    [Fact]
    public void PaidPlayerSeesTheBonusSceneButton()
    {
        Game.Start("Scene_Main");
        // A purchaseStatus of 1 must show the bonus button and hide the purchase button on the
        // next menu load.
        PlayerPrefs.SetInt("Prefs_purchaseStatus", 1);
        Host.Load("Scene_Menu");
        Assert.NotNull(GameObject.Find("BonusSceneButton"));
        Assert.Null(GameObject.Find("PurchaseButton"));
    }

    [Fact]
    public void CreditsPurchaseAndRestorePanels()
    {
        Game.Start("Scene_Main");
        Click("CreditsButton");
        Assert.NotNull(GameObject.Find("Credits"));
        Assert.Null(GameObject.Find("Logo"));
        Click("CloseCreditsButton");
        Assert.Null(GameObject.Find("Credits"));
        Assert.NotNull(GameObject.Find("Logo"));

        Click("PurchaseButton");
        Assert.Equal("Scene_Purchase", Scene);
        Assert.NotNull(GameObject.Find("PurchasePanel"));
        Click("ClosePurchaseButton");
        Assert.Equal("Scene_Main", Scene);
        Click("RestorePurchasesButton");
        Assert.NotNull(GameObject.Find("RestorePurchasePanel"));
        Click("CloseRestoreButton");
        Assert.Equal("Scene_Main", Scene);

        // Purchase opened from Scene_Menu must return there when closed, not to Scene_Main.
        Click("ScenesButton");
        Click("PurchaseButton");
        Click("ClosePurchaseButton");
        Assert.Equal("Scene_Menu", Scene);

        // With Prefs_fromSceneNum at 4, Scene_Purchase must open with neither panel shown.
        PlayerPrefs.SetInt("Prefs_fromSceneNum", 4);
        Host.Load("Scene_Purchase");
        Assert.Null(GameObject.Find("PurchasePanel"));
        Assert.Null(GameObject.Find("RestorePurchasePanel"));
    }

    [Fact]
    public void LinksAreOpened()
    {
        Game.Start("Scene_Main");
        var output = new System.IO.StringWriter();
        var console = System.Console.Out;
        // Console output is captured to read the OpenURL lines. The finally block puts the console
        // back even if a click throws.
        System.Console.SetOut(output);
        try
        {
            Click("RateButton");
            Click("WebButton");
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.Contains("OpenURL market://details?id=APP_PACKAGE_ID", output.ToString());
        Assert.Contains("OpenURL https://example.com", output.ToString());
    }
}
