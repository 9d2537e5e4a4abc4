/*
 * Exercises rectangle sprites, drawable canvases and particle systems through the object graph the
 * game wires up: a state manager with a recording log, an input manager over a layout, a Unity
 * controller factory and a rectangle factory built on all of them. Each test drives time with
 * PlayerLoop.Run. Pointer input comes either from InputManager calls or from Unity messages and
 * mouse state. The results are then checked on the sprite and on its Unity controller. PlayerLoop
 * is reset before any test's objects are built.
 */
using System;
using System.Collections.Generic;
using Lanvania.Activities;
using Assets.Plugins.Uniject.Layout;
using Lanvania.Activities.Sprites;
using Lanvania.Common;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;
using Uniject.Impl;
using UnityEngine;
using Xunit;
using Color = Lanvania.Common.Color;
using Rect = Lanvania.Common.Rect;

namespace Game.Tests
{
    /// <summary>A log kept in memory.</summary>
    public class RecordingLogger : ILogger
    {
        /// <summary>
        /// Each entry is a level tag followed by the message, so tests search it with Contains
        /// rather than matching whole lines.
        /// </summary>
        public readonly List<string> Lines = new List<string>();
        public void Debug(string message) { Lines.Add("DEBUG " + message); }
        /// <summary>
        /// The Format variants build the text with string.Format before delegating, so a message
        /// whose placeholders do not match args throws FormatException instead of being logged.
        /// </summary>
        public void DebugFormat(string message, params object[] args) { Debug(string.Format(message, args)); }
        /// <summary>
        /// forceUpload is ignored; only the text is recorded.
        /// </summary>
        public void Info(string message, bool forceUpload = false) { Lines.Add("INFO " + message); }
        public void InfoFormat(string message, params object[] args) { Info(string.Format(message, args)); }
        public void Warning(string message) { Lines.Add("WARN " + message); }
        public void WarnFormat(string message, params object[] args) { Warning(string.Format(message, args)); }
        public void Error(string message) { Lines.Add("ERROR " + message); }
        public void ErrorFormat(string message, params object[] args) { Error(string.Format(message, args)); }
        /// <summary>
        /// Uses the LogLevel name as the prefix instead of the fixed tags above.
        /// </summary>
        public void ForceLogToEngine(LogLevel logLevel, string message, int? measurement = null) { Lines.Add(logLevel + " " + message); }
    }

    /// <summary>Sprites, their factories and the managers that move, flash and press them.</summary>
    public class SpritesTests
    {
        /// <summary>
        /// The state manager logs to this, which is how the exception test finds the thrown
        /// message.
        /// </summary>
        private readonly RecordingLogger _log = new RecordingLogger();
        private readonly LayoutManager _layout = new LayoutManager();
        private readonly StateManager _state;
        private readonly InputManager _input;
        private readonly UnityControllerFactory _controllers;
        private readonly RectangleFactory _rectangles;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets fresh managers. The order
        /// follows the dependencies: input needs layout and state, the controller factory needs
        /// input, and the rectangle factory needs all of them.
        /// </summary>
        public SpritesTests()
        {
            // Cleared before anything is created, so this test's frames start from a reset loop.
            PlayerLoop.Reset();
            _state = new StateManager(_log);
            _input = new InputManager(_layout, _state);
            _controllers = new UnityControllerFactory(_input);
            _rectangles = new RectangleFactory(_controllers, new SpriteDependencies(null), _layout, new FlashManager(), new TweenFactory(), _state, new PauseManager());
        }

        /// <summary>
        /// Casts to the Unity rectangle controller so tests can read colour, transform and pixels.
        /// It throws InvalidCastException for any other controller, so drawables must use this type
        /// too.
        /// </summary>
        private static UnityRectangleController ControllerOf(ISprite sprite)
        {
            return (UnityRectangleController)sprite.SpriteController;
        }

