/*
 * Plays the ring clip once, then after the clip's length spawns rewardedVideo, passes it this
 * object and rewardType, and destroys itself.
 */
using UnityEngine;


public class phonering : MonoBehaviour {
	AudioSource snd;
	float timer;
    public GameObject rewardedVideo;
    int rewardType;
	// Use this for initialization
	void Start () {
		snd=GetComponent<AudioSource>();
		snd.Play();
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		// The countdown uses scaled deltaTime, so it stalls while time is paused.
		if(timer>=snd.clip.length){
            GameObject g = Instantiate(rewardedVideo);
            g.GetComponent<GBNHZshowReward>().btn = this.gameObject;
            g.GetComponent<GBNHZshowReward>().rewardType = rewardType;
			Destroy(this.gameObject);
		}
	}
}
