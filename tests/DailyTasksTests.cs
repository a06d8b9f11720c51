using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DailyTasksTests : Scene
{
    /// <summary>
    /// The three stored daily tasks, read from "achievement0" to "achievement2".
    /// </summary>
    static string[] Tasks() { return Enumerable.Range(0, 3).Select(i => ObscuredPrefs.GetString("achievement" + i)).ToArray(); }

    /// <summary>
    /// Only the date counts, so the time of day stored with it never changes the result.
    /// </summary>
    static DateTime StoredDay() { return Convert.ToDateTime(ObscuredPrefs.GetString("fixedDailyTime")).Date; }

    [Fact]
    public void OfflineTheDevicesDateGivesThreeTasksAndTheSameDateTheSameOnes()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Add<DailyTasksManager>();
        Engine.Run(0.1f);

        string[] tasks = Tasks();
        Assert.Equal(DateTime.Now.Date, StoredDay());
        // Each task is a first part and a second part split by '/', and the second part may be
        // "empty".
        Assert.All(tasks, t => Assert.Matches(@"^\d,[^/]+/(\d,.+|empty)$", t));
        Assert.True(ObscuredPrefs.GetBool("DailyAchievementsReady"));

        // With every pref cleared, the same date must rebuild exactly the same tasks.
        ObscuredPrefs.DeleteAll();
        DailyTasksManager.Instance.CheckDailyTasks();
        Assert.Equal(tasks, Tasks());
    }

    [Theory]
    [InlineData(null)]
    [InlineData("time.php")]
    public void TheServersDateOrTheDevicesWhenItFailsWritesTheTasks(string failing)
    {
        // Null fails no request; "time.php" fails the time request, and the device's date must
        // then be stored instead.
        HttpClient.DefaultProxy = new Proxy(failing);
        Add<DailyTasksManager>();
        Engine.Run(0.1f);
        Assert.Equal(DateTime.UtcNow.ToLocalTime().Date, StoredDay());
        Assert.All(Tasks(), t => Assert.NotEqual("", t));
        Assert.True(ObscuredPrefs.GetBool("DailyAchievementsReady"));
    }

    [Fact]
    public void AnEarlierDateRegeneratesTheTasksAndTheSameDateKeepsThem()
    {
        // A stored day three days back counts as stale, so the tasks are rebuilt and completion
        // flags are cleared.
        ObscuredPrefs.SetString("fixedDailyTime", DateTime.Now.AddDays(-3).ToString());
        ObscuredPrefs.SetBool("achievement1Complete", true);
        Add<DailyTasksManager>();
        Engine.Run(0.1f);
        Assert.Equal(DateTime.Now.Date, StoredDay());
        Assert.False(ObscuredPrefs.GetBool("achievement1Complete"));

        ObscuredPrefs.SetString("achievement0", "kept");
        ObscuredPrefs.SetBool("DailyAchievementsReady", false);
        // While paused nothing is checked; on resume the same day keeps the stored tasks and only
        // sets the ready flag.
        Engine.Pause(true);
        Assert.False(ObscuredPrefs.GetBool("DailyAchievementsReady"));
        Engine.Pause(false);
        Engine.Run(0.1f);
        Assert.Equal("kept", ObscuredPrefs.GetString("achievement0"));
        Assert.True(ObscuredPrefs.GetBool("DailyAchievementsReady"));
    }

    [Fact]
    public void ASecondManagerDestroysItselfAndTheFirstSurvivesASceneLoad()
    {
        DailyTasksManager first = Add<DailyTasksManager>();
        DailyTasksManager second = Add<DailyTasksManager>();
        // Unity's == reports a destroyed object as null, which Assert.Null would not see.
        Assert.True(second == null);

        SceneManager.LoadScene("GameScene");
        Assert.True(first != null);
        Assert.Same(first, DailyTasksManager.Instance);
    }

    [Fact]
    public void TasksKeepTheirRulesOnEveryDay()
    {
        DailyTasksManager manager = Add<DailyTasksManager>();
        var all = new List<string[]>();
        // Every day of one year must give two parts per task, five fields per used part, no
        // repeated type, skull goals of at most 3 and set goals of at most 15.
        for (DateTime day = new DateTime(2026, 1, 1); day.Year == 2026; day = day.AddDays(1))
        {
            ObscuredPrefs.SetString("fixedDailyTime", day.ToString());
            manager.CreateAchievements();
            string[][] parts = Tasks().Select(t => t.Split('/')).ToArray();
            Assert.All(parts, p => Assert.Equal(2, p.Length));
            string[][] used = parts.SelectMany(p => p).Where(p => p != "empty").Select(p => p.Split(',')).ToArray();
            Assert.Equal(used.Length, used.Select(p => p[0]).Distinct().Count());
            Assert.All(used, p => Assert.Equal(5, p.Length));
            Assert.All(used.Where(p => p[3] == "skull"), p => Assert.True(int.Parse(p[2]) <= 3));
            Assert.All(used.Where(p => p[4] == "set"), p => Assert.True(int.Parse(p[2]) <= 15));
            all.AddRange(used);
        }
        // Types 3 and 4 draw their goal from their whole list.
        Assert.Equal(new[] { 5, 6, 7, 8, 9, 10 }, Goals(all, "3"));
        Assert.Equal(new[] { 3, 4, 5 }, Goals(all, "4"));
    }

    static int[] Goals(List<string[]> parts, string type)
    {
        return parts.Where(p => p[0] == type).Select(p => int.Parse(p[2])).Distinct().OrderBy(n => n).ToArray();
    }
}
