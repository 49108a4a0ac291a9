/*
 * Opens a fixed YouTube channel subscription page when clicked.
 */
using UnityEngine;

public class YoutubeButton : MonoBehaviour {

    public void Click_YoutubeButton()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1");
    }
}
