/*
 * Shows btn1 and btn2 while any object in menu is active and hides them otherwise, calling
 * SetActive only when a button's state must change.
 */
using UnityEngine;

public class ShowHideUrls : MonoBehaviour {

    public GameObject[] menu;
    public GameObject btn1;
    public GameObject btn2;
    bool b;


	void Update () {

        // Reset every frame, so an empty menu array hides both buttons.
        b = false;

        foreach (GameObject go in menu)
        {
            if (go.activeSelf)
            {
                b = true;
            }
        }

        if (b)
        {
            if (!btn1.activeSelf)
            {
                btn1.SetActive(true);
            }

            if (!btn2.activeSelf)
            {
                btn2.SetActive(true);
            }
        }
        else
        {
            if (btn1.activeSelf)
            {
                btn1.SetActive(false);
            }

            if (btn2.activeSelf)
            {
                btn2.SetActive(false);
            }
        }

    }
}
