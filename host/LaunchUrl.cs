// The platform's part in launch links and settings: a URL handed to the running game (input line "url <launch url>")
// becomes the application's URL and is reported through the scene's IUrlUpdateNotifier list (which InjectionRoot
// binds); the machine's client_settings.json is installed where the game reads it.
using System;
using System.Collections.Generic;
using System.IO;
using Lanvania.Interface.Framework;
using UnityEngine;
using Zenject;

namespace Host
{
    public class LaunchUrl : IUrlUpdateNotifier
    {
        private static readonly LaunchUrl Instance = new LaunchUrl();

        public event Action<string> UrlUpdated;

        public static void Open(string url)
        {
            Application.absoluteURL = url;
            if (Instance.UrlUpdated != null) Instance.UrlUpdated(url);
        }

        /// <summary>Reports later URLs to the newly composed scene only.</summary>
        public static void Join(DiContainer container)
        {
            Instance.UrlUpdated = null;
            container.Resolve<List<IUrlUpdateNotifier>>().Add(Instance);
        }

        /// <summary>Copies the shipped client_settings.json and hosts.json into the game's data folder unless there.</summary>
        public static void InstallSettings()
        {
            foreach (var name in new[] { "client_settings.json", "hosts.json" })
            {
                var installed = Path.Combine(Application.persistentDataPath, name);
                if (!File.Exists(installed)) File.Copy(Path.Combine(AppContext.BaseDirectory, name), installed);
            }
        }
    }
}
