using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*
 * The purpose of this Class is to control the Cards that are used in the game. It will create instances of cards given a lot of data about them.
 * The most importaint data being its suit, value, and what zone it is supposed to be in.
 * The Zones are determined by different transform vectors. These will change based on how the board is setup.
 * These are centrally managed in this class for ease of control.
 */

public class CardManagerMinigame : MonoBehaviour {
    //An array of ints representing the suit totals.
    public int[] suitTotals = new int[6];

    //Set variables for Card and Deck object manipulation
    public GameObject TemplateCard;//Template for all cards
    public GameObject Deck;//Where they start
    public GameObject DiscardObj;//Where to end.

    //Location for the Player's cards
    public GameObject HandSpot1;
    public GameObject HandSpot2;
    public GameObject HandSpot3;
    public GameObject hand1;
    public GameObject hand2;
    public GameObject hand3;

    //The locations for the Enemy Cards
    public GameObject EnemySpot1;
    public GameObject EnemySpot2;
    public GameObject EnemySpot3;
    public GameObject enemy1;
    public GameObject enemy2;
    public GameObject enemy3;

    //The cards to be dealt on the board
    public GameObject boardcard;
    public GameObject boardcard1;
    public GameObject boardcard2;
    public GameObject boardcard3;
    public GameObject boardcard4;
    public GameObject boardcard5;
    public GameObject boardcard6;
    public GameObject boardcard7;
    public GameObject boardcard8;

    //The two buttons for leaving the game.
    public GameObject MainMenuButton;
    public GameObject PauseMenuButton;
    public GameObject PauseCanvasOverlay;
    private bool MenuCheck;

    //The text used on the legend
    private Text redText;
    private Text blueText;
    private Text yellowText;
    private Text purpleText;
    private Text whiteText;

    //Buttons to click for the game over screen
    public GameObject goMenuButt;
    public GameObject goMatchButt;
    public GameObject goQuitButt;
    
    //Check for the Match Over
    public GameObject VictoryText;
    public GameObject LoseText;

    //Object to place cards outside the screen without triggering false events
    GameObject testcard;

    //Reference to the wizard to keep things in line
    public GameObject wizard;

    //A boolean value for the card manager to track when discards are done
    public bool hasDiscarded;

    MinigameGameManager miniManager;

    //Bool variable to determine if the end is triggered or not
    public bool endgame;

    // Use this for initialization
    void Start () {

        //Set all scores to 0
        for (int i = 0; i < suitTotals.Length-1; i++)
        {
            suitTotals[i] = 0;
        }

        //Set the text objects
        redText = GameObject.Find("RedTotal").GetComponent<Text>();
        blueText = GameObject.Find("BlueTotal").GetComponent<Text>();
        yellowText = GameObject.Find("YellowTotal").GetComponent<Text>();
        purpleText = GameObject.Find("PurpleTotal").GetComponent<Text>();
        whiteText = GameObject.Find("WhiteTotal").GetComponent<Text>();

        miniManager = GameObject.Find("EventSystem").GetComponent<MinigameGameManager>();

        //setting final variables
        hasDiscarded = false;

        //Pause Functionality
        MenuCheck = false;

        //All game events are off!
        endgame = false;


    }

    // Update is called once per frame
    void Update () {
        //Sets the text to the Data stored in memory
        redText.text = suitTotals[1].ToString();
        blueText.text = suitTotals[2].ToString();
        yellowText.text = suitTotals[3].ToString();
        purpleText.text = suitTotals[4].ToString();
        whiteText.text = suitTotals[5].ToString();
	}
/* 
    Creates a card at a certain spot with the given suit and value, and rotates it so that it is face down.
*/
    public GameObject CreateCard(Vector3 spawnPosition, Vector3 targetPosition, int suit, int value, bool inHand)
    {

        GameObject temp = (GameObject)Instantiate(TemplateCard, spawnPosition, TemplateCard.transform.rotation);
        temp.transform.Rotate(0, 180, 0);
        CardIdentity script = temp.GetComponent<CardIdentity>();
        // SetValue comes before SetSuit, and both run before Start on the new card.
        script.SetValue(value);
        script.SetSuit(suit);
        script.SetTargetPos(targetPosition);
        script.HandCard = inHand;
        return temp;
    }
/*
    This sends a card to the discard pile.
    It also does the tally for the subtraction of a removed card from the total for that suit.
*/
    public void DiscardCard(GameObject card) {
        CardIdentity script = card.GetComponent<CardIdentity>();
        // Turns the card face down here; the flip animation adds nothing when a card turns away, and only
        // a face-up card was counted, so only its value is taken off.
        if (script.faceUp)
        {
            script.ToggleFace();
            print("removing value");
            //Sends the value of the card to the minigame Manager to be subtracted from the score
            AddValue((int)script.mySuit, -script.value);
        }
        script.SetTargetPos(DiscardObj.transform.position);
    }
/*
    These are all functions that are to deal the cards from the decks into the spots that they need to be.
    They all create the cards the wizard tells them to, and then some run events to make the cards visible/hidden in time with the rest of the gameflow.
*/

    public void DealHands() {
        wizard.GetComponent<WizardLogic>().DealCards();
        hand1 = CreateCard(Deck.transform.position, HandSpot1.transform.position, 5, 0, true);
        hand2 = CreateCard(Deck.transform.position, HandSpot2.transform.position, 5, 0, true);
        hand3 = CreateCard(Deck.transform.position, HandSpot3.transform.position, 5, 0, true);
        enemy1 = CreateCard(Deck.transform.position, EnemySpot1.transform.position, 5, 0, false);
        enemy2 = CreateCard(Deck.transform.position, EnemySpot2.transform.position, 5, 0, false);
        enemy3 = CreateCard(Deck.transform.position, EnemySpot3.transform.position, 5, 0, false);
    }

