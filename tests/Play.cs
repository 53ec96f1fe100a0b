using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as the README's start does: the example's scenes, typed commands and the frame loop,
// against the server stand-in on a free loopback port. The opponent is played by plain HTTP calls.
public static class Play
{
    public static readonly string server;
    static readonly HttpClient http = new HttpClient();
    static int accounts;

    static Play()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HexakisServer.Server.Start(port);
        server = "http://127.0.0.1:" + port;
    }

    // Starts the game afresh: nothing stored, no key held, then the named scene.
    public static void Open(string scene)
    {
        PlayerPrefs.DeleteAll();
        foreach (KeyCode key in System.Enum.GetValues<KeyCode>()) Input.Release(key);
        Program.Start(server);
        if (scene != "Intro") Engine.Load(scene);
    }

    public static string Do(params string[] commands)
    {
        return string.Concat(commands.Select(Program.Do));
    }

    // Plays the commands and returns what the server stand-in logged meanwhile: each request's address
    // and answer.
    public static string Logged(params string[] commands)
    {
        var log = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            Do(commands);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return log.ToString();
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }
    public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    public static JsonElement Call(string path)
    {
        return JsonDocument.Parse(http.GetStringAsync(server + "/WizPok/" + path).Result).RootElement;
    }

    public static string NewName() { return "player" + (1000 + ++accounts); }

    // An account made and logged in over HTTP; returns "Session=..&Token=..".
    public static string Opponent(string name)
    {
        Call("account/create?Username=" + name + "&Password=password1");
        JsonElement data = Call("account/login?Username=" + name + "&Password=password1").GetProperty("Data");
        return "Session=" + data.GetProperty("Session").GetString() + "&Token=" + data.GetProperty("Token").GetString();
    }

    // Logs a new account in through the Login scene; ends in Matchmaking.
    public static string LogIn()
    {
        string name = NewName();
        Call("account/create?Username=" + name + "&Password=password1");
        Open("Login");
        Do("type Username " + name, "type Password password1", "click Login", "wait 1");
        return name;
    }

    // Logs in, finds a match against an opponent played over HTTP and deals; returns the opponent's
    // session with the game's id.
    public static string Match()
    {
        LogIn();
        string opponent = Opponent(NewName());
        Call("match/queue?" + opponent);
        Do("click StartMatchmaking", "wait 162");
        Assert.Equal("Minigame", Scene);
        Call("match/search?" + opponent);
        Do("wait 1");
        return opponent + "&GameId=" + PlayerPrefs.GetString("GameID");
    }

    public static string Mine { get { return "Session=" + PlayerPrefs.GetString("Session") + "&Token=" + PlayerPrefs.GetString("Token"); } }
}
