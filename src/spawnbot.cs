/*
 * Every 26 physics steps, compares timer × gameMode × a random 1–9 against cup; if the product is
 * higher, it activates the bot and disables this spawner.
 */
using UnityEngine;

public class spawnbot : MonoBehaviour {
	public GameObject bot;
	public int type;
    private ControlCam cc;
	// Use this for initialization
	void Start () {
        cc = FindObjectOfType<ControlCam>();
	}
	public int timerC;
	public int debugg;
	public int cup;
	void FixedUpdate () {
		timerC++;
		if(timerC>25){
			timerC=0;
			debugg=cc.timer*cc.gameMode*(Random.Range(1,10));
			if(debugg>cup){
				bot.SetActive(true);
				debugg=0;
				this.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// The counters reset, so a re-enabled spawner waits 26 steps again.
	/// </summary>
	void OnDisable () {
		timerC=0;
		debugg=0;
	}
}