    public void DealTop3(){
        wizard.GetComponent<WizardLogic>().DealCards();
        boardcard = CreateCard(Deck.transform.position, GameObject.Find("CardSpot").transform.position, 5, 0, false);
        boardcard1 = CreateCard(Deck.transform.position, GameObject.Find("CardSpot (1)").transform.position,5, 0, false);
        boardcard2 = CreateCard(Deck.transform.position, GameObject.Find("CardSpot (2)").transform.position,5, 0, false);
    }

    public void DealMid3(){
        wizard.GetComponent<WizardLogic>().DealCards();
        boardcard3 = CreateCard(Deck.transform.position, GameObject.Find("CardSpot (3)").transform.position,5, 0, false);
        boardcard4 = CreateCard(Deck.transform.position, GameObject.Find("CardSpot (4)").transform.position,5, 0, false);
        boardcard5 = CreateCard(Deck.transform.position, GameObject.Find("CardSpot (5)").transform.position,5, 0, false);
    }

    public void DealBottom3(){
        wizard.GetComponent<WizardLogic>().DealCards();
        boardcard6 = CreateCard(Deck.transform.position, GameObject.Find("CardSpot (6)").transform.position,5, 0, false);
        boardcard7 = CreateCard(Deck.transform.position, GameObject.Find("CardSpot (7)").transform.position,5, 0, false);
        boardcard8 = CreateCard(Deck.transform.position, GameObject.Find("CardSpot (8)").transform.position,5, 0, false);
    }

/*
    Applies the visibility and mmr leading here, as well as modifies the buttons to allow for multiple games to be played.
*/

    public void Victory(int mmrChange) {
        VictoryText.SetActive(true);
        VictoryText.transform.FindChild("mmrVictoryText").GetComponent<TextMesh>().text = "MMR +" + mmrChange;
        GameOverButtons();
    }

    public void Loss(int mmrChange)
    {
        LoseText.SetActive(true);
        LoseText.transform.FindChild("mmrDefeatText").GetComponent<TextMesh>().text = "MMR -"+mmrChange;
        GameOverButtons();
    }

    public void GameOverButtons()
    {
        goMenuButt.SetActive(true);
        goMatchButt.SetActive(true);
        goQuitButt.SetActive(true);
        miniManager.disableButtons(false);
        MainMenuButton.SetActive(false);
    }

    /*
        These are the functions that trigger the discarding of cards. 
        DiscardAll discards all cards currently in play
        DiscardSelected discards the card that the player tabbed at the time of pressing space.
            This checks all their card positions and then discards the one that has been selected,
            then sends the discarded card to the server.
     */
    public void DiscardAll() {
        GameObject[] cards = GameObject.FindGameObjectsWithTag("Card");
        foreach (GameObject card in cards)
        {
            DiscardCard(card);
        }
    }

    /// <summary>
    /// Allows one discard until hasDiscarded is reset elsewhere; the first selected card in hand
    /// order wins, and with no card selected the discard is still used up.
    /// </summary>
    public void DiscardSelected() {
        if (!hasDiscarded)
        {
            hasDiscarded = true;
            if (hand1.GetComponent<CardInteraction>().selected)
            {
                // The discard spot is recorded before the card is discarded and the turn is
                // reported with its suit and value.
                miniManager.discardSpot = 1;
                DiscardCard(hand1);
                CardIdentity script = hand1.GetComponent<CardIdentity>();
                GameObject.Find("EventSystem").GetComponent<HexakisClient>().GameEndTurn((int)script.mySuit, script.value);
            }
            else if (hand2.GetComponent<CardInteraction>().selected)
            {
                miniManager.discardSpot = 2;
                DiscardCard(hand2);
                CardIdentity script = hand2.GetComponent<CardIdentity>();
                GameObject.Find("EventSystem").GetComponent<HexakisClient>().GameEndTurn((int)script.mySuit, script.value);
            }
            else if (hand3.GetComponent<CardInteraction>().selected)
            {
                miniManager.discardSpot = 3;
                DiscardCard(hand3);
                CardIdentity script = hand3.GetComponent<CardIdentity>();
                GameObject.Find("EventSystem").GetComponent<HexakisClient>().GameEndTurn((int)script.mySuit, script.value);
            }
        }
        else {
            print("you have already discarded!");
        }
    }

 /*
    AddValue is a function to ADD or SUBTRACT the value of a suit. This will subtract when given a negative.
    it checks the suit and then adds the value to the total regardless of sign. AddValue(1, -3) will be a way to specify subtraction.
  */

    public void AddValue(int suit, int value) {
        // Once endgame is set, the totals no longer change.
        if (!endgame)
        {
            suitTotals[suit] += value;
        }
    }
/*
    These are both pause Functionality for the user to access the main menu.
 */
    public void ReturnToMainMenu() {
        if (MenuCheck)
        {
            SceneManager.LoadScene("Main Menu");

        }  
    }

    /// <summary>
    /// The first call turns the button red, moves it down and asks to confirm the forfeit; the
    /// second call loads the menu, because MenuCheck is set only after ReturnToMainMenu runs.
    /// </summary>
    public void MainMenuCheck(){
        if (!MenuCheck)
        {
            MainMenuButton.GetComponent<Button>().image.color = Color.red;
            MainMenuButton.transform.position -= new Vector3(0, 40, 0);
            GameObject.Find("MenuText").GetComponent<Text>().text = "Forfeit Match?";
        }
        ReturnToMainMenu();
        MenuCheck = true;
    }

    public void MenuOverlay(){
        
    }

}
