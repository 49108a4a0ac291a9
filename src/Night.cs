using UnityEngine;

public class Night : MonoBehaviour {

    public GameObject[] night;
	public ControlCam controlCam;
    private ControlCam cc;
  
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
                cc.GetComponent<AudioSource>().PlayOneShot(cc.NightStartClip, 1.0f);
			}else{
				night[i].SetActive(false);
			}
		}
	}
}
