/*
 * Shows a one-shot banner that drops in from above, celebrates a finished daily task and then
 * removes itself. Display parents it to the game's scaler anchor at y 500 and starts the sequence.
 * The banner slides in, waits one second, spawns particles, shakes the screen and itself, and
 * tints its background. After two more seconds it slides out, clears GameController's
 * isDisplayingDailyTaskCompleteFloater flag and destroys itself.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Holoville.HOTween;

public class DailyTaskCompleteFloaterController : MonoBehaviour {


    public tk2dSprite bg;
    public tk2dTextMesh text;

    public GameObject completeParticlePrefab;

    void MoveToLayer(int layer) {
        bg.SortingOrder = layer;
        text.SortingOrder = layer + 1;

    }

    public void Display() {
        transform.parent = GameController.Instance.scalerAnchor;
        transform.localPosition = new Vector3(0, 500, 0);
        StartCoroutine(CoToggleMenu());
    }

    IEnumerator CoToggleMenu() {


        // iPhone X type screens stop the banner lower, at y -500 instead of -200.
        if (UIUtility.GetIphoneType() == UIUtility.iPhoneType.iphonex) {
            transform.DOLocalMove(new Vector3(0, -500, 0), 0.5f).SetEase(Ease.OutBack);
        }
        else {
            transform.DOLocalMove(new Vector3(0, -200, 0), 0.5f).SetEase(Ease.OutBack);
        }

        yield return new WaitForSeconds(1f);

        GameObject completePart = Instantiate(completeParticlePrefab);
        completePart.transform.position = transform.position;
        // The particles sort at order 101.
        completePart.GetComponent<SortingLayerExposed>().UpdateOrder(101);

        GameController.Instance.ShakeScreen(10, 0.3f);
        AudioController.Play("dailyTaskComplete");

        // The 0.5 second shake and the 0.3 second tint both finish within the two-second wait,
        // before the slide-out starts.
        HOTween.Shake(transform, 0.5f, "localScale", new Vector3(1.2f, 1.2f, 0), 6, 0.5f);
        Color32 completeColor = new Color32(132, 249, 218, 255);
        HOTween.To(bg, 0.3f, "color", (Color)completeColor, false, EaseType.EaseOutSine, 0f);
        yield return new WaitForSeconds(2f);
        transform.DOLocalMove(new Vector3(0, 500, 0), 0.5f).SetEase(Ease.InSine);
        yield return new WaitForSeconds(0.5f);
        GameController.Instance.isDisplayingDailyTaskCompleteFloater = false;
        Destroy(gameObject);
    }

}
