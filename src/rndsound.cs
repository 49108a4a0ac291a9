/*
 * Every 200 frames (frames 1, 201, 401 and so on) turns on one random sound object and turns off
 * the others.
 */
using UnityEngine;

public class rndsound : MonoBehaviour {

	public GameObject[] sound;

	void Start () {
	}
	
	void Update () {
		if (Time.frameCount%200 == 1)  {
			int rnd = Random.Range(0,sound.Length);
			for(int i=0;i<sound.Length;i++){
				if(i==rnd){
					sound[i].SetActive(true);
				}else{
					sound[i].SetActive(false);
				}
			}
		}
	}
}
