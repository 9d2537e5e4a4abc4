using UnityEngine;
using Zenject;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// Counts the fruit collected; reaching the number required wins, which is celebrated.
	/// </summary>
	public class MouseTutorialGame : MonoBehaviour
	{
		public int FruitsRequiredToWin = 3;

		[Inject]
		private ICelebration _celebration;

		public int TotalFruitCollected { get; private set; }

		public void FruitCollected()
		{
			TotalFruitCollected++;
			if(TotalFruitCollected == FruitsRequiredToWin)
			{
				_celebration.Celebrate();
			}
		}
	}
}
