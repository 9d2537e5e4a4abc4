/*
 * Serves as the shared base for monkey AI factories: subclasses implement Create, and
 * DefineBehaviors builds the behaviour-tree pieces for a given monkey game object. The constructor
 * stores the services and builds one hex-map pathfinder. DefineBehaviors then adds an audio source
 * and a character controller to the monkey, makes one animation behaviour per MonkeyAnimations
 * member, and builds movement, check and banana behaviours around a single character mover. Its
 * results go into protected fields and are overwritten on every call, so they describe the monkey
 * passed most recently.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Lanvania.Unity3D.SimplyAStar;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Factory;
using Lanvania.Mercury.AI.BehaviorTree;
using ILogger = Lanvania.Interface.Framework.ILogger;

namespace Lanvania.Mercury.JungleHabitat
{
    public abstract class MonkeyBaseAIFactory : IMonkeyAIFactory
    {
        protected ILogger _logger;
        protected IRandomFactory _randomFactory;
        private IClimbableTreeManager _treeManager;
        private IAudioSourceFactory _audioSourceFactory;
        protected IAssetLoader _assetLoader;
        private Camera _camera;
        protected IPathFinder _pathFinder;
        private IValidPositionProvider _validPositionProvider;

        /// <summary>
        /// These fields, down to _animations, are set only by DefineBehaviors and stay null until
        /// it runs.
        /// </summary>
        protected Animator _animator;
        protected CharacterController _controller;
        protected Transform _transform;
        protected IAI _ai;
        protected AudioSource _interactionAudioSource;
        protected Behavior _chooseBanana;
        protected Behavior _climb;
        protected Behavior _destroyBanana;
        protected Behavior _followObject;
        protected Behavior _lookAtCamera;
        protected Behavior _pickATree;
        protected Behavior _pickRandomLocation;
        protected Behavior _runStraightToLocation;
        protected Behavior _runToLocationViaWaypoints;
        protected Behavior _timeWarning;
        protected Behavior _timeToLeave;
        protected Behavior _turnToFaceDestination;
        protected Dictionary<MonkeyAnimations, PlayAnimation> _animationBehaviors;
        protected string[] _animations;

        /// <summary>
        /// Left to subclasses; DefineBehaviors is the protected helper that fills in the behaviour
        /// fields.
        /// </summary>
        public abstract IAI Create(GameObject monkeyGO);

        protected MonkeyBaseAIFactory(ILogger logger, IRandomFactory randomFactory,
            IClimbableTreeManager treeManager,
            IAudioSourceFactory audioSourceFactory, IAssetLoader assetLoader, 
            IValidPositionProvider validPositionProvider, Camera camera)
        {

            _validPositionProvider = validPositionProvider;
            _logger = logger;
            _randomFactory = randomFactory;
            _treeManager = treeManager;
            _audioSourceFactory = audioSourceFactory;
            _assetLoader = assetLoader;
            _camera = camera;
            // The pathfinder is created here instead of being injected, so both waypoint
            // behaviours of every monkey defined by this factory use this one instance.
            _pathFinder = new Pathfinding(PathfinderType.HexMap);

        }

        protected void DefineBehaviors(GameObject monkeyGO)
        {
            // Every animation behaviour below shares this single 3D audio source on the monkey.
            _interactionAudioSource = _audioSourceFactory.Create3DAudioSource(monkeyGO);

            _animator = monkeyGO.GetComponent<Animator>();
            // A new CharacterController is added instead of looking up an existing one. Its
            // capsule sits 0.23 up from the pivot, with a radius of 0.18 and a height of 0.36.
            _controller = monkeyGO.AddComponent<CharacterController>();
            _controller.center = new Vector3(0f, 0.23f, 0f);
            _controller.radius = 0.18f;
            _controller.height = 0.36f;
            _transform = monkeyGO.transform;

            // Enum.GetValues returns the members sorted by their underlying value, and _animations
            // keeps the member names in that order. Each member gets a behaviour named after it
            // plus "Animation" and plays the state of the same name on "Base Layer". For example,
            // PianoSlam becomes "PianoSlamAnimation" playing "PianoSlam".
            Array monkeyAnimations = Enum.GetValues(typeof(MonkeyAnimations));
            _animationBehaviors = new Dictionary<MonkeyAnimations, PlayAnimation>();
            _animations = new string[monkeyAnimations.Length];
            for (int i = 0; i < monkeyAnimations.Length; i++)
            {
                MonkeyAnimations animation = (MonkeyAnimations)monkeyAnimations.GetValue(i);
                // Members whose names contain "Piano" get 0.99 as the second number where all
                // others get 0.9; the first number is 1 in both branches.
                if (animation.ToString().Contains("Piano"))
                {
                    _animationBehaviors[animation] = new PlayAnimation(
                        _logger, animation.ToString() + "Animation", _animator,
                        animation.ToString(), _interactionAudioSource, 1, 0.99f, "Base Layer");
                }
                else
                {
                    _animationBehaviors[animation] = new PlayAnimation(
                        _logger, animation.ToString() + "Animation", _animator,
                        animation.ToString(), _interactionAudioSource, 1, 0.9f, "Base Layer");
                }
                _animations[i] = animation.ToString();
            }
            AudioClip pianoChopsticksAudioClip = _assetLoader.PianoChopsticks;
            AudioClip pianoScalesAudioClip = _assetLoader.PianoScales;
            AudioClip pianoSlamAudioClip = _assetLoader.PianoSlam;
            AudioClip bongosAudioClip = _assetLoader.Bongos;
            // Only these four animations get an interaction clip; the dictionary has every member,
            // so these lookups cannot miss.
            _animationBehaviors[MonkeyAnimations.PianoChopsticks].SetInteractionAudio(pianoChopsticksAudioClip);
            _animationBehaviors[MonkeyAnimations.PianoScales].SetInteractionAudio(pianoScalesAudioClip);
            _animationBehaviors[MonkeyAnimations.PianoSlam].SetInteractionAudio(pianoSlamAudioClip);
            _animationBehaviors[MonkeyAnimations.Bongos].SetInteractionAudio(bongosAudioClip);


            // One mover drives the climbing, location-picking, running, turning and following
            // behaviours, all through the same controller and transform.
            ICharacterMover characterMover = new JungleHabitatCharacterMover(_logger, _controller, _transform);

            _climb = new Climb(_logger, "Climb", _animator, characterMover);
            // The monkey's transform is turned toward the camera's transform, with 0.1 for both
            // tuning values.
            _lookAtCamera = new LookAt(_logger, "LookAtTheCamera", _transform, _camera.transform, 0.1f, 0.1f);
            _pickATree = new PickATree(_logger, "PickATree", _treeManager, _randomFactory, _transform);
            _pickRandomLocation = new PickRandomLocation(_logger, "PickARandomLocation", characterMover, _validPositionProvider);
            _runStraightToLocation = new RunStraightToLocation(_logger, "RunStraightToLocation", _animator, characterMover);
            _runToLocationViaWaypoints = new RunToLocationViaWaypoints(_logger, "RunToLocationViaWayPoints", _animator, characterMover, _pathFinder);
            // Both checks read a boolean from the behaviour context, using the enum key's string
            // form as the key.
            _timeWarning = new CheckContextBool(_logger, "TimeWarning", MonkeyContextKeys.TimeWarning_Bool.ToString());
            _timeToLeave = new CheckContextBool(_logger, "TimeToLeave", MonkeyContextKeys.TimeToLeave_Bool.ToString());
            _turnToFaceDestination = new TurnToFace(_logger, "TurnToFaceDestination", characterMover, _animator);
            // Distances for "closest" are measured from this monkey's transform.
            _chooseBanana = new PickClosestBanana(_logger, "ChooseBanana", monkeyGO.transform);
            _destroyBanana = new DestroyBanana(_logger, "DestroyBanana");
            _followObject = new FollowObjectViaWayPoints(_logger, "FollowContextObject", _animator, characterMover, _pathFinder);
        }
    }
}
