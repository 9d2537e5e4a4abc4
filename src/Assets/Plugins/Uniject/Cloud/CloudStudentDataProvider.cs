/*
 * Reads and writes student data by key in the cloud. A read raises OnGetValueCompleted when its
 * call ends, while a write posts the value as UTF-8 JSON and reports nothing.
 */
using System;
using System.Text;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using Newtonsoft.Json;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// Keeps the logged-in student's data in the cloud: GET and POST of
    /// &lt;ManagerApi&gt;studentdata/&lt;key&gt; with the value as JSON. A read answers when the
    /// call completes; a failed call answers with Success false.
    /// </summary>
    public class CloudStudentDataProvider : IStudentDataProvider
    {
        private readonly IRestClientFactory _restClientFactory;
        private readonly ICloudUrlProvider _cloudUrlProvider;

        public CloudStudentDataProvider(IRestClientFactory restClientFactory, ICloudUrlProvider cloudUrlProvider)
        {
            _restClientFactory = restClientFactory;
            _cloudUrlProvider = cloudUrlProvider;
        }

        public event EventHandler<StudentDataProviderEventArgs> OnGetValueCompleted;

        private string Url(string key)
        {
            // The key is escaped, so a key holding / or ? stays one path segment.
            return new Uri(_cloudUrlProvider.ManagerApi, "studentdata/" + Uri.EscapeDataString(key)).ToString();
        }

        public void GetValueAsync(string key)
        {
            _restClientFactory.Create(HttpVerb.Get, Url(key)).Execute().ContinueWith(response =>
                {
                    // A faulted call reports Success false and null content; otherwise the
                    // response's success flag and content go through as they are.
                    var args = response.IsFaulted
                        ? new StudentDataProviderEventArgs(key, false, null)
                        : new StudentDataProviderEventArgs(key, response.Result.IsSuccess, response.Result.Content);
                    // With no subscriber the result is dropped.
                    if (OnGetValueCompleted != null)
                    {
                        OnGetValueCompleted(this, args);
                    }
                });
        }

        public void SetValueAsync<T>(string key, T value)
        {
            // The call's task is not kept, so failures are not reported.
            _restClientFactory.Create(HttpVerb.Post, Url(key), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value))).Execute();
        }
    }
}
