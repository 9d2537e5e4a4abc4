/*
 * Runs the Activity scene's start against a local HTTP server from Frames.Serve and checks media
 * caching, a missing asset bundle and the error screen. The constructor gives each test its own
 * temp folder holding a copy of the shipped data, served as the server. It also makes a player
 * folder whose client settings and hosts file point the engine and media at that server. Tests
 * load the scene and pump frames until a log line or object appears. Dispose stops the server,
 * restores persistentDataPath and the static Persistent values, and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Lanvania.Interface.Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The activity scene's start as the host runs it: media cached when its scene goes, a missing asset bundle,
    /// and the error screen when the server cannot be reached.</summary>
    public class MediaCacheAndErrorTests : IDisposable
    {
        private const string Png = "c5af1d0eb19ee8b9d16078c7a855efe5.png";
        /// <summary>
        /// A new Guid per instance, and xUnit builds one instance per test, so tests never share
        /// files.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "cache-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string _playerData = Application.persistentDataPath;
        private readonly StandIn.StandInServer _server;

        public MediaCacheAndErrorTests()
        {
            PlayerLoop.Reset();
            // Debug.Lines is shared, so it is cleared and searched only under its own lock.
            lock (Debug.Lines) Debug.Lines.Clear();
            Application.persistentDataPath = Path.Combine(_data, "player");
            PlayerPrefs.DeleteAll();
            Persistent.NextActivity = "Initial";
            Frames.CopyFolder(Path.Combine(AppContext.BaseDirectory, "data"), Path.Combine(_data, "server"));
            _server = Frames.Serve(Path.Combine(_data, "server"));
            // The engine and the single media server, priority 1, both point at the local server.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "client_settings.json"),
                "{ \"EngineAddress\": \"" + _server.Address + "\", \"HeartbeatInterval\": \"30\", \"ProductFeature\": \"English\", " +
                "\"MediaServers\": [ { \"Priority\": 1, \"Urls\": [ \"http://" + _server.Address + "/media\" ] } ] }");
            // Maps a media host name to the local server, so requests for that name reach it too.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "hosts.json"), "{ \"umedia.contoso.example\": \"" + _server.Address + "\" }");
            Scenes.RegisterAll();
        }

        public void Dispose()
        {
            _server.Dispose();
            Application.persistentDataPath = _playerData;
            Persistent.NextActivity = "Initial";
            Persistent.DataSet = 0;
            Directory.Delete(_data, true);
        }

        private static bool Logged(string text)
        {
            lock (Debug.Lines) return Debug.Lines.Any(l => l.Contains(text));
        }

        private static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<TextMesh>().text;
        }

        [Fact]
        public void MediaIsCachedWhenItsSceneGoesAndTheNextStartReadsItFromThere()
        {
            SceneManager.LoadScene("Activity");
            Frames.RunUntil(() => Logged("Loading activity Booster"), 30);
            // The server no longer has the graphic: the Booster start must find it in Media/.
            File.Delete(Path.Combine(_data, "server", "media", "c5", Png));
            Frames.RunUntil(() => Logged("Starting activity Booster"), 30);
            // The graphic was written under Media/ in a folder named for its first two characters.
            // No failure was logged for it.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Media", "c5", Png)));
            Assert.False(Logged(Png + " failed"));
        }

        [Fact]
        public void AGlobalAssetBundleMissingOnTheServerDoesNotStopTheStart()
        {
            var global = Path.Combine(_data, "server", "media", "Global.iml.bytes");
            // Puts a record named Gone at the head of the Global media list, pointing at a bundle
            // the server lacks. The start still reaches the Booster activity after logging the
            // download attempt.
            File.WriteAllText(global, File.ReadAllText(global).Replace("\"Media\": [",
                "\"Media\": [ { \"Name\": \"Gone\", \"MediaType\": \"AssetBundle\", \"Md5Url\": \"ffff.unity3d\" },"));
            SceneManager.LoadScene("Activity");
            Frames.RunUntil(() => Logged("Loading activity Booster"), 30);
            Assert.True(Logged("Download of Gone from"));
        }

        [Fact]
        public void WithTheServerStoppedTheStartShowsTheErrorScreenWithTheProblemAndTheDevice()
        {
            // With no server the Global list cannot be fetched, so the SadCat screen appears.
            // TechnicalDetails opens a tabbed box: the first tab names the problem and the second
            // gives the engine address.
            _server.Dispose();
            SceneManager.LoadScene("Activity");
            Frames.RunUntil(() => GameObject.Find("SadCat(Clone)") != null, 30);
            Assert.True(Logged("Global media download failed"));
            PlayerLoop.Step();
            Program.Perform("click SadCat(Clone)/Links/TechnicalDetails");
            PlayerLoop.Step();
            Assert.StartsWith("Global media download failed: Media list of Global not found", Text("SadCat(Clone)/MessageBoxTabbed(Clone)/Body"));
            Program.Perform("click SadCat(Clone)/MessageBoxTabbed(Clone)/Tab2");
            Assert.StartsWith("Engine: " + _server.Address, Text("SadCat(Clone)/MessageBoxTabbed(Clone)/Body"));
        }
    }
}
