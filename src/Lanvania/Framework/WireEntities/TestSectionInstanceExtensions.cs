/*
 * Converts completed-activity wire entities back into business-model test instances, going from
 * section to questions to options. A null section, or one without a question list, becomes an
 * empty instance. Wire IDs pass through Convert: to Int64 for the section, and to Int32 for
 * questions and options.
 */
using System.Collections.Generic;
using System.Linq;

using Lanvania.Business.Model;

namespace Lanvania.Framework.WireEntities
{
    public static class TestSectionInstanceExtensions
    {
        public static TestSectionInstance ToLegacyTestSectionInstance(this Interface.WireEntities.ActivityCompleted.TestSectionInstance testSectionInstance)
        {
            if (testSectionInstance == null || testSectionInstance.TestQuestionInstances == null)
            {
                return new TestSectionInstance();
            }

            return new TestSectionInstance
                {
                    QuestionInstances = testSectionInstance.TestQuestionInstances.Select(x => ToLegacyTestQuestionInstance(x)).ToList(),
                    TestSectionInstanceID = System.Convert.ToInt64(testSectionInstance.TestSectionInstanceId),
                };
        }

        private static TestQuestionInstance ToLegacyTestQuestionInstance(Interface.WireEntities.ActivityCompleted.TestQuestionInstance testQuestionInstance)
        {
            if (testQuestionInstance == null)
            {
                return new TestQuestionInstance();
            }

            var optionInstances = new List<TestOptionInstance>();
            // A null option list becomes an empty list, while a null question returns early as an
            // empty instance.
            if (testQuestionInstance.TestOptionInstances != null)
            {
                optionInstances = testQuestionInstance.TestOptionInstances.Select(x => ToLegacyTestpOptionInstance(x)).ToList();
            }

            return new TestQuestionInstance
                {
                    OptionInstances = optionInstances,
                    TestQuestionID = System.Convert.ToInt32(testQuestionInstance.TestQuestionId),
                    TimeCompleted = testQuestionInstance.TimeCompleted,
                    TimeStarted = testQuestionInstance.TimeStarted,
                };
        }

        /// <summary>
        /// Unlike the other converters here, this one has no null check, so a null entry in
        /// TestOptionInstances throws NullReferenceException when its fields are read.
        /// </summary>
        private static TestOptionInstance ToLegacyTestpOptionInstance(Interface.WireEntities.ActivityCompleted.TestOptionInstance testOptionInstance)
        {
            return new TestOptionInstance
                {
                    ClickCount = testOptionInstance.ClickCount,
                    IsSelected = testOptionInstance.IsSelected,
                    ResponseLatency = testOptionInstance.ResponseLatency,
                    TestOptionID = System.Convert.ToInt32(testOptionInstance.TestOptionId),
                };
        }
    }
}
