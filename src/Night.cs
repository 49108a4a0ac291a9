using UnityEngine;

public class Night : MonoBehaviour {

    public GameObject[] night;
	public ControlCam controlCam;
    private ControlCam cc;
    private bool startPlayed;
  
    public void Awake()
    {
        cc = FindObjectOfType<ControlCam>();
    }
	
    void Update(){
		for(int i=0;i<night.Length;i++){
			// Shows only the night object at index gameMode-1; for example, gameMode 2 shows
			// night[1].
			if(i==controlCam.gameMode-1){
				night[i].SetActive(true);
				// The start clip plays once, on the first frame that shows the night.
				if(!startPlayed){
					cc.GetComponent<AudioSource>().PlayOneShot(cc.NightStartClip, 1.0f);
					startPlayed=true;
				}
			}else{
				night[i].SetActive(false);
			}
		}
	}
}
