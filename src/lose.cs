/*
 * Ends the round when a bot-tagged collider enters this trigger: it hides the plan view, freezes
 * time, gives the last camera's screamer the head that matches the bot's model, switches to that
 * camera and deactivates the bot.
 */
using UnityEngine;

public class lose : MonoBehaviour {
    private ControlCam cc;
    void Start()
    {
        cc = FindObjectOfType<ControlCam>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "bot") 
        {
            cc.PlanGameObject.SetActive(false);
                
            Debug.Log("Lose");
            // Freezing time stops prefabchanger and randommove, which act only while timeScale is
            // above zero.
            Time.timeScale = 0;
            // The bot must carry a botcontroller, because its Model picks which screamer head
            // becomes ActiveHead before that camera is activated.
            switch (other.gameObject.GetComponent<botcontroller>().Model)
            {
                case BotModel.Bear: 
                {
                    cc.cameraObjects[cc.cameraObjects.Length - 1].GetComponent<screamer>().ActiveHead =
                    cc.cameraObjects[cc.cameraObjects.Length - 1].GetComponent<screamer>().BearHead;
                    break;
                }
                case BotModel.Chiken:
                {
                    cc.cameraObjects[cc.cameraObjects.Length - 1].GetComponent<screamer>().ActiveHead =
                    cc.cameraObjects[cc.cameraObjects.Length - 1].GetComponent<screamer>().ChickenHead;
                    break;
                }
                case BotModel.Foxy:
                {
                    cc.cameraObjects[cc.cameraObjects.Length - 1].GetComponent<screamer>().ActiveHead =
                    cc.cameraObjects[cc.cameraObjects.Length - 1].GetComponent<screamer>().FoxyHead;
                    break;
                }
                case BotModel.Hare:
                    {
                        cc.cameraObjects[cc.cameraObjects.Length - 1].GetComponent<screamer>().ActiveHead =
                        cc.cameraObjects[cc.cameraObjects.Length - 1].GetComponent<screamer>().HareHead;
                        break;
                    }
                default:break;
            }
            // screamer's Start, which runs once this camera is active, shows ActiveHead, so
            // ActiveHead is assigned above first.
            cc.cameraObjects[cc.cameraObjects.Length - 1].SetActive(true);
            cc.SwitchCamera(cc.cameraObjects.Length - 1);
            other.gameObject.SetActive(false);	
        }
    }
}
