using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// Builds the scene objects of sprites, each wired to the input manager for clicks.
    /// </summary>
    public class UnityControllerFactory : IRectangleControllerFactory, IParticleSystemControllerFactory,
                                          ITextControllerFactory
    {
        private readonly IInputManager _inputManager;

        public UnityControllerFactory(IInputManager inputManager)
        {
            _inputManager = inputManager;
        }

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

        public IRectangleDrawingController CreateDrawable()
        {
            return Create<UnityRectangleController>("DrawableRectangle");
        }

        public IParticleSystemController Create(string mediaName)
        {
            return Create<UnityParticleSystemController>(mediaName);
        }

        IParticleSystemController IParticleSystemControllerFactory.Create()
        {
            return Create<UnityParticleSystemController>("ParticleSystem");
        }

        public ITextController CreateText()
        {
            return Create<UnityTextController>("Text");
        }
    }
}
