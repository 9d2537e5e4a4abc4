/*
 * DESCRIPTION:
 *   shakes the camera when you need to be startled
 */

using System;
using UnityEngine;
using Lanvania.Interface.Factory;
using Lanvania.Mercury.Extensions;
using Zenject;

namespace Lanvania.Mercury.JungleHabitat
{
	public class HabitatCameraController : IDisposable, IMonoBehaviourHookReceiver, IPauseable
	{
		private const float MAX_SHAKE_MAGNITUDE = 0.08f;
		
		/// <summary>
		/// Set when a shake starts and cleared once the camera reaches its target. While set,
		/// Update returns to the target at the fast 0.95 lerp fraction.
		/// </summary>
		private bool _allShookUp;
		
		private bool _paused;
		
		private float _cameraShakeTimer;
		private float _shakeTime;
		private float _shakeMagnitude;
		
		private Vector3 _cameraTargetPosition;
		private Quaternion _cameraTargetRotation;
		
		private Vector3 _itemPlacingPosition = new Vector3(-0.183f, 16.881f, 1.7f);
		private Quaternion _itemPlacingRotation = Quaternion.Euler(69.305f, 180, 0f);
		
		private Vector3 _monkeyCustomizePosition = new Vector3(-3.1f, 1f, -2.4f);
		private Quaternion _monkeyCustomizeRotation = Quaternion.Euler(17.5f, -161, 0f);
		
		private Vector3 _defaultPosition = new Vector3(0f, 6.5f, 9.2f);
		private Quaternion _defaultRotation = Quaternion.Euler(20, -180, 0);
		
		/// <summary>
		/// Starts true because the constructor snaps the camera onto the default target.
		/// </summary>
		private bool _atTarget = true;
		
		private bool _shakeCameraRequested;
		private bool _isItemBeingPlaced;
		private bool _customizingMonkey;
		
		private IEventBus _eventBus;
		private IRandomFactory _randomFactory;
		private Transform _transform;
		private ActivatableAction _customizerAction;
		private Lanvania.Interface.Framework.ILogger _logger;
		
		/// <summary>
		/// The constructor takes the ActivatableAction bound under the Zenject id "Customizer"; its
		/// Activated and Deactivated events drive the monkey customizing view.
		/// </summary>
		public HabitatCameraController(IEventBus eventBus, IRandomFactory randomFactory, Transform transform, [Inject("Customizer")] ActivatableAction customizerAction, Lanvania.Interface.Framework.ILogger logger)
		{
			_eventBus = eventBus;
			_randomFactory = randomFactory;
			_transform = transform;
			_customizerAction = customizerAction;
			_logger = logger;
			
			// start at default
			_cameraTargetPosition = DefaultPosition;
			_cameraTargetRotation = DefaultRotation;
			// JumpToTarget snaps the camera without lerping, so the camera is already at the
			// default view on the first frame.
			JumpToTarget();
			
			_eventBus.OnVolcanoAboutToErupt += VolcanoAboutToErupt;
			_eventBus.OnItemBeingPlaced += ItemBeingPlaced;
			_eventBus.OnAllItemsPlaced += AllItemsPlaced;
			_customizerAction.Activated += MonkeyCustomizationStarted;
			_customizerAction.Deactivated += MonkeyCustomizationEnded;
		}
		
		public float MaxShakeMagnitude
		{
			get
			{
				return MAX_SHAKE_MAGNITUDE;
			}
		}
		
		public Vector3 CameraTargetPosition
		{
			get
			{
				return _cameraTargetPosition;
			}
		}
		
		public Quaternion CameraTargetRotation
		{
			get
			{
				return _cameraTargetRotation;
			}
		}
		
		public Vector3 ItemPlacingPosition
		{
			get
			{
				return _itemPlacingPosition;
			}
		}
		
		public Quaternion ItemPlacingRotation
		{
			get
			{
				return _itemPlacingRotation;
			}
		}
		
		public Vector3 MonkeyCustomizePosition
		{
			get
			{
				return _monkeyCustomizePosition;
			}
		}
		
		public Quaternion MonkeyCustomizeRotation
		{
			get
			{
				return _monkeyCustomizeRotation;
			}
		}
		
