/*
 * Each frame, shows the ControlCam singleton's free-camera count over its total camera count, and
 * activates the play button only while the two counts are equal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamCount : MonoBehaviour {
    Text text;
    public GameObject playButton;
	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        text.text = ControlCam.Instance.CountFreeCam + "/" + ControlCam.Instance.CountCam;
        if(ControlCam.Instance.CountFreeCam == ControlCam.Instance.CountCam)
        {
            playButton.SetActive(true);
        }
        else
            playButton.SetActive(false);

    }
}
