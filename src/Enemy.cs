using UnityEngine;

/// <summary>
/// Walks forward while something blocks the line to the active camera, and stops and goes quiet
/// once that camera sees it.
/// </summary>
public class Enemy : MonoBehaviour {
    public ControlCam controlCam;
    private CharacterController controller;
    private string coverName;
    public float speedMove;
    private float distanceP;
    private bool move;
    private int stayFrame;
	// Use this for initialization
	void Start () {
		gOver=false;
		move=true;
		controller = GetComponent<CharacterController>();
	}
	// Update is called once per frame
	void Update () {
		// gameMode 10 is the game-over state; once it is set, nothing in Update runs.
		if(controlCam.gameMode!=10){
			coverName="Camera";
			RaycastHit[] hits;
			Vector3 direction = (controlCam.cameraObjects[controlCam.activCam].transform.position - transform.position);
			float distance = direction.magnitude;
			hits = Physics.RaycastAll(transform.position,direction,distance);
			foreach(RaycastHit hit in hits){
				// Any collider not named "Camera" between the enemy and the active camera counts
				// as cover; with no hits, coverName stays "Camera" and the enemy freezes.
				if(hit.collider.name!="Camera"){
					coverName = hit.collider.name;
				}
			}
			if(coverName!="Camera" && move){
				// Speed scales with gameMode, so night 3 moves three times faster than night 1.
				controller.Move(transform.forward*controlCam.gameMode*speedMove*Time.deltaTime);	
		     	GetComponent<AudioSource>().volume=1;
			}else{
				GetComponent<AudioSource>().volume=0;
			}
			direction = (controlCam.cameraObjects[0].transform.position - transform.position);
			distance = direction.magnitude;
			// If the enemy moved more than 1 unit away from camera 0 since the last frame, it
			// turns to a random heading.
			if(distance>distanceP+1){
				transform.eulerAngles = new Vector3(transform.eulerAngles.x,Random.Range(0f,360f),transform.eulerAngles.z);
			}
			distanceP=distance;
	        // Poses the enemy in front of camera 0 for the scare, then sets gameMode to 10 so this
	        // block runs only once.
	        if(gOver){
				transform.position=new Vector3(-1.4f,1.5f,3.7f);
				transform.eulerAngles = new Vector3(20,-90,335);
				GetComponent<AudioSource>().Stop();
	            GetComponent<AudioSource>().volume=1;
				GetComponent<AudioSource>().PlayOneShot (scream);
				controlCam.activCam=0;
				for(int i=0;i<controlCam.cameraObjects.Length;i++){
					if(i==0){
	                    controlCam.cameraObjects[i].SetActive(true);
	                }else{
	                    controlCam.cameraObjects[i].SetActive(false);
	                }
				}
				controlCam.gameMode=10;
	            controlCam.timer=0;
	        }
	    }	
	}
	void OnTriggerStay(Collider other){
		if(controlCam.gameMode!=10){
      		if (other.name== "gameover"){
				gOver=true;
			}
			// Only the frame's first stay message clears the stop, so another trigger can't undo a
			// watched room's.
			if(stayFrame!=Time.frameCount){
				move=true;
				stayFrame=Time.frameCount;
			}
			for(int i=1;i<6;i++){
				// Triggers room1 to room5 match cameras 1 to 5, so the enemy halts inside the room
				// being watched.
				if(other.name== "room"+i && controlCam.activCam==i){
					move=false;
					Debug.Log(""+i+"_"+controlCam.activCam);	
				}
			}
			if(other.name== "Camera" && !GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().Play ();
			}
			// coverName comes from the raycast of the last Update.
			if(other.name== "room" && coverName!="Camera"){
				transform.eulerAngles = new Vector3(transform.eulerAngles.x,Random.Range(0f,360f),transform.eulerAngles.z);
			}
		}
	}
	void OnTriggerExit(Collider other){
		if(controlCam.gameMode!=10){
      		if (other.name == "Camera" && GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().Stop();
	   		}
		}
	}
	public AudioClip scream;
	private bool gOver;
}