		public Vector3 DefaultPosition
		{
			get
			{
				return _defaultPosition;
			}
		}
		
		public Quaternion DefaultRotation
		{
			get
			{
				return _defaultRotation;
			}
		}
		
		public bool AtTarget
		{
			get
			{
				return _atTarget;
			}
		}
		
		public bool ShouldShake
		{
			get
			{
				// A requested shake is held back while placing, customizing or paused. Because
				// _cameraShakeTimer only advances inside DoCameraShake, the shake's timeline
				// freezes during those states and resumes where it stopped.
				return _shakeCameraRequested && !_isItemBeingPlaced && !_paused && !_customizingMonkey;
			}
		}
		
		public bool IsItemBeingPlaced
		{
			get
			{
				return _isItemBeingPlaced;
			}
		}
		
		public bool CustomizingMonkey
		{
			get
			{
				return _customizingMonkey;
			}
		}
		
		public void OnDestroy()
		{
			_eventBus.OnVolcanoAboutToErupt -= VolcanoAboutToErupt;
			_eventBus.OnItemBeingPlaced -= ItemBeingPlaced;
			_eventBus.OnAllItemsPlaced -= AllItemsPlaced;
		}
		
		public void Update() 
		{
			// Shaking takes priority over moving. Lerping runs only when no shake is active and
			// the camera is not at its target.
			if (ShouldShake)
			{
				DoCameraShake();
			}
			else if (!AtTarget)
			{
				// After a shake, the camera settles at 0.95 of the remaining distance per frame.
				// Other moves reuse MAX_SHAKE_MAGNITUDE's value, 0.08, as the lerp fraction, so
				// each frame covers 8% of what is left.
				if (_allShookUp)
					LerpToTarget(0.95f);
				else
					LerpToTarget(MAX_SHAKE_MAGNITUDE);
			}
		}
		
		private void VolcanoAboutToErupt(object sender, VolcanoAboutToEruptArgs e)
		{
			if (!_paused)
			{
				// The shake lasts twice the time until eruption, so its magnitude peaks at the
				// eruption itself. For example, 1.5 seconds until eruption gives a 3-second shake
				// that peaks at 1.5 seconds.
				ShakeCamera(e.TimeUntilEruption * 2);
				_logger.Debug("starting camera shake");
			}
		}
		
		private void AllItemsPlaced(object sender, EventArgs e)
		{
			// This handler does not check _paused, so the camera returns to the default view even
			// while paused.
			_atTarget = false;
			_isItemBeingPlaced = false;
			_cameraTargetPosition = DefaultPosition;
			_cameraTargetRotation = DefaultRotation;
		}
		
		private void ItemBeingPlaced(object sender, PlaceableItemArgs e)
		{
			if (!_paused)
			{
				_atTarget = false;
				// Starting a placement cancels any shake in progress and heads for the overhead
				// placing view. The event is ignored while paused.
				_shakeCameraRequested = false;
				_isItemBeingPlaced = true;
				_customizingMonkey = false;
				_cameraTargetPosition = ItemPlacingPosition;
				_cameraTargetRotation = ItemPlacingRotation;
			}
		}
		
		private void MonkeyCustomizationStarted()
		{
			_atTarget = false;
			_customizingMonkey = true;
			_isItemBeingPlaced = false;
			_cameraTargetPosition = MonkeyCustomizePosition;
			_cameraTargetRotation = MonkeyCustomizeRotation;
		}
		
		private void MonkeyCustomizationEnded()
		{
			_customizingMonkey = false;
			_atTarget = false;
			_cameraTargetPosition = DefaultPosition;
			_cameraTargetRotation = DefaultRotation;
			
			// Rotation snaps to default immediately, while position still lerps there through
			// Update.
			_transform.rotation = DefaultRotation;
		}
		
		private void ShakeCamera(float shakeTime = 0.5f)
		{
			// No shake can start during placement. ShakeCamera returns before setting any state.
			if (IsItemBeingPlaced)
				return;
			
			_shakeCameraRequested = true;
			_atTarget = false;

			_shakeTime = shakeTime;
			_cameraShakeTimer = 0;
			// The shake is centred on wherever the camera currently is. The rotation target is
			// left as it was.
			_cameraTargetPosition = _transform.position;
			_allShookUp = true;
		}
		
