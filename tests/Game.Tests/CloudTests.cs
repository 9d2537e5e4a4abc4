/*
 * Exercises the cloud services against a StandInServer that keeps its data in a temporary folder.
 * StartCloud writes the server's configuration and one student, starts the server and binds
 * InjectionRoot's services, pointing their preferences at it. Calls and events only progress while
 * frames run, so Await and StepUntil step the player loop with short sleeps before reading
 * results. Outcomes are checked through the services and through the files the server writes under
 * students/ana/cloud. The last tests cover activity support reports and the scoring and test
 * section conversions without a server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Plugins.Uniject.Cloud;
using Lanvania.Activities.Media;
using Lanvania.Common.Tasks;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Framework.WireEntities;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Mercury;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn;
using Uniject.Impl;
using UnityEngine;
using Zenject;
using Model = Lanvania.Business.Model;
using Wire = Lanvania.Interface.WireEntities.ActivityCompleted;
using Xunit;

namespace Game.Tests
{
    public class CloudTests : IDisposable
    {
        /// <summary>
        /// Set by StartCloud and null in tests that never start a server, which Dispose allows for.
        /// </summary>
        private StandInServer _server;
        private string _data;
        private DiContainer _container;

        public CloudTests()
        {
            // xUnit creates a new instance for each test, so this wipes the player loop and
            // preferences before every test.
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
        }

        public void Dispose()
        {
            if (_server != null) _server.Dispose();
            if (_data != null) Directory.Delete(_data, true);
        }

        /// <summary>The stand-in server on a free loopback port, and InjectionRoot's bindings.</summary>
        private void StartCloud(int tokenSeconds = 3600)
        {
            // A new GUID-named folder for each test keeps server data apart, and the path is kept
            // for Dispose to delete.
            var data = _data = Path.Combine(Path.GetTempPath(), "cloud-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            // tokenSeconds sets how long issued access tokens last, and the token test passes 2 so
            // expiry can be reached within seconds.
            File.WriteAllText(Path.Combine(data, "cloud.json"), "{\"tokenSeconds\": " + tokenSeconds + "}");
            File.WriteAllText(Path.Combine(data, "students.json"), "[{\"UserName\": \"ana\", \"Password\": \"apple\"}]");
            _server = Frames.Serve(data);

            _container = Frames.InjectionRootBindings();
            // The address and site code go into the same preferences the cloud services read, and
            // one test later changes the site code to see which provider is chosen.
            _container.Resolve<IPreferences>().SetString("CloudAddress", _server.Address);
            _container.Resolve<IPreferences>().SetString("CloudSiteCode", "abc@qa");
        }

        private static T Await<T>(Task<T> task)
        {
            // At most 500 steps with 5 ms sleeps, about 2.5 seconds plus frame time, after which
            // Result is read whether or not the task has completed.
            for (var i = 0; i < 500 && !task.IsCompleted; i++)
            {
                PlayerLoop.Step();
                Thread.Sleep(5);
            }
            return task.Result;
        }

        private static void StepUntil(Func<bool> done)
        {
            for (var i = 0; i < 500 && !done(); i++)
            {
                PlayerLoop.Step();
                Thread.Sleep(5);
            }
            // Fails the test if the condition still does not hold after the step limit.
            Assert.True(done());
        }

        /// <summary>Frames run until the stand-in holds that many of ana's values (the saves are not awaited by the game).</summary>
        private void SavedInCloud(int values)
        {
            var folder = Path.Combine(_data, "students", "ana", "cloud");
            // The server keeps one file per stored key in ana's cloud folder, so the file count
            // measures how many keys were saved.
            StepUntil(() => Directory.Exists(folder) && Directory.GetFiles(folder).Length == values);
            // The short pause gives the server time to finish writing before the test reads the
            // files.
            Thread.Sleep(50);
        }

        private bool Login(string user = "ana")
        {
            // Uses the password written into students.json, so login succeeds only for ana.
            return Await(_container.Resolve<CloudLogin>().Login(user, "apple"));
        }

        /// <summary>Reads a key through a new cloud provider; answers (token when answered, success, text).</summary>
        private Tuple<string, bool, string> CloudRead(string key)
        {
            var provider = _container.Resolve<CloudStudentDataProvider>();
            Tuple<string, bool, string> answer = null;
            // The token is read inside the handler, so the answer records which access token was
            // current when the read completed.
            provider.OnGetValueCompleted += (s, e) => answer = Tuple.Create(_container.Resolve<IOAuthTokenInfo>().AccessToken, e.Success, e.GetValue<string>());
            provider.GetValueAsync("Note");
            StepUntil(() => answer != null);
            return answer;
        }

        [Fact]
        public void CloudCallsKeepTheTokenFreshAndRefreshHalfUsedOnesInTheBackgroundAndExpiredOnesFirst()
        {
            // With 2-second tokens, the first read uses the login token, a read after 1.2 seconds
            // finds it half used, and a read after a further 2.1 seconds finds it expired.
            StartCloud(tokenSeconds: 2);
            var token = _container.Resolve<IOAuthTokenInfo>();
            Assert.True(Login());
            var first = token.AccessToken;
            var fresh = CloudRead("Note");
            // A fresh token is used as it is, and Note has no value yet, so the text is null.
            Assert.Equal(Tuple.Create(first, true, (string) null), fresh);
            _container.Resolve<CloudStudentDataProvider>().SetValueAsync("Note", "hello");
            SavedInCloud(1);

            Thread.Sleep(1200);
            var half = CloudRead("Note");
            // The half-used token still serves this read, and the refresh replaces it afterwards
            // while keeping the user name.
            Assert.Equal((true, "hello"), (half.Item2, half.Item3));
            StepUntil(() => token.AccessToken != first);
            Assert.Equal("ana", token.UserName);

            var second = token.AccessToken;
            Thread.Sleep(2100);
            var expired = CloudRead("Note");
            Assert.True(expired.Item2);
            // An expired token is refreshed before the call, so the read already carries a new
            // token.
            Assert.NotEqual(second, expired.Item1);
        }

        [Fact]
        public void CloudCommunicationReportsTheActivityAndHandsOutTheNextOne()
        {
            StartCloud();
            var cloud = _container.Resolve<CloudCommunication>();
            Assert.False(cloud.IsStudentLoggedIn());
            Assert.True(Login());
            Assert.True(cloud.IsStudentLoggedIn());
            // Without sequence.json the server has no next activity, so the request fails until
            // that file is written.
            Assert.False(Await(cloud.RequestActivityFromEngine()).Success);
            File.WriteAllText(Path.Combine(_data, "sequence.json"), "[{\"Activity\": \"Booster\", \"DataSet\": 1}, {\"Activity\": \"Avatar\"}]");

            // SendActivityCompleted reports the scores held by the sequence data provider, and the
            // server appends each report as one line of activitycompleted.jsonl.
            _container.Resolve<ISequenceDataProvider>().PercentageScores["reading"] = new PercentageScore { NumCorrect = 3, NumPossible = 4 };
            var sent = Await(cloud.SendActivityCompleted(new ActivityEndedEventArgs { Activity = "Booster", DataSet = 1 }));
            Assert.True(sent.Success);
            var completed = JObject.Parse(File.ReadAllLines(Path.Combine(_data, "students", "ana", "cloud", "activitycompleted.jsonl")).Single());
            Assert.Equal(3, (int) completed["CompletedActivityData"]["ScoringData"]["PercentageDataCollection"][0]["NumCorrect"]);

            // Activities are handed out in sequence order, and an entry without DataSet comes back
            // as 0.
            var next = (ActivityRequestResult) Await(cloud.RequestActivityFromEngine());
            Assert.Equal((true, "Booster", 1), (next.Success, next.Activity, next.DataSet));
            next = (ActivityRequestResult) Await(cloud.RequestActivityFromEngine());
            Assert.Equal(("Avatar", 0), (next.Activity, next.DataSet));
            Assert.False(Await(cloud.GetSettingsBundle()).Success);
            // Storing recordings gives back a task that has already completed.
            Assert.True(cloud.StoreRecordingsAsync(new[] { new RecordingInfo { RecordingName = "none", RawAudioData = new byte[0] } }).IsCompleted);
        }

        [Fact]
        public void StudentDataComesFromTheCloudOnlyForALoggedInStudentOfACloudSite()
        {
            StartCloud();
            // The provider is chosen again on each resolve: local before login, cloud after login,
            // and local again once the site code is changed to @qa.
            Assert.IsType<LocalStudentDataProvider>(_container.Resolve<IStudentDataProvider>());
            Assert.True(Login());
            Assert.IsType<CloudStudentDataProvider>(_container.Resolve<IStudentDataProvider>());
            _container.Resolve<IPreferences>().SetString("CloudSiteCode", "@qa");
            Assert.IsType<LocalStudentDataProvider>(_container.Resolve<IStudentDataProvider>());
        }

        [Fact]
        public void AvatarItemsClaimedBeforeTheCloudAnswersJoinTheStoredOnesOfEveryType()
        {
            StartCloud();
            Assert.True(Login());
            var file = Path.Combine(_data, "students", "ana", "cloud", "AvatarCustomizationPurchases.json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The cloud already holds hair items, and a later glasses claim must be merged in
            // without dropping them.
            File.WriteAllText(file, "{\"Hair\":[1,2]}");
            var purchases = _container.Resolve<AvatarCustomizationPurchaseManager>();
            purchases.MassPurchase("Glasses", new List<int> { 0 });
            // Purchases are written without being awaited, so frames run until the file mentions
            // the new type.
            StepUntil(() => File.ReadAllText(file).Contains("Glasses"));
            var stored = JsonConvert.DeserializeObject<Dictionary<string, List<int>>>(File.ReadAllText(file));
            Assert.Equal(new[] { 1, 2 }, stored["Hair"]);
            Assert.Equal(new[] { 0 }, stored["Glasses"]);
            purchases.ItemPurchased("Logo", 75);
            StepUntil(() => File.ReadAllText(file).Contains("75"));
        }

        [Fact]
        public void ARefusedRefreshKeepsTheTokenAndStillSendsTheCall()
        {
            StartCloud();
            Assert.True(Login());
            var token = _container.Resolve<IOAuthTokenInfo>();
            var access = token.AccessToken;
            // A refresh token the server does not know, with a 1-second expiry, forces a refresh
            // that the server refuses.
            token.ParseJson("{\"access_token\": \"" + access + "\", \"refresh_token\": \"unknown\", \"expires_in\": 1}");
            Thread.Sleep(1100);
            var answer = CloudRead("Note");
            // The refused refresh leaves both the access token and the refresh token in place, and
            // the read still succeeds with the old access token.
            Assert.Equal(Tuple.Create(access, true, (string) null), answer);
            Assert.Equal("unknown", token.RefreshToken);
        }

        [Fact]
        public void CloudRefusesAWrongLoginAndAnUnknownToken()
        {
            StartCloud();
            // A wrong password fails the login, so a StudentData built on the cloud provider
            // reports exactly one failed download.
            Assert.False(Await(_container.Resolve<CloudLogin>().Login("ana", "pear")));
            var studentData = new StudentData(_container.Resolve<CloudStudentDataProvider>(), new UnityLogger());
            var downloaded = new List<bool>();
            studentData.OnDownloadComplete += (s, e) => downloaded.Add(e.Success);
            StepUntil(() => downloaded.Count > 0);
            Assert.Equal(new[] { false }, downloaded);
        }

        [Fact]
        public void StudentDataIsSavedAndReadBackLocallyAndThroughTheCloud()
        {
            StartCloud();
            Assert.True(Login());
            // These are factories rather than instances, so each call resolves a new provider, and
            // the loop runs the same checks for local and cloud storage.
            Func<IStudentDataProvider>[] providers = { () => _container.Resolve<LocalStudentDataProvider>(), () => _container.Resolve<CloudStudentDataProvider>() };
            foreach (var provider in providers)
            {
                var data = new StudentData(provider(), new UnityLogger());
                var ready = false;
                data.OnDownloadComplete += (s, e) => ready = e.Success;
                StepUntil(() => ready);
                Assert.Equal((0, 0, false), (data.BoosterBits, data.XP, data.JungleHabitatTutorialFinished));
                // 30 bits minus 12 plus a refund of 4 gives the 22 bits checked after reloading,
                // and the XP stays at 50.
                data.OverwriteBoosterBitsAndXP(30, 50);
                data.RemoveBoosterBits(12);
                data.RefundOldBoosterBits(4);
                data.JungleHabitatTutorialFinished = true;
                // The save is not awaited, so the cloud branch below waits on the server's files
                // before reading back.
                data.SaveChanges();
                provider().SetValueAsync(StudentDataKey.AvatarCustomizationPurchases.ToString(), new Dictionary<string, List<int>> { { "Hair", new List<int> { 3, 7 } } });
                if (provider() is CloudStudentDataProvider)
                {
                    // The first save already writes every key; the flag is true only in the last one.
                    SavedInCloud(8);
                    var flag = Path.Combine(_data, "students", "ana", "cloud", "JungleHabitatTutorialFinished.json");
                    StepUntil(() => { try { return File.ReadAllText(flag).Trim() == "1"; } catch (IOException) { return false; } });
                }

                // A second StudentData must load everything saved above, with StudentGainedLevel
                // false.
                var again = new StudentData(provider(), new UnityLogger());
                var loaded = new List<bool>();
                again.OnDownloadComplete += (s, e) => loaded.Add(e.Success);
                StepUntil(() => loaded.Count == 1);
                Assert.Equal((true, 22, 50, true, false), (loaded[0], again.BoosterBits, again.XP, again.JungleHabitatTutorialFinished, again.StudentGainedLevel));

                var reader = provider();
                StudentDataProviderEventArgs purchases = null;
                reader.OnGetValueCompleted += (s, e) => purchases = e;
                reader.GetValueAsync(StudentDataKey.AvatarCustomizationPurchases.ToString());
                StepUntil(() => purchases != null);
                Assert.Equal(new[] { 3, 7 }, purchases.GetValue<Dictionary<string, List<int>>>()["Hair"]);
                // GetValue converts to the requested type on each call, so reading the dictionary
                // as a list throws.
                Assert.Throws<JsonSerializationException>(() => purchases.GetValue<List<int>>());
            }
        }

        [Fact]
        public void SupportedActivitiesReportTheSequenceActivitiesWithDownloadedDataSets()
        {
            // Builds its own container from the Unity module and the IML bindings, since no server
            // is used here.
            var container = new DiContainer();
            container.Install<UnityModule>();
            container.Bind<ISessionData>().ToTransient<StaticSessionData>();
            container.Bind<IMLFileReader>().ToInstance(new IMLFileReader(IMLFile.AudioCompressionType, IMLFile.VideoCompressionType, IMLFile.AssetBundleCompressionType));
            container.Bind<IImlFileList>().ToSingle<IMLFileList>();
            container.Bind<IDynamicDataProvider>().ToTransient<DynamicDataProvider>();
            container.Bind<ISupportedActivitiesProvider>().ToSingle<SupportedActivitiesProvider>();
            var imls = container.Resolve<MediaPathResolver>().GetImlsPath();
            // The IML folder is emptied first, so only the three files written here are seen.
            if (Directory.Exists(imls)) Directory.Delete(imls, true);
            Directory.CreateDirectory(imls);
            Action<string, string> iml = (name, sets) =>
                File.WriteAllText(Path.Combine(imls, name + ".iml.bytes"), "{\"ActivityName\": \"" + name + "\", \"CompletedDatasets\": [" + sets + "], \"Media\": []}");
            iml("Booster", "1, 2");
            iml("Avatar", "");
            iml("Initial", "0");

            var provider = container.Resolve<ISupportedActivitiesProvider>();
            var json = provider.ClientActivitiesSupportedJson.Result;
            var report = JsonConvert.DeserializeObject<Lanvania.Interface.WireEntities.SupportedActivities.ClientActivitiesSupported>(json);
            // Only Booster is reported: Avatar has no data sets, and Initial is left out even
            // though it lists data set 0.
            var booster = Assert.Single(report.SupportedActivities);
            Assert.Equal(("Booster", "Booster", "1,2"), (booster.Activity, booster.ActivityDescription, string.Join(",", booster.SupportedDataSetNums)));
            var hash = provider.SupportedActivitiesHash.Result;
            Assert.Equal(report.ClientActivitySupport, hash);
            iml("Game1", "3");
            // Adding Game1 afterwards changes the JSON but not the hash, so the hash stays at the
            // value first computed.
            Assert.Equal(hash, provider.SupportedActivitiesHash.Result);
            Assert.Contains("Game1", provider.ClientActivitiesSupportedJson.Result);
            // The no-op provider reports a hash of 0 and empty JSON.
            Assert.Equal((0, ""), (new NoopSupportedActivitiesProvider().SupportedActivitiesHash.Result, new NoopSupportedActivitiesProvider().ClientActivitiesSupportedJson.Result));
        }

        [Fact]
        public void CompletedActivityCarriesScoresWithResponsesOverPlainMastery()
        {
            var sequence = new SequenceDataProvider();
            var builder = new CompletedActivityDataBuilder(sequence);
            // With nothing recorded, the builder still returns scoring data, but its collections
            // are null rather than empty.
            var empty = builder.Build();
            Assert.NotNull(empty.ScoringData);
            Assert.Null(empty.ScoringData.MasteryDataCollection);
            Assert.Null(empty.ScoringData.PercentageDataCollection);
            Assert.Null(empty.ActivitySavedDataCollection);

            sequence.MasteryScores["plain"] = true;
            sequence.MasteryScoresWithResponseData["vowels"] = new MasteryScore
            {
                Mastered = false,
                Responses = new[] { new ActivityQuestionInfo { AttemptNumber = 2, QuestionNumber = 5, Response = "b" } }
            };
            sequence.PercentageScores["reading"] = new PercentageScore { NumCorrect = 3, NumPossible = 4 };
            sequence.SavedData["page"] = "7";

            var data = builder.Build();
            // Only the mastery score that has responses is reported; the plain one set above does
            // not appear.
            var mastery = Assert.Single(data.ScoringData.MasteryDataCollection);
            Assert.Equal("vowels", mastery.SkillName);
            Assert.False(mastery.Mastered);
            Assert.Equal(new[] { "2/5/b" }, mastery.Responses.Select(r => r.AttemptNumber + "/" + r.QuestionNumber + "/" + r.Response));
            var percentage = Assert.Single(data.ScoringData.PercentageDataCollection);
            Assert.Equal(("reading", 3, 4), (percentage.SkillName, percentage.NumCorrect, percentage.NumPossible));
            // Percentage scores carry no responses.
            Assert.Null(percentage.Responses);
            Assert.Equal("page=7", data.ActivitySavedDataCollection.Select(s => s.Key + "=" + s.Value).Single());
        }

        [Fact]
        public void TestSectionGoesOnTheWireWithStringIdsAndNoNullLists()
        {
            // IDs go over the wire as strings, and 9000000000 is beyond int range, so the instance
            // ID must come through as its full long value.
            var section = new Model.TestSection
            {
                TestSectionID = 42, TestSectionInstanceID = 9000000000, TestSectionName = "Unit 1", TypeStr = "Pre",
                Questions = new[]
                {
                    new Model.TestQuestion
                    {
                        TestQuestionID = 7, Text = "Which?",
                        MediaItems = new List<Model.TestMedia> { new Model.TestMedia { MediaName = "cat", MediaTypeStr = "Audio" } }
                    },
                    new Model.TestQuestion
                    {
                        TestQuestionID = 8, Passage = new Model.TestPassage { PassageID = 3 },
                        Options = new List<Model.TestOption> { new Model.TestOption { TestOptionID = 11, Target = "t" }, null }
                    }
                }
            };

            var wire = section.ToWireTestSection();
            Assert.Equal(("42", "9000000000", "Pre"), (wire.TestSectionId, wire.TestSectionInstanceId, wire.TestType));
            // Null lists on the model become empty lists on the wire, and a missing passage still
            // gets a passage object with a null ID.
            Assert.Empty(wire.MediaItems);
            var first = wire.TestQuestions[0];
            Assert.Equal("cat/Audio", first.MediaItems.Select(m => m.MediaName + "/" + m.MediaType).Single());
            Assert.Empty(first.TestQuestionTestOptions);
            Assert.Null(first.TestPassage.PassageId);
            var second = wire.TestQuestions[1];
            Assert.Equal("3", second.TestPassage.PassageId);
            Assert.Empty(second.TestPassage.MediaItems);
            // A null option is kept as an entry with a null ID instead of being dropped.
            Assert.Equal(new[] { "11", null }, second.TestQuestionTestOptions.Select(o => o.TestOptionId));
            // Even a null section converts to a non-null wire object.
            Assert.NotNull(((Model.TestSection) null).ToWireTestSection());
        }

        [Fact]
        public void ReportedTestSectionComesBackAsTheModelAndRejectsNonNumericIds()
        {
            Assert.Null(((Wire.TestSectionInstance) null).ToLegacyTestSectionInstance().QuestionInstances);
            // Without TestQuestionInstances, even a numeric ID is not carried over and stays 0.
            Assert.Equal(0, new Wire.TestSectionInstance { TestSectionInstanceId = "5" }.ToLegacyTestSectionInstance().TestSectionInstanceID);

            var started = new DateTime(2024, 1, 31, 13, 45, 0);
            var instance = new Wire.TestSectionInstance
            {
                TestSectionInstanceId = "9000000000",
                TestQuestionInstances = new[]
                {
                    new Wire.TestQuestionInstance
                    {
                        TestQuestionId = "7", TimeStarted = started,
                        TestOptionInstances = new[] { new Wire.TestOptionInstance { TestOptionId = "11", ClickCount = 2, IsSelected = true, ResponseLatency = 1500 } }
                    },
                    new Wire.TestQuestionInstance { TestQuestionId = null },
                    null
                }
            };
            // A question with a null ID becomes ID 0 with an empty option list, while a null
            // question gives an entry whose option list is null.
            var model = instance.ToLegacyTestSectionInstance();
            Assert.Equal(9000000000, model.TestSectionInstanceID);
            Assert.Equal((7, started), (model.QuestionInstances[0].TestQuestionID, model.QuestionInstances[0].TimeStarted));
            var option = Assert.Single(model.QuestionInstances[0].OptionInstances);
            Assert.Equal((11, 2, true, 1500), (option.TestOptionID, option.ClickCount, option.IsSelected, option.ResponseLatency));
            Assert.Equal(0, model.QuestionInstances[1].TestQuestionID);
            Assert.Empty(model.QuestionInstances[1].OptionInstances);
            Assert.Null(model.QuestionInstances[2].OptionInstances);

            // IDs are parsed as numbers, so a non-numeric section ID throws FormatException.
            instance.TestSectionInstanceId = "abc";
            Assert.Throws<FormatException>(() => instance.ToLegacyTestSectionInstance());
        }
    }
}
