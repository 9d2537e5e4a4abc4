using System.Collections.Generic;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// Hands the URL the application was started with (once, at the first start), and every URL the
    /// platform reports later, to each URL handler.
    /// </summary>
    public class UrlDelegator
    {
        private static bool _startUrlHandled;
        private readonly List<IUrlHandler> _urlHandlers;
        private readonly List<IUrlUpdateNotifier> _urlUpdateNotifiers;
        private readonly IApplication _application;

        public UrlDelegator(List<IUrlHandler> urlHandlers, List<IUrlUpdateNotifier> urlUpdateNotifiers, IApplication application)
        {
            _urlHandlers = urlHandlers;
            _urlUpdateNotifiers = urlUpdateNotifiers;
            _application = application;
        }

        public void Start()
        {
            foreach (var notifier in _urlUpdateNotifiers)
            {
                notifier.UrlUpdated += HandleUrl;
            }
            if (!_startUrlHandled && !string.IsNullOrEmpty(_application.AbsoluteUrl))
            {
                HandleUrl(_application.AbsoluteUrl);
            }
            _startUrlHandled = true;
        }

        private void HandleUrl(string url)
        {
            foreach (var handler in _urlHandlers)
            {
                handler.HandleUrl(url);
            }
        }
    }
}