        [Fact]
        public void RectangleFactoryBuildsAColouredRectangleThatHighlightsAndFlashes()
        {
            // The parent is at (100,50) and the child's rect is relative to it. Its screen rect is
            // therefore (110,70,30,40), while its transform's local position stays (10,20).
            var parent = _rectangles.Create(new Rect(100, 50, 300, 200));
            var rect = _rectangles.Create(new Rect(10, 20, 30, 40), parent);
            rect.SetColor(new Color(10, 20, 30));
            // Opacity 0.5 becomes alpha 127 on the controller, and that alpha comes back after
            // highlighting and flashing.
            rect.Opacity = 0.5;
            Assert.Equal(new Rect(110, 70, 30, 40), rect.ScreenRect);
            Assert.Equal(127, ControllerOf(rect).Color.A);
            Assert.Equal(new Vector3(10, 20, 0), ControllerOf(rect).transform.localPosition);
            // Highlight swaps the colour to Coral; Unhighlight restores the set colour together
            // with its alpha.
            rect.Highlight();
            Assert.Equal(Colors.Coral, ControllerOf(rect).Color);
            rect.Unhighlight();
            Assert.Equal(new Color(10, 20, 30, 127), ControllerOf(rect).Color);
            // At 0.6 s the flash shows the plain colour and at 1.1 s the highlight. Stopping
            // restores the plain colour at once, whatever the phase.
            rect.StartFlashing();
            PlayerLoop.Run(0.6f);
            Assert.Equal(new Color(10, 20, 30, 127), ControllerOf(rect).Color);
            PlayerLoop.Run(0.5f);
            Assert.Equal(Colors.Coral, ControllerOf(rect).Color);
            rect.StopFlashing();
            Assert.Equal(new Color(10, 20, 30, 127), ControllerOf(rect).Color);
            Assert.False(rect.IsFlashing);
            // Hiding the parent deactivates the child's game object in the hierarchy but leaves
            // the child's own Visible flag true.
            parent.Visible = false;
            Assert.False(ControllerOf(rect).gameObject.activeInHierarchy);
            Assert.True(rect.Visible);
        }

        [Fact]
        public void AClickGoesToTheFrontmostEnabledShownSpriteUnderThePointer()
        {
            // back and front keep the default z order. hidden sits above them at ZIndex 5 over the
            // same area as front, but it is invisible and so must not take the press.
            var back = _rectangles.Create(new Rect(0, 0, 800, 600));
            var front = _rectangles.Create(new Rect(100, 100, 50, 50));
            var hidden = _rectangles.Create(new Rect(100, 100, 50, 50));
            hidden.ZIndex = 5;
            hidden.Enable();
            hidden.Visible = false;
            back.Enable();
            front.Enable();
            var pressed = new List<object>();
            back.Pressed += (s, e) => pressed.Add(s);
            front.Pressed += (s, e) => pressed.Add(s);
            // Unity mouse messages sent straight to front's game object count as one press on
            // front.
            ControllerOf(front).gameObject.SendMessage("OnMouseDown");
            ControllerOf(front).gameObject.SendMessage("OnMouseUpAsButton");
            // With front disabled and hidden invisible, a press and release at (120,120) falls
            // through to back.
            front.Disable();
            _input.PressBegan(new Point(120, 120));
            _input.PressEnded(new Point(120, 120));
            // A press that ends off the sprite it began on is no press.
            _input.PressBegan(new Point(10, 10));
            // (900,900) lies outside back's 800 by 600 area, so back gets no second Pressed.
            _input.PressEnded(new Point(900, 900));
            // The order shows front's press came from the messages and back's from the input
            // manager.
            Assert.Equal(new object[] { front, back }, pressed);
        }

        [Fact]
        public void TheMouseIsReadEachFrameAndAThrowingHandlerIsCaught()
        {
            var rect = _rectangles.Create(new Rect(0, 0, 100, 100));
            rect.Enable();
            var began = 0;
            rect.PressBegan += (s, e) => began++;
            rect.Pressed += (s, e) => { throw new InvalidOperationException("boom"); };
            var caught = 0;
            _state.ExceptionCaught += (s, e) => caught++;
            // Unity's mouse position counts y upward from the bottom. The test relies on the input
            // manager mapping (50,550) to a point inside rect.
            Input.mousePosition = new Vector3(50, 550, 0);
            Input.Press(KeyCode.Mouse0);
            // One frame both begins and ends the press, so PressBegan fires once. The Pressed
            // handler's exception is caught by the state manager, raised once as ExceptionCaught
            // and logged with its message instead of escaping Run.
            PlayerLoop.Run(0.1f);
            Assert.Equal(1, began);
            Assert.Equal(1, caught);
            Assert.Contains(_log.Lines, l => l.Contains("boom"));
        }

