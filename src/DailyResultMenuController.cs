/*
 * Shows daily leaderboard results once the player has played today. Display keeps the
 * server-derived local time, slides the menu in and calls Today; the day button flips between
 * Today and Yesterday by rewriting its message name. Each switch stops running fetches and
 * restarts two coroutines: one rebuilds the ranked table, the other fills the player's own row
 * using the stored ID. Both query the date kept under fixedDailyGameTime, or the day before it,
 * and Close slides out, re-enables main buttons and destroys the menu.
 */
using UnityEngine;
using System.Collections;
using GameAnalyticsSDK;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using DG.Tweening;
using System;

public class DailyResultMenuController : MonoBehaviour
{
  public tk2dTextMesh descText;
  public tk2dUIItem closeButton;
  public tk2dTextMesh errorText;
  public tk2dUIScrollableArea scrollUI;
  public Transform content;
  public GameObject resultItemPrefab;

  public tk2dTextMesh userRank;
  public tk2dTextMesh userScore;
  public tk2dTextMesh userPotionScore;
  public tk2dTextMesh userName;
  public tk2dSprite goldIcon;
  public tk2dSprite potionIcon;
  public tk2dSprite potionIconSec;
  public tk2dTextMesh userErrorText;

  /// <summary>
  /// Local server time from Display, read only for the countdown in Today.
  /// </summary>
  public DateTime time;
  public tk2dTextMesh dayButtonText;
  public tk2dUIItem dayButton;

  /// <summary>
  /// Rows spawned by the last table load; destroyed and cleared at the start of each reload.
  /// </summary>
  private List<ResultItemController> resultItemList = new List<ResultItemController>();
  /// <summary>
  /// Handles kept so a day switch can stop both fetches; the two are always started together, so
  /// checking one is enough.
  /// </summary>
  private Coroutine dailyScoresRoutine;
  private Coroutine userScoreRoutine;

  public void Display(DateTime localTime)
  {
    this.name = "DailyResultMenu";
    closeButton.sendMessageTarget = gameObject;
    closeButton.SendMessageOnClickMethodName = "Close";

    errorText.SetText(LanguageManager.GetText("error.loading"));
    time = localTime;

    //toggle menu
    StartCoroutine(CoToggle(true));

    // display scores
    Today();
  }

  private void Today()
  {
    errorText.SetText(LanguageManager.GetText("error.loading"));
    dayButton.sendMessageTarget = gameObject;
    dayButton.SendMessageOnClickMethodName = "Yesterday";
    dayButtonText.SetText(LanguageManager.GetText("button.yesterday"));

    // The countdown runs to 23:59:59, not midnight, e.g. a time of 22:30:15 gives 1h 29m 44s.
    DateTime endDateTime = new DateTime(time.Year, time.Month, time.Day, 23, 59, 59);

    TimeSpan timeToNewDay = endDateTime - time;

    //Display time till we close
    string descString = LanguageManager.GetText("error.done");
    descString += "\n";
    descString += timeToNewDay.Hours + "h " + timeToNewDay.Minutes + "m " + timeToNewDay.Seconds + "s";
    descText.SetText(descString);

    // The query uses the stored daily date rather than time; both hold the same date when the menu
    // comes from the same-day branch of DailyController.
    DateTime queryDateTime = Convert.ToDateTime(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("fixedDailyGameTime"));

    // A request still pending for the other day would add its rows too.
    if (dailyScoresRoutine != null)
    {
      StopCoroutine(dailyScoresRoutine);
      StopCoroutine(userScoreRoutine);
    }
    dailyScoresRoutine = StartCoroutine(CoDisplayDailyScores(queryDateTime));
    userScoreRoutine = StartCoroutine(CoDisplayUserScore(queryDateTime));
  }

