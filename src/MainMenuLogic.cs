/*
 * Main menu buttons record a choice code and start a fade. After one second Update loads the
 * matching scene: 1 Login, 2 Minigame, 3 Credits, 4 Tutorial, 5 Settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuLogic : MonoBehaviour {
    public Canvas Menu;
    public Canvas QuitOverlay;
    private bool LoggedIn;
    private bool ChoiceMade;
    private int choice;
    private float timer;

	// Use this for initialization
	void Start () {
        timer = 0.0f;
        choice = 0;
	}
	
	// Update is called once per frame
	void Update () {

        if (ChoiceMade == true)
        {
            GameObject.Find("Fade").GetComponent<TransitionFade>().FadeOut();
            timer += Time.deltaTime;
        }

        // The timer only grows once ChoiceMade is set, and every button that sets it also sets a
        // non-zero choice, so the default case is only reached with choice 0.
        if (timer >= 1.0f)
        {
            switch (choice)
            {
                case 1:
                    SceneManager.LoadScene("Login");
                    break;
                case 2:
                    SceneManager.LoadScene("Minigame");
                    break;
                case 3:
                    SceneManager.LoadScene("Credits");
                    break;
                case 4:
                    SceneManager.LoadScene("Tutorial");
                    break;
                case 5:
                    SceneManager.LoadScene("Settings");
                    break;
                default:
                    break;
            }
        }

	}

    public void BringUpQuitOverlay()
    {

        // The quit overlay is shown and hidden by toggling its Canvas component, not its
        // GameObject.
        QuitOverlay.GetComponent<Canvas>().enabled = true;
    }

    public void HideOverlay()
    {
        QuitOverlay.GetComponent<Canvas>().enabled = false;
    }


    /// <summary>
    /// Goes to Login unless LoggedIn is set, in which case it loads the game directly.
    /// </summary>
    public void StartGame()
    {
        ChoiceMade = true;
        if (LoggedIn == false)
        {
            choice = 1;
        } else
        {
            choice = 2;
        }

    }
    
    public void LoadCredits()
    {
        ChoiceMade = true;
        choice = 3;
    }

    public void LoginScreen()
    {
        ChoiceMade = true;
        choice = 1;
    }
    
    public void HowToPlayScreen()
    {
        ChoiceMade = true;
        choice = 4;
    }

    public void Settings()
    {
        ChoiceMade = true;
        choice = 5;
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
