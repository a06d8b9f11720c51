using System.Collections;
using UnityEngine;

/// <summary>
/// Scene-wide services for the menus: sort layers that always draw over the previous ones, and the
/// screen shake on the anchor that scales the UI.
/// </summary>
public class GameController : MonoBehaviour {

    public static GameController Instance { get; private set; }

    public Transform scalerAnchor;
    public bool isDisplayingDailyTaskCompleteFloater;

    // Callers use their layer - 1 up to + 4, so layers 10 apart never overlap.
    int highestSortLayer = 100;

    void Awake() {
        Instance = this;
    }

    public int GetNextHighestSortLayer() {
        highestSortLayer += 10;
        return highestSortLayer;
    }

    public void ShakeScreen(float strength, float seconds) {
        StartCoroutine(CoShakeScreen(strength, seconds));
    }

    /// <summary>Moves the anchor from side to side, fading out, then puts it back.</summary>
    IEnumerator CoShakeScreen(float strength, float seconds) {
        Vector3 origin = scalerAnchor.localPosition;
        float startTime = Time.time;
        float side = 1;
        while (Time.time - startTime < seconds) {
            float fade = 1 - (Time.time - startTime) / seconds;
            scalerAnchor.localPosition = origin + new Vector3(side * strength * fade, -side * strength * fade / 2, 0);
            side = -side;
            yield return null;
        }
        scalerAnchor.localPosition = origin;
    }
}
