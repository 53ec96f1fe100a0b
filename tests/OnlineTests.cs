/*
 * Tests for accounts, matchmaking and matches that drive the game's scenes through Play's typed
 * commands and frame waits, while the opponent is played by direct HTTP calls to the local server.
 * Most tests begin with LogIn or Match, which give each test its own fresh accounts, so tests do
 * not share players. Screen state is checked through the text that the "show" command returns.
 * Server state is checked through Call, Data and Reason, which read the server's JSON answers.
 */
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static Play;

// Accounts, matchmaking and matches, through the server stand-in.
public class OnlineTests
{
    /// <summary>
    /// Gives the "Reason" of a refused answer, such as "mismatch" or "session". GetProperty throws
    /// if the answer has no such property.
    /// </summary>
    static string Reason(JsonElement answer) { return answer.GetProperty("Reason").GetString(); }
    /// <summary>
    /// Unwraps the "Data" of an answer, so it only fits calls the server accepts.
    /// </summary>
    static JsonElement Data(string path) { return Call(path).GetProperty("Data"); }
    /// <summary>
    /// Looked up again on every read, so after a scene load it returns the new board.
    /// </summary>
    static CardManagerMinigame Board { get { return Find<CardManagerMinigame>("Minigame Board"); } }

    [Fact]
    public void CreateAccountChecksTheFormSendsItOnceAndRefusesATakenName()
    {
        // The login address is reused at the end to see whether the form has created the account
        // yet.
        string name = NewName(), login = "account/login?Username=" + name + "&Password=password1";
        Open("Login");
        Do("type Username " + name, "type Password password1", "click NewUser");
        Assert.Contains("Verify: []", Do("show"));
        Do("type Verify password2", "click NewUser");
        Assert.Contains("ErrorText: \"Passwords don't match!\" red", Do("show"));
        Do("type Verify pass", "click NewUser");
        Assert.Contains("ErrorText: \"Username and Password must be between 8 and 20 characters!\" red", Do("show"));
        // None of the three refused submissions made an account, so the server answers this login
        // with "mismatch".
        Assert.Equal("mismatch", Reason(Call(login)));

        Do("type Verify password1", "click NewUser");
        Assert.Contains("ErrorText: \"Account created successfully.\" green", Do("show"));
        // A new account starts at MMR 1000.
        Assert.Equal(1000, Data(login).GetProperty("MMR").GetInt32());
        // The same filled form is submitted again, so the name now counts as taken.
        Do("click NewUser");
        Assert.Contains("ErrorText: \"Username taken. Please try again.\" red", Do("show"));
    }

    [Fact]
    public void LogInSpinsTheHexAndStoresTheSessionOrSaysWhatIsWrong()
    {
        string name = NewName();
        Call("account/create?Username=" + name + "&Password=password1");
        Open("Login");
        Do("type Username " + name, "type Password short", "click Login");
        Assert.Contains("ErrorText: \"Username and Password must be between 8 and 20 characters!\" red", Do("show"));
        // The three frames let the refused login come back. The LoadingHex has turned meanwhile,
        // so its z rotation is no longer zero.
        Do("type Password password2", "click Login", "wait 3");
        Assert.Contains("ErrorText: \"Username/Password mismatch.\" red", Do("show"));
        Assert.NotEqual(0f, Find<Transform>("LoadingHex").rotation.eulerAngles.z);

        // Logged captures the server's console output for these commands. The check shows the
        // login address and answer are logged but the password never is.
        string log = Logged("type Password password1", "click Login", "wait 1");
        Assert.Contains("/WizPok/account/login -> {\"Status\":\"success\"", log);
        Assert.DoesNotContain("password1", log);
        Assert.Equal("Matchmaking", Scene);
        Assert.Equal(name, PlayerPrefs.GetString("Username"));
        Assert.Equal(1000, PlayerPrefs.GetInt("MMR"));
        // Mine is built from the Session and Token stored in PlayerPrefs, so this accepted call
        // shows the stored session is live on the server.
        Assert.Equal(name, Data("account/info?Username=" + name + "&" + Mine).GetProperty("Username").GetString());
        Assert.Contains("UsernameText: \"" + name + "\"", Do("show"));
        Assert.Contains("MMR: \"1000\"", Do("show"));
    }

