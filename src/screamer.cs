/*
 * Runs the lose screen: Start hides the game, camera and cam-status screens, shows ActiveHead and
 * sets the game state to Lose; Update shakes the head and, on 200-frame ticks, activates Lose once
 * and keeps time frozen.
 */
using UnityEngine;
using System.Collections;

public class screamer : MonoBehaviour
{
    public GameObject BearHead;
    public GameObject HareHead;
    public GameObject ChickenHead;
    public GameObject FoxyHead;

    public GameObject ActiveHead;

    int a = 0;
    int b = 0;
    private ControlCam cc;
    void Awake()
    {
      
    }
    void Start()
    {

        ControlCam.Instance.GameScreen.SetActive(false);
        ControlCam.Instance.CameraScreen.SetActive(false);
        a = 1;
        b = -1;
        if (CamStatusControl.Instance)
        {
            CamStatusControl.Instance.baseFon.SetActive(false);
            CamStatusControl.Instance.rebootFon.SetActive(false);
            CamStatusControl.Instance.gameObject.SetActive(false);
        }
        ActiveHead.SetActive(true);
        GameManager.Instance.ChangeState("Lose");
    }

    public IEnumerator Show()
    {
        yield return new WaitForSeconds(2f);
        GBNHZshow.Instance.ShowNow();
    }

    void Update()
    {
        if (Time.frameCount % 5 == 1)
        {
            a = a * (-1);
        }
        if (Time.frameCount % 10 == 1)
        {
            b = b * (-1);
        }
        // a flips on frames 1, 6, 11 and so on, b on frames 1, 11, 21 and so on, so a*b changes
        // sign only at frames 6, 16, 26; the head rises 0.01 per frame for ten frames, then falls.
        ActiveHead.transform.Translate(0.0001F * a * b, 0.0001F * a * b, 0, Space.Self);
        ActiveHead.transform.Translate(0, 0.01F * a * b, 0, Space.Self);
        ActiveHead.transform.Translate(0, 0, 0, Space.Self);
        if (Time.frameCount % 200 == 1)
        {
            // The check means Lose is activated and Show is called only on the first tick that
            // finds Lose inactive.
            if (!ControlCam.Instance.Lose.activeInHierarchy) {
                ControlCam.Instance.Lose.SetActive(true);
                GBNHZshow.Instance.Show();
                Debug.Log("screamer");
            }
            Time.timeScale = 0;
        }
    }
}
