/*
 * Checks token handling end to end. A local server is started over a temporary data folder, a
 * student logs in, and the token is left to expire, so the next data read must refresh it. A
 * made-up token is then put in place, and the read must fail. Console output is captured and
 * filtered to the request lines, whose order is the final check. Each instance uses its own folder
 * and restores the console when disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Lanvania.Interface.Framework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The cloud's bearer tokens, against the stand-in server, whose answers are read off its console lines.</summary>
    public class TokenTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps runs from sharing a data folder.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "token-" + Guid.NewGuid().ToString("N"));
        private readonly TextWriter _console = Console.Out;
        /// <summary>
        /// Receives console output once redirected, so the server's request lines can be read back.
        /// </summary>
        private readonly StringWriter _wire = new StringWriter();

        public void Dispose()
        {
            // The console is restored first so later tests write to the real output.
            Console.SetOut(_console);
            Directory.Delete(_data, true);
        }

        [Fact]
        public void ACallAfterTheTokenExpiredCarriesTheRefreshedOneAndAMadeUpTokenIsRefused()
        {
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            Directory.CreateDirectory(_data);
            // Tokens last 4 seconds, so the 5 second sleep below outlasts the first one.
            File.WriteAllText(Path.Combine(_data, "cloud.json"), "{\"tokenSeconds\": 4}");
            File.WriteAllText(Path.Combine(_data, "students.json"), "[{\"UserName\": \"ana\", \"Password\": \"apple\"}]");
            using (var server = Frames.Serve(_data))
            {
                var container = Frames.InjectionRootBindings();
                container.Resolve<IPreferences>().SetString("CloudAddress", server.Address);
                container.Resolve<IPreferences>().SetString("CloudSiteCode", "abc@qa");
                // Redirected only now, so output from starting the server and container is not
                // captured, but the login request is.
                Console.SetOut(_wire);
                var login = container.Resolve<IServerLogin>().Login("ana", "apple");
                Frames.RunUntil(() => login.IsCompleted);
                Assert.True(login.Result);
                Thread.Sleep(5000);
                // Each call resolves the provider, subscribes, requests Note and pumps frames
                // until the callback sets success, then returns it.
                Func<bool?> read = () =>
                {
                    bool? success = null;
                    var provider = container.Resolve<IStudentDataProvider>();
                    provider.OnGetValueCompleted += (s, e) => success = e.Success;
                    provider.GetValueAsync("Note");
                    Frames.RunUntil(() => success != null);
                    return success;
                };
                Assert.True(read());
                // The made-up token is not yet expired, so no refresh is attempted. It is sent as
                // is, and the server answers 401.
                container.Resolve<IOAuthTokenInfo>().ParseJson("{\"access_token\": \"made-up\", \"expires_in\": 4}");
                Assert.False(read());
            }
            // Expected: the login POST, the refresh POST before the first read, that read's 200,
            // then the 401. Only lines starting with a method and a path are kept.
            Assert.Equal(new[] { "POST /token -> 200", "POST /token -> 200", "GET /manager/studentdata/Note -> 200", "GET /manager/studentdata/Note -> 401" },
                         _wire.ToString().Split('\n').Where(l => l.StartsWith("GET /") || l.StartsWith("POST /")));
        }
    }
}
