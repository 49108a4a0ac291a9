/*
 * Paints camera buttons from the ControlCam singleton's ActiveCam codes and edits those codes.
 * SwitchCam writes 0 when it enables a camera and 1 when it disables one. A code of 2 blocks
 * switching and greys the button in StartC. SwitchCam also keeps CountFreeCam in step with these
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SpriteChanger : MonoBehaviour
{
    public Image[] buttonImage;
    public Sprite activeSprite, inActiveSprite,offSprite;
    public int CurrentActive;
    public GameObject ActiveCam;
    int countclick;
    public int n;
    public void StartC()
    {
        if (ControlCam.Instance.ActiveCam[n] == 2)
        {
            buttonImage[n].color = Color.gray;
        }
        else
        {
            buttonImage[n].sprite = offSprite;
        }

    }

    /// <summary>
    /// Runs from OnEnable, so each time the object is enabled, every camera with a nonzero code
    /// shows offSprite.
    /// </summary>
    public void SetC()
    {
        for (int i = 0; i < buttonImage.Length;i++ )
        {
            if (ControlCam.Instance.ActiveCam[i] != 0)
            {
                buttonImage[i].sprite = offSprite;
            }
        }
    }

    void OnEnable()
    {
        SetC();
    }

    /// <summary>
    /// Only a camera coded 0 can take the highlight. The previous one returns to inActiveSprite
    /// only if its code is still 0.
    /// </summary>
    public void SetActive(int number)
    {
       

        if (ControlCam.Instance.ActiveCam[number] == 0)
        {
            if (ControlCam.Instance.ActiveCam[CurrentActive] == 0)
            {
                buttonImage[CurrentActive].sprite = inActiveSprite;
            }

            buttonImage[number].sprite = activeSprite;
            CurrentActive = number;
        }

    }

    /// <summary>
    /// Odd countclick values disable and even values enable. No change is made while entry n is
    /// coded 2. countclick advances only when a change is made. For example, with CountFreeCam
    /// equal to CountCam, an enable click is refused and the next click is still an enable.
    /// </summary>
    public void SwitchCam(int number)
    {
        if (ControlCam.Instance.ActiveCam[n] != 2)
        {
            if (countclick % 2 == 0)
            {
                if (ControlCam.Instance.CountFreeCam < ControlCam.Instance.CountCam)
                {
                    buttonImage[number].sprite = activeSprite;
                    ControlCam.Instance.CountFreeCam++;
                    ControlCam.Instance.ActiveCam[number] = 0;
                    ActiveCam.SetActive(true);
                    countclick++;
                }
            }
            else
            {
                if (ControlCam.Instance.CountFreeCam > 0)
                {
                    buttonImage[number].sprite = offSprite;
                    ControlCam.Instance.CountFreeCam--;

                    ControlCam.Instance.ActiveCam[number] = 1;
                    ActiveCam.SetActive(false);
                    countclick++;
                }
            }
        }

    }

}
