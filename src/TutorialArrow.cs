/*
 * Drives a pooled tutorial arrow that fades in when spawned and bobs up and down while pointing.
 * PointTo starts the bobbing loop, and despawning stops it. CoRemove fades the arrow out and
 * despawns it.
 */
using System.Collections;
using DG.Tweening;
using Holoville.HOTween;
using PathologicalGames;
using UnityEngine;

public class TutorialArrow : MonoBehaviour
{
    public tk2dSprite sprite;

    private IEnumerator pointRoutine;

    public bool canPoint;

    private void Awake()
    {
        // Creates the enumerator once, so the same instance is passed to both StartCoroutine and
        // StopCoroutine.
        pointRoutine = CoPoint();
    }

    public void PointTo()
    {
        // Must be set before the coroutine starts, or CoPoint's loop exits at once.
        canPoint = true;

        StartCoroutine(pointRoutine);

        sprite.SortingOrder = GameController.Instance.GetNextHighestSortLayer();
    }

    // Called when spawned on the spawn pool
    private void OnSpawned()
    {
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);

        HOTween.To(sprite, 0.2f, "color", new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1), false,
            EaseType.EaseOutSine, 0);
    }

    // Called when despawned on the spawn pool
    private void OnDespawned()
    {
        canPoint = false;

        StopCoroutine(pointRoutine);
    }

    public IEnumerator CoRemove()
    {
        HOTween.To(sprite, 0.2f, "color", new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0), false,
            EaseType.EaseOutSine, 0);

        yield return new WaitForSeconds(0.2f);

        PoolManager.Pools["Pool"].Despawn(transform);
    }

    public IEnumerator CoPoint()
    {
        while (canPoint)
        {
            // Each cycle takes 1.5 seconds: 0.5 seconds rising 50 units, a 0.75-second wait, then
            // 0.5 seconds falling back and another 0.75-second wait.
            transform.DOMoveY(transform.position.y + 50, 0.5f).SetEase(Ease.InSine);

            yield return new WaitForSeconds(0.75f);

            transform.DOMoveY(transform.position.y - 50, 0.5f).SetEase(Ease.OutSine);

            yield return new WaitForSeconds(0.75f);
        }
    }
}
