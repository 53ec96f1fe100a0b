/*
 * Holds one card's suit and value and shows them through its tint, art sprite and number text. It
 * turns the card one degree a frame toward its faceUp flag and steers its Rigidbody2D toward a
 * target position. When a face-up turn finishes, it reports the suit and value to the
 * CardManagerMinigame on "Minigame Board", which adds them to that suit's total. The manager's
 * CreateCard calls SetValue, SetSuit and SetTargetPos straight after Instantiate, before Start has
 * run, so SetSuit looks up its own renderers.
 */
using UnityEngine;

public class CardIdentity : MonoBehaviour {

    /// <summary>
    /// The numeric order matters because the manager indexes suitTotals by (int)mySuit: Red is 1
    /// through White is 5, matching the RedTotal to WhiteTotal labels, and Default is 0, which has
    /// no label.
    /// </summary>
    public enum Suit { 
        Default,
        Red,
        Blue,
        Yellow,
        Purple,
        White
    }
    
    public Suit mySuit;
    public int value;
    public bool faceUp;
    public bool HandCard;
    public Vector2 targetPos;

    public Sprite tier1;

    public Sprite tier2;

    public Sprite tier3;

    public Sprite tier4;

    public Sprite tier5;

    private Rigidbody2D rb2D;
    private SpriteRenderer spriteR;
    private SpriteRenderer art;

    /// <summary>
    /// The face the card last finished turning to; while it differs from faceUp the card keeps
    /// rotating. It starts false, so a card created face down has nothing to do.
    /// </summary>
    private bool lastFace;
    CardManagerMinigame sessionLogic;

    // Use this for initialization
    void Start () {
        rb2D = GetComponent<Rigidbody2D>();
        sessionLogic = GameObject.Find("Minigame Board").GetComponent<CardManagerMinigame>();
        art = gameObject.transform.FindChild("CardImage").GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {

        // Every card running this script reads the key, so R flips all of them at once.
        if(Input.GetKeyDown(KeyCode.R))
        {
            ToggleFace();
        }

        if (faceUp != lastFace)
        {

            if (faceUp)
            {
                art.color += new Color(0.0f, 0.0f, 0.0f, 1.0f);
                // eulerAngles.y reads from 0 to 360, so a card at 180 turns one degree a frame and
                // takes 179 frames to drop to 1 before it is reported.
                if (transform.rotation.eulerAngles.y > 1)
                {
                    transform.Rotate(0, -1, 0);
                }
                else
                {
                    // lastFace is set in the same frame as the report, so AddValue runs once for
                    // each completed face-up turn.
                    lastFace = faceUp;
                    //Sends the value of the card to the minigame Manager to be added to the score
                    sessionLogic.AddValue((int)mySuit, value);
                }
            }
            else {
                art.color -= new Color(0.0f, 0.0f, 0.0f, 1.0f);
                // Turning face down stops at 180 and reports nothing; the manager's DiscardCard
                // subtracts the value itself.
                if (transform.rotation.eulerAngles.y < 180)
                {
                    transform.Rotate(0, 1, 0);
                }
                else {
                    lastFace = faceUp;
                }
            }


        }

        // Velocity is set while x or y is more than 0.01 off target; it equals the remaining offset,
        // so the card slows as it closes in, and it stops once both are within 0.01.
        if (Mathf.Abs(transform.position.x - targetPos.x) > 0.01 || Mathf.Abs(transform.position.y - targetPos.y) > 0.01)
        {
            // Example: a card 2 units left of its target gets a velocity of 2 per second on x, and
            // this shrinks as the gap closes.
            rb2D.velocity = targetPos - (Vector2)transform.position;
        }
        else
        {
            rb2D.velocity = Vector2.zero;
        }
	}

    public void SetSuit(int newSuit)
    {
        mySuit = (Suit)newSuit;

        spriteR = GetComponent<SpriteRenderer>();
        art = gameObject.transform.FindChild("CardImage").GetComponent<SpriteRenderer>();

        // Each suit gets a body tint and one of the five tier sprites; Default shares tier1 with
        // Blue.
        if (mySuit == Suit.Blue)
        {
            spriteR.color = Color.blue;
            art.sprite = tier1;
        }
        else if (mySuit == Suit.Purple)
        {
            spriteR.color = Color.magenta;
            art.sprite = tier2;
        }
        else if (mySuit == Suit.Red)
        {
            spriteR.color = Color.red;
            art.sprite = tier3;
        }
        else if (mySuit == Suit.White)
        {
            spriteR.color = Color.white;
            art.sprite = tier4 ;
        }
        else if (mySuit == Suit.Yellow)
        {
            spriteR.color = Color.yellow;
            art.sprite = tier5;
        }
        else if(mySuit == Suit.Default){
            spriteR.color = Color.grey;
            art.sprite = tier1;
        }
    }

    public void SetValue(int newValue)
    {
        value = newValue;
        // Writes the number into the first TextMesh found on this card or its children.
        GetComponentInChildren<TextMesh>().text = value.ToString();

    }

    public void SetTargetPos(Vector2 targetPosition)
    {
        targetPos = targetPosition;
    }

    public void ToggleFace()
    {
        faceUp = !faceUp;
    }

}
