// App code that works through the outside-library stand-ins: the encrypted config reply and a
// tween-driven play-in.
using System;
using System.Text;
using Altetia.Locale;
using Altetia.NetworkREST;
using DRAVAVAN.Frontpage.Controllers.Errors;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Preloader;
using DRAVAVAN.Frontpage.UI;
using UnityEngine;
using Xunit;

namespace Frontpage.Tests
{
    public class AppTests : EngineTest
    {
        /// <summary>
        /// The test sets these shared AppContent fields, so they are cleared before the base
        /// teardown; otherwise the next test would start with this test's environment, managers and
        /// camera.
        /// </summary>
        public override void Dispose()
        {
            AppContent content = AppContent.Instance;
            content.Environment = null;
            content.CachedServerData = null;
            content.RestManager = null;
            content.LocaleManager = null;
            content.AppData = null;
            content.Camera2DUI = null;
            base.Dispose();
        }

        [Fact]
        public void ConfigReplyIsDecryptedWithTheServerKey()
        {
            string json = "{\"errorCode\":0,\"expires\":0,\"appConfigs\":{"
                + "\"Launch\":{\"MinAppVersionAndroid\":\"0.0\",\"RecAppVersionAndroid\":\"0.0\"},"
                + "\"Config\":{\"ProductName\":\"DRAVAVAN Frontpage\",\"StoreURLAndroid\":\"https://store.example/app\"},"
                + "\"Api\":{\"IsLeanplumEnabled\":false},\"Copy\":{\"CP_BTN_OK\":\"OK\"}},"
                + "\"horoscopeSigns\":[\"Aries\",\"Taurus\"]}";
            // The server's key: the bytes of ENCRYPTION_SERVER_KEY, which the app holds as hex.
            Blowfish server = new Blowfish(Convert.ToHexString(Encoding.UTF8.GetBytes(ServerConstants.ENCRYPTION_SERVER_KEY)));
            // The ciphertext is Base64-encoded with its trailing '=' padding stripped, so the app
            // is tested on an unpadded reply.
            string reply = Convert.ToBase64String(server.Encrypt_ECB(Encoding.UTF8.GetBytes(json))).TrimEnd('=');

            string requested = null;
            using (LoopbackServer loopback = new LoopbackServer(Backend.Server.FreePort(), (request, body) =>
            {
                requested = request.Url.AbsolutePath;
                return LoopbackServer.Text(200, reply);
            }))
            {
                AppContent content = AppContent.Instance;
                // The command builds its request URL from Environment, so pointing it at the
                // loopback keeps the call off any real host.
                content.Environment = loopback.BaseURL;
                content.CachedServerData = new CachedServerDataVO();
                content.RestManager = new RESTManager();
                content.LocaleManager = new LocaleManager();

                LoadServerDataCommand command = new LoadServerDataCommand();
                bool complete = false;
                command.OnComplete += (s, e) => complete = true;
                // OnComplete is the only signal that the load finished; the Pump below keeps
                // running frames until the handler has set complete.
                command.Start();

                Assert.True(Pump(() => complete));
                Assert.Equal("/app/config", requested);
                Assert.Equal("DRAVAVAN Frontpage", content.AppData.Config.ProductName);
                // The JSON carries MinAppVersionAndroid, which shows up as Launch.MinAppVersion.
                Assert.Equal("0.0", content.AppData.Launch.MinAppVersion);
                Assert.Equal(new[] { "Aries", "Taurus" }, content.AppData.HoroscopeSigns);
                Assert.Equal("OK", content.LocaleManager.GetCopy("CP_BTN_OK"));
            }
        }

        [Fact]
        public void ErrorPopupPlayInSlidesInAndCompletesAfterItsTween()
        {
            // The popup's play-in uses Camera2DUI; Dispose clears it again.
            Camera camera = new GameObject("Camera2DUI").AddComponent<Camera>();
            camera.orthographicSize = 5f;
            AppContent.Instance.Camera2DUI = camera;

            GameObject instance = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("GenericError"));
            GenericError popup = instance.GetComponent<GenericError>();
            popup.InitData(new GenericErrorController(GenericErrorDataVO.Create().AddHeader("Oops").AddButton("OK"), null));
            Transform modal = null;
            foreach (Transform child in popup.transform)
            {
                modal = child.name == "m_modalTransform" ? child : modal;
            }
            float restY = modal.position.y;

            bool complete = false;
            popup.OnPlayInComplete += (s, e) => complete = true;
            popup.PlayIn();

            // PlayIn moves the modal to its start position at once, 10 units above rest, and has
            // not yet reported completion.
            Assert.False(complete);
            Assert.Equal(restY + 10f, modal.position.y, 3);
            // RunUntil steps at most 60 frames; the check that follows allows 1 ms for float error
            // in simulated time.
            Assert.True(StandIn.RunUntil(() => complete, 60));
            Assert.True(Time.time >= 0.5f - 0.001f, "completed at " + Time.time + " s, before the 0.5 s slide");
            Assert.Equal(restY, modal.position.y, 3);
        }
    }
}
