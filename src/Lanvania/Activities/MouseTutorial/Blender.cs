using UnityEngine;
using Zenject;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// Takes in the fruit that lands in it and counts it for the game. Fruit falling within Radius of
	/// it, measured across, lands in it.
	/// </summary>
	public class Blender : MonoBehaviour
	{
		public float Radius = 1f;

		[Inject]
		private MouseTutorialGame _game;

		public void Collect(Launchable fruit)
		{
			Destroy(fruit.gameObject);
			_game.FruitCollected();
		}
	}
}
