using Lanvania.Common;
using Color = Lanvania.Common.Color;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// The scene object of a sprite. Its local position holds the sprite's location (y down) and, as depth, its
    /// z-index. A click on it is handed to the input manager at its centre.
    /// </summary>
    public class UnitySpriteController : MonoBehaviour, ISpriteController
    {
        public IInputManager InputManager;
        public double Width { get; private set; }
        public double Height { get; private set; }
        public Color? Tint { get; private set; }

        public string Name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public void SetParent(ISpriteController parent)
        {
            var controller = parent as UnitySpriteController;
            transform.SetParent(controller == null ? null : controller.transform, false);
        }

        public void SetLocation(Point location, int zIndex)
        {
            transform.localPosition = new Vector3((float)location.X, (float)location.Y, -zIndex);
        }

        public virtual void SetSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }

        public void SetLayer(int layer)
        {
            gameObject.layer = layer;
        }

        public void SetTint(Color? tint)
        {
            Tint = tint;
        }

        public void Destroy()
        {
            if (this != null) Destroy(gameObject);
        }

        /// <summary>The centre of the object on the screen.</summary>
        public Point Centre
        {
            get
            {
                var p = transform.position;
                return new Point(p.x + Width / 2, p.y + Height / 2);
            }
        }

        public void OnMouseDown()
        {
            InputManager.PressBegan(Centre);
        }

        public void OnMouseUpAsButton()
        {
            InputManager.PressEnded(Centre);
        }
    }
}
