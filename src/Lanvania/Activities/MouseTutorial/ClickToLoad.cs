using UnityEngine;
using Zenject;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// A pile of fruit: a click puts one on the launch node when the node is empty, until none is left.
	/// </summary>
	public class ClickToLoad : MonoBehaviour
	{
		public Launchable Fruit;
		public int Count = 3;

		[Inject]
		private LaunchNode _launchNode;

		public bool IsDepleted
		{
			get { return Count <= 0; }
		}

		public void OnMouseDown()
		{
			if(IsDepleted || _launchNode.IsLoaded)
			{
				return;
			}
			Count--;
			_launchNode.Load(Fruit);
		}
	}
}
