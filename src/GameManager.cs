/*
 * Runs one game scene: it tracks a string-driven play state, shows the win and lose screens, and
 * moves between scenes. Progress is loaded from PlayerPrefs in Start and only written back by the
 * scene-changing methods. A win therefore updates LevelEnded in memory and persists it on the next
 * restart, next-level or menu call. A per-level best star count is stored under keys built from
 * "lvl" and the level number.
 */
using UnityEngine;


public class GameManager : MonoBehaviour {

    public GameObject screenGame, screenPause, screenWin, screenLose;
    public enum GameState {
        Play, Pause,Win,Lose
    }

    public GameState gameState;

    /// <summary>
    /// Assigned in Start, so it is null for any caller that runs before this object's Start.
    /// </summary>
    public static GameManager Instance;


    /// <summary>
    /// Star is never read from or written to PlayerPrefs. It is zeroed in Start, and the per-level
    /// stars go through SetLevelStar instead.
    /// </summary>
    [System.Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int Score;
        public int Star;
    }

    public PlayerData playerInfo;

    public GameObject PauseButton;
    public Sprite[] star;

    // Use this for initialization
    void Start () {

        Instance = this;

        LoadPlayerData();
       

        playerInfo.Star = 0;

        ChangeState("Play");
    }

    // Update is called once per frame
    void Update () {

        if (gameState == GameState.Play)
        {

        }
    }

    /// <summary>
    /// Only Play and Pause change Time.timeScale; Win and Lose leave it as is. An unknown string
    /// logs a warning and keeps the current state.
    /// </summary>
    public void ChangeState(string state)
    {
        Debug.Log("Switch game state to " + state );
        switch(state)
        {
            case "Play":
                gameState = GameState.Play;
                Time.timeScale = 1;
                break;
            case "Pause":
                gameState = GameState.Pause;
                Time.timeScale = 0;
                break;
            case "Win":
                gameState = GameState.Win;
                break;
            case "Lose":
                gameState = GameState.Lose;
			PauseButton.SetActive(false);
                break;
            default:
                Debug.LogWarning("STATE NOT FOUND!");
                break;
        }
    }

    /// <summary>
    /// The gamemode key is reset to 0 unless a "Save" flag is set. The event string then reads
    /// gamemode after that reset. Time.timeScale is restored before loading scene index 1 so the
    /// new scene does not start paused, and the "Save" flag is deleted last.
    /// </summary>
    public void LevelRestart()
    {
        if (PlayerPrefs.GetInt("Save", 0) == 0)
        {
            PlayerPrefs.SetInt("gamemode", 0);
        }
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel(1);
        LANRIDORFlurry.Instance.pSetEventStr("Replay Level " + PlayerPrefs.GetInt("gamemode", 0));
        PlayerPrefs.DeleteKey("Save");
    }

    public void NextLvl()
    {
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel(1);
        PlayerPrefs.DeleteKey("Save");
    }

    /// <summary>
    /// param_level 0 makes MenuManager open on the main menu. LoadMenulLevel sets it to 1 to open
    /// the level list instead.
    /// </summary>
    public void LoadMenu()
    {
        if (PlayerPrefs.GetInt("Save", 0) == 0)
        {
            PlayerPrefs.SetInt("gamemode", 0);
        }

        PlayerPrefs.SetInt("param_level", 0);

        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

    public void LoadMenulLevel()
    {
        PlayerPrefs.SetInt("param_level", 1);

        if (PlayerPrefs.GetInt("Save", 0) == 0)
        {
            PlayerPrefs.SetInt("gamemode", 0);
        }
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

    public void Lose()
    {
        Debug.Log("Lose");
        screenGame.SetActive(false);
        screenLose.SetActive(true);
       
      

    }

    public void Win()
    {
        Debug.Log("Win " + playerInfo.Star.ToString() + " stars");

		screenGame.SetActive (false);
		screenWin.SetActive (true);

        // clamp
        playerInfo.Star = Mathf.Clamp(playerInfo.Star, 0, 3);

        SetLevelStar(playerInfo.Star);

        // LevelEnded only grows. Replaying an earlier level leaves the furthest finished level
        // unchanged.
        if (playerInfo.LevelCurrent > playerInfo.LevelEnded) {
			playerInfo.LevelEnded = playerInfo.LevelCurrent;
		}

        screenWin.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = star[playerInfo.Star];
    }

    private void LoadPlayerData() {
        if (PlayerPrefs.HasKey ("LevelCurrent")) {
			playerInfo.LevelCurrent = PlayerPrefs.GetInt ("LevelCurrent");
		}

		if (PlayerPrefs.HasKey ("LevelEnded")) {
			playerInfo.LevelEnded = PlayerPrefs.GetInt ("LevelEnded");
		}

		if (PlayerPrefs.HasKey("Score"))
		{
		playerInfo.Score = PlayerPrefs.GetInt("Score");
		}
	}

	private void SavePlayerData() {
		PlayerPrefs.SetInt ("LevelCurrent",playerInfo.LevelCurrent);
		PlayerPrefs.SetInt ("LevelEnded", playerInfo.LevelEnded);
		PlayerPrefs.SetInt("Score", playerInfo.Score);
		PlayerPrefs.Save ();
    }


    private int GetLevelStar() {
        int value = 0;

        string levelKey = "lvl" + playerInfo.LevelCurrent.ToString();
        if (PlayerPrefs.HasKey(levelKey)) {
            value = PlayerPrefs.GetInt(levelKey);
        }

        return value;
    }

    /// <summary>
    /// Keeps the best result per level. With 2 stored, a new 1 is ignored and a new 3 overwrites
    /// it. A missing key takes whatever value is passed.
    /// </summary>
    private void SetLevelStar(int stars) {
        int lastStar = 0;

        string levelKey = "lvl" + playerInfo.LevelCurrent.ToString();
        if (PlayerPrefs.HasKey(levelKey)) {
            lastStar = PlayerPrefs.GetInt(levelKey);
            if (lastStar < stars) {
                PlayerPrefs.SetInt(levelKey, stars);
                Debug.Log("saved stars: ");
                Debug.Log(stars);
            }
        } else {
            PlayerPrefs.SetInt(levelKey, stars);
            Debug.Log("saved stars: ");
            Debug.Log(stars);
        }
    }
}
