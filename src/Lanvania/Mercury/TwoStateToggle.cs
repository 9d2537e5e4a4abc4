/*
 * A two-state toggle button that shows GraphicA in state A and GraphicB in state B by setting
 * their alpha instantly. Start applies the default state without raising the event. Toggle flips
 * the state, which updates the graphics and raises OnToggleStateChanged with the new state.
 */
using Lanvania.Common.Extensions;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Lanvania.Mercury
{
	[RequireComponent(typeof(Button))]
	public class TwoStateToggle : MonoBehaviour, ITwoStateToggle
	{
		[SerializeField, Tooltip("The default state.")]
		public ToggleState DefaultState;

		public Graphic GraphicA; // designer assignment
		public Graphic GraphicB; // designer assignment

		private ToggleState _currentState;

		public event EventHandler<TwoStateToggleEventArgs> OnToggleStateChanged;
	
		public void Start()
		{			
			_currentState = DefaultState;
			PlayEffect();
		}

		public ToggleState GetDefaultState()
		{
			return DefaultState;
		}

		public ToggleState State
		{
			get { return _currentState; }
			private set
			{
				Set(value);
			}
		}

		private void Set(ToggleState value)
		{
			// Setting the current state again does nothing, so no event fires.
			if (_currentState == value)
			{
				return;
			}
			
			_currentState = value;
			PlayEffect();
			OnToggleStateChanged.RaiseEvent(null, new TwoStateToggleEventArgs(State));
		}

		private void PlayEffect()
		{
			// Without both graphics the state still changes and the event still fires; only the
			// visuals are skipped.
			if (GraphicA == null || GraphicB == null) return;
			// A duration of 0 makes the change immediate. For example, state B gives GraphicA
			// alpha 0 and GraphicB alpha 1.
			GraphicA.CrossFadeAlpha((State == ToggleState.A ? 1f : 0f), 0f, true);
			GraphicB.CrossFadeAlpha((State == ToggleState.B ? 1f : 0f), 0f, true);
		}

		public void Toggle()
		{
			State = State == ToggleState.A ? ToggleState.B : ToggleState.A;
		}
	}
}
