/*
 * Talks to a game server over HTTP POST for accounts, matchmaking and a three-card game, and turns
 * the JSON replies into scene changes and calls on the login screen and game manager components.
 * The login details, rating and game id are saved in PlayerPrefs, so Start in each scene reads
 * back what the previous scene stored. In the Minigame scene, Update asks for the starting hand on
 * the first frame. After that, on a frame-count timer, it polls the match search, the opponent's
 * state and the connection. Every request goes through WebReq, which sends the query part as a
 * form body and blocks until the reply arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Net;
using SimpleJSON;

public class HexakisClient : MonoBehaviour {
/// <summary>
/// Rating loaded from PlayerPrefs in Start and set on login; the end-of-game methods write the
/// changed value only to PlayerPrefs, not to this field.
/// </summary>
private int MMR;
public string root = "http://203.0.113.10:4200/WizPok";

private string Token = string.Empty;
private string Session = string.Empty;
private string Username = string.Empty;

/// <summary>
/// Set once the match queue accepts the player, and cleared when a match is found or the queue is
/// cancelled; while it is true, every timer tick in Update calls MatchSearch.
/// </summary>
private bool searching;
/// <summary>
/// True in the Minigame scene until GameEndGame or GameForfeit succeeds; it gates the game polling,
/// GameUpdate and GameEndTurn.
/// </summary>
private bool playing;

private string GameID = string.Empty;
/// <summary>
/// Counts frames, not seconds; Update resets it after 161 frames, so the poll rate follows the
/// frame rate, e.g. about 2.7 seconds at 60 frames per second.
/// </summary>
private int timer;
private GameStruct gameStruct;

public GameObject myAvatar; 
public GameObject oppAvatar; 
public GameObject DCText;
private bool AutoPlay;

/// <summary>
/// round is -1 until the first hand request, then the server's round number, with 4 meaning the
/// game is over; turn is true while this player may act; starthand keeps the opening setup from
/// running twice; oppDisc holds the server's OpponentDone flag.
/// </summary>
struct GameStruct {
public int round;
public bool turn;
public bool oppDisc;
public bool starthand;
}

void Start() {
	//Run on scene change, check which scene we are already loaded into...
	
	Username = PlayerPrefs.GetString("Username");
	Token = PlayerPrefs.GetString("Token");
	Session = PlayerPrefs.GetString("Session");
	MMR = PlayerPrefs.GetInt("MMR");
	GameID = PlayerPrefs.GetString("GameID");

	// The Matchmaking scene only shows the stored name and rating; the Minigame scene resets game
	// state so that the first Update asks for the hand.
	if (SceneManager.GetActiveScene().name == "Matchmaking"){
		GameObject.Find ("UsernameText").GetComponent<Text>().text = Username;
		GameObject.Find ("MMR").GetComponent<Text>().text = MMR.ToString ();

	} else if (SceneManager.GetActiveScene().name == "Minigame") {
		gameStruct.round = -1;
		gameStruct.starthand = false;
		gameStruct.turn = true;
		gameStruct.oppDisc = false;
		playing = true;
	}
}
void Update() {
	if (playing == true) {
		// Holding A while pressing P during a game turns on AutoPlay, which nothing here clears;
		// from then on every poll ends the turn without a discard.
		if (Input.GetKey (KeyCode.A) == true) {
			if (Input.GetKeyDown(KeyCode.P) == true) {
				AutoPlay = true;
			}
		}
	}
	timer ++;
	if (playing == true) {
		// A round of -1 marks a fresh game: the hand is requested once and round becomes 0 even if
		// that request failed, since GameGetHand schedules its own retries.
		if (gameStruct.round == -1) {
			GameGetHand();
			gameStruct.round = 0;
		}

	}
	if (timer > 160) {
		timer = 0;
		if (searching == true) {
			MatchSearch();
		} else if (playing == true) {
			if (gameStruct.turn == false) //If the oponent is the current turn, see if they have gone yet.
				GameUpdate() ;
			// The ping runs on every tick of a game whoever's turn it is, so a disconnect is
			// noticed on either side's turn.
			GamePing();
			if (AutoPlay == true)
				GameEndTurn(-1, -1);
		}
	}
}

/// <summary>
/// Splits at the first '?' only: the text before it is the URL and the text after it becomes the
/// UTF-8 form body, so every caller must include a '?'. GetRequestStream and GetResponse are
/// synchronous and hold the current frame until the server answers.
/// </summary>
private string WebReq(string reqStr) {
    // The parameters after the '?' go in the request's body, so the password, session and token stay
    // out of the address.
    string[] parts = reqStr.Split(new char[] {'?'}, 2);
    WebRequest req = WebRequest.Create(parts[0]);
    req.Credentials = CredentialCache.DefaultCredentials;
    req.Method = "POST";
    req.ContentType = "application/x-www-form-urlencoded";
    byte[] body = System.Text.Encoding.UTF8.GetBytes(parts[1]);
    Stream reqStream = req.GetRequestStream ();
    reqStream.Write (body, 0, body.Length);
    reqStream.Close ();
    WebResponse resp = req.GetResponse ();
    Stream stream = resp.GetResponseStream ();
    StreamReader sr = new StreamReader (stream);
    string ret = sr.ReadToEnd ();
    sr.Close ();
    resp.Close ();

		return ret;
}

public void CreateAccount(string username, string password) {
	string request = root + "/account/create?";
	// Both fields are percent-escaped so characters such as '&' or '=' in them cannot split the
	// form body into extra fields.
	request += "Username=" + System.Uri.EscapeDataString(username);
	request += "&Password=" + System.Uri.EscapeDataString(password);
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	// Replies carry a Status and, on failure, a Reason; 'duplicate' gets a friendlier message and
	// any other reason is shown as the server sent it.
	if (status == "success") {
		GetComponentInParent<LoginScreenMinigame>().ConfirmationMessage("Account created successfully.");
		} else if (node["Reason"] == "duplicate") {
			GetComponentInParent<LoginScreenMinigame>().ErrorMessage("Username taken. Please try again.");
		} else {
			GetComponentInParent<LoginScreenMinigame>().ErrorMessage((string)node ["Reason"]);
		}
	}

public void LogIn(string username, string password) {
	string request = root + "/account/login?";
	request += "Username=" + System.Uri.EscapeDataString(username);
	request += "&Password=" + System.Uri.EscapeDataString(password);
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	if (status == "success") {
		// Token and Session are sent with every later request; they, the rating and the name are
		// saved before the scene change because Start reloads them from PlayerPrefs.
		Token = (string)node["Data"]["Token"];
		Session = (string)node["Data"]["Session"];
		PlayerPrefs.SetString("Token", Token);
		PlayerPrefs.SetString("Session", Session);
		MMR = node["Data"]["MMR"].AsInt;
		PlayerPrefs.SetInt("MMR", MMR);
		Username = (string)node["Data"]["Username"];
		PlayerPrefs.SetString("Username", Username);

		SceneManager.LoadScene("Matchmaking");
	} else if (node["Reason"] == "mismatch") {
		GetComponentInParent<LoginScreenMinigame>().ErrorMessage("Username/Password mismatch.");
	} else {
		GetComponentInParent<LoginScreenMinigame>().ErrorMessage((string)node ["Reason"]);
	}
}

public void GetInfo() {
	string request = root + "/account/info?";
	request += "Username=" + System.Uri.EscapeDataString(Username);
	request += "&Session=" + Session;
	request += "&Token=" + Token;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	if (status == "success") {
	}
}

public void LogOut()  {
	string request = root + "/account/logout?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	// On success the stored credentials and rating are blanked both in memory and in PlayerPrefs
	// before returning to the main menu; any other reply changes nothing.
	if (status == "success") {
		Token = string.Empty;
		Session = string.Empty;
		PlayerPrefs.SetString("Token", string.Empty);
		PlayerPrefs.SetString("Session", string.Empty);
		MMR = 0;
		PlayerPrefs.SetInt("MMR", MMR);
		Username = string.Empty;
		PlayerPrefs.SetString("Username", string.Empty);

		SceneManager.LoadScene("Main Menu");
	} else {
	}
}

public void MatchQueue() {
	string request = root + "/match/queue?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	// Queueing only sets searching; the match itself is picked up by the MatchSearch polling in
	// Update.
	if (status == "success") {
		searching = true;
	} else {
	}
}

public void MatchSearch() {
	string request = root + "/match/search?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	if (status == "success") {
		bool found = node["Found"].AsBool;
		// When Found is true the game id is saved before loading Minigame, where Start reads it
		// back for all game requests.
		if (found) {
			searching = false;
			GameID = (string)node["GameID"];
			PlayerPrefs.SetString("GameID", GameID);
			SceneManager.LoadScene("Minigame");
		}
	} else {
	}
}

public void GameGetHand() {
	string request = root + "/game/gethand?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	request += "&GameId=" + GameID;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	if (status == "success") {
		// The opening setup runs once per game: avatars, both names and the three starting cards.
		if (gameStruct.starthand == false) {
			int oppMMR = node["Data"]["OpponentMMR"].AsInt;
			// Maps the opponent's rating to avatar 1 to 6 in steps of 50 above 1000. For example,
			// 1175 gives 175/50 = 3, plus 1 = 4. 1400 gives 9 and is clamped to 6, and 900 gives
			// -2 + 1 = -1, which is clamped to 1.
			int avatar = (oppMMR - 1000) / 50 + 1;
			if (avatar < 1) {
				avatar = 1;
			} else if (avatar > 6) {
				avatar = 6;
			}
			oppAvatar.GetComponent<SetAvatar>().SetImage(avatar);
			myAvatar.GetComponent<SetAvatar>().SetMyImage();
			GetComponentInParent<MinigameGameManager>().SetNames(Username, (string)node["Data"]["Username"]);
		gameStruct.starthand = true;
		GetComponentInParent<MinigameGameManager>().StartHand(node["Data"]["Hand"][0]["faction"].AsInt, node["Data"]["Hand"][0]["rank"].AsInt,
			node["Data"]["Hand"][1]["faction"].AsInt, node["Data"]["Hand"][1]["rank"].AsInt,
			node["Data"]["Hand"][2]["faction"].AsInt, node["Data"]["Hand"][2]["rank"].AsInt);
		}
	} else {
		// Retries go on until a successful reply sets starthand.
		if (gameStruct.starthand == false) {
			Invoke("GameGetHand", 1.0f); //Ask again a second later, on a later frame.
		}
	}
}

/// <summary>
/// Update calls this only while it is the opponent's turn. Once the server reports OpponentDone,
/// the buttons are re-enabled and the turn returns to this player. Then either the next round's
/// three community cards are dealt or, when the round reaches 4, the game is ended.
/// </summary>
public void GameUpdate() {
	if (playing == false)
		return;
	string request = root + "/game/update?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	request += "&GameId=" + GameID;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	if (status == "success") {
		gameStruct.oppDisc = node["Data"]["OpponentDone"].AsBool;
		if (gameStruct.oppDisc == true) {
			GetComponentInParent<MinigameGameManager>().enableButtons();
			bool oppDisc = node["Data"]["OpponentDiscarded"].AsBool;
			if (oppDisc == true)
				GetComponentInParent<MinigameGameManager>().OpponentDisc();
			gameStruct.round = node["Data"]["Round"].AsInt;
			gameStruct.turn = true;
			if (gameStruct.round != 4) {
				GetComponentInParent<MinigameGameManager>().NewRound(node["Data"]["CommunityCards"][0]["faction"].AsInt, node["Data"]["CommunityCards"][0]["rank"].AsInt, 
					node["Data"]["CommunityCards"][1]["faction"].AsInt, node["Data"]["CommunityCards"][1]["rank"].AsInt,
					node["Data"]["CommunityCards"][2]["faction"].AsInt, node["Data"]["CommunityCards"][2]["rank"].AsInt);
			} else {
				GameEndGame();
			}
		}
	} else {
	}
}

/// <summary>
/// A faction of -1 means ending the turn without a discard, and then neither discard field is sent;
/// callEnd and AutoPlay use that form. With a discard, the reply's NewCard is handed to the game
/// manager as the replacement.
/// </summary>
public void GameEndTurn(int faction = -1, int rank = -1) {
	if (playing == false)
		return;
	string request = root + "/game/endturn?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	request += "&GameId=" + GameID;
	if (faction != -1) {
		request += "&DiscardFaction=" + faction;
		request += "&DiscardRank=" + rank;
	}
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	if (status == "success") {
		if (faction != -1) {
		GetComponentInParent<MinigameGameManager>().NewHandCard(node["Data"]["NewCard"]["faction"].AsInt, node["Data"]["NewCard"]["rank"].AsInt);
		}
		// If the opponent has already finished, the round advances here just as in GameUpdate.
		// Otherwise the turn passes to the opponent, the buttons are disabled and polling through
		// GameUpdate takes over.
		gameStruct.oppDisc = node["Data"]["OpponentDone"].AsBool;
		if (gameStruct.oppDisc == true) {
			bool oppDisc = node["Data"]["OpponentDiscarded"].AsBool;
			if (oppDisc == true)
				GetComponentInParent<MinigameGameManager>().OpponentDisc();
			gameStruct.round = node["Data"]["Round"].AsInt;
			gameStruct.turn = true;
			if (gameStruct.round != 4) {
				GetComponentInParent<MinigameGameManager>().NewRound(node["Data"]["CommunityCards"][0]["faction"].AsInt, node["Data"]["CommunityCards"][0]["rank"].AsInt, 
					node["Data"]["CommunityCards"][1]["faction"].AsInt, node["Data"]["CommunityCards"][1]["rank"].AsInt,
					node["Data"]["CommunityCards"][2]["faction"].AsInt, node["Data"]["CommunityCards"][2]["rank"].AsInt);
			} else {
				GameEndGame();
			}
		} else {
			gameStruct.turn = false;
			GetComponentInParent<MinigameGameManager>().disableButtons(true);
		}
	} else {
	}
}

/// <summary>
/// Ends the turn without a discard, with no parameters to supply.
/// </summary>
public void callEnd() {
	GameEndTurn(-1, -1);
}

public void GamePing() {
	string request = root + "/game/ping?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	request += "&GameId=" + GameID;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	// A successful ping hides any disconnect notice; Disconnected concerns the opponent, and the
	// game is ended before the notice text is set.
	if (status == "success") {
			NoDC();
		bool dc = node["Disconnected"].AsBool;
		if (dc == true){
			GameEndGame(); //If they have DCed, we call to end game.

			DCText.GetComponent<Text>().text = "Your opponent has disconnected.";
			DCText.SetActive(true);
		}
	} else {
		// A non-success status during a running game is shown as this player's own disconnect.
		if (playing == true)
			YouHaveDC();
	}
}

public void GameEndGame() {
	string request = root + "/game/endgame?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	request += "&GameId=" + GameID;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	// The rating change goes only to PlayerPrefs: a win adds 20 and a loss takes 10, so 1000
	// becomes 1020 or 990. The winner is matched by exact username, and anything else counts as a
	// loss.
	if (status == "success") {
		playing = false;
		string winner = (string)node["Data"]["Winner"];
		if (winner == Username) {
			PlayerPrefs.SetInt("MMR", MMR + 20);
		} else {
			PlayerPrefs.SetInt("MMR", MMR - 10);
		}
		GetComponentInParent<MinigameGameManager>().GameEnd((winner == Username), node["Data"]["OpponentCards"][0]["faction"].AsInt, node["Data"]["OpponentCards"][0]["rank"].AsInt,
			node["Data"]["OpponentCards"][1]["faction"].AsInt, node["Data"]["OpponentCards"][1]["rank"].AsInt, node["Data"]["OpponentCards"][2]["faction"].AsInt, node["Data"]["OpponentCards"][2]["rank"].AsInt);
		// game ends here...
	} else {
	}
}

/// <summary>
/// searching is cleared only when the server confirms, so after a failed cancel MatchSearch keeps
/// being polled.
/// </summary>
public void MatchCancel() {
	string request = root + "/match/cancel?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	if (status == "success") {
		searching = false;
	} else {
	}
}

public void GameForfeit() {
	string request = root + "/game/forfeit?";
	request += "Session=" + Session;
	request += "&Token=" + Token;
	request += "&GameId=" + GameID;
	string response = WebReq(request);

	JSONNode node = JSON.Parse(response);

	string status = (string)node ["Status"];

	if (status == "success") {
		playing = false;
		// A forfeit counts as a loss: 10 comes off the stored rating and GameEnd is called with
		// false.
		PlayerPrefs.SetInt("MMR", MMR - 10);
		GetComponentInParent<MinigameGameManager>().GameEnd(false, node["Data"]["OpponentCards"][0]["faction"].AsInt, node["Data"]["OpponentCards"][0]["rank"].AsInt,
			node["Data"]["OpponentCards"][1]["faction"].AsInt, node["Data"]["OpponentCards"][1]["rank"].AsInt, node["Data"]["OpponentCards"][2]["faction"].AsInt, node["Data"]["OpponentCards"][2]["rank"].AsInt);
	} else {
	}
}

/// <summary>
/// YouHaveDC sets its own text because GamePing uses the same DCText object for the opponent's
/// disconnect message.
/// </summary>
public void YouHaveDC() {
	DCText.GetComponent<Text>().text = "You have disconnected.";
	DCText.SetActive(true);
}
public void NoDC() {
	DCText.SetActive(false);
}

}
