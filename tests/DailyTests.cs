using System;
using System.Net.Http;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DailyTests : Scene
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts from a freshly built main
    /// menu.
    /// </summary>
    public DailyTests() { MainMenuScene.Build(); }

    void ClickDaily()
    {
        Engine.Run(0.1f);
        MainMenuScene.Click("DailyButton");
    }

    /// <summary>
    /// Seeds a returning player, so no ID request and no name prompt are needed.
    /// </summary>
    void Player(string id, DateTime day)
    {
        ObscuredPrefs.SetString("ID", id);
        ObscuredPrefs.SetString("username", "Zed");
        ObscuredPrefs.SetString("fixedDailyGameTime", day.ToString());
    }

    /// <summary>
    /// Open menus turn off the collider of the first "button"-tagged object, so this reads whether
    /// the main buttons take clicks.
    /// </summary>
    static bool ButtonsOn() { return GameObject.FindGameObjectsWithTag("button")[0].GetComponent<BoxCollider>().enabled; }

    [Fact]
    public void FirstTimeAsksTheNameThenStartsTheDaily()
    {
        ClickDaily();
        Assert.False(ButtonsOn());
        Engine.Run(1);
        // With no stored ID the first click fetches one and then asks for a name before the daily
        // starts.
        Assert.NotEqual("", ObscuredPrefs.GetString("ID"));
        Assert.Equal("Choose your player name", Text("titleText"));

        MainMenuScene.Click("okButton");
        Engine.Run(1);
        Assert.True(Shown<UsernameMenuController>());

        Engine.Find<tk2dUITextInput>()[0].Text = "Zed";
        MainMenuScene.Click("okButton");
        Engine.Run(1);
        Assert.Equal("Zed", ObscuredPrefs.GetString("username"));
        Assert.Equal("daily", ObscuredPrefs.GetString("gameMode"));
        Assert.True(ObscuredPrefs.GetBool("dailyDone"));
        Assert.Equal("GameScene", ObscuredPrefs.GetString("sceneToLoad"));
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ANewDayReplacesTheStoredDayAndStartsTheDaily()
    {
        // A time answer that ends in a line break is still read.
        HttpClient.DefaultProxy = new Proxy(null, new TimeServer(DateTime.UtcNow.ToString("ddMMyyyyHHmmss") + "\r\n"));
        Player("a1", DateTime.Now.AddDays(-1));
        ClickDaily();
        Engine.Run(1);
        Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(ObscuredPrefs.GetString("fixedDailyGameTime")).Date);
        Assert.False(Shown<UsernameMenuController>());
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheSameDayShowsTheResultsTodayAndYesterday()
    {
        // Server entries carry UTC dates, while the player's stored day is local.
        DateTime today = DateTime.UtcNow, yesterday = today.AddDays(-1);
        Scores("[" + Entry(today, "a1", "Alice", 150, "fire/water") + "," + Entry(today, "b2", "Bob", 210, "earth/empty")
            + "," + Entry(yesterday, "c3", "Carol", 55, "air/empty") + "]");
        Player("a1", today.ToLocalTime());
        ClickDaily();
        Engine.Run(1.5f);

        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.StartsWith("Daily challenge done! The next one starts in\n", Text("descText"));
        var rows = Engine.Find<ResultItemController>();
        // Rows are ranked by combined score, so Bob's 210 comes above Alice's 150.
        Assert.Equal(new[] { "1.", "Bob", "2.", "Alice" }, new[] { rows[0].rankText.text, rows[0].nameText.text, rows[1].rankText.text, rows[1].nameText.text });
        // Bob's second icon is "empty", so it stays hidden.
        Assert.False(rows[0].potionIconSec.gameObject.activeSelf);
        Assert.Equal("", Text("errorText"));
        var menu = Engine.Find<DailyResultMenuController>()[0];
        // The user's score shows the "score" field, not the combined one: 150 - 30 gives 120.
        Assert.Equal(new[] { "2.", "Alice", "120", "fire", "water" }, new[] { Text("userRank"), Text("userName"), Text("userScore"),
            menu.potionIcon.spriteName, menu.potionIconSec.spriteName });

        MainMenuScene.Click("dayButton");
        Engine.Run(1);
        // Yesterday's view shows its date, and the player has no entry on that day.
        Assert.Equal(yesterday.ToLocalTime().ToShortDateString(), Text("descText"));
        Assert.Equal("Carol", Assert.Single(Engine.Find<ResultItemController>()).nameText.text);
        Assert.Equal("No scores yet.", Text("userErrorText"));
        Assert.Equal("Today", Text("dayButtonText"));

        MainMenuScene.Click("closeButton");
        Engine.Run(1);
        Assert.False(Shown<DailyResultMenuController>());
        Assert.True(ButtonsOn());
    }

    static string Entry(DateTime day, string id, string name, int combined, string icons)
    {
        // The score is the combined score less a fixed potion score of 30, so a combined 150
        // stores 120.
        return "{\"date\":\"" + day.ToString("yyyy-MM-dd") + "\",\"id\":\"" + id + "\",\"playername\":\"" + name + "\",\"score\":" + (combined - 30)
            + ",\"potionScore\":30,\"combinedScore\":" + combined + ",\"potionIconData\":\"" + icons + "\"}";
    }

    [Fact]
    public void ADayWithNoScoresShowsTheEmptyText()
    {
        Player("a1", DateTime.Now);
        ClickDaily();
        Engine.Run(1.5f);
        Assert.Equal("No scores yet.", Text("errorText"));
        Assert.Equal("No scores yet.", Text("userErrorText"));
    }

    [Theory]
    [InlineData("network", "No internet connection. The daily challenge needs one.")]
    [InlineData("time.php", "The server can't be reached. Please try again later.")]
    [InlineData("garbled", "The server can't be reached. Please try again later.")]
    public void FailuresShowTheErrorMenuThatCloses(string failing, string text)
    {
        if (failing == "network") Application.internetReachability = NetworkReachability.NotReachable;
        else if (failing == "garbled") HttpClient.DefaultProxy = new Proxy(null, new TimeServer("<html>Service unavailable</html>"));
        else HttpClient.DefaultProxy = new Proxy(failing);
        ClickDaily();
        Engine.Run(1);
        Assert.Equal(text, Text("errorText"));
        Assert.True(ButtonsOn());

        MainMenuScene.Click("closeButton");
        Engine.Run(1);
        Assert.False(Shown<DailyErrorController>());
    }

    [Fact]
    public void AFailingIdRequestClearsTheStoredDay()
    {
        HttpClient.DefaultProxy = new Proxy("getID.php");
        ClickDaily();
        Engine.Run(1);
        // A failed ID request must leave neither an ID nor a stored day, and must not ask for the
        // name.
        Assert.Equal("", ObscuredPrefs.GetString("fixedDailyGameTime"));
        Assert.Equal("", ObscuredPrefs.GetString("ID"));
        Assert.False(Shown<UsernameMenuController>());
        Assert.True(ButtonsOn());
    }
}
