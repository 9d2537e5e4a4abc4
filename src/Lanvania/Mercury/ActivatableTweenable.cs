/*
 * Drives a group of tweens from activation. After injection, inspector-assigned behaviours are
 * filtered into ITweenable; Activate then tweens each one in and Deactivate tweens each one out.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanvania.Interface.Framework;
using Lanvania.Interface;
using Zenject;

namespace Lanvania.Mercury
{
	public class ActivatableTweenable : MonoBehaviour, IActivatableUIElement
	{
		public List<MonoBehaviour> TweensInjection = new List<MonoBehaviour>();

		private List<ITweenable> _tweens = new List<ITweenable>();

		[Inject] private ILogger _logger;

		[PostInject]
		public void ManualInjection()
		{
			// Entries that do not implement ITweenable are logged as errors and left out, so
			// Activate and Deactivate only see tweenable ones.
			for(var i =0; i < TweensInjection.Count; ++i)
			{
				if(TweensInjection[i] is ITweenable)
				_tweens.Add(TweensInjection[i] as ITweenable);
				else
				_logger.Error(TweensInjection[i].name+" is not of type ITweenable!");
			}
		}

		public void Activate()
		{
			for(int i = 0; i < _tweens.Count; ++i)
			{
				if(_tweens[i] != null)
				_tweens[i].TweenIn();
			}
		}

		public void Deactivate()
		{
			for(int i = 0; i < _tweens.Count; ++i)
			{
				if(_tweens[i] != null)
				_tweens[i].TweenOut();
			}
		}
	}
}