    [Fact]
    public void MatchmakingQueuesPollsCancelsAndLogsOut()
    {
        LogIn();
        // A fresh account at MMR 1000 shows the tier1 avatar.
        Assert.Contains("Avatar: image tier1", Do("show"));
        Do("click StartMatchmaking");
        Assert.Contains("MatchmakingText: \"Searching for a match...\"", Do("show"));
        Assert.Contains("SearchHex: image hex", Do("show"));
        Do("click CancelMatchmaking");
        Assert.DoesNotContain("SearchHex", Do("show"));
        // The opponent queues after our cancel, so its search finds no one.
        string opponent = Opponent(NewName());
        Call("match/queue?" + opponent);
        Assert.False(Call("match/search?" + opponent).GetProperty("Found").GetBoolean());

        // Leaving for the main menu while searching also takes us out of the queue: the opponent
        // still finds nothing.
        Do("click StartMatchmaking", "click MainMenu", "wait 1");
        Assert.Equal("Main Menu", Scene);
        Assert.False(Call("match/search?" + opponent).GetProperty("Found").GetBoolean());

        Engine.Load("Matchmaking");
        // The 162 frames give matchmaking time to pair us. Both sides then hold the same GameID.
        Do("wait 1", "click StartMatchmaking", "wait 162");
        Assert.Equal("Minigame", Scene);
        Assert.Equal(PlayerPrefs.GetString("GameID"), Call("match/search?" + opponent).GetProperty("GameID").GetString());

        // The session is kept before logging out so it can be checked afterwards. The server then
        // refuses it with reason "session".
        string session = Mine;
        Engine.Load("Matchmaking");
        Do("wait 1", "click LogOut", "wait 1");
        Assert.Equal("Main Menu", Scene);
        Assert.Equal("session", Reason(Call("account/info?" + session)));
    }

    [Fact]
    public void MatchStartShowsNamesAvatarsAndTheHandTurnedUpAndCounted()
    {
        Match();
        Assert.Contains("Wizard: playing deal", Do("show"));
        // This is our own hand. Its Username field is the opponent's name, as the EnemyName check
        // shows.
        JsonElement mine = Data("game/gethand?" + Mine + "&GameId=" + PlayerPrefs.GetString("GameID"));
        string screen = Do("show");
        Assert.Contains("PlayerName: \"" + PlayerPrefs.GetString("Username") + "\"", screen);
        Assert.Contains("EnemyName: \"" + mine.GetProperty("Username").GetString() + "\"", screen);
        Assert.Contains("OppAvatar: image tier1", screen);
        // Before the cards turn up, no suit has a total yet.
        Assert.Equal(0, Board.suitTotals.Sum());

        // After 200 frames each hand card matches the server's faction and rank and lies face up.
        // Its rank is then added to its suit's slot. For example, ranks 3 and 5 in suit 1 give
        // expected[1] = 8, which RedTotal shows.
        Do("wait 200");
        int[] expected = new int[6];
        GameObject[] hand = { Board.hand1, Board.hand2, Board.hand3 };
        for (int i = 0; i < 3; i++)
        {
            JsonElement card = mine.GetProperty("Hand")[i];
            CardIdentity identity = hand[i].GetComponent<CardIdentity>();
            Assert.Equal(card.GetProperty("faction").GetInt32(), (int)identity.mySuit);
            Assert.Equal(card.GetProperty("rank").GetInt32(), identity.value);
            Assert.InRange(hand[i].transform.rotation.eulerAngles.y, 0f, 1f);
            expected[(int)identity.mySuit] += identity.value;
        }
        Assert.Equal(expected, Board.suitTotals);
        Assert.Contains("RedTotal: \"" + expected[1] + "\"", Do("show"));

        // Moving the music to 23.99 s and waiting two frames runs it past that point. Afterwards a
        // clip named "track…" is playing.
        Find<AudioSource>("Main Camera").time = 23.99f;
        Do("wait 2");
        Assert.StartsWith("track", Find<AudioSource>("Main Camera").clip.name);

        // A hand that the server refuses (no session is stored) is asked for again on a later frame:
        // the frames go on, and the ping shows the disconnect.
        Open("Minigame");
        Do("wait 161");
        Assert.Contains("DCText: \"You have disconnected.\"", Do("show"));
    }

