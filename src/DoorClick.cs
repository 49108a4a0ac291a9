/*
 * Handles three door buttons that drive the ControlCam singleton's door methods and swap each
 * button's sprite between the OpenD and CloseD states. A click disables input on every button.
 * Update then restores it after one unscaled second. CurrentActive and countClick carry the
 * selection and the toggle parity from one click to the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class DoorClick : MonoBehaviour
{
  
    public Image currImage;
    public Sprite OpenD, CloseD;
    public Image[] buttonImage;
    int countClick;
    public int CurrentActive;


    IEnumerator  OnRaycastTarget()
    {
        yield return new WaitForSeconds(2);
        for (int i = 0; i < buttonImage.Length; i++)
        {
            buttonImage[i].raycastTarget = true;
        }
    }
   bool click;
    float timer;
    /// <summary>
    /// Index 0, 1 and 2 map to the left, right and third door methods. Any other number calls none
    /// of them, but it is still used to index buttonImage below.
    /// </summary>
    public void OnClick(int number)
    {
        for (int i = 0; i < buttonImage.Length; i++)
        {
            buttonImage[i].raycastTarget = false;
        }

        click = true;
        switch (number)
        {
            case 0:
                ControlCam.Instance.openDoorL();
                break;
            case 1:
                ControlCam.Instance.openDoorR();
                break;
            case 2:
                ControlCam.Instance.openDoorV();
                break;
        }
        // When ControlCam's countdoor is above 1, the previously current door's method is also
        // called after the new one.
        if (ControlCam.Instance.countdoor > 1)
        {
            switch (CurrentActive)
            {
                case 0:
                    ControlCam.Instance.openDoorL();
                    break;
                case 1:
                    ControlCam.Instance.openDoorR();
                    break;
                case 2:
                    ControlCam.Instance.openDoorV();
                    break;
            }
        }
        // On a switch, the old button shows OpenD and the new one CloseD. Because countClick is
        // reset here and then incremented below, it is 1 afterwards. For example, clicking door 1
        // after door 0 shows CloseD with countClick 1, clicking door 1 again shows OpenD with
        // countClick 2, and a third click shows CloseD.
        if (number != CurrentActive)
        {
            buttonImage[CurrentActive].sprite = OpenD;
            buttonImage[number].sprite = CloseD;
            countClick = 0;

        }
        else
        {
            // Repeated clicks on the same door alternate its sprite. countClick starts at zero and
            // goes back to zero when another door becomes current, so each door starts from closed.
            if (countClick % 2 == 0)
            {
                
                buttonImage[number].sprite = CloseD;
            }
            else
            {
              
                buttonImage[number].sprite = OpenD;
            }
        }
        CurrentActive = number;
        countClick++;
        
    }

    void Update()
    {
        if (click)
        {
            // Unscaled time keeps this timer running while GameManager's pause sets Time.timeScale
            // to 0, so the buttons still come back.
            timer += Time.unscaledDeltaTime;
            if (timer > 1)
            {
                timer = 0;
                click = false;
                for (int i = 0; i < buttonImage.Length; i++)
                {
                    buttonImage[i].raycastTarget = true;
                }
            }

        }
    }
}
