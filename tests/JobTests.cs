/*
 * Runs the game's scripts through the example's scenes and checks one feature per xUnit fact. Each
 * test starts from GameTest's reset and loads a scene, usually through Night, which also runs one
 * frame. It then calls public methods or sets fields, advances time with Engine.Frame,
 * Engine.Frames or Seconds (60 frames per simulated second, rounded up), and asserts on objects,
 * sprites, PlayerPrefs and the recorded sounds, ad requests and analytics events. Tests share the
 * engine's static state, so they depend on GameTest's reset and on running one at a time.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job the game's scripts offer, run through the example's scenes.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void MainMenuAndLevelList()
    {
        // Starting the menu with param_level 1 is expected to open the level list, push the main
        // menu off to x 10000 and reset the flag to 0.
        PlayerPrefs.SetInt("param_level", 1);
        PlayerPrefs.SetInt("LevelEnded", 1);
        // Only level 1 has saved stars (2) and LevelEnded is 1. The asserts below expect the first
        // button to show star[2] and the third button to show the blocked sprite.
        PlayerPrefs.SetInt("lvl1", 2);
        Engine.LoadScene(0);
        Engine.Frame();
        var menu = Object.FindObjectOfType<MenuManager>();
        Assert.Equal(Vector2.zero, menu.LevelMenu.anchoredPosition);
        Assert.Equal(new Vector2(10000, 0), menu.MainMenu.anchoredPosition);
        Assert.Equal(0, PlayerPrefs.GetInt("param_level"));
        Assert.Equal(menu.star[2], Stars(menu, 0));
        Assert.Equal(menu.star[0], Stars(menu, 1));
        Assert.Equal(menu.star[4], Stars(menu, 2));
        Assert.Equal(menu.blocked, menu.lvlButton[2].GetComponent<Image>().sprite);

        // Start_btn is expected to reach the game scene within one frame. Returning to scene 0
        // with param_level now 0 should then show the main menu, not the level list.
        Object.FindObjectOfType<StartMenu>().Start_btn();
        Engine.Frame();
        Assert.NotNull(Object.FindObjectOfType<ControlCam>());
        Engine.LoadScene(0);
        Engine.Frame();
        Assert.Equal(new Vector2(10000, 0), Object.FindObjectOfType<MenuManager>().LevelMenu.anchoredPosition);
        // LoadLevel(3) is checked only for reaching the game scene. Which night it sets is not
        // asserted.
        Object.FindObjectOfType<MenuManager>().LoadLevel(3);
        Engine.Frame();
        Assert.NotNull(Object.FindObjectOfType<ControlCam>());
    }

    [Fact]
    public void ChannelLink()
    {
        // The click comes before any frame has run. Application.openedURLs keeps every URL opened
        // so far, hence Last().
        Engine.LoadScene(0);
        Object.FindObjectOfType<YoutubeButton>().Click_YoutubeButton();
        Assert.Contains("youtube.com/channel/", Application.openedURLs.Last());
        var links = Object.FindObjectOfType<ShowHideUrls>();
        Engine.Frame();
        Assert.True(links.btn1.activeSelf && links.btn2.activeSelf);
        // Turning every menu panel off is expected to hide both link buttons by the next frame.
        foreach (var panel in links.menu) panel.SetActive(false);
        Engine.Frame();
        Assert.False(links.btn1.activeSelf || links.btn2.activeSelf);
    }

    [Fact]
    public void CameraSetupBeforeANight()
    {
        // Night has already run one frame, so the setup has marked one feed broken (ActiveCam 2)
        // and left the others off (1).
        var cc = Night();
        var buttons = Scenes.cameraButtons[0].buttonImage;
        int broken = BrokenFeed(cc);
        Assert.Equal(Color.gray, buttons[broken].color);
        // (broken + 1) % Feeds is the next feed, wrapping to 0, so it is a feed left off whichever
        // index broke. For example, if the last feed broke, feed 0 is checked.
        Assert.Equal(Scenes.cameraButtons[0].offSprite, buttons[(broken + 1) % Scenes.Feeds].sprite);
        var count = Object.FindObjectOfType<CamCount>();
        // Each pass opens the first feed still off and expects the counter to read on/3, with the
        // play button shown only at 3. OpenFeed's First() would throw if no feed marked 1 were
        // left.
        for (int on = 1; on <= cc.CountCam; on++)
        {
            OpenFeed(cc);
            Engine.Frame();
            Assert.Equal(on + "/3", count.GetComponent<Text>().text);
            Assert.Equal(on == 3, count.playButton.activeSelf);
        }
    }

    [Fact]
    public void NightStartAndClock()
    {
        // Three saved batteries and a saved night of 2 should start night 3 (Night plays the night
        // after the saved one) with a full bar and the matching night object shown.
        PlayerPrefs.SetInt("battary", 3);
        var cc = Night(2);
        Assert.Equal(3, cc.gameMode);
        Assert.Equal("3/5", cc.batteryText.text);
        Assert.Equal("100%", cc.energyText.text);
        // Only the first Feeds marks are checked. Each must be off (1) or broken (2), and exactly
        // one must be broken.
        Assert.All(cc.ActiveCam.Take(Scenes.Feeds), mark => Assert.InRange(mark, 1, 2));
        Assert.Equal(1, cc.ActiveCam.Count(mark => mark == 2));
        Assert.Equal(0, cc.countdoor);
        Assert.Equal("opendoor", cc.doorLeft.state);
        Assert.Equal(MathF.Sqrt(3), cc.enemy[0].GetComponent<botcontroller>().agent.speed);
        Assert.True(Object.FindObjectOfType<Night>().night[2].activeSelf);
        // Setting the timer by hand and running one frame tests only the clock's text. SetZeroTime
        // then forces 0:00.
        cc.timer = 1500;
        Engine.Frame();
        Assert.Equal("1:12", cc.time.text);
        // Assert.Single fails if the start clip was queued twice, so this second frame must not
        // replay it.
        Assert.Single(cc.GetComponent<AudioSource>().oneShots, clip => clip == cc.NightStartClip);
        cc.SetZeroTime();
        Engine.Frame();
        Assert.Equal("0:00", cc.time.text);
    }

    [Fact]
    public void WatchingFeeds()
    {
        var cc = Night();
        int feed = OpenFeed(cc);
        // OnFirstAllow is called right after opening a feed. It is expected to make that feed the
        // view, hide the view at index Feeds and the white noise, charge energy once and count one
        // look.
        cc.OnFirstAllow();
        Assert.Equal(feed, cc.activCam);
        Assert.True(cc.cameraObjects[feed].activeSelf);
        Assert.False(cc.cameraObjects[Scenes.Feeds].activeSelf);
        Assert.False(cc.WhiteNoise.activeSelf);
        // The expected fill is written as the drain expression itself and compared to 4 decimal
        // places to absorb float rounding.
        Assert.Equal(1 - MathF.Sqrt(0.5f) * 0.01f / 2, cc.energy.fillAmount, 4);
        Assert.Equal(1, cc.cameraObjects[feed].GetComponent<CameraBehaviour>().Looks);

        // Switching to the broken feed shows white noise but keeps activCam on the working feed.
        // The breath clip is expected within 5.1 seconds (306 frames), and 3 seconds later the
        // view should be back at index Feeds with GameScreen shown.
        cc.SwitchCamera(BrokenFeed(cc));
        Assert.True(cc.WhiteNoise.activeSelf);
        Assert.Equal(feed, cc.activCam);
        Seconds(5.1f);
        Assert.Contains(cc.ScaryBreathClip, cc.GetComponent<AudioSource>().oneShots);
        Seconds(3);
        Assert.Equal(Scenes.Feeds, cc.activCam);
        Assert.True(cc.GameScreen.activeSelf);

        // The count is taken relative to its value now, because earlier switches in this test may
        // already have added requests. 29 more switches are expected to add exactly one.
        int ads = GBNHZshow.Instance.requests;
        for (int i = 0; i < 29; i++) cc.SwitchCamera(feed);
        Assert.Equal(ads + 1, GBNHZshow.Instance.requests);
    }

    [Fact]
    public void Doors()
    {
        // Closing the left door raises countdoor to 1. Clicking the right door twice closes and
        // reopens it, and the next click is expected to lock every door button.
        var cc = Night();
        var doors = Object.FindObjectOfType<DoorClick>();
        doors.OnClick(0);
        Assert.Equal(1, cc.countdoor);
        Assert.Equal("closedoor", cc.doorLeft.state);
        Assert.Equal(doors.CloseD, doors.buttonImage[0].sprite);
        doors.OnClick(1);
        doors.OnClick(1);
        Assert.Equal(doors.OpenD, doors.buttonImage[1].sprite);
        doors.OnClick(0);
        Assert.All(doors.buttonImage, b => Assert.False(b.raycastTarget));
        // With the time scale at 0, the buttons are still locked after 50 frames and unlocked by
        // frame 70, so the lockout is expected to run on unscaled time.
        Time.timeScale = 0;
        Engine.Frames(50);
        Assert.False(doors.buttonImage[1].raycastTarget);
        Engine.Frames(20);
        Assert.All(doors.buttonImage, b => Assert.True(b.raycastTarget));

        Time.timeScale = 1;
        float before = cc.energy.fillAmount;
        // Up to 130 frames run until the fill first changes, so the difference is one drain step
        // with the doors as the clicks left them. The bound keeps a drain that never comes from
        // hanging the test.
        for (int i = 0; i < 130 && cc.energy.fillAmount == before; i++) Engine.Frame();
        Assert.Equal(0.01f * MathF.Sqrt(3.25f), before - cc.energy.fillAmount, 4);
    }

    [Fact]
    public void LightAndFlashlight()
    {
        // Light toggles the spot at index Feeds. While a feed is shown, MonsterLightOn lights that
        // feed's spot, and a plain switch away is expected to turn it off.
        var cc = Night();
        cc.Light();
        Assert.True(cc.spot[Scenes.Feeds].activeSelf);
        cc.Light();
        Assert.False(cc.spot[Scenes.Feeds].activeSelf);
        int feed = OpenFeed(cc);
        cc.SwitchCamera(feed);
        cc.MonsterLightOn();
        Assert.True(cc.spot[feed].activeSelf);
        int other = OpenFeed(cc);
        cc.SwitchCamera(other);
        Assert.False(cc.spot[feed].activeSelf);
        // Calling Light on the other feed, then MonsterLightOn, then switching back is expected to
        // leave the other feed's spot on.
        cc.Light();
        cc.MonsterLightOn();
        cc.SwitchCamera(feed);
        Assert.True(cc.spot[other].activeSelf);

        // flashlight toggles countlight between 1 and 0. While it is on, one drain step is
        // expected to take exactly 0.01 of the fill.
        cc.flashlight();
        Assert.Equal(1, cc.countlight);
        float before = cc.energy.fillAmount;
        for (int i = 0; i < 130 && cc.energy.fillAmount == before; i++) Engine.Frame();
        Assert.Equal(0.01f, before - cc.energy.fillAmount, 4);
        cc.flashlight();
        Assert.Equal(0, cc.countlight);
    }

    [Fact]
    public void Batteries()
    {
        // One saved battery: the first insert adds 0.02 to the half-empty bar (0.5 to 0.52) and
        // spends the battery. The second insert finds none and leaves the fill alone.
        PlayerPrefs.SetInt("battary", 1);
        var cc = Night();
        cc.energy.fillAmount = 0.5f;
        cc.InsertBattary();
        Assert.Equal(0.52f, cc.energy.fillAmount, 4);
        Assert.Equal(0, PlayerPrefs.GetInt("battary"));
        Assert.True(cc.rEnergy.activeSelf);
        cc.InsertBattary();
        Assert.Equal(0.52f, cc.energy.fillAmount, 4);
        // At time scale 0 the notice is still up after 3 seconds, so its hide is expected to count
        // scaled time. HidesAfterTwoSeconds then checks that it goes between 114 and 126 frames
        // once time runs again.
        Time.timeScale = 0;
        Seconds(3);
        Assert.True(cc.rEnergy.activeSelf);
        Time.timeScale = 1;
        HidesAfterTwoSeconds(cc.rEnergy);
    }

    [Fact]
    public void PhoneAndReward()
    {
        var cc = Night();
        // The phone rings after the first frame. After Stop the state stays null for 9.9 seconds
        // and is expected to be phoneRing again by 19.1 seconds.
        Assert.Equal("phoneRing", cc.SceneAnimator.state);
        cc.SceneAnimator.Stop();
        Seconds(9.9f);
        Assert.Null(cc.SceneAnimator.state);
        Seconds(9.2f);
        Assert.Equal("phoneRing", cc.SceneAnimator.state);

        var phone = Scenes.phone;
        // Showing the phone is expected to destroy it about 3 seconds later and only then create a
        // GBNHZshowReward whose btn is that same object.
        phone.SetActive(true);
        Seconds(2.9f);
        Assert.Null(Object.FindObjectOfType<GBNHZshowReward>());
        Seconds(0.2f);
        // In Unity a destroyed object equals null under ==, while the reference itself stays
        // non-null. That is why Assert.Null is not used here, and why the reference can still be
        // compared on the next line.
        Assert.True(phone == null);
        Assert.Equal(phone, Object.FindObjectOfType<GBNHZshowReward>().btn);

        // Two Reward calls are expected to leave a single object named like cc.Obj.
        cc.Reward();
        cc.Reward();
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == cc.Obj.name);
        cc.RewardText.SetActive(true);
        // offtext is started by hand on a notice already shown, to check that it hides the notice
        // after two seconds.
        cc.StartCoroutine(cc.offtext());
        HidesAfterTwoSeconds(cc.RewardText);
    }

    [Fact]
    public void CameraStatusAndReboot()
    {
        var cc = Night();
        // The feeds are picked relative to the broken one, so all three differ whichever index
        // broke. The weak feed gets half power and no ventilation; the dead feed gets no power.
        int broken = BrokenFeed(cc), weak = (broken + 1) % Scenes.Feeds, dead = (broken + 2) % Scenes.Feeds;
        cc.cameraPower[weak] = 50;
        cc.cameraPower[dead] = 0;
        cc.ventilationPower[weak] = 0;
        cc.cameraPower[broken] = 50;
        var status = Scenes.statusPanel.GetComponent<CamStatusControl>();
        // Activating the panel is expected to refresh its images at once, without running a frame.
        Scenes.statusPanel.SetActive(true);
        Assert.Equal(status.statusNormal, status.camStatusImages[weak].sprite);
        Assert.Equal(status.statusLow, status.camStatusImages[dead].sprite);
        Assert.Equal(status.ventOff, status.ventilationButtonImages[weak].sprite);
        Assert.Equal(status.camOff, status.camButtonImages[dead].sprite);
        Assert.Equal(status.camOn, status.camButtonImages[weak].sprite);

        Assert.Equal(status.statusNormal, status.camStatusImages[broken].sprite);
        // Rebooting the broken feed sets a 10-second reboot, marks the feed 0 and restores its
        // power to 100. Halfway through, the fill should be near 0.5; after 10.1 seconds the panel
        // closes and the feed shows statusGood.
        status.RebootCam(broken);
        Assert.Equal(10, status.rebootTime);
        Assert.Equal(0, cc.ActiveCam[broken]);
        Assert.Equal(100, cc.cameraPower[broken]);
        Seconds(5);
        Assert.True(status.rebootFon.activeSelf);
        Assert.InRange(status.rebootFillArea.fillAmount, 0.45f, 0.55f);
        Seconds(5.1f);
        Assert.False(status.rebootFon.activeSelf);
        Assert.Equal(status.statusGood, status.camStatusImages[broken].sprite);

        var seen = new System.Collections.Generic.HashSet<Sprite>();
        // The loop's increment runs 20 frames after each sample, so 20 samples span 400 frames.
        // Over that time the dead feed's button is expected to show exactly two sprites.
        for (int i = 0; i < 20; i++, Engine.Frames(20)) seen.Add(status.camButtonImages[dead].sprite);
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void Monsters()
    {
        var cc = Night();
        var bear = cc.enemy[0];
        var brain = bear.GetComponent<botcontroller>();
        // With cup set to 0, the first spawner is expected to release the bear within 200 frames
        // and hide itself.
        cc.botspawn[0].GetComponent<spawnbot>().cup = 0;
        for (int i = 0; i < 200 && !bear.activeSelf; i++) Engine.Frame();
        Assert.True(bear.activeSelf);
        Assert.False(cc.botspawn[0].activeSelf);
        var start = bear.transform.position;
        Seconds(3);
        Assert.True(brain.isActive);
        Assert.NotEqual(start, bear.transform.position);

        // Marking feed 0 with 0, the value a reboot leaves, lets SwitchCamera show it. While
        // watched, the bear is expected to go inactive and stop moving.
        cc.ActiveCam[0] = 0;
        cc.SwitchCamera(0);
        Engine.Frame();
        var watched = bear.transform.position;
        Seconds(3);
        Assert.False(brain.isActive);
        Assert.Equal(watched, bear.transform.position);
        var onCamera = cc.cameraObjects[0].GetComponent<CameraBehaviour>();
        // Flipping between the view at index Feeds and feed 0, up to 100 times, gives the bear
        // repeated chances to appear on feed 0's camera. The seed fixed in GameTest keeps the
        // result repeatable.
        for (int i = 0; i < 100 && !onCamera.BearBot.activeSelf; i++)
        {
            cc.SwitchCamera(Scenes.Feeds);
            Engine.Frame();
            cc.SwitchCamera(0);
            Engine.Frame();
        }
        Assert.True(onCamera.BearBot.activeSelf);

        var door = Object.FindObjectOfType<StopArea>();
        // The StopArea obstacle is expected to turn off when a zone-4 bear stands on it and to
        // stay on for a zone-3 bear. Moving the bear to z 20 in between gives the door two frames
        // without it.
        brain.CurZone = 4;
        bear.transform.position = door.transform.position;
        Engine.Frames(2);
        Assert.False(door.GetComponent<NavMeshObstacle>().enabled);
        bear.transform.position = new Vector3(0, 0, 20);
        Engine.Frames(2);
        brain.CurZone = 3;
        bear.transform.position = door.transform.position;
        Engine.Frames(2);
        Assert.True(door.GetComponent<NavMeshObstacle>().enabled);

        // replay is expected to reset the bear to zone 0 with a waypoint taken from that zone's
        // children.
        brain.replay();
        Assert.Equal(0, brain.CurZone);
        Assert.Contains(brain.CurrWP, brain.WPzone[0].GetComponentsInChildren<Transform>());
    }

    [Fact]
    public void Losing()
    {
        var cc = Night();
        int ads = GBNHZshow.Instance.requests;
        var foxy = cc.enemy[1];
        // Foxy is placed near the origin. There it is expected to vanish, stop time, show its head
        // on the screamer at index Feeds + 1 and close the plan view.
        foxy.SetActive(true);
        foxy.transform.position = Vector3.one * 0.1f;
        Engine.Frames(2);
        var scream = cc.cameraObjects[Scenes.Feeds + 1].GetComponent<screamer>();
        Assert.False(foxy.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(scream.FoxyHead, scream.ActiveHead);
        Assert.True(scream.gameObject.activeSelf && scream.FoxyHead.activeSelf);
        Assert.False(cc.PlanGameObject.activeSelf);
        // After 200 frames the lose screen and Lose state are expected, with exactly one ad
        // request made during the loss.
        Engine.Frames(200);
        Assert.True(cc.Lose.activeSelf);
        Assert.Equal(GameManager.GameState.Lose, GameManager.Instance.gameState);
        Assert.Equal(ads + 1, GBNHZshow.Instance.requests);

        // A second Night replaces the scene. An empty bar is expected to bring the bear screamer,
        // close the view at index Feeds and log a loss on night 1.
        cc = Night();
        cc.energy.fillAmount = 0;
        Engine.Frames(2);
        scream = cc.cameraObjects[Scenes.Feeds + 1].GetComponent<screamer>();
        Assert.Equal(0, Time.timeScale);
        Assert.True(scream.BearHead.activeSelf);
        Assert.False(cc.cameraObjects[Scenes.Feeds].activeSelf);
        Assert.Contains("Lose Level : 1 night", LANRIDORFlurry.Instance.events);
        // Lose is also called directly, to check that it swaps the game screen for the lose
        // screen.
        GameManager.Instance.Lose();
        Assert.True(GameManager.Instance.screenLose.activeSelf);
        Assert.False(GameManager.Instance.screenGame.activeSelf);
    }

    [Fact]
    public void WinningANight()
    {
        var cc = Night();
        // A timer past the end wins the night. Within one frame the scene reloads, destroying the
        // old ControlCam, and gamemode is saved as 1; the next frame starts night 2.
        cc.timer = 10001;
        Engine.Frame();
        Assert.True(cc == null);
        Assert.Equal(1, PlayerPrefs.GetInt("gamemode"));
        Engine.Frame();
        Assert.Equal(2, ControlCam.Instance.gameMode);
        Assert.Contains("Win Level 1", LANRIDORFlurry.Instance.events);

        // From a saved night of 6, a win is expected to show the Win screen and stop time instead
        // of reloading.
        cc = Night(6);
        cc.timer = 10001;
        Engine.Frame();
        Assert.True(cc.Win.activeSelf);
        Assert.Equal(0, Time.timeScale);

        var gm = GameManager.Instance;
        // lvl2 already holds 3 stars, so a 2-star win must keep 3. LevelEnded should become 2, and
        // the win screen should show star[2] for this win.
        PlayerPrefs.SetInt("lvl2", 3);
        gm.playerInfo.LevelCurrent = 2;
        gm.playerInfo.Star = 2;
        gm.Win();
        Assert.Equal(3, PlayerPrefs.GetInt("lvl2"));
        Assert.Equal(2, gm.playerInfo.LevelEnded);
        Assert.Equal(gm.star[2], gm.screenWin.transform.Find("Image").GetComponent<Image>().sprite);
    }

    [Fact]
    public void RestartPauseAndMenu()
    {
        var cc = Night(3);
        var gm = GameManager.Instance;
        // Pause and Play set the time scale to 0 and 1. Restarting from saved night 3 is expected
        // to reset gamemode to 0, so the reloaded scene plays night 1.
        gm.ChangeState("Pause");
        Assert.Equal(0, Time.timeScale);
        gm.ChangeState("Play");
        Assert.Equal(1, Time.timeScale);
        gm.LevelRestart();
        Assert.Equal(0, PlayerPrefs.GetInt("gamemode"));
        Engine.Frames(2);
        Assert.True(cc == null);
        Assert.Equal(1, ControlCam.Instance.gameMode);

        // LoadMenulLevel is expected to open the menu on the level list. LoadMenu after a game
        // clears param_level and opens on the main menu.
        GameManager.Instance.LoadMenulLevel();
        Engine.Frames(2);
        Assert.Equal(Vector2.zero, Object.FindObjectOfType<MenuManager>().LevelMenu.anchoredPosition);
        Object.FindObjectOfType<StartMenu>().Start_btn();
        Engine.Frames(2);
        GameManager.Instance.LoadMenu();
        Engine.Frames(2);
        Assert.Equal(0, PlayerPrefs.GetInt("param_level"));
        Assert.Equal(new Vector2(10000, 0), Object.FindObjectOfType<MenuManager>().LevelMenu.anchoredPosition);
    }

    [Fact]
    public void TheWalkingEnemy()
    {
        var cc = Night();
        // The enemy is built switched off, so its fields are set before it wakes. Its 1-unit box
        // spans x -20.5 to -19.5.
        var go = Off("Enemy", -20, 0, 10);
        Box<CharacterController>(go);
        go.AddComponent<AudioSource>();
        var enemy = go.AddComponent<Enemy>();
        (enemy.controlCam, enemy.speedMove, enemy.scream) = (cc, 2, cc.LookInCam);
        // The 3-unit wall box spans x -19 to -16 and z 8.5 to 11.5, right beside the enemy.
        var wall = Scenes.Make("Wall", null, -17.5f, 0.5f, 10);
        Box<Collider>(wall, 3);
        // With the wall standing, the enemy is expected to move within 10 frames. Once the wall is
        // off, it is expected to stand still.
        go.SetActive(true);
        Engine.Frame();
        var hidden = go.transform.position;
        Engine.Frames(10);
        Assert.NotEqual(hidden, go.transform.position);

        wall.SetActive(false);
        Engine.Frame();
        var seen = go.transform.position;
        Engine.Frames(10);
        Assert.Equal(seen, go.transform.position);

        // With the wall back, watching feed 1 while a 4-unit trigger named room1 surrounds the
        // enemy is expected to freeze it too. Three frames let the trigger register first.
        wall.SetActive(true);
        cc.ActiveCam[1] = 0;
        cc.SwitchCamera(1);
        var room = Scenes.Make("room1", null, go.transform.position.x, 0, go.transform.position.z);
        Box<Collider>(room, 4, true);
        Engine.Frames(3);
        var watched = go.transform.position;
        Engine.Frames(10);
        Assert.Equal(watched, go.transform.position);

        // Dropping the enemy near the origin is expected to set gameMode 10, jump to feed 0, turn
        // the enemy to yaw -90 and show the lose screen between 228 and 252 frames (3.8 and 4.2
        // seconds) later.
        room.SetActive(false);
        go.transform.position = Vector3.one * 0.1f;
        Engine.Frames(5);
        Assert.Equal(10, cc.gameMode);
        Assert.Equal(0, cc.activCam);
        Assert.True(cc.cameraObjects[0].activeSelf);
        Assert.Equal(-90, go.transform.eulerAngles.y);
        Seconds(3.8f);
        Assert.False(cc.Lose.activeSelf);
        Seconds(0.4f);
        Assert.True(cc.Lose.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void AmbientEffects()
    {
        var cc = Night();
        GameObject Prop(string name, float z, bool active = true) => Scenes.Make(name, null, 0, 1.5f, z, active);

        var lamp = Prop("Lamp", 10);
        lamp.AddComponent<Renderer>();
        var flicker = Off("Flicker").AddComponent<active>();
        (flicker.cur, flicker.activ) = (lamp, true);
        var shown = Prop("Hidden", -50);
        var hider = Off("Hider", 0, 0, -40).AddComponent<hide>();
        Box<Collider>(hider.gameObject, 2, true);
        hider.hidden = shown;
        var crate = Prop("Crate", -20);
        crate.AddComponent<Renderer>();
        var body = crate.AddComponent<Rigidbody>();
        crate.AddComponent<randommove>();
        var sounds = Off("Sounds").AddComponent<rndsound>();
        sounds.sound = new[] { Prop("S0", -50), Prop("S1", -50), Prop("S2", -50) };
        var swap = Off("Swap", 0, 1.5f, 30).AddComponent<prefabchanger>();
        swap.prefab = new[] { Prop("P0", -60, false), Prop("P1", -60), Prop("P2", -60) };
        Box<Collider>(Prop("Wall", 20), 3);
        var fog = Off("Fog").AddComponent<FogSettings>();
        (fog.fogStart, fog.fogend) = (5, 25);
        var spawner = Off("Spawner").AddComponent<initiate>();
        spawner.prefab = Prop("Gift", -70);
        // All behaviours wake together once their fields are set. The spawner is expected to have
        // made one copy of Gift by then, giving two.
        foreach (var b in new Behaviour[] { flicker, hider, sounds, swap, fog, spawner }) b.gameObject.SetActive(true);
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Gift"));

        var start = crate.transform.position;
        // A collider tagged Camera, placed at z -40 on the hider's 2-unit trigger, lets the
        // trigger fire during the coming frames.
        Box<Collider>(Scenes.Make("Camera", null, 0, 0, -40), 1).tag = "Camera";
        // After 60 frames: the prefab changer keeps its own name, the hidden prop is off, fog ends
        // at 25 and the crate has moved.
        Engine.Frames(60);
        Assert.Equal("Swap", swap.name);
        Assert.False(shown.activeSelf);
        Assert.Equal(25, RenderSettings.fogEndDistance);
        Assert.NotEqual(start, crate.transform.position);
        // Frames(306 - frameCount) runs up to frame 306 however many frames have passed. There
        // exactly one sound prop is on and the lamp is lit at count 2; 14 frames later it is off
        // at count 5.
        Engine.Frames(306 - Time.frameCount);
        Assert.Single(sounds.sound, s => s.activeSelf);
        Assert.True(lamp.activeSelf);
        Assert.Equal(2, flicker.count);
        Engine.Frames(14);
        Assert.False(lamp.activeSelf);
        Assert.Equal(5, flicker.count);
        // Runs through frame 601, by which the changer is expected to be active with exactly one
        // prefab shown.
        Engine.Frames(600 - Time.frameCount + 1);
        Assert.True(swap.isActive);
        Assert.Single(swap.prefab, p => p.activeSelf);

        // Moving the crate to the lamp's spot is expected to make its body kinematic within one
        // frame.
        crate.transform.position = new Vector3(0, 1.5f, 10);
        Engine.Frame();
        Assert.True(body.isKinematic);
    }
}
