/*
 * Mirrors the open popup windows as a tree of Unity objects, rebuilt by a sync pass that runs
 * every frame and right after each Show or Close. The pass walks each window and its children,
 * creating objects for new controls and moving existing ones. It then destroys the objects of any
 * controls it did not reach. Clicks on those objects come back to Click, which closes a window or
 * presses, toggles or focuses the control.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Manager;
using Uniject.Impl;
using UnityEngine;

namespace Lanvania.Activities.PopupWindow
{
    /// <summary>
    /// Shows popup windows: every frame each window's controls are kept as scene objects under "PopupWindows"
    /// (named by their name or text), a click on one is handed to its control, and typing goes to the text field
    /// clicked last. A click on a window's close button closes it.
    /// </summary>
    public class PopupWindowManager : IPopupWindowManager
    {
        private readonly GameObject _root;
        private readonly List<Window> _windows = new List<Window>();
        /// <summary>
        /// One object per control; the keys are exactly the controls reached by the last sync pass.
        /// </summary>
        private readonly Dictionary<GuiControl, GameObject> _objects = new Dictionary<GuiControl, GameObject>();
        private TextField _focused;

        public PopupWindowManager()
        {
            _root = FrameUpdater.Create("PopupWindows", Update).gameObject;
        }

        public void Show(Window window)
        {
            // Showing a window that is already shown only re-syncs it.
            if (!_windows.Contains(window)) _windows.Add(window);
            Update();
        }

        public void Close(Window window)
        {
            _windows.Remove(window);
            Update();
        }

        private void Update()
        {
            var shown = new HashSet<GuiControl>();
            foreach (var window in _windows.ToList())
            {
                Sync(window, _root.transform, shown);
                // The close button goes under the window's object, which the line above has just
                // created if the window was new.
                Sync(window.CloseButton, _objects[window].transform, shown);
            }
            // Anything not reached this pass, such as a closed window and all its controls, has
            // its object destroyed.
            foreach (var gone in _objects.Keys.Where(c => !shown.Contains(c)).ToList())
            {
                Object.Destroy(_objects[gone]);
                _objects.Remove(gone);
            }
            // Typing goes only to a focused field that is still on screen; a field in a closed
            // window keeps focus but receives nothing.
            if (_focused != null && shown.Contains(_focused)) _focused.Type(Input.inputString);
        }

        private void Sync(GuiControl control, Transform parent, HashSet<GuiControl> shown)
        {
            shown.Add(control);
            GameObject go;
            if (!_objects.TryGetValue(control, out go))
            {
                go = new GameObject(control.Name ?? control.Content.Text ?? control.GetType().Name);
                go.transform.SetParent(parent, false);
                go.AddComponent<PopupControlObject>().Clicked = () => Click(control);
                _objects[control] = go;
            }
            go.transform.localPosition = new Vector3((float)control.Rect.X, (float)control.Rect.Y, 0);
            foreach (var child in control.Children) Sync(child, go.transform, shown);
        }

        private void Click(GuiControl control)
        {
            // Close buttons are checked first and close their window instead of being pressed.
            var window = _windows.FirstOrDefault(w => w.CloseButton == control);
            if (window != null)
            {
                Close(window);
                return;
            }
            if (control is Button) ((Button)control).Click();
            else if (control is CheckBox) ((CheckBox)control).Click();
            else if (control is TextField) _focused = (TextField)control;
        }
    }
}
