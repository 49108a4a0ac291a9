using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine with the example's scenes registered.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        Scenes.Register();
        UnityEngine.Random.InitState(7);
        LANRIDORFlurry.Instance.events.Clear();
        bbool.knight = Activebot.knight = false;
    }

    /// <summary>Loads the game scene on the night after the saved one and runs its first frame.</summary>
    protected static ControlCam Night(int saved = 0)
    {
        PlayerPrefs.SetInt("gamemode", saved);
        Engine.LoadScene(1);
        Engine.Frame();
        return ControlCam.Instance;
    }

    protected static void Seconds(float seconds) => Engine.Frames((int)Math.Ceiling(seconds * 60));

    /// <summary>Switches on the first feed the setup left off, through its camera button.</summary>
    protected static int OpenFeed(ControlCam cc)
    {
        int feed = Enumerable.Range(0, Scenes.Feeds).First(i => cc.ActiveCam[i] == 1);
        Scenes.cameraButtons[feed].SwitchCam(feed);
        return feed;
    }

    /// <summary>A notice that hides itself two seconds after it was shown.</summary>
    protected static void HidesAfterTwoSeconds(GameObject notice)
    {
        Seconds(1.9f);
        Assert.True(notice.activeSelf);
        Seconds(0.2f);
        Assert.False(notice.activeSelf);
    }

    protected static Sprite Stars(MenuManager menu, int button) =>
        menu.lvlButton[button].transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite;

    protected static int BrokenFeed(ControlCam cc) => Array.IndexOf(cc.ActiveCam, 2);

    /// <summary>An object made off, so its components' fields are set before it wakes.</summary>
    protected static GameObject Off(string name, float x = 0, float y = 0, float z = 0) => Scenes.Make(name, null, x, y, z, false);

    protected static T Box<T>(GameObject go, float size = 1, bool trigger = false) where T : Collider, new()
    {
        var box = go.AddComponent<T>();
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        return box;
    }
}
