/*
 * Checks the server-facing parts of the composed graph against a local server from Frames.Serve,
 * whose files under a copied data folder record what the program sent. The constructor resets
 * statics and prefs, marks the network reachable and copies the data into a per-test folder. It
 * composes InjectionRoot's bindings with a recording activity loader and single sign-on details
 * and points EngineAddress at the server. Tests drive the engine adapter, login, launch URLs,
 * session timing, settings processing and session data, then read the preferences, the loader's
 * record or the server's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.Plugins.Uniject.Cloud;
using Assets.Source;
using Lanvania.Activities;
using Lanvania.Activities.Media;
using Assets.Source.Framework.ServerCommunication;
using Lanvania.Common;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Static;
using Lanvania.Services.RequestsAndResponses;
using Newtonsoft.Json.Linq;
using StandIn;
using Uniject.Impl;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>The engine, settings, session and sign-on, against the stand-in server on a free loopback port.</summary>
    public class ServerTests : IDisposable
    {
        /// <summary>
        /// Holds both the copied server data and the player folder; Dispose deletes it.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));
        private readonly StandInServer _server;
        private readonly DiContainer _container;
        private readonly IPreferences _preferences;
        private readonly Loader _loader = new Loader();
        /// <summary>
        /// Captured before the constructor redirects it, so Dispose can restore it.
        /// </summary>
        private readonly string _playerData = Application.persistentDataPath;

        public ServerTests()
        {
            PlayerLoop.Reset();
            Application.persistentDataPath = Path.Combine(_data, "player");
            PlayerPrefs.DeleteAll();
            Persistent.SessionVariables.Clear();
            // Reachable by default; the single sign-on test sets NotReachable to take the offline
            // branch.
            Application.internetReachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.absoluteURL = "";
            Frames.CopyFolder(Path.Combine(AppContext.BaseDirectory, "data"), _data);
            _server = Frames.Serve(_data);
            _container = Frames.InjectionRootBindings();
            // Activity requests are recorded by Loader instead of loading scenes.
            _container.Rebind<IActivityLoader>().ToInstance(_loader);
            // As InjectionRoot's start binds it before the URL handlers start.
            _container.Bind<ISingleSignOnLoginDetails>().ToTransient<StaticSingleSignOn>();
            _preferences = _container.Resolve<IPreferences>();
            // Tests that need no engine later replace this with a free port or delete it.
            _preferences.SetString("EngineAddress", _server.Address);
        }

        public void Dispose()
        {
            Application.persistentDataPath = _playerData;
            Application.absoluteURL = "";
            _server.Dispose();
            Directory.Delete(_data, true);
        }

        private string Student(string file)
        {
            // Path of a file the server writes for the student's session, under students/0102.
            return Path.Combine(_data, "students", "0102", file);
        }

        [Fact]
        public void EngineAdapterKeepsTheStudentsWorkAndHandsOutTheNextActivity()
        {
            // Puts a started session in place before the adapter is resolved.
            Persistent.SessionVariables["StartStudentResponse"] = new StartStudentResponse { Token = new byte[] { 1, 2 } };
            var server = _container.Resolve<EngineCommunicationAdapter>();

            // The settings bundle reports failure here while the later calls still succeed.
            Assert.False(server.GetSettingsBundle().Result.Success);
            server.SaveActivityProgress(new Dictionary<string, string> { { "level", "3" } });
            // The empty recording is not stored; the two-byte one is written under recordings.
            server.StoreRecordingsAsync(new[]
            {
                new RecordingInfo { RecordingName = "silent.wav", RawAudioData = new byte[0] },
                new RecordingInfo { RecordingName = "word.wav", RawAudioData = new byte[] { 7, 8 } }
            });
            // Set before completion so the mastery entry goes into the completed record.
            _container.Resolve<ISequenceDataProvider>().MasteryScores["vowels"] = true;
            server.SendActivityCompleted(new ActivityEndedEventArgs { Activity = "Avatar", DataSet = 2 });
            // The server answers Booster with data set 1.
            var next = (ActivityRequestResult)server.RequestActivityFromEngine().Result;
            Assert.True(server.IsStudentLoggedIn());
            // The task returned by TerminateSession is already complete, and the student is logged
            // out.
            Assert.True(server.TerminateSession(SessionEndingStatus.LoggedOut).IsCompleted);

            Assert.True(next.Success);
            Assert.Equal("Booster", next.Activity);
            Assert.Equal(1, next.DataSet);
            Assert.False(server.IsStudentLoggedIn());
            // Each check reads what the server wrote: progress, recordings, the completed activity
            // and the session's end.
            Assert.Equal("3", (string)JObject.Parse(File.ReadAllText(Student("progress.json")))["level"]);
            Assert.Equal(new byte[] { 7, 8 }, File.ReadAllBytes(Student("recordings/word.wav")));
            Assert.False(File.Exists(Student("recordings/silent.wav")));
            var completed = JObject.Parse(File.ReadAllText(Student("completed.jsonl")));
            Assert.Equal("Avatar", (string)completed["Activity"]);
            Assert.Equal("vowels", (string)completed["CompletedActivityData"]["ScoringData"]["MasteryDataCollection"][0]["SkillName"]);
            Assert.Contains("ended: LoggedOut", File.ReadAllText(Student("sessions.txt")));
        }

        [Fact]
        public void WithoutAnEngineTheAdapterReportsFailureAndStillEndsTheSession()
        {
            // Nothing listens on a free port, so every engine call fails.
            _preferences.SetString("EngineAddress", "127.0.0.1:" + Frames.FreePort());
            Persistent.SessionVariables["StartStudentResponse"] = new StartStudentResponse();
            var server = _container.Resolve<EngineCommunicationAdapter>();

            // The request reports failure rather than throwing; ending the session still completes
            // and logs the student out.
            Assert.False(server.RequestActivityFromEngine().Result.Success);
            Assert.True(server.TerminateSession(SessionEndingStatus.LoggedOut).IsCompleted);
            Assert.False(server.IsStudentLoggedIn());
        }

        [Fact]
        public void EngineLoginStartsTheStudentsSessionUnderTheirName()
        {
            // A bare environment names no cloud site.
            _preferences.SetString("CloudSiteCode", "@qa");
            // "@qa" alone gives no cloud mode; with "abc@qa" in the launch URL test it is on.
            Assert.False(_container.Resolve<ICloudDetector>().UseCloud);
            var login = _container.Resolve<IServerLogin>();
            var who = _container.Resolve<IAuthenticationInfo>();

            // A wrong password returns false and logs nobody in.
            Assert.False(login.Login("ana", "pear").Result);
            Assert.False(who.IsStudentLoggedIn);
            Assert.True(login.Login("ana", "apple").Result);
            Assert.True(who.IsStudentLoggedIn);
            Assert.Equal("ana", who.LoggedInUser);
            // The stored session token is the user name's UTF-8 bytes.
            Assert.Equal("ana", System.Text.Encoding.UTF8.GetString(((StartStudentResponse)Persistent.SessionVariables["StartStudentResponse"]).Token));
            _preferences.DeleteKey("EngineAddress");
            // With no engine address login fails.
            Assert.False(login.Login("ana", "apple").Result);
        }

        /// <summary>The activities asked for (the activity loader is another part's).</summary>
        private class Loader : IActivityLoader
        {
            /// <summary>
            /// One entry per request, "activity dataSet", for example "Initial 0".
            /// </summary>
            public readonly List<string> Asked = new List<string>();

            public void GetNextActivity(string activity = null, int dataSet = 0, Dictionary<string, string> activitySpecific = null)
            {
                Asked.Add(activity + " " + dataSet);
            }
        }

        [Fact]
        public void LaunchUrlWithAllKeysLogsTheStudentOutOfTheOldEngineThenSignsOn()
        {
            // An existing session the URL must end before signing on again.
            Persistent.SessionVariables["StartStudentResponse"] = new StartStudentResponse { Token = new byte[] { 1, 2 } };
            var old = Frames.FreePort();
            // Mixed-case keys, an upper-case scheme and TRUE are all accepted; the engine address
            // is stored without its scheme.
            Application.absoluteURL = "https://portal.example/launch?ResponseDetails=VE9LRU4%3D&signature=U0lH&role=Teacher"
                                      + "&engineaddress=HTTP://127.0.0.1:" + old + "&enablehttps=TRUE&sitecode=abc@qa";
            // A new application life: its start URL not handed over yet.
            typeof(UrlDelegator).GetField("_startUrlHandled", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);

            // Start handles the launch URL at once, before the asserts.
            _container.Resolve<UrlDelegator>().Start();

            // The logout reached the engine set before the URL, the local server, before the
            // address changed to the free port.
            Assert.Contains("ended: LoggedOut", File.ReadAllText(Student("sessions.txt")));
            Assert.Equal("127.0.0.1:" + old, _preferences.GetString("EngineAddress"));
            Assert.True(_preferences.GetBoolean("EnableHttps"));
            Assert.Equal("abc@qa", _preferences.GetString("CloudSiteCode"));
            Assert.True(_container.Resolve<ICloudDetector>().UseCloud);
            var details = _container.Resolve<ISingleSignOnLoginDetails>();
            Assert.Equal(LoginType.User, details.LoginType);
            Assert.Equal("VE9LRU4=", details.Token);
            Assert.Equal("U0lH", details.Signature);
            // After signing on, Initial is requested with data set 0.
            Assert.Equal(new[] { "Initial 0" }, _loader.Asked);
        }

        [Fact]
        public void LaunchUrlsHandedOverLaterGoToTheirHandlers()
        {
            Persistent.SessionVariables["StartStudentResponse"] = new StartStudentResponse { Token = new byte[] { 1, 2 } };
            // Joins the host's launch URL handover to this container so later Open calls reach its
            // handlers.
            Host.LaunchUrl.Join(_container);
            _container.Resolve<UrlDelegator>().Start();

            // Handed over after start, engineaddress and sitecode are ignored, the student stays
            // logged in and nothing is loaded.
            Host.LaunchUrl.Open("https://portal.example/launch?responsedetails=VE9LRU4%3D&engineaddress=elsewhere&sitecode=abc");
            Assert.Equal(_server.Address, _preferences.GetString("EngineAddress"));
            Assert.False(_preferences.HasKey("CloudSiteCode"));
            Assert.True(_container.Resolve<IAuthenticationInfo>().IsStudentLoggedIn);
            Assert.Empty(_loader.Asked);

            // An activity URL requests Booster 2; a token URL sets the teacher token and requests
            // Initial.
            Host.LaunchUrl.Open("https://portal.example/launch?activity=Booster&dataset=2");
            Host.LaunchUrl.Open("https://portal.example/launch?token=CQk%3D");
            Assert.Equal(new[] { "Booster 2", "Initial 0" }, _loader.Asked);
            Assert.Equal(new byte[] { 9, 9 }, _container.Resolve<ITeacherSessionData>().Token);
        }

        /// <summary>
        /// A clock the test moves by hand, so elapsed times are exact.
        /// </summary>
        private class Clock : IDateTime
        {
            public DateTime Now { get; set; }
        }

        /// <summary>Frames run until the stand-in has that many heartbeats.</summary>
        private JObject[] Heartbeats(int count)
        {
            // The server appends one line per heartbeat to this file.
            var path = Path.Combine(_data, "heartbeats.jsonl");
            Func<bool> arrived = () => File.Exists(path) && File.ReadAllLines(path).Length >= count;
            // Frames and short sleeps alternate so heartbeat requests can be sent and answered,
            // for at most 500 rounds.
            for (var i = 0; i < 500 && !arrived(); i++)
            {
                PlayerLoop.Step();
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(arrived());
            // After a short sleep every line is parsed, so more than count entries may come back.
            System.Threading.Thread.Sleep(50);
            return File.ReadAllLines(path).Select(JObject.Parse).ToArray();
        }

        [Fact]
        public void SessionTimesLeaveOutPausesAndHeartbeatsReportTheSession()
        {
            var clock = new Clock { Now = new DateTime(2026, 3, 2, 9, 0, 0) };
            _container.Rebind<IDateTime>().ToInstance(clock);
            _preferences.SetString("CloudAddress", _server.Address);
            _preferences.SetString("HeartbeatInterval", "30");
            _preferences.SetString("ProductFeature", "Spanish");
            var times = _container.Resolve<ISessionTimes>();
            var pauses = _container.Resolve<IPauseManager>();
            // 10 minutes is 600 s, the prescribedSeconds of the first heartbeat.
            times.SessionPrescribedTime = TimeSpan.FromMinutes(10);

            // The activity starts 30 s after the session, runs 100 s, is paused 40 s, then runs 20
            // s: activity time 100 then 120, session time 30 + 100 + 20 = 150, the paused 40 s
            // left out.
            times.SessionStarted(true);
            clock.Now = clock.Now.AddSeconds(30);
            times.ActivityStarted();
            clock.Now = clock.Now.AddSeconds(100);
            pauses.Pause();
            clock.Now = clock.Now.AddSeconds(40);
            Assert.Equal(100, times.ActivityElapsedTime.TotalSeconds);
            pauses.Resume();
            clock.Now = clock.Now.AddSeconds(20);
            Assert.Equal(150, times.SessionElapsedTime.TotalSeconds);
            Assert.Equal(120, times.ActivityElapsedTime.TotalSeconds);
            // At 150 of 600 seconds these two flags read true and false.
            Assert.True(times.ShouldStartNextActivity);
            Assert.False(times.ShouldForcefullyEndCurrentActivity);

            // The activity's start put the first beat off to a full interval.
            PlayerLoop.Run(31);
            // One beat after 31 s, a second after 30 more.
            var first = Heartbeats(1)[0];
            PlayerLoop.Run(30);
            Heartbeats(2);
            // After the session ends, 61 s of frames bring only one more beat, carrying status
            // LoggedOut and the session id; the final count confirms no further beats.
            times.SessionEnded(SessionEndingStatus.LoggedOut);
            PlayerLoop.Run(61);
            var beats = Heartbeats(3);

            // The product feature is sent lower-cased in the first beat and left out of the
            // second.
            Assert.Equal("spanish", (string)first["product"]);
            Assert.Equal(600, (int)first["prescribedSeconds"]);
            Assert.Equal(150, (int)first["elapsedSeconds"]);
            Assert.Null(beats[1]["product"]);
            Assert.Equal("LoggedOut", (string)beats[2]["status"]);
            Assert.Equal(_container.Resolve<ISessionData>().SessionId.ToString(), (string)beats[2]["sessionId"]);
            Assert.Equal(3, File.ReadAllLines(Path.Combine(_data, "heartbeats.jsonl")).Length);
        }

        [Fact]
        public void SingleSignOnDetailsComeFromTheEngineUnlessOffline()
        {
            var details = _container.Resolve<ISingleSignOnDetails>();

            // The server's settings load with SSO enabled and give the redirect URL under the
            // server's address.
            var result = details.Intialize().Result;
            Assert.True(result.SettingsLoaded && result.SsoEnabled);
            Assert.Equal("http://" + _server.Address + "/sso/dispatch?realm=school", details.GetRedirectUrl());

            // Offline, Intialize yields null.
            Application.internetReachability = UnityEngine.NetworkReachability.NotReachable;
            Assert.Null(_container.Resolve<ISingleSignOnDetails>().Intialize().Result);
        }

        [Fact]
        public void InTheCloudSingleSignOnIsOff()
        {
            // A cloud site code turns single sign-on off.
            _preferences.SetString("CloudSiteCode", "abc");
            var details = _container.Resolve<ISingleSignOnDetails>();

            Assert.False(details.Intialize().Result.SsoEnabled);
            Assert.False(details.IsSingleSignOnEnabled());
        }

        [Fact]
        public void TwoMediaListsOfOneActivityFaultTheSupportedActivities()
        {
            // Two media lists that both name Booster.
            var imls = _container.Resolve<MediaPathResolver>().GetImlsPath();
            Directory.CreateDirectory(imls);
            foreach (var file in new[] { "Booster.iml.bytes", "Booster-old.iml.bytes" })
            {
                File.WriteAllText(Path.Combine(imls, file), "{ \"ActivityName\": \"Booster\", \"CompletedDatasets\": [1], \"Media\": [] }");
            }

            // The hash is a task that faults, with an InvalidOperationException inside.
            var hash = _container.Resolve<ISupportedActivitiesProvider>().SupportedActivitiesHash;
            Assert.True(hash.IsFaulted);
            Assert.IsType<InvalidOperationException>(hash.Exception.InnerException);
        }

        /// <summary>What InjectionRoot.ReadSettings does.</summary>
        private void ReadSettings(string settings)
        {
            // Writes the local settings file, then processes it as InjectionRoot does, with null
            // as the first argument.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "client_settings.json"), settings);
            new SettingsProcessor(null, _container.Resolve<IPreferences>(), _container.Resolve<ISessionData>(),
                                  _container.Resolve<IDynamicDataProvider>(), _container.Resolve<IMediaPathResolver>(),
                                  _container.Resolve<ILogger>(), _container.Resolve<IFile>(), _container.Resolve<IApplication>(),
                                  _container.Resolve<IProductFeatureInfo>()).GetAndProcessSettingsBundle();
        }

        [Fact]
        public void ShippedSettingsFileSetsThePreferencesAndTheMediaServers()
        {
            // The settings file shipped beside the tests.
            ReadSettings(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "client_settings.json")));

            Assert.Equal("127.0.0.1:8990", _preferences.GetString("EngineAddress"));
            Assert.True(_preferences.GetBoolean("EngineAddressOverride"));
            Assert.False(_preferences.GetBoolean("EnableHttps"));
            Assert.Equal("30", _preferences.GetString("HeartbeatInterval"));
            var server = Assert.Single(_container.Resolve<ISessionData>().MediaServerInfo.MediaServers);
            // The media server URL gains a trailing slash.
            Assert.Equal("http://127.0.0.1:8990/media/", server.Url);
            Assert.Equal(1, server.Priority);
        }

        [Fact]
        public void InTheCloudTheSitesSettingsComeFirstThenTheLocalFile()
        {
            // Cloud mode, with the site's settings served by the local server from settings.json.
            _preferences.SetString("CloudSiteCode", "abc");
            _preferences.SetString("CloudAddress", _server.Address);
            File.WriteAllText(Path.Combine(_data, "settings.json"), "{ \"DebugLogging\": true, \"EngineAddress\": \"engine.site\" }");
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "client_settings.json"), "{ \"EngineAddress\": \"127.0.0.1:8990\" }");
            // Login runs first and is polled with frames; the settings are processed after it.
            var login = _container.Resolve<IServerLogin>().Login("ana", "apple");
            for (var i = 0; i < 500 && !login.IsCompleted; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(5); }
            Assert.True(login.Result);

            var processed = _container.Resolve<ISettingsProcessor>().GetAndProcessSettingsBundle();
            for (var i = 0; i < 500 && !processed.IsCompleted; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(5); }

            Assert.True(processed.IsCompleted);
            Assert.True(_preferences.GetBoolean("DebugLogging"));
            // DebugLogging comes from the site, but the local file's EngineAddress overrides the
            // site's engine.site.
            Assert.Equal("127.0.0.1:8990", _preferences.GetString("EngineAddress"));

            // Settings the site answers with a page that is not JSON: the local file still applies; the fault is passed on.
            File.WriteAllText(Path.Combine(_data, "settings.json"), "<html>Service Unavailable</html>");
            // Set to the site's value so the assert below shows the local file was still applied.
            _preferences.SetString("EngineAddress", "engine.site");
            processed = _container.Resolve<ISettingsProcessor>().GetAndProcessSettingsBundle();
            for (var i = 0; i < 500 && !processed.IsCompleted; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(5); }

            // The task faults, yet EngineAddress is back to the local file's value.
            Assert.True(processed.IsFaulted);
            Assert.Equal("127.0.0.1:8990", _preferences.GetString("EngineAddress"));
        }

        [Fact]
        public void SettingsOfOtherNamesOrUnknownCachingModesOnlyMarkTheOverride()
        {
            // An existing CachingMode and a DebugLogging override in place before reading.
            _preferences.SetString("CachingMode", "Enabled");
            _preferences.SetBoolean("DebugLoggingOverride", true);
            ReadSettings("{ \"CachingMode\": \"Sometimes\", \"Volume\": 3, \"SimpleSequenceEnabled\": true, \"MediaServers\": [] }");

            // The unknown mode "Sometimes" leaves Enabled; Volume only sets VolumeOverride;
            // SimpleSequenceEnabled is stored; DebugLoggingOverride, absent from the file, is
            // removed.
            Assert.Equal("Enabled", _preferences.GetString("CachingMode"));
            Assert.True(_preferences.GetBoolean("VolumeOverride"));
            Assert.False(_preferences.HasKey("Volume"));
            Assert.True(_preferences.GetBoolean("SimpleSequenceEnabled"));
            Assert.False(_preferences.HasKey("DebugLoggingOverride"));
        }

        [Fact]
        public void SessionStoreIsSharedByItsTransientWrappers()
        {
            // Two resolutions give distinct wrappers over one store.
            var first = _container.Resolve<ISessionData>();
            var second = _container.Resolve<ISessionData>();
            var id = Guid.NewGuid();
            first.SessionId = id;
            first.StudentName = "Ana";
            first.MediaServerInfo.MediaServers.Add(new MediaServer { Url = "http://m/" });
            _container.Resolve<ITeacherSessionData>().Token = new byte[] { 9 };

            Assert.NotSame(first, second);
            Assert.Equal("Ana", second.StudentName);
            Assert.Equal(new byte[] { 9 }, _container.Resolve<ITeacherSessionData>().Token);
            // Reset clears the student name and media servers but keeps the session id.
            second.Reset();
            Assert.Null(first.StudentName);
            Assert.Empty(first.MediaServerInfo.MediaServers);
            Assert.Equal(id, first.SessionId);
        }
    }
}
