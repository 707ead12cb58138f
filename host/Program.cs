// The start: the engine's part, done by a console program. It loads scene 0, then reads commands
// from standard input and echoes each before it runs; README lists them.
using System;
using System.Globalization;
using System.Linq;
using FarseerPhysics.Dynamics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Register ignores repeat calls; build index 0 is the Menu scene, so the program starts
        // there.
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are neither echoed nor run.
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Script methods run through reflection, which wraps their exceptions, so the
                // inner one carries the script's own message; the loop goes on with the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>One command, as typed.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Looked up for every command; outside a world no object has the Player tag, so hit, leave
        // and trigger fail there and print an error.
        GameObject ball = GameObject.FindGameObjectWithTag("Player");
        switch (words[0])
        {
            case "frames":
                EngineLoop.RunFrames(int.Parse(words[1]));
                break;
            case "tilt":
                // The invariant culture makes "0.5" parse the same under any locale; only x is
                // set, and y is 0.
                Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0);
                break;
            case "send":
                // An optional fourth word is passed as a string argument, otherwise null.
                Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
                break;
            case "hit":
                Console.WriteLine(ball.name + " touches " + Tagged(words[1]).name);
                // Both bodies' collision handlers run, the ball's first.
                FSWorldComponent.PhysicsWorld.ReportContact(Body(ball), Body(Tagged(words[1])));
                break;
            case "leave":
                FSWorldComponent.PhysicsWorld.EndContact(Body(ball), Body(Tagged(words[1])));
                break;
            case "trigger":
                // Picks the first object with this tag whose collider exists and is enabled, so a
                // collected coin with a disabled collider is skipped.
                Collider collider = GameObject.FindGameObjectsWithTag(words[1]).Select(go => go.GetComponent<Collider>()).FirstOrDefault(c => c && c.enabled)
                    ?? throw new ArgumentException("no enabled collider tagged " + words[1]);
                Console.WriteLine(ball.name + " collects " + collider.name);
                // Child 0 of the ball is the coin trigger that Scenes makes.
                ball.transform.GetChild(0).gameObject.SendMessage("OnTriggerEnter", collider);
                break;
            case "text":
                Console.WriteLine(words[1] + ": " + Find(words[1]).GetComponent<Text>().text);
                break;
            case "pref":
                // A key that was never saved prints 0.
                Console.WriteLine(words[1] + " = " + PlayerPrefs.GetInt(words[1]));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    private static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    private static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag) ?? throw new ArgumentException("no active object tagged " + tag);

    private static Body Body(GameObject go) => go.GetComponent<FSBodyComponent>().PhysicsBody;
}
