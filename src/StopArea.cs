/*
 * When a bot-tagged collider enters, disables this NavMeshObstacle if the bot's CurZone is the
 * last WPzone index, and enables it otherwise.
 */
using UnityEngine;

public class StopArea : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "bot")
        {
            if(col.GetComponent<botcontroller>().CurZone == col.GetComponent<botcontroller>().WPzone.Length - 1)
            {
                GetComponent<NavMeshObstacle>().enabled = false;
            }
            else
            {
                GetComponent<NavMeshObstacle>().enabled = true;
            }
        }
    }
}
