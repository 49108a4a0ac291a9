using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the menu (0) and game (1) scenes in code, as the editor's scene files would hold them.
/// Sprites and clips are blank named placeholders. The game scene's path: five waypoint zones
/// from z = 40 down to the office at z = 0; feed k watches zone k from x = 12, feed 5 watches
/// zone 2 from x = -12; then the office view and the screamer view.
/// </summary>
public static class Scenes
{
    public const int Feeds = 6;
    static readonly float[] zoneZ = { 40, 30, 20, 10, 0 };

    // What the game scene's buttons and the example reach; set anew on each build.
    public static SpriteChanger[] cameraButtons;
    public static GameObject statusPanel, phone, rewardPrompt;

    public static void Register()
    {
        Engine.AddScene(0, "menu", Menu);
        Engine.AddScene(1, "game", Game);
    }

    public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    static Sprite Art(string name) => new Sprite { name = name };
    static Sprite[] Art(string prefix, int count) => Enumerable.Range(0, count).Select(i => Art(prefix + i)).ToArray();
    static AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };
    static Image Image(string name, GameObject parent) => Make(name, parent).AddComponent<Image>();
    static Text Text(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    static Collider Box(GameObject go, float sx, float sy, float sz, bool trigger)
    {
        var box = go.AddComponent<Collider>();
        box.size = new Vector3(sx, sy, sz);
        box.isTrigger = trigger;
        return box;
    }

    static void Menu()
    {
        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<MenuManager>();
        menu.MainMenu = Make("MainMenu", canvas).AddComponent<RectTransform>();
        menu.LevelMenu = Make("LevelMenu", canvas).AddComponent<RectTransform>();
        menu.star = Art("star", 5);
        menu.blocked = Art("blocked");
        menu.playerInfo.LevelMax = 7;
        menu.textLoading = Make("Loading", canvas, active: false);
        menu.lvlButton = Enumerable.Range(1, 7).Select(i =>
        {
            var button = Make("Level" + i, menu.LevelMenu.gameObject);
            button.AddComponent<Image>();
            Image("Image", button);
            Text("Text", button).text = i.ToString();
            return button;
        }).ToArray();
        canvas.AddComponent<StartMenu>();
        canvas.AddComponent<YoutubeButton>();
        var links = canvas.AddComponent<ShowHideUrls>();
        links.menu = new[] { menu.MainMenu.gameObject, menu.LevelMenu.gameObject };
        links.btn1 = Make("Link1", canvas, active: false);
        links.btn2 = Make("Link2", canvas, active: false);
    }

    static void Game()
    {
        var ui = Make("Canvas");
        var gm = ui.AddComponent<GameManager>();
        gm.screenGame = Make("ScreenGame", ui);
        gm.screenPause = Make("ScreenPause", ui, active: false);
        gm.screenWin = Make("ScreenWin", ui, active: false);
        Image("Image", gm.screenWin);
        gm.screenLose = Make("ScreenLose", ui, active: false);
        gm.PauseButton = Make("PauseButton", gm.screenGame);
        gm.star = Art("star", 4);

        var ccObject = Make("ControlCam");
        var cc = ccObject.AddComponent<ControlCam>();
        ccObject.AddComponent<AudioSource>();
        cc.cam_switch = Clip("cam_switch");
        cc.LookInCam = Clip("LookInCam");
        cc.WhiteNoiseClip = Clip("WhiteNoise");
        cc.Ambient = Clip("Ambient", 60);
        cc.ScaryBreathClip = Clip("ScaryBreath");
        cc.NightStartClip = Clip("NightStart");
        cc.brokenChanceCam = 20;
        cc.brokeValueCam = 15;
        cc.brokenChanceVent = 10;
        cc.brokeValueVent = 20;
        cc.deltaEnergy = 0.01f;
        cc.CountActiveCam = new[] { 3, 3, 4, 4, 4, 5, 5, 5 };
        cc.CountDisableCam = new[] { 1, 1, 1, 2, 2, 1, 1, 1 };

        // The views: feeds, the office, the screamer.
        cc.cameraObjects = new GameObject[Feeds + 2];
        for (int i = 0; i < cc.cameraObjects.Length; i++)
        {
            bool feed = i < Feeds;
            var view = cc.cameraObjects[i] = feed
                ? Make("Camera", null, i == 5 ? -12 : 12, 1, zoneZ[i == 5 ? 2 : i], false)
                : Make(i == Feeds ? "Office" : "Screamer", null, 0, 1.5f, i == Feeds ? -4 : -30, false);
            var camera = view.AddComponent<Camera>();
            view.AddComponent<ColorCorrectionCurves>().enabled = false;
            view.AddComponent<AudioSource>();
            if (feed)
            {
                camera.fieldOfView = 30;
                view.transform.eulerAngles = new Vector3(0, i == 5 ? 90 : -90, 0);
                view.tag = "Camera";
                Box(view, 1, 1, 1, false);
                var onCamera = view.AddComponent<CameraBehaviour>();
                onCamera.HareBot = Make("HareBot", view, active: false);
                onCamera.FoxyBot = Make("FoxyBot", view, active: false);
                onCamera.BearBot = Make("BearBot", view, active: false);
                onCamera.ChikenBot = Make("ChikenBot", view, active: false);
            }
            else if (i == Feeds + 1)
            {
                var scream = view.AddComponent<screamer>();
                scream.BearHead = Make("BearHead", view, active: false);
                scream.HareHead = Make("HareHead", view, active: false);
                scream.ChickenHead = Make("ChickenHead", view, active: false);
                scream.FoxyHead = Make("FoxyHead", view, active: false);
                scream.ActiveHead = scream.BearHead;
            }
        }
        // The Inspector's ActiveCam, read by the camera buttons before ControlCam.Start makes its own.
        cc.ActiveCam = new int[cc.cameraObjects.Length];
        cc.spot = Enumerable.Range(0, cc.cameraObjects.Length).Select(i =>
        {
            var spot = Make("Spot" + i, null, 0, 0, i < Feeds ? zoneZ[i == 5 ? 2 : i] : i == Feeds ? 1 : -60, false);
            spot.tag = "light";
            Box(spot, 8, 2, 6, true);
            return spot;
        }).ToArray();

        // Screens and texts.
        cc.energy = Image("Energy", gm.screenGame);
        cc.time = Text("Time", gm.screenGame);
        cc.batteryText = Text("Battery", gm.screenGame);
        cc.energyText = Text("EnergyText", gm.screenGame);
        cc.ventText = Text("Vent", gm.screenGame);
        cc.SceneAnimator = ccObject.AddComponent<Animator>();
        cc.doorLeft = Make("DoorL").AddComponent<Animator>();
        cc.doorRight = Make("DoorR").AddComponent<Animator>();
        cc.doorV = Make("DoorV").AddComponent<Animator>();
        cc.CameraScreen = Make("CameraScreen", ui, active: false);
        cc.GameScreen = gm.screenGame;
        cc.CameraSetScreen = Make("CameraSetScreen", ui);
        cc.nextBtn = Make("NextButton", ui, active: false);
        cc.Win = gm.screenWin;
        cc.Lose = gm.screenLose;
        cc.PlanGameObject = Make("Plan", cc.CameraScreen);
        cc.WhiteNoise = Make("WhiteNoise", cc.CameraScreen, active: false);
        cc.rEnergy = Make("BatteryNotice", gm.screenGame, active: false);
        cc.rEnergy.AddComponent<enegryInfo>();
        cc.RewardText = Make("RewardText", gm.screenGame, active: false);
        cc.Obj = Make("RewardGift");
        Engine.Prefab(cc.Obj);

        // Camera buttons of the setup screen, and the plan's buttons during the night.
        var buttonImages = Enumerable.Range(0, Feeds).Select(i => Image("CamButton" + i, cc.CameraSetScreen)).ToArray();
        Sprite on = Art("camActive"), off = Art("camInactive"), broken = Art("camOff");
        cameraButtons = Enumerable.Range(0, Feeds).Select(i =>
        {
            var button = buttonImages[i].gameObject.AddComponent<SpriteChanger>();
            button.buttonImage = buttonImages;
            (button.n, button.activeSprite, button.inActiveSprite, button.offSprite) = (i, on, off, broken);
            button.ActiveCam = Make("On", button.gameObject, active: false);
            return button;
        }).ToArray();
        cc.plan = cc.PlanGameObject.AddComponent<SpriteChanger>();
        cc.plan.buttonImage = Enumerable.Range(0, Feeds).Select(i => Image("PlanButton" + i, cc.PlanGameObject)).ToArray();
        (cc.plan.activeSprite, cc.plan.inActiveSprite, cc.plan.offSprite) = (on, off, broken);
        var count = Text("CamCount", cc.CameraSetScreen).gameObject.AddComponent<CamCount>();
        count.playButton = Make("PlayButton", cc.CameraSetScreen, active: false);

        var doors = gm.screenGame.AddComponent<DoorClick>();
        doors.buttonImage = new[] { Image("DoorButtonL", gm.screenGame), Image("DoorButtonR", gm.screenGame), Image("DoorButtonV", gm.screenGame) };
        (doors.OpenD, doors.CloseD) = (Art("doorOpen"), Art("doorClosed"));

        // The status panel, off until opened.
        statusPanel = Make("CamStatus", ui, active: false);
        var status = statusPanel.AddComponent<CamStatusControl>();
        status.ventParent = Make("Vents", statusPanel);
        status.camParent = Make("Cams", statusPanel);
        status.camStatusParent = Make("Statuses", statusPanel);
        for (int i = 0; i < Feeds; i++)
        {
            Image("Vent" + i, status.ventParent);
            Image("Cam" + i, status.camParent);
            Image("Status" + i, status.camStatusParent);
        }
        (status.ventOn, status.ventOff, status.camOn, status.camOff) = (Art("ventOn"), Art("ventOff"), Art("camOn"), Art("camOff"));
        (status.statusGood, status.statusNormal, status.statusLow) = (Art("good"), Art("normal"), Art("low"));
        (status.goodValue, status.normalValue, status.lowValue) = (70, 40, 0);
        status.baseFon = Make("BaseFon", statusPanel);
        status.rebootFon = Make("RebootFon", statusPanel, active: false);
        status.rebootFillArea = Image("RebootFill", status.rebootFon);

        var night = ui.AddComponent<Night>();
        night.controlCam = cc;
        night.night = Enumerable.Range(1, 7).Select(i => Make("Night" + i, gm.screenGame, active: false)).ToArray();

        // The phone, off until the scene animator's ring turns it on, and its reward prompt.
        phone = Make("Phone", ui, active: false);
        var ring = phone.AddComponent<phonering>();
        phone.AddComponent<AudioSource>().clip = Clip("PhoneRing", 3);
        ring.rewardedVideo = rewardPrompt = Make("RewardedVideo");
        rewardPrompt.AddComponent<GBNHZshowReward>();
        Engine.Prefab(rewardPrompt);

        // Waypoint zones from the far end to the office, each a root and three points.
        var zones = zoneZ.Select((z, k) =>
        {
            var zone = Make("Zone" + k, null, 0, 0, z);
            Make("WP", zone, -2, 0, z - 1);
            Make("WP", zone, 2, 0, z + 1);
            Make("WP", zone, 0, 0, z + (k == 4 ? 0.5f : 2));
            return zone;
        }).ToArray();
        var office = Make("gameover", null, 0, 0, 0);
        Box(office, 3, 2, 3, true);
        office.AddComponent<lose>();
        var door = Make("StopArea", null, 0, 0, 5);
        Box(door, 6, 2, 2, true);
        door.AddComponent<StopArea>();
        door.AddComponent<NavMeshObstacle>();

        // Two monsters: a bear that roams forward (ghost type) and a fox that advances once seen (knight type).
        cc.enemy = new GameObject[2];
        cc.botspawn = new GameObject[2];
        cc.enemyPos = new Vector3[2];
        for (int i = 0; i < 2; i++)
        {
            var bot = cc.enemy[i] = Make(i == 0 ? "Bear" : "Foxy", null, -2, 0, 39, false);
            bot.tag = "bot";
            Box(bot, 1, 1, 1, false);
            var brain = bot.AddComponent<botcontroller>();
            brain.type = i == 0 ? C.ghost : C.knight;
            brain.Model = i == 0 ? BotModel.Bear : BotModel.Foxy;
            brain.agent = bot.AddComponent<NavMeshAgent>();
            brain.anim = bot.AddComponent<Animation>();
            bot.AddComponent<AudioSource>();
            brain.WPzone = zones;
            brain.chanceForward = new float[] { 40, 35, 30, 25, 20, 15, 10 };
            brain.chanceStay = new float[] { 20, 20, 15, 15, 10, 10, 5 };
            brain.chanceBack = new float[] { 20, 25, 35, 40, 50, 55, 65 };
            brain.countWPNeed = i == 0 ? 2 : 3;
            var spawner = cc.botspawn[i] = Make("Spawn" + bot.name);
            var spawn = spawner.AddComponent<spawnbot>();
            (spawn.bot, spawn.cup) = (bot, i == 0 ? 2000 : 20000);
        }
    }
}
