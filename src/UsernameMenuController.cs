/*
 * Asks for a player name. Setup points the OK button at Ok and slides the panel in. Ok ignores
 * blank or whitespace-only input, saves the trimmed name under "username", sets usernameInputDone
 * for a caller to poll, and then slides the panel out and destroys it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class UsernameMenuController : MonoBehaviour
{
  public tk2dUIItem okButton;
  public tk2dTextMesh titleText;
  public tk2dTextMesh okText;
  public tk2dUITextInput usernameInput;

  public bool usernameInputDone;

  public void Setup()
  {
    this.name = "UsernameMenu";
    okButton.sendMessageTarget = gameObject;
    okButton.SendMessageOnClickMethodName = "Ok";

    titleText.SetText(LanguageManager.GetText("username.title"));
    okText.SetText(LanguageManager.GetText("button.ok"));

    StartCoroutine(CoToggleMenu(true));
  }

  private void Ok()
  {
    string username = usernameInput.Text.Trim();
    if (string.IsNullOrEmpty(username))
    {
      return;
    }
    ObscuredPrefs.SetString("username", username);
    ObscuredPrefs.Save();
    usernameInputDone = true;
    StartCoroutine(CoToggleMenu(false));
  }

  public IEnumerator CoToggleMenu(bool display)
  {
    if (display)
    {
      // This is half the UI height downward: on a 1080 by 1920 screen it is -2275.6 / 2 ≈ -1137.8.
      transform.DOLocalMove(new Vector3(0, -UIUtility.GetScreenHeight() / 2, 0), 0.5f, false).SetEase(Ease.OutBack);
    }
    else
    {
      transform.DOLocalMove(new Vector3(0, 3000, 0), 0.25f, false).SetEase(Ease.InSine);
      // The 0.3-second wait outlasts the 0.25-second slide, so the object is destroyed only after
      // it reaches y = 3000.
      yield return new WaitForSeconds(0.3f);
      Destroy(gameObject);
    }
  }
}
