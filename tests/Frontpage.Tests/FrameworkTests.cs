// The framework's (src/Altetia) jobs, then the error paths its code checks.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Altetia.AssetManagement;
using Altetia.Cache;
using Altetia.Command;
using Altetia.Core;
using Altetia.MiniJSON;
using Altetia.NetworkREST;
using Altetia.Plugins.BuildNumber;
using Altetia.Security.Crypto;
using Altetia.UI;
using Altetia.Util;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    /// <summary>
    /// Names the library this app needs. The UI test writes a manifest entry with the same key,
    /// LibApp, so the two strings must match.
    /// </summary>
    [UIRequiredLibrary("LibApp")]
    public class TestApp : KApplication
    {
        /// <summary>
        /// Set only from the initialization hook. The UI test polls it before it creates the
        /// UIManager, so no screen is shown until this hook has run.
        /// </summary>
        public bool Ready;

        protected override void OnAppInternalsInitialized()
        {
            Ready = true;
        }
    }

    /// <summary>
    /// The layer name must match the one the test passes to AddLayer. The library key must match an
    /// entry in the manifest the test writes, or the screen has nothing to load from.
    /// </summary>
    [UILayer("VIEW"), UIRequiredLibrary("LibScreenA")]
    public class TestScreenA : AbstractUI
    {
        /// <summary>
        /// Polled together with the type check, so the test waits for Init to have run on the very
        /// instance that is now active.
        /// </summary>
        public bool Initialized;

        public override void Init()
        {
            Initialized = true;
        }
    }

    /// <summary>
    /// Inherits Init and Initialized from TestScreenA but declares its own library, LibScreenB, so
    /// showing it needs a second manifest entry.
    /// </summary>
    [UILayer("VIEW"), UIRequiredLibrary("LibScreenB")]
    public class TestScreenB : TestScreenA
    {
    }

    /// <summary>
    /// The component type that GetNewAssetComponent is asked for on the asset whose Path is
    /// "TestWidget".
    /// </summary>
    public class TestWidget : MonoBehaviour
    {
    }

    /// <summary>
    /// A service whose method, attempts and validation a test sets.
    /// </summary>
    public class TestService : RESTService
    {
        /// <summary>
        /// Returned as is by ValidateResponseData. A test sets it to false to get a reply that
        /// arrives but fails validation.
        /// </summary>
        public bool Valid = true;
        /// <summary>
        /// Set only by OverridePopulateSuccessData. The tests expect it to stay false after a
        /// normal GET success and to be true under FORCE_SUCCESS.
        /// </summary>
        public bool Populated;

        /// <summary>
        /// Defaults give one attempt and a 0.1 s retry wait. The closed-port case passes 3 attempts
        /// at 0.5 s, so at least two 0.5 s waits, 1 s in all, come before its failure.
        /// </summary>
        public TestService(string url, RESTRequestMethod method = RESTRequestMethod.GET, int attempts = 1, float retrySeconds = 0.1f)
        {
            URL = url;
            RequestMethod = method;
            MaxAttempts = attempts;
            RetryTimeoutSeconds = retrySeconds;
        }

        /// <summary>
        /// Exposes the protected payloads so assertions can read what came back.
        /// </summary>
        public string Text { get { return m_ResponseTextPayload; } }

        public byte[] Bytes { get { return m_ResponseBytePayload; } }

        /// <summary>
        /// Wraps the protected AddParam. The echo test shows GET params land in the query (?a=1)
        /// and POST params in a form body (b=x%20y).
        /// </summary>
        public void Param(string key, object value)
        {
            AddParam(key, value);
        }

        protected override bool ValidateResponseData()
        {
            return Valid;
        }

        protected override void OverridePopulateSuccessData()
        {
            Populated = true;
        }
    }

    /// <summary>
    /// Records its start and end; completes at once or after some frames.
    /// </summary>
    public class RecordCommand : BaseCommand
    {
        /// <summary>
        /// The label put in front of " start" and " done" in the log.
        /// </summary>
        private readonly string m_Name;
        /// <summary>
        /// Shared by every command in a sequence, so the log shows how their starts and ends
        /// interleave.
        /// </summary>
        private readonly List<string> m_Log;
        /// <summary>
        /// With 0, Done runs inside Start, so "start" and "done" are logged back to back before
        /// Start returns.
        /// </summary>
        private readonly int m_Frames;

        public RecordCommand(string name, List<string> log, int frames)
        {
            m_Name = name;
            m_Log = log;
            m_Frames = frames;
        }

        /// <summary>
        /// State goes to Running before anything is logged. With zero frames the command completes
        /// before Start returns.
        /// </summary>
        public override void Start()
        {
            CurrentState = CommandState.Running;
            m_Log.Add(m_Name + " start");
            if (m_Frames == 0)
            {
                Done();
            }
            else
            {
                // Otherwise Done is scheduled m_Frames frames later through UpdateUtil.
                UpdateUtil.CallLaterFrames(m_Frames, Done);
            }
        }

        private void Done()
        {
            // Logged before DispatchComplete, so a command's "done" always comes before the next
            // command's "start".
            m_Log.Add(m_Name + " done");
            DispatchComplete();
        }
    }

    public class FrameworkTests : EngineTest
    {
        /// <summary>
        /// Builds the JSON by plain concatenation with no escaping, so key, assetKey and path must
        /// hold no quote or backslash. The result is one library with one internal package, Main,
        /// holding one asset.
        /// </summary>
        private static string InternalLibrary(string key, string assetKey, string path)
        {
            return "{\"Key\":\"" + key + "\",\"Packages\":{\"Main\":{\"Key\":\"Main\",\"IsInternal\":true,\"Assets\":{\""
                + assetKey + "\":{\"Key\":\"" + assetKey + "\",\"Path\":\"" + path + "\"}}}}}";
        }

        /// <summary>
        /// One package, Main, with one asset, Widget, at path TestWidget, and one ANDROID bundle
        /// with the given MD5 at version 3. The loading test expects the URL
        /// base/ANDROID/LibWidgets_Main_ANDROID_3.unity3d, built from these values.
        /// </summary>
        private static AssetLibraryVO BundleLibrary(string key, string md5)
        {
            AssetPackageVO package = new AssetPackageVO();
            package.Key = "Main";
            package.Assets = new Dictionary<string, AssetVO> { { "Widget", new AssetVO { Key = "Widget", Path = "TestWidget" } } };
            package.AssetBundles = new Dictionary<string, AssetBundleVO> { { "ANDROID", new AssetBundleVO { AssetPlatform = "ANDROID", MD5 = md5, Version = 3 } } };
            AssetLibraryVO library = new AssetLibraryVO();
            library.Key = key;
            library.Packages = new Dictionary<string, AssetPackageVO> { { "Main", package } };
            return library;
        }

        [Fact]
        public void UIManagerShowLoadsLibrariesAndSwapsTheScreenOnItsLayer()
        {
            // The app config gives a single 1X asset mode from width 0 and turns off loading
            // external bundles from streaming assets.
            WriteResource("AltetiaApplicationVO.txt",
                "{\"AssetManager\":{\"ShouldLoadExternalBundlesFromStreamingAssets\":false},\"AssetModes\":[{\"Key\":\"1X\",\"AssetMultiplier\":1,\"MinScreenWidth\":0}]}");
            // One internal library for each library key the app and the two screens declare, each
            // asset key matching the key passed to Show.
            WriteResource("InitialAssetLibraries/AggregateAssetManifestLibraries.txt", "{\"AssetLibraries\":["
                + InternalLibrary("LibApp", "AppAsset", "AppAsset") + ","
                + InternalLibrary("LibScreenA", "TestScreenA.prefab", "Screens/TestScreenA") + ","
                + InternalLibrary("LibScreenB", "TestScreenB.prefab", "Screens/TestScreenB") + "]}");

            // Adding the component starts the app. The test waits, with a bound of 10, for the
            // initialization hook.
            TestApp app = new GameObject("App").AddComponent<TestApp>();
            Assert.True(StandIn.RunUntil(() => app.Ready, 10));

            UIManager ui = new GameObject("UI").AddComponent<UIManager>();
            ui.AddLayer("VIEW", 0f);
            // The UILayer on the layer transform is what holds the layer's ActiveUI.
            UILayer layer = ui.GetLayerTransform("VIEW").GetComponent<UILayer>();

            ui.Show<TestScreenA>("TestScreenA.prefab");
            Assert.True(StandIn.RunUntil(() => layer.ActiveUI is TestScreenA a && a.Initialized, 10));
            // Kept so the test can check that showing B disposes it.
            AbstractUI first = layer.ActiveUI;

            ui.Show<TestScreenB>("TestScreenB.prefab");
            Assert.True(StandIn.RunUntil(() => layer.ActiveUI is TestScreenB b && b.Initialized, 10));
            // Showing B on the same layer must dispose A.
            Assert.True(first.IsDisposed);
            Assert.Equal("VIEW", layer.ActiveUI.CurrentLayer);
            // The new screen is parented to its layer's transform.
            Assert.Same(layer.transform, layer.ActiveUI.transform.parent);
        }

        [Fact]
        public void UpdateUtilCallsLaterAndCancels()
        {
            List<string> fired = new List<string>();
            // The id is kept so it can be cancelled again after it has already fired.
            uint frames = UpdateUtil.CallLaterFrames(2, () => fired.Add("frames"));
            UpdateUtil.CallLaterSeconds(0.5f, () => fired.Add("seconds"));
            uint cancelled = UpdateUtil.CallLaterFrames(1, () => fired.Add("cancelled"));
            // Cancelled before any frame runs, so "cancelled" must never appear.
            UpdateUtil.CancelCall(cancelled);

            StandIn.RunFrame();
            Assert.Empty(fired);
            // CallLaterFrames(2) fires on the second frame after the call, not the first.
            StandIn.RunFrame();
            Assert.Equal(new[] { "frames" }, fired);
            // The 0.5 s call has not fired after 14 frames but has after 17, so these counts
            // depend on how much time each RunFrame advances.
            StandIn.RunFrames(12);
            Assert.Equal(new[] { "frames" }, fired);
            StandIn.RunFrames(3);
            Assert.Equal(new[] { "frames", "seconds" }, fired);

            // Cancelling 0, an id that has already fired and an id that was never issued must all
            // be harmless, and scheduling must still work afterwards.
            UpdateUtil.CancelCall(0);
            UpdateUtil.CancelCall(frames);
            UpdateUtil.CancelCall(uint.MaxValue);
            // The test requires newly issued ids to be nonzero.
            Assert.NotEqual(0u, UpdateUtil.CallLaterFrames(1, () => fired.Add("again")));
            StandIn.RunFrame();
            Assert.Equal("again", fired[fired.Count - 1]);
        }

        [Fact]
        public void SequentialCommandRunsItsCommandsInOrder()
        {
            List<string> log = new List<string>();
            SequentialCommand sequence = new SequentialCommand();
            sequence.AppendCommand(new RecordCommand("A", log, 1));
            sequence.AppendCommand(new RecordCommand("B", log, 0));
            sequence.AppendCommand(new RecordCommand("C", log, 2));
            sequence.OnComplete += (s, e) => log.Add("sequence done");

            sequence.Start();
            // A needs one frame, so after Start only A has begun.
            Assert.Equal(new[] { "A start" }, log);
            StandIn.RunFrame();
            // One frame ends A. B completes at once and C starts, so 2 of 3 commands are complete:
            // progress is 2/3, checked to three decimals.
            Assert.Equal(2f / 3f, sequence.Progress, 3);
            Assert.True(StandIn.RunUntil(() => sequence.CurrentState == CommandState.Complete, 5));
            // C takes two more frames. The sequence's own completion is logged last.
            Assert.Equal(new[] { "A start", "A done", "B start", "B done", "C start", "C done", "sequence done" }, log);
        }

        [Fact]
        public void RESTServiceCompletesGetAndPostAndFailsAfterItsRetries()
        {
            // The echo reply is method|query|body|content type, so one string shows how each
            // request was sent.
            using (LoopbackServer server = new LoopbackServer(Backend.Server.FreePort(), (request, body) =>
                LoopbackServer.Text(200, request.HttpMethod + "|" + request.Url.Query + "|" + body + "|" + request.ContentType)))
            {
                TestService get = new TestService(server.BaseURL + "/echo");
                get.Param("a", 1);
                TestService post = new TestService(server.BaseURL + "/echo", RESTRequestMethod.POST);
                post.Param("b", "x y");
                int successes = 0;
                get.AddSuccessCallback((s, e) => successes++).Call();
                // Both calls are made before any pumping, so both are in flight together.
                post.AddSuccessCallback((s, e) => successes++).Call();

                Assert.True(Pump(() => successes == 2));
                // The GET has query ?a=1, no body and no content type, giving "GET|?a=1||".
                Assert.Equal("GET|?a=1||", get.Text);
                // The space in "x y" is sent as %20 in a form-encoded POST body.
                Assert.Equal("POST||b=x%20y|application/x-www-form-urlencoded", post.Text);
                Assert.False(get.Populated);
            }

            // A free port with nothing listening gives a connection failure on every attempt.
            TestService closed = new TestService("http://127.0.0.1:" + Backend.Server.FreePort() + "/none", RESTRequestMethod.GET, 3, 0.5f);
            int failures = 0;
            float failedAt = 0f;
            closed.AddFailureCallback((s, e) => { failures++; failedAt = Time.time; }).Call();
            Assert.True(Pump(() => failures > 0));
            // Thirty more frames show the failure callback fires once, not once per attempt.
            StandIn.RunFrames(30);
            Assert.Equal(1, failures);
            // Three attempts leave two waits of 0.5 s between them, so failure cannot come before
            // 1 s. The 0.001 allows for float rounding.
            Assert.True(failedAt >= 1f - 0.001f, "failed at " + failedAt + " s, before two retries of 0.5 s");
            Assert.NotEmpty(closed.ServerMessage);
        }

        [Fact]
        public void RESTServiceRetriesErrorStatusButNotFailedValidationAndOverridesOnlyWhenForced()
        {
            ConcurrentDictionary<string, int> hits = new ConcurrentDictionary<string, int>();
            using (LoopbackServer server = new LoopbackServer(Backend.Server.FreePort(), (request, body) =>
            {
                // Counts requests per path, so retries can be told apart from single calls.
                hits.AddOrUpdate(request.Url.AbsolutePath, 1, (k, n) => n + 1);
                // Only /error answers 500; every other path answers 200 with "ok".
                return LoopbackServer.Text(request.Url.AbsolutePath == "/error" ? 500 : 200, "ok");
            }))
            {
                TestService error = new TestService(server.BaseURL + "/error", RESTRequestMethod.GET, 2);
                TestService invalid = new TestService(server.BaseURL + "/invalid", RESTRequestMethod.GET, 2) { Valid = false };
                int failures = 0;
                error.AddFailureCallback((s, e) => failures++).Call();
                invalid.AddFailureCallback((s, e) => failures++).Call();
                Assert.True(Pump(() => failures == 2));
                // The 500 is retried up to MaxAttempts, giving two hits.
                Assert.Equal(2, hits["/error"]);
                // A reply that fails validation is not retried: one hit only.
                Assert.Equal(1, hits["/invalid"]);
                Assert.Equal("Response data failed validation", invalid.ServerMessage);
            }

            // A static setting that stays in force for every later service in the process until it
            // is assigned again.
            RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR = RESTResponseOverrideBehaviour.FORCE_SUCCESS;
            // No server listens here, yet FORCE_SUCCESS must still run the success path and
            // populate.
            TestService forced = new TestService("http://127.0.0.1:" + Backend.Server.FreePort() + "/none");
            bool succeeded = false;
            forced.AddSuccessCallback((s, e) => succeeded = true).Call();
            Assert.True(StandIn.RunUntil(() => succeeded, 3));
            Assert.True(forced.Populated);

            // With the cache fallback, a reply that isn't text (an image) comes back from the cache
            // byte for byte once its server is gone.
            RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR = RESTResponseOverrideBehaviour.FORCE_CACHE_FALLBACK;
            byte[] image = { 0x89, 0x50, 0x4e, 0x47, 0xff, 0x00, 0xd8 };
            string url;
            using (LoopbackServer server = new LoopbackServer(Backend.Server.FreePort(), (request, body) => (200, image)))
            {
                // Declared outside the using block, so the same URL can be requested again after
                // the server is gone.
                url = server.BaseURL + "/image.png";
                TestService online = new TestService(url);
                succeeded = false;
                online.AddSuccessCallback((s, e) => succeeded = true).Call();
                Assert.True(Pump(() => succeeded));
            }
            // The same URL is now unreachable, so success can only come from the cache.
            TestService cached = new TestService(url);
            succeeded = false;
            cached.AddSuccessCallback((s, e) => succeeded = true).Call();
            Assert.True(Pump(() => succeeded));
            // The cached payload must match the served bytes exactly.
            Assert.Equal(image, cached.Bytes);
        }

        // The queue runs its services one at a time; one disposed before it finished (a screen left mid-call),
        // active or waiting, holds it no longer.
        [Fact]
        public void RESTManagerQueueGoesOnPastServicesDisposedActiveOrWaiting()
        {
            ConcurrentQueue<string> paths = new ConcurrentQueue<string>();
            using (LoopbackServer server = new LoopbackServer(Backend.Server.FreePort(), (request, body) =>
            {
                paths.Enqueue(request.Url.AbsolutePath);
                return LoopbackServer.Text(200, "ok");
            }))
            {
                RESTManager manager = new RESTManager();
                TestService active = new TestService(server.BaseURL + "/active");
                TestService waiting = new TestService(server.BaseURL + "/waiting");
                TestService next = new TestService(server.BaseURL + "/next");
                bool done = false;
                next.AddSuccessCallback((s, e) => done = true);
                // Both services are queued and disposed before any pumping: the first while it is
                // the active call, the second while it still waits its turn.
                manager.CallService(active);
                manager.CallService(waiting);
                active.Dispose();
                waiting.Dispose();
                manager.CallService(next);
                // Only next's success sets done, so a stalled queue shows up as a timed-out Pump.
                Assert.True(Pump(() => done));
                Assert.DoesNotContain("/waiting", paths);
            }
        }

        [Fact]
        public void VOSavedThroughLocalStorageLoadsBack()
        {
            DateTime expiry = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            LocalCacheManifestVO saved = new LocalCacheManifestVO();
            saved.BytesTotal = 42;
            saved.CachedItems["k"] = new LocalCacheItemVO { Key = "k", FilePath = "cached/file.png", BytesTotal = 7, UTCExpiryDate = expiry };
            // Save writes klcmvo.dat under the persistent data path.
            Assert.True(saved.LocalStorage.Save());
            // The item's path must not appear as plain text anywhere in the saved file.
            Assert.DoesNotContain("cached/file.png", File.ReadAllText(Path.Combine(Application.persistentDataPath, "klcmvo.dat")));

            // A fresh object loads from the same file, so every field compared must have made the
            // round trip.
            LocalCacheManifestVO loaded = new LocalCacheManifestVO();
            Assert.True(loaded.LocalStorage.Load());
            Assert.Equal(42, loaded.BytesTotal);
            LocalCacheItemVO item = loaded.CachedItems["k"];
            Assert.Equal("cached/file.png", item.FilePath);
            Assert.Equal(7, item.BytesTotal);
            Assert.Equal(expiry, item.UTCExpiryDate);
        }

        [Fact]
        public void LocalStorageLoadFailsOnMissingEmptyOrForeignFile()
        {
            string path = Path.Combine(Application.persistentDataPath, "klcmvo.dat");
            LocalCacheManifestVO vo = new LocalCacheManifestVO();
            // With no file yet, Load returns false.
            Assert.False(vo.LocalStorage.Load());

            // An empty file also makes Load return false.
            File.WriteAllBytes(path, new byte[0]);
            Assert.False(vo.LocalStorage.Load());

            // Data encrypted under a key from a different passphrase fails to load and leaves
            // BytesTotal at its default 0.
            File.WriteAllBytes(path, AESHasher.Encrypt(AESHasher.GetHashKey("another key"), Encoding.UTF8.GetBytes("{\"BytesTotal\":1}")));
            Assert.False(vo.LocalStorage.Load());
            Assert.Equal(0, vo.BytesTotal);
        }

        [Fact]
        public void AssetLibraryLoadsFromItsBundleAndItsAssetIsInstantiated()
        {
            // The MD5 in the library is computed from these exact bytes, so the integrity check
            // passes.
            byte[] bundle = Encoding.UTF8.GetBytes("bundle bytes");
            string requested = null;
            using (LoopbackServer server = new LoopbackServer(Backend.Server.FreePort(), (request, body) =>
            {
                requested = request.Url.AbsolutePath;
                return (200, bundle);
            }))
            {
                AssetManager manager = AssetManager.Instance;
                manager.AssetManagerVO = new AssetManagerVO();
                // Bundle URLs are built from this base, as the path assertion further on shows.
                manager.DefaultExternalBundleURL = server.BaseURL + "/bundles";
                AssetLibraryVO library = BundleLibrary("LibWidgets", MD5Util.MD5HashToHexString(bundle));
                manager.AddAssetLibraryVO(library);

                // Released while its bundle comes in, the library still answers the next load.
                manager.LoadLibrary("LibWidgets").Unload();
                // The first load is released right away. The test waits until its bundle request
                // reaches the server.
                Assert.True(Pump(() => requested != null));
                // The condition is always false, so this only lets time pass for the released load
                // to settle.
                Pump(() => false, 500);
                bool loaded = false;
                manager.LoadLibrary("LibWidgets").OnLoadSuccess += (s, e) => loaded = true;
                Assert.True(Pump(() => loaded));
                // The requested path is the base path, then platform, then
                // key_package_platform_version.
                Assert.Equal("/bundles/ANDROID/LibWidgets_Main_ANDROID_3.unity3d", requested);
                Assert.True(manager.IsLibraryCached("LibWidgets"));

                TestWidget first = manager.GetNewAssetComponent<TestWidget>("Widget");
                TestWidget second = manager.GetNewAssetComponent<TestWidget>("Widget");
                Assert.NotNull(first);
                Assert.NotNull(second);
                // Each call must produce a separate GameObject instance.
                Assert.NotSame(first.gameObject, second.gameObject);
            }
        }

        [Fact]
        public void AssetManagerRejectsUnknownLibraryAndBundleWithWrongMD5()
        {
            AssetManager manager = AssetManager.Instance;
            manager.AssetManagerVO = new AssetManagerVO();
            // Assert.Throws needs the exact type, so an unknown key must throw Exception itself,
            // not a subclass.
            Assert.Throws<Exception>(() => manager.LoadLibrary("NoSuchLibrary"));

            using (LoopbackServer server = new LoopbackServer(Backend.Server.FreePort(), (request, body) => LoopbackServer.Text(200, "tampered")))
            {
                manager.DefaultExternalBundleURL = server.BaseURL;
                // The expected MD5 is of "original", while the server sends "tampered", so the
                // hashes differ.
                manager.AddAssetLibraryVO(BundleLibrary("LibBroken", MD5Util.MD5HashToHexString(Encoding.UTF8.GetBytes("original"))));
                bool failed = false;
                bool loaded = false;
                AssetLibraryLoader loader = manager.LoadLibrary("LibBroken");
                loader.OnLoadFailure += (s, e) => failed = true;
                loader.OnLoadSuccess += (s, e) => loaded = true;
                // Waiting for either outcome keeps the test bounded whichever event fires, before
                // it requires failure.
                Assert.True(Pump(() => failed || loaded));
                Assert.True(failed);
                // A bundle that fails its MD5 check is not cached.
                Assert.False(manager.IsLibraryCached("LibBroken"));
            }
        }

        [Fact]
        public void JsonGivesDictionariesListsLongsDoublesAndNullForBadInput()
        {
            Dictionary<string, object> parsed = (Dictionary<string, object>)Json.Deserialize("{\"list\":[1,2.5,\"s\",true,null],\"object\":{\"n\":3}}");
            List<object> list = (List<object>)parsed["list"];
            // Whole numbers come back as long and fractions as double, so 1 is 1L, not an int.
            Assert.Equal(new object[] { 1L, 2.5d, "s", true, null }, list.ToArray());
            // Nested objects are dictionaries too, with numbers again as long.
            Assert.Equal(3L, ((Dictionary<string, object>)parsed["object"])["n"]);

            // Malformed, empty and null input all give null instead of throwing.
            Assert.Null(Json.Deserialize("{\"unclosed\":"));
            Assert.Null(Json.Deserialize(""));
            Assert.Null(Json.Deserialize(null));
        }

        [Fact]
        public void BuildNumbersCompareByNumericPartsAsMinusOneZeroOrOne()
        {
            // Parts compare as numbers: 9 is less than 10, though "1.9" sorts after "1.10" as
            // text.
            Assert.Equal(-1, BuildNumberPlugin.CompareBuildNumbers("1.9", "1.10"));
            Assert.Equal(1, BuildNumberPlugin.CompareBuildNumbers("2.0", "1.99"));
            // A missing part compares as zero, so "1" equals "1.0".
            Assert.Equal(0, BuildNumberPlugin.CompareBuildNumbers("1.0", "1"));
            // Non-numeric parts still give an order, with "a" before "c" here.
            Assert.Equal(-1, BuildNumberPlugin.CompareBuildNumbers("1.a", "1.c"));
            // The startup check shows an update dialog when the build is older than "0.0".
            Assert.NotEqual(-1, BuildNumberPlugin.CompareBuildNumbers(BuildNumberPlugin.GetBuildNumber(), "0.0"));
        }
    }
}
