/*
 * Runs an in-game pause menu drawn with immediate-mode GUI. The Escape or Menu key pauses the game
 * by saving the time scale and setting it to zero; pressed again, it resumes, or it returns to the
 * main page from a sub-page. OnGUI draws the main page only while the time scale is zero.
 * Unpausing restores the saved scale and clears the audio pause, and the buttons resume, reload
 * the level, switch the level music or exit.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
    public enum Page
    {
        None,
        Main,
        Options,
        Credits,
    }
    private string[] credits =
        {
            "Velnetia Interactive Production",
            "Programming by Dana Ferrow",
            "Design by Dana Ferrow"
        };
    private float savedTimeScale;
    public string returnLevel = "MainMenu";
    public string url = "unity.html";

    public GUISkin skin;

    public Material mat;
    private float gldepth = -0.5f;
    private float startTime = 0.1f;
    private string[] toolbarstrings = new string[] { "Audio", "Graphics", "Stats", "System"};

    public Color statColor = Color.green;
    public Color backgroundColor = Color.black;

    public GameObject start;

    public bool isPaused;

    public Texture[] crediticons;

    Page currentPage;
    int toolbarInt = 0;
	
	// Use this for initialization
	void Start () {
        // Scales button text to screen width using integer division: a screen 1080 pixels wide
        // gives size 30.
        skin.button.fontSize = Screen.width/35;
	}

    // whether we are running as a dashboard widget
    private static bool IsDashboard()
    {
        return Application.platform == RuntimePlatform.OSXDashboardPlayer;
    }

    // whether we are running in a browser
    private static bool IsBrowser()
    {
        return Application.platform == RuntimePlatform.OSXWebPlayer ||
            Application.platform == RuntimePlatform.WindowsWebPlayer;
    }

    void LateUpdate()
    {
        if ((Input.GetKeyDown(KeyCode.Menu)) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentPage == Page.None)
            {
                PauseGame();
            }
            else if (currentPage == Page.Main)
            {
                // On the main page, Escape does not resume while Time.time is under startTime (0.1
                // s), so the menu stays up at the very start.
                if (!IsBeginning())
                    UnPauseGame();
            }
            else
            {
                currentPage = Page.Main;
            }
        }
    }

    void OnGUI()
    {
            // Set the skin
            if (skin != null)
                GUI.skin = skin;
            // Visibility depends on Time.timeScale rather than isPaused, so any code that sets the
            // scale to zero also draws the menu when currentPage is Main.
            if (!IsGamePaused())
            {
                // If we aren't paused, we don't need anything from this script, so return
            }
            else
            {
                GUI.color = statColor;
                switch (currentPage)
                {
                    case Page.Main:
                        MainPauseMenu();
                        break;
                }
            }
    }

    // For drawing pages.  just reduced the clutter and made it easier for me to make a menu.
    void BeginPage(int width, int height)
    {
        // Centers the area on screen: a page 400 pixels wide on a screen 1000 pixels wide starts
        // at x = 300.
        GUILayout.BeginArea(new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height));
    }

    void EndPage()
    {
        GUILayout.EndArea();
    }

    bool IsBeginning()
    {
        return Time.time < startTime;
    }



    // Exit the current level
    void Exit()
    {
        UnPauseGame();
        savedTimeScale = 1.0f;
        GameManager.ExitLevel();
    }

    void MainPauseMenu()
    {

        BeginPage((int)(0.4f * Screen.width), (int)(0.4f*Screen.height));
        
        if (GUILayout.Button(IsBeginning() ? "Play" : "Continue"))
        {
            UnPauseGame();
        }

        if (GUILayout.Button("Restart"))
        {
            UnPauseGame();
            GameManager.ReloadLevel();
        }

        if (GUILayout.Button("Change Music"))
        {
            // Needs an object tagged LevelMusic that carries LevelsMusic. NextSong advances to the
            // next track and plays it at once.
            LevelsMusic lm = GameObject.FindGameObjectWithTag("LevelMusic").GetComponent<LevelsMusic>();
            lm.NextSong();
        }

        if (GUILayout.Button("Exit"))
        {
            Exit();
        }

        EndPage();
   
    }
    
    // Pause the game.
    void PauseGame()
    {
        GameManager.ActivateBottomAds();
        isPaused = true;
        // The previous scale is kept so that UnPauseGame can restore a speed other than the
        // default.
        savedTimeScale = Time.timeScale;
        Time.timeScale = 0;
        currentPage = Page.Main;
    }

    void UnPauseGame()
    {
        GameManager.DeactivateAds();
        isPaused = false;
        // A saved scale of zero would leave the game frozen, so unpausing falls back to normal
        // speed.
        if (savedTimeScale != 0)
            Time.timeScale = savedTimeScale;
        else
            Time.timeScale = 1.0f;
        AudioListener.pause = false;
        // reset the page to none.
        currentPage = Page.None;
        // Reactivates the start object when resuming before startTime has passed.
        if (IsBeginning ()&& start!= null)
            start.active = true;
    }

    bool IsGamePaused()
    {
        return Time.timeScale == 0;
    }







    void OnApplicationPause(bool pause)
    {
        // Mutes all audio when the app is suspended while paused. UnPauseGame clears this.
        if (IsGamePaused())
            AudioListener.pause = true;
    }
}
