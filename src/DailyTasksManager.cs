/*
 * Keeps one persistent manager that generates three random daily tasks once per calendar day and
 * stores them in ObscuredPrefs. A check runs at Start, on resume from pause and through
 * CheckDailyTasks. It tests internet access, takes the time from a time server when it can and
 * from the device clock otherwise, and compares that date with the stored "fixedDailyTime". On a
 * new day it overwrites the stored time and calls CreateAchievements, which seeds its generator
 * from that date so the same day always gives the same tasks. On the same day it only sets
 * "DailyAchievementsReady".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DailyTasksManager : MonoBehaviour {


    /// <summary>
    /// The first instance survives scene loads; any later duplicate destroys its whole GameObject
    /// in Awake.
    /// </summary>
    public static DailyTasksManager Instance { get; private set; }

    void Awake() {
        if (Instance != null && Instance != this) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    /// <summary>
    /// The static reference is cleared only when the registered instance itself is destroyed, so a
    /// destroyed duplicate cannot null it.
    /// </summary>
    void OnDestroy() {
        if (Instance == this)
            Instance = null;
    }

	void Start () {

        StartCoroutine(CoCheckDailyTasks());
		
	}

    public void CheckDailyTasks()
    {
        StartCoroutine(CoCheckDailyTasks());
    }

    /// <summary>
    /// Resuming the app runs the check again, so coming back on a later day makes new tasks without
    /// a restart.
    /// </summary>
    void OnApplicationPause(bool isPaused) {

        //paused was false === we enter the game
        if (!isPaused) {
            StartCoroutine(CoCheckDailyTasks());

        }
    }


    IEnumerator CoCheckDailyTasks() {

        // A reachable network alone is not enough; a real request must also succeed before the
        // time server is used.
        bool InternetConnectivity = false;

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            InternetConnectivity = false;
        }
        else {
            WWW www = new WWW(System.Uri.EscapeUriString("http://www.google.com"));
            yield return www;

            try {

                if (!string.IsNullOrEmpty(www.error)) {
                    InternetConnectivity = false;
                }
                else {
                    InternetConnectivity = true;
                }

            }
            catch {
                InternetConnectivity = false;
            }
        }

        if (InternetConnectivity) {
            string url = "http://timeserver.example/time.php";
            WWW servertime = new WWW(url);
            yield return servertime;
            // TryParseExact with a null provider yields a value of unspecified kind. ToLocalTime
            // treats that as UTC, so the server text is read as UTC.
            System.DateTime newTime;
            // The answer must be non-empty text in the form day, month, four-digit year, hours,
            // minutes and seconds, with no separators; surrounding whitespace is allowed.
            if (servertime.error == null && servertime.text != null && servertime.text != string.Empty
                && System.DateTime.TryParseExact(servertime.text, "ddMMyyyyHHmmss", null, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out newTime)) {


                System.DateTime t = newTime.ToLocalTime();
                // An empty stored time means there are no tasks yet, so the time is stored and
                // tasks are generated.
                if (string.IsNullOrEmpty(ObscuredPrefs.GetString("fixedDailyTime"))) {
                    ObscuredPrefs.SetString("fixedDailyTime", t.ToString());
                    ObscuredPrefs.Save();
                    CreateAchievements();
                }
                else {


                    // Only the date part is compared, so any later time on the same day keeps the
                    // current tasks. The time is stored with ToString and read back with
                    // Convert.ToDateTime, both in the current culture.
                    if (System.Convert.ToDateTime(ObscuredPrefs.GetString("fixedDailyTime")).Date != t.Date) {
                        ObscuredPrefs.SetString("fixedDailyTime", t.ToString());
                        ObscuredPrefs.Save();
                        CreateAchievements();
                    }
                    else {
                        // On the same day the stored entries achievement0 to achievement2 are kept
                        // as they are, and only the ready flag is set.
                        ObscuredPrefs.SetBool("DailyAchievementsReady", true);
                        ObscuredPrefs.Save();
                    }

                }

            }
            else {
                // A failed or unreadable time answer falls back to the device clock, just like having
                // no connection.
                CheckAchievementsWithDeviceLocalTime();
            }
        }
        else {
            CheckAchievementsWithDeviceLocalTime();
        }

    }


    /// <summary>
    /// Follows the same store-or-compare rule as the server branch, but takes the date from the
    /// device's local clock.
    /// </summary>
    public void CheckAchievementsWithDeviceLocalTime() {

        System.DateTime t = System.DateTime.UtcNow.ToLocalTime();
        if (string.IsNullOrEmpty(ObscuredPrefs.GetString("fixedDailyTime"))) {
            ObscuredPrefs.SetString("fixedDailyTime", t.ToString());
            ObscuredPrefs.Save();
            CreateAchievements();
        }
        else {
            if (System.Convert.ToDateTime(ObscuredPrefs.GetString("fixedDailyTime")).Date != t.Date) {
                ObscuredPrefs.SetString("fixedDailyTime", t.ToString());
                ObscuredPrefs.Save();
                CreateAchievements();
            }
            else {
                ObscuredPrefs.SetBool("DailyAchievementsReady", true);
                ObscuredPrefs.Save();
            }
        }


    }

    public void CreateAchievements() {

        System.DateTime parsedTime = System.Convert.ToDateTime(ObscuredPrefs.GetString("fixedDailyTime"));

        // Day, month and year are joined without padding; for example, day 5 and month 3 give "53"
        // followed by the year digits. That is at most 2+2+4 = 8 digits for a four-digit year, so
        // int.Parse fits in an int.
        string dateSeed = parsedTime.Day.ToString() + parsedTime.Month.ToString() + parsedTime.Year.ToString();

        print(dateSeed);

        // The generator is seeded only from the stored date, so regenerating on the same date
        // gives the same three tasks.
        System.Random ra = new System.Random(int.Parse(dateSeed));

        // This list is shared by all three tasks, and each pick removes its type, so no type
        // repeats that day. At most six picks (three tasks of up to two parts) never empty the
        // six-entry list.
        List<int> typeTemp = new List<int>() { 0, 1, 2, 3, 4, 6 };


        for (int i = 0; i < 3; i++) {


            // These option lists are rebuilt for each task, so picks made in one task do not
            // affect the next.
            string res = string.Empty;
            List<int> ingredientTemp = new List<int>() { 0, 1, 2 };
            List<int> timeTemp = new List<int>() { 0, 1 };
            List<string> shapeTemp = new List<string>() { "circle", "square", "triangle", "x", "skull" };
            List<string> setTemp = new List<string>() { "pair", "tripple", "double", "mix", "set" };
            List<int> moneyTemp = new List<int>() { 5, 10, 15, 20, 25 };
            List<string> moneyMinMaxIngredient = new List<string>() { "3,4,5,6,7,8,9,10", "3,4,5,6,7,8" };
            List<string> moneyMinMaxTime = new List<string>() { "60,65,75,80,85,90,95,100", "8,12,15,18,20,25", "25,30,35,40,45,50", "25,30,35,40,45,50" };
            List<string> moneyMinMax = new List<string>() { "0", "0", "3,4,5,6,7,8", "5,6,7,8,9,10", "3,4,5", "3,4,5,6,7,8,9,10,11,12", "0" };

            int split = 1;
            // Next(0,101) returns 0 to 100 and values below 50 give two parts, so 50 out of 101
            // tasks are split.
            if (ra.Next(0, 101) < 50)
                split = 2;
            int typeIndex = 0;
            for (int g = 0; g < split; g++) {

                if (g == 1)
                    res += "/";

                // Each part is written as type followed by four comma-separated fields. A second
                // part is joined with "/", and a one-part task gets "/empty" as its second part.
                typeIndex = ra.Next(0, typeTemp.Count);
                res += typeTemp[typeIndex];
                res += ",";

                switch (typeTemp[typeIndex]) {

                    case 0:

                        // The picked index, 0 to 2, is written as the value and also chooses the
                        // range in moneyMinMaxTime; for example, index 1 draws one of
                        // 8,12,15,18,20,25.
                        int timeIndex = ra.Next(0, ingredientTemp.Count);
                        res += ingredientTemp[timeIndex];
                        res += ",";

                        string[] rg = moneyMinMaxTime[timeIndex].Split(new char[] { ',' });
                        res += rg[ra.Next(0, rg.Length)];
                        res += ",";
                        res += "empty,empty";

                        break;

                    case 1:

                        // This type and the next always write 0 and draw a number from 3 to 10.
                        timeIndex = 0;
                        res += timeTemp[timeIndex];
                        res += ",";

                        rg = moneyMinMaxIngredient[timeIndex].Split(new char[] { ',' });
                        res += rg[ra.Next(0, rg.Length)];
                        res += ",";
                        res += "empty,empty";

                        break;

                    case 2:
                        timeIndex = 0;
                        res += timeTemp[timeIndex];
                        res += ",";

                        int shapeIndex = ra.Next(0, shapeTemp.Count);

                        rg = moneyMinMaxIngredient[timeIndex].Split(new char[] { ',' });
                        string min = rg[ra.Next(0, rg.Length)];

                        // A skull target is capped at 3; for example, a drawn 7 becomes 3.
                        if (shapeTemp[shapeIndex] == "skull" && int.Parse(min) > 3)
                            min = "3";

                        res += min;
                        res += ",";

                        res += shapeTemp[shapeIndex];
                        res += ",";
                        res += "empty";
                        break;

                    case 3:

                        res += "0,";

                        rg = moneyMinMax[3].Split(new char[] { ',' });

                        res += rg[ra.Next(0, rg.Length)];

                        res += ",empty,empty";
                        break;

                    case 4:

                        res += "0,";
                        rg = moneyMinMax[4].Split(new char[] { ',' });


                        res += rg[ra.Next(0, rg.Length)];
                        res += ",";

                        int setIndex = ra.Next(0, setTemp.Count);
                        res += setTemp[setIndex];
                        res += ",";

                        res += "empty";

                        break;

                    case 5:

                        res += "0,";
                        rg = moneyMinMax[5].Split(new char[] { ',' });

                        res += rg[ra.Next(0, rg.Length)];
                        res += ",empty,empty";

                        break;

                    case 6:

                        // This type uses a copy of the set list without "mix". It caps the value
                        // at 15 when "set" is picked and writes "circle" in place of "skull".
                        List<string> setTempd = new List<string>(setTemp);
                        setTempd.Remove("mix");
                        int setIndexd = ra.Next(0, setTempd.Count);
                        res += "0,";
                        int randomTime = moneyTemp[ra.Next(0,moneyTemp.Count)];

                        if(setTempd[setIndexd] == "set" && randomTime > 15)
                            randomTime = 15;

                        res += randomTime;
                        res += ",";

                        shapeIndex = ra.Next(0, shapeTemp.Count);

                        if (shapeTemp[shapeIndex] == "skull") {
                            res += "circle";
                            res += ",";
                                
                        }
                        else {
                            res += shapeTemp[shapeIndex];
                            res += ",";
                        }


                        res += setTempd[setIndexd];

                        break;
                }


                if (split == 1)
                    res += "/empty";

                typeTemp.RemoveAt(typeIndex);
            }

            // Each task is saved as achievement0 to achievement2 with its Complete flag set to
            // false, so a new day resets progress on all three.
            ObscuredPrefs.SetString("achievement" + i, res);
            ObscuredPrefs.SetBool("achievement" + i + "Complete", false);
            ObscuredPrefs.SetBool("DailyAchievementsReady", true);
            ObscuredPrefs.Save();
        }



    }


}
