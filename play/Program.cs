/*
 * Drives the game headless from lines read on standard input. The static constructor maps each
 * scene name to a builder. Main loads the menu, then dispatches click, axis, key and run commands
 * until input ends or a script quits. Each builder assembles by hand the objects, tags and script
 * fields its scene needs. Run plays frames through Engine.Frame and reports the active scene, then
 * every active Text and AudioSource pitch. A requested scene is built only at the end of a frame,
 * so a load or a click takes effect after the next frame is played.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The start: does the engine's part, building the scenes, playing frames and taking typed input.
public static class Program
{
    static Program()
    {
        SceneManager.builders["mainMenu"] = () => new GameObject("menu").AddComponent<mainMenuHandler>();
        SceneManager.builders["singlePlayer"] = SinglePlayer;
        SceneManager.builders["Track"] = Track;
    }

    public static void Main()
    {
        Load("mainMenu");
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces are dropped, so a blank line yields no words and is skipped; a
            // command that is not recognised falls through the switch silently.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "click":
                    Click(words[1]);
                    break;
                case "axis":
                    // Parsed with the invariant culture so "0.5" reads the same on every locale;
                    // the value stays set across runs and scene loads until it is overwritten.
                    Input.axes[words[1]] = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "key":
                    // A key counts as held for every frame of the next run only, because Run
                    // clears the set afterwards.
                    Input.keys.Add(words[1]);
                    break;
                case "run":
                    Console.Write(Run(int.Parse(words[1])));
                    break;
            }
        }
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // LoadScene only records the pending name, and this frame builds the scene at its end. So
        // the scene's objects exist on return, but their Start runs on the next frame.
        Engine.Frame();
    }

    // As a UI button does: calls the public method on the scene's script that has it.
    public static void Click(string method)
    {
        // Scans active objects in creation order and takes the first script whose type has a
        // public method by that name, inherited ones included.
        MonoBehaviour script = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(s => s.GetType().GetMethod(method) != null);
        if (script == null)
        {
            Console.WriteLine("no script has " + method);
            return;
        }
        // Invoked with no arguments, so only parameterless methods can be clicked.
        script.GetType().GetMethod(method).Invoke(script, null);
    }

    public static string Run(int frames)
    {
        // Ends early once a script has set Application.quit.
        for (int i = 0; i < frames && !Application.quit; i++)
        {
            Engine.Frame();
        }
        Input.keys.Clear();
        // Example: the single-player race shows the header line singlePlayer, then lines such as "
        // Lap: Lap:1" and "  Player pitch: 1.00", with the pitch formatted to two decimals.
        string shown = SceneManager.GetActiveScene().name + "\n";
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            shown += "  " + text.gameObject.name + ": " + text.text + "\n";
        }
        foreach (AudioSource sound in Object.FindObjectsOfType<AudioSource>())
        {
            shown += "  " + sound.gameObject.name + " pitch: " + sound.pitch.ToString("f2", CultureInfo.InvariantCulture) + "\n";
        }
        return shown;
    }

    static void SinglePlayer()
    {
        // The win label starts inactive, so Run leaves it out until the GUI script activates it.
        GameObject youWon = Label("youWon", "You won").gameObject;
        youWon.SetActive(false);
        new GameObject("gui") { tag = "GuiHandler" }.AddComponent<GuiHandlerScript>().youWonText = youWon;
        // The trigger is 120 wide and 4 deep, so at z 20 it covers x -60 to 60 and z 18 to 22;
        // Touch tests only the other object's position against it.
        FinishLine(20f);
        // An empty input ID names the lap label plain Lap and the camera plain camera.
        CarController car = Car<CarController>("Player", "", 0f);
        car.gameObject.AddComponent<timer>().timerText = Label("timer", "0:0.0");
        audioController audio = car.gameObject.AddComponent<audioController>();
        audio.engineSound = car.gameObject.AddComponent<AudioSource>();
        audio.cc = car;
    }

    static void Track()
    {
        guiHandlerMultiplayer gui = new GameObject("gui") { tag = "guiMp" }.AddComponent<guiHandlerMultiplayer>();
        gui.youWonText = Label("youWon", "");
        gui.youWonObject = gui.youWonText.gameObject;
        gui.youWonObject.SetActive(false);
        FinishLine(20f);
        foreach (string id in new[] { "1", "2" })
        {
            // car1 starts at x -3 with ID 1 and car2 at x 3 with ID 2, giving labels Lap1 and
            // Lap2.
            carMultiplayer car = Car<carMultiplayer>("car" + id, id, id == "1" ? -3f : 3f);
            audioControllerMp audio = car.gameObject.AddComponent<audioControllerMp>();
            audio.engineSound = car.gameObject.AddComponent<AudioSource>();
            audio.cc = car;
        }
    }

    public static void FinishLine(float z)
    {
        BoxCollider line = new GameObject("finishLine").AddComponent<BoxCollider>();
        line.transform.position = new Vector3(0f, 0f, z);
        line.size = new Vector3(120f, 10f, 4f);
        line.isTrigger = true;
    }

    // Builds a car for any of the car scripts, setting the fields its inspector would.
    public static T Car<T>(string tag, string inputID, float x) where T : MonoBehaviour, new()
    {
        GameObject car = new GameObject(tag) { tag = tag };
        car.transform.position = new Vector3(x, 0f, 0f);
        // The finish trigger detects this root collider, using the root's position.
        car.AddComponent<BoxCollider>();
        T script = car.AddComponent<T>();
        // The sphere, a child at the root's origin, carries the only Rigidbody, so physics moves
        // the sphere rather than the root.
        Rigidbody sphere = Part("sphere", car, 0f, 0f).gameObject.AddComponent<Rigidbody>();
        sphere.mass = 50f;
        Dictionary<string, object> fields = new Dictionary<string, object>
        {
            ["inputID"] = inputID,
            ["theRB"] = sphere,
            ["groundRayPoint"] = Part("groundRayPoint", car, 0.2f, 0f),
            ["leftFrontWheel"] = Part("leftFrontWheel", car, 0f, 1f),
            ["rightFrontWheel"] = Part("rightFrontWheel", car, 0f, 1f),
            ["dustTrail"] = new[] { Part("dust", car, 0f, -1f).gameObject.AddComponent<ParticleSystem>() },
            ["Lap"] = Label("Lap" + inputID, "Lap:0"),
        };
        foreach (KeyValuePair<string, object> field in fields)
        {
            // GetField sees public fields only. A name the script lacks is skipped, so one table
            // serves every car script, while a value of the wrong type would make SetValue throw.
            typeof(T).GetField(field.Key)?.SetValue(script, field.Value);
        }
        // Each car gets its own camera object, pointed at the car's root.
        new GameObject("camera" + inputID).AddComponent<followPlayer>().player = car;
        return script;
    }

    static Transform Part(string name, GameObject car, float y, float z)
    {
        Transform part = new GameObject(name).transform;
        part.parent = car.transform;
        part.localPosition = new Vector3(0f, y, z);
        return part;
    }

    static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
