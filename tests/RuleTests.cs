/*
 * Unity scene tests for the night-shift game's rules: the clock and power drain, camera feeds,
 * doors, level menu, stars and save keys, monster zones, and status thresholds. Each test opens a
 * night or scene through the GameTest helpers, sets fields on the live objects, and runs frames or
 * calls the handlers directly before asserting.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules the jobs rest on, related cases grouped.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void ClockTextAndTheDrainOnALaterNight()
    {
        var cc = Night(2);
        // A timer of 1250 reads "1:00" and 1400 reads "1:07", so 150 more timer units move the
        // clock seven minutes.
        cc.timer = 1250;
        Engine.Frame();
        Assert.Equal("1:00", cc.time.text);
        cc.timer = 1400;
        Engine.Frame();
        Assert.Equal("1:07", cc.time.text);

        cc.flashlight();
        Object.FindObjectOfType<DoorClick>().OnClick(2);
        float before = cc.energy.fillAmount;
        // The drain is applied on a later frame, so the loop runs until the fill amount first
        // changes, giving up after 130 frames.
        for (int i = 0; i < 130 && cc.energy.fillAmount == before; i++) Engine.Frame();
        // The expected single drop is 0.03 + 0.01·√9.75 ≈ 0.0612, compared to four decimal places.
        Assert.Equal(0.01f * 3 + 0.01f * MathF.Sqrt(3 * 3.25f), before - cc.energy.fillAmount, 4);
    }

    [Fact]
    public void SwitchCameraRefusesMarkedFeedsAndWearsThem()
    {
        var cc = Night();
        // The office view's index is the feed count, one past the last feed; off is the first feed
        // marked 1 in ActiveCam.
        int office = Scenes.Feeds, off = Array.IndexOf(cc.ActiveCam, 1);
        foreach (int refused in new[] { off, BrokenFeed(cc) })
        {
            // White noise is cleared first, so the assertion shows that the refused switch turned
            // it on.
            cc.WhiteNoise.SetActive(false);
            cc.SwitchCamera(refused);
            Assert.True(cc.WhiteNoise.activeSelf);
            Assert.Equal(office, cc.activCam);
        }

        int feed = OpenFeed(cc);
        cc.SwitchCamera(feed);
        Assert.Equal("Ventilation - 100%", cc.ventText.text);
        (cc.brokenChanceCam, cc.brokeValueCam, cc.brokeValueVent) = (100, 20, 20);
        (cc.cameraPower[feed], cc.ventilationPower[feed]) = (20, 20);
        // With a 100% break chance and both powers at the break values, moving away and back marks
        // the feed 2, turns on its colour curves and changes the vent text.
        cc.SwitchCamera(office);
        cc.SwitchCamera(feed);
        Assert.Equal(feed, cc.activCam);
        Assert.Equal(2, cc.ActiveCam[feed]);
        Assert.True(cc.cameraObjects[feed].GetComponent<ColorCorrectionCurves>().enabled);
        Assert.Equal("They are coming!!!", cc.ventText.text);
        cc.SwitchCamera(office);
        // A feed marked 2 is refused like the others and leaves the office in view.
        cc.SwitchCamera(feed);
        Assert.Equal(office, cc.activCam);
        Assert.True(cc.WhiteNoise.activeSelf);
    }

    [Fact]
    public void SwitchCamRefusesPastTheAllowanceAndTurnsOffAgain()
    {
        var cc = Night();
        int[] feeds = { OpenFeed(cc), OpenFeed(cc), OpenFeed(cc) };
        int spare = Array.IndexOf(cc.ActiveCam, 1), broken = BrokenFeed(cc);
        // With three feeds open, toggling a feed marked 1 or a broken one changes neither its mark
        // nor the count of 3.
        Scenes.cameraButtons[spare].SwitchCam(spare);
        Scenes.cameraButtons[broken].SwitchCam(broken);
        Assert.Equal(3, cc.CountFreeCam);
        Assert.Equal(1, cc.ActiveCam[spare]);
        Assert.Equal(2, cc.ActiveCam[broken]);

        var button = Scenes.cameraButtons[feeds[0]];
        Assert.True(button.ActiveCam.activeSelf);
        // Toggling an open feed marks it 1, drops the count from 3 to 2, and shows the off sprite.
        button.SwitchCam(feeds[0]);
        Assert.Equal(2, cc.CountFreeCam);
        Assert.Equal(1, cc.ActiveCam[feeds[0]]);
        Assert.Equal(button.offSprite, button.buttonImage[feeds[0]].sprite);
        Assert.False(button.ActiveCam.activeSelf);
    }

    [Fact]
    public void ShuttingASecondDoorOpensTheFirst()
    {
        var cc = Night();
        var doors = Object.FindObjectOfType<DoorClick>();
        doors.OnClick(0);
        // Only one door can be shut, so shutting the right door opens the left one, and countdoor
        // stays 1.
        doors.OnClick(1);
        Assert.Equal(1, cc.countdoor);
        Assert.Equal("opendoor", cc.doorLeft.state);
        Assert.Equal("closedoorR", cc.doorRight.state);
        Assert.Equal(doors.OpenD, doors.buttonImage[0].sprite);
        Assert.Equal(doors.CloseD, doors.buttonImage[1].sprite);
    }

    [Fact]
    public void LevelButtonsLockPastLevelMaxAndShowSavedStars()
    {
        PlayerPrefs.SetInt("LevelEnded", 4);
        PlayerPrefs.SetInt("lvl1", 3);
        PlayerPrefs.SetInt("lvl2", 9);
        Engine.LoadScene(0);
        var menu = Object.FindObjectOfType<MenuManager>();
        // LevelMax is set after the load, so the next frame must apply it.
        menu.playerInfo.LevelMax = 2;
        Engine.Frame();
        // Index 0 (saved 3) shows star[3], and index 1 (saved 9) gets no sprite. Indexes 2 and 4,
        // both past LevelMax 2, show star[4] and hide their text.
        Assert.Equal(menu.star[3], Stars(menu, 0));
        Assert.Null(Stars(menu, 1));
        Assert.Equal(menu.star[4], Stars(menu, 2));
        Assert.Equal(menu.star[4], Stars(menu, 4));
        Assert.False(menu.lvlButton[4].transform.Find("Text").GetComponent<Text>().enabled);
    }

    [Fact]
    public void StarsAreSavedWhenBetterAndRestartKeepsASavedNight()
    {
        Night();
        var gm = GameManager.Instance;
        gm.playerInfo.LevelCurrent = 1;
        gm.playerInfo.Star = 1;
        gm.Win();
        Assert.Equal(1, PlayerPrefs.GetInt("lvl1"));
        gm.playerInfo.Star = 5;
        // A Star of 5 is saved as 3, which replaces the earlier 1.
        gm.Win();
        Assert.Equal(3, PlayerPrefs.GetInt("lvl1"));

        PlayerPrefs.SetInt("gamemode", 4);
        PlayerPrefs.SetInt("Save", 1);
        // Restarting keeps gamemode 4, deletes Save and logs a replay event. Two frames later the
        // camera controller runs mode 5.
        gm.LevelRestart();
        Assert.Equal(4, PlayerPrefs.GetInt("gamemode"));
        Assert.False(PlayerPrefs.HasKey("Save"));
        Assert.Contains("Replay Level 4", LANRIDORFlurry.Instance.events);
        Engine.Frames(2);
        Assert.Equal(5, ControlCam.Instance.gameMode);
    }

    [Fact]
    public void LightPushesAMonsterBackButNotPastZoneZero()
    {
        var cc = Night();
        var bear = cc.enemy[0];
        var brain = bear.GetComponent<botcontroller>();
        bear.SetActive(true);
        foreach (int zone in new[] { 2, 0 })
        {
            // The bear is placed at its zone waypoint with that zone's light on. Zone 2 falls back
            // to 1, but zone 0 stays at 0. Both cases set changeChance to -15.
            brain.CurZone = zone;
            bear.transform.position = brain.WPzone[zone].transform.position;
            cc.spot[zone].SetActive(true);
            Engine.Frames(2);
            Assert.Equal(Math.Max(zone - 1, 0), brain.CurZone);
            Assert.Equal(-15, brain.changeChance);
        }

        cc.spot[0].SetActive(false);
        (brain.chanceForward[0], brain.chanceStay[0], brain.changeChance) = (100, -100, 0);
        int power = cc.cameraPower.Sum();
        // Each frame forces a forward move out of zone 0 until some camera power drops, for at
        // most 20 frames.
        for (int i = 0; i < 20 && cc.cameraPower.Sum() == power; i++)
        {
            (brain.CurZone, brain.countWp) = (0, brain.countWPNeed);
            Engine.Frame();
            Assert.Equal(1, brain.CurZone);
        }
        Assert.True(cc.cameraPower.Sum() < power);
        // Only entries before the feed count can lose power, and the rest stay at 100.
        Assert.All(cc.cameraPower.Skip(Scenes.Feeds), p => Assert.Equal(100, p));
    }

    [Fact]
    public void StatusThresholdsAndRebootTime()
    {
        var cc = Night(1);
        var status = Scenes.statusPanel.GetComponent<CamStatusControl>();
        int[] power = { 71, 70, 41, 40 };
        // Powers 71, 70, 41 and 40 show good, normal, normal and low, so the bands change between
        // 71 and 70 and between 41 and 40.
        power.CopyTo(cc.cameraPower, 0);
        Scenes.statusPanel.SetActive(true);
        Assert.Equal(new[] { status.statusGood, status.statusNormal, status.statusNormal, status.statusLow },
            status.camStatusImages.Take(4).Select(i => i.sprite));
        status.RebootCam(3);
        // Rebooting camera 3 at power 40 takes 17. Rebooting vent 0 at 52 takes 14.6 and restores
        // it to 100.
        Assert.Equal(17, status.rebootTime);
        cc.ventilationPower[0] = 52;
        status.RebootVent(0);
        Assert.Equal(14.6f, status.rebootTime, 4);
        Assert.Equal(100, cc.ventilationPower[0]);
    }
}
