using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene, a clean clock and empty prefs in a folder of its own.</summary>
public abstract class Scene
{
    protected Scene()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("prefs").FullName;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Screen.width = 1080;
        Screen.height = 1920;
    }

    protected static T Add<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }
}
