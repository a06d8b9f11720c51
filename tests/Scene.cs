using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene, a clean clock and empty prefs in a folder of its
/// own, with every request going to the server stand-in.</summary>
public abstract class Scene
{
    static readonly string scoresPath = Path.GetTempFileName();
    static readonly Lazy<ScoreServer> server = new Lazy<ScoreServer>(() =>
    {
        var s = new ScoreServer(scoresPath);
        s.Start();
        return s;
    });

    protected Scene()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("prefs").FullName;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Screen.width = 1080;
        Screen.height = 1920;
        File.WriteAllText(scoresPath, "[]");
        HttpClient.DefaultProxy = new Proxy(null);
    }

    /// <summary>Every request goes to the server stand-in, or the one given, but those for the failing page.</summary>
    protected class Proxy : IWebProxy
    {
        readonly string failingPage;
        readonly ScoreServer to;
        public Proxy(string failingPage, ScoreServer to = null) { this.failingPage = failingPage; this.to = to; }
        public ICredentials Credentials { get; set; }
        public bool IsBypassed(Uri host) { return false; }

        public Uri GetProxy(Uri destination)
        {
            return new Uri("http://127.0.0.1:" + (failingPage != null && destination.AbsolutePath.EndsWith("/" + failingPage) ? 9 : (to ?? server.Value).Port));
        }
    }

    /// <summary>A server stand-in whose time.php answers the given text.</summary>
    protected class TimeServer : ScoreServer
    {
        readonly string time;
        public TimeServer(string time) : base(scoresPath) { this.time = time; Start(); }

        public override KeyValuePair<int, string> Answer(Uri uri)
        {
            return uri.AbsolutePath.EndsWith("/time.php") ? new KeyValuePair<int, string>(200, time) : base.Answer(uri);
        }
    }

    protected static void Scores(string json) { File.WriteAllText(scoresPath, json); }

    protected static T Add<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    /// <summary>The text of the newest active text mesh of that name.</summary>
    protected static string Text(string name) { return Engine.Find<tk2dTextMesh>().Last(t => t.name == name).text; }

    protected static bool Shown<T>() { return Engine.Find<T>().Any(); }
}
