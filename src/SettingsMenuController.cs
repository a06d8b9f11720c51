/*
 * Runs the settings overlay: Display wires each button to a method on this object by name, shows
 * toggle labels from the stored preferences, and slides the panel in. Each toggle handler flips
 * its stored flag, applies the effect, updates its label and saves the preferences. Other UI
 * buttons are switched off while the panel is open. Close switches them back on as the panel
 * slides away, while Statistics replaces the panel with the statistics menu.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class SettingsMenuController : MonoBehaviour
{
    public tk2dUIItem closeButton;
    public tk2dUIItem soundButton;
    public tk2dUIItem musicButton;
    public tk2dUIItem powerSaveButton;
    public tk2dUIItem tutorialButton;
    public tk2dUIItem statisticsButton;
    public tk2dTextMesh soundButtonText;
    public tk2dTextMesh musicButtonText;
    public tk2dTextMesh powerSaveButtonText;
    public tk2dTextMesh statisticsButtonText;
    public tk2dTextMesh settingsText;

    public GameObject statisticsMenuPrefab;

    /// <summary>
    /// Has to run before the panel is usable, because the buttons only reach the handlers below
    /// once their message target and method names are set here.
    /// </summary>
    public void Display()
    {
        UIUtility.ToggleButtons(false);

        // The method names are strings sent by message, so renaming Close, Sound, Music,
        // PowerSave, Tutorial or Statistics silently unhooks its button.
        closeButton.sendMessageTarget = gameObject;
        closeButton.SendMessageOnClickMethodName = "Close";

        soundButton.sendMessageTarget = gameObject;
        soundButton.SendMessageOnClickMethodName = "Sound";

        musicButton.sendMessageTarget = gameObject;
        musicButton.SendMessageOnClickMethodName = "Music";

        powerSaveButton.sendMessageTarget = gameObject;
        powerSaveButton.SendMessageOnClickMethodName = "PowerSave";

        tutorialButton.sendMessageTarget = gameObject;
        tutorialButton.SendMessageOnClickMethodName = "Tutorial";

        statisticsButton.sendMessageTarget = gameObject;
        statisticsButton.SendMessageOnClickMethodName = "Statistics";

        // An unset preference reads as false here, so a fresh install shows the off labels.
        if (ObscuredPrefs.GetBool("sound"))
            soundButtonText.SetText(LanguageManager.GetText("button.sound.on"));
        else
            soundButtonText.SetText(LanguageManager.GetText("button.sound.off"));

        if (ObscuredPrefs.GetBool("music"))
            musicButtonText.SetText(LanguageManager.GetText("button.music.on"));
        else
            musicButtonText.SetText(LanguageManager.GetText("button.music.off"));

        if (ObscuredPrefs.GetBool("powerSave"))
            powerSaveButtonText.SetTextWithMaxLines(LanguageManager.GetText("button.powersave.on"), 1);
        else
            powerSaveButtonText.SetTextWithMaxLines(LanguageManager.GetText("button.powersave.off"), 1);

        settingsText.SetText(LanguageManager.GetText("button.settings"));

        statisticsButtonText.SetText(LanguageManager.GetText("statistics.statistics"));

        StartCoroutine(CoToggleMenu(true));

        gameObject.name = "SettingsMenu";
    }

    /// <summary>
    /// Flips the flag first and then reads it back to choose the label, so the text always matches
    /// what was just stored.
    /// </summary>
    private void PowerSave()
    {
        if (ObscuredPrefs.GetBool("powerSave"))
        {
            ObscuredPrefs.SetBool("powerSave", false);
            // Turning power save off restores 60 frames per second. Turning it on halves that to
            // 30.
            Application.targetFrameRate = 60;
        }
        else
        {
            ObscuredPrefs.SetBool("powerSave", true);
            Application.targetFrameRate = 30;
        }

        if (ObscuredPrefs.GetBool("powerSave"))
            powerSaveButtonText.SetTextWithMaxLines(LanguageManager.GetText("button.powersave.on"), 1);
        else
            powerSaveButtonText.SetTextWithMaxLines(LanguageManager.GetText("button.powersave.off"), 1);

        ObscuredPrefs.Save();
    }

    private void Close()
    {
        StartCoroutine(CoToggleMenu(false));
    }

    private void Music()
    {
        if (ObscuredPrefs.GetBool("music"))
        {
            ObscuredPrefs.SetBool("music", false);
            musicButtonText.SetText(LanguageManager.GetText("button.music.off"));
            AudioController.SetCategoryVolume("Music", 0);
        }
        else
        {
            ObscuredPrefs.SetBool("music", true);
            musicButtonText.SetText(LanguageManager.GetText("button.music.on"));
            AudioController.SetCategoryVolume("Music", 1);

            // On the enable path the Music volume was just set to 1, so only the IsPlaying check
            // decides whether each track starts, fading in over one second.
            if (!AudioController.IsPlaying("MainAmbient") && AudioController.GetCategoryVolume("Music") != 0)
                AudioController.Play("MainAmbient").FadeIn(1);

            if (!AudioController.IsPlaying("burner") && AudioController.GetCategoryVolume("Music") != 0)
                AudioController.Play("burner").FadeIn(1);

            if (!AudioController.IsPlaying("theme") && AudioController.GetCategoryVolume("Music") != 0)
                AudioController.Play("theme", 1, 0, Random.Range(100, 250)).FadeIn(1);
        }

        ObscuredPrefs.Save();
    }

    private void Sound()
    {
        if (ObscuredPrefs.GetBool("sound"))
        {
            ObscuredPrefs.SetBool("sound", false);
            soundButtonText.SetText(LanguageManager.GetText("button.sound.off"));
            AudioController.SetCategoryVolume("Sound", 0);
        }
        else
        {
            ObscuredPrefs.SetBool("sound", true);
            soundButtonText.SetText(LanguageManager.GetText("button.sound.on"));
            AudioController.SetCategoryVolume("Sound", 1);
        }

        ObscuredPrefs.Save();
    }

    private void Tutorial()
    {
        if (AudioController.IsPlaying("burner"))
            AudioController.Stop("burner", 1);

        if (AudioController.IsPlaying("MainAmbient"))
            AudioController.Stop("MainAmbient", 1);

        // Only the game mode is saved here. The scene name is written afterwards and handed to the
        // load manager along with the loading scene.
        ObscuredPrefs.SetString("gameMode", "tutorial");
        ObscuredPrefs.Save();

        ObscuredPrefs.SetString("sceneToLoad", "GameScene");
        LoadManager.Instance.LoadScene("LoadScene", 250);
    }

    private void Statistics()
    {
        StartCoroutine(CoStatistics());
    }

    IEnumerator CoStatistics()
    {
        // Unlike Close, nothing on this path switches the buttons back on.
        UIUtility.ToggleButtons(false);

        var sm = Instantiate(statisticsMenuPrefab).GetComponent<StatisticsMenuController>();
        // The statistics menu is placed at y 2000 before its Display call, so its own slide starts
        // from off screen.
        sm.transform.localPosition = new Vector3(0, 2000, 0);
        sm.Display();

        transform.DOLocalMove(new Vector3(0, 3000, 0), 0.25f).SetEase(Ease.InSine);

        // Waits 0.3 seconds, just past the 0.25-second slide, so the panel is off screen before it
        // is destroyed.
        yield return new WaitForSeconds(0.3f);

        Destroy(gameObject);
    }

    public IEnumerator CoToggleMenu(bool display)
    {
        if (display)
        {
            var bonus = 0f;
            // Only screens with a ratio of at least 2 get an extra offset. For example, with
            // height 2000, offset 200 and ratio 2.1, bonus is 100 and the target y is -1000 - 50 =
            // -1050. With ratio 1.8 it is -1000.
            if (UIUtility.GetScreenRatio() >= 2) bonus = UIUtility.GetScreenOffset() / 2;

            transform.DOLocalMove(new Vector3(0, -(UIUtility.GetScreenHeight() / 2) - (bonus / 2), 0), 0.5f)
                .SetEase(Ease.OutBack);
        }
        else
        {
            transform.DOLocalMove(new Vector3(0, 3000, 0), 0.25f).SetEase(Ease.InSine);

            // The buttons are switched back on and the object destroyed only after the 0.25-second
            // slide out has finished.
            yield return new WaitForSeconds(0.3f);
            UIUtility.ToggleButtons(true);

            Destroy(gameObject);
        }
    }
}
