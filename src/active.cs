/*
 * Toggles cur every 300 frames. While cur's renderer is visible, it adds a burst of three toggles,
 * one every five frames.
 */
using UnityEngine;

public class active : MonoBehaviour
{
    public bool activ;
    public int count;
    public GameObject cur;
	public bool flash;

    // Update is called once per frame
    void Update()
    {

		if (Time.frameCount% 300 == 1) {

			activ = !activ;
			cur.SetActive (activ);
			count = 0;
		}
		if (cur.GetComponent<Renderer> ().isVisible) {
			
			flash = true;
		}

		// After a burst, count stays at 5 until the next 300-frame toggle resets it, so a visible
		// object flashes at most once per cycle.
		if (flash) {
			if (count < 3) {
				if (Time.frameCount % 5 == 1) {

					activ = !activ;
					cur.SetActive (activ);
					count++;
				}
			} else {

				count = 5;
				flash = false;
			}
		}

    }

}
