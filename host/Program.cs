// The host: does Unity's part for the game's scripts. It builds the named scene, lets its installers bind and inject,
// then runs the frame loop and hands the player's input (lines on standard input) to the game.
//   click <object path>   the player clicks that object
//   key <key>             the player presses a key (a UnityEngine.KeyCode name)
//   wait <seconds>        frames run for that much game time
//   quit                  the application quits
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var scene = args.Length > 0 ? args[0] : "Effects";
            Debug.Logged += Console.WriteLine;
            Scenes.RegisterAll();
            SceneManager.LoadScene(scene);
            PlayerLoop.Step();
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Perform(line.Trim());
            }
            Scenes.Quit();
            return 0;
        }

        /// <summary>Carries out one input line, then runs the frame it falls in.</summary>
        public static void Perform(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            var arg = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "wait":
                    PlayerLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    return;
                case "click":
                    var target = GameObject.Find(arg);
                    if (target == null)
                    {
                        Console.WriteLine("no object " + arg);
                        return;
                    }
                    Input.Press(KeyCode.Mouse0);
                    Scenes.Click(target);
                    break;
                case "key":
                    Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    break;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    Console.WriteLine("unknown input: " + line);
                    return;
            }
            PlayerLoop.Step();
        }
    }
}
