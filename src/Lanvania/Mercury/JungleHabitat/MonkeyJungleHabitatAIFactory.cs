/*
 * Builds the monkey's jungle-habitat behavior tree. Create composes branches for leaving,
 * customization, eating, instruments and idling from the base factory's nodes and hangs them under
 * one top-level selector. It then seeds the resulting BehaviorTree's Context with the flag and the
 * three object lists that HabitatMonkeyController later reads, casts and changes. The event bus is
 * handed only to the tire-swing node.
 */
using Lanvania.Mercury.AI.BehaviorTree;
using Lanvania.Interface.Framework;
using UnityEngine;

namespace Lanvania.Mercury.JungleHabitat
{
	public class MonkeyJungleHabitatAIFactory : MonkeyBaseAIFactory
	{
		private IEventBus _eventBus;

		public MonkeyJungleHabitatAIFactory(Lanvania.Interface.Framework.ILogger logger, Lanvania.Interface.Factory.IRandomFactory randomFactory,
			IClimbableTreeManager treeManager, IEventBus eventBus, IAudioSourceFactory audioSourceFactory, IAssetLoader assetLoader,
			Lanvania.Unity3D.SimplyAStar.IValidPositionProvider validPositionProvider, Camera camera)
			: base(logger, randomFactory, treeManager, audioSourceFactory, assetLoader, validPositionProvider, camera)
		{
			_eventBus = eventBus;
		}