  /// <summary>
  /// Invoked by name through dayButton's SendMessage, so it must keep this exact name even though
  /// private.
  /// </summary>
  private void Yesterday()
  {
    errorText.SetText(LanguageManager.GetText("error.loading.highscores"));
    dayButton.sendMessageTarget = gameObject;
    dayButton.SendMessageOnClickMethodName = "Today";
    dayButtonText.SetText(LanguageManager.GetText("button.today"));

    DateTime newDayDateTime = Convert.ToDateTime(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("fixedDailyGameTime"));

    // get previous day
    newDayDateTime = newDayDateTime.AddDays(-1);
    descText.SetText(newDayDateTime.ToShortDateString());

    if (dailyScoresRoutine != null)
    {
      StopCoroutine(dailyScoresRoutine);
      StopCoroutine(userScoreRoutine);
    }
    dailyScoresRoutine = StartCoroutine(CoDisplayDailyScores(newDayDateTime));
    userScoreRoutine = StartCoroutine(CoDisplayUserScore(newDayDateTime));
  }

  private IEnumerator CoDisplayDailyScores(DateTime time)
  {
    // erase old items
    if (resultItemList.Count > 0)
    {
      foreach (ResultItemController item in resultItemList)
      {
        GameObject.Destroy(item.gameObject);
      }
      resultItemList.Clear();
    }

    print("display highscores");
    errorText.SetText(LanguageManager.GetText("error.loading"));

    // The date is sent as unpadded year, month and day query parameters.
    string url = "http://www.melnorix.com/alchemist/displayDailyScores.php?year=" + time.Year + "&month=" + time.Month + "&day=" + time.Day;
    WWW www = new WWW(url);
    yield return www;
    if (www.error == null)
    {
      // A null deserialization result, such as for a body of null, is shown as an empty table.
      Highscores highscores = JsonConvert.DeserializeObject<Highscores>(www.text);

      if (highscores == null)
      {
        print("empty");
        errorText.SetText(LanguageManager.GetText("error.highscores.empty"));
      }
      else
      {
        print("displayTable");
        // Rows stack downward from y -100 in 180-unit steps at x 640, z 76, e.g. rank 3 sits at y
        // -460.
        int xPos = 640;
        int yPos = -100;
        for (int i = 0; i < highscores.scores.Count; i++)
        {
          ResultItemController resItem = Instantiate(resultItemPrefab).GetComponent<ResultItemController>();
          resItem.transform.parent = content;
          resItem.transform.localPosition = new Vector3(xPos, yPos, 76f);
          resItem.MoveToLayer(55);
          resItem.Display(i + 1, highscores.scores[i].score, highscores.scores[i].potionScore, highscores.scores[i].playername,
                        highscores.scores[i].potionIconData);
          resItem.potionText.scale = Vector3.one;
          yPos -= 180;
          resultItemList.Add(resItem);
        }
        if (highscores.scores.Count > 0)
        {
          // Content length is recalculated only when rows exist, so the scroll range fits the new
          // list.
          scrollUI.CalculateContentLength(20f);
          errorText.SetText(string.Empty);
        }
        else
        {
          errorText.SetText(LanguageManager.GetText("error.highscores.empty"));
        }
      }
    }
    else
    {
      print("couldn load daily highscores");
      errorText.SetText(LanguageManager.GetText("error.highscores.load"));
    }
    yield return null;
  }

