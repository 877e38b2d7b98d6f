using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// The engine's and the SDK's stand-ins hold static state, as the engine and the SDK do.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh device and game for each test; the game's log is read from the console.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly List<bool> loggedInEvents = new List<bool>();
    protected FBMainMenu menu;
    protected FBLoginButton button;

    protected GameTest()
    {
        Console.SetOut(log);
        foreach (Type type in new[] { typeof(FBMainMenu), typeof(gameConfigs) })
        {
            Component kept = UnityEngine.Object.FindObjectOfType(type) as Component;
            if (kept) UnityEngine.Object.Destroy(kept.gameObject);
        }
        Application.LoadLevel("MainMenu");
        PlayerPrefs.DeleteAll();
        PushNotificator.Tags.Clear();
        FB.LogOut();
        FacebookStandIn.Reset();
        FBMainMenu.IsShareOnLoggedIn = false;
        LevelEnabler.SharedDone = false;
        GlobalVariables.iCurrentLevel = 1;
        FBMainMenu.LoggedInEvent += loggedInEvents.Add;
    }

    /// <summary>The game's first scene, as the example builds it.</summary>
    protected void StartGame()
    {
        new GameObject("gameConfigs").AddComponent<gameConfigs>();
        button = new GameObject("FBLoginButton").AddComponent<FBLoginButton>();
        menu = FBMainMenu.Instance;
    }

    protected int Coins
    {
        get { return PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable); }
    }

    public void Dispose()
    {
        FBMainMenu.LoggedInEvent -= loggedInEvents.Add;
    }
}
