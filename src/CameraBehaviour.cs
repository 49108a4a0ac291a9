/*
 * Shows and hides the four bot figures placed on one camera view, and plays a delayed breathing
 * sound after the view opens. ControlCam.SwitchCamera first hides the figures on the previous
 * view. It then raises Looks and starts both timers on the new view. botcontroller calls
 * BotIsActive before ActivateOnCameraBot, so a bot's figure is turned on only while it is not
 * already shown. The ControlCam reference comes from Awake and is used by the breath coroutine.
 */
using UnityEngine;
using System.Collections;

public class CameraBehaviour : MonoBehaviour {

    public GameObject HareBot;
    public GameObject FoxyBot;
    public GameObject BearBot;
    public GameObject ChikenBot;

    ControlCam cc;
    public int Looks;

    /// <summary>
    /// Each call starts its own coroutine. Unity stops coroutines when this GameObject is
    /// deactivated, so switching to another view within the 5 seconds cancels the breath.
    /// </summary>
    public void StarBreathTimer()
    {
        StartCoroutine(ScaryBreath());
    }

    public void StartNotYourCamAdsTimer()
    {
        StartCoroutine(NotYourCamLookAds());
    }

    IEnumerator NotYourCamLookAds()
    {
        yield return new WaitForSeconds(10f);
    }

    IEnumerator ScaryBreath()
    {
        yield return new WaitForSeconds(5);
        // The sound plays through ControlCam's AudioSource, using the clip held there, at full
        // volume.
        cc.GetComponent<AudioSource>().PlayOneShot(cc.ScaryBreathClip, 1);
    }

    public void ActivateOnCameraBot(BotModel model)
    {
        switch (model)
        {
            case BotModel.Bear:
                BearBot.SetActive(true);
                break;
            case BotModel.Chiken:
                ChikenBot.SetActive(true);
                break;
            case BotModel.Foxy:
                FoxyBot.SetActive(true);
                break;
            case BotModel.Hare:
                HareBot.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Returns the figure's own activeSelf flag, not its hierarchy state. A model value outside the
    /// four cases gives false.
    /// </summary>
    public bool BotIsActive(BotModel model)
    {
        switch (model)
        {
            case BotModel.Bear:
                if (BearBot.activeSelf)
                {
                    return true;
                }
                else
                {
                    return false;
                }                
            case BotModel.Chiken:
                if (ChikenBot.activeSelf)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case BotModel.Foxy:
                if (FoxyBot.activeSelf)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case BotModel.Hare:
                if (HareBot.activeSelf)
                {
                    return true;
                }
                else
                {
                    return false;
                }
        }

        return false;
    }

    public void DeactivateOnCameraBots()
    {
        HareBot.SetActive(false);
        FoxyBot.SetActive(false);
        BearBot.SetActive(false);
        ChikenBot.SetActive(false);
    }

    public void Awake()
    {
        cc = FindObjectOfType<ControlCam>();
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
