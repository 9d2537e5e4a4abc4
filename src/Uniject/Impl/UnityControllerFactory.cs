/*
 * Every Create call makes a fresh, separately named scene object, adds the requested controller
 * component to it and gives it the shared input manager before returning it. The many interface
 * methods differ only in controller type and object name. Several return the same component type,
 * so a drawable rectangle and a plain one are the same class under different names.
 */
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// Builds the scene objects of sprites, each wired to the input manager for clicks.
    /// </summary>
    public class UnityControllerFactory : IRectangleControllerFactory, IImageControllerFactory, IParticleSystemControllerFactory,
                                          ITextControllerFactory, IAnimationControllerFactory, IKeyboardControllerFactory,
                                          IVideoControllerFactory
    {
        private readonly IInputManager _inputManager;

        public UnityControllerFactory(IInputManager inputManager)
        {
            _inputManager = inputManager;
        }

        /// <summary>
        /// The input manager is assigned after AddComponent returns, and the engine runs the
        /// component's Awake inside AddComponent, so only later callbacks such as Start can rely on
        /// InputManager being set.
        /// </summary>
        public T Create<T>(string name) where T : UnitySpriteController
        {
            var controller = new GameObject(name).AddComponent<T>();
            controller.InputManager = _inputManager;
            return controller;
        }

        IRectangleController IRectangleControllerFactory.Create()
        {
            return Create<UnityRectangleController>("Rectangle");
        }

        /// <summary>
        /// Same component as a plain rectangle; it becomes drawable only once PrepareForDrawing
        /// gives it a pixel grid.
        /// </summary>
        public IRectangleDrawingController CreateDrawable()
        {
            return Create<UnityRectangleController>("DrawableRectangle");
        }

        IImageController IImageControllerFactory.Create()
        {
            return Create<UnityImageController>("Graphic");
        }

        /// <summary>
        /// Drawable graphics and pages are also plain image controllers, distinguished only by the
        /// object name.
        /// </summary>
        IImageController IImageControllerFactory.CreateDrawable()
        {
            return Create<UnityImageController>("DrawableGraphic");
        }

        public IPointerController CreatePointer()
        {
            return Create<UnityPointerController>("Pointer");
        }

        public IImageController CreatePage()
        {
            return Create<UnityImageController>("Page");
        }

        /// <summary>
        /// The media name becomes the scene object's name, unlike the parameterless overload, which
        /// always uses "ParticleSystem".
        /// </summary>
        public IParticleSystemController Create(string mediaName)
        {
            return Create<UnityParticleSystemController>(mediaName);
        }

        IParticleSystemController IParticleSystemControllerFactory.Create()
        {
            return Create<UnityParticleSystemController>("ParticleSystem");
        }

        IAnimationController IAnimationControllerFactory.Create()
        {
            return Create<UnityAnimationController>("Animation");
        }

        IKeyboardController IKeyboardControllerFactory.Create()
        {
            return Create<UnityKeyboardController>("Keyboard");
        }

        public IVideoController CreateVideo()
        {
            return Create<UnityVideoController>("Video");
        }

        public ITextController CreateText()
        {
            return Create<UnityTextController>("Text");
        }
    }
}
