/*
 * Composes the container as InjectionRoot binds it and tests the media stack end to end. The tests
 * cover which media server is listed and chosen, how file names resolve to server or cache paths,
 * and how media lists are read. They also check what downloaded, cached, embedded or missing media
 * turn into. Each test gets a fresh temp persistentDataPath and a local server for the shipped
 * data folder, whose address is stored as the EngineAddress pref. Asynchronous lookups are pumped
 * with Frames.RunUntil until their task or callback completes, and Dispose stops the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.Source.Framework;
using Assets.Source.Framework.Downloads;
using Lanvania.Activities;
using Lanvania.Activities.Media;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Event;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Uniject.Impl;
using UnityEngine;
using Xunit;
using Zenject;
using static Game.Tests.Frames;

namespace Game.Tests
{
    /// <summary>Media servers, paths, downloads, media sets and global media, composed as InjectionRoot binds them.</summary>
    public class MediaTests : IDisposable
    {
        private readonly StandIn.StandInServer _server;
        private readonly string _shipped = Path.Combine(AppContext.BaseDirectory, "data");

        public MediaTests()
        {
            PlayerLoop.Reset();
            // A new folder per test, so media cached by one test is never found by another.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "media-tests-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            _server = Frames.Serve(_shipped);
            // The locator reads the engine's address from this pref.
            PlayerPrefs.SetString("EngineAddress", _server.Address);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>The bindings InjectionRoot makes, media among them.</summary>
        private static DiContainer Compose()
        {
            var c = Frames.InjectionRootBindings();
            // Every composition starts with the MediaServerInfo reset, so no best server is set
            // until a test sets one.
            c.Resolve<ISessionData>().MediaServerInfo.Reset();
            return c;
        }

        [Fact]
        public void LocatorListsTheEngineServers_ElseOneOnTheEngineHost_ElseNone()
        {
            var locator = Compose().Resolve<IMediaServerLocator>();
            // The engine answers with its own list: one server, with priority 1.
            var servers = locator.GetMediaServers().Result.ToList();
            Assert.Equal("http://" + _server.Address + "/media/", servers.Single().Url);
            Assert.Equal(1, servers[0].Priority);

            // An engine on a free port that nothing answers on leaves one fallback server on the
            // engine's host at port 8080. With no engine address there are none.
            PlayerPrefs.SetString("EngineAddress", "http://127.0.0.1:" + Frames.FreePort() + "/engine");
            Assert.Equal("http://127.0.0.1:8080/media/", Compose().Resolve<IMediaServerLocator>().GetMediaServers().Result.Single().Url);

            PlayerPrefs.DeleteKey("EngineAddress");
            Assert.Empty(Compose().Resolve<IMediaServerLocator>().GetMediaServers().Result);
        }

        [Fact]
        public void ChooserTakesTheServerThatAnswers_ElseTheDefault()
        {
            var empty = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "empty")).FullName;
            using (var failing = Frames.Serve(empty))
            {
                var c = Compose();
                var info = c.Resolve<ISessionData>().MediaServerInfo;
                // The failing server serves an empty folder, so the priority 1 server lacks the
                // probed file and the priority 2 one is chosen. The choice is stored as
                // BestMediaServer and reported as the MediaServer analytics dimension.
                info.MediaServers.Add(new MediaServer { Url = "http://" + failing.Address + "/media/", Priority = 1 });
                info.MediaServers.Add(new MediaServer { Url = "http://" + _server.Address + "/media/", Priority = 2 });
                Uri chosen = null;
                var chooser = c.Resolve<IMediaServerChooser>();
                chooser.GetBestMediaServer("Global.iml.bytes", u => chosen = u);
                RunUntil(() => chosen != null);
                Assert.Equal("http://" + _server.Address + "/media/", chosen.ToString());
                Assert.Equal(chosen.ToString(), info.BestMediaServer);
                Assert.Equal(chosen.ToString(), ((AnalyticsProxy)c.Resolve<IAnalytics>()).Dimensions[AnalyticsDimension.MediaServer]);

                // Cleared and then asked for a file no server has, the chooser falls back to
                // UMediaUrl.
                chooser.ClearBestMediaServer();
                chosen = null;
                chooser.GetBestMediaServer("Missing.iml.bytes", u => chosen = u);
                RunUntil(() => chosen != null);
                Assert.Equal(MediaPathResolver.UMediaUrl, chosen.ToString());

                chooser.ClearBestMediaServer();
                info.MediaServers.Clear();
                // An unparseable URL gives the fallback at once: the callback has already run when
                // the assert checks it, with no frames pumped.
                info.MediaServers.Add(new MediaServer { Url = "not a server", Priority = 1 });
                chosen = null;
                chooser.GetBestMediaServer("Global.iml.bytes", u => chosen = u);
                Assert.Equal(MediaPathResolver.UMediaUrl, chosen.ToString());
            }
        }

        [Fact]
        public void PathsAreLocalOnceCached_UnlessCachingIsDisabled()
        {
            var c = Compose();
            c.Resolve<ISessionData>().MediaServerInfo.BestMediaServer = "http://" + _server.Address + "/media/";
            var resolver = c.Resolve<IMediaPathResolver>();
            // Before caching, a name maps to the best server plus a folder named for its first two
            // characters, so ab12.png goes to media/ab/ab12.png.
            Assert.Equal("http://" + _server.Address + "/media/ab/ab12.png", resolver.GetUri("ab12.png"));
            // Once cached, the same name resolves to a file URI under Media/ab in
            // persistentDataPath.
            c.Resolve<IMediaCacher>().Cache("ab12.png", new byte[] { 1 });
            var local = new Uri(Path.Combine(Application.persistentDataPath, "Media", "ab", "ab12.png")).AbsoluteUri;
            Assert.Equal(local, resolver.GetUri("ab12.png"));
            // A newly resolved resolver reads the CachingMode pref and then gives the server URL,
            // even though the file is cached.
            PlayerPrefs.SetString("CachingMode", "Disabled");
            Assert.StartsWith("http://", c.Resolve<IMediaPathResolver>().GetUri("ab12.png"));
        }

        [Fact]
        public void GlobalMediaAndStubs_ThenActivityMediaDownloadedCachedAndFoundLocally()
        {
            var c = Compose();
            // Fetches the Global media list and prepares the stubs that take the place of media
            // that fail to load.
            var global = c.Resolve<GlobalMediaContainer>().DownloadGlobalMediaAndPrepareStubs();
            RunUntil(() => global.IsCompleted);
            Assert.NotNull(global.Result.GetMediaRecord("NavBar_Background"));
            var stub = c.Resolve<IStub>();
            Assert.IsType<GraphicElement>(stub.GraphicElementLoader.MediaElement);

            var set = c.Resolve<IMediaSetFactory>().LookupMedia("Initial", 1, true);
            RunUntil(() => set.IsCompleted);
            Assert.NotNull(set.Result.GetMediaRecord("NavBar_Pause"));
            // After these two lookups the IML file list holds exactly the Global and Initial
            // lists.
            var kept = c.Resolve<IImlFileList>().GetIMLFileList().Result.ToList();
            Assert.Equal(new[] { "Global", "Initial" }, kept.Select(i => i.ActivityName).OrderBy(n => n));
            var factory = c.Resolve<MediaElementLoaderFactory>();
            // The concrete factory and its interface resolve to one instance.
            Assert.Same(factory, c.Resolve<IMediaElementLoaderFactory>());
            // The log joins the aggregate's consumers here, so it sees only the requests made from
            // this point on.
            var network = new NetworkLog();
            ((NetworkEventsAggregate)c.Resolve<INetworkEvents>()).Consumers.Add(network);
            var names = new[] { "Initial_Background", "Initial_Instruction", "Initial_Wave" };
            var loaders = names.Select(n => factory.Create(set.Result.GetMediaRecord(n))).ToList();
            // Gone and GoneToo point at files the server lacks.
            var gone = new GraphicRecord { Name = "Gone", Md5Url = "ffff.png" };
            var missing = factory.Create(gone);
            loaders.Add(missing);
            var noAnimation = factory.Create(new AnimationRecord { Name = "GoneToo", Md5Url = "fffe.tar" });
            loaders.Add(noAnimation);
            loaders.ForEach(l => l.Load());
            // CheckDownloadStatus turns true for every loader, the failed ones included, since the
            // loop waits on all of them.
            RunUntil(() => loaders.All(l => l.CheckDownloadStatus()));

            // The shipped background is 4 pixels wide. The instruction is a 2-second clip with
            // cues año at 500 and b at 1250.
            var texture = ((UnityTexture2D)((GraphicElement)loaders[0].MediaElement).Texture).Texture;
            Assert.Equal(4, texture.width);
            var audio = (AudioElement)loaders[1].MediaElement;
            Assert.Equal(2f, ((UnityAudioClip)audio.Clip).Clip.length, 3);
            Assert.Equal(new[] { "año@500", "b@1250" }, audio.CuePoints.Select(p => p.Name + "@" + p.Time));
            Assert.Contains("frames", ((AnimationElement)loaders[2].MediaElement).JsonText);
            // Each failed load takes the stub's own element, the same instance.
            Assert.Same(stub.GraphicElementLoader.MediaElement, missing.MediaElement);
            Assert.Same(stub.AnimationElementLoader.MediaElement, noAnimation.MediaElement);
            Assert.True(factory.GetBytesDownloaded() > 0);
            // Five requests start and two of them fail. The failed paths are sorted so the order
            // in which they finish does not matter.
            Assert.Equal(5, network.Started.Count);
            Assert.Equal(new[] { "/media/ff/ffff.png", "/media/ff/fffe.tar" }, network.Failed.Select(u => new Uri(u).AbsolutePath).OrderByDescending(u => u));

            // Removing the record that took the stub leaves the stub's texture in place.
            factory.Remove(gone);
            Assert.NotNull(((GraphicElement)stub.GraphicElementLoader.MediaElement).Texture);
            factory.Dispose();
            // A second composition after Dispose finds all three files in the cache: nothing is
            // downloaded, and the audio's cues are read again.
            var second = Compose().Resolve<MediaElementLoaderFactory>();
            var again = names.Select(n => second.Create(set.Result.GetMediaRecord(n))).ToList();
            again.ForEach(l => l.Load());
            RunUntil(() => again.All(l => l.CheckDownloadStatus()));
            Assert.Equal(0, second.GetBytesDownloaded());
            Assert.Equal(2, ((AudioElement)again[1].MediaElement).CuePoints.Count);
        }
    
        /// <summary>
        /// Records every URL requested, and separately those whose completion carried an error.
        /// </summary>
        private class NetworkLog : INetworkEvents
        {
            public readonly System.Collections.Generic.List<string> Started = new System.Collections.Generic.List<string>();
            public readonly System.Collections.Generic.List<string> Failed = new System.Collections.Generic.List<string>();

            public void RequestStarted(string url)
            {
                Started.Add(url);
            }

            public void RequestCompleted(string url, string error)
            {
                if (error != null) Failed.Add(url);
            }
        }

        private IMediaSet InitialMedia(DiContainer c)
        {
            // Sets the best server directly so no chooser runs, then waits for the Initial media
            // list.
            c.Resolve<ISessionData>().MediaServerInfo.BestMediaServer = "http://" + _server.Address + "/media/";
            var set = c.Resolve<IMediaSetFactory>().LookupMedia("Initial", 1, false);
            RunUntil(() => set.IsCompleted);
            return set.Result;
        }

        [Fact]
        public void CuePointsAreReachedWhileTheInstructionPlays()
        {
            var c = Compose();
            // timesThrough is 2 only for AudioManager's constructor, and the manager exposes it as
            // TimesThrough.
            c.BindValue<int>().To(2).WhenConstructorArgument<AudioManager>("timesThrough");
            c.Bind<IAudioManager>().ToSingle<AudioManager>();
            var audio = c.Resolve<IAudioFactory>().Create(InitialMedia(c), "Initial_Instruction", AudioType.spoken_sentence);
            var heard = new System.Collections.Generic.List<string>();
            // Each event is logged with Time.time so that its offset from the start can be
            // measured.
            audio.Started += (s, e) => heard.Add("started@" + Time.time);
            audio.CuePointReached += (s, e) => heard.Add(e.CuePoint.Name + "@" + Time.time);
            audio.Stopped += (s, e) => heard.Add("stopped@" + Time.time);
            var manager = c.Resolve<IAudioManager>();
            Assert.Equal(2, ((AudioManager)manager).TimesThrough);
            var played = manager.PlayInstruction(audio, true);
            RunUntil(() => played.IsComplete);
            // Events come in order: the start, the cues at 0.5 and 1.25 seconds, and the stop when
            // the 2-second clip ends, each within a small frame margin.
            Assert.Equal(new[] { "started", "año", "b", "stopped" }, heard.Select(h => h.Split('@')[0]));
            var at = heard.Select(h => float.Parse(h.Split('@')[1], System.Globalization.CultureInfo.InvariantCulture)).ToList();
            Assert.InRange(at[1] - at[0], 0.5f, 0.6f);
            Assert.InRange(at[2] - at[0], 1.25f, 1.3f);
            Assert.InRange(at[3] - at[0], 2f, 2.05f);
            Assert.False(audio.IsPlaying);

            // A second play, interrupted after 0.3 seconds, completes at once and still raises
            // Stopped.
            var again = manager.PlayInstruction(audio, false);
            PlayerLoop.Step();
            PlayerLoop.Run(0.3f);
            manager.InterruptAllAudio();
            Assert.True(again.IsComplete);
            Assert.Equal("stopped", heard.Last().Split('@')[0]);
        }

        [Fact]
        public void KeyedAudioSetWaitsForDownloads_AndKeepsTheFirstOfAKey()
        {
            var c = Compose();
            var state = c.Resolve<StateManager>();
            var audios = new AudioAssetManager(c.Resolve<IAudioFactory>(), state, InitialMedia(c));
            // Adding puts the StateManager into waiting until the audio has downloaded.
            audios.Add("instruction", "Initial_Instruction");
            Assert.True(state.IsWaiting);
            RunUntil(() => !state.IsWaiting);
            Assert.True(audios["instruction"].IsDownloaded);
            // A key already present is refused and keeps its first audio. An unknown audio name is
            // still added when the last argument is false, with no downloaders.
            Assert.False(audios.TryAdd("instruction", "Stub_Audio"));
            Assert.Equal("Initial_Instruction", audios["instruction"].AudioName);
            Assert.True(audios.TryAdd("nothing", "NoSuchAudio", AudioType.Sound, false));
            Assert.Empty(audios["nothing"].AudioDownloaders);
        }
    
        [Fact]
        public void MediaListsKeepTheClientsEncodingAndTheDataSet_AMissingListFaults()
        {
            var c = Compose();
            // The reader accepts single-quoted JSON.
            var iml = c.Resolve<IMLFileReader>().Read("{'ActivityName':'A','CompletedDatasets':[2],'Media':[" +
                "{'Name':'s','MediaType':'Audio','Md5Url':'a1.ogg','Compression':'OGG'},{'Name':'s','MediaType':'Audio','Md5Url':'a2.mp3','Compression':'MP3'}," +
                "{'Name':'g','MediaType':'Graphic','Md5Url':'g1.png','DataSets':[2]}]}");
            // Of the two records named s, only the first, the OGG one, is kept. g lists data set
            // 2, so it appears for 2 but not for 1.
            Assert.Equal(new[] { "a1.ogg", "g1.png" }, iml.GetMediaRecords(2).Select(r => r.Md5Url));
            Assert.Equal(new[] { "a1.ogg" }, iml.GetMediaRecords(1).Select(r => r.Md5Url));
            Assert.IsType<GraphicRecord>(iml.GetMediaRecords(2).Last());

            c.Resolve<ISessionData>().MediaServerInfo.BestMediaServer = "http://" + _server.Address + "/media/";
            // A list the server lacks faults the lookup task.
            var lookup = c.Resolve<IMediaSetFactory>().LookupMedia("NoSuchActivity", 1, true);
            RunUntil(() => lookup.IsCompleted);
            Assert.True(lookup.IsFaulted);
        }

        [Fact]
        public void AssetBundleIsCachedRawThenLoadedFromTheCacheAsABundle()
        {
            var data = Path.Combine(Application.persistentDataPath, "bundles");
            Directory.CreateDirectory(Path.Combine(data, "media", "bb"));
            // A three-byte file is served as bb01.unity3d.
            File.WriteAllBytes(Path.Combine(data, "media", "bb", "bb01.unity3d"), new byte[] { 1, 2, 3 });
            using (var bundles = Frames.Serve(data))
            {
                var c = Compose();
                c.Resolve<ISessionData>().MediaServerInfo.BestMediaServer = "http://" + bundles.Address + "/media/";
                var record = new AssetBundleRecord { Name = "Bundle", Md5Url = "bb01.unity3d" };
                var loader = c.Resolve<IMediaElementLoaderFactory>().Create(record, MediaElementCreationFlags.None);
                loader.Load();
                // The bytes are cached and the element ends with a bundle, with 3 bytes counted as
                // downloaded.
                RunUntil(() => loader.CheckDownloadStatus());
                Assert.NotNull(((AssetBundleElement)loader.MediaElement).AssetBundle);
                Assert.True(c.Resolve<IMediaPathResolver>().FileExistsLocally("bb01.unity3d"));
                Assert.Equal(3, loader.DownloadedSize);

                // bb02 is written to the served folder before the Embedded load, which also ends
                // with a bundle.
                File.WriteAllBytes(Path.Combine(data, "media", "bb", "bb02.unity3d"), new byte[] { 4 });
                var embedded = c.Resolve<IMediaElementLoaderFactory>().Create(new AssetBundleRecord { Name = "Other", Md5Url = "bb02.unity3d" }, MediaElementCreationFlags.Embedded);
                embedded.Load();
                RunUntil(() => embedded.CheckDownloadStatus());
                Assert.NotNull(((AssetBundleElement)embedded.MediaElement).AssetBundle);
            }
        }

        [Fact]
        public void AnimationWithoutAnAtlasOrUnreadableTakesTheStubs_WhichOutlivesIt()
        {
            var c = Compose();
            var global = c.Resolve<GlobalMediaContainer>().DownloadGlobalMediaAndPrepareStubs();
            RunUntil(() => global.IsCompleted);
            var stub = (AnimationElement)c.Resolve<IStub>().AnimationElementLoader.MediaElement;
            var tar = new MemoryStream();
            // leaveOpen keeps the stream usable after the writer's Dispose writes the archive's
            // end blocks.
            using (var writer = new System.Formats.Tar.TarWriter(tar, true))
            {
                writer.WriteEntry(new System.Formats.Tar.UstarTarEntry(System.Formats.Tar.TarEntryType.RegularFile, "a.json") { DataStream = new MemoryStream(new byte[] { (byte)'{', (byte)'}' }) });
            }
            // Both files are cached directly, so both loads read from the cache: a tar holding
            // only a.json, and 1024 bytes that form no tar at all.
            c.Resolve<IMediaCacher>().Cache("cc01.tar", tar.ToArray());
            c.Resolve<IMediaCacher>().Cache("cc02.tar", Enumerable.Repeat((byte)'x', 1024).ToArray());
            var factory = c.Resolve<IMediaElementLoaderFactory>();
            var records = new[] { new AnimationRecord { Name = "NoAtlas", Md5Url = "cc01.tar" }, new AnimationRecord { Name = "Torn", Md5Url = "cc02.tar" } };
            var loaders = records.Select(r => factory.Create(r)).ToList();
            loaders.ForEach(l => l.Load());
            RunUntil(() => loaders.All(l => l.CheckDownloadStatus()));
            var elements = loaders.Select(l => (AnimationElement)l.MediaElement).ToList();
            // The atlas-less tar keeps its own JSON but takes the stub's texture. The unreadable
            // file takes both the stub's JSON and its texture.
            Assert.Equal(new[] { "{}", stub.JsonText }, elements.Select(e => e.JsonText));
            Assert.All(elements, e => Assert.Same(stub.Texture, e.Texture));

            // After both records are removed and a frame passes, Unity's bool conversion shows the
            // shared stub texture was not destroyed.
            foreach (var record in records) factory.Remove(record);
            PlayerLoop.Step();
            Assert.True(((UnityTexture2D)stub.Texture).Texture);
        }

        [Fact]
        public void AudioOnASoundChannelIsDownloadedAndPassesItsVolumeOn()
        {
            // A one-second clip: 22050 samples at 22050 Hz, one channel.
            var clip = new UnityAudioClip(AudioClip.Create("Chime", 22050, 1, 22050, false));
            var audio = new Audio(Compose().Resolve<ISoundChannelFactory>().Create(clip, null), "Chime");
            // A channel built from a clip already in memory counts as downloaded at once.
            Assert.True(audio.IsDownloaded);
            var volumes = new System.Collections.Generic.List<float>();
            audio.VolumeLevelUpdated += (s, e) => volumes.Add(e.Volume);
            // Playing, raising Started, then running 0.3 seconds yields volume updates.
            audio.Play();
            audio.RaiseStartedEvent(this, new AudioEventArgs());
            PlayerLoop.Run(0.3f);
            Assert.NotEmpty(volumes);
        }
    
        [Fact]
        public void EmbeddedMediaIsLoadedFromTheShippedResources()
        {
            var logo = new Texture2D(8, 4);
            var chime = AudioClip.Create("Chime", 22050, 1, 22050, false);
            // The assets are registered under EmbeddedMedia/ plus the record's name, and the
            // Embedded loads find them by that name rather than by Md5Url.
            Resources.Register("EmbeddedMedia/Logo", logo);
            Resources.Register("EmbeddedMedia/Chime", chime);
            var factory = Compose().Resolve<IMediaElementLoaderFactory>();
            var graphic = factory.Create(new GraphicRecord { Name = "Logo", Md5Url = "ab01.png" }, MediaElementCreationFlags.Embedded);
            var audio = factory.Create(new AudioRecord { Name = "Chime", Md5Url = "ab02.ogg" }, MediaElementCreationFlags.Embedded);
            graphic.Load();
            audio.Load();
            // Embedded loads finish inside Load: the status is true with no frames run, and
            // nothing counts as downloaded.
            Assert.True(graphic.CheckDownloadStatus() && audio.CheckDownloadStatus());
            Assert.Same(logo, ((UnityTexture2D)((GraphicElement)graphic.MediaElement).Texture).Texture);
            Assert.Same(chime, ((UnityAudioClip)((AudioElement)audio.MediaElement).Clip).Clip);
            Assert.Equal(0, factory.GetBytesDownloaded());
        }
    }
}
