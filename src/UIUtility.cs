using UnityEngine;

/// <summary>
/// Screen measures in UI units, where the UI is 1280 units wide, and the main buttons' switch.
/// </summary>
public static class UIUtility {

    const float UIWidth = 1280f;

    public enum iPhoneType {
        other,
        iphonex
    }

    public static float GetScreenRatio() {
        return (float)Screen.height / Screen.width;
    }

    public static float GetScreenHeight() {
        return UIWidth * GetScreenRatio();
    }

    /// <summary>The height beyond a 16:9 screen, 0 if none.</summary>
    public static float GetScreenOffset() {
        return System.Math.Max(0f, GetScreenHeight() - UIWidth * 16f / 9f);
    }

    public static iPhoneType GetIphoneType() {
        return GetScreenRatio() >= 2f ? iPhoneType.iphonex : iPhoneType.other;
    }

    /// <summary>Turns the BoxCollider of every object tagged "button" on or off.</summary>
    public static void ToggleButtons(bool active) {
        foreach (GameObject button in GameObject.FindGameObjectsWithTag("button")) {
            button.GetComponent<BoxCollider>().enabled = active;
        }
    }
}
