using UnityEngine;
using Zenject;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// A pile of fruit: a click puts one on the launch node when the node is empty, until none is left;
	/// a refill brings back the count it started with.
	/// </summary>
	public class ClickToLoad : MonoBehaviour
	{
		public Launchable Fruit;
		public int Count = 3;

		[Inject]
		private LaunchNode _launchNode;

		private int _fullCount;

		public bool IsDepleted
		{
			get { return Count <= 0; }
		}

		void Start()
		{
			_fullCount = Count;
		}

		public void Refill()
		{
			Count = _fullCount;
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
