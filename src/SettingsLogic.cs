/*
 * Runs the settings screen. Each frame it applies the MuteMusic and MuteSound preferences to the
 * button colours and to the camera's music. Once MainMenu has been called, it fades out and loads
 * the Main Menu scene. The mute methods only flip the stored values, and Update does the playing
 * and stopping.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsLogic : MonoBehaviour
{
    private float menuTimer;
    private bool menuFlag;

    public GameObject MuteMusicButton;
    public GameObject MuteSoundButton;
    // Use this for initialization
    void Start () {
        menuTimer = 0.0f;
        menuFlag = false;
    }
	
	// Update is called once per frame
	void Update () {
        // After MainMenu sets the flag, FadeOut is called every frame and the timer adds up frame
        // times, so the scene changes after about one second.
        if(menuFlag)
        {
            GameObject.Find("Fade").GetComponent<TransitionFade>().FadeOut();
            menuTimer += Time.deltaTime;
        }
        if(menuTimer >= 1)
        {
            SceneManager.LoadScene("Main Menu");
        }
        // A value of 0, which is also the default for a missing key, counts as not muted. The
        // music is restarted only when it is not already playing, so it does not restart every
        // frame.
        if (PlayerPrefs.GetInt("MuteMusic") == 0 )
        {
            MuteMusicButton.GetComponent<Button>().image.color = Color.green;
            GameObject.Find("MuteMusicText").GetComponent<Text>().text = "Disabled";
            if (!GameObject.Find("Main Camera").GetComponent<AudioSource>().isPlaying)
            {
                GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
            }
        }
        else if(PlayerPrefs.GetInt("MuteMusic") == 1)
        {
            MuteMusicButton.GetComponent<Button>().image.color = Color.red;
            GameObject.Find("MuteMusicText").GetComponent<Text>().text = "Enabled";
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Stop();
        }
        if (PlayerPrefs.GetInt("MuteSound") == 0)
        {
            MuteSoundButton.GetComponent<Button>().image.color = Color.green;
            GameObject.Find("MuteSoundText").GetComponent<Text>().text = "Disabled";
            if (!GameObject.Find("Main Camera").GetComponent<AudioSource>().isPlaying && PlayerPrefs.GetInt("MuteMusic") == 0)
            {
                GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
            }
        }
        else if (PlayerPrefs.GetInt("MuteSound") == 1)
        {
            // MuteSound set to 1 also stops the same camera audio. The branch above restarts that
            // audio only while MuteMusic is 0.
            MuteSoundButton.GetComponent<Button>().image.color = Color.red;
            GameObject.Find("MuteSoundText").GetComponent<Text>().text = "Enabled";
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Stop();
        }
    }
    public void MainMenu()
    {
        menuFlag = true;
    }
    public void MuteMusic()
    {
        if (PlayerPrefs.GetInt("MuteMusic") == 1)
        {
            PlayerPrefs.SetInt("MuteMusic", 0);
        }
        else if (PlayerPrefs.GetInt("MuteMusic") == 0)
        {
            PlayerPrefs.SetInt("MuteMusic", 1);
        }
    }
    public void MuteSound()
    {
        if (PlayerPrefs.GetInt("MuteSound") == 1)
        {
            PlayerPrefs.SetInt("MuteSound", 0);
        }
        else if (PlayerPrefs.GetInt("MuteSound") == 0)
        {
            PlayerPrefs.SetInt("MuteSound", 1);
        }
    } 
}
