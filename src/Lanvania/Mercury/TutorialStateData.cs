/*
 * Holds the two bananapult tutorial flags. On injection it asks the student data provider for the
 * value stored under the TutorialStateData key, and copies both flags once the asynchronous reply
 * arrives. Until then, both flags read false. SaveChanges writes this whole object back under the
 * same key, and Clear resets both flags and saves at once.
 */
using System;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The bananapult tutorial's progress, saved with the student's data under its own key.
    /// </summary>
    public class TutorialStateData : ITutorialStateData, IDisposable
    {
        private IStudentDataProvider _studentDataProvider;
        private ILogger _logger;

        /// <summary>For reading the saved data back.</summary>
        public TutorialStateData() {}

        [Inject]
        public TutorialStateData(IStudentDataProvider studentDataProvider, ILogger logger)
        {
            _studentDataProvider = studentDataProvider;
            _logger = logger;
            // Subscribed before the request is sent, so the reply cannot arrive without a handler.
            _studentDataProvider.OnGetValueCompleted += DataReceived;
            // The read is asynchronous: flags set before the reply comes in are overwritten if a
            // saved value is returned.
            _studentDataProvider.GetValueAsync(StudentDataKey.TutorialStateData.ToString());
        }

        public bool BananapultTutorialStoreFinished { get; set; }

        public bool BananapultTutorialPlacementFinished { get; set; }

        private void DataReceived(object sender, StudentDataProviderEventArgs e)
        {
            // A failed read or a null saved value leaves both flags as they are.
            var saved = e.Success ? e.GetValue<TutorialStateData>() : null;
            if (saved != null)
            {
                BananapultTutorialStoreFinished = saved.BananapultTutorialStoreFinished;
                BananapultTutorialPlacementFinished = saved.BananapultTutorialPlacementFinished;
            }
        }

        public void SaveChanges()
        {
            _studentDataProvider.SetValueAsync(StudentDataKey.TutorialStateData.ToString(), this);
        }

        /// <summary>
        /// Saves immediately, so the reset flags are stored without a separate SaveChanges call.
        /// </summary>
        public void Clear()
        {
            BananapultTutorialStoreFinished = false;
            BananapultTutorialPlacementFinished = false;
            SaveChanges();
        }

        public void Debug()
        {
            _logger.Debug("Bananapult tutorial - store finished: " + BananapultTutorialStoreFinished
                + " - placement finished: " + BananapultTutorialPlacementFinished);
        }

        public void Dispose()
        {
            _studentDataProvider.OnGetValueCompleted -= DataReceived;
        }
    }
}
