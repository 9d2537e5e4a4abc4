using Lanvania.Activities.Sprites;
using Lanvania.Common;
using Lanvania.Interface.Manager;
using Uniject.Impl;
using UnityEngine;
using Sprite = Lanvania.Activities.Sprites.Sprite;

namespace Lanvania.Activities
{
    /// <summary>
    /// Hands the player's pointer to the sprite under it: the frontmost shown, enabled sprite that the press hits
    /// gets PressBegan, then PressMoved and PressEnded wherever the pointer goes, and Pressed when the press ends on
    /// it. It reads the mouse every frame (the screen is the 800x600 activity space, y up) and takes clicks on the
    /// sprites' scene objects.
    /// </summary>
    public class InputManager : IInputManager
    {
        private readonly ILayoutManager _layoutManager;
        private readonly StateManager _stateManager;
        private Sprite _target;
        private bool _clickHandled;

        public InputManager(ILayoutManager layoutManager, StateManager stateManager)
        {
            _layoutManager = layoutManager;
            _stateManager = stateManager;
            FrameUpdater.Create("InputManager", ReadMouse);
        }

        public Point PointerLocation { get; private set; }
        public bool IsPressed { get; private set; }

        public void PressBegan(Point point)
        {
            // A click handed over directly comes with the mouse press the frame reads next: that press is this one.
            _clickHandled = Input.GetMouseButtonDown(0);
            Begin(point);
        }

        private void Begin(Point point)
        {
            PointerLocation = point;
            IsPressed = true;
            _target = _layoutManager.SpriteAt(point) as Sprite;
            if (_target != null)
            {
                var target = _target;
                _stateManager.Execute(() => target.RaisePressBegan(point));
            }
        }

        public void PressMoved(Point point)
        {
            PointerLocation = point;
            if (_target != null)
            {
                var target = _target;
                _stateManager.Execute(() => target.RaisePressMoved(point));
            }
        }

        public void PressEnded(Point point)
        {
            PointerLocation = point;
            IsPressed = false;
            var target = _target;
            _target = null;
            if (target != null)
            {
                var pressed = target.IsShown && target.IsEnabled && target.HitTest(point);
                _stateManager.Execute(() => target.RaisePressEnded(point, pressed));
            }
        }

        private void ReadMouse()
        {
            var mouse = Input.mousePosition;
            var point = new Point(mouse.x, 600 - mouse.y);
            if (Input.GetMouseButtonDown(0))
            {
                if (_clickHandled) _clickHandled = false;
                else Begin(point);
            }
            else if (IsPressed && Input.GetMouseButton(0) && point != PointerLocation)
            {
                PressMoved(point);
            }
            else if (IsPressed && Input.GetMouseButtonUp(0))
            {
                PressEnded(point);
            }
        }
    }
}
