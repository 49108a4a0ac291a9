using UnityEngine;

/// <summary>
/// Hides itself 2 seconds after each enable. OnEnable restarts the count.
/// </summary>
public class enegryInfo : MonoBehaviour {
    float t;
    private void OnEnable()
    {
        t = 2;
    }
    // Update is called once per frame
    void Update () {
        // Uses scaled time, so the countdown halts while timeScale is 0.
        t = t - Time.deltaTime;
        if (t <= 0)
            this.gameObject.SetActive(false);
	}
}
