/*
 * Gates entry to the daily mode. Load locks the main buttons, then CoGetServerTime confirms
 * internet access by fetching a public site, reads the server clock and compares its local
 * calendar date with the date stored under fixedDailyGameTime. A first visit or a new date stores
 * the time and starts the daily game, first fetching an ID and showing the username menu when
 * neither a username nor an ID is stored. A same date opens the result menu, and network or time
 * failures re-enable the buttons and show an error menu.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DailyController : MonoBehaviour
{

  /// <summary>
  /// Parent for every spawned menu; each is placed at local y 3000, out of view, before its own
  /// slide-in tween moves it down.
  /// </summary>
  public Transform mainAnchor;
  public GameObject UsernameMenuPrefab;
  public GameObject dailyResultMenuPrefab;
  public GameObject ErrorMenuPrefab;

  /// <summary>
  /// Enables or disables the BoxCollider on every object tagged "button", which is how main-menu
  /// clicks are blocked while a check or menu is active; each tagged object needs a BoxCollider.
  /// </summary>
  private void ToggleMainUIInteraction(bool active)
  {
    GameObject[] uiButtonList = GameObject.FindGameObjectsWithTag("button");
    foreach (GameObject but in uiButtonList)
    {
      but.GetComponent<BoxCollider>().enabled = active;
    }
  }

  /// <summary>
  /// Buttons are turned back on by the error paths, a failed ID fetch or the result menu closing.
  /// </summary>
  public void Load()
  {
    ToggleMainUIInteraction(false);
    StartCoroutine(CoGetServerTime());
  }

  private IEnumerator CoGetServerTime()
  {

    bool InternetConnectivity = false;

    Debug.Log("check network");
    // Reachability only says a network route exists, so a real request follows to confirm access.
    if (Application.internetReachability == NetworkReachability.NotReachable)
    {
      InternetConnectivity = false;
      Debug.Log("no network");
    }
    else
    {
      Debug.Log("check google");
      WWW www = new WWW(Uri.EscapeUriString("http://www.google.com"));

      yield return www;

      try
      {
        if (!string.IsNullOrEmpty(www.error))
        {
          InternetConnectivity = false;
        }
        else
        {
          InternetConnectivity = true;
        }
      }
      catch
      {
        InternetConnectivity = false;
      }
    }

    if (InternetConnectivity)
    {
      Debug.Log("check time");
      string url = "http://melnorix.com/time.php";
      WWW servertime = new WWW(url);
      yield return servertime;
      DateTime endTime;
      // The reply must parse as day, month, year, hour, minute and second digits with no
      // separators, surrounding whitespace allowed; anything else counts as a server error.
      if (servertime.error == null && !string.IsNullOrEmpty(servertime.text)
        && DateTime.TryParseExact(servertime.text, "ddMMyyyyHHmmss", null, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out endTime))
      {
        DateTime localEndTime = endTime.ToLocalTime();

        if (string.IsNullOrEmpty(ObscuredPrefs.GetString("fixedDailyGameTime")))
        { // new installed or havent done daily yet
          ObscuredPrefs.SetString("fixedDailyGameTime", localEndTime.ToString());
          ObscuredPrefs.Save();

          if (string.IsNullOrEmpty(ObscuredPrefs.GetString("username")) && string.IsNullOrEmpty(ObscuredPrefs.GetString("ID")))
          { // no username so show menu
            StartCoroutine(CoLoadUsernameMenu());
          }
          else
          {
            StartDaily();
          }
        }
        else
        {
          // Only the date part is compared, so a replay on the same local day, at any hour, opens
          // the results instead of a new game; the stored string is culture-formatted and parsed
          // back the same way.
          if (Convert.ToDateTime(ObscuredPrefs.GetString("fixedDailyGameTime")).Date != localEndTime.Date)
          {
            print("new day");
            ObscuredPrefs.SetString("fixedDailyGameTime", localEndTime.ToString());
            ObscuredPrefs.Save();
            StartDaily();
          }
          else
          {
            print("Same day");
            print("daily deck done");
            DailyResultMenuController resultCon = Instantiate(dailyResultMenuPrefab).GetComponent<DailyResultMenuController>();
            resultCon.transform.parent = mainAnchor;
            resultCon.transform.localPosition = new Vector3(0f, 3000f, 0f);

            resultCon.Display(localEndTime);
          }
        }
      }
      else
      {
        print("no server time");
        ToggleMainUIInteraction(true);
        DisplayError(DailyErrorController.DailyErrorType.servererror);
      }
    }
    else
    {
      Debug.Log("no network");
      ToggleMainUIInteraction(true);
      DisplayError(DailyErrorController.DailyErrorType.nointernet);
    }
  }

  private void DisplayError(DailyErrorController.DailyErrorType type)
  {
    DailyErrorController errorCon = Instantiate(ErrorMenuPrefab).GetComponent<DailyErrorController>();
    errorCon.transform.parent = mainAnchor;
    errorCon.transform.localPosition = new Vector3(0f, 3000f, 0f);
    errorCon.Display(type);
  }

  /// <summary>
  /// Sets the mode and done flag before starting the start animation of the MainController, which
  /// must sit on the same GameObject.
  /// </summary>
  private void StartDaily()
  {
    ObscuredPrefs.SetString("gameMode", "daily");
    ObscuredPrefs.SetBool("dailyDone", true);
    ObscuredPrefs.Save();

    MainController controller = GetComponent<MainController>();
    controller.StartCoroutine(controller.CoStartAnim());
  }

  /// <summary>
  /// Stores a fresh whitespace-stripped ID, shows the username menu and polls each frame until its
  /// usernameInputDone flag is set before starting the game.
  /// </summary>
  private IEnumerator CoLoadUsernameMenu()
  {
    string url = "http://melnorix.com/Matchagon/Daily/getID.php";
    WWW www = new WWW(url);
    yield return www;
    if (www.error == null)
    {
      string idString = www.text;
      string newIdString = Regex.Replace(idString, @"\s+", string.Empty);
      ObscuredPrefs.SetString("ID", newIdString);
      ObscuredPrefs.Save();
      print("New ID: " + ObscuredPrefs.GetString("ID"));

      UsernameMenuController usernameMenu = Instantiate(UsernameMenuPrefab).GetComponent<UsernameMenuController>();
      usernameMenu.transform.parent = mainAnchor;
      usernameMenu.transform.localPosition = new Vector3(0f, 3000f, 0f);
      usernameMenu.usernameInputDone = false;
      usernameMenu.Setup();

      while (!usernameMenu.usernameInputDone)
      {
        yield return null;
      }
      StartDaily();
    }
    else
    {
      // Clearing the stored time makes the next Load treat the day as unplayed, so a failed ID
      // fetch does not lock the player out of today.
      ObscuredPrefs.SetString("fixedDailyGameTime", string.Empty);
      ObscuredPrefs.Save();
      ToggleMainUIInteraction(true);
    }
    yield return null;
  }
}
