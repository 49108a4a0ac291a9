/*
 * Spawns one copy of prefab when this object wakes.
 */
using UnityEngine;

public class initiate : MonoBehaviour {
    public GameObject prefab;
	void Awake () {
		Instantiate (prefab);
	}
}
