using System;
using System.Linq;

/// <summary>
/// Helpers the menus call on 2D Toolkit types.
/// </summary>
public static class Tk2dExtensions {

    public static void SetText(this tk2dTextMesh textMesh, string text) {
        textMesh.text = text;
        textMesh.Commit();
    }

    /// <summary>Keeps the first maxLines lines of the text.</summary>
    public static void SetTextWithMaxLines(this tk2dTextMesh textMesh, string text, int maxLines) {
        textMesh.SetText(string.Join("\n", text.Split('\n').Take(maxLines)));
    }

    public static void CalculateContentLength(this tk2dUIScrollableArea scrollArea, float padding) {
        scrollArea.ContentLength = scrollArea.MeasureContentLength() + padding;
    }
}
