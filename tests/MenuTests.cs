/*
 * Exercises the menu scenes that need no server: the intro, main menu, settings, credits, tutorial
 * and the pause overlay opened from matchmaking. Each test opens a scene through the static
 * members of Play and passes it scripted steps such as clicks, keys, quits and waits. It then
 * checks the scene name, components found by object name, or lines of the text screen in the
 * format of Engine.Show. PlayerPrefs, Screen.fullScreen and Engine.quit are statics that
 * Engine.Load does not reset.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Menus and screens that need no server.
public class MenuTests
{
    [Fact]
    public void IntroFadesInThenOutToTheMenuAndAKeySkipsAhead()
    {
        Open("Intro");
        Do("wait 25");
        // Engine.Show writes an image colour below full alpha as the named colour plus its alpha,
        // clamped at zero and rounded to two places, so a=0 matches any alpha under 0.005,
        // including one that has gone below zero.
        Assert.Contains("Fade: image fade black a=0\n", Do("show"));
        Do("wait 150");
        Assert.Equal("Intro", Scene);
        Do("wait 30");
        Assert.Equal("Main Menu", Scene);

        Open("Intro");
        Do("key Space", "wait 25");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void MainMenuButtonsLoadTheirScreensAfterTheFade()
    {
        foreach (var (button, scene) in new[] { ("StartGame", "Login"), ("LoginScreen", "Login"), ("HowToPlayScreen", "Tutorial"), ("Settings", "Settings"), ("LoadCredits", "Credits") })
        {
            Open("Main Menu");
            Do("click " + button, "wait 58");
            // The scene must not change until the fade has nearly finished: the fade image is
            // checked to be over 0.9 alpha just before the expected load.
            Assert.Equal("Main Menu", Scene);
            Assert.True(Find<Image>("Fade").color.a > 0.9f);
            Do("wait 2");
            Assert.Equal(scene, Scene);
        }
    }

    [Fact]
    public void MainMenuQuitOverlayShowsHidesAndQuitsAndTheCameraSlidesIn()
    {
        Open("Main Menu");
        Do("wait 1");
        float start = Find<Transform>("Main Camera").position.x;
        Do("click BringUpQuitOverlay");
        Assert.Contains("QuitGame: button", Do("show"));
        Do("click HideOverlay");
        Assert.DoesNotContain("QuitGame", Do("show"));
        Do("wait 40");
        // The camera must start left of -2.5 and end near 0; the stub's Transform.position is the
        // camera's own field, unaffected by any parent.
        Assert.True(start < -2.5f && Find<Transform>("Main Camera").position.x > -0.1f);

        Do("click BringUpQuitOverlay", "click QuitGame", "wait 1", "click YESIMSURE");
        // Engine.quit is set only by Application.Quit when no behaviour cancelled, and Engine.Load
        // never clears it.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PauseOverlayOpensClosesTopmostFirstAndLowersTheMusic()
    {
        Open("Matchmaking");
        Do("wait 2");
        AudioSource music = Find<AudioSource>("Main Camera");
        Assert.DoesNotContain("ResumeGame", Do("show"));
        Do("key Escape");
        // Pausing must cut the music to a third of full volume; the stub clamps volume to [0, 1],
        // and the comparison is to three decimal places.
        Assert.Equal(1 / 3f, music.volume, 3);
        Assert.Contains("ResumeGame", Do("show"));
        Assert.DoesNotContain("ReturnToMatchmakingButton", Do("show"));
        Do("click EnableOptions", "click MuteMusic", "click MuteSound", "wait 1");
        string screen = Do("show");
        // Engine.Show names a button's image colour only when its red, green and blue exactly
        // equal a named Color, so red here means (1, 0, 0).
        Assert.Contains("MuteMusic: button red", screen);
        Assert.Contains("MuteMusicText: \"Enabled\"", screen);
        Assert.Contains("MuteSoundText: \"Enabled\"", screen);
        Assert.False(music.isPlaying);
        Do("click MuteMusic", "click MuteSound", "wait 1");
        Assert.Contains("MuteMusic: button green", Do("show"));
        Assert.True(music.isPlaying);

        Do("click EnableHowToPlay", "key Escape");
        Assert.DoesNotContain("DisableOptions", Do("show"));
        Assert.Contains("HowToPlayText", Do("show"));
        Do("key Escape", "key Escape", "wait 1");
        Assert.DoesNotContain("ResumeGame", Do("show"));
        Assert.Equal(1f, music.volume);

        Do("click PauseGame", "click EnableQuitGame");
        Assert.Contains("QuitText: \"Are you sure you want to Quit Game?\"", Do("show"));
        Do("click DisableQuitGame", "click EnableMainMenu", "click ToMainMenu", "wait 1");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void SettingsMuteAndFullscreenToggleWithColourAndLabel()
    {
        Open("Settings");
        Do("wait 2");
        AudioSource music = Find<AudioSource>("Main Camera");
        Do("click MuteMusic", "wait 1");
        Assert.Contains("MuteMusic: button red", Do("show"));
        Assert.Contains("MuteMusicText: \"Enabled\"", Do("show"));
        Assert.False(music.isPlaying);
        Do("click MuteMusic", "click MuteSound", "wait 1");
        Assert.Contains("MuteSoundText: \"Enabled\"", Do("show"));
        Assert.False(music.isPlaying);
        Do("click MuteSound", "wait 1");
        Assert.True(music.isPlaying);

        // Screen.fullScreen is a static field that keeps its value across tests, so the expected
        // label is derived from its current state instead of assumed.
        bool fullscreen = Screen.fullScreen;
        Do("click FullscreenButton", "wait 1");
        Assert.Contains("FullscreenButtonText: \"" + (fullscreen ? "Disabled" : "Enabled"), Do("show"));
        Do("click MainMenu", "wait 60");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void CreditsGoBackToTheMenuAfterTheFade()
    {
        Open("Credits");
        Do("click MainMenu", "wait 58");
        Assert.Equal("Credits", Scene);
        Do("wait 2");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void HowToPlayArrowsMoveThroughFourSlides()
    {
        Open("Tutorial");
        Do("key LeftArrow");
        Assert.Contains("image tutorial1", Do("show"));
        Do("key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow");
        Assert.Contains("image tutorial4", Do("show"));
        Do("key LeftArrow");
        Assert.Contains("image tutorial3", Do("show"));
        Do("click MainMenu", "wait 60");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void QuitIsHeldForTheAreYouSurePromptWhichNoTakesAway()
    {
        Open("Main Menu");
        Do("wait 1", "quit");
        // Application.Quit leaves Engine.quit false only if some behaviour's OnApplicationQuit
        // called Application.CancelQuit.
        Assert.False(Engine.quit);
        Do("wait 1");
        Assert.Contains("QuitPrompt: \"Are you sure you want to quit?\"", Do("show"));
        Do("click NONONOSTOP", "wait 6");
        Assert.DoesNotContain("QuitPrompt", Do("show"));
        Do("quit", "wait 1", "click YESIMSURE");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MusicLoopsAt24SecondsResumesWhereItStoppedAndButtonsSoundUnlessMuted()
    {
        Open("Settings");
        Do("wait 600", "click MuteMusic", "wait 60");
        AudioSource music = Find<AudioSource>("Main Camera");
        Assert.False(music.isPlaying);
        Do("click MuteMusic", "wait 1");
        // At the stub's fixed 1/60 s frame time 600 frames make 10 s, so the music must resume
        // from about 10 s instead of restarting; the 0.1 s window allows six frames.
        Assert.InRange(music.time, 10f, 10.1f);
        Do("wait 845");
        Assert.InRange(music.time, 0f, 0.1f);

        Do("click MuteSound");
        // Engine.Show joins an object's parts with "; ", button first and playing audio after, so
        // the click must play from an AudioSource on the MuteSound button itself.
        Assert.Contains("MuteSound: button red; playing click", Do("show"));
        Do("wait 70", "click MuteMusic");
        Assert.DoesNotContain("playing click", Do("show"));
    }

    [Fact]
    public void AvatarTierFollowsMmrInStepsOf50Clamped()
    {
        Open("Matchmaking");
        Do("wait 1");
        foreach (var (mmr, tier) in new[] { (900, "tier1"), (1100, "tier3"), (1400, "tier6") })
        {
            // The stub's PlayerPrefs is one static dictionary, so this MMR stays set for later
            // tests in the same process.
            PlayerPrefs.SetInt("MMR", mmr);
            Find<SetAvatar>("Avatar").SetMyImage();
            Assert.Equal(tier, Find<Image>("Avatar").sprite.name);
        }
    }
}
