/*
 * Start button handler that loads the scene named "game".
 */
using UnityEngine;
using UnityEngine.UI;
public class StartMenu : MonoBehaviour {

    public void Start_btn()
    {
        Application.LoadLevel("game");
    }

}
