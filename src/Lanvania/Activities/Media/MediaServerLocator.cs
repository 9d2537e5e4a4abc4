/*
 * Asks the engine for the media servers assigned to the current session and hands the list to a
 * callback. The request carries the token from a StartStudentResponse stored in the session
 * variables, or a null token when none is stored. A reply, a failed request and a thrown exception
 * all end in HandleResponse. When the list is empty, HandleResponse substitutes a server derived
 * from the stored engine address. The list passed to the callback may still be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agatha.Common;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Static;
using Lanvania.Business.Model;
using Lanvania.Services.RequestsAndResponses;
using Uniject;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
    public class MediaServerLocator
    {
        private readonly ILogger _logger;
        private readonly IEngineProxy _engineProxy;
        private readonly IPreferences _preferences;
        private readonly IApplication _application;

        public MediaServerLocator(ILogger logger, IEngineProxy engineProxy, IPreferences preferences, IApplication application)
        {
            _logger = logger;
            _engineProxy = engineProxy;
            _preferences = preferences;
            _application = application;
        }

        public void GetMediaServers(Action<IList<InstitutionMediaServer>> callback)
        {
            _logger.Debug("Asking engine for list of media servers.");

            try
            {
                byte[] token = null;

                if (Persistent.SessionVariables.ContainsKey("StartStudentResponse"))
                {
                    token = ((StartStudentResponse)Persistent.SessionVariables["StartStudentResponse"]).Token;
                }

                _engineProxy.ProcessRequest(new Request[] { new ListMediaServersByTokenRequest() { Token = token } },
                    responses =>
                    {
                        var listMediaServersResponse = responses.Get<ListInstitutionMediaServersResponse>();
                        // Servers with priorities are used when the response carries them;
                        // otherwise each bare URL becomes a server of priority 1.
                        var mediaServers = (listMediaServersResponse.MediaServers != null ? listMediaServersResponse.MediaServers.ToList() :
                            listMediaServersResponse.MediaServerUrls.Select(x => new InstitutionMediaServer(x, 1)).ToList());
                        _logger.DebugFormat("Engine responded with list of {0} media servers.", mediaServers.Count);
                        HandleResponse(callback, mediaServers);
                    },
                    ex =>
                    {   
                        _logger.Debug("Engine didn't respond to request for list of media servers.");
                        // An engine failure is treated like an empty list, so the engine-address
                        // fallback still applies.
                        HandleResponse(callback, new List<InstitutionMediaServer>());
                    });
            }
            catch (Exception ex) {
                _logger.DebugFormat("Exception requesting list of media servers.  Exception message: {0}, Stack trace: {1}", ex.Message, ex.StackTrace);
                HandleResponse(callback, new List<InstitutionMediaServer>());
            }
        }

        private void HandleResponse(Action<IList<InstitutionMediaServer>> callback, List<InstitutionMediaServer> mediaServers)
        {
            // The fallback is used only when no servers were named at all.
            if (!mediaServers.Any())
            {
                var engineMediaServer = GetEngineMediaServer();
                if (engineMediaServer != null)
                {
                    mediaServers.Insert(0, engineMediaServer);
                }
            }
            
            _logger.DebugFormat("Current media servers are: {0}", string.Join("|", mediaServers.Select(u => u.Url).ToArray()));
            callback.Invoke(mediaServers);
        }

        private InstitutionMediaServer GetEngineMediaServer()
        {
            var engineAddress = _preferences.GetString("EngineAddress");
            if (string.IsNullOrEmpty(engineAddress))
            {
                _logger.WarnFormat("Engine address not found in preferences.");
                return null;
            }

            try
            {
                // A full URL is reduced to its host, so any port or path in the stored address is
                // dropped before the media port and path are added.
                if (engineAddress.ToLower().StartsWith("http://") || engineAddress.ToLower().StartsWith("https://"))
                {
                    // Need to try to strip out the protocol if it's there
                    var engineUri = new Uri(engineAddress);
                    engineAddress = engineUri.Host;
                }
                
                if (_application.ForceHttps)
                {
                    return new InstitutionMediaServer(new UriBuilder("https://" + engineAddress) { Port = 8443, Path = "media/" }.ToString(), 1); // notice that we emit a trailing slash on media server path
                }

                return new InstitutionMediaServer(new UriBuilder("http://" + engineAddress) { Port = 8080, Path = "media/" }.ToString(), 1); // notice that we emit a trailing slash on media server path
            }
            catch (Exception e)
            {
                // Any parse failure yields null, so HandleResponse passes the list on empty.
                _logger.WarnFormat("Unable to build the media address from engine address {0}: {1}", engineAddress, e.ToString());
                return null;
            }
        }
    }
}
