/*
 * Drives the main menu's settings panel, its three toggles, the tutorial button, the statistics
 * panel and the connection prompt. Each test builds the menu with MainMenuScene.Build and presses
 * buttons by name through Click, which then advances one second. It reads results back from text
 * meshes, ObscuredPrefs, the frame rate and AudioController. ButtonsOn checks whether the tagged
 * buttons underneath are turned off while a panel is open and back on once it closes.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Scene
{
    /// <summary>
    /// Reads the BoxCollider of the first object with the tag. If no object carries the tag,
    /// indexing the empty array throws.
    /// </summary>
    static bool ButtonsOn(string tag = "button") { return GameObject.FindGameObjectsWithTag(tag)[0].GetComponent<BoxCollider>().enabled; }

    static void Click(string name)
    {
        MainMenuScene.Click(name);
        // Runs one second after each click so transitions finish before the asserts.
        Engine.Run(1);
    }

    [Fact]
    public void SettingsShowTheSavedChoicesAndCloseTurnsTheButtonsOn()
    {
        // Sound and power save are saved as on while music is never set, so music reads off. Power
        // save on goes with a 30 fps target, and off with 60.
        ObscuredPrefs.SetBool("sound", true);
        ObscuredPrefs.SetBool("powerSave", true);
        MainMenuScene scene = MainMenuScene.Build();
        Assert.Equal(30, Application.targetFrameRate);
        scene.OpenSettings();
        Engine.Run(1);
        Assert.Equal(new[] { "Sound: on", "Music: off", "Power save: on", "Settings" },
            new[] { Text("soundButtonText"), Text("musicButtonText"), Text("powerSaveButtonText"), Text("settingsText") });
        Assert.False(ButtonsOn());

        Click("closeButton");
        Assert.False(Shown<SettingsMenuController>());
        Assert.True(ButtonsOn());
    }

    [Fact]
    public void SoundMusicAndPowerSaveToggleBothWays()
    {
        MainMenuScene.Build().OpenSettings();
        Click("soundButton");
        Click("musicButton");
        Click("powerSaveButton");
        Assert.Equal(new[] { "Sound: on", "Music: on", "Power save: on" }, new[] { Text("soundButtonText"), Text("musicButtonText"), Text("powerSaveButtonText") });
        Assert.True(ObscuredPrefs.GetBool("sound") && ObscuredPrefs.GetBool("music") && ObscuredPrefs.GetBool("powerSave"));
        Assert.Equal(30, Application.targetFrameRate);
        // With everything on, exactly these three audio IDs are expected to be playing, in this
        // order.
        Assert.Equal(new[] { "MainAmbient", "burner", "theme" }, AudioController.playing.Select(a => a.audioID));

        Click("soundButton");
        Click("musicButton");
        Click("powerSaveButton");
        Assert.Equal(new[] { "Sound: off", "Music: off", "Power save: off" }, new[] { Text("soundButtonText"), Text("musicButtonText"), Text("powerSaveButtonText") });
        Assert.False(ObscuredPrefs.GetBool("sound") || ObscuredPrefs.GetBool("music") || ObscuredPrefs.GetBool("powerSave"));
        // With sound and music off, the two category volumes are expected to add up to zero.
        Assert.Equal(0, AudioController.GetCategoryVolume("Sound") + AudioController.GetCategoryVolume("Music"));
        Assert.Equal(60, Application.targetFrameRate);

        // Turning music back on restores the Music volume to 1 and leaves three sounds playing.
        Click("musicButton");
        Assert.Equal(1, AudioController.GetCategoryVolume("Music"));
        Assert.Equal(3, AudioController.playing.Count);
    }

    [Fact]
    public void TutorialLoadsTheGameSceneInTutorialMode()
    {
        MainMenuScene.Build().OpenSettings();
        // The tutorial button saves the game mode and the scene to load in prefs, then switches
        // the active scene to LoadScene.
        Click("tutorialButton");
        Assert.Equal("tutorial", ObscuredPrefs.GetString("gameMode"));
        Assert.Equal("GameScene", ObscuredPrefs.GetString("sceneToLoad"));
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StatisticsReplaceSettingsAndClosingThemTurnsTheButtonsOn()
    {
        MainMenuScene.Build().OpenSettings();
        // Statistics closes the settings panel instead of stacking on it, and the buttons
        // underneath stay off.
        Click("statisticsButton");
        Assert.False(Shown<SettingsMenuController>());
        Assert.Equal("Statistics", Text("titleText"));
        Assert.False(ButtonsOn());

        Click("closeButton");
        Assert.False(Shown<StatisticsMenuController>());
        Assert.True(ButtonsOn());
    }

    [Theory]
    [InlineData("okButton", true)]
    [InlineData("laterButton", false)]
    public void TheConnectionPromptReportsTheChoice(string button, bool canConnect)
    {
        Add<GameController>();
        // A tagged object with a BoxCollider lets ButtonsOn show that the prompt turns result
        // buttons off while open and back on when it closes.
        GameObject resultButton = new GameObject("ResultButton") { tag = "resultButton" };
        resultButton.AddComponent<BoxCollider>();
        ConnectionMenuController prompt = Object.Instantiate(Prefab.Create<ConnectionMenuController>());
        prompt.rMC = Add<ResultMenuController>();
        Engine.Run(1);
        Assert.Equal(new[] { "Connect to compare your daily scores with other players?", "Yes", "Later" },
            new[] { Text("descText"), Text("okText"), Text("laterText") });
        Assert.False(ButtonsOn("resultButton"));

        Click(button);
        Assert.True(prompt.rMC.checkingCanConnectDone);
        Assert.Equal(canConnect, prompt.rMC.canConnect);
        Assert.Equal(!canConnect, ObscuredPrefs.GetBool("autoConnectDisabled"));
        // The check is against Unity's null, which is true once the prompt has been destroyed
        // after the choice.
        Assert.True(prompt == null);
        Assert.True(ButtonsOn("resultButton"));
    }
}
