/*
 * Keeps no state of its own: each Build asks the sequence data provider afresh, so nothing is
 * cached between calls.
 */
using Lanvania.Business.Model;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Turns the sequence's collected scores into the legacy completed-activity message.
    /// </summary>
    public class CompletedActivityDataBuilder : ICompletedActivityDataBuilder
    {
        private readonly ISequenceDataProvider _sequenceDataProvider;

        public CompletedActivityDataBuilder(ISequenceDataProvider sequenceDataProvider)
        {
            _sequenceDataProvider = sequenceDataProvider;
        }

        public CompletedActivityData Build()
        {
            return _sequenceDataProvider.ToLegacyCompletedActivityData();
        }
    }
}