    [Fact]
    public void ATurnHoversSelectsDiscardsOnceARoundPassesAndWaitsForTheOpponent()
    {
        string game = Match();
        // The deck in line with the top row: those cards move straight along it.
        GameObject.Find("Deck").transform.position = new Vector3(-8, 2, 0);
        // The first Discard has no card selected. The mouse at (-3, -4) hovers the first hand
        // card, which grows past 0.55 scale.
        Do("wait 200", "click Discard", "mouse -3 -4", "wait 5");
        GameObject first = Board.hand1;
        Assert.True(first.transform.localScale.x > 0.55f);
        Assert.Contains("playing hover", Do("show"));
        // Clicking selects the hovered card, and after 40 frames it has grown past scale 1.
        Do("key Mouse0", "wait 40");
        Assert.True(first.GetComponent<CardInteraction>().selected);
        Assert.True(first.transform.localScale.x > 1f);
        // This Discard leaves hand1 in place. The one that removes it comes only after the
        // opponent ends its turn and we Pass.
        Do("click Discard");
        Assert.Same(first, Board.hand1);

        JsonElement theirs = Data("game/gethand?" + game).GetProperty("Hand")[0];
        // The opponent ends its turn by discarding its first card. Faction and rank go into the
        // query as raw JSON text.
        Call("game/endturn?" + game + "&DiscardFaction=" + theirs.GetProperty("faction") + "&DiscardRank=" + theirs.GetProperty("rank"));
        GameObject[] enemies = { Board.enemy1, Board.enemy2, Board.enemy3 };
        Do("click Pass", "wait 1");
        // After Pass, exactly two of the three enemy card objects are still in place.
        Assert.Equal(2, enemies.Intersect(new[] { Board.enemy1, Board.enemy2, Board.enemy3 }).Count());
        int[] before = (int[])Board.suitTotals.Clone();
        // Discarding enemy cards leaves suitTotals unchanged.
        foreach (GameObject enemy in new[] { Board.enemy1, Board.enemy2, Board.enemy3 }) Board.DiscardCard(enemy);
        Assert.Equal(before, Board.suitTotals);
        Assert.NotNull(Board.boardcard2);

        CardIdentity discarded = first.GetComponent<CardIdentity>();
        // The suit and total are noted first so the drop can be checked. For example, a rank 4
        // card from a total of 9 leaves 5.
        int suit = (int)discarded.mySuit, total = Board.suitTotals[suit];
        Do("click Discard", "wait 1");
        Assert.NotSame(first, Board.hand1);
        Assert.Equal(total - discarded.value, Board.suitTotals[suit]);
        // The server no longer lists the discarded card in our hand.
        Assert.DoesNotContain(Data("game/gethand?" + Mine + "&GameId=" + PlayerPrefs.GetString("GameID")).GetProperty("Hand").EnumerateArray(),
            c => c.GetProperty("faction").GetInt32() == suit && c.GetProperty("rank").GetInt32() == discarded.value);
        string screen = Do("show");
        Assert.Contains("DisabledText: \"Waiting for your opponent...\"", screen);
        Assert.DoesNotContain("Pass:", screen);

        // The opponent ends its turn. After 170 frames the waiting text is gone, Pass is back, and
        // a fifth board card is out.
        Call("game/endturn?" + game);
        Do("wait 170");
        Assert.DoesNotContain("DisabledText", Do("show"));
        Assert.Contains("Pass: button", Do("show"));
        Assert.NotNull(Board.boardcard5);
        Do("wait 200");
        // After 200 frames the cards have settled near x = -2.5.
        Assert.InRange(Board.hand1.transform.position.x, -2.7f, -2.3f);
        Assert.InRange(Board.boardcard.transform.position.x, -2.55f, -2.45f);
        // Unity's == reports a destroyed object as null, so the discarded card is gone.
        Assert.True(discarded == null);
    }

    [Fact]
    public void MatchEndShowsTheResultTurnsTheOpponentsCardsAndLeadsOn()
    {
        string game = Match();
        Do("wait 200");
        // Four rounds of the opponent ending its turn and us passing bring the match to its end.
        for (int round = 0; round < 4; round++)
        {
            Call("game/endturn?" + game);
            Do("click Pass");
        }
        // The server's Winner decides the expected text: a win gives +20 (1020), a loss gives -10
        // (990).
        bool won = Data("game/endgame?" + game).GetProperty("Winner").GetString() == PlayerPrefs.GetString("Username");
        Assert.Contains(won ? "mmrVictoryText: \"MMR +20\"" : "mmrDefeatText: \"MMR -10\"", Do("show"));
        Assert.Equal(won ? 1020 : 990, PlayerPrefs.GetInt("MMR"));
        int[] totals = (int[])Board.suitTotals.Clone();
        // After 200 frames no card is left face down, and revealing them leaves the totals
        // unchanged.
        Do("wait 200");
        Assert.DoesNotContain("face down", Do("show"));
        Assert.Equal(totals, Board.suitTotals);

        Do("click GOtoQuit");
        Assert.Contains("ConfDefText: \"Exit game?\"", Do("show"));
        // No closes the quit prompt before GOtoMain opens the log-out one.
        Do("click No", "click GOtoMain");
        Assert.Contains("ConfDefText: \"Log out?\"", Do("show"));
        string session = Mine;
        Do("click Yes", "wait 1");
        Assert.Equal("Main Menu", Scene);
        Assert.Equal("session", Reason(Call("account/info?" + session)));
    }

