/*
 * Keeps one scene loader reachable through Instance, and the latest Awake wins. LoadScene waits
 * delayMs in scaled game time (250 gives 0.25 s) and then loads the scene by name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes after a delay; kept across scene loads.
/// </summary>
public class LoadManager : MonoBehaviour {

    public static LoadManager Instance { get; private set; }

    void Awake() {
        Instance = this;
        // This keeps the object, and with it the pending coroutine, alive through the load that
        // the coroutine starts.
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(string scene, int delayMs) {
        StartCoroutine(CoLoadScene(scene, delayMs));
    }

    IEnumerator CoLoadScene(string scene, int delayMs) {
        yield return new WaitForSeconds(delayMs / 1000f);
        SceneManager.LoadScene(scene);
    }
}
