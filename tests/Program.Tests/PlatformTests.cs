/*
 * Covers the platform services around the games: share buttons, analytics events, the in-app web
 * view, file upload, the JSON converter settings and the VR rig. Tests that need a logged-in
 * account call EnterItec or log in on the world map against TestHost's local server, and they stop
 * that server in a finally block so a failed assert does not leave it running. Results are checked
 * through captured Console.Error output, Analytics.SentEvents, the WebViewObject's recorded state,
 * a raw TCP receiver, and the transforms of the VR rig. The VR tests share WorkSpaceWithVrRig,
 * which marks the peripheral connected and attaches the test Pointer to the controller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ElraVex;
using Newtonsoft.Json;
using solvodex;
using Start;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Platform services: sharing, analytics, the in-app web page, the global JSON settings and
    /// the VR layer.
    /// </summary>
    public class PlatformTests
    {
        /// <summary>
        /// Logs in on the world map (an account past the first-time guide) and opens the race
        /// game's scene.
        /// </summary>
        static void EnterItec()
        {
            TestHost.FreshData();
            TestHost.StartServer();
            // A new program run: no venue has been entered yet.
            TA_EditorApplication.CurrentVenueName = string.Empty;
            // Logs in through the world map's login form; the 0.2 s wait gives the login reply
            // time to arrive before the next scene loads.
            TestHost.Run("WorldMap", "click LogBtn", "type usernameInputF teacher", "type passwordInputF xyz98765", "click confirmLoginBtn", "wait 0.2");
            SceneManager.LoadScene("ITEC");
            // Half a second lets the ITEC scene finish starting before its buttons are clicked.
            Host.Wait(0.5f);
        }

        [Fact]
        public void ShareButtonsShareTheRaceContentAndTheResultReachesTheHandler()
        {
            EnterItec();
            try
            {
                // Logging is switched on so the share handler's Debug output reaches
                // Console.Error, which is redirected below.
                Debug.logger.logEnabled = true;
                TextWriter console = Console.Error;
                var log = new StringWriter();
                Console.SetError(log);
                try
                {
                    TestHost.Execute("click m_BtnQQ", "click m_BtnQQZone");
                }
                finally
                {
                    // Restored in finally so a failing click does not leave the process writing
                    // into the test's buffer.
                    Console.SetError(console);
                }

                Assert.Contains("share successfully - share result :", log.ToString());
                // The QQ share payload carries the race game's title as JSON.
                Assert.Matches("share to QQ: .*\"title\":\"Programming car race\"", log.ToString());
                Assert.Matches("share to QZone: .*\"titleUrl\":\"http://competition.example/\"", log.ToString());
            }
            finally
            {
                TestHost.StopServer();
            }
        }

        [Fact]
        public void TuningAPartSendsItsAnalyticsEvent()
        {
            EnterItec();
            try
            {
                TestHost.Execute("click m_button_EnterRace", "click m_UIButton_Change", "click PartDetail2/m_ButtonSelf");
                // Selecting the second part detail records a "change Engine" event with no
                // parameters.
                Assert.Contains(new KeyValuePair<string, IDictionary<string, object>>("change Engine", null), Analytics.SentEvents);
            }
            finally
            {
                TestHost.StopServer();
            }
        }

        [Fact]
        public void EnablingTheWebPageLoadsItsUrlWithTheSessionCookie()
        {
            TestHost.FreshData();
            TestHost.StartServer();
            try
            {
                TestHost.Run("WorldMap", "click LogBtn", "type usernameInputF student", "type passwordInputF abc12345", "click confirmLoginBtn", "wait 0.2");
                string session = TA_ProjectManager.Instance.cookies["session"];

                GameObject page = new GameObject("WebPage");
                // The object starts inactive so Url is set before the component is enabled; Unity
                // runs OnEnable at once when a component is added to an active object.
                page.SetActive(false);
                page.AddComponent<SampleWebView>().Url = "http://127.0.0.1/match news";
                page.SetActive(true);
                Host.Step(2);

                WebViewObject view = UnityEngine.Object.FindObjectOfType<WebViewObject>();
                // The space in the path is sent percent-encoded.
                Assert.Equal("http://127.0.0.1/match%20news", view.Url);
                // The login's session cookie is forwarded as a Cookie header.
                Assert.Equal("session=" + session, view.CustomHeaders["Cookie"]);
                Assert.Contains(view.EvaluatedJS, js => js.Contains("Unity.call('ua='"));

                // Enabled again, the page takes the place of the one before.
                page.SetActive(false);
                page.SetActive(true);
                Host.Step(2);
                // Only one WebViewObject remains after the second enable.
                Assert.Single(UnityEngine.Object.FindObjectsOfType<WebViewObject>());
            }
            finally
            {
                TestHost.StopServer();
            }
        }

        /// <summary>UploadFile posts the file's bytes, as a plain receiver on a free loopback port reads them.</summary>
        [Fact]
        public void UploadFileSendsTheFileItself()
        {
            // Port 0 lets the system pick a free loopback port; Start before the upload lets the
            // connection queue until it is accepted.
            var receiver = new TcpListener(IPAddress.Loopback, 0);
            receiver.Start();
            try
            {
                BusinessAPI.UploadFile(Encoding.UTF8.GetBytes("my saved world"), "http://127.0.0.1:" + ((IPEndPoint)receiver.LocalEndpoint).Port + "/upload");
                using (TcpClient sender = receiver.AcceptTcpClient())
                {
                    // A 2000 ms receive timeout makes Read throw instead of hanging if the body
                    // never arrives.
                    sender.ReceiveTimeout = 2000;
                    var request = new StringBuilder();
                    var buffer = new byte[4096];
                    int read;
                    // Reads until the body text has been seen or the sender closes the stream,
                    // since the request can arrive in several chunks.
                    while (!request.ToString().Contains("my saved world") && (read = sender.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                    {
                        request.Append(Encoding.UTF8.GetString(buffer, 0, read));
                    }
                    // A minimal 200 reply with an empty body answers the uploader's request.
                    sender.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\n\r\n"));
                    Assert.Contains("my saved world", request.ToString());
                }
            }
            finally
            {
                receiver.Stop();
            }
        }

        [Fact]
        public void AtStartJsonKeepsVectorsAndEnumsAsTheProjectSavesThem()
        {
            TestHost.FreshData();
            var saved = new KeyValuePair<TA_Venue, Vector3>(TA_Venue.Physics, new Vector3(1f, 2.5f, -3f));

            string json = JsonConvert.SerializeObject(saved, TA_Serialization.ConverterSettings);
            var loaded = JsonConvert.DeserializeObject<KeyValuePair<TA_Venue, Vector3>>(json, TA_Serialization.ConverterSettings);

            // The enum key is written by name, not as a number.
            Assert.Contains("\"Key\":\"Physics\"", json);
            // The Vector3 survives the round trip unchanged.
            Assert.Equal(saved, loaded);
        }

        /// <summary>
        /// A pointer as the VR SDK's pointers extend the project's base pointer.
        /// </summary>
        class Pointer : SolvodexBasePointer
        {
            /// <summary>
            /// Every callback is a no-op; the pointer only has to exist for the pointer manager to
            /// select it, with a 10-unit reach and zero radius.
            /// </summary>
            public override void OnInputModuleEnabled() { }
            public override void OnInputModuleDisabled() { }
            public override void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive) { }
            public override void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive) { }
            public override void OnPointerExit(GameObject targetObject) { }
            public override void OnPointerClickDown() { }
            public override void OnPointerClickUp() { }
            public override float GetMaxPointerDistance() { return 10f; }
            public override void GetPointerRadius(out float innerRadius, out float outerRadius) { innerRadius = outerRadius = 0f; }
        }

        /// <summary>
        /// The WorkSpace scene with the VR rig's devices: headset, debug keys, the Daydream
        /// controller (with its pointer) and the two Polaris controller models.
        /// </summary>
        static GameObject WorkSpaceWithVrRig()
        {
            TestHost.FreshData();
            TA_EditorApplication.CurrentVenueName = string.Empty;
            TestHost.Run("WorkSpace");
            // The peripheral is marked connected so the rig reads the test's orientation and
            // buttons.
            SolvodexPeripheral.Connected = true;
            GameObject rig = TA_Editor.Instance.SolvodexGo;
            // The test Pointer is attached under the Daydream controller, where the check on
            // SolvodexPointerManager.Pointer expects it.
            SceneKit.Child(rig.transform.Find("DaydreamController").gameObject, "Pointer", true, typeof(Pointer));
            return rig;
        }

        static Transform Part(GameObject rig, string path)
        {
            // Paths are relative to the rig; Transform.Find returns null for a missing path.
            return rig.transform.Find(path);
        }

        [Fact]
        public void InVrTheControllerModelsFollowTheController()
        {
            GameObject rig = WorkSpaceWithVrRig();
            TestHost.Execute("click VRToggle");
            SolvodexPeripheral.Orientation = Quaternion.Euler(0f, 90f, 0f);
            SolvodexPeripheral.Buttons[2] = true;
            Polaris.SetAxis(Polaris_Axis.Right_Controller_STICK_X, 20000);
            Polaris.SetAxis(Polaris_Axis.Right_Controller_RT, 500);
            Polaris.SetKey(Polaris_Key.Left_Controller_X, true);
            // Two frames let the rig read the device state set above.
            Host.Step(2);

            // Turning VR on sets the frame rate to 70.
            Assert.Equal(70, Application.targetFrameRate);
            Assert.IsType<Pointer>(SolvodexPointerManager.Pointer);
            Quaternion device = SolvodexPeripheral.Orientation;
            // The controller's rotation matches the device quaternion with x and y negated, within
            // 0.1 degrees.
            Assert.True(Quaternion.Angle(new Quaternion(-device.x, -device.y, device.z, device.w), Part(rig, "DaydreamController").rotation) < 0.1f);
            // A right stick X reading of 20000 moves the stick model to local x 0.1.
            Assert.Equal(0.1f, Part(rig, "SolvodexRightControllerModel/stick").localPosition.x, 4);
            // A right trigger reading of 500 tilts the trigger model to 338 degrees about x.
            Assert.Equal(338f, Part(rig, "SolvodexRightControllerModel/trigger").localEulerAngles.x, 2);
            SolvodexLeftControllerModel left = rig.GetComponentInChildren<SolvodexLeftControllerModel>();
            // With the left X key held, the XA button's renderer uses the model's material1.
            Assert.Same(left.material1, Part(rig, "SolvodexLeftControllerModel/XA").GetComponent<MeshRenderer>().material);
        }

        [Fact]
        public void VrPlayMovesTheRigAndTheDebugKeysActOnTheDevice()
        {
            GameObject rig = WorkSpaceWithVrRig();
            Transform camera = Camera.main.transform;
            Vector3 cameraPosition = camera.position;
            TestHost.Execute("click VRToggle");
            Assert.True(rig.activeSelf);
            // When VR is toggled on, the rig starts at the main camera's position.
            Assert.Equal(cameraPosition, rig.transform.position);

            TestHost.Execute("axis Vertical 1", "wait 1", "axis Vertical 0");
            // One second of forward input moves the rig more than 0.5 units along the camera's
            // forward direction.
            Assert.True(Vector3.Dot(rig.transform.position - cameraPosition, camera.forward) > 0.5f);

            TestHost.Execute("key M", "key F");
            // The M and F debug keys switch the device to monoscopic and frozen.
            Assert.True(SolvodexDevice._instance.GetMonoScopic());
            Assert.True(SolvodexDevice._instance.GetFreezed());

            // End shuts the library down: the controller is no longer read until the rig is
            // enabled again (V turns the current neck off and on).
            TestHost.Execute("key C");
            SolvodexPeripheral.Orientation = Quaternion.Euler(0f, 0f, 45f);
            Host.Step(2);
            Assert.Equal(Quaternion.identity, Part(rig, "DaydreamController").rotation);
            TestHost.Execute("key V");
            Assert.NotEqual(Quaternion.identity, Part(rig, "DaydreamController").rotation);

            TestHost.Execute("click VRToggle");
            Assert.False(rig.activeSelf);
            // When VR is turned off, the rig is deactivated and the camera is back where it
            // started.
            Assert.Equal(cameraPosition, camera.position);
        }
    }
}
