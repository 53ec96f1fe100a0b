/*
 * Runs an in-game pause menu built from several canvases that are shown and hidden through
 * Canvas.enabled. Each frame, Update handles Escape and keeps the pause canvas in step with the
 * PauseUp flag, lowering or restoring the camera's music as it does so. It also repaints the two
 * mute buttons from the MuteMusic and MuteSound preferences. Button handlers open and close the
 * sub-canvases, flip those preferences, load the Matchmaking or Main Menu scene, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseLogic : MonoBehaviour
{
    public Canvas PauseCanvas;
    public Canvas OptionsCanvas;
    public Canvas HowToPlayCanvas;
    public Canvas CreditsCanvas;
    public Canvas ReturnToMatchmakingCanvas;
    public Canvas MainMenuCanvas;
    public Canvas QuitCanvas;

    public GameObject MuteMusicButton;
    public GameObject MuteSoundButton;

    /// <summary>
    /// The state the pause canvas should be in. Escape, ResumeGame and PauseGame change it, and
    /// Update applies it on the following frame.
    /// </summary>
    private bool PauseUp;

    // Use this for initialization
    void Start () {
        // In the Matchmaking scene the return-to-matchmaking button is hidden and the quit and
        // main-menu prompts are reworded. GameObject.Find only finds active objects, so these
        // objects must be active when Start runs.
        if (SceneManager.GetActiveScene().name == "Matchmaking") {
            GameObject.Find("ReturnToMatchmakingButton").SetActive(false);
            GameObject.Find("QuitText").GetComponent<Text>().text = "Are you sure you want to Quit Game?";
            GameObject.Find("MainMenuText").GetComponent<Text>().text = "Are you sure you want to go to the Main Menu?";
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Each Escape press closes one open sub-canvas, checked in this order: options, how to
        // play, credits, return to matchmaking, quit, main menu. The pause menu is toggled only
        // when none of them is open.
        if (Input.GetKeyDown(KeyCode.Escape)){
            if (OptionsCanvas.enabled){
                DisableOptions();
            }else if(HowToPlayCanvas.enabled){
                DisableHowToPlay();
            }else if(CreditsCanvas.enabled){
                DisableCredits();
            }else if(ReturnToMatchmakingCanvas.enabled){
                DisableReturnToMatchmaking();
            }else if(QuitCanvas.enabled){
                DisableQuitGame();
            }else if(MainMenuCanvas.enabled){
                DisableMainMenu();
            }else {
                PauseUp = !PauseUp;
            }
        }
        // The enabled check makes the division by 3 happen once, when the canvas opens, and not
        // every frame. For example, a volume of 0.9 becomes 0.3, and the multiplication below
        // brings it back to 0.9.
        if (PauseUp){
            if (!PauseCanvas.enabled){
                PauseCanvas.enabled = true;
                GameObject.Find("Main Camera").GetComponent<AudioSource>().volume /= 3;
            }
        }else {
            // The music is brought back up once, when the pause canvas goes away.
            if (PauseCanvas.enabled){
                GameObject.Find("Main Camera").GetComponent<AudioSource>().volume *= 3;
                PauseCanvas.enabled = false;
            }
        }
        // The buttons are repainted every frame from the stored preferences. A value of 0, which
        // is also what GetInt returns for a missing key, shows green "Disabled", and 1 shows red
        // "Enabled". Any other value leaves the buttons unchanged.
        if (PlayerPrefs.GetInt("MuteMusic") == 0){
            MuteMusicButton.GetComponent<Button>().image.color = Color.green;
            GameObject.Find("MuteMusicText").GetComponent<Text>().text = "Disabled";
        }else if (PlayerPrefs.GetInt("MuteMusic") == 1){
            MuteMusicButton.GetComponent<Button>().image.color = Color.red;
            GameObject.Find("MuteMusicText").GetComponent<Text>().text = "Enabled";
        }
        if (PlayerPrefs.GetInt("MuteSound") == 0){
            MuteSoundButton.GetComponent<Button>().image.color = Color.green;
            GameObject.Find("MuteSoundText").GetComponent<Text>().text = "Disabled";
        }else if (PlayerPrefs.GetInt("MuteSound") == 1){
            MuteSoundButton.GetComponent<Button>().image.color = Color.red;
            GameObject.Find("MuteSoundText").GetComponent<Text>().text = "Enabled";
        }

    }

    //Options
    public void EnableOptions(){
        OptionsCanvas.enabled = true;
    }
    public void MuteMusic(){
        // Flips the stored value between 0 and 1 and starts or stops the camera's music to match.
        // MuteSound below only flips its own value.
        if (PlayerPrefs.GetInt("MuteMusic") == 1){
            PlayerPrefs.SetInt("MuteMusic", 0);
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
        }else if (PlayerPrefs.GetInt("MuteMusic") == 0){
            PlayerPrefs.SetInt("MuteMusic", 1);
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Stop();
        }
    }
    public void MuteSound(){
        if (PlayerPrefs.GetInt("MuteSound") == 1){
            PlayerPrefs.SetInt("MuteSound", 0);
        }else if (PlayerPrefs.GetInt("MuteSound") == 0){
            PlayerPrefs.SetInt("MuteSound", 1);
        }
    }
    public void DisableOptions(){
        OptionsCanvas.enabled = false;
    }

    //How to Play
    public void EnableHowToPlay(){
        HowToPlayCanvas.enabled = true;
    }
    public void DisableHowToPlay(){
        HowToPlayCanvas.enabled = false;
    }

    //Credits
    public void EnableCredits(){
        CreditsCanvas.enabled = true;
    }
    public void DisableCredits(){
        CreditsCanvas.enabled = false; 
    }

    //Return to Matchmaking
    public void EnableReturnToMatchmaking(){
        ReturnToMatchmakingCanvas.enabled = true;
    }
    public void ToMatchmaking(){
        SceneManager.LoadScene("Matchmaking");
    }
    public void DisableReturnToMatchmaking(){
        ReturnToMatchmakingCanvas.enabled = false;
    }

    //Quit Game
    public void EnableQuitGame(){
        QuitCanvas.enabled = true;
        // Unlike the other Enable methods, this one also activates the quit canvas's GameObject,
        // so the canvas can appear even if that object was inactive.
        QuitCanvas.gameObject.SetActive(true);
    }
    public void QuitGameCompletely(){
        Application.Quit();
    }
    public void DisableQuitGame(){
        QuitCanvas.enabled = false;
    }

    //Resume Game
    public void ResumeGame(){
        // This only sets the flag. The next Update closes the canvas and restores the volume.
        PauseUp = false;
    }

    public void PauseGame(){
        PauseUp = true;
    }

    public void EnableMainMenu(){
        MainMenuCanvas.enabled = true;
    }

    public void ToMainMenu(){
        SceneManager.LoadScene("Main Menu");
    }

    public void DisableMainMenu(){
        MainMenuCanvas.enabled = false;
    }
}
