using UnityEngine;

/// <summary>
/// Applied once at Start. Later changes to the fields have no effect on the fog.
/// </summary>
public class FogSettings : MonoBehaviour {
    public float fogStart;
    public float fogend;
	// Use this for initialization
	void Start () {
        RenderSettings.fogStartDistance = fogStart;
        RenderSettings.fogEndDistance = fogend;

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
