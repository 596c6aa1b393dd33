// Boots the app as the player does (Frontpage.Player.Host) against the stand-in backend, started
// in process on a free loopback port, with the Resources that ship with the app.
using System;
using System.IO;
using System.Linq;
using Altetia.UI;
using Frontpage.Player;
using UnityEngine;

namespace Frontpage.Tests
{
    public abstract class AppTest : EngineTest
    {
        protected readonly Backend.Server Server;

        protected AppTest()
        {
            Server = Backend.Server.Start(0, null);
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_DIR", Path.Combine(AppContext.BaseDirectory, "Resources"));
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", Server.HostMap);
        }

        public override void Dispose()
        {
            base.Dispose();
            Server.Dispose();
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
        /// Taps the named object as the player does, once it is there and the screen has had two
        /// seconds to slide in (buttons take taps only after that, as on the phone).
        /// </summary>
        protected static void Tap(string name)
        {
            float settled = Time.time + 2f;
            if (!Pump(() => Time.time >= settled && Host.List().Contains(name), 10000) || !Host.Tap(name))
            {
                throw new InvalidOperationException("nothing to tap named " + name + "; active: " + string.Join(", ", Host.List()));
            }
        }

        protected static void Type(string name, string text)
        {
            if (!Host.Type(name, text))
            {
                throw new InvalidOperationException("no input field named " + name);
            }
        }

        /// <summary>Boots on a first run, continues as guest, skips the intro and the category pick, and waits for Home.</summary>
        protected static void BootToHomeAsGuest()
        {
            Boot();
            WaitFor<DRAVAVAN.Frontpage.UI.LoginUserPrompt>();
            Tap("m_btnContinueAsGuest");
            WaitFor<DRAVAVAN.Frontpage.UI.ViewIntro>();
            Tap("m_btnSkip");
            WaitFor<DRAVAVAN.Frontpage.UI.ViewCategorySelect>();
            Tap("m_btnSkip");
            WaitFor<DRAVAVAN.Frontpage.UI.ViewHome>();
        }
    }
}
