/*
 * Fills one highscore row with a rank, scores, a one-line name and one or two potion icons, and
 * puts its sprites and texts on sort orders one apart.
 */
using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// One row of the daily highscore table, filled as the player's own row is.
/// </summary>
public class ResultItemController : MonoBehaviour
{
  public tk2dTextMesh rankText;
  public tk2dTextMesh scoreText;
  public tk2dTextMesh potionText;
  public tk2dTextMesh nameText;
  public tk2dSprite goldIcon;
  public tk2dSprite potionIcon;
  public tk2dSprite potionIconSec;

  /// <summary>Sprites on the layer, texts one above so they draw over them.</summary>
  public void MoveToLayer(int layer)
  {
    // Layer 110, for example, puts the sprites at 110 and the texts at 111, still inside
    // GameController's 10-wide band.
    goldIcon.SortingOrder = layer;
    potionIcon.SortingOrder = layer;
    potionIconSec.SortingOrder = layer;
    rankText.SortingOrder = layer + 1;
    scoreText.SortingOrder = layer + 1;
    potionText.SortingOrder = layer + 1;
    nameText.SortingOrder = layer + 1;
  }

  public void Display(int rank, int score, int potionScore, string playername, string potionIconData)
  {
    rankText.SetText(rank + ".");
    scoreText.SetText(score.ToString());
    potionText.SetText(potionScore.ToString());
    // Only the first line of the name is kept.
    nameText.SetTextWithMaxLines(playername, 1);
    nameText.scale = Vector3.one;

    // "a/b" shows icons a and b, and "a/empty" hides the second icon. "a" alone logs a debug event
    // and leaves the second icon on with its old sprite.
    string[] splitString = potionIconData.Split(new char[] { '/' });
    potionIcon.SetSprite(splitString[0]);
    // The second icon is turned on first, so only the "empty" case hides it, even if an earlier
    // Display call hid it.
    potionIconSec.gameObject.SetActive(true);

    if (splitString.Length < 2)
    {
      GameAnalytics.NewErrorEvent(GAErrorSeverity.Debug, "potion icon data not 2 types");
    }
    else if (splitString[1] != "empty")
    {
      potionIconSec.SetSprite(splitString[1]);
    }
    else
    {
      potionIconSec.gameObject.SetActive(false);
    }
  }
}
