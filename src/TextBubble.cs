/*
 * Shows and hides a pooled speech bubble. CreateTextBubble sizes a background and shadow around
 * the given text and layers them under it, then bounces the bubble in from a tenth of its size
 * while fading everything in. CoRemove fades it out, drifts it up, and returns it to the "Pool"
 * spawn pool.
 */
using System.Collections;
using DG.Tweening;
using Holoville.HOTween;
using PathologicalGames;
using UnityEngine;

public class TextBubble : MonoBehaviour
{
    public tk2dSlicedSprite bg;
    public tk2dSlicedSprite shadow;
    public tk2dTextMesh text;

    public void CreateTextBubble(string bubbleText, Color32 bubbleColor, Vector3 bubblePos)
    {
        // Alpha is zeroed on all three parts first so the fade-in tweens below start from
        // invisible, even on a reused pooled object.
        bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 0);
        shadow.color = new Color(shadow.color.r, shadow.color.g, shadow.color.b, 0);
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);

        var textBounds = text.GetEstimatedMeshBoundsForString(bubbleText);

        text.text = bubbleText;
        text.Commit();

        // Takes a fresh layer so the bubble draws above everything placed earlier, with text one
        // above the background and the shadow one below.
        var spriteLayer = GameController.Instance.GetNextHighestSortLayer();

        text.SortingOrder = spriteLayer + 1;
        bg.SortingOrder = spriteLayer;
        shadow.SortingOrder = spriteLayer - 1;

        // Pads the measured text by 120 wide and 70 tall. Text extents of 100 by 20 give a 320 by
        // 110 bubble.
        bg.dimensions = new Vector2(textBounds.extents.x * 2 + 120, textBounds.extents.y * 2 + 70);
        shadow.dimensions = new Vector2(textBounds.extents.x * 2 + 120, textBounds.extents.y * 2 + 70);

        // Shifting left by the half-width centres text that grows rightward from its origin.
        text.transform.localPosition = new Vector3(textBounds.extents.x * -1, 15, text.transform.localPosition.z);

        gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        gameObject.transform.position = bubblePos;
        // Placed by world position, then the local z is forced to 0 so the bubble sits on its
        // parent's plane.
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,
            gameObject.transform.localPosition.y, 0);
        HOTween.To(transform, 0.5f, "localScale", Vector3.one, false, EaseType.EaseOutBounce, 0);

        HOTween.To(text, 0.3f,
            new TweenParms().Prop("color", new Color(text.color.r, text.color.g, text.color.b, 1)));
        HOTween.To(bg, 0.3f,
            new TweenParms().Prop("color", new Color(bg.color.r, bg.color.g, bg.color.b, 1)));
        HOTween.To(shadow, 0.3f,
            new TweenParms().Prop("color",
                new Color(shadow.color.r, shadow.color.g, shadow.color.b, 0.5f)));
    }

    public IEnumerator CoRemove()
    {
        HOTween.To(text, 0.3f,
            new TweenParms().Prop("color", new Color(text.color.r, text.color.g, text.color.b, 0)));
        HOTween.To(bg, 0.3f,
            new TweenParms().Prop("color", new Color(bg.color.r, bg.color.g, bg.color.b, 0)));
        HOTween.To(shadow, 0.3f,
            new TweenParms().Prop("color", new Color(shadow.color.r, shadow.color.g, shadow.color.b, 0)));

        HOTween.To(transform, 0.5f, "localPosition",
            new Vector3(transform.localPosition.x, transform.localPosition.y + 25, transform.localPosition.z), false,
            EaseType.EaseOutBounce, 0);

        // Waits 0.6 seconds so both the 0.3-second fades and the 0.5-second drift finish before
        // despawning.
        yield return new WaitForSeconds(0.6f);

        PoolManager.Pools["Pool"].Despawn(transform, PoolManager.Pools["Pool"].transform);
    }
}
