// The start: a console host doing the engine's part. It builds the scenes that the game loads, runs
// the lines of standard input and prints what a player would see and hear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

Console.Write(Host.Begin());
string line;
// Reading stops at the end of input or once a script has called Application.Quit; each line's
// report is printed before the next line is read.
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.Write(Host.Run(line));
}

public static class Host
{
    /// <summary>
    /// The scene whose objects are built now; Run compares it with Application.loadedLevelName to
    /// notice a LoadLevel call made by a script.
    /// </summary>
    public static string scene;

    // Fresh saved progress and settings, then the main menu.
    public static string Begin()
    {
        // The engine's state is static and outlives a run, so saved progress, volume, axes and the
        // quit flag are reset before the menu is built.
        PlayerPrefs.DeleteAll();
        AudioListener.volume = 1;
        CrossPlatformInputManager.axes.Clear();
        Application.quitRequested = false;
        Load("0Main");
        return Show();
    }

    public static string Run(string line)
    {
        // What is printed after a line is what that line made happen.
        AudioSource.played.Clear();
        // Triggers pile up in each Animator, so they are cleared to print only this line's.
        All<Animator>().ToList().ForEach(a => a.triggers.Clear());
        Ads.shown = 0;
        Application.openedURL = null;

        string[] words = line.Split(' ');
        // Only "frames N" runs N frames and "key" runs one; every other line runs none, so a click
        // is not followed by an Update.
        int count = words[0] == "frames" ? int.Parse(words[1]) : 0;
        if (words[0] == "axis")
        {
            // The axis name may hold spaces: "axis Mouse X 1" sets "Mouse X" to 1, with the last
            // word as the value.
            CrossPlatformInputManager.axes[string.Join(" ", words[1..^1])] = float.Parse(words[^1]);
        }
        else if (words[0] == "sprint")
        {
            // The line needs a level scene, as First requires an active Player.
            All<Player>().First().sprinting = words[1] == "on";
        }
        else if (words[0] == "coin")
        {
            // The physics' part: the player touches the next enabled coin.
            GameObject coin = GameObject.sceneObjects.Find(o => o.activeSelf && o.tag == "Collect");
            // The coin goes in as the Collider argument; with no enabled coin left, nothing
            // happens.
            if (coin != null) GameObject.Find("Player").SendMessage("OnTriggerEnter", coin.GetComponent<Collider>());
        }
        else if (words[0] == "key")
        {
            // One frame with the key pressed.
            Input.keyDown = Enum.Parse<KeyCode>(words[1]);
            // The key is cleared after the first frame, so GetKeyDown is true for just that frame.
            count = 1;
        }
        else if (count == 0 && GameObject.Find(line)?.GetComponent<Button>()?.interactable != false)
        {
            // A click or an animation event; a button that is not interactable takes no click.
            Send(words[0], words.Length > 1 ? int.Parse(words[1]) : null);
        }
        for (int i = 0; i < count; i++)
        {
            // Every Update runs before any LateUpdate, so the camera places itself after the
            // player has moved in the same frame.
            Send("Update");
            Send("LateUpdate");
            Input.keyDown = KeyCode.None;
        }
        // A scene changes only here, after all of the line's frames, so frames left after a
        // LoadLevel call still run the old scene's objects.
        if (Application.loadedLevelName != scene)
        {
            Load(Application.loadedLevelName);
        }
        return Show();
    }

    private static void Send(string method, object value = null)
    {
        // The list is copied so that objects built while a message runs do not break the loop.
        foreach (GameObject o in GameObject.sceneObjects.Where(o => o.activeSelf).ToList())
        {
            o.SendMessage(method, value);
        }
    }

    /// <summary>
    /// The first component of type T on each active object; objects without one are skipped.
    /// </summary>
    private static IEnumerable<T> All<T>() where T : Component =>
        GameObject.sceneObjects.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).Where(c => c != null);

    // The scene's objects, as the scene would hold them, then Start on its scripts.
    private static void Load(string name)
    {
        // Setting both names makes the check in Run pass until a script loads another scene.
        GameObject.sceneObjects.Clear();
        Application.loadedLevelName = scene = name;
        if (name == "0Main")
        {
            Sounding("Main").AddComponent<Main>().soundX = Inactive("SoundX");
            new GameObject("Ads").AddComponent<Ads>();
        }
        else if (name == "1Levels")
        {
            Levels levels = Sounding("Levels").AddComponent<Levels>();
            levels.border = new GameObject("Border").AddComponent<RectTransform>();
            levels.areas = new[] { new GameObject("Area 0"), Inactive("Area 1") };
            levels.levelButtons = Twelve(i => new GameObject("GoLevel " + i).AddComponent<Button>());
            levels.levelTexts = Twelve(i => Inactive("Text " + i));
            levels.locks = Twelve(i => Inactive("Lock " + i));
        }
        else
        {
            GameObject manager = new GameObject("Manager");
            GameManager game = manager.AddComponent<GameManager>();
            // Sixteen coins, Coin 1 to Coin 16, all inactive until the game enables some.
            manager.AddComponent<GamePositions>().coins = Enumerable.Range(1, 16).Select(Coin).ToList();
            GameObject body = Sounding("Player");
            body.AddComponent<CharacterController>();
            body.AddComponent<Animator>();
            game.player = body.AddComponent<Player>();
            game.player.moveSpeed = 6;
            game.player.attackSound = new AudioClip { name = "attack" };
            game.player.dieSound = new AudioClip { name = "die" };
            game.player.attack = body.AddComponent<SphereCollider>();
            game.player.attack.enabled = false;
            GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.AddComponent<TPCamera>().target = body.transform;
        }
        // Start is sent only after every object exists, so each script can find the others it
        // uses.
        Send("Start");
    }

    private static T[] Twelve<T>(Func<int, T> make) => Enumerable.Range(1, 12).Select(make).ToArray();

    private static GameObject Sounding(string name)
    {
        GameObject o = new GameObject(name);
        o.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
        return o;
    }

    private static GameObject Inactive(string name)
    {
        GameObject o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    private static GameObject Coin(int i)
    {
        GameObject coin = Inactive("Coin " + i);
        coin.tag = "Collect";
        coin.AddComponent<SphereCollider>();
        return coin;
    }

    private static string Show()
    {
        // Every object gets a Transform when it is made, so this lists each active object by name.
        string seen = scene + ": " + string.Join(", ", All<Transform>().Select(t => t.gameObject.name)) + "\n";
        if (AudioSource.played.Count > 0) seen += "sounds: " + string.Join(", ", AudioSource.played.Select(c => c.name)) + "\n";
        foreach (Player player in All<Player>())
        {
            Transform t = player.transform;
            Animator animator = player.GetComponent<Animator>();
            // Heading is the yaw of forward in degrees: forward (1, 0, 0) gives Atan2(1, 0) = 90,
            // and (0, 0, 1) gives 0; a Speed never set prints 0.
            seen += $"player at {t.position} heading {(int)Math.Round(Math.Atan2(t.forward.x, t.forward.z) * 180 / Math.PI)}, Speed {animator.floats.GetValueOrDefault("Speed")}"
                + (player.enabled ? "" : ", stopped") + " " + string.Join(", ", animator.triggers) + "\n";
        }
        if (Ads.shown > 0) seen += "ad shown\n";
        if (Application.openedURL != null) seen += "opened " + Application.openedURL + "\n";
        if (Application.quitRequested) seen += "quit\n";
        return seen;
    }
}
