using UnityEngine;
using Zenject;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// Takes in the fruit that lands in it and counts it for the game.
	/// </summary>
	public class Blender : MonoBehaviour
	{
		[Inject]
		private MouseTutorialGame _game;

		public void Collect(Launchable fruit)
		{
			Destroy(fruit.gameObject);
			_game.FruitCollected();
		}
	}
}
