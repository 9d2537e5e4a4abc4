/*
 * Fetches single sign-on settings from the engine and caches them for later synchronous queries.
 * Intialize has two paths. When the cloud detector reports cloud use, it returns a completed
 * result with SSO disabled. Otherwise it passes the stored EngineAddress preference to
 * LoadEngineSsoSettings, which sends one request through the engine proxy and completes a shared
 * TaskCompletionSource from its callbacks. The success callback also stores the dispatcher page,
 * realm and enabled flag that GetRedirectUrl and IsSingleSignOnEnabled read afterwards, so those
 * two report loaded values only after a load has completed.
 */
using System;
using Lanvania.Common.Tasks;
using Lanvania.Activities;
using Lanvania.Activities3D;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using Lanvania.Services.RequestsAndResponses;
using Uniject;
using Lanvania.Framework;
namespace Assets.Source
{
    public class SingleSignOnDetails : ISingleSignOnDetails 
    {
        private readonly IEngineProxy _engineProxy;
        private readonly IApplication _application;
        private readonly ILogger _logger;
        private readonly IPreferences _preferences;

        private readonly ICloudDetector _cloudDetector;

        public SingleSignOnDetails(IEngineProxy engineProxy, IApplication application, ILogger logger, IPreferences preferences, 
            ICloudDetector cloudDetector)
        {
            _engineProxy = engineProxy;
            _application = application;
            _logger = logger;
            _preferences = preferences;
            _cloudDetector = cloudDetector;
        }

        
        /// <summary>
        /// Completion source for the load in progress; it is kept as a field so Intialize can
        /// refuse to start a second load while this one's task is still pending.
        /// </summary>
        private TaskCompletionSource<SingleSignOnDetailsResult> _tcs;
        private string _dispatcherPage;
        private string _realm;
        private bool _isSsoEnabled;
        
        /// <summary>
        /// Joins the cached dispatcher page and realm. Before any successful load both are null,
        /// and string concatenation treats null as empty, so the result is just "?realm=".
        /// </summary>
        public string GetRedirectUrl()
        {
            return _dispatcherPage + "?realm=" + _realm;
        }

        public bool IsSingleSignOnEnabled()
        {
            return _isSsoEnabled;
        }

        /// <summary>
        /// Throws InvalidOperationException while a previous engine load has not completed; once
        /// that task has completed, a new call starts a fresh load.
        /// </summary>
        public Task<SingleSignOnDetailsResult> Intialize()
        {
            if (_tcs != null && !_tcs.Task.IsCompleted)
            {
                throw new InvalidOperationException("Previous SSO Settings task is not complete");
            }

            //we do not support sso if we are running in the cloud.
            if (_cloudDetector.UseCloud == false)
            {
                return LoadEngineSsoSettings(_preferences.GetString("EngineAddress"));
            }
            // Clearing the cached values makes GetRedirectUrl and IsSingleSignOnEnabled show the
            // disabled state even if an earlier engine load had enabled SSO.
            _dispatcherPage = null;
            _realm = null;
            _isSsoEnabled = false;
            return Task.FromResult(new SingleSignOnDetailsResult { SsoEnabled = false });
        }

        Task<SingleSignOnDetailsResult> LoadEngineSsoSettings(string engineAddress)
        {
            // The returned task can finish three ways: a result with SettingsLoaded true, a result
            // with SettingsLoaded false, or null when an exception is thrown while preparing or
            // sending the request.
            _tcs = new  TaskCompletionSource<SingleSignOnDetailsResult>();
            try
            {
                // The proxy's server is set before the reachability check, so it points at the new
                // address even when no request is made.
                _engineProxy.ServerName = engineAddress;
                if (_application.InternetReachability == NetworkReachability.None)
                {
                    // Caught below and turned into a null result rather than a faulted task.
                    throw new NoNetworkConnection();
                }

                _logger.InfoFormat("Requesting information about single sign on  details.");
                _engineProxy.ProcessRequest(
                    new SingleSignOnDetailsRequest(),
                    responses =>
                    {
                        var response = responses.Get<Lanvania.Services.RequestsAndResponses.SingleSignOnDetailsResponse>();
                        // When the response set holds no SingleSignOnDetailsResponse, the cached
                        // fields keep their previous values and only SettingsLoaded false is
                        // reported.
                        if (response != null)
                        {
                            _isSsoEnabled = response.SsoEnabled;
                            _dispatcherPage = response.DispatcherPageUrl;
                            _realm = response.Realm;
                            _tcs.SetResult(
                                new SingleSignOnDetailsResult
                                {
                                    DispatcherPage = response.DispatcherPageUrl,
                                    Realm = response.Realm,
                                    SettingsLoaded = true,
                                    SsoEnabled = response.SsoEnabled
                                });        
                        }
                        else
                        {
                            _tcs.SetResult(new SingleSignOnDetailsResult {SettingsLoaded = false});
                                                   
                        }
                    },
                    ex =>
                    {
                        _logger.Info(
                            "Issue getting SSO details from the engine. Assuming that SSO is not setup and will disable Service provided Logins until next login. This message applies only when SSO is enabled.");
                        _tcs.SetResult(new SingleSignOnDetailsResult { SettingsLoaded = false });
                    });
            }
            catch (Exception exception)
            {
                _tcs.SetResult(null);// indicates that the item did not load but also that we should not throw exceptions because it could be an expected result.
                _logger.Debug("ProcessRequest exception: " + exception.Message + ", stack: " + exception.StackTrace);
            }
            return _tcs.Task;
        }
    }
}
