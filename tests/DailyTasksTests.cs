using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class DailyTasksTests : Scene
{
    static string[] Tasks() { return Enumerable.Range(0, 3).Select(i => ObscuredPrefs.GetString("achievement" + i)).ToArray(); }

    [Fact]
    public void OfflineTheDevicesDateGivesThreeTasksAndTheSameDateTheSameOnes()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Add<DailyTasksManager>();
        Engine.Run(0.1f);

        string[] tasks = Tasks();
        Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(ObscuredPrefs.GetString("fixedDailyTime")).Date);
        Assert.All(tasks, t => Assert.Matches(@"^\d,[^/]+/(\d,.+|empty)$", t));
        Assert.True(ObscuredPrefs.GetBool("DailyAchievementsReady"));

        ObscuredPrefs.DeleteAll();
        DailyTasksManager.Instance.CheckDailyTasks();
        Assert.Equal(tasks, Tasks());
    }
}
