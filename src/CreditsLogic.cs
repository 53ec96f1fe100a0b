using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class CreditsLogic : MonoBehaviour
{
    private float menuTimer;
    private bool menuFlag;

    // Use this for initialization
    void Start()
    {
        menuTimer = 0;
        menuFlag = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (menuFlag) //menuFlag is a boolean made so when you press the "return to menu" button, it only does it once.
        {
            // The fade is called every frame after the button is pressed, and the menu loads one
            // second later.
            GameObject.Find("Fade").GetComponent<TransitionFade>().FadeOut();
            menuTimer += Time.deltaTime;

        }

        if (menuTimer >= 1.0f)
        {
            SceneManager.LoadScene("Main Menu");
        }




    }

    //flips the menu flag when the button is touched
    public void MainMenu()
    {
        menuFlag = true;

    }



}