		private void DoCameraShake()
		{
			_cameraShakeTimer += Time.deltaTime;
			
			// Once the timer passes _shakeTime, the request is cleared, but this frame still
			// applies a shake offset. On the next frame Update lerps back at the fast speed.
			if (_cameraShakeTimer > _shakeTime)
			{
				_shakeCameraRequested = false;
			}
			
			// Each axis is mapped from NextDouble's result r to 2r - 1. Normalizing the result
			// gives a unit direction in the camera's XY plane, which CalculateShakeMagnitude then
			// scales.
			float shakeX = (float)((_randomFactory.NextDouble() * 2) - 1);
			float shakeY = (float)((_randomFactory.NextDouble() * 2) - 1);
			Vector3 shake = new Vector3(shakeX, shakeY, 0).normalized;
			
			CalculateShakeMagnitude();
			shake *= _shakeMagnitude;
			
			// The offset is applied from the fixed target each frame, not added to the last
			// position, so the shakes never drift.
			_transform.position = CameraTargetPosition + shake;
		}
		
		private void LerpToTarget(float speed)
		{			
			_transform.position = Vector3.Lerp(_transform.position, CameraTargetPosition, speed);
			_transform.localRotation = Quaternion.Lerp(_transform.rotation, CameraTargetRotation, speed);
			
			if ((_transform.position - CameraTargetPosition).magnitude < 0.01f)
			{
				// The snap requires both position within 0.01 and a difference in Euler angles,
				// compared component by component, whose magnitude is under 0.01.
				if ((_transform.localRotation.eulerAngles - CameraTargetRotation.eulerAngles).magnitude < 0.01f)
				{
					_transform.position = CameraTargetPosition;
					_transform.localRotation = CameraTargetRotation;
					
					_atTarget = true;
					// Reaching the target clears the post-shake flag, so later moves use the
					// slower 0.08 fraction.
					_allShookUp = false;
				}
			}
		}
		
		private void JumpToTarget()
		{
			_transform.position = CameraTargetPosition;
			_transform.rotation = CameraTargetRotation;
		}
		
		private void CalculateShakeMagnitude()
		{
			// The envelope rises linearly to 1 at half of _shakeTime and falls linearly back. With
			// _shakeTime = 3, the timer gives 0.75 → 0.04, 1.5 → 0.08, 2.25 → 0.04 and 3 → 0. Just
			// past 3 the factor goes slightly negative, which only reverses the offset's
			// direction.
			float volcanoRumbleTime = _shakeTime / 2;
			
			float magnitude;
			
			if (_cameraShakeTimer < volcanoRumbleTime)
			{
				magnitude = _cameraShakeTimer / volcanoRumbleTime;
			}
			else
			{
				magnitude = 1 - ((_cameraShakeTimer - volcanoRumbleTime) / volcanoRumbleTime);
			}
			
			_shakeMagnitude = magnitude * MAX_SHAKE_MAGNITUDE;
		}
		
		/// <summary>
		/// Pausing only sets a flag. It blocks shaking and the shake and placing handlers, but
		/// lerping toward the target continues.
		/// </summary>
		public void Pause()
		{
			_paused = true;
		}
		
		public void Unpause()
		{
			_paused = false;
		}
		
		public void Dispose()
		{
			OnDestroy();
		}
		
		public void OnClick()
		{
		}
		
		public void OnPress()
		{
		}
		
		public void OnRelease()
		{
		}
		
		public void OnMouseDrag()
		{
		}
		
		public void OnTriggerEnter(Collider other)
		{
		}
		
		public void OnTriggerExit(Collider other)
		{
		}
		
		public void OnTriggerStay(Collider other)
		{
		}
		
		public void OnCollisionEnter(Collision collision)
		{
		}
		
		public void OnCollisionExit(Collision collision)
		{
		}
		
		public void OnCollisionStay(Collision collision)
		{
		}
		
		public void OnDrawGizmosSelected()
		{
		}
	}
}
