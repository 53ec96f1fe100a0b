// The start of the game: does the engine host's part. Registers the scenes, opens the intro, takes the
// player's input as typed commands, one a line, and prints the screen on `show`.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--server");
        Start(i >= 0 && i + 1 < args.Length ? args[i + 1] : "http://127.0.0.1:4200");
        // As in the engine, frames go on at 60 a second while the player types: the game keeps asking
        // the server, whose ping is the match's heartbeat. A command plays between two frames.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string read; (read = Console.ReadLine()) != null;) lines.Add(read);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!Engine.quit && !lines.IsCompleted)
        {
            if (lines.TryTake(out string line, 1000 / 60)) Console.Write(Do(line));
            else Engine.Frame();
        }
    }

    public static void Start(string server)
    {
        Scenes.server = server.TrimEnd('/');
        Scenes.Register();
        Engine.quit = false;
        Engine.Load("Intro");
    }

    // Plays one command and returns what it prints.
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : string.Empty;
        bool known = Enum.TryParse(name, true, out KeyCode key);
        switch (words.Length > 0 ? words[0] : string.Empty)
        {
            case "click":
                string said = "no button " + name + "\n";
                Engine.Frame(() =>
                {
                    Button button = Shown(name)?.GetComponent<Button>();
                    if (button == null) return;
                    said = string.Empty;
                    foreach (IPointerEnterHandler handler in button.gameObject.GetComponents<IPointerEnterHandler>())
                    {
                        handler.OnPointerEnter(new PointerEventData());
                    }
                    button.onClick.Invoke();
                });
                return said;
            case "type":
                InputField field = Shown(name)?.GetComponent<InputField>();
                if (field == null) return "no field " + name + "\n";
                field.text = words.Length > 2 ? words[2] : string.Empty;
                return string.Empty;
            case "key":
                if (!known) break;
                bool held = Input.GetKey(key);
                Input.Press(key);
                Engine.Frame();
                if (!held) Input.Release(key);
                return string.Empty;
            case "hold":
                if (!known) break;
                Input.Press(key);
                return string.Empty;
            case "release":
                if (!known) break;
                Input.Release(key);
                return string.Empty;
            case "mouse":
                if (words.Length < 3 || !float.TryParse(name, CultureInfo.InvariantCulture, out float x) || !float.TryParse(words[2], CultureInfo.InvariantCulture, out float y)) break;
                Input.mousePosition = new Vector3(x, y, 0);
                return string.Empty;
            case "wait":
                if (!int.TryParse(name, out int frames)) break;
                for (int n = frames; n > 0 && !Engine.quit; n--) Engine.Frame();
                return string.Empty;
            case "show":
                return Engine.Show();
            case "quit":
                Application.Quit();
                return string.Empty;
        }
        return "commands: click NAME, type NAME TEXT, key KEY, hold KEY, release KEY, mouse X Y, wait N, show, quit\n";
    }

    // An active object of that name that no disabled canvas hides.
    static GameObject Shown(string name)
    {
        GameObject go = GameObject.Find(name);
        for (Transform t = go?.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<Canvas>()?.enabled == false) return null;
        }
        return go;
    }
}
