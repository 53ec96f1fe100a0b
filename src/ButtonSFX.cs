/*
 * Plays this object's AudioSource as a hover sound when the pointer enters, and as a lower,
 * quieter sound through SelectedButton, in both cases only while MuteSound is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonSFX : MonoBehaviour, IPointerEnterHandler{
	//Instance variables
	private Button theButton;

	// Use this for initialization
	void Start () {
		theButton = GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Passes the event on to the Button so its own hover highlighting still runs.
        theButton.OnPointerEnter(eventData);

        if (PlayerPrefs.GetInt("MuteSound") == 0)
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    public void SelectedButton()
    {
        if (PlayerPrefs.GetInt("MuteSound") == 0)
        {
            // Nothing resets these, so every later hover sound on this button also plays at 0.4
            // pitch and 0.7 volume.
            gameObject.GetComponent<AudioSource>().pitch = 0.4f;
            gameObject.GetComponent<AudioSource>().volume = 0.7f;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

}
