using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The main menu's start-up and its way into the game scene through the loading scene.
/// </summary>
public class MainController : MonoBehaviour {

    void Awake() {
        // The power-save choice is applied at start-up, as the settings menu applies it on toggle.
        Application.targetFrameRate = ObscuredPrefs.GetBool("powerSave") ? 30 : 60;
    }

    public IEnumerator CoStartAnim() {
        // sceneToLoad is read by the loading scene.
        ObscuredPrefs.SetString("sceneToLoad", "GameScene");
        ObscuredPrefs.Save();
        LoadManager.Instance.LoadScene("LoadScene", 250);
        yield return null;
    }
}
