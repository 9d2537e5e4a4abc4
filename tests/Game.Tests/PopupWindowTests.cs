/*
 * Builds a warp window, shows it with the popup window manager and clicks it through
 * Program.Perform by object path. The test's own handlers store the chosen activity and dataset on
 * the window and record the warp as a tuple, which is checked along with the window's fields.
 */
using System;
using System.Collections.Generic;
using Host;
using Lanvania.Activities.PopupWindow;
using Lanvania.Common;
using UnityEngine;
using Xunit;
using Rect = Lanvania.Common.Rect;

namespace Game.Tests
{
    /// <summary>The debug warp window shown by the popup window manager and clicked through the host.</summary>
    public class PopupWindowTests
    {
        private const string Window = "PopupWindows/Warp To Activity (WARNING: YOU MUST CHOOSE A VALID DATASET)/";

        public PopupWindowTests()
        {
            PlayerLoop.Reset();
        }

        [Fact]
        public void TheWarpWindowPicksAnActivityAndADatasetAndWarps()
        {
            var manager = new PopupWindowManager();
            var warp = new WarpWindow(new List<string> { "Reading1", "Math2" }, new Rect(0, 0, 800, 600), 800, 600, true);
            Tuple<string, int> jump = null;
            warp.ActivityButtonPressed += (s, e) =>
            {
                warp.ActivityToWarpTo = e.Text;
                // After an activity is picked, the dataset list is filled; the test then finds a
                // DataSetScrollView child named 3 and clicks one named 12x.
                warp.SetUpDataSetScrollView(new[] { new short[] { 12, 3 }, new short[] { 3 } });
            };
            // A trailing x is trimmed before parsing, so 12x gives 12; any other non-numeric text
            // makes int.Parse throw FormatException.
            warp.DatasetButtonPressed += (s, e) => warp.DataSetToWarpTo = int.Parse(e.Text.TrimEnd('x'));
            warp.WarpButtonPressed += (s, e) => jump = Tuple.Create(warp.ActivityToWarpTo, warp.DataSetToWarpTo);
            warp.WireUpEvents();
            manager.Show(warp);
            // 600 by 480 centred in 800 by 600: (800 - 600) / 2 = 100 and (600 - 480) / 2 = 75.
            Assert.Equal(new Rect(100, 75, 600, 480), warp.Rect);
            Program.Perform("click " + Window + "ActivityScrollView/Math2");
            Assert.Equal("Math2", warp.ActivityToWarpToField.Text);
            Assert.NotNull(GameObject.Find(Window + "DataSetScrollView/3"));
            Program.Perform("click " + Window + "DataSetScrollView/12x");
            Program.Perform("click " + Window + "FirstTimeButton");
            Assert.Equal("TRUE", warp.FirstTimeButton.Content.Text);
            Program.Perform("click " + Window + "WarpButton");
            Assert.Equal(Tuple.Create("Math2", 12), jump);
            warp.Reset();
            Assert.Equal(string.Empty, warp.DatasetToWarpToField.Text);
            Program.Perform("click " + Window + "CloseButton");
            // One frame is stepped after Close before the window's buttons are checked gone.
            PlayerLoop.Step();
            Assert.Null(GameObject.Find(Window + "WarpButton"));
        }
    }
}
