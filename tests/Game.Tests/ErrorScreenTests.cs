/*
 * Tests for the troubleshooting links on the error screen and the message boxes they open. Each
 * test starts from the error screen scene with a problem already reported through the injection
 * root's problem notifier and one frame stepped, then clicks through the host by object path and
 * reads the text meshes found at those paths.
 */
using Assets.Prefabs.SadCat;
using Host;
using Lanvania.Interface.Framework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The error screen's troubleshooting links and the message boxes they open, shown by the problem notifier and
    /// clicked through the host.</summary>
    public class ErrorScreenTests
    {
        /// <summary>
        /// Troubleshooting info whose text the test can change while a box is open.
        /// </summary>
        private class FixedInfo : ITroubleshootingInfo
        {
            public string Info { get; set; }
        }

        public ErrorScreenTests()
        {
            PlayerLoop.Reset();
            ErrorScreenScene.Build();
            // Notifying through the same bindings the game uses puts the sad cat screen up with
            // its links after the next frame.
            Frames.InjectionRootBindings().Resolve<IProblemNotifier>().Notify("Reading settings", new System.Exception("No server"));
            PlayerLoop.Step();
        }

        private static string Text(string path)
        {
            // Throws if the path matches nothing, so a missing part of the box fails the test
            // here.
            return GameObject.Find(path).GetComponent<TextMesh>().text;
        }

        [Fact]
        public void TheTipsLinkOpensAMessageBoxThatClosesItself()
        {
            Program.Perform("click SadCat(Clone)/Links/HowCanIFixIt");
            Assert.Equal("How can I fix it?", Text("SadCat(Clone)/MessageBox(Clone)/Title"));
            Assert.StartsWith("Please restart Contoso Reader", Text("SadCat(Clone)/MessageBox(Clone)/Message"));
            // The box is placed 200 units toward the camera so it is drawn in front of the screen.
            Assert.Equal(new Vector3(0, 0, -200), GameObject.Find("SadCat(Clone)/MessageBox(Clone)").transform.localPosition);
            Program.Perform("click SadCat(Clone)/MessageBox(Clone)/CloseButton");
            Assert.Null(GameObject.Find("SadCat(Clone)/MessageBox(Clone)"));
            // Closing destroys the box; no copy is left at the scene root either.
            Assert.Null(GameObject.Find("MessageBox"));
        }

        [Fact]
        public void TheTechnicalDetailsBoxKeepsBothTabsUpToDate()
        {
            var problem = new FixedInfo { Info = "No server" };
            var link = GameObject.Find("SadCat(Clone)/Links/TechnicalDetails").GetComponent<TroubleshootLink>();
            // Both info sources are replaced before the click, so the box shows the test's text
            // rather than the reported exception.
            link.ProblemCause = problem;
            link.ClientInfo = new FixedInfo { Info = "Device 42" };
            Program.Perform("click SadCat(Clone)/Links/TechnicalDetails");
            // One frame lets the opened box fill its title, tab labels and body.
            PlayerLoop.Step();
            const string box = "SadCat(Clone)/MessageBoxTabbed(Clone)/";
            Assert.Equal("Technical Details", Text(box + "Title"));
            Assert.Equal("Device Details", Text(box + "Tab2Label"));
            Assert.Equal("No server", Text(box + "Body"));
            Program.Perform("click " + box + "Tab2");
            Assert.Equal("Device 42", Text(box + "Body"));
            // Switching tabs also swaps the background material to the one for the second tab.
            Assert.Equal("Tab2Visible", GameObject.Find(box + "Background").GetComponent<MeshRenderer>().sharedMaterial.name);
            problem.Info = "Server busy";
            PlayerLoop.Step();
            // Text changed while the box is open shows up when the tab is picked again, so the
            // body follows its source rather than a copy taken at opening.
            Program.Perform("click " + box + "Tab1");
            Assert.Equal("Server busy", Text(box + "Body"));
            Program.Perform("click " + box + "CloseButton");
            Assert.Null(GameObject.Find("SadCat(Clone)/MessageBoxTabbed(Clone)"));
        }
    }
}
