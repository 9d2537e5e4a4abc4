using UnityEngine;
using Zenject;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// Counts the fruit collected; reaching the number required wins, which is celebrated. Until then the
	/// reload button's re-prompt replays the instruction.
	/// </summary>
	public class MouseTutorialGame : MonoBehaviour
	{
		public int FruitsRequiredToWin = 3;
		public AudioSource Instruction;

		[Inject]
		private ICelebration _celebration;

		[Inject]
		private IReloadButton _reloadButton;

		public int TotalFruitCollected { get; private set; }

		void Start()
		{
			_reloadButton.ReloadRepromptNeeded += OnReloadRepromptNeeded;
		}

		private void OnReloadRepromptNeeded()
		{
			if(TotalFruitCollected < FruitsRequiredToWin)
			{
				Instruction.Play();
			}
		}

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
