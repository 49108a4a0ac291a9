/*
 * Hides the hidden object once a Camera-tagged collider has stayed in this trigger for more than
 * seven frames.
 */
using UnityEngine;

public class hide : MonoBehaviour {
	public GameObject hidden;
	private bool hider;
	private int i;
	void OnTriggerEnter (Collider other) {
		if(other.tag=="Camera"){
			hider=true;
		}
	}
	void OnTriggerExit (Collider other) {
		if(other.tag=="Camera"){
			hider=false;
			i=0;
			// Integer Range(0,10) gives 0 to 9, and only 9 passes, so the chance is one in ten.
			if(Random.Range(0,10)>8){
				hidden.SetActive(true);	
			}
		}
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(hider){
			i++;
			if(i>7){
				hidden.SetActive(false);	
			}
		}
	}
}
