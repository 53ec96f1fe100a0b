/*
 * Handles the mouse for one card. It tracks whether the MouseObject cursor's trigger overlaps the
 * card and lets a left click select a hand card. A right click, or a left click on another hand
 * card, clears the selection. It plays hover and select sounds and grows or shrinks the card by
 * 0.02 a frame. The manager's DiscardSelected reads the selected flag to choose which hand card to
 * discard.
 */
using UnityEngine;

public class CardInteraction : MonoBehaviour {

    private GameObject cursor;
    private CardIdentity cardInfo;
    private CardManagerMinigame gameInfo;
    public AudioClip hoverSFX;
    public AudioClip selectSFX;
    private Vector3 originalSize;
    public float scaleFactor;
    private bool hovered;

    public bool selected;

	// Use this for initialization
	void Start () {
        cursor = GameObject.Find("MouseObject");
        cardInfo = gameObject.GetComponent<CardIdentity>();
        originalSize = transform.localScale;
        
	}

    // Update is called once per frame
    void Update()
    {
        // && binds tighter than ||, so this reads as: a left click while off this card but over
        // some hand card, or any right click. A left click on empty space keeps the selection.
        if (Input.GetKeyDown(KeyCode.Mouse0) && !hovered && GameObject.Find("MouseObject").GetComponent<Cursor>().HoveringOverCard || Input.GetKeyDown(KeyCode.Mouse1))
        {
            selected = false;
        }

        //Select the card
        if ((Input.GetKeyDown(KeyCode.Mouse0) && hovered && cardInfo.HandCard && !selected))
        {
            selected = true;

            if (PlayerPrefs.GetInt("MuteSound") == 0)
            {
                if (gameObject.GetComponent<AudioSource>().isPlaying)
                {
                    gameObject.GetComponent<AudioSource>().Stop();
                }
                // The pitch varies between 0.9 and 1.1 on each play.
                gameObject.GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
                gameObject.GetComponent<AudioSource>().clip = selectSFX;
                gameObject.GetComponent<AudioSource>().Play();
            }

        }

        if (!selected)
        {
            if (hovered)
            {

                // The hover sound starts unless it is already playing, so it plays through while the
                // pointer stays over the card.
                if (PlayerPrefs.GetInt("MuteSound") == 0)
                {
                    
                    
                    if (gameObject.GetComponent<AudioSource>().clip != hoverSFX || !gameObject.GetComponent<AudioSource>().isPlaying)
                    {
                        if (gameObject.GetComponent<AudioSource>().isPlaying)
                        {
                            gameObject.GetComponent<AudioSource>().Stop();
                        }
                        gameObject.GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
                        gameObject.GetComponent<AudioSource>().clip = hoverSFX;
                        gameObject.GetComponent<AudioSource>().Play();
                    }
                }
                else if(gameObject.GetComponent<AudioSource>().isPlaying){
                    gameObject.GetComponent<AudioSource>().Stop();
                }

                // Example: original 1 and scaleFactor 0.5 give a hover cap of 1.25 and a selected
                // cap of 1.5.
                if (transform.localScale.x < originalSize.x + scaleFactor / 2)
                {
                    // Grows by 0.02 a frame until the cap is passed, so the card can end up to
                    // 0.02 over it; z is left unchanged.
                    transform.localScale += new Vector3(0.02f, 0.02f, 0);
                }
            }
            else
            {
                // Shrinks only while the card is neither hovered nor selected, stepping back down
                // to originalSize.x.
                if (transform.localScale.x > originalSize.x)
                {
                    transform.localScale -= new Vector3(0.02f, 0.02f, 0);
                }
            }
        }
        else {
            // A selected card grows to the full cap whether or not it is hovered; once deselected,
            // the branches above bring it back down.
            if (transform.localScale.x < scaleFactor + originalSize.x)
            {
                transform.localScale += new Vector3(0.02f, 0.02f, 0);
            }
        }
    }

    /// <summary>
    /// hovered is set only for hand cards, so board and enemy cards never scale or play the hover
    /// sound; exit clears it for any card.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject == cursor)
        {
            if (cardInfo.HandCard)
            {
                hovered = true;
                // This runs every physics step while the cursor overlaps the card, so these
                // messages repeat continuously.
                print("This is a hand card");

            }
            else {
                print("This is not a hand card");
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject == cursor)
        {
            hovered = false;
        }
    }
}
