// The host's part of the engine: builds each scene that the scripts name, with the objects that they
// look up by name or hold in their public fields. Sprites and clips are blank named placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from code. Register stores one builder per scene name, and each builder calls
/// the small factories below to create objects and fill the public fields of the scripts it
/// attaches. Common, Client and Pause read server when a builder runs, not when it is registered,
/// so server has to be set before the first scene loads, as Program.Start does before calling
/// Register.
/// </summary>
public static class Scenes
{
    // The game server's base address, set from the --server option.
    public static string server;

    /// <summary>
    /// Only stores the eight builders as delegates under their names; nothing is built here.
    /// Program.Start loads "Intro" by this same key. Note the space in "Main Menu".
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Intro"] = Intro;
        Engine.scenes["Main Menu"] = MainMenu;
        Engine.scenes["Login"] = Login;
        Engine.scenes["Matchmaking"] = Matchmaking;
        Engine.scenes["Minigame"] = Minigame;
        Engine.scenes["Credits"] = Credits;
        Engine.scenes["Tutorial"] = Tutorial;
        Engine.scenes["Settings"] = Settings;
    }

    /// <summary>
    /// Every object in these scenes is made through Obj. It writes the position first, with z
    /// always 0, and then the parent. A null parent gives a null parent transform through the ?.
    /// operator, so the object sits at the top level. With no x and y the object stays at the
    /// origin, as nearly every UI object here does.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.parent = parent?.transform;
        return go;
    }

    /// <summary>
    /// Returns the Text component rather than its object, so callers that keep a label in a
    /// GameObject field reach it through .gameObject, as Login and Minigame do.
    /// </summary>
    static Text Label(string name, string text, GameObject parent = null)
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Unlike Label, returns the object, so callers can add more scripts to it or fetch the Image
    /// with GetComponent, as Fade and Avatar do.
    /// </summary>
    static GameObject Image(string name, string sprite, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>().sprite = new Sprite(sprite);
        return go;
    }

    // A button named after what it does, with its click sound.
    static GameObject Button(string name, UnityAction onClick, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        go.AddComponent<AudioSource>().clip = new AudioClip("click");
        // ButtonSFX's SelectedButton is added as a listener before the caller's action. It shares
        // the object with the AudioSource that holds the click clip, added just above.
        button.onClick.AddListener(go.AddComponent<ButtonSFX>().SelectedButton);
        // A null action adds nothing here. Settings passes null for its fullscreen button because
        // that listener belongs to a FullscreenButtonLogic, which can only be added to the object
        // this method returns.
        if (onClick != null) button.onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// Program's Shown treats anything under a Canvas whose enabled is false as absent. So a button
    /// or field parented to a canvas made with false cannot be clicked or typed into until that
    /// canvas is enabled.
    /// </summary>
    static Canvas Canvas(string name, bool enabled)
    {
        Canvas canvas = Obj(name).AddComponent<Canvas>();
        canvas.enabled = enabled;
        return canvas;
    }

    /// <summary>
    /// The overlay starts as fully transparent black (alpha 0). TransitionFade.FadeOut adds
    /// Time.deltaTime to the alpha on each call, so at 60 frames a second about 60 calls of 1/60
    /// bring it to 1. Every scene that uses it builds it after all its other objects.
    /// </summary>
    static GameObject Fade()
    {
        GameObject fade = Image("Fade", "fade");
        fade.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        fade.AddComponent<TransitionFade>();
        return fade;
    }

    static HexakisClient Client(GameObject eventSystem)
    {
        HexakisClient client = eventSystem.AddComponent<HexakisClient>();
        client.root = server + "/WizPok";
        return client;
    }

    /// <summary>
    /// The image's own sprite, named avatar, is a separate placeholder from the six tier sprites
    /// given to SetAvatar. Matchmaking makes one avatar and Minigame makes two.
    /// </summary>
    static SetAvatar Avatar(string name)
    {
        SetAvatar avatar = Image(name, "avatar").AddComponent<SetAvatar>();
        avatar.tier1 = new Sprite("tier1");
        avatar.tier2 = new Sprite("tier2");
        avatar.tier3 = new Sprite("tier3");
        avatar.tier4 = new Sprite("tier4");
        avatar.tier5 = new Sprite("tier5");
        avatar.tier6 = new Sprite("tier6");
        return avatar;
    }

    // In every scene: the camera with the music, and the quit guard with its "are you sure" prefab.
    static GameObject Common()
    {
        // Returns the camera so MainMenu can add CameraIntro to it; every other builder ignores
        // the return value.
        GameObject camera = Obj("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>().clip = new AudioClip("music", 30f);
        AudioLoop23sec loop = camera.AddComponent<AudioLoop23sec>();
        loop.music1 = new AudioClip("track1", 30f);
        loop.music2 = new AudioClip("track2", 30f);
        loop.music3 = new AudioClip("track3", 30f);

        // The confirmation is built as an ordinary object tree: a Canvas holding the prompt, plus
        // two buttons wired to the prompt's AreYouSureYoureSure. It is then handed to
        // Engine.Prefab for MakeSureTheyreSure's AREYOUSURE field. Its root adds "/app" to the
        // server address, unlike the game client's "/WizPok".
        GameObject sure = Obj("AreYouSure");
        sure.AddComponent<Canvas>();
        GameObject prompt = Obj("QuitPrompt", sure);
        prompt.AddComponent<Text>().text = "Are you sure you want to quit?";
        AreYouSureYoureSure logic = prompt.AddComponent<AreYouSureYoureSure>();
        logic.root = server + "/app";
        Button("YESIMSURE", logic.YESIMSURE, sure);
        Button("NONONOSTOP", logic.NONONOSTOP, sure);

        GameObject guard = Obj("QuitGuard");
        guard.AddComponent<MakeSureTheyreSure>().AREYOUSURE = Engine.Prefab(sure);
        // Created disabled, so its "Quitting..." label stays hidden, and Program's Shown skips it,
        // until this canvas is enabled.
        Canvas hardQuit = Canvas("HardQuitCanvas", false);
        Label("HardQuitText", "Quitting...", hardQuit.gameObject);
        guard.AddComponent<HardQuitLogic>().HardQuitCanvas = hardQuit;
        return camera;
    }

    // The pause overlay of the Matchmaking and Minigame scenes.
    static PauseLogic Pause()
    {
        // All seven overlay canvases start disabled. Of the buttons made here, only PauseGame has
        // no parent, so it is the only one reachable at first; every other button sits under one
        // canvas and stays hidden until that canvas is enabled. Every button except
        // ReturnToMatchmakingButton is named after the PauseLogic method it calls.
        PauseLogic pause = Obj("PauseLogic").AddComponent<PauseLogic>();
        pause.PauseCanvas = Canvas("PauseCanvas", false);
        pause.OptionsCanvas = Canvas("OptionsCanvas", false);
        pause.HowToPlayCanvas = Canvas("HowToPlayCanvas", false);
        pause.CreditsCanvas = Canvas("CreditsCanvas", false);
        pause.ReturnToMatchmakingCanvas = Canvas("ReturnToMatchmakingCanvas", false);
        pause.MainMenuCanvas = Canvas("MainMenuCanvas", false);
        pause.QuitCanvas = Canvas("QuitGameCanvas", false);
        // Built at the top level rather than under a canvas. Minigame finds it by this exact name
        // right after Pause returns.
        Button("PauseGame", pause.PauseGame);

        GameObject menu = pause.PauseCanvas.gameObject;
        Button("ResumeGame", pause.ResumeGame, menu);
        Button("EnableOptions", pause.EnableOptions, menu);
        Button("EnableHowToPlay", pause.EnableHowToPlay, menu);
        Button("EnableCredits", pause.EnableCredits, menu);
        Button("ReturnToMatchmakingButton", pause.EnableReturnToMatchmaking, menu);
        Button("EnableMainMenu", pause.EnableMainMenu, menu);
        Button("EnableQuitGame", pause.EnableQuitGame, menu);

        GameObject options = pause.OptionsCanvas.gameObject;
        // Both mute buttons are kept in fields. Their captions are separate, empty Text objects
        // placed beside them, not children of them.
        pause.MuteMusicButton = Button("MuteMusic", pause.MuteMusic, options);
        Label("MuteMusicText", string.Empty, options);
        pause.MuteSoundButton = Button("MuteSound", pause.MuteSound, options);
        Label("MuteSoundText", string.Empty, options);
        Button("DisableOptions", pause.DisableOptions, options);

        // Each confirmation canvas holds a caption, a button that carries out the action, and a
        // Disable button that closes the canvas.
        Label("HowToPlayText", "Make the highest suit total with your hand and the board.", pause.HowToPlayCanvas.gameObject);
        Button("DisableHowToPlay", pause.DisableHowToPlay, pause.HowToPlayCanvas.gameObject);
        Label("CreditsText", "Hexakis", pause.CreditsCanvas.gameObject);
        Button("DisableCredits", pause.DisableCredits, pause.CreditsCanvas.gameObject);
        Label("ReturnText", "Are you sure you want to forfeit and return to Matchmaking?", pause.ReturnToMatchmakingCanvas.gameObject);
        Button("ToMatchmaking", pause.ToMatchmaking, pause.ReturnToMatchmakingCanvas.gameObject);
        Button("DisableReturnToMatchmaking", pause.DisableReturnToMatchmaking, pause.ReturnToMatchmakingCanvas.gameObject);
        Label("MainMenuText", "Are you sure you want to forfeit and go to the Main Menu?", pause.MainMenuCanvas.gameObject);
        Button("ToMainMenu", pause.ToMainMenu, pause.MainMenuCanvas.gameObject);
        Button("DisableMainMenu", pause.DisableMainMenu, pause.MainMenuCanvas.gameObject);
        Label("QuitText", "Are you sure you want to forfeit and Quit Game?", pause.QuitCanvas.gameObject);
        Button("QuitGameCompletely", pause.QuitGameCompletely, pause.QuitCanvas.gameObject);
        Button("DisableQuitGame", pause.DisableQuitGame, pause.QuitCanvas.gameObject);
        return pause;
    }

    /// <summary>
    /// Unlike Fade(), this overlay starts opaque black and is driven by FadeInandOut with a
    /// three-second duration instead of TransitionFade. The scene attaches no logic script of its
    /// own.
    /// </summary>
    static void Intro()
    {
        Common();
        Image("Logo", "logo");
        GameObject fade = Image("Fade", "fade");
        fade.GetComponent<Image>().color = Color.black;
        fade.AddComponent<FadeInandOut>().duration = 3f;
    }

    static void MainMenu()
    {
        GameObject camera = Common();
        CameraIntro intro = camera.AddComponent<CameraIntro>();
        intro.focuspoint = Obj("FocusPoint");
        intro.leftOffset = -3f;
        // Only the main menu moves the camera back to z = -10; in every other scene it stays at
        // the origin where Obj placed it.
        camera.transform.position = new Vector3(0, 0, -10);
        MainMenuLogic menu = Obj("MainMenuLogic").AddComponent<MainMenuLogic>();
        // Menu starts enabled and QuitOverlay disabled, so at first only the six menu buttons can
        // be clicked. QuitGame and HideOverlay become reachable once the QuitOverlay canvas is
        // enabled.
        menu.Menu = Canvas("Menu", true);
        menu.QuitOverlay = Canvas("QuitOverlay", false);
        Label("Title", "Hexakis", menu.Menu.gameObject);
        Button("StartGame", menu.StartGame, menu.Menu.gameObject);
        Button("LoginScreen", menu.LoginScreen, menu.Menu.gameObject);
        Button("HowToPlayScreen", menu.HowToPlayScreen, menu.Menu.gameObject);
        Button("Settings", menu.Settings, menu.Menu.gameObject);
        Button("LoadCredits", menu.LoadCredits, menu.Menu.gameObject);
        Button("BringUpQuitOverlay", menu.BringUpQuitOverlay, menu.Menu.gameObject);
        Label("QuitOverlayText", "Quit the game?", menu.QuitOverlay.gameObject);
        Button("QuitGame", menu.QuitGame, menu.QuitOverlay.gameObject);
        Button("HideOverlay", menu.HideOverlay, menu.QuitOverlay.gameObject);
        Fade();
    }

    static void Login()
    {
        Common();
        // The object named EventSystem carries both the client and the login script. The three
        // fields are stored as GameObjects, which is why each InputField is added on a separate
        // line.
        GameObject eventSystem = Obj("EventSystem");
        Client(eventSystem);
        LoginScreenMinigame login = eventSystem.AddComponent<LoginScreenMinigame>();
        login.nameField = Obj("Username");
        login.nameField.AddComponent<InputField>();
        login.passField = Obj("Password");
        login.passField.AddComponent<InputField>();
        login.verifyField = Obj("Verify");
        login.verifyField.AddComponent<InputField>();
        // Verify starts inactive, so only the username and password fields are part of the form at
        // first.
        login.verifyField.SetActive(false);
        // The error text starts as a single space, not as an empty string.
        login.errorText = Label("ErrorText", " ").gameObject;
        login.loadingHex = Image("LoadingHex", "hex");
        login.loadingHex.AddComponent<LoadingHex>();
        Button("Login", login.Login);
        Button("NewUser", login.NewUser);
        Button("MainMenu", login.MainMenu);
    }

    static void Matchmaking()
    {
        Common();
        GameObject eventSystem = Obj("EventSystem");
        // As in Login, the client and the scene script share the EventSystem object. The client is
        // also kept here so the LogOut button can be wired straight to it.
        HexakisClient client = Client(eventSystem);
        MatchmakingLogic matchmaking = eventSystem.AddComponent<MatchmakingLogic>();
        // The name, rating and avatar objects are created but not stored in any field.
        Label("UsernameText", string.Empty);
        Label("MMR", string.Empty);
        Avatar("Avatar");
        matchmaking.LoadingHex = Image("SearchHex", "hex");
        // The search hex is hidden by disabling its Image component, so its object stays active.
        // The text and the cancel button below are hidden by deactivating their objects instead.
        matchmaking.LoadingHex.GetComponent<Image>().enabled = false;
        matchmaking.MatchmakingText = Label("MatchmakingText", "Searching for a match...").gameObject;
        matchmaking.MatchmakingText.SetActive(false);
        Button("StartMatchmaking", matchmaking.StartMatchmaking);
        matchmaking.CancelButton = Button("CancelMatchmaking", matchmaking.CancelMatchmaking);
        matchmaking.CancelButton.SetActive(false);
        Button("MainMenu", matchmaking.MainMenu);
        Button("LogOut", client.LogOut);
        // The PauseLogic returned here is not kept, unlike in Minigame.
        Pause();
    }

    static void Minigame()
    {
        Common();
        GameObject eventSystem = Obj("EventSystem");
        HexakisClient client = Client(eventSystem);
        // The game manager shares the EventSystem object with the client. The avatars and the
        // disconnect text go into the client's fields, not the manager's.
        MinigameGameManager manager = eventSystem.AddComponent<MinigameGameManager>();
        client.myAvatar = Avatar("MyAvatar").gameObject;
        client.oppAvatar = Avatar("OppAvatar").gameObject;
        client.DCText = Label("DCText", "Your opponent has disconnected.").gameObject;
        client.DCText.SetActive(false);

        CardManagerMinigame board = Obj("Minigame Board").AddComponent<CardManagerMinigame>();
        foreach (string total in new[] { "RedTotal", "BlueTotal", "YellowTotal", "PurpleTotal", "WhiteTotal" })
        {
            Label(total, "0");
        }
        // Lays the nine board spots out in a 3 by 3 grid centred on the origin, 2.5 apart across
        // and 2 apart down: x = (i % 3 - 1) * 2.5 and y = 2 - (i / 3) * 2, using integer division.
        // For i = 0 that gives (-2.5, 2), named CardSpot; for i = 4, (0, 0), named CardSpot (4);
        // for i = 8, (2.5, -2), named CardSpot (8).
        for (int i = 0; i < 9; i++)
        {
            Obj(i == 0 ? "CardSpot" : "CardSpot (" + i + ")", null, (i % 3 - 1) * 2.5f, 2 - i / 3 * 2);
        }
        // The deck and the discard pile sit off every row and column that a card moves along.
        board.Deck = Obj("Deck", null, -8, 1);
        // The player's hand row is at y = -4 and the opponent's at y = 4, in the same three
        // columns as the grid.
        board.HandSpot1 = Obj("HandSpot1", null, -2.5f, -4);
        board.HandSpot2 = Obj("HandSpot2", null, 0, -4);
        board.HandSpot3 = Obj("HandSpot3", null, 2.5f, -4);
        board.EnemySpot1 = Obj("EnemySpot1", null, -2.5f, 4);
        board.EnemySpot2 = Obj("EnemySpot2", null, 0, 4);
        board.EnemySpot3 = Obj("EnemySpot3", null, 2.5f, 4);
        board.DiscardObj = Obj("DiscardPile", null, -8, -5);
        // The discard pile and the mouse object each get a Collider2D. The mouse's is set to 0.2
        // by 0.2, while the pile's keeps its default size.
        board.DiscardObj.AddComponent<Collider2D>();
        board.DiscardObj.AddComponent<DiscardLogic>();
        GameObject mouse = Obj("MouseObject");
        mouse.AddComponent<Collider2D>().size = new Vector2(0.2f, 0.2f);
        mouse.AddComponent<Cursor>();
        board.wizard = Obj("Wizard");
        board.wizard.AddComponent<AudioSource>().clip = new AudioClip("deal");
        board.wizard.AddComponent<WizardLogic>();

        manager.PlayerName = Label("PlayerName", string.Empty).gameObject;
        manager.EnemyName = Label("EnemyName", string.Empty).gameObject;
        manager.DisabledText = Label("DisabledText", "Waiting for your opponent...").gameObject;
        manager.DisabledText.SetActive(false);
        // Pass calls the client's callEnd and Discard calls the board's DiscardSelected, yet both
        // buttons are stored on the manager.
        manager.PassButton = Button("Pass", client.callEnd);
        manager.DiscardButton = Button("Discard", board.DiscardSelected);
        board.MainMenuButton = Button("MainMenuButton", board.MainMenuCheck);
        Label("MenuText", "Main Menu", board.MainMenuButton);
        Button("Forfeit", client.GameForfeit);
        manager.ConfDefText = Label("ConfDefText", string.Empty).gameObject;
        manager.ConfDefYes = Button("Yes", manager.YesConfDestruct);
        manager.ConfDefNo = Button("No", manager.NoConfDestruct);
        board.VictoryText = Obj("VictoryText");
        board.VictoryText.AddComponent<TextMesh>().text = "Victory";
        // Each result text gets an empty child TextMesh, named mmrVictoryText or mmrDefeatText.
        Obj("mmrVictoryText", board.VictoryText).AddComponent<TextMesh>();
        board.LoseText = Obj("LoseText");
        board.LoseText.AddComponent<TextMesh>().text = "Defeat";
        Obj("mmrDefeatText", board.LoseText).AddComponent<TextMesh>();
        board.goMenuButt = Button("GOtoMain", manager.GOtoMain);
        board.goMatchButt = Button("GOtoMatch", manager.GOtoMatch);
        board.goQuitButt = Button("GOtoQuit", manager.GOtoQuit);
        // These eight objects are deactivated only after being created and stored, so their fields
        // still hold them while they are hidden.
        foreach (GameObject hidden in new[] { manager.ConfDefText, manager.ConfDefYes, manager.ConfDefNo, board.VictoryText, board.LoseText, board.goMenuButt, board.goMatchButt, board.goQuitButt })
        {
            hidden.SetActive(false);
        }

        // Every component and child of the card is added before Engine.Prefab is called on it
        // below.
        GameObject card = Obj("Card");
        card.tag = "Card";
        card.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        card.AddComponent<SpriteRenderer>().sprite = new Sprite("card");
        card.AddComponent<Rigidbody2D>();
        card.AddComponent<Collider2D>().size = new Vector2(2, 2.8f);
        card.AddComponent<AudioSource>();
        CardIdentity identity = card.AddComponent<CardIdentity>();
        identity.tier1 = new Sprite("art1");
        identity.tier2 = new Sprite("art2");
        identity.tier3 = new Sprite("art3");
        identity.tier4 = new Sprite("art4");
        identity.tier5 = new Sprite("art5");
        CardInteraction interaction = card.AddComponent<CardInteraction>();
        interaction.hoverSFX = new AudioClip("hover");
        interaction.selectSFX = new AudioClip("select");
        interaction.scaleFactor = 0.7f;
        Obj("CardImage", card).AddComponent<SpriteRenderer>();
        Obj("CardValue", card).AddComponent<TextMesh>();
        board.TemplateCard = Engine.Prefab(card);

        // Pause must run before the Find on the next line. PauseGame exists only once Pause has
        // built it, so moving the Find above this line would leave PauseMenuButton with no button
        // to find.
        board.PauseCanvasOverlay = Pause().PauseCanvas.gameObject;
        board.PauseMenuButton = GameObject.Find("PauseGame");
    }

    static void Credits()
    {
        Common();
        CreditsLogic credits = Obj("CreditsLogic").AddComponent<CreditsLogic>();
        Label("CreditsText", "Hexakis");
        Button("MainMenu", credits.MainMenu);
        Fade();
    }

    static void Tutorial()
    {
        Common();
        HowToPlayLogic tutorial = Obj("HowToPlayLogic").AddComponent<HowToPlayLogic>();
        // The slide image starts with its own Sprite named tutorial1, a separate instance from the
        // one put in Tutorial1.
        HowToPlayNavigation slides = Image("Slides", "tutorial1").AddComponent<HowToPlayNavigation>();
        slides.Tutorial1 = new Sprite("tutorial1");
        slides.Tutorial2 = new Sprite("tutorial2");
        slides.Tutorial3 = new Sprite("tutorial3");
        slides.Tutorial4 = new Sprite("tutorial4");
        Button("MainMenu", tutorial.MainMenu);
        Fade();
    }

    static void Settings()
    {
        Common();
        SettingsLogic settings = Obj("SettingsLogic").AddComponent<SettingsLogic>();
        settings.MuteMusicButton = Button("MuteMusic", settings.MuteMusic);
        Label("MuteMusicText", string.Empty);
        settings.MuteSoundButton = Button("MuteSound", settings.MuteSound);
        Label("MuteSoundText", string.Empty);
        // Created with no action so that FullscreenButtonLogic can first be added to the returned
        // object. Its ToggleFullscreen is then added as a listener after ButtonSFX's.
        GameObject fullscreen = Button("FullscreenButton", null);
        fullscreen.GetComponent<Button>().onClick.AddListener(fullscreen.AddComponent<FullscreenButtonLogic>().ToggleFullscreen);
        Label("FullscreenButtonText", string.Empty);
        Button("MainMenu", settings.MainMenu);
        Fade();
    }
}
