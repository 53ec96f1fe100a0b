/*
 * Fades a full-screen Image toward clear by 0.05 alpha a frame while duration lasts, then back to
 * opaque, and loads Main Menu once it is fully opaque. Space, Return, Escape or either mouse
 * button ends the wait at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeInandOut : MonoBehaviour {

    public float duration;
    Image fadeObj;
    private float skipDuration = 3f;
  
    // Use this for initialization
    void Start () {
        fadeObj = GetComponent<Image>();
	}
	
    
	// Update is called once per frame
	void Update () {

        duration -= Time.deltaTime;
        skipDuration -= Time.deltaTime;
        if (fadeObj.color.a > 0 && duration > 0)
        {
            fadeObj.color -= new Color(0, 0, 0, 0.05F);
        }
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Mouse1) || Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return))
        {
            // Zeroing duration stops the fade-out test and starts the fade-in from the current
            // alpha.
            duration = 0f;
        }
        if (duration <= 0)
        {
            // Example: from alpha 0, about 20 frames of +0.05 reach 1.
            fadeObj.color += new Color(0, 0, 0, 0.05F);

            if (fadeObj.color.a >= 1)
            {
                SceneManager.LoadScene("Main Menu");

            }
        }

	
	}
}
