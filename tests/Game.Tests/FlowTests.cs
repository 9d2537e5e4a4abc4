/*
 * Each test gets a new temporary folder, copies the test data into a server subfolder and writes a
 * derived "Quiz" activity there. It then serves that folder from a StandInServer and writes
 * client_settings.json so the client uses it. Tests load the Activity scene and step frames until
 * an expected log line appears, then resolve services from the container the scene bound.
 * Persistent, PlayerPrefs, Debug.Lines, the Student languages and Application.persistentDataPath
 * are static. They are reset in the constructor and restored in Dispose, and xUnit runs each test
 * on a new instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Host;
using Lanvania.Activities;
using Lanvania.Automation;
using Lanvania.Automation.Interface;
using Lanvania.Interface.Primitives;
using Lanvania.Common;
using Point = Lanvania.Common.Point;
using Lanvania.Framework;
using Lanvania.Framework.Components.Implementation;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Static;
using Lanvania.Services.RequestsAndResponses;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>The whole start through the host's activity scene, against the stand-in server on a free loopback port.</summary>
    public class FlowTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no dashes, so each instance gets a folder
        /// of its own; Dispose deletes it recursively.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "flow-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor redirects persistentDataPath, so Dispose can restore the
        /// real player folder.
        /// </summary>
        private readonly string _playerData = Application.persistentDataPath;
        private readonly StandInServer _server;
        /// <summary>
        /// Student.L1 and L2 are static and the menu-mode test changes them; they are saved here
        /// and put back in Dispose.
        /// </summary>
        private readonly Language _l1 = Student.L1, _l2 = Student.L2;

        public FlowTests()
        {
            // The player loop and log are reset first so objects or log lines left by an earlier
            // test can't satisfy this test's RunUntil conditions.
            PlayerLoop.Reset();
            Debug.Lines.Clear();
            Application.persistentDataPath = Path.Combine(_data, "player");
            Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.DeleteAll();
            Application.absoluteURL = "";
            Application.internetReachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
            // Every test starts from activity "Initial", dataset 0 and empty queues and session
            // variables; InitialStartRunsEveryStage relies on this default.
            Persistent.NextActivity = "Initial";
            Persistent.DataSet = 0;
            Persistent.ActivitySpecific = new Dictionary<string, string>();
            Persistent.QueuedActivites.Clear();
            Persistent.SessionVariables.Clear();
            Frames.CopyFolder(Path.Combine(AppContext.BaseDirectory, "data"), Path.Combine(_data, "server"));
            // A menu activity: the initial activity's media under another name.
            var media = Path.Combine(_data, "server", "media");
            // Builds four media entries that each end in a comma, so they can go in front of the
            // existing entries: "Media": [ becomes "Media": [{ "Name": "Checkbox", ... },{ ... },
            // followed by the original entries. The original array must therefore hold at least
            // one entry.
            var checkboxes = string.Concat(new[] { "Checkbox", "CheckboxSelected", "CorrectMark", "IncorrectMark" }
                .Select(n => "{ \"Name\": \"" + n + "\", \"MediaType\": \"Graphic\", \"Md5Url\": \"c5af1d0eb19ee8b9d16078c7a855efe5.png\" },"));
            // Replace("Initial", "Quiz") changes every occurrence of "Initial" in the file, not
            // only the activity's name.
            File.WriteAllText(Path.Combine(media, "Quiz.iml.bytes"), File.ReadAllText(Path.Combine(media, "Initial.iml.bytes"))
                .Replace("Initial", "Quiz").Replace("\"Media\": [", "\"Media\": [" + checkboxes));
            // The server starts only after Quiz.iml.bytes is written, so "Quiz" is among the media
            // it serves.
            _server = Frames.Serve(Path.Combine(_data, "server"));
            // Both the engine address and the single priority-1 media server point at the loopback
            // server; the analytics test reads these values back.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "client_settings.json"),
                "{ \"EngineAddress\": \"" + _server.Address + "\", \"HeartbeatInterval\": \"30\", \"ProductFeature\": \"English\", " +
                "\"MediaServers\": [ { \"Priority\": 1, \"Urls\": [ \"http://" + _server.Address + "/media\" ] } ] }");
            Scenes.RegisterAll();
        }

        public void Dispose()
        {
            // The server is stopped before the folder it serves from is deleted.
            _server.Dispose();
            Application.persistentDataPath = _playerData;
            Persistent.NextActivity = "Initial";
            // TimesThrough is also zeroed here, although the constructor leaves it alone.
            Persistent.DataSet = Persistent.TimesThrough = 0;
            Persistent.ActivitySpecific = new Dictionary<string, string>();
            Persistent.QueuedActivites.Clear();
            Student.L1 = _l1;
            Student.L2 = _l2;
            Directory.Delete(_data, true);
        }

        /// <summary>
        /// Every wait in this class goes through this one call with the same limit, so changing the
        /// 30 affects all tests.
        /// </summary>
        private static void RunUntil(Func<bool> done)
        {
            Frames.RunUntil(done, 30);
        }

        private static bool Logged(string text)
        {
            // Matches substrings, so Logged("Starting activity") is true for any activity; the
            // lock is the same one every clear in this class takes.
            lock (Debug.Lines) return Debug.Lines.Any(l => l.Contains(text));
        }

        /// <summary>Loads the activity scene and runs frames until its orchestrator is bound.</summary>
        private static DiContainer Start(string activity)
        {
            // Must be set before LoadScene so the new scene starts this activity instead of the
            // previous one.
            Persistent.NextActivity = activity;
            // Without the clear, a "Starting activity Quiz" line from an earlier Start in the same
            // test would end the wait at once.
            lock (Debug.Lines) Debug.Lines.Clear();
            SceneManager.LoadScene("Activity");
            var container = CompositionRoot.Container;
            RunUntil(() => Logged("Starting activity " + activity));
            return container;
        }

        [Fact]
        public void InitialStartRunsEveryStageThenTheEnginesFirstActivity()
        {
            // NextActivity is still "Initial" from the constructor, so this runs the full first
            // start.
            SceneManager.LoadScene("Activity");
            // Settings read, global media downloaded, nav bar built, "Initial" created: the sequenced flow asks the
            // engine, which names Booster; the activity scene starts again with it, in the menu flow (no student).
            RunUntil(() => Logged("Starting activity Booster"));
            Assert.True(Logged("Preference EngineAddress changed"));
            Assert.True(Logged("Loading activity Booster (1)"));
            // No StartStudentResponse in the session and no auto-testtype, so the second start is
            // in the menu flow.
            Assert.IsType<MenuOrchestrator>(CompositionRoot.Container.Resolve<ActivityOrchestrator>());
            Assert.NotNull(GameObject.Find("NavBar_Background"));
            Assert.Equal(30, Application.targetFrameRate);
            // Analytics: the test property (no Version asset), dimensions from the preferences and the best media server.
            Assert.Equal("UA-0000000-1", GameObject.Find("InjectionRoot").GetComponent<Analytics>().TrackingId);
            // The cast to AnalyticsProxy exposes Dimensions; the media server value carries a
            // trailing slash that the settings URL does not.
            var dimensions = ((Assets.Source.Framework.AnalyticsProxy)CompositionRoot.Container.Resolve<IAnalytics>()).Dimensions;
            Assert.Equal(_server.Address, dimensions[AnalyticsDimension.EngineOrSiteCode]);
            Assert.Equal("http://" + _server.Address + "/media/", dimensions[AnalyticsDimension.MediaServer]);
        }

        [Fact]
        public void ALoggedInStudentOrATestRunIsSequencedAndASimCliRunGetsItsOwnOrchestrator()
        {
            // A StartStudentResponse in the session variables marks a logged-in student; any token
            // is accepted here.
            Persistent.SessionVariables["StartStudentResponse"] = new StartStudentResponse { Token = new byte[] { 1, 2 } };
            Assert.IsType<SequencedOrchestrator>(Start("Quiz").Resolve<ActivityOrchestrator>());
            // Cleared so the second start is sequenced only because of the Regression test type.
            Persistent.SessionVariables.Clear();
            Persistent.ActivitySpecific["auto-testtype"] = "Regression";
            Assert.IsType<SequencedOrchestrator>(Start("Quiz").Resolve<ActivityOrchestrator>());
            // With auto-testtype set to SimCli, the container binds the SimCli orchestrator and
            // AutomationInput as IInput.
            Persistent.ActivitySpecific["auto-testtype"] = TestTypes.SimCli.ToString();
            var c = Start("Quiz");
            Assert.IsType<SimCliSequencedOrchestrator>(c.Resolve<ActivityOrchestrator>());
            Assert.IsType<AutomationInput>(c.Resolve<IInput>());
        }

        [Fact]
        public void TheStartedActivitysMediaSetAndTheLevelBarResolveToTheOnesTheStartMade()
        {
            var c = Start("Quiz");
            // Assert.Same requires the very same instance, not an equal one.
            Assert.Same(c.Resolve<Activity>().MediaSet, c.Resolve<Lanvania.Interface.Media.IMediaSet>());
            Assert.Same(c.Resolve<Lanvania.Activities.Sprites.LevelBar>(), c.Resolve<Lanvania.Interface.Sprites.ILevelBar>());
        }

        [Fact]
        public void AnActivityWithoutMediaIsLoggedAndNotStarted()
        {
            // No "Nowhere" media file exists in the server folder.
            Persistent.NextActivity = "Nowhere";
            SceneManager.LoadScene("Activity");
            RunUntil(() => Logged("Finding the activity's media failed"));
            // Because Logged matches substrings, this shows that no activity at all was started.
            Assert.False(Logged("Starting activity"));
        }

        [Fact]
        public void MenuModeTakesTheStudentsLanguagesAndRoutesEndingsAndTheExit()
        {
            // Only L1 comes from this preference; L2 is expected to end up as English.
            PlayerPrefs.SetString("MenuModeStudentL1", "Español");
            var c = Start("Quiz");
            Assert.IsType<MenuOrchestrator>(c.Resolve<ActivityOrchestrator>());
            Assert.Equal(Language.Español, Student.L1);
            Assert.Equal(Language.English, Student.L2);

            // A queued activity comes before the one the ending names.
            Persistent.QueuedActivites.Enqueue(new ActivityInstance { Activity = "Quiz", Dataset = 1 });
            // Cleared so the loading line checked below can only come from this End call.
            lock (Debug.Lines) Debug.Lines.Clear();
            // The ending names "Initial", but the queued Quiz with dataset 1 is taken instead.
            c.Resolve<Activity>().End(new ActivityEndedEventArgs { Activity = "Initial" });
            Assert.Equal("Quiz", Persistent.NextActivity);
            Assert.Equal(1, Persistent.DataSet);
            Assert.True(Logged("Loading activity Quiz (1)"));

            // The pause screen's exit lets the engine choose.
            RunUntil(() => Logged("Starting activity Quiz"));
            // The pause button is clicked only once the nav bar has been rebuilt by the new start.
            RunUntil(() => GameObject.Find("NavBar_Background/NavBar_Pause") != null);
            Host.Program.Perform("click NavBar_Background/NavBar_Pause");
            RunUntil(() => GameObject.Find("PauseScreen/PauseScreen_exit_icon") != null);
            Host.Program.Perform("click PauseScreen/PauseScreen_exit_icon");
            // With nothing queued, the engine names Booster, as in the first start.
            Assert.True(Logged("Loading activity Booster (1)"));
        }

        [Fact]
        public void TheMuseumMenuUnlocksRewardsByLevelAndLoadsTheChosenRewardsScene()
        {
            // At level 2, the rewards for levels 1 and 2 are open.
            PlayerPrefs.SetString("StudentData.Level", "2");
            var c = Start("Quiz");
            // Shown a second time, the menu keeps one label and one press handler per button.
            c.Resolve<IRewardScreen>().Show();
            c.Resolve<IRewardScreen>().Show();
            // One Step lets the menu lay out its buttons before they are collected.
            PlayerLoop.Step();
            var buttons = PlayerLoop.AllGameObjects().Where(g => g.name == "MuseumMenuButton").ToList();
            // Avatar and the jungle (level 2) are open; the smoothie operator (3), cannon (4) and coaster (5) are locked.
            Assert.Equal(new[] { "Play", "Play", "Level 3", "Level 4", "Level 5" },
                         buttons.Select(b => b.transform.Cast<Transform>().Single(t => t.name == "Text").GetComponent<Uniject.Impl.UnityTextController>().Text));
            // Each lock sits under the button's first child.
            Assert.Equal(new[] { false, false, true, true, true },
                         buttons.Select(b => b.transform.GetChild(0).Find("MuseumMenuLock").gameObject.activeSelf));

            // Waits until every image in the menu has a width, so the press below lands on
            // laid-out buttons.
            RunUntil(() => GameObject.Find("MuseumMenuBackground").GetComponentsInChildren<Uniject.Impl.UnityImageController>().All(g => g.Width > 0));
            var input = c.Resolve<IInputManager>();
            // This point falls on the first button, Avatar, which the assertions below confirm.
            input.PressBegan(new Lanvania.Common.Point(55.4, 50.4));
            input.PressEnded(new Lanvania.Common.Point(55.4, 50.4));
            Assert.Equal("AvatarCustomization", SceneManager.GetActiveScene().name);
            Assert.Equal("Avatar", Persistent.NextActivity);
            // Assert.Single shows that one press produced one selection, even though Show ran
            // twice.
            lock (Debug.Lines) Assert.Single(Debug.Lines, l => l.Contains("Selected Avatar from Avatar, Jungle"));
        }

        [Fact]
        public void TheCheckboxGridTogglesCellsOnPressesAndGradesThem()
        {
            var c = Start("Quiz");
            // The origin is (100, 100), with rows "a" and "b" and columns "x" and "y".
            var table = new SelectableTable(c.Resolve<IGraphicFactory>(), c.Resolve<IRectangleFactory>(), c.Resolve<ITextFactory>(), c.Resolve<Activity>().MediaSet,
                                            new Point(100, 100), new List<string> { "a", "b" }, new List<string> { "x", "y" }, 150, 65, 24);
            table.LayoutCells();
            // Laid out again, it keeps its cells.
            table.LayoutCells();
            // 2 rows × 2 columns gives 4 cells; the second layout adds none.
            Assert.Equal(4, table.SelectableCells.Count);
            RunUntil(() => table.IsDownloaded);
            // Row "a": the cells under "x" and "y" sit right of the label column, below the label row.
            var input = c.Resolve<IInputManager>();
            // 100+153+75 = 328 and 100+305+75 = 480 are the pressed x positions in the two
            // columns; y is 100+68+30 = 198, in row "a".
            foreach (var x in new[] { 100 + 153 + 75, 100 + 305 + 75 })
            {
                input.PressBegan(new Point(x, 100 + 68 + 30));
                input.PressEnded(new Point(x, 100 + 68 + 30));
            }
            // Cells are listed row by row: a-x, a-y, b-x, b-y.
            Assert.Equal(new[] { true, true, false, false }, table.SelectableCells.Select(cell => cell.IsSelected()));

            // With key {F,T,T,F} and ticks {T,T,F,F}, the user's ticks are returned. Cell 1
            // (ticked and correct) gets the correct mark and cell 0 (ticked and wrong) the
            // incorrect mark. Cell 2 (correct but unticked) gets neither.
            Assert.Equal(new List<bool> { true, true, false, false }, table.ShowAnswerFeedback(new List<bool> { false, true, true, false }));
            Assert.Equal(new[] { false, true, false, false }, table.SelectableCells.Select(cell => cell.IsCorrectGraphicVisible()));
            Assert.Equal(new[] { true, false, false, false }, table.SelectableCells.Select(cell => cell.IsIncorrectGraphicVisible()));
            // The answers shown: the cells that should be ticked are, the user's ticks are returned.
            Assert.Equal(new List<bool> { true, true, false, false }, table.ShowCorrectAnswers(new List<bool> { false, true, true, false }));
            // After the answers are shown, the selection matches the key.
            Assert.Equal(new[] { false, true, true, false }, table.SelectableCells.Select(cell => cell.IsSelected()));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheChooseAllCorrectQuestionIsGradedWithMarksAndDeselectsWrongPicks(bool oneQuestion)
        {
            var c = Start("Quiz");
            // Answers 0 and 2 are correct; the null arguments leave each answer without extra
            // media.
            var answers = new[] { true, false, true }.Select((correct, i) => new Answer(correct, "answer " + i, null, null, null, null, null, null, null, null)).ToList();
            var prompt = new Question("Pick the fruits");
            // The two constructors take a single question or a dictionary of named questions; both
            // are expected to grade the same way.
            var question = oneQuestion
                ? new MultipleCorrect(c.Resolve<IRectangleFactory>(), c.Resolve<IGraphicFactory>(), c.Resolve<ITextFactory>(), c.Resolve<IAnimationFactory>(),
                    c.Resolve<IAudioFactory>(), c.Resolve<IVideoFactory>(), c.Resolve<IButtonFactory>(), c.Resolve<IRandomFactory>(), c.Resolve<IAudioManager>(),
                    c.Resolve<Activity>().MediaSet, prompt, answers, correctBoxName: "CorrectMark", incorrectBoxName: "IncorrectMark")
                : new MultipleCorrect(c.Resolve<IRectangleFactory>(), c.Resolve<IGraphicFactory>(), c.Resolve<ITextFactory>(), c.Resolve<IAnimationFactory>(),
                    c.Resolve<IAudioFactory>(), c.Resolve<IVideoFactory>(), c.Resolve<IButtonFactory>(), c.Resolve<IRandomFactory>(), c.Resolve<IAudioManager>(),
                    c.Resolve<Activity>().MediaSet, new Dictionary<string, Question> { { "Prompt", prompt } }, answers,
                    correctBoxName: "CorrectMark", incorrectBoxName: "IncorrectMark");
            RunUntil(() => question.IsDownloaded);
            // Answer 0 is a correct pick and answer 1 a wrong one; answer 2 stays unpicked.
            question.ToggleAnswer(0);
            question.ToggleAnswer(1);
            // CorrectAnswers comes from the key, not from the selection.
            Assert.Equal(new[] { 0, 2 }, question.CorrectAnswers());

            // Grading marks pick 0 correct and pick 1 incorrect, deselects pick 1, and leaves
            // answer 2 unmarked. So some answers are right, but not all, because answer 2 was
            // missed.
            question.GradeSelectedAnswers();
            Assert.Equal(new[] { true, false, false }, question.CorrectSprites.Select(m => m.Visible));
            Assert.Equal(new[] { false, true, false }, question.IncorrectSprites.Select(m => m.Visible));
            Assert.Equal(new[] { 0 }, question.SelectedAnswers());
            Assert.True(question.SomeCorrect);
            Assert.False(question.AllCorrect);
        }
    }
}
