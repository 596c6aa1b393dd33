// Boots the app as the player does (Frontpage.Player.Host) against the stand-in backend, started
// in process on a free loopback port, with the Resources that ship with the app; keeps the
// console (the app's log and the server's request lines) for counting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Altetia.UI;
using DRAVAVAN.Frontpage.Controllers.Tutorials;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using Frontpage.Player;
using TMPro;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public abstract class AppTest : EngineTest
    {
        private readonly StringBuilder m_ConsoleLog = new StringBuilder();
        private readonly TextWriter m_ConsoleOut = Console.Out;
        private readonly TextWriter m_ConsoleError = Console.Error;

        /// <summary>The stand-in server the app's hosts map to (StartServerWithData puts another in its place).</summary>
        protected Backend.Server Server { get; private set; }

        protected AppTest()
        {
            Console.SetOut(TextWriter.Synchronized(new ConsoleCopy(m_ConsoleOut, m_ConsoleLog)));
            Console.SetError(TextWriter.Synchronized(new ConsoleCopy(m_ConsoleError, m_ConsoleLog)));
            Server = Backend.Server.Start(0, null);
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_DIR", Path.Combine(AppContext.BaseDirectory, "Resources"));
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", Server.HostMap);
        }

        public override void Dispose()
        {
            base.Dispose();
            Server.Dispose();
            Console.SetOut(m_ConsoleOut);
            Console.SetError(m_ConsoleError);
        }

        /// <summary>Passes console output on and keeps a copy.</summary>
        private sealed class ConsoleCopy : TextWriter
        {
            private readonly TextWriter m_To;
            private readonly StringBuilder m_Copy;

            public ConsoleCopy(TextWriter to, StringBuilder copy)
            {
                m_To = to;
                m_Copy = copy;
            }

            public override Encoding Encoding { get { return Encoding.UTF8; } }

            public override void Write(char value)
            {
                m_To.Write(value);
                lock (m_Copy) { m_Copy.Append(value); }
            }

            public override void Write(string value)
            {
                m_To.Write(value);
                lock (m_Copy) { m_Copy.Append(value); }
            }
        }

        private string[] ConsoleLines()
        {
            lock (m_ConsoleLog) { return m_ConsoleLog.ToString().Split('\n'); }
        }

        /// <summary>The console lines so far (the app's log, logged URLs, tracked events, the server's requests) that contain the text.</summary>
        protected int Logged(string text)
        {
            return ConsoleLines().Count(line => line.Contains(text));
        }

        /// <summary>The requests the stand-in server answered so far whose path and query contain the text.</summary>
        protected int Served(string text)
        {
            return ConsoleLines().Count(line => line.StartsWith("[Server] ") && line.Contains(text));
        }

        /// <summary>
        /// Puts a stand-in server serving the shipped data.json, changed by edit, in place of Server
        /// (for the replies the shipped data never gives); it is ended with the test.
        /// </summary>
        protected Backend.Server StartServerWithData(Action<JsonObject> edit)
        {
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(Backend.Server).Assembly.Location), "data.json");
            JsonObject data = JsonNode.Parse(File.ReadAllText(shipped)).AsObject();
            edit(data);
            string file = Path.Combine(TempDir, "data-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, data.ToJsonString());
            Server.Dispose();
            Server = Backend.Server.Start(0, file);
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", Server.HostMap);
            return Server;
        }

        protected static void Boot()
        {
            Host.Boot();
        }

        /// <summary>The active screen of type T, once frames have brought it up; null after the limit.</summary>
        protected static T WaitFor<T>(int timeoutMs = 20000) where T : AbstractUI
        {
            T found = null;
            Pump(() => (found = Shown<T>()) != null, timeoutMs);
            return found;
        }

        protected static T Shown<T>() where T : AbstractUI
        {
            return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(ui => ui.gameObject.activeInHierarchy && !ui.IsDisposed);
        }

        /// <summary>
        /// Taps as the player does (a name, a label's text such as a tile's title, or PARENT/NAME),
        /// once it is there and the screen has had two seconds, with no loader over it, to slide in
        /// (buttons take taps only after that, as on the phone).
        /// </summary>
        protected static void Tap(string name)
        {
            float settled = Time.time + 2f;
            string last = name.Substring(name.LastIndexOf('/') + 1);
            Pump(() =>
            {
                if (LoaderCovers())
                {
                    settled = Time.time + 2f;
                }
                return Time.time >= settled && (Host.List().Contains(last) || Label(last, byText: true) != null);
            }, 10000);
            if (!Host.Tap(name))
            {
                throw new InvalidOperationException("nothing to tap named " + name + "; active: " + string.Join(", ", Host.List()));
            }
        }

        // As on the phone, a showing loader covers all but the layers in front of it (lower z).
        private static bool LoaderCovers()
        {
            if (AppContent.Instance == null || AppContent.Instance.GlobalLoader == null || !AppContent.Instance.GlobalLoader.IsShowing)
            {
                return false;
            }
            UILayer[] layers = UnityEngine.Object.FindObjectsOfType<UILayer>();
            float loader = layers.First(l => l.name.EndsWith(" LOADER")).transform.localPosition.z;
            return !layers.Any(l => l.transform.localPosition.z < loader && l.ActiveUI != null && l.ActiveUI.gameObject.activeInHierarchy);
        }

        /// <summary>Two simulated seconds, for a panel to slide in and take input.</summary>
        protected static void Settle()
        {
            float settled = Time.time + 2f;
            Pump(() => Time.time >= settled);
        }

        /// <summary>The text of the newest active label of that name (a blank prefab's label is named after its field); null if none.</summary>
        protected static string Label(string name)
        {
            return Label(name, byText: false);
        }

        /// <summary>The texts of the active labels of that name, oldest first.</summary>
        protected static string[] Labels(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(l => l.gameObject.activeInHierarchy && l.name == name).Select(l => l.text).ToArray();
        }

        private static string Label(string nameOrText, bool byText)
        {
            TextMeshProUGUI label = UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>()
                .LastOrDefault(l => l.gameObject.activeInHierarchy && (byText ? l.text : l.name) == nameOrText);
            return label != null ? label.text : null;
        }

        /// <summary>How many active components of type T there are (cells of a list, say).</summary>
        protected static int Active<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Count(c => c.gameObject.activeInHierarchy);
        }

        /// <summary>The error dialog up with that copy key as its header or message (the stand-in locale shows keys it lacks as is), once it is up.</summary>
        protected static GenericError WaitForError(string copyKey, int timeoutMs = 20000)
        {
            GenericError found = null;
            Pump(() => (found = UnityEngine.Object.FindObjectsOfType<GenericError>().LastOrDefault(e => e.gameObject.activeInHierarchy && !e.IsDisposed
                && (e.HeaderLabel.text == copyKey || e.MessageLabel.text == copyKey))) != null, timeoutMs);
            return found;
        }

        protected static void Type(string name, string text)
        {
            if (!Host.Type(name, text))
            {
                throw new InvalidOperationException("no input field named " + name);
            }
        }

        /// <summary>The open web view's page messages the app (a uniwebview:// link, such as "regComplete?uid=…"), once the view is up.</summary>
        protected static void PageSends(string message)
        {
            Assert.True(Pump(() => UnityEngine.Object.FindObjectsOfType<UniWebView>().Any()));
            Host.Page(message);
        }

        /// <summary>The device's push utility hands each payload over once, under its key.</summary>
        protected static void Push(string key, string payload)
        {
            StandIn.Platform = RuntimePlatform.Android;
            Host.Push(key, payload);
        }

        /// <summary>A first run as guest, through the intro and the category pick when it stays up.</summary>
        protected static void BootAsGuest()
        {
            Boot();
            WaitFor<LoginUserPrompt>();
            Tap("m_btnContinueAsGuest");
            WaitFor<ViewIntro>();
            Tap("m_btnSkip");
            ViewCategorySelect pick = WaitFor<ViewCategorySelect>(5000);
            float settled = Time.time + 2f;
            if (pick != null && Pump(() => pick.IsDisposed || (Time.time >= settled && Host.List().Contains("m_btnSkip"))) && !pick.IsDisposed)
            {
                Host.Tap("m_btnSkip");
            }
        }

        /// <summary>Boots on a first run, continues as guest, skips the intro and the category pick, and waits for Home.</summary>
        protected static void BootToHomeAsGuest()
        {
            Boot();
            WaitFor<LoginUserPrompt>();
            Tap("m_btnContinueAsGuest");
            WaitFor<ViewIntro>();
            Tap("m_btnSkip");
            WaitFor<ViewCategorySelect>();
            Tap("m_btnSkip");
            Assert.NotNull(WaitFor<ViewHome>());
        }

        /// <summary>A usable Home on a first run as guest: BootToHomeAsGuest, then the how-to tutorial over it (which holds taps until done) tapped through.</summary>
        protected static void BootToHomeAsGuestAndFinishTutorial()
        {
            BootToHomeAsGuest();
            FinishTutorial();
        }

        /// <summary>Waits for the how-to tutorial and taps its button each time it takes taps again (after each step's animation) until it ends.</summary>
        protected static void FinishTutorial()
        {
            Assert.True(WaitFor<TutorialContent>() != null, "no tutorial; complete " + AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete
                + "; shown " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AbstractUI>().Where(ui => ui.gameObject.activeInHierarchy).Select(ui => ui.name)));
            for (int step = 0; step < 10 && Pump(() => Shown<TutorialContent>() == null || ButtonReady("TutorialBtn"), 20000) && Shown<TutorialContent>() != null; step++)
            {
                Tap("TutorialBtn");
            }
            Assert.True(Pump(() => Shown<TutorialContent>() == null), "the tutorial did not end");
            Assert.True(AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete);
        }

        /// <summary>The named button is shown and takes taps (the tutorial wires its button after each step's animation).</summary>
        protected static bool ButtonReady(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<FPButton>().Any(b => b.name == name && b.gameObject.activeInHierarchy && b.IsInteractible);
        }

        protected static bool IsActive(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>().Any(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>An account made on the stand-in server as its sign-up page makes one (not through the app); the server's reply (uid, gmt).</summary>
        protected JsonNode CreateAccount(string firstName, string email, string password)
        {
            using (HttpClient http = new HttpClient())
            {
                FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "firstName", firstName }, { "email", email }, { "confirmEmail", email }, { "password", password }, { "confirmPassword", password }
                });
                JsonNode reply = JsonNode.Parse(http.PostAsync(Server.BaseUrl + "/api/1.0/auth/register/mini", form).Result.Content.ReadAsStringAsync().Result);
                Assert.Equal(0, (int)reply["errorCode"]);
                return reply;
            }
        }

        /// <summary>On the welcome screen: opens the account panel's sign-in and types the email and password (the password's end of edit sends it).</summary>
        protected static void SignInOnWelcome(string email, string password)
        {
            Tap("m_btnConnectToDRAVAVANAccount");
            Tap("SignInBtn");
            Settle();
            Type("EmailInput", email);
            Type("PasswordInput", password);
        }

        /// <summary>Boots on a first run and signs in by taps on the welcome screen, up to Home.</summary>
        protected static void BootAndSignIn(string email, string password)
        {
            Boot();
            WaitFor<LoginUserPrompt>();
            SignInOnWelcome(email, password);
            Assert.NotNull(WaitFor<ViewHome>());
        }

        /// <summary>
        /// A new member of that user type (ServerConstants.USER_TYPE_*), made on the server and signed in by taps on a
        /// first start, up to Home (the daily bonus prompt is left to the caller); what the server keeps for them.
        /// </summary>
        protected Backend.User BootAndSignInAsNewMember(int userType)
        {
            string email = "m" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            Backend.User user = Server.UserOf((string)CreateAccount("Ann", email, "secret1")["uid"]);
            user.UserType = userType;
            BootAndSignIn(email, "secret1");
            return user;
        }

        /// <summary>Collects the daily bonus from its prompt over Home (a member's first start of the day) and waits for the prompt to go.</summary>
        protected static void CollectDailyBonus()
        {
            Assert.NotNull(WaitFor<PromptDailyBonus>());
            Tap("m_btnCollectTokenBonus");
            Assert.True(Pump(() => Shown<PromptDailyBonus>() == null, 20000));
        }
    }
}
