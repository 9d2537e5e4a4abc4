using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the tests share: frames run while downloads and server calls answer on their threads, the stand-in
    /// server, and the program's own bindings.</summary>
    internal static class Frames
    {
        /// <summary>Frames run until done, at most the given real seconds; fails with the last log lines if not done.</summary>
        public static void RunUntil(Func<bool> done, double seconds = 20)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                PlayerLoop.Step();
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(done(), string.Join("\n", Debug.Lines.Where(l => !l.Contains("Preference")).TakeLast(25)));
        }

        /// <summary>A loopback port nothing listens on.</summary>
        public static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The stand-in server on a free loopback port, answering from the data folder.</summary>
        public static StandIn.StandInServer Serve(string data)
        {
            var server = new StandIn.StandInServer(FreePort(), data);
            server.Start();
            return server;
        }

        /// <summary>A copy of the folder with all it holds (a test's own copy of the stand-in server's data).</summary>
        public static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var folder in Directory.GetDirectories(from)) CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        /// <summary>The program's own bindings: the activity scene's InjectionRoot installed into a new container, its
        /// Start left to the test.</summary>
        public static Zenject.DiContainer InjectionRootBindings()
        {
            var root = new GameObject("InjectionRoot").AddComponent<InjectionRoot>();
            root.enabled = false;
            var container = new Zenject.DiContainer();
            container.Install(root);
            return container;
        }
    }
}
