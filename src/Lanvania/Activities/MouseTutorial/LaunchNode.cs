using Lanvania.Interface;
using UnityEngine;
using Zenject;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// Holds the fruit a loader puts on it; a click launches that fruit at the blender.
	/// </summary>
	public class LaunchNode : MonoBehaviour
	{
		public float FlightTime = 1.5f;

		[Inject]
		private IInstantiator _instantiator;

		[Inject]
		private Blender _blender;

		private Launchable _loaded;

		public bool IsLoaded
		{
			get { return _loaded != null; }
		}

		/// <summary>
		/// Puts a copy of the fruit on the node.
		/// </summary>
		public void Load(Launchable fruit)
		{
			_loaded = _instantiator.Instantiate(fruit.gameObject).GetComponent<Launchable>();
			_loaded.transform.position = transform.position;
		}

		public void OnMouseDown()
		{
			if(!IsLoaded)
			{
				return;
			}
			_loaded.Launch(_blender, FlightTime);
			_loaded = null;
		}
	}
}
