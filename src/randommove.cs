using UnityEngine;

public class randommove : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	if(Time.timeScale>0){
	    // Only pushed while no camera renders it. Every 50 frames it gets a random sideways
	    // impulse of up to 10 per axis.
	    if (!this.gameObject.GetComponent<Renderer>().isVisible) {
			if(Time.frameCount%50==1){
				transform.GetComponent<Rigidbody>().isKinematic=false;
				transform.GetComponent<Rigidbody>().AddForce(Random.Range(-10f,10f),0,Random.Range(-10f,10f),ForceMode.Impulse);	
			}
		}else{
			// Kinematic while visible, so it stays still on screen.
			transform.GetComponent<Rigidbody>().isKinematic=true;	
		}
	}
	}
}