		public override IAI Create(GameObject monkeyGO)
		{
			// This is called before any base-class node field below is read, with the monkey
			// passed to Create.
			DefineBehaviors(monkeyGO);

			// Go To Sleep
			var goToSleep = new Sequence(_logger, "GoToSleep", 
				_animationBehaviors[MonkeyAnimations.Yawn],
				_animationBehaviors[MonkeyAnimations.LayDown],
				_animationBehaviors[MonkeyAnimations.Sleep]);

			//Say Goodbye
			var sayGoodBye = new Sequence(_logger, "SayGoodbyeIfSceneEnding", 
				_timeToLeave,
				_lookAtCamera,
				_animationBehaviors[MonkeyAnimations.Wave], goToSleep);

			//Notice a Placeable Item
			var checkNotOff = new CheckContextBool(_logger, "CheckForBeingCustomized", MonkeyContextKeys.IsBeingCustomized_Bool.ToString());
			// _runToLocationViaWaypoints is one shared node. In their sequences, moveToCenter,
			// _pickATree, _pickRandomLocation, pickHut and pickInstrument each sit just before it,
			// so it runs toward whatever that preceding step chose.
			var moveToCenter = new SetRunToLocation(_logger, "SetRunToLocationForCustomization", new Vector3(-3.064f, 0f, -3.9285f), 0f);
			var customizationHappened = new CheckContextBool(_logger, "CustomizationOccured", MonkeyContextKeys.CustomizationOccured_Bool.ToString());
			// Idle fills five of the eleven slots, so if entries are drawn evenly it comes up
			// about 45% of the time.
			var randomCelebration = new RandomSelector(_logger, "RandomCustomizationCelebration", _randomFactory,
				_animationBehaviors[MonkeyAnimations.Idle],
				_animationBehaviors[MonkeyAnimations.Idle],
				_animationBehaviors[MonkeyAnimations.Idle],
				_animationBehaviors[MonkeyAnimations.Idle],
				_animationBehaviors[MonkeyAnimations.Idle],
				_animationBehaviors[MonkeyAnimations.IdleHandClap],
				_animationBehaviors[MonkeyAnimations.CheckMeOut],
				_animationBehaviors[MonkeyAnimations.Flip],
				_animationBehaviors[MonkeyAnimations.ShimmyShake],
				_animationBehaviors[MonkeyAnimations.ShakeIt],
				_animationBehaviors[MonkeyAnimations.Splash]);
			// Clearing the flag after the dance means one customization triggers one celebration;
			// until a new one arrives, the selector falls through to randomCustomizationIdle.
			var clearOccuredContext = new ClearContextBool(_logger, "ClearCustomizationOccured", MonkeyContextKeys.CustomizationOccured_Bool.ToString());
			var celebration = new Sequence(_logger, "MonkeyCustomizationCelebration", customizationHappened, randomCelebration, clearOccuredContext);

			var randomCustomizationIdle = new RandomSelector(_logger, "MonkeySelectRandomSelector", _randomFactory,
				_animationBehaviors[MonkeyAnimations.Idle],
				_animationBehaviors[MonkeyAnimations.Idle],
				_animationBehaviors[MonkeyAnimations.Idle],
				_animationBehaviors[MonkeyAnimations.IdleHandClap]);
				
			var celebrationSelector = new Selector(_logger, "CustomizationBehavior", celebration, randomCustomizationIdle);
			// Repeat wraps the selector so the monkey keeps cycling between celebrating and idling
			// while this customization sequence runs.
			var repeatCelebrationSelector = new Repeat(_logger, "RepeatCustomizationBehavior", celebrationSelector, -1);

			// checkNotOff reads IsBeingCustomized, so this branch applies only while the
			// customizer is open.
			var cooperateForCustomization = new Sequence(_logger, "CooperateForCustomization", checkNotOff, moveToCenter, _runToLocationViaWaypoints, _lookAtCamera, repeatCelebrationSelector);

			//Eat Food
			var chaseBan = new RepeatOnFailure(_logger, "RepeatBananaChase", _followObject);
			// RepeatOnFailure reruns _followObject when it fails, so eating starts only once
			// following succeeds.
			var eatBan = new Sequence(_logger, "EatBananas", _chooseBanana, chaseBan, _animationBehaviors[MonkeyAnimations.Eat], _destroyBanana, _animationBehaviors[MonkeyAnimations.Flip], _animationBehaviors[MonkeyAnimations.Splash]);
			var climbTree = new Sequence(_logger, "ClimbATree", _pickATree, _runToLocationViaWaypoints, _climb, _animationBehaviors[MonkeyAnimations.IdleHandClap]);

			var noItemBeingPlaced = new CheckContextBool(_logger, "NoItemBeingPlaced", MonkeyContextKeys.NoItemBeingPlaced_Bool.ToString());
			var alreadySitting = new CheckContextBool(_logger, "AlreadySitting", MonkeyContextKeys.SittingDown_Bool.ToString());
			// This skips the SitDown animation when the monkey is already sitting.
			var sitDown = new Selector(_logger, "SitDown", alreadySitting, _animationBehaviors[MonkeyAnimations.SitDown]);
			var doRandomSittingAnimation = new RandomSelector(_logger, "RandomSittingIdle", _randomFactory,
				_animationBehaviors[MonkeyAnimations.SittingBeeCatch],
				_animationBehaviors[MonkeyAnimations.SittingDrawInSand],
				_animationBehaviors[MonkeyAnimations.SittingFootJiggle],
				_animationBehaviors[MonkeyAnimations.SittingScratchArmPit],
				_animationBehaviors[MonkeyAnimations.SittingYawn]);
			// This requires NoItemBeingPlaced, so the monkey won't sit while an item is being
			// placed.
			var beChill = new Sequence(_logger, "BeChill", noItemBeingPlaced, sitDown, doRandomSittingAnimation);

			var randomIdle = new RandomSelector(_logger, "DoRandomIdle", _randomFactory, 
				_animationBehaviors[MonkeyAnimations.IdleHandClap],
				_animationBehaviors[MonkeyAnimations.Flip],
				_animationBehaviors[MonkeyAnimations.Splash],
				_animationBehaviors[MonkeyAnimations.ADHD]);

			var randomRoam = new Sequence(_logger, "RunToRandomLocations", _pickRandomLocation, _runToLocationViaWaypoints, randomIdle);
			
			// Inverter turns the time-warning check around, so swinging is chosen only while no
			// warning has been raised.
			var checkForTime = new Inverter(_logger, "EnoughTimeToSwing", _timeWarning);

			var pickHut = new PickHut(_logger, "PicAHut", _randomFactory);
			var tireSwingAudioClip = _assetLoader.TireSwingAudioClip;
			var tireSwing = new DoTireSwing(_logger, "TireSwingAnimation", _controller, _animator, _transform, _eventBus, _interactionAudioSource, tireSwingAudioClip);
			var swingOnATire = new Sequence(_logger, "SwingOnTire", checkForTime, pickHut, _runToLocationViaWaypoints, tireSwing);

			// The same Dynamic instance is handed to pickInstrument and then run last in
			// playInstrument, so both steps share one node.
			var dynamic = new Dynamic(_logger, "DynamicSongAnimation");
			var pickInstrument = new PickInstrument(_logger, "PickInstrument", dynamic, _randomFactory, _animationBehaviors[MonkeyAnimations.Bongos], _animationBehaviors[MonkeyAnimations.PianoChopsticks], _animationBehaviors[MonkeyAnimations.PianoScales], _animationBehaviors[MonkeyAnimations.PianoSlam]);
			var playInstrument = new Sequence(_logger, "PlayInstrument", pickInstrument, _runToLocationViaWaypoints, _turnToFaceDestination, dynamic);

			var instrumentJusrPurchased = new CheckContextBool(_logger, "InstrumentJustPurchased", MonkeyContextKeys.InstrumentJustPurchased_Bool.ToString());
			var doImmediateInstrumentPlay = new Sequence(_logger, "PlayInstrumentImmediatelyIfJustPurchased", instrumentJusrPurchased, playInstrument);
			// stopSwing holds the same tireSwing instance used in swingOnATire and is root's first
			// child, so it is checked before every other branch.
			var stopSwing = new FinishSwinging(_logger, "FinishTireSwinging", tireSwing);

			// beChill is listed twice among the six entries, so sitting gets double weight if
			// picks are even.
			var idle = new RandomSelector(_logger, "MasterIdleNode", _randomFactory, swingOnATire, climbTree, randomRoam, playInstrument, beChill, beChill);

			// The root order sets priority: finishing a swing, leaving, customization, eating and
			// a just-purchased instrument all come before idling, with a hand clap as the last
			// fallback.
			var root = new Selector(_logger, "TopLevelBehavior", stopSwing, sayGoodBye, cooperateForCustomization, eatBan, doImmediateInstrumentPlay, idle, _animationBehaviors[MonkeyAnimations.IdleHandClap]);

			var bTree = new Lanvania.Mercury.AI.BehaviorTree.BehaviorTree(root);

			//init with all required
			bTree.Context[MonkeyContextKeys.NoItemBeingPlaced_Bool.ToString()] = true;

			// HabitatMonkeyController casts these keys to List<GameObject> and changes them in
			// place, so they must exist before any bus event arrives.
			bTree.Context[MonkeyContextKeys.Bananas_ListGameObject.ToString()] = new System.Collections.Generic.List<GameObject>();
			bTree.Context[MonkeyContextKeys.Huts_ListGameObjects.ToString()] = new System.Collections.Generic.List<GameObject>();
			bTree.Context[MonkeyContextKeys.Instruments_ListGameObjects.ToString()] = new System.Collections.Generic.List<GameObject>();

			return bTree;
		}
	}
}
