using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Plays Unity's part: loads the menu, starts the game, sets up the feeds and plays one night,
/// pressing buttons the way a player would. A button press is the call its button would make.
/// </summary>
public static class Program
{
    static void Say(string line) => Console.WriteLine("> " + line);

    public static int Main()
    {
        Scenes.Register();
        PlayerPrefs.SetInt("battary", 1); // one battery saved by an earlier session
        Engine.LoadScene(0);
        Engine.Frame();
        var menu = Object.FindObjectOfType<MenuManager>();
        Say("Menu, level buttons: " + string.Join(", ", menu.lvlButton.Select(b =>
            b.GetComponent<UnityEngine.UI.Image>().sprite != null ? b.name + " locked" : b.name + " " + b.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite.name)));
        Object.FindObjectOfType<StartMenu>().Start_btn();
        Engine.Frames(2);

        var cc = ControlCam.Instance;
        Say("Night " + cc.gameMode + ": camera setup, " + cc.CountCam + " feeds allowed, broken: "
            + string.Join(" ", Enumerable.Range(0, Scenes.Feeds).Where(i => cc.ActiveCam[i] == 2)));
        foreach (var button in Scenes.cameraButtons)
            if (cc.ActiveCam[button.n] == 1 && cc.CountFreeCam < cc.CountCam) button.SwitchCam(button.n);
        Engine.Frame();
        var count = Object.FindObjectOfType<CamCount>();
        Say("Feeds on: " + count.GetComponent<UnityEngine.UI.Text>().text + ", play button " + (count.playButton.activeSelf ? "up" : "hidden"));
        cc.OnFirstAllow();
        cc.CameraSetScreen.SetActive(false);
        Say("Play: watching feed " + cc.activCam);

        int hour = -1, frame = 0;
        var doors = Object.FindObjectOfType<DoorClick>();
        var status = Scenes.statusPanel.GetComponent<CamStatusControl>();
        bool phoneRung = false, prompt = false;
        while (cc)
        {
            Engine.Frame();
            frame++;
            if (!cc) break;
            if (cc.Lose.activeSelf)
            {
                var head = cc.cameraObjects[cc.cameraObjects.Length - 1].GetComponent<screamer>().ActiveHead;
                Say("Lost at " + cc.time.text + ": the screamer shows " + head.name + " (" + (head.activeSelf ? "up" : "down") + "), Lose screen up, time scale " + Time.timeScale);
                break;
            }
            if ((int)(cc.timer * 0.0008f) != hour)
            {
                hour = (int)(cc.timer * 0.0008f);
                Say("Clock " + cc.time.text + ", energy " + cc.energyText.text + ", doors shut " + cc.countdoor + ", monsters: "
                    + string.Join(", ", cc.enemy.Select(e => e.GetComponent<botcontroller>().Model + (e.activeSelf ? " in zone " + e.GetComponent<botcontroller>().CurZone : " not out yet"))));
            }
            if (cc.SceneAnimator.state == "phoneRing" && !phoneRung)
            {
                phoneRung = true;
                Scenes.phone.SetActive(true);
                Say("The phone rings");
            }
            if (!prompt && Object.FindObjectOfType<GBNHZshowReward>())
            {
                prompt = true;
                Say("The phone has rung out: the rewarded-video prompt is up");
            }
            Play(cc, doors, status, frame);
        }
        if (!cc)
        {
            Engine.Frame();
            cc = ControlCam.Instance;
            Say("Night won: the game scene reloaded on night " + cc.gameMode + " (saved gamemode " + PlayerPrefs.GetInt("gamemode") + "), " + cc.CountCam + " feeds allowed");
        }
        Say("Analytics events: " + string.Join(" | ", LANRIDORFlurry.Instance.events));
        Say("Ad requests: " + GBNHZshow.Instance.requests);
        Say("Script errors: " + Engine.Errors.Count);
        return 0;
    }

    /// <summary>The player: looks at the feed of the nearest monster, lights it when it is close, uses the doors, the flashlight, a battery and the status panel.</summary>
    static void Play(ControlCam cc, DoorClick doors, CamStatusControl status, int frame)
    {
        if (frame % 60 != 0 || Time.timeScale == 0) return; // no button is up once the night has stopped
        int second = frame / 60;
        var open = Enumerable.Range(0, Scenes.Feeds).Where(i => cc.ActiveCam[i] == 0).ToArray();
        var nearest = cc.enemy.Where(e => e.activeSelf).Select(e => e.GetComponent<botcontroller>().CurZone).DefaultIfEmpty(-1).Max();
        if (second % 4 == 0 && open.Length > 0)
        {
            int feed = nearest >= 2 && open.Contains(nearest) ? nearest : open[UnityEngine.Random.Range(0, open.Length)];
            cc.SwitchCamera(feed);
            cc.plan.SetActive(feed);
            cc.CameraScreen.SetActive(true);
            cc.GameScreen.SetActive(false);
            if (feed == nearest) cc.Light();
        }
        else if (second % 4 == 1 && cc.spot.Any(s => s.activeSelf))
            cc.Light();
        switch (second)
        {
            case 20: doors.OnClick(0); Say("Left door shut: doors shut " + cc.countdoor); break;
            case 30: doors.OnClick(1); Say("Right door shut, left opened: doors shut " + cc.countdoor); break;
            case 40: doors.OnClick(1); Say("Right door opened: doors shut " + cc.countdoor); break;
            case 25: cc.flashlight(); Say("Flashlight on"); break;
            case 31: cc.flashlight(); Say("Flashlight off, energy " + cc.energyText.text); break;
            case 35:
                cc.InsertBattary();
                Say("Battery: " + cc.batteryText.text + " left, energy " + (int)(cc.energy.fillAmount * 100) + "%");
                break;
            case 50:
                Scenes.statusPanel.SetActive(true);
                int weakest = Enumerable.Range(0, Scenes.Feeds).OrderBy(i => cc.cameraPower[i]).First();
                Say("Status panel: camera power " + string.Join(" ", cc.cameraPower.Take(Scenes.Feeds)) + "; statuses "
                    + string.Join(" ", status.camStatusImages.Select(i => i.sprite.name)) + "; rebooting feed " + weakest);
                status.RebootCam(weakest);
                break;
            case 70:
                Say("Reboot done: bar " + status.rebootFillArea.fillAmount.ToString("0.00") + ", feed power " + string.Join(" ", cc.cameraPower.Take(Scenes.Feeds)));
                Scenes.statusPanel.SetActive(false);
                break;
        }
    }
}
