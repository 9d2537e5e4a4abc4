// The host: does Unity's part for the game's scripts. It builds the named scene, lets its installers bind and inject,
// then runs the frame loop and hands the player's input (lines on standard input) to the game.
//   click <object path>   the player clicks that object
//   key <key>[+<key>...]  the player presses keys together (UnityEngine.KeyCode names)
//   press <object path>   the player presses the mouse on that object and holds it
//   drag <x> <y> <z>      the held mouse moves over that point of the world; the pressed object is dragged
//   release               the held mouse is let go over the pressed object
//   set <object path> <v> the player drags that slider to v, or types v into that input field
//   wait <seconds>        frames run, in real time, for that much game time; each second of it prints the objects that moved,
//                         turned, appeared (+), were deactivated or destroyed (-)
//   dump                  prints every object: path, position, rotation
//   url <launch url>      the platform hands the game a launch URL
//   quit                  the application quits
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var scene = args.Length > 0 ? args[0] : "Effects";
            _realTime = true;
            Debug.Logged += Console.WriteLine;
            Scenes.RegisterAll();
            LaunchUrl.InstallSettings();
            SceneManager.LoadScene(scene);
            PlayerLoop.Step();
            Report(false, true);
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
                    int frames = Mathf.Max(1, Mathf.RoundToInt(float.Parse(arg, CultureInfo.InvariantCulture) / Time.fixedFrameTime));
                    // When the host runs, frames run in real time, as in the engine, so that downloads and server
                    // calls have time to answer; a test's waits run at once.
                    var clock = System.Diagnostics.Stopwatch.StartNew();
                    for (int i = 0; i < frames; i++)
                    {
                        PlayerLoop.Step();
                        var ahead = (i + 1) * Time.fixedFrameTime * 1000f - clock.ElapsedMilliseconds;
                        if (_realTime && ahead > 0) System.Threading.Thread.Sleep((int)ahead);
                        if (Time.frameCount % Mathf.RoundToInt(1f / Time.fixedFrameTime) == 0) Report(false, false);
                    }
                    return;
                case "dump":
                    Report(true, false);
                    return;
                case "click":
                    var target = GameObject.Find(arg);
                    if (target == null)
                    {
                        Console.WriteLine("no object " + arg);
                        return;
                    }
                    // A UI object takes the click when the button is released; others on the press.
                    if (!Scenes.PointerClick(target))
                    {
                        Input.Press(KeyCode.Mouse0);
                        Scenes.Click(target);
                    }
                    break;
                case "press":
                    _pressed = GameObject.Find(arg);
                    if (_pressed == null)
                    {
                        Console.WriteLine("no object " + arg);
                        return;
                    }
                    Input.mousePosition = ScreenPoint(_pressed.transform.position);
                    Input.Hold(KeyCode.Mouse0);
                    _pressed.SendMessage("OnMouseDown");
                    break;
                case "drag":
                    var p = arg.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    Input.mousePosition = ScreenPoint(new Vector3(p[0], p[1], p[2]));
                    if (_pressed != null) _pressed.SendMessage("OnMouseDrag");
                    break;
                case "release":
                    Input.Release(KeyCode.Mouse0);
                    if (_pressed != null) _pressed.SendMessage("OnMouseUp");
                    _pressed = null;
                    break;
                case "key":
                    foreach (var key in arg.Split('+')) Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
                    break;
                case "set":
                    var setArgs = arg.Split(new[] { ' ' }, 2);
                    var control = GameObject.Find(setArgs[0]);
                    if (control == null)
                    {
                        Console.WriteLine("no object " + setArgs[0]);
                        return;
                    }
                    Scenes.Set(control, setArgs.Length > 1 ? setArgs[1] : "");
                    break;
                case "url":
                    LaunchUrl.Open(arg);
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

        private static GameObject _pressed;
        private static bool _realTime;

        /// <summary>Where the main camera shows the point on the screen.</summary>
        private static Vector3 ScreenPoint(Vector3 world)
        {
            var camera = Camera.main;
            var local = Quaternion.Inverse(camera.transform.rotation) * (world - camera.transform.position);
            float tan = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((local.x / local.z / (tan * Screen.width / Screen.height) + 1f) * Screen.width / 2f,
                (local.y / local.z / tan + 1f) * Screen.height / 2f, 0f);
        }

        private static Dictionary<GameObject, KeyValuePair<string, string>> _seen = new Dictionary<GameObject, KeyValuePair<string, string>>();

        /// <summary>Prints every object (all) or those changed since the last report; silent only records them.</summary>
        private static void Report(bool all, bool silent)
        {
            var now = PlayerLoop.AllGameObjects().ToDictionary(go => go, go => new KeyValuePair<string, string>(Path(go.transform),
                "pos " + go.transform.position + " rot " + go.transform.eulerAngles + (go.activeInHierarchy ? "" : " inactive") + Scenes.State(go)));
            var lines = new List<string>();
            foreach (var p in now)
            {
                bool known = _seen.TryGetValue(p.Key, out var was);
                if (all || !known || was.Value != p.Value.Value) lines.Add((known || all ? "  " : "+ ") + p.Value.Key + " " + p.Value.Value);
            }
            lines.AddRange(_seen.Where(p => !now.ContainsKey(p.Key)).Select(p => "- " + p.Value.Key + " destroyed"));
            _seen = now;
            if (silent || lines.Count == 0) return;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:F1}s]", Time.time));
            foreach (var line in lines) Console.WriteLine(line);
        }

        private static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }
    }
}
