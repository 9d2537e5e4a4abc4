/*
 * Converts business-model test sections into wire entities. The conversion goes from section to
 * questions, then to each question's passage and options, and converts media lists at every level
 * through one shared helper. A null single object becomes an empty wire object, a null or empty
 * media or option collection becomes an empty list, and numeric IDs are sent as their ToString
 * text.
 */
using System.Collections.Generic;
using System.Linq;

using Lanvania.Interface.WireEntities;

namespace Lanvania.Framework.WireEntities
{
    public static class TestSectionExtensions
    {
        #region TestSection

        /// <summary>
        /// A null section yields an empty TestSection rather than null. Questions is passed
        /// straight to Select, so unlike media and options it must not be null; a null entry in it
        /// still becomes an empty TestQuestion.
        /// </summary>
        public static TestSection ToWireTestSection(this Business.Model.TestSection testSection)
        {
            if (testSection == null)
            {
                return new TestSection();
            }

            return new TestSection
                {
                    MinimumPortion = testSection.MinimumPortion,
                    TestSectionId = testSection.TestSectionID.ToString(),
                    ServerDateTime = testSection.ServerDateTime,
                    TestSectionName = testSection.TestSectionName,
                    TestSectionInstanceId = testSection.TestSectionInstanceID.ToString(),
                    TestType = testSection.TypeStr,
                    MediaItems = ToWireMediaItems(testSection.MediaItems),
                    TestQuestions = testSection
                        .Questions
                        .Select(x => x.ToWireTestQuestion())
                        .ToList()
                };
        }

        /// <summary>
        /// Used for section, question, option and passage media alike. A null or empty collection
        /// gives a new empty list, and a null entry becomes an empty TestMedia through
        /// ToWireMediaItem.
        /// </summary>
        private static List<TestMedia> ToWireMediaItems(this ICollection<Business.Model.TestMedia> mediaItems)
        {
            var result = new List<TestMedia>();
            if (mediaItems != null && mediaItems.Count > 0)
            {
                result = mediaItems.Select(x => x.ToWireMediaItem()).ToList();
            }
            return result;
        }

        public static TestMedia ToWireMediaItem(this Business.Model.TestMedia mediaItem)
        {
            if (mediaItem == null)
            {
                return new TestMedia();
            }

            // Only the name and MediaTypeStr are carried to the wire item.
            return new TestMedia {MediaName = mediaItem.MediaName, MediaType = mediaItem.MediaTypeStr};
        }

        #endregion //TestSection

        #region TestQuestion

        /// <summary>
        /// Passage is converted even when absent: a null passage becomes an empty TestPassage, not
        /// a missing field. A null option list becomes an empty one.
        /// </summary>
        public static TestQuestion ToWireTestQuestion(this Business.Model.TestQuestion testQuestion)
        {
            if (testQuestion == null)
            {
                return new TestQuestion();
            }

            return new TestQuestion
                {
                    TestQuestionId = testQuestion.TestQuestionID.ToString(),
                    Layout = testQuestion.LayoutStr,
                    Text = testQuestion.Text,
                    TestPassage = testQuestion.Passage.ToWireTestPassage(),
                    MediaItems = ToWireMediaItems(testQuestion.MediaItems),
                    TestQuestionTestOptions = testQuestion.Options.ToWireTestOptions()
                };
        }

        #endregion //TestQuestion

        #region TestOption

        /// <summary>
        /// Same rule as the media helper: a null or empty option collection becomes an empty list
        /// rather than null.
        /// </summary>
        private static List<TestQuestionTestOption> ToWireTestOptions(this ICollection<Business.Model.TestOption> testOptions)
        {
            var result = new List<TestQuestionTestOption>();
            if (testOptions != null && testOptions.Count > 0)
            {
                result = testOptions.Select(x => x.ToWireTestOption()).ToList();
            }
            return result;
        }

        public static TestQuestionTestOption ToWireTestOption(this Business.Model.TestOption testOption)
        {
            if (testOption == null)
            {
                return new TestQuestionTestOption();
            }

            return new TestQuestionTestOption
                {
                    TestOptionId = testOption.TestOptionID.ToString(),
                    Text = testOption.Text,
                    Target = testOption.Target,
                    MediaItems = testOption.MediaItems.ToWireMediaItems()
                };
        }

        #endregion //TestOption

        #region TestPassage

        public static TestPassage ToWireTestPassage(this Business.Model.TestPassage testPassage)
        {
            if (testPassage == null)
            {
                return new TestPassage();
            }

            return new TestPassage
                {
                    PassageId = testPassage.PassageID.ToString(),
                    Text = testPassage.Text,
                    MediaItems = testPassage.MediaItems.ToWireMediaItems()
                };
        }

        #endregion //TestPassage
    }
}
