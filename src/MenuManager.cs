/*
 * Drives the menu scene. Start chooses between the main panel and the level panel using the
 * param_level flag left by GameManager. It then loads saved progress and paints each level button
 * as locked, next to play, or showing its best stars. Panels are shown and hidden by moving them
 * on and off screen rather than by deactivating them.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

    public RectTransform MainMenu, LevelMenu;
    public Sprite blocked;
    public Sprite[] star;

    public GameObject[] lvlButton;
    public GameObject textLoading;
    
    [System.Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int Score;
    }
    public PlayerData playerInfo;

    // Use this for initialization
    void Start () {
        HidePanel(LevelMenu);

        // The flag is cleared after use, so only the one return to the menu opens the level list.
        if (PlayerPrefs.HasKey("param_level") && PlayerPrefs.GetInt("param_level") == 1)
        {
            ShowPanel(LevelMenu);
            HidePanel(MainMenu);
            PlayerPrefs.SetInt("param_level", 0);
        }


        LoadPlayerData();

        UpdateStars(lvlButton.Length);
    }

    private void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("LevelCurrent"))
        {
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        }

        if (PlayerPrefs.HasKey("LevelEnded"))
        {
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        }

        if (PlayerPrefs.HasKey("Score"))
        {
            playerInfo.Score = PlayerPrefs.GetInt("Score");
        }
    }

    private void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("Score", playerInfo.Score);
        PlayerPrefs.Save();
    }

    public void ShowPanel(RectTransform panelRect)
    {
        panelRect.anchoredPosition = Vector2.zero;
    }

    public void HidePanel(RectTransform panelRect)
    {
        // Shifting the panel 10000 units to the right puts it out of view while it stays active.
        panelRect.anchoredPosition = new Vector2(+10000, 0);
    }
    /// <summary>
    /// levelID is ignored; every call loads scene index 1.
    /// </summary>
    public void LoadLevel(int levelID)
    {
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Button i is level i+1, matching the "lvl" keys in GameManager. Buttons past LevelEnded, or
    /// at or past LevelMax, are locked with star[4]. LevelMax is never read from PlayerPrefs and
    /// comes only from the serialized struct. For example, with LevelEnded 2 and LevelMax 10,
    /// buttons 0 and 1 show their saved stars, button 2 shows star[0], and buttons 3 and up are
    /// locked. A stored value outside 0 to 3 leaves the sprite unchanged.
    /// </summary>
    void UpdateStars(int n)
    {

        for (int i = 0; i < n; i++)
        {
            if (i > playerInfo.LevelEnded || playerInfo.LevelMax <= i)
            {
                lvlButton[i].transform.FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = star[4];
                lvlButton[i].transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().enabled = false;
                lvlButton[i].GetComponent<UnityEngine.UI.Image>().sprite = blocked;
            }
            else if (i == playerInfo.LevelEnded)
            {
                lvlButton[i].transform.FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = star[0];
            }
            else
            {
                int value = 0;

                string levelKey = "lvl" + (i+1).ToString();
                if (PlayerPrefs.HasKey(levelKey))
                {
                    value = PlayerPrefs.GetInt(levelKey);
                }

                if (value >= 0 && value < 4)
                {
                    lvlButton[i].transform.FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = star[value];
                }
            }

        }
        


    }


}
