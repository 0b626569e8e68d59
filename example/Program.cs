/*
 * Runs the game from text. Main registers the scenes, loads scene 0 (Boot, the first one
 * registered) and steps two frames, then reads commands until input ends or a quit is requested.
 * Run dispatches on the first word. The press and negative commands step one frame after the
 * input; run advances a given number of frames. Click, drag and select act on an active object
 * found by name, and look prints where the main game objects are.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host: registers the scenes, loads the first one and runs frames at a fixed step, taking one
/// command a line from standard input. The log and every text the UI shows go to standard output.
/// </summary>
public static class Program
{
    public static void Main()
    {
        EngineHost.Output = Console.Out;
        // Each frame advances 0.02, so "run 50" covers one second.
        EngineHost.FrameTime = 0.02f;
        GameScenes.Register();
        SceneManager.LoadScene(0);
        EngineHost.Step(2);

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Empty or blank lines give no words and are skipped without a message.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && !Run(words))
                Console.WriteLine("Unknown command: " + line);
        }
    }

    private static bool Run(string[] words)
    {
        var argument = words.Length > 1 ? words[1] : "";
        var needsTarget = words[0] == "click" || words[0] == "drag" || words[0] == "select";
        // GameObject.Find only finds active objects, so a button on a hidden panel reports "No
        // active object named". Returning true keeps "Unknown command" from following.
        var target = needsTarget ? GameObject.Find(argument) : null;
        if (needsTarget && !target)
        {
            Console.WriteLine("No active object named " + argument);
            return true;
        }
        // A third word is parsed with the invariant culture, so "drag SFXSlider 0.5" needs a dot
        // as its decimal mark.
        var number = words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0f;
        switch (words[0])
        {
            case "press":
                EngineHost.Press(argument);
                // UISubmit is submitted as well as pressed, before the frame step.
                if (argument == "UISubmit")
                    EngineHost.Submit();
                EngineHost.Step();
                return true;
            case "negative":
                EngineHost.PressNegative(argument);
                EngineHost.Step();
                return true;
            case "hold":
                // Unlike press and negative, hold takes no frame step here.
                EngineHost.Hold(argument, number);
                return true;
            case "click":
                EngineHost.Click(target);
                return true;
            case "drag":
                target.GetComponent<Slider>().value = number;
                return true;
            case "select":
                EventSystem.current.SetSelectedGameObject(target);
                return true;
            case "run":
                EngineHost.Step(int.Parse(argument, CultureInfo.InvariantCulture));
                return true;
            case "look":
                // The Unity null check below skips missing entries, such as FindObjectOfType
                // finding no nest.
                foreach (var thing in new Component[] { PlayerController.Instance, Object.FindObjectOfType<Feed>(), Object.FindObjectOfType<OceanWave>() }
                             .Concat(Object.FindObjectsOfType<InteractableObject>()).Concat(Object.FindObjectsOfType<Obstacle>()))
                {
                    if (thing)
                        Console.WriteLine($"{thing.name} at {thing.transform.position}");
                }
                return true;
            case "quit":
                Application.Quit();
                return true;
            // Returning false makes Main print "Unknown command".
            default:
                return false;
        }
    }
}
