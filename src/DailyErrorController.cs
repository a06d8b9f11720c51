/*
 * Error popup: Display wires the close button to Close by message name, sets the localized text
 * and slides in; Close slides it up and destroys it once the tween has run.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DailyErrorController : MonoBehaviour
{
  public tk2dUIItem closeButton;
  public tk2dTextMesh errorText;

  public void Close()
  {
    StartCoroutine(CoToggleMenu(false));
  }

  public void Display(DailyErrorType error)
  {
    this.name = "DailyErrorMenu";
    closeButton.sendMessageTarget = gameObject;
    closeButton.SendMessageOnClickMethodName = "Close";

    // The text key is "daily.error." plus the enum member name, e.g. "daily.error.servererror", so
    // renaming a member needs a matching key.
    this.errorText.SetText(LanguageManager.GetText("daily.error." + error.ToString()));

    StartCoroutine(CoToggleMenu(true));
  }

  public IEnumerator CoToggleMenu(bool display)
  { // better to destroy menu all the time just instantiate when needed
    if (display)
    {
      transform.DOLocalMove(new Vector3(0, -UIUtility.GetScreenHeight() / 2, 0), 0.2f, false).SetEase(Ease.OutBack);
    }
    else
    {
      transform.DOLocalMove(new Vector3(0, 2000, 0), 0.4f, false).SetEase(Ease.OutBack);
      yield return new WaitForSeconds(0.5f);
      Destroy(gameObject);
    }
  }

  public enum DailyErrorType
  {
    nointernet,
    servererror
  }
}
