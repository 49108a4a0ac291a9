/*
 * While time runs, checks whether anything blocks the line to the active camera; when it is
 * blocked, every 600 frames it shows one random prefab entry and hides the rest.
 */
using UnityEngine;

public class prefabchanger : MonoBehaviour {
	public bool isActive;
    private ControlCam cc;

	public GameObject[] prefab;

	void Start () {
       cc = FindObjectOfType<ControlCam>();
	}
	
	void Update () {
		if(Time.timeScale>0){
			visible();
		    // The test passes on frames 1, 601, 1201 and so on, and only when that frame's raycast
		    // found cover.
		    if (isActive &&  Time.frameCount%600==1)  {
				    int rnd = Random.Range(0,prefab.Length);
				    for(int i=0;i<prefab.Length;i++){
				    	prefab[i].SetActive(false);
				    	if(i==rnd){
				    		prefab[i].SetActive(true);
				    	}
				    }
		    }
        }
	}
	void visible(){
        // A local, so this object's own name never changes.
        string name = "Camera";
        if (cc.activCam != cc.activCam - 2)
		{
			RaycastHit[] hits;
			Vector3 direction = (cc.cameraObjects[cc.activCam].transform.position - transform.position);
			float distance = direction.magnitude;
			hits = Physics.RaycastAll(transform.position,direction,distance);
			foreach(RaycastHit hit in hits){
				// Colliders named Camera don't count as cover; any other hit sets isActive.
				if(hit.collider.name!="Camera"){
                    name = hit.collider.name;
				}
			}
            if (name != "Camera")
			{
				isActive =true;
			}
			else
			{
				isActive =false;
			}
		}
	}
}
