using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Slide-in statistics panel opened from the settings menu. Closing it turns the main buttons back
/// on, which the settings menu leaves to it.
/// </summary>
public class StatisticsMenuController : MonoBehaviour
{
    public tk2dUIItem closeButton;
    public tk2dTextMesh titleText;

    public void Display()
    {
        closeButton.sendMessageTarget = gameObject;
        closeButton.SendMessageOnClickMethodName = "Close";

        titleText.SetText(LanguageManager.GetText("statistics.statistics"));

        StartCoroutine(CoToggleMenu(true));

        gameObject.name = "StatisticsMenu";
    }

    private void Close()
    {
        StartCoroutine(CoToggleMenu(false));
    }

    public IEnumerator CoToggleMenu(bool display)
    {
        if (display)
        {
            transform.DOLocalMove(new Vector3(0, -(UIUtility.GetScreenHeight() / 2), 0), 0.5f)
                .SetEase(Ease.OutBack);
        }
        else
        {
            transform.DOLocalMove(new Vector3(0, 3000, 0), 0.25f).SetEase(Ease.InSine);

            yield return new WaitForSeconds(0.3f);
            UIUtility.ToggleButtons(true);

            Destroy(gameObject);
        }
    }
}
