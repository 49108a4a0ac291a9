/*
 * Each unpaused frame, a bot first tests whether the active ControlCam view sees it, which sets
 * isActive. It then updates the shared bbool and Activebot flags, plays its animation and, while
 * unseen, drives the NavMeshAgent toward a waypoint in zone CurZone. After countWPNeed waypoints
 * the bot picks its next zone from the per-level chances or the shared flags. Camera and light
 * triggers stop it or push it back a zone. replay restores the starting state between nights.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Moves one monster between waypoint zones. The type, one of C's ids, picks the behaviour: the
/// knight and ghost types roam, and each type has its own Activebot and bbool flag.
/// </summary>
public class botcontroller : MonoBehaviour
{

    ControlCam cc;
    public int type;
    public BotModel Model;
    public bool isActive;
    public NavMeshAgent agent;
    public Transform[] waypoints;
    public Transform CurrWP;
    public Transform Player;
    public Transform[] transitWaypoints;
    public GameObject[] PlayerWP;
    public GameObject[] fixedTransitWaypoints;
    public Transform CurrWPT;
    public bool translate;
    public int countWp;
    public int countWPNeed;
    public int transcount;
    public bool choose;
    public float botspeed;
    /// <summary>
    /// Set for spotcount frames after a light hit, and blocks seen() from raising the shared flags.
    /// </summary>
    bool spot;
    int spotcount;
    public GameObject[] WPzone;
    public int CurZone;
    public int timerchange;
    /// <summary>
    /// Indexed by gameMode-1, so each array needs one entry per level. The values are compared with
    /// a roll of 0..99.
    /// </summary>
    public float[] chanceForward;
    public float[] chanceStay;
    public float[] chanceBack;
    /// <summary>
    /// Shifts the ghost's zone thresholds: -15 after a light hit, 15 when seen through a camera
    /// with no ventilation, and 0 after any zone move.
    /// </summary>
    public float changeChance;
    public bool isInPlanes;
    private int randomValue;

    /// <summary>
    /// Set once a sighting has had its roll, so each unbroken sighting rolls only once.
    /// </summary>
    private bool _botChecked;

    void Awake()
    {
        cc = FindObjectOfType<ControlCam>();
        agent = GetComponent<NavMeshAgent>();
        // GetComponentsInChildren also returns the zone's own transform, so the zone object itself
        // can be picked as a waypoint.
        waypoints = WPzone[CurZone].GetComponentsInChildren<Transform>();
        CurrWP = waypoints[Random.Range(0, waypoints.Length)];
    }
   
    /// <summary>
    /// Repeats the Awake setup. replay calls it to reload zone 0 after resetting CurZone.
    /// </summary>
    void StartC()
    {
        cc = FindObjectOfType<ControlCam>();
        agent = GetComponent<NavMeshAgent>();
        waypoints = WPzone[CurZone].GetComponentsInChildren<Transform>();
        CurrWP = waypoints[Random.Range(0, waypoints.Length)];
    }

    void Update()
    {

        if (Time.timeScale > 0)
        {

            // visible() must run first, because it sets this frame's isActive, which seen(), the
            // animation and the movement branch then read.
            visible();
            seen();
            spotcount--;
            timerchange++;
            AnimUpdate();
            if (isActive)
            {
                // spotcount drops by one every frame, but spot is cleared only here, while the bot
                // is active.
                if (spot && spotcount < 0)
                {
                    spot = false;
                }


                agent.Resume();

                switch (type)
                {
                    case C.ghost:

                        // The period uses integer division. At gameMode 5 it is 350-2*50 = 250
                        // frames, and at gameMode 7 it is 200. Each step picks a new waypoint and
                        // one of all five animation states.
                        if (timerchange % (350 - cc.gameMode / 2 * 50) == 1)
                        {
                            CurrWP = changer(waypoints);
                            countWp++;
                            animState = (AnimationState)Random.Range(0, (int)AnimationState.Scream + 1);
                        }
                        agent.SetDestination(CurrWP.position);
                        // Zone 0 always moves to 1, and interior zones roll 0..99. With
                        // chanceForward 70, chanceStay 30 and changeChance 0, a roll of 71..99
                        // moves forward. A roll of 31..70 stays and takes 0..4 times gameMode off
                        // a random camera below the last two. A roll of 0..30 moves back. The last
                        // zone stays as it is.
                        if (countWp >= countWPNeed)
                        {
                            if (CurZone == 0)
                            {
                                CurZone++;
                            }
                            if (CurZone > 0 && CurZone < WPzone.Length - 1)
                            {
                                randomValue = Random.RandomRange(0, 100);
                                if (randomValue > chanceForward[ControlCam.Instance.gameMode-1] + changeChance)
                                {
                                    CurZone++;
                                    changeChance = 0;
                                }
                                else if (randomValue > chanceStay[ControlCam.Instance.gameMode - 1] - changeChance && randomValue <= chanceForward[ControlCam.Instance.gameMode - 1] + changeChance)
                                {
                                    ControlCam.Instance.cameraPower[Random.Range(0, ControlCam.Instance.cameraPower.Length-2)] -= Random.Range(0, 5) * ControlCam.Instance.gameMode;
                                }
                                else
                                {
                                    CurZone--;
                                    changeChance = 0;
                                }
                            }
                            waypoints = WPzone[CurZone].GetComponentsInChildren<Transform>();
                            countWp = 0;
                        }
                        break;
                    case C.knight:

                        // Uses the global frame count, so every knight picks a new waypoint on the
                        // same frames, once per 200.
                        if (Time.frameCount % 200 == 1)
                        {
                            CurrWP = changer(waypoints);
                            countWp++;
                        }

                        agent.SetDestination(CurrWP.position);


                        if (countWp >= countWPNeed)
                        {
                            translate = true;


                            if (CurZone == 0)
                            {
                                CurZone++;
                            }
                            // With the shared knight flag off, the integer Random.Range(-1, 1)
                            // gives only -1 or 0, so the knight stays or backs off a zone. With
                            // the flag on it advances one zone while in an interior zone.
                            if (!Activebot.knight)
                            {
                                if (CurZone > 0 && CurZone < WPzone.Length - 1)
                                {
                                    CurZone += Random.Range(-1, 1);
                                }
                            }
                            else
                            {
                                if (CurZone > 0 && CurZone < WPzone.Length - 1)
                                {
                                    CurZone++;
                                }
                            }

                            waypoints = WPzone[CurZone].GetComponentsInChildren<Transform>();
                            countWp = 0;

                        }
                        break;
                }

            }
            else
            {
                agent.Stop();
            }
        }
        else
        {
            agent.Stop();
        }
    }



    /// <summary>
    /// OnTriggerExit sets isActive back, but visible() recomputes it every unpaused frame.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Camera")
        {
            isActive = false;

        }
        // A light hit moves the bot back a zone (not below 0) and starts the 500-frame spot
        // period. It also clears its target and the shared Activebot flag for its type.
        if (other.tag == "light")
        {
            changeChance = -15;
            spot = true;
            spotcount = 500;
            Player = null;
            choose = false;
            if (CurZone>0)
            {
                CurZone--;
            }
            waypoints = WPzone[CurZone].GetComponentsInChildren<Transform>();

            switch (type)
            {
                case C.knight:
                    Activebot.knight = false;
                    break;
                case C.bear:
                    Activebot.bear = false;
                    break;
                case C.ghost:
                    Activebot.ghost = false;
                    break;
                case C.corpse:
                    Activebot.corpse = false;
                    break;


            }
        }
    }

    #region anim
    private enum AnimationState { Walk, Run, ScreamRun, Stay, Scream };
    private AnimationState animState;

    public Animation anim;
    /// <summary>
    /// A clip is started only when it is not already playing, so calling this every frame does not
    /// restart it. An inactive bot stops all animation.
    /// </summary>
    public void AnimUpdate()
    {
        if (isActive)
        {
            switch (animState)
            {
                case AnimationState.Walk:
                    if (!anim.IsPlaying("Walking"))
                    {
                        anim.Play("Walking");
                    }
                    break;
                case AnimationState.Run:
                    if (!anim.IsPlaying("Running"))
                    {
                        anim.Play("Running");
                    }
                    break;
                case AnimationState.ScreamRun:
                    if (!anim.IsPlaying("RunsAndScream"))
                    {
                        anim.Play("RunsAndScream");
                    }
                    break;
                // Scream plays the same Walking clip as Walk.
                case AnimationState.Scream:
                    if (!anim.IsPlaying("Walking"))
                    {
                        anim.Play("Walking");
                    }
                    break;
                case AnimationState.Stay:
                    if (!anim.IsPlaying("StandBy"))
                    {
                        anim.Play("StandBy");
                    }
                    break;
            }
        }
        else
        {
            anim.Stop();
        }
    }
    #endregion

    #region chouse
    /// <summary>
    /// Redraws until the pick differs from CurrWP.
    /// </summary>
    Transform changer(Transform[] Ch)
    {
        Transform _t = CurrWP;
        Transform _n = Ch[Random.Range(0, Ch.Length)].GetComponent<Transform>();
        while (_t == _n)
        {
            _n = Ch[Random.Range(0, Ch.Length)].GetComponent<Transform>();
        }
        return _n;
    }
    /// <summary>
    /// Returns the nearest object by squared distance, or the random first pick if none is closer
    /// than 10000 (100 units). For example, with all objects 200 units away (40000), the random
    /// pick is returned. Empty input gives null.
    /// </summary>
    GameObject closedbot(GameObject[] obj)
    {
        float dist = 10000;
        if (obj.Length > 0)
        {
            GameObject c = obj[Random.Range(0, obj.Length)];
            for (int i = 0; i < obj.Length; i++)
            {
                if ((gameObject.transform.position - obj[i].transform.position).sqrMagnitude < dist)
                {
                    dist = (gameObject.transform.position - obj[i].transform.position).sqrMagnitude;
                    c = obj[i];
                }
            }
            return c;
        }
        else
            return null;
    }
    /// <summary>
    /// Same as closedbot for transforms, with a squared cut-off of 100000 (about 316 units).
    /// </summary>
    Transform closedp(Transform[] obj)
    {
        float dist = 100000;
        if (obj.Length > 0)
        {
            Transform c = obj[Random.Range(0, obj.Length)];
            for (int i = 0; i < obj.Length; i++)
            {
                if ((gameObject.transform.position - obj[i].position).sqrMagnitude < dist)
                {
                    dist = (gameObject.transform.position - obj[i].position).sqrMagnitude;
                    c = obj[i];
                }
            }
            return c;
        }
        else
            return null;
    }
    /// <summary>
    /// The first entry is dropped because GetComponentsInChildren returns the parent itself first.
    /// </summary>
    void Wpchoose()
    {
        GameObject[] f = GameObject.FindGameObjectsWithTag("WP");
        GameObject c = closedbot(f);
        Transform[] n = c.transform.parent.GetComponentsInChildren<Transform>();

        waypoints = new Transform[n.Length - 1];
        for (int i = 0; i < n.Length - 1; i++)
        {
            waypoints[i] = n[i + 1];
        }

    }
    #endregion
    #region vidente


    /// <summary>
    /// For this bot's type, bbool is true while isActive is false.
    /// </summary>
    void seen()
    {

        if (!isActive)
        {
            switch (type)
            {
                case C.knight:
                    bbool.knight = true;

                    break;
                case C.bear:
                    bbool.bear = true;

                    break;
                case C.ghost:
                    bbool.ghost = true;

                    break;
                case C.corpse:
                    bbool.corpse = true;

                    break;


            }
        }
        else
        {
            switch (type)
            {
                case C.knight:
                    bbool.knight = false;

                    break;
                case C.bear:
                    bbool.bear = false;

                    break;
                case C.ghost:
                    bbool.ghost = false;

                    break;
                case C.corpse:
                    bbool.corpse = false;
                    break;

            }
        }
        // Outside the spot period, a knight flagged in bbool turns on the shared knight flag. Past
        // timer 6000, the knight, ghost and bear flags are all set, and corpse is left as it is.
        if (!spot)
        {
            if (bbool.knight)
            {
                Activebot.knight = true;

            }
            if (cc.timer > 6000)
            {
                Activebot.knight = true;
                Activebot.ghost = true;
                Activebot.bear = true;
            }
        }
    }
    #endregion
    #region reload
    /// <summary>
    /// Also resets the shared flags of all four types. ControlCam calls it for every bot after a
    /// won night, before moving the bot back and hiding it.
    /// </summary>
    public void replay()
    {
        CurZone = 0;
        countWp = 0;
        translate = false;
        spot = false;
        Activebot.bear = false;
        Activebot.knight = false;
        Activebot.ghost = false;
        Activebot.corpse = false;
        choose = false;
        bbool.bear = false;
        bbool.knight = false;
        bbool.ghost = false;
        bbool.corpse = false;
        StartC();
        agent.Stop();
        name = "enemy";
    }
    #endregion

    private void OnTriggerStay(Collider other)
    {

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Camera")
        {
            isActive = true;
        }
    }
    /// <summary>
    /// Two seconds after a figure appears, turns on the shared noise overlay and plays the noise
    /// clip on this bot's own AudioSource.
    /// </summary>
    IEnumerator OnNoice()
    {
        yield return new WaitForSeconds(2);
        cc.WhiteNoise.SetActive(true);
        GetComponent<AudioSource>().clip = cc.WhiteNoiseClip;
        GetComponent<AudioSource>().Play();
    }
    private void visible() // Пересечение плоскости камеры.
    {
        name = "enemy";
        // Tests against whatever view activCam points to, including the default view.
        Camera _c = cc.cameraObjects[cc.activCam].GetComponent<Camera>();
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(_c);
        // A 1-unit box at the bot's position stands in for its bounds.
        Bounds _b = new Bounds(transform.position, Vector3.one);

        if (GeometryUtility.TestPlanesAABB(planes, _b))
        {
            isInPlanes = true;
            Vector3 direction = _c.transform.position - transform.position;
            float distance = direction.magnitude;

            RaycastHit hit;

            // A bot inside the frustum is seen only if the first collider hit on the way to the
            // camera has the Camera tag.
            if (Physics.Raycast(transform.position, direction, out hit, distance))
            {
                if (hit.collider.tag == "Camera")
                {
                    Debug.DrawLine(transform.position, transform.position + direction);
                    isActive = false;
                    // The GameObject name serves as this frame's seen flag: it is reset to enemy
                    // at the top and set to the tag on a hit.
                    name = hit.collider.tag;
                    // With no ventilation left on the active camera, a forward move in the ghost
                    // roll needs a roll above chanceForward+15.
                    if (ControlCam.Instance.ventilationPower[ControlCam.Instance.activCam] <= 0)
                    {
                        changeChance = 15f;
                    }
                }
            }

            if (name != "Camera")
            {
                gameObject.name = "enemy";
                isActive = true;
                _botChecked = false;
            }
            else
            {
                // On the first frame of a sighting, if the figure is not shown and noise is off,
                // Random.Range(0, 20) gives a 1-in-20 chance. A hit shows the figure, plays
                // LookInCam, lights the spot and starts the noise delay.
                if (!_botChecked && cc.ActiveCamera != null && !cc.ActiveCamera.BotIsActive(Model) && !cc.WhiteNoise.activeSelf)
                {
                    int _choise = Random.Range(0, 20);
                    if (_choise == 0)
                    {
                        cc.ActiveCamera.ActivateOnCameraBot(Model);
                        cc.ActiveCamera.GetComponent<AudioSource>().PlayOneShot(cc.LookInCam);
                        cc.MonsterLightOn();
                        StartCoroutine(OnNoice());

                    }
                }
                isActive = false;
                _botChecked = true;
            }
        }
        else
        {
            // Outside the frustum the bot moves again, and the next sighting gets a new roll.
            isInPlanes = false;
            isActive = true;
            _botChecked = false;
        }
    }






}
