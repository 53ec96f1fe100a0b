using UnityEngine;

public class WizardLogic : MonoBehaviour {

    //Plays the wizard's dealing sound each time cards are dealt, unless sound is muted.
    public void DealCards()
    {
        if (PlayerPrefs.GetInt("MuteSound") == 0)
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
}
