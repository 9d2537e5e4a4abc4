/*
 * Runs the whole program through its host against a local server from Frames.Serve and judges what
 * happened by counting log lines. The constructor resets the shared player loop, log, prefs,
 * launch URL, next activity and session variables. It then writes client settings aimed at that
 * server, loads the Activity scene and waits until Booster starts. Dispose stops the server, puts
 * the statics back and deletes the per-test folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Scene loads and launch URLs in the host's activity scene, started as the program starts (Initial, then the
    /// engine's Booster in the menu flow), against the stand-in server on a free loopback port.</summary>
    public class SceneLoadTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, so no two tests share player or server files; Dispose deletes
        /// the whole tree.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "scene-load-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor redirects persistentDataPath, so Dispose can put the
        /// original back.
        /// </summary>
        private readonly string _playerData = Application.persistentDataPath;
        private readonly StandIn.StandInServer _server;

        public SceneLoadTests()
        {
            PlayerLoop.Reset();
            Debug.Lines.Clear();
            Application.persistentDataPath = Path.Combine(_data, "player");
            PlayerPrefs.DeleteAll();
            Application.absoluteURL = "";
            Persistent.NextActivity = "Initial";
            Persistent.SessionVariables.Clear();
            Frames.CopyFolder(Path.Combine(AppContext.BaseDirectory, "data"), Path.Combine(_data, "server"));
            _server = Frames.Serve(Path.Combine(_data, "server"));
            // Engine calls and the single media server both point at the local server's address,
            // so everything the program fetches comes from the copied data.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "client_settings.json"),
                "{ \"EngineAddress\": \"" + _server.Address + "\", \"HeartbeatInterval\": \"30\", \"ProductFeature\": \"English\", " +
                "\"MediaServers\": [ { \"Priority\": 1, \"Urls\": [ \"http://" + _server.Address + "/media\" ] } ] }");
            Scenes.RegisterAll();
            SceneManager.LoadScene("Activity");
            // Every test starts from this point in the menu flow; the second argument gives the
            // wait a limit of 30.
            Frames.RunUntil(() => Logged("Starting activity Booster") > 0, 30);
        }

        public void Dispose()
        {
            _server.Dispose();
            Application.persistentDataPath = _playerData;
            Application.absoluteURL = "";
            Persistent.NextActivity = "Initial";
            Persistent.DataSet = Persistent.TimesThrough = 0;
            Persistent.ActivitySpecific = new Dictionary<string, string>();
            Directory.Delete(_data, true);
        }

        private static int Logged(string text)
        {
            // Counts by substring, so one line can match several texts; the list is locked while
            // it is read.
            lock (Debug.Lines) return Debug.Lines.Count(l => l.Contains(text));
        }

        [Fact]
        public void ALaunchUrlIsParsedOnceAndLoadsItsActivityOnce()
        {
            Program.Perform("url http://launch.example/start?activity=Nowhere&dataset=2");
            // Nowhere has no media on the local server, so its load stops at this line; counting
            // afterwards shows the URL was parsed and loaded exactly once.
            Frames.RunUntil(() => Logged("Finding the activity's media failed") > 0);
            Assert.Equal(1, Logged("Parsing url"));
            Assert.Equal(1, Logged("Loading activity Nowhere (2)"));
        }

        [Fact]
        public void ASignOnUrlLoadsInitialOnceWhichGoesOnToTheEnginesNextActivity()
        {
            Program.Perform("url http://portal.example/sso/dispatch?realm=school&responsedetails=abc&role=Student&signature=U0lH");
            Frames.RunUntil(() => Logged("Loading activity Avatar") > 0);
            Assert.Equal(1, Logged("Loading activity Initial"));
            // A fresh StaticSingleSignOn still reads abc, so the URL's responsedetails value is
            // held outside any one instance.
            Assert.Equal("abc", new StaticSingleSignOn().Token);
        }

        [Fact]
        public void ThePauseScreensExitReachesTheNextSceneWithoutExceptions()
        {
            Program.Perform("click NavBar_Background/NavBar_Pause");
            Program.Perform("click PauseScreen/PauseScreen_exit_icon");
            Frames.RunUntil(() => SceneManager.GetActiveScene().name == "AvatarCustomization");
            // Ten more seconds of frames after the scene change let errors raised later in the new
            // scene reach the log before it is checked.
            PlayerLoop.Run(10f);
            Assert.Equal(0, Logged("Exception"));
        }
    }
}
