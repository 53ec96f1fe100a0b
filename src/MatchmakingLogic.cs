/*
 * Drives the matchmaking screen: it shows the spinner, text and cancel button while queued and
 * passes queue and cancel requests to HexakisClient, whose Update then polls for a match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MatchmakingLogic : MonoBehaviour {
    public GameObject LoadingHex;
    public GameObject MatchmakingText;
    public GameObject CancelButton;
    



    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        // The hex turns every frame whether or not it is visible; StartMatchmaking and
        // CancelMatchmaking only toggle its Image.
        this.LoadingHex.transform.Rotate(new Vector3(0, 0, -2.0f));
    }

    public void StartMatchmaking()
    {

        print("show info");
        LoadingHex.GetComponent<Image>().enabled = true;
        MatchmakingText.SetActive(true);
        CancelButton.SetActive(true);

        GetComponentInParent<HexakisClient>().MatchQueue();
    }

    public void CancelMatchmaking()
    {
        print("hide info");
        LoadingHex.GetComponent<Image>().enabled = false;
        MatchmakingText.SetActive(false);
        CancelButton.SetActive(false);

        GetComponentInParent<HexakisClient>().MatchCancel();
    }


    public void MainMenu()
    {
        // An active MatchmakingText is taken to mean the player is still queued, so leaving the
        // screen then cancels the queue first.
        if (MatchmakingText.activeSelf == true)
        {
            GetComponentInParent<HexakisClient>().MatchCancel();
        }
        SceneManager.LoadScene("Main Menu");
    }
}
