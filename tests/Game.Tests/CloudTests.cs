using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Framework.WireEntities;
using Lanvania.Interface.Framework;
using Model = Lanvania.Business.Model;
using Wire = Lanvania.Interface.WireEntities.ActivityCompleted;
using Xunit;

namespace Game.Tests
{
    public class CloudTests
    {
        [Fact]
        public void CompletedActivityCarriesScoresWithResponsesOverPlainMastery()
        {
            var sequence = new SequenceDataProvider();
            var builder = new CompletedActivityDataBuilder(sequence);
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
            var mastery = Assert.Single(data.ScoringData.MasteryDataCollection);
            Assert.Equal("vowels", mastery.SkillName);
            Assert.False(mastery.Mastered);
            Assert.Equal(new[] { "2/5/b" }, mastery.Responses.Select(r => r.AttemptNumber + "/" + r.QuestionNumber + "/" + r.Response));
            var percentage = Assert.Single(data.ScoringData.PercentageDataCollection);
            Assert.Equal(("reading", 3, 4), (percentage.SkillName, percentage.NumCorrect, percentage.NumPossible));
            Assert.Null(percentage.Responses);
            Assert.Equal("page=7", data.ActivitySavedDataCollection.Select(s => s.Key + "=" + s.Value).Single());
        }

        [Fact]
        public void TestSectionGoesOnTheWireWithStringIdsAndNoNullLists()
        {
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
            Assert.Empty(wire.MediaItems);
            var first = wire.TestQuestions[0];
            Assert.Equal("cat/Audio", first.MediaItems.Select(m => m.MediaName + "/" + m.MediaType).Single());
            Assert.Empty(first.TestQuestionTestOptions);
            Assert.Null(first.TestPassage.PassageId);
            var second = wire.TestQuestions[1];
            Assert.Equal("3", second.TestPassage.PassageId);
            Assert.Empty(second.TestPassage.MediaItems);
            Assert.Equal(new[] { "11", null }, second.TestQuestionTestOptions.Select(o => o.TestOptionId));
            Assert.NotNull(((Model.TestSection) null).ToWireTestSection());
        }

        [Fact]
        public void ReportedTestSectionComesBackAsTheModelAndRejectsNonNumericIds()
        {
            Assert.Null(((Wire.TestSectionInstance) null).ToLegacyTestSectionInstance().QuestionInstances);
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
            var model = instance.ToLegacyTestSectionInstance();
            Assert.Equal(9000000000, model.TestSectionInstanceID);
            Assert.Equal((7, started), (model.QuestionInstances[0].TestQuestionID, model.QuestionInstances[0].TimeStarted));
            var option = Assert.Single(model.QuestionInstances[0].OptionInstances);
            Assert.Equal((11, 2, true, 1500), (option.TestOptionID, option.ClickCount, option.IsSelected, option.ResponseLatency));
            Assert.Equal(0, model.QuestionInstances[1].TestQuestionID);
            Assert.Empty(model.QuestionInstances[1].OptionInstances);
            Assert.Null(model.QuestionInstances[2].OptionInstances);

            instance.TestSectionInstanceId = "abc";
            Assert.Throws<FormatException>(() => instance.ToLegacyTestSectionInstance());
        }
    }
}
