/*
 * Shows the window's fullscreen state on the FullscreenButtonText label, polling Screen.fullScreen
 * every frame so the label follows changes made by ToggleFullscreen or anything else.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullscreenButtonLogic : MonoBehaviour {

    private bool IsFullscreen;
    private GameObject fullscreenButton;

    // Use this for initialization
    void Start () {

        IsFullscreen = Screen.fullScreen;
        fullscreenButton = GameObject.Find("FullscreenButton");
        // The button is tinted green once at start, whatever the state.
        fullscreenButton.GetComponent<Button>().image.color = Color.green;
	}
	
	// Update is called once per frame
	void Update () {
        IsFullscreen = Screen.fullScreen;
        if (IsFullscreen)
        {
            
            GameObject.Find("FullscreenButtonText").GetComponent<Text>().text = "Enabled";
            
        }
        else {
            GameObject.Find("FullscreenButtonText").GetComponent<Text>().text = "Disabled";
        }
	}

    public void ToggleFullscreen()
    {
        // The label is not set here; a later Update reads the new state and updates it.
        Screen.fullScreen = !Screen.fullScreen;
    }
}
