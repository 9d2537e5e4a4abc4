/*
 * Builds the list of activities the client can run. For each entry in
 * ActivityNameMap.CompletedSequenceActivities, it finds the IML file entry with the same class
 * name and keeps the activity only if that entry lists completed data set numbers. The list is
 * exposed as a task and as JSON, and its ClientActivitySupport value serves as the hash. The hash
 * is cached after the first successful lookup. Callbacks are bridged through TaskCompletionSource,
 * so a failed lookup faults the returned task.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Common.Tasks;
using Lanvania.Framework;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using Lanvania.Interface.WireEntities.SupportedActivities;

namespace Lanvania.Framework.ServerCommunication
{
    public class SupportedActivitiesProvider : ISupportedActivitiesProvider
    {
        public SupportedActivitiesProvider(IDynamicDataProvider dynamicDataProvider, IImlFileList imlFileList)
        {
            _dynamicDataProvider = dynamicDataProvider;
            _imlFileList = imlFileList;
        }

        public Task<int> SupportedActivitiesHash
        {
            get
            {
                var tcs = new TaskCompletionSource<int>();
                // Zero means not yet cached, so a computed hash of 0 is never cached and is
                // recomputed on each read.
                if (_supportedActivitiesHash == 0)
                {
                    // If the lookup fails, the returned task faults.
                    ClientActivitiesSupported.ContinueWith(x => { _supportedActivitiesHash = x.Result.ClientActivitySupport; tcs.SetResult(_supportedActivitiesHash); })
                                             .ContinueWith(x => tcs.SetException(x.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted);
                    return tcs.Task;
                }
                // After the first success, an already completed task with the cached hash is
                // returned.
                tcs.SetResult(_supportedActivitiesHash);
                return tcs.Task;
            }
        }

        protected Task<ClientActivitiesSupported> ClientActivitiesSupported
        {
            get
            {
                // Nothing is cached here; each read queries the IML file list again.
                var tcs = new TaskCompletionSource<ClientActivitiesSupported>();
                _imlFileList.GetIMLFileList().ContinueWith(
                    x =>
                        {
                            // Reading x.Result rethrows a failed file list lookup, which the fault
                            // continuation below passes on.
                            var imls = x.Result;
                            var activities = new List<SupportedActivity>();
                            foreach (var activity in ActivityNameMap.CompletedSequenceActivities)
                            {
                                var supportedActivity = new SupportedActivity()
                                    {
                                        ActivityDescription = activity.ClassName,
                                        Activity = activity.SequenceName
                                    };
                                // Throws if more than one entry has the same activity name, which
                                // faults the returned task.
                                var imlPath = imls.SingleOrDefault(iml => iml.ActivityName == activity.ClassName);
                                // An activity with no IML entry, or with no completed data sets,
                                // is left out of the list.
                                if (imlPath != null)
                                {
                                    supportedActivity.SupportedDataSetNums = imlPath.CompletedDatasets.ToArray();
                                }
                                if (supportedActivity.SupportedDataSetNums != null && supportedActivity.SupportedDataSetNums.Length > 0)
                                {
                                    activities.Add(supportedActivity);
                                }
                            }
                            tcs.SetResult(
                                new ClientActivitiesSupported
                                    {
                                        SupportedActivities = activities
                                    });
                        }).ContinueWith(x => tcs.SetException(x.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted);
                // The OnlyOnFaulted continuation passes the inner exception to the returned task,
                // so callers see a fault instead of waiting.
                return tcs.Task;
            }
        }

        public Task<string> ClientActivitiesSupportedJson
        {
            get
            {
                // The JSON is produced only when the activity list completed successfully.
                return ClientActivitiesSupported.ContinueWith(x=>_dynamicDataProvider.GetJson(x.Result), TaskContinuationOptions.OnlyOnRanToCompletion);
            }
        }

        private readonly IDynamicDataProvider _dynamicDataProvider;
        private readonly IImlFileList _imlFileList;
        /// <summary>
        /// Stays 0 until SupportedActivitiesHash first completes with a non-zero value.
        /// </summary>
        private int _supportedActivitiesHash;
    }
}
