/*
 * Returns from the tutorial to the main menu with a fade: MainMenu raises a flag, then each frame
 * calls FadeOut and adds the frame time, and the scene changes once one second has passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HowToPlayLogic : MonoBehaviour {
    private float menuTimer;
    private bool menuFlag;
    // Use this for initialization



    void Start() {
        menuTimer = 0.0f;
        menuFlag = false;
    }
	
	// Update is called once per frame
	void Update () {

        if(menuFlag == true)
        {
            GameObject.Find("Fade").GetComponent<TransitionFade>().FadeOut();
            menuTimer += Time.deltaTime;
        }

        if (menuTimer >= 1f)
        {
            SceneManager.LoadScene("Main Menu");
        }
    }

    public void MainMenu()
    {
        menuFlag = true;
    }
}
