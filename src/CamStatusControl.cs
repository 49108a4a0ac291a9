/*
 * Drives a camera and ventilation status panel from the power arrays on ControlCam.Instance.
 * OnEnable gathers the Image children of three parent objects and sets each slot's sprites.
 * RebootCam and RebootVent reset one slot to 100 and start a single shared countdown. While that
 * countdown runs, Update shows the reboot overlay and its fill bar; when it ends, Update hides the
 * overlay and calls OnEnable to redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamStatusControl : MonoBehaviour {
    private static CamStatusControl _instance;

    public static CamStatusControl Instance //Объект
    {
        get //Но видно его может быть кто угодно
        {
            // The scene is searched only while nothing is cached; with no such object in the
            // scene, null is returned.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<CamStatusControl>();
            }
            return _instance;
        }
    }

    public GameObject ventParent;
    public GameObject camParent;
    public GameObject camStatusParent;

    public Image[] ventilationButtonImages;
    public Image[] camButtonImages;
    public Image[] camStatusImages;

    public Sprite ventOn;
    public Sprite ventOff;

    public Sprite camOn;
    public Sprite camOff;

    public Sprite statusGood;
    public Sprite statusNormal;
    public Sprite statusLow;
    public int goodValue;
    public int normalValue;
    public int lowValue;

    public float rebootTime;
    public float rebootTimer;
    public Image rebootFillArea;

    public GameObject baseFon;
    public GameObject rebootFon;

    // Use this for initialization
    void Start () {
	
	}

    void OnEnable()
    {
        ventilationButtonImages = ventParent.GetComponentsInChildren<Image>();
        camButtonImages = camParent.GetComponentsInChildren<Image>();
        camStatusImages = camStatusParent.GetComponentsInChildren<Image>();

                // Each index is used for the same slot in all three image arrays and both power
                // arrays, so every array must be at least as long as camStatusImages. Example with
                // goodValue 70 and normalValue 30: power 80 gives good, 50 gives normal, 30 gives
                // low.
                for (int i = 0; i < camStatusImages.Length; i++)
                {
                    if (ControlCam.Instance.cameraPower[i] > goodValue)
                    {
                        camStatusImages[i].sprite = statusGood;
                    }
                    else if (ControlCam.Instance.cameraPower[i] <= goodValue && ControlCam.Instance.cameraPower[i] > normalValue)
                    {
                        camStatusImages[i].sprite = statusNormal;
                    }
                    else
                    {
                        camStatusImages[i].sprite = statusLow;
                    }
                    if (ControlCam.Instance.ventilationPower[i] <= 0)
                    {
                        ventilationButtonImages[i].sprite = ventOff;
                    }
                    else
                    {
                        ventilationButtonImages[i].sprite = ventOn;
                    }
                    if (ControlCam.Instance.cameraPower[i] <= 0)
                    {
                        camButtonImages[i].sprite = camOff;
                    }
                    else
                    {
                        camButtonImages[i].sprite = camOn;
                    }
                }      

    }

    public void RebootCam(int i)
    {
        // Lower power means a longer reboot, and the cast drops any fraction. Example: gameMode 2
        // and power 40 give 5 + 0.2 × 60 = 17 seconds.
        rebootTime = (int)(5 + ControlCam.Instance.gameMode / 10f * (100-ControlCam.Instance.cameraPower[i]));
        rebootTimer = rebootTime;
        ControlCam.Instance.cameraPower[i] = 100;
        // Only an ActiveCam state of 2 is reset to 0; any other state is kept.
        if (ControlCam.Instance.ActiveCam[i] == 2)
        {
            ControlCam.Instance.ActiveCam[i] = 0;
        }
    }
    public void RebootVent(int i)
    {
        // Same formula as RebootCam but without truncation. It writes the same shared timer, so
        // starting either reboot restarts the one countdown.
        rebootTime = 5 + ControlCam.Instance.gameMode / 10f * (100-ControlCam.Instance.ventilationPower[i]);
        rebootTimer = rebootTime;
        ControlCam.Instance.ventilationPower[i] = 100;
    }

	// Update is called once per frame
	void Update () {
        if (rebootTimer > 0){
            if (rebootFon.activeSelf == false) { 
                rebootFon.SetActive(true);
            }
            rebootTimer -= Time.deltaTime;
            // The fill rises from 0 to 1 as the timer runs down.
            rebootFillArea.fillAmount = (rebootTime-rebootTimer)/ rebootTime;

        }
        else
        {
            if (rebootFon.activeSelf == true)
            {

                rebootFon.SetActive(false);
                // Calling OnEnable again refetches the images and redraws them, so the restored
                // power of 100 becomes visible.
                OnEnable();
            }
        }
                                     
        // Runs on one frame in every 20.
        if (Time.frameCount % 20==1)
        {
            // The last two entries are skipped. A camera at or below zero power gets a random on
            // or off sprite, so it flickers.
            for (int i = 0; i < ControlCam.Instance.cameraPower.Length - 2; i++)
            {
                if (ControlCam.Instance.cameraPower[i] <= 0)
                {
                    if (Random.Range(0, 100) > 50)
                    {
                        camButtonImages[i].sprite = camOff;
                    }
                    else
                    {
                        camButtonImages[i].sprite = camOn;
                    }
                }
            }
        }
    }
}