        [Fact]
        public void TheDrawingCanvasFollowsTheGuideAndRevertsAStrokeThatStrays()
        {
            // Canvas at (100,100), prepared as 200 by 100, so local (x,y) is screen (x+100,y+100).
            var canvas = _rectangles.CreateDrawable();
            canvas.Location = new Point(100, 100);
            canvas.PrepareForDrawing(200, 100);
            canvas.Enable();
            var controller = ControllerOf(canvas);
            var errors = 0;
            canvas.DrawingError += (s, e) => errors++;
            // Sets a horizontal guide from local (10,50) to (190,50), which is screen y 150. The
            // extra point, local (100,50), is screen x 200, which the second stroke passes.
            canvas.ForceDrawingBetweenLocalPoints(new Point(10, 50), new Point(190, 50), false, new Point(100, 50));
            // Distance is measured in screen pixels from y 150, so a point at y 230 is 80 away.
            canvas.DistanceFunction = p => (float)Math.Abs(p.Y - 150);
            var done = canvas.WaitForCorrectDrawing();
            // Strays 80 below the line after starting on it: the stroke is undone.
            _input.PressBegan(new Point(110, 150));
            // Screen (150,150) is local (40,50), so that pixel is drawn while the stroke is still
            // on the guide.
            _input.PressMoved(new Point(150, 150));
            Assert.NotNull(controller.PixelAt(40, 50));
            _input.PressMoved(new Point(160, 230));
            _input.PressEnded(new Point(160, 230));
            Assert.Equal(1, errors);
            // The rejected stroke is removed whole, including the pixel drawn before it strayed.
            Assert.Null(controller.PixelAt(40, 50));
            Assert.False(done.IsComplete);
            // Along the guide through the cross point to the stop point.
            _input.PressBegan(new Point(112, 150));
            // The stroke starts at local x 12, near the start at 10. Screen x 200 is the local
            // extra point 100, and 288 is local 188, next to the end at 190.
            foreach (var x in new[] { 150, 200, 250, 288 }) _input.PressMoved(new Point(x, 150));
            _input.PressEnded(new Point(288, 150));
            Assert.True(done.IsComplete);
            // Screen x 250 is local 150, which lies on the accepted stroke.
            Assert.NotNull(controller.PixelAt(150, 50));
            canvas.Erase();
            Assert.Null(controller.PixelAt(150, 50));
            // A dot guide: a tap far from it draws nothing, a tap on it connects.
            canvas.ForceDrawingBetweenLocalPoints(new Point(100, 50), new Point(100, 50), false);
            done = canvas.WaitForCorrectDrawing();
            // Screen (120,110) is local (20,10), 40 from y 150, so the tap is rejected and leaves
            // no pixel.
            _input.PressBegan(new Point(120, 110));
            _input.PressEnded(new Point(120, 110));
            Assert.False(done.IsComplete);
            Assert.Null(controller.PixelAt(20, 10));
            _input.PressBegan(new Point(200, 150));
            _input.PressEnded(new Point(200, 150));
            Assert.True(done.IsComplete);
        }

        [Fact]
        public void ParticleSystemsEmitAtTheirLocationPlusTheEmitterOffset()
        {
            // Built from the same dependencies as the rectangles, except for the flash manager.
            var factory = new ParticleSystemFactory(_controllers, new SpriteDependencies(null), _layout, new TweenFactory(), _state, new PauseManager());
            var particles = factory.Create("Sparkles");
            particles.Width = 50;
            particles.Height = 50;
            // The emitter offset is added to the location, so the controller sits at (110,55)
            // while EmitterLocation reads back the offset unchanged.
            particles.Location = new Point(100, 50);
            particles.EmitterLocation = new Point(10, 5);
            var controller = (UnityParticleSystemController)particles.SpriteController;
            Assert.Equal(new Point(10, 5), particles.EmitterLocation);
            Assert.Equal(new Vector3(110, 55, 0), controller.transform.localPosition);
            // An x of 60 lies outside the 50 wide system, so the setter throws and the offset
            // stays (10,5).
            Assert.Throws<ArgumentException>(() => particles.EmitterLocation = new Point(60, 5));
            particles.Play();
            PlayerLoop.Run(1f);
            // After Stop the second running second must add nothing, so the count stays where the
            // first second left it.
            particles.Stop();
            PlayerLoop.Run(1f);
            Assert.InRange(controller.ParticlesEmitted, 29, 30);
        }
    }
}
