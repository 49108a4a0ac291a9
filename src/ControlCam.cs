/*
 * Runs one night of the camera game: the clock, the power meter, the doors, the flashlight and
 * which camera view is shown. Start reads the saved level and battery count and calls StartGame.
 * StartGame resets camera power, randomly breaks cameras, advances gameMode and shows the default
 * view at index Length-2. Update then drains energy, returns to the default view after 8 seconds
 * on a camera, and ends the night on empty power or once timer, counted in FixedUpdate, passes its
 * limit. Bots and CameraBehaviour objects read and change activCam, ActiveCamera, cameraPower,
 * ventilationPower and WhiteNoise here.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ControlCam : MonoBehaviour
{

    static ControlCam _instance;

    /// <summary>
    /// Found with FindObjectOfType on first access and cached. While no ControlCam exists it
    /// returns null and searches again next time.
    /// </summary>
    public static ControlCam Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ControlCam)) as ControlCam;
            }
            return _instance;
        }
    }

    public AudioClip cam_switch;
    public AudioClip LookInCam;
    public AudioClip WhiteNoiseClip;
    public AudioClip Ambient;
    public AudioClip ScaryBreathClip;
    public AudioClip NightStartClip;
    public GameObject[] enemy;
    public GameObject[] botspawn;
    public Vector3[] enemyPos;
    public GameObject[] cameraObjects;

    /// <summary>
    /// The CameraBehaviour on the view last opened by SwitchCamera. It is null when that object has
    /// none, which is why callers check it.
    /// </summary>
    public CameraBehaviour ActiveCamera;

    /// <summary>
    /// StartGame sets every entry to 100. A camera whose power is 0 or less when it is opened is
    /// marked 2 in ActiveCam.
    /// </summary>
    public int[] cameraPower;
    public int[] ventilationPower;

    public int brokenChanceCam;
    public int brokeValueCam;

    public int brokenChanceVent;
    public int brokeValueVent;

    public GameObject[] spot;
    public Image energy;
    public float deltaEnergy;
    /// <summary>
    /// Index of the view now shown. Length-2 is the default view, and any lower index starts the
    /// 8-second return timer in Update.
    /// </summary>
    public int activCam;
    public int gameMode;
    public GameObject nextBtn;
    public GameObject Win;
    public GameObject Lose;
    public int timer;
    public Text time;
    public int countlight;
    int k;
    public GameObject tag;


    public Animator SceneAnimator;
    public Animator doorRight;
    public Animator doorLeft;
    public Animator doorV;
    /// <summary>
    /// true means closed. openDoor* plays the close animation and adds one to countdoor when the
    /// flag is false, and plays the open animation and subtracts one when it is true.
    /// </summary>
    bool closeR = true;
    bool closeL = true;
    bool closeV = true;
    public GameObject doorR;
    public GameObject doorL;
    public int countdoor;

    public GameObject CameraScreen;
    public GameObject GameScreen;
    public GameObject CameraSetScreen;

    private bool _prevLightMonster = false;
    public GameObject PlanGameObject;

    public int CountCam;
    public int CountFreeCam;
    /// <summary>
    /// SwitchCamera opens only entries equal to 0. StartGame and a camera losing its power set 2,
    /// and Start sets 1 on all but the last two.
    /// </summary>
    public int[] ActiveCam;
    public int[] CountActiveCam; //количество изначально включеных камер для конкретного типа уровня
    public int[] CountDisableCam;

    public GameObject WhiteNoise;
    private int _monsterLightMode = 20;


    //Battary 
    public Text batteryText;
    public int batteryAmount;
    public GameObject rEnergy;
    public Text energyText;

    public SpriteChanger plan;

    public GameObject phoneCanvas;
    public GameObject phoneObj;
    public GameObject Obj;

    public  GameObject RewardText;

    private bool reward;
    public Text ventText;

    /// <summary>
    /// enemyPos must already be at least as long as enemy, because it keeps each bot's start
    /// position for the reset after a won night. gameMode is read before StartGame, which uses it
    /// as an index and then adds one.
    /// </summary>
    void Start()
    {
        batteryAmount = PlayerPrefs.GetInt("battary");

        for (int i = 0; i < enemy.Length; i++)
        {
            enemyPos[i] = enemy[i].transform.position;
        }
        timer = 0;
        Time.timeScale = 0;
        nextBtn.SetActive(true);
        activCam = cameraObjects.Length - 2;
        ActiveCam = new int[cameraObjects.Length];
        for (int i = 0; i < ActiveCam.Length - 2; i++)
        {
            ActiveCam[i] = 1;
        }
        gameMode = PlayerPrefs.GetInt("gamemode", 0);
        StartGame();
    }
    /// <summary>
    /// Opens the lowest index whose ActiveCam entry is 0 and marks it on the plan. With the values
    /// set in Start, that is Length-2 unless an earlier entry is 0.
    /// </summary>
    public  void OnFirstAllow()
    {
        for (int i = 0; i <ActiveCam.Length; i++)
        {
            if (ActiveCam[i] == 0)
            {
                SwitchCamera(i);
                plan.SetActive(i);
                break;
            }
        }
    }
    /// <summary>
    /// Obj is instantiated only the first time, since reward is only ever set to true. Once it is
    /// set, Update stops the phone animator instead of ringing.
    /// </summary>
    public void Reward()
    {
        if (!reward)
        {
            Instantiate(Obj);
            reward = true;
        }
    }
    float phonetimer;
    public float camtimer;
    public void SetZeroTime()
    {

        timer = 0;
    }
    public IEnumerator offtext()
    {
        yield return new WaitForSeconds(2f);
        RewardText.SetActive(false);

    }
    /// <summary>
    /// countlight is a 0 or 1 factor on the light drain in Update.
    /// </summary>
    public void flashlight()
    {
        if (countlight == 0)
            countlight = 1;
        else
            countlight = 0;

    }
   
	void Update()
    {
        {
            batteryText.text = string.Format(batteryAmount.ToString() + "/5");

            energyText.text = string.Format((int)(energy.fillAmount * 100) + "%");
            if (Time.timeScale > 0)
            {

                

                timerDelay+=Time.deltaTime;
                // Empty power is a loss. The last camera object gets BearHead as its screamer head
                // and becomes the only active view, and timeScale 0 halts the night.
                if (energy.fillAmount <= 0f)
                {
                    cameraObjects[cameraObjects.Length - 1].GetComponent<screamer>().ActiveHead = cameraObjects[cameraObjects.Length - 1].GetComponent<screamer>().BearHead;
                    LANRIDORFlurry.Instance.pSetEventKeyVal("Lose Level ", gameMode.ToString() + " night");
                    Time.timeScale = 0;
                    cameraObjects[cameraObjects.Length - 1].SetActive(true);
                    for (int i = 0; i < cameraObjects.Length; i++)
                    {
                        if (i == cameraObjects.Length - 1)
                            cameraObjects[i].SetActive(true);
                        else
                            cameraObjects[i].SetActive(false);



                    }

                }



                // gameMode 10 skips power drain, the phone and the camera timeout, and loses once
                // timer passes 200. SwitchCamera also refuses to switch in this mode.
                if (gameMode != 10)
                {
                    // Staying on a camera below the default view for 8 seconds forces a return to
                    // it. SwitchCamera resets camtimer, so each switch restarts the count.
                    if (activCam < cameraObjects.Length - 2)
                    {

                        camtimer += Time.deltaTime;
                        if (camtimer >= 8)
                        {
                            SwitchCamera(cameraObjects.Length - 2);
                            CameraScreen.SetActive(false);
                            GameScreen.SetActive(true);

                            camtimer = 0;
                        }
                    }
                    // The integer Random.Range(10, 20) gives 10 to 19 seconds until the next ring.
                    phonetimer -= Time.deltaTime;
                    if (phonetimer < 0)
                    {
                        if (!reward)
                        {
                            SceneAnimator.Play("phoneRing");
                        }
                        else
                        {
                            SceneAnimator.Stop();
                        }
                        phonetimer = Random.Range(10, 20);

                    }
                    // Every two seconds the meter loses deltaEnergy*countlight*gameMode and
                    // deltaEnergy*countdoor*sqrt(gameMode*3.25). For example, at gameMode 4 with
                    // the light on and two doors closed, that is 4 + 2*3.61, about 11.2 times
                    // deltaEnergy.
                    if (timerDelay >= 2)
                    {
                        energy.fillAmount -= deltaEnergy * countlight * gameMode;
                        energy.fillAmount -= deltaEnergy * countdoor * Mathf.Sqrt(gameMode * 3.25f);
                        timerDelay = 0;
                    }
                    // StartGame sets countdoor to 3 and subtracts only for the doors it opens.
                    // This keeps the count at 0 whenever all three doors are open.
                    if (!closeL && !closeR&&!closeV)
                        countdoor = 0;
                    // 10000 ticks is eight of the clock's 1250-tick hours.
                    if (timer > 10000)
                    {

                        if(CamStatusControl.Instance)
                        {
                            CamStatusControl.Instance.baseFon.SetActive(false);
                            CamStatusControl.Instance.rebootFon.SetActive(false);
                            CamStatusControl.Instance.gameObject.SetActive(false);
                        }

                        LANRIDORFlurry.Instance.pSetEventStr("Win Level " + gameMode.ToString());
                        // At level 7 the win panel is shown and time stops.
                        if (gameMode == 7)
                        {
                            Win.SetActive(true);
                            Time.timeScale = 0;
                        }
                        else
                        {
                            // Otherwise the level number is saved and StartGame advances it. The
                            // game is then paused again with the camera set-up screen shown.
                            GBNHZshow.Instance.ShowNow();
                            PlayerPrefs.SetInt("gamemode", gameMode);
                            StartGame();
                            Time.timeScale = 0;
                            timer = 0;
                            CameraSetScreen.SetActive(true);
                            GameManager.Instance.NextLvl();
                            // botspawn must line up with enemy by index. Each bot is reset, moved
                            // back, hidden, and given the new gameMode as botspeed.
                            for (int i = 0; i < enemy.Length; i++)
                            {
                                enemy[i].GetComponent<botcontroller>().replay();
                                enemy[i].transform.position = enemyPos[i];
                                enemy[i].GetComponent<botcontroller>().botspeed = gameMode;
                                enemy[i].SetActive(false);
                                botspawn[i].SetActive(true);

                            }
                        }


                    }
                }
                else
                {
                    // Lose is shown and ShowNow is called only once, but timeScale is set to 0 on
                    // every frame after that.
                    if (timer > 200)
                    {
                        if (!Lose.activeInHierarchy)
                        {
                            Lose.SetActive(true);
                            GBNHZshow.Instance.ShowNow();
                            Debug.Log("ControlCam 200");
                        }
                        Time.timeScale = 0;
                    }
                }
                // The clock counts 1250 ticks per hour and turns the remainder into minutes by
                // multiplying by 0.048, since 1250*0.048 = 60. For example, timer 3000 gives hour
                // 2 and remainder 500, which is 24 minutes, shown as 2:24. Minutes below 10 get a
                // leading 0.
                int val = (int)((timer - (int)(timer * 0.0008f) * 1250) * 0.048);
                if (val >= 10)
                    time.text = (int)(timer * 0.0008f) + ":" + val;
                else
                    time.text = (int)(timer * 0.0008f) + ":0" + val;
            }
        }
    }

	/// <summary>
	/// timer advances once per physics step, and only while the game runs.
	/// </summary>
	private void FixedUpdate(){
		if(Time.timeScale>0){
			timer++;
		}
	}
    /// <summary>
    /// Must run while gameMode still holds the zero-based level, since CountActiveCam and
    /// CountDisableCam are indexed before gameMode++ makes it the one-based value used elsewhere.
    /// </summary>
    public void StartGame()
    {
        showAds = PlayerPrefs.GetInt("ShowAds", 0);
        Time.timeScale = 0;
        foreach (GameObject a in spot)
        {
            a.SetActive(false);
        }

        CountCam = CountActiveCam[gameMode];

        int i = 0;
        int j = 0;

        cameraPower = new int[cameraObjects.Length];
        ventilationPower = new int[cameraObjects.Length];
        for (int c = 0; c < cameraPower.Length; c++)
        {
            cameraPower[c] = 100;
            ventilationPower[c] = 100;
        }


        // Gives the entry at j a 40% chance on each pass, and j wraps to 0 before the last two
        // entries. An entry can be picked more than once, and each pick counts toward
        // CountDisableCam[gameMode].
        while (i < CountDisableCam[gameMode])
        {
            if (Random.RandomRange(0, 100) < 40)
            {
                ActiveCam[j] = 2;
                i++;
            }
            j++;
            if (j == ActiveCam.Length - 2)
            {
                j = 0;
            }

        }

        // From here on gameMode is the one-based level, and botcontroller indexes its chance
        // arrays with gameMode-1.
        gameMode++;
        LANRIDORFlurry.Instance.pSetEventStr("Start Level " + gameMode.ToString());

        for (int c = 0; c < enemy.Length; c++)
        {
            // For example, level 4 gives agent speed 2.
            enemy[c].GetComponent<botcontroller>().agent.speed = Mathf.Sqrt(gameMode);
        }

        SpriteChanger[] mass=FindObjectsOfType<SpriteChanger>();
        for (int c = 0; c < mass.Length; c++)
        {
            mass[c].StartC();
        }

      
        // Each closed door is opened and takes one off the 3, so with all three closed the count
        // ends at 0.
        countdoor = 3;
        if (closeL)
            openDoorL();
        if (closeR)
            openDoorR();
        if (closeV)
            openDoorV();
        timer = 0;
        Time.timeScale = 1;
        for (int i2 = 0; i2 < cameraObjects.Length; i2++)
        {
            if (i2 == cameraObjects.Length - 2)
                cameraObjects[i2].SetActive(true);
            else
                cameraObjects[i2].SetActive(false);
        }
        this.GetComponent<AudioSource>().PlayOneShot(cam_switch);
        activCam = cameraObjects.Length - 2;
        energy.fillAmount = 1f;
    }

    /// <summary>
    /// -11 keeps the 10-second noise window closed from time 0. With 13 entries, camera indexes
    /// passed in must stay below 13.
    /// </summary>
    float[] _cameraNoisedStarts = new float[13] { -11, -11, -11, -11, -11, -11, -11, -11, -11, -11, -11, -11, -11 };

    /// <summary>
    /// Within 10 seconds of a camera's stored time, the noise overlay and clip play; otherwise the
    /// ambient clip plays. Either way the shared AudioSource restarts.
    /// </summary>
    public void WhiteNoiseManagement(int currentCam)
    {
        if (Time.time - 10 < _cameraNoisedStarts[currentCam])
        {
            WhiteNoise.SetActive(true);
            GetComponent<AudioSource>().clip = WhiteNoiseClip;
            GetComponent<AudioSource>().Play();
        }
        else
        {
            WhiteNoise.SetActive(false);
            GetComponent<AudioSource>().clip = Ambient;
            GetComponent<AudioSource>().Play();
        }
    }
    /// <summary>
    /// It is started by name, so StopCoroutine with the same name in SwitchCamera can cancel it.
    /// </summary>
    IEnumerator ShowYourCamlookAds()
    {
        yield return new WaitForSeconds(15);
    }
    float clickoncamer = 0f;
    int showAds;
    /// <summary>
    /// On the 30th switch, ShowNow runs when showAds is even, and the counter drops to -1000, so
    /// the next trigger needs 1030 more switches. A nonzero ActiveCam entry only brings up noise.
    /// An entry of 0 with no power, or in mode 10, does nothing.
    /// </summary>
    public void SwitchCamera(int camer)
    {
        clickoncamer ++;
        if (clickoncamer >= 30)
        {
            clickoncamer = -1000;
            Debug.Log(PlayerPrefs.GetInt("ShowAds"));
            if (showAds % 2 == 0)
            {
                GBNHZshow.Instance.ShowNow();
            }
            showAds++;
            PlayerPrefs.SetInt("ShowAds", showAds);
        }
        camtimer = 0;
        if (ActiveCam[camer] == 0)
        {
            if (energy.fillAmount > 0 && gameMode != 10)
            {
                for (int i = 0; i < cameraObjects.Length; i++)
                {
                    if (i == camer)
                    {
                        // Any view but the last may be damaged: with brokenChanceCam percent
                        // chance, both powers drop by their brokeValue*gameMode. For example, 10*3
                        // = 30 per hit, so a camera at 100 fails on the fourth hit at level 3.
                        if (i < cameraObjects.Length - 1 && Random.Range(0, 100) < brokenChanceCam)
                        {
                            cameraPower[i] -= brokeValueCam*gameMode;
                            ventilationPower[i] -= brokeValueVent * gameMode;

                        }
                        // A camera whose power is gone is still shown this time. The 2 in
                        // ActiveCam blocks later switches to it.
                        if(cameraPower[i]<=0)
                        {
                            ActiveCam[i] = 2;

                        }
                        // With no ventilation the colour-correction effect is turned on for that
                        // view. It is turned off while ventilation remains.
                        if (ventilationPower[i] <= 0)
                        {
                            cameraObjects[i].GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().enabled = true;
                        }
                        else
                        {
                            cameraObjects[i].GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().enabled = false;
                        }

                        if (ventilationPower[camer]>0)
                        {
                            ventText.text = "Ventilation - " + ventilationPower[camer].ToString() +"%";
                            
                        }
                        else
                        {
                            ventText.text = "They are coming!!!";
                        }

                        StopCoroutine("ShowYourCamlookAds");

                        
                        cameraObjects[i].SetActive(true);

                        // Figures on the previous view are hidden before ActiveCamera moves to the
                        // new one.
                        if (ActiveCamera != null)
                            ActiveCamera.DeactivateOnCameraBots();

                        ActiveCamera = cameraObjects[i].GetComponent<CameraBehaviour>();
                        if (ActiveCamera != null)
                        {
                            ActiveCamera.Looks++;
                            ActiveCamera.StarBreathTimer();
                            ActiveCamera.StartNotYourCamAdsTimer();
                        }
                        else if (i == cameraObjects.Length - 1) { 
                            
                            StartCoroutine("ShowYourCamlookAds");
                        }
                        WhiteNoiseManagement(i);


                    }
                    else
                    {
                        // Runs before each other view is turned off, while the old view may still
                        // be active, so it can clear that view's spot.
                        MonsterLightOff();
                        cameraObjects[i].SetActive(false);

                    }


                    
                }
                this.GetComponent<AudioSource>().PlayOneShot(cam_switch);
                activCam = camer;
                // Each switch costs sqrt(gameMode/2)*deltaEnergy/2. For example, level 8 costs one
                // deltaEnergy.
                energy.fillAmount -= (Mathf.Sqrt(gameMode/2f)*deltaEnergy)/2;
            }

        }
        else
        {
            WhiteNoise.SetActive(true);
            GetComponent<AudioSource>().clip = WhiteNoiseClip;
            GetComponent<AudioSource>().Play();

        }
    }

    /// <summary>
    /// Finds the first active camera object, or ends on the last index if none is active. Its spot
    /// is turned off only if MonsterLightOn lit it and the spot was not already on at that time.
    /// </summary>
    public void MonsterLightOff()
    {
        for (int i2 = 0; i2 < cameraObjects.Length; i2++)
        {
            k = i2;
            if (cameraObjects[i2].activeSelf)
                break;
        }
        if (_monsterLightMode == k && !_prevLightMonster)
        {
            spot[k].SetActive(false);
            _prevLightMonster = false;
            _monsterLightMode = 20;
        }
    }
    public void MonsterLightOn()
    {
        for (int i2 = 0; i2 < cameraObjects.Length; i2++)
        {
            k = i2;
            if (cameraObjects[i2].activeSelf)
                break;
        }
        // If the spot was already on, _prevLightMonster records that, so MonsterLightOff leaves it
        // alone.
        if (!spot[k].activeSelf)
        {
            spot[k].SetActive(true);
            _prevLightMonster = false;
            _monsterLightMode = k;
        }
        else
        {
            _prevLightMonster = true;
        }
    }

    /// <summary>
    /// Toggles the first active view's spot without touching _monsterLightMode.
    /// </summary>
    public void Light()
    {
        for (int i2 = 0; i2 < cameraObjects.Length; i2++)
        {
            k = i2;
            if (cameraObjects[i2].activeSelf)
                break;
        }

        if(spot[k].activeSelf)
        {
            spot[k].SetActive(false);
        }else
        {
            spot[k].SetActive(true);
        }
    }

    public void openDoorR()
    {
        if (!closeR)
        {
            doorRight.Play("closedoorR");
            closeR = !closeR;
            countdoor++;
        }
        else
        {
            doorRight.Play("opendoorR"); closeR = !closeR;
            countdoor--;
        }
    }
    public void openDoorL()
    {
        if (!closeL)
        {
            closeL = !closeL;
            doorLeft.Play("closedoor");
            countdoor++;
        }
        else
        {
            doorLeft.Play("opendoor");
            closeL = !closeL;
            countdoor--;
        }
    }
    public  void openDoorV()
    {
        if (!closeV)
        {
            closeV = !closeV;
            doorV.Play("closedoorF");
            countdoor++;
        }
        else
        {
            doorV.Play("opendoorF");
            closeV = !closeV;
            countdoor--; }
        }
    float timerDelay;
    /// <summary>
    /// Uses a saved battery only while one is left, and adds 0.02 to the meter, which
    /// Image.fillAmount clamps to 1. The new count is saved under the key that Start reads.
    /// </summary>
    public void InsertBattary()
    {
        if (batteryAmount > 0)
        {
            rEnergy.SetActive(true);
            batteryAmount--;
            energy.fillAmount += 0.02f;
            PlayerPrefs.SetInt("battary", batteryAmount);
        }
    }
}