    [Fact]
    public void ForfeitLosesAndTheOtherSideSeesADisconnect()
    {
        string game = Match();
        Do("click Forfeit");
        Assert.Contains("mmrDefeatText: \"MMR -10\"", Do("show"));
        // Our forfeit shows up on the opponent's ping as a disconnect.
        Assert.True(Call("game/ping?" + game).GetProperty("Disconnected").GetBoolean());
        Do("click GOtoMatch", "wait 1");
        Assert.Contains("MMR: \"990\"", Do("show"));

        game = Match();
        // When the opponent forfeits over HTTP, our pings within 170 frames show its disconnect
        // and our win.
        Call("game/forfeit?" + game);
        Do("wait 170");
        Assert.Contains("DCText: \"Your opponent has disconnected.\"", Do("show"));
        Assert.Contains("mmrVictoryText: \"MMR +20\"", Do("show"));

        game = Match();
        // Logging our session out from outside makes our own side see itself disconnected.
        Call("account/logout?" + Mine);
        Do("wait 170");
        Assert.Contains("DCText: \"You have disconnected.\"", Do("show"));
        // The first click only turns the button red and asks to forfeit. The second click leaves.
        Do("click MainMenuButton");
        Assert.Contains("MainMenuButton: button red", Do("show"));
        Assert.Contains("MenuText: \"Forfeit Match?\"", Do("show"));
        Do("click MainMenuButton", "wait 1");
        Assert.Equal("Main Menu", Scene);

        game = Match();
        // Silence is cut to one second so that a player who stops pinging counts as gone. The
        // finally block restores it for later tests.
        System.TimeSpan silence = HexakisServer.Server.Silence;
        HexakisServer.Server.Silence = System.TimeSpan.FromSeconds(1);
        try
        {
            // We leave without forfeiting. Right away the game is not yet disconnected. After 1.5
            // s of silence it is, and the opponent wins and rises to 1020.
            Do("click MainMenuButton", "click MainMenuButton", "wait 1");
            Assert.False(Call("game/ping?" + game).GetProperty("Disconnected").GetBoolean());
            System.Threading.Thread.Sleep(1500);
            Assert.True(Call("game/ping?" + game).GetProperty("Disconnected").GetBoolean());
            Assert.Equal(Data("account/info?" + game).GetProperty("Username").GetString(), Data("game/endgame?" + game).GetProperty("Winner").GetString());
            Assert.Equal(1020, Data("account/info?" + game).GetProperty("MMR").GetInt32());
        }
        finally
        {
            HexakisServer.Server.Silence = silence;
        }
    }

    [Fact]
    public void AutoplayEndsTurnsByItselfAndTheWizardKeepsQuietWhenMuted()
    {
        string game = Match();
        Call("game/endturn?" + game);
        // With MuteSound set to 1, the wizard plays no animation.
        PlayerPrefs.SetInt("MuteSound", 1);
        // Holding A while pressing P, then waiting, ends our turn with no click, so the server's
        // round reaches 1.
        Do("hold A", "key P", "release A", "wait 170");
        Assert.Equal(1, Data("game/update?" + game).GetProperty("Round").GetInt32());
        Assert.DoesNotContain("Wizard: playing", Do("show"));

        Do("click PauseGame", "click ReturnToMatchmakingButton", "click ToMatchmaking", "wait 1");
        Assert.Equal("Matchmaking", Scene);
    }

    [Fact]
    public void QuitConfirmationLogsTheStoredSessionOut()
    {
        LogIn();
        string session = Mine;
        // Confirming quit sends a logout that the log shows succeeding. The stored Session never
        // appears in the log.
        string log = Logged("quit", "wait 1", "click YESIMSURE");
        Assert.True(Engine.quit);
        Assert.Equal("session", Reason(Call("account/info?" + session)));
        Assert.Contains("/app/account/logout -> {\"Status\":\"success\"", log);
        Assert.DoesNotContain(PlayerPrefs.GetString("Session"), log);

        // With the server out of reach, the game quits all the same.
        LogIn();
        Do("quit", "wait 1");
        // Nothing listens on port 1 of loopback, so the logout fails, yet the game still quits.
        Find<AreYouSureYoureSure>("QuitPrompt").root = "http://127.0.0.1:1/app";
        Do("click YESIMSURE");
        Assert.True(Engine.quit);
    }
}