  /// <summary>
  /// Hides every element of the player's row while loading, so values from the previously shown day
  /// are not left on screen.
  /// </summary>
  private IEnumerator CoDisplayUserScore(DateTime time)
  {
    userRank.gameObject.SetActive(false);
    userScore.gameObject.SetActive(false);
    userPotionScore.gameObject.SetActive(false);
    userName.gameObject.SetActive(false);
    potionIcon.gameObject.SetActive(false);
    potionIconSec.gameObject.SetActive(false);
    goldIcon.gameObject.SetActive(false);

    print("display user score");
    userErrorText.SetText(LanguageManager.GetText("error.loading"));

    string url = "http://www.melnorix.com/alchemist/getUserScore.php?year=" + time.Year + "&month=" + time.Month + "&day=" + time.Day + "&id=" + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("ID");
    WWW www = new WWW(url);
    yield return www;
    if (www.error == null)
    {
      // The server marks a missing score with the word empty; whitespace is stripped first so
      // trailing newlines do not break the match.
      string returnedText = Regex.Replace(www.text, @"\s+", string.Empty);
      if (returnedText != "empty") {
        userErrorText.SetText(string.Empty);
        RootObject userDailyScore = JsonConvert.DeserializeObject<RootObject>(www.text);
        print(userDailyScore.DailyUserHighscores.playername);
        userRank.gameObject.SetActive(true);
        userScore.gameObject.SetActive(true);
        userPotionScore.gameObject.SetActive(true);
        userName.gameObject.SetActive(true);
        potionIcon.gameObject.SetActive(true);
        potionIconSec.gameObject.SetActive(true);
        goldIcon.gameObject.SetActive(true);
        userRank.SetText(userDailyScore.DailyUserHighscores.rank + ".");
        userScore.SetText(userDailyScore.DailyUserHighscores.score.ToString());
        userPotionScore.SetText(userDailyScore.DailyUserHighscores.potionScore.ToString());
        userName.SetTextWithMaxLines(userDailyScore.DailyUserHighscores.playername, 1);
        userName.scale = Vector3.one;

        // Sprite names are separated by '/': "a/b" shows both icons, "a/empty" hides the second,
        // and a lone name logs a debug analytics event while the second icon keeps whatever sprite
        // it had.
        string[] splitString = userDailyScore.DailyUserHighscores.potionIconData.Split(new char[] { '/' });
        potionIcon.SetSprite(splitString[0]);
        potionIconSec.gameObject.SetActive(true);

        if (splitString.Length < 2)
        {
          GameAnalytics.NewErrorEvent(GAErrorSeverity.Debug, "potion icon data not 2 types");
        }
        else
        {
          if (splitString[1] != "empty")
          {
            potionIconSec.SetSprite(splitString[1]);
          }
          else
          {
            potionIconSec.gameObject.SetActive(false);
          }
        }
      } else {
         userErrorText.SetText(LanguageManager.GetText("error.highscores.empty"));
      }
    }
    else
    {
      userErrorText.SetText(LanguageManager.GetText("error.highscores.load"));
    }
    yield return null;
  }

  private void Close()
  {
    StartCoroutine(CoToggle(false));
  }

  /// <summary>
  /// On screens with aspect ratio 2 or more the menu settles lower by half the screen offset.
  /// Closing hides the content first, then destroys the object at 0.4 s, before the 0.5 s tween
  /// ends.
  /// </summary>
  public IEnumerator CoToggle(bool display)
  { // better to destroy menu all the time just instantiate when needed
    if (display)
    {
      float offFactor = 0f;
      if (UIUtility.GetScreenRatio() >= 2f) {
        offFactor = UIUtility.GetScreenOffset() / 2f;
      }
      transform.DOLocalMove(new Vector3(0, -UIUtility.GetScreenHeight() / 2 - offFactor, 0), 1f, false).SetEase(Ease.OutBack);
    }
    else
    {
      content.gameObject.SetActive(false);
      transform.DOLocalMove(new Vector3(0, 3000, 0), 0.5f, false).SetEase(Ease.InOutSine);
      yield return new WaitForSeconds(0.4f);
      ToggleMainUIInteraction(true);
      Destroy(this.gameObject);
    }
  }

  /// <summary>
  /// Same collider toggle as in DailyController; closing this menu is what returns main-menu input
  /// after a same-day check.
  /// </summary>
  private void ToggleMainUIInteraction(bool active)
  {
    GameObject[] uiButtonList = GameObject.FindGameObjectsWithTag("button");
    foreach (GameObject but in uiButtonList)
    {
      but.GetComponent<BoxCollider>().enabled = active;
    }
  }
}
