// Stand-ins for the outside services the game calls: GBNHZshow, the interstitial-ad service, and
// GBNHZshowReward, its rewarded-video prompt, show no ad and grant nothing; LANRIDORFlurry, the
// analytics wrapper, sends nothing. Each keeps and logs what it was asked.
using System.Collections.Generic;
using UnityEngine;

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();
    public int requests;

    public void Show() => Request("Show");
    public void ShowNow() => Request("ShowNow");

    void Request(string how)
    {
        requests++;
        Debug.Log("Ad requested (" + how + "), request " + requests);
    }
}

public class GBNHZshowReward : MonoBehaviour
{
    public GameObject btn;
    public int rewardType;
}

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();
    public readonly List<string> events = new List<string>();

    public void pSetEventStr(string name) => Record(name);
    public void pSetEventKeyVal(string key, string value) => Record(key + ": " + value);

    void Record(string text)
    {
        events.Add(text);
        Debug.Log("Analytics: " + text);
    }
}
