/*
 * Drives the minigame's screen through public methods. It fills in and reveals cards held by the
 * CardManagerMinigame found on the "Minigame Board" object, and it deals the three board rows
 * round by round. It replaces discarded cards in the player's and the opponent's hands, and it
 * ends the game by scoring and then revealing the opponent's cards. It also shows and hides the
 * pass and discard buttons, the player names and a yes/no confirmation panel. Start must run
 * before any card method, since they all go through gameLogic. roundNum and discardSpot carry
 * state between calls, and NewRound advances the first and clears the second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MinigameGameManager : MonoBehaviour {
    //Text Fields
    public GameObject PlayerName;
    public GameObject EnemyName;

    //Disable With
    public GameObject DisabledText;
    public GameObject PassButton;
    public GameObject DiscardButton;

    //Confirm Destruction
    public GameObject ConfDefText;
    public GameObject ConfDefYes;
    public GameObject ConfDefNo;

    //Logical Private variables
    private CardManagerMinigame gameLogic;
    /// <summary>
    /// Counts NewRound calls. Values 0, 1 and 2 pick the top, middle and bottom board row, and any
    /// higher value deals nothing.
    /// </summary>
    private int roundNum;
    /// <summary>
    /// GOtoMain sets this to false and GOtoQuit sets it to true before the confirmation panel
    /// appears, and YesConfDestruct reads it to choose between logging out and quitting. It starts
    /// false, so pressing Yes without either call logs out.
    /// </summary>
    private bool quit;

    /// <summary>
    /// Hand slot 1–3 whose card NewHandCard replaces. 0 means no slot, and NewRound puts it back to
    /// 0 every round.
    /// </summary>
    public int discardSpot;
    /// <summary>
    /// Opponent slot 1–3 picked by the most recent OpponentDisc call.
    /// </summary>
    public int enemyDiscSpot;

    // Use this for initialization
    void Start () {
        // GameObject.Find returns null when no active object has this name, so this line then
        // throws and gameLogic stays unset.
        gameLogic = GameObject.Find("Minigame Board").GetComponent<CardManagerMinigame>();
        roundNum = 0;
        discardSpot = 0;
        gameLogic.DealHands();
    }

    // Update is called once per frame
    void Update () {
		
	}

    //Start Minigame
    public void StartHand(int fac1, int rank1, int fac2, int rank2, int fac3, int rank3)
    {
        // The pairs (fac1, rank1) to (fac3, rank3) go to hand1 to hand3 in order. Each card gets
        // its suit and value before ToggleFace is called on it.
        gameLogic.hand1.GetComponent<CardIdentity>().SetSuit(fac1);
        gameLogic.hand1.GetComponent<CardIdentity>().SetValue(rank1);
        gameLogic.hand1.GetComponent<CardIdentity>().ToggleFace();

        gameLogic.hand2.GetComponent<CardIdentity>().SetSuit(fac2);
        gameLogic.hand2.GetComponent<CardIdentity>().SetValue(rank2);
        gameLogic.hand2.GetComponent<CardIdentity>().ToggleFace();

        gameLogic.hand3.GetComponent<CardIdentity>().SetSuit(fac3);
        gameLogic.hand3.GetComponent<CardIdentity>().SetValue(rank3);
        gameLogic.hand3.GetComponent<CardIdentity>().ToggleFace();
    }

    //Discard randomly opponent's card
    public void OpponentDisc()
    {
        // With int arguments Random.Range excludes the upper bound, so rand is 1, 2 or 3 and the
        // default case is never taken.
        int rand = Random.Range(1,4);
        GameObject DiscCard;
        switch (rand)
        {
            case 1:
                // The old card is discarded, and a new one is created that moves from the deck to
                // the same enemy spot with suit 1 and rank 1 and is marked face down. GameEnd
                // later writes the real suit and value onto whatever card sits in each enemy slot.
                gameLogic.DiscardCard(gameLogic.enemy1);
                DiscCard = gameLogic.CreateCard(gameLogic.Deck.transform.position, gameLogic.EnemySpot1.transform.position, 1, 1, false);
                DiscCard.GetComponent<CardIdentity>().faceUp = false;
                enemyDiscSpot = 1;
                // Storing the new card in the slot makes it the object GameEnd turns over for this
                // position.
                gameLogic.enemy1 = DiscCard;
                break;
            case 2:
                gameLogic.DiscardCard(gameLogic.enemy2);
                DiscCard = gameLogic.CreateCard(gameLogic.Deck.transform.position, gameLogic.EnemySpot2.transform.position, 1, 1, false);
                DiscCard.GetComponent<CardIdentity>().faceUp = false;
                enemyDiscSpot = 2;
                gameLogic.enemy2 = DiscCard;
                break;
            case 3:
                gameLogic.DiscardCard(gameLogic.enemy3);
                DiscCard = gameLogic.CreateCard(gameLogic.Deck.transform.position, gameLogic.EnemySpot3.transform.position, 1, 1, false);
                DiscCard.GetComponent<CardIdentity>().faceUp = false;
                enemyDiscSpot = 3;
                gameLogic.enemy3 = DiscCard;
                break;
            default:
                break;
        }
    }


	//Start New Round
    //Round starts at 0
	public void NewRound(int fac1, int rank1, int fac2, int rank2, int fac3, int rank3)
    {
        gameLogic.hasDiscarded = false;
        // Round 0 deals the top row into boardcard to boardcard2, round 1 deals the middle row
        // into boardcard3 to boardcard5, and round 2 deals the bottom row into boardcard6 to
        // boardcard8. In each case the Deal call runs before the three cards get their suit and
        // value and are turned over.
        switch (roundNum)
        {
            case 0://Set Top Row
                gameLogic.DealTop3();
                gameLogic.boardcard.GetComponent<CardIdentity>().SetSuit(fac1);
                gameLogic.boardcard.GetComponent<CardIdentity>().SetValue(rank1);
                gameLogic.boardcard.GetComponent<CardIdentity>().ToggleFace();

                gameLogic.boardcard1.GetComponent<CardIdentity>().SetSuit(fac2);
                gameLogic.boardcard1.GetComponent<CardIdentity>().SetValue(rank2);
                gameLogic.boardcard1.GetComponent<CardIdentity>().ToggleFace();

                gameLogic.boardcard2.GetComponent<CardIdentity>().SetSuit(fac3);
                gameLogic.boardcard2.GetComponent<CardIdentity>().SetValue(rank3);
                gameLogic.boardcard2.GetComponent<CardIdentity>().ToggleFace();
                break;
            case 1://Set Mid Row
                gameLogic.DealMid3();
                gameLogic.boardcard3.GetComponent<CardIdentity>().SetSuit(fac1);
                gameLogic.boardcard3.GetComponent<CardIdentity>().SetValue(rank1);
                gameLogic.boardcard3.GetComponent<CardIdentity>().ToggleFace();

                gameLogic.boardcard4.GetComponent<CardIdentity>().SetSuit(fac2);
                gameLogic.boardcard4.GetComponent<CardIdentity>().SetValue(rank2);
                gameLogic.boardcard4.GetComponent<CardIdentity>().ToggleFace();

                gameLogic.boardcard5.GetComponent<CardIdentity>().SetSuit(fac3);
                gameLogic.boardcard5.GetComponent<CardIdentity>().SetValue(rank3);
                gameLogic.boardcard5.GetComponent<CardIdentity>().ToggleFace();
                break;
            case 2://Set Bottom Row
                gameLogic.DealBottom3();
                gameLogic.boardcard6.GetComponent<CardIdentity>().SetSuit(fac1);
                gameLogic.boardcard6.GetComponent<CardIdentity>().SetValue(rank1);
                gameLogic.boardcard6.GetComponent<CardIdentity>().ToggleFace();

                gameLogic.boardcard7.GetComponent<CardIdentity>().SetSuit(fac2);
                gameLogic.boardcard7.GetComponent<CardIdentity>().SetValue(rank2);
                gameLogic.boardcard7.GetComponent<CardIdentity>().ToggleFace();

                gameLogic.boardcard8.GetComponent<CardIdentity>().SetSuit(fac3);
                gameLogic.boardcard8.GetComponent<CardIdentity>().SetValue(rank3);
                gameLogic.boardcard8.GetComponent<CardIdentity>().ToggleFace();
                break;
            default:
                break;
        }
        // The counter rises after the switch, so the first call (roundNum 0) deals the top row and
        // a fourth call only advances the counter. Clearing discardSpot leaves no hand slot
        // selected for NewHandCard.
        roundNum++;
        discardSpot = 0;
    }

    //End the Game
    //false = Loss, true = Victory
    public void GameEnd(bool victory, int fac1, int rank1, int fac2, int rank2, int fac3, int rank3)
    {
        // Scoring happens before the reveal. The opponent slots may hold cards that OpponentDisc
        // created with suit 1 and rank 1, and the values passed here overwrite them.
        gameLogic.endgame = true;
        if (victory)
        {
            gameLogic.Victory(20);
        }
        else
        {
            gameLogic.Loss(10);
        }
        gameLogic.enemy1.GetComponent<CardIdentity>().SetSuit(fac1);
        gameLogic.enemy1.GetComponent<CardIdentity>().SetValue(rank1);
        gameLogic.enemy1.GetComponent<CardIdentity>().ToggleFace();

        gameLogic.enemy2.GetComponent<CardIdentity>().SetSuit(fac2);
        gameLogic.enemy2.GetComponent<CardIdentity>().SetValue(rank2);
        gameLogic.enemy2.GetComponent<CardIdentity>().ToggleFace();

        gameLogic.enemy3.GetComponent<CardIdentity>().SetSuit(fac3);
        gameLogic.enemy3.GetComponent<CardIdentity>().SetValue(rank3);
        gameLogic.enemy3.GetComponent<CardIdentity>().ToggleFace();
    }

    //Replace the card that has been discarded
    public void NewHandCard(int fac, int rank)
    {
        // handPos starts at the deck and moves to a hand slot only when discardSpot is 1, 2 or 3.
        Vector3 handPos = gameLogic.Deck.transform.position;
        switch (discardSpot)
        {
            case 1:
                    handPos = gameLogic.hand1.transform.position;
                break;
            case 2:
                    handPos = gameLogic.hand2.transform.position;
                break;
            case 3:
                    handPos = gameLogic.hand3.transform.position;
                break;
            default:
                break;
        }
        // The card is sent from the deck toward handPos. When discardSpot is 0, as it is right
        // after NewRound, the card stays at the deck position and is stored in no hand slot, yet
        // it is still turned over below.
        GameObject newCard = gameLogic.CreateCard(gameLogic.Deck.transform.position, handPos, fac, rank, true);
        switch (discardSpot)
        {
            case 1:
                gameLogic.hand1 = newCard;
                break;
            case 2:
                gameLogic.hand2 = newCard;
                break;
            case 3:
                gameLogic.hand3 = newCard;
                break;
            default:
                break;
        }
        newCard.GetComponent<CardIdentity>().ToggleFace();

    }

    //Set Names of the Players
    public void SetNames(string playerName, string enemyName)
    {
        // Both name objects need a UI Text component.
        PlayerName.GetComponent<Text>().text = playerName;
        EnemyName.GetComponent<Text>().text = enemyName;
    }

    //Disable and Enable Buttons
    public void disableButtons(bool textToo)
    {
        // Pass and Discard are always hidden. DisabledText is shown only when textToo is true, and
        // enableButtons hides it in either case.
        PassButton.SetActive(false);
        DiscardButton.SetActive(false);
        if (textToo)
        {
            DisabledText.SetActive(true);
        }
    }

    public void enableButtons()
    {
        PassButton.SetActive(true);
        DiscardButton.SetActive(true);
        DisabledText.SetActive(false);
    }

    //Confirm Destruct
    public void GOtoMain()
    {
        // The flag is set before the panel appears, so YesConfDestruct knows which action the
        // panel is confirming.
        quit = false;
        ConfDestruct("Log out?");
    }

    public void GOtoMatch()
    {
        SceneManager.LoadScene("Matchmaking");
    }

    public void GOtoQuit()
    {
        quit = true;
        ConfDestruct("Exit game?");
    }

    public void ConfDestruct(string question)
    {
        // Shows the question and both buttons. NoConfDestruct hides the same three objects.
        ConfDefText.GetComponent<Text>().text = question;
        ConfDefText.SetActive(true);
        ConfDefYes.SetActive(true);
        ConfDefNo.SetActive(true);
    }

    public void NoConfDestruct()
    {
        ConfDefText.SetActive(false);
        ConfDefYes.SetActive(false);
        ConfDefNo.SetActive(false);
    }

    public void YesConfDestruct()
    {
        // Neither branch hides the confirmation panel. Logging out looks for a HexakisClient on
        // this object or on one of its parents.
        if (quit)
        {
            Application.Quit();
        }
        else
        {
            GetComponentInParent<HexakisClient>().LogOut();
        }
    }
}
