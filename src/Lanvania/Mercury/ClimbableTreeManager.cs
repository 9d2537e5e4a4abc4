/*
 * Keeps a list of climbables with no duplicates: Register skips one already present, and
 * UnRegister ignores one that is absent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Mercury
{
	public class ClimbableTreeManager : IClimbableTreeManager
	{
		private List<IClimbable> _climbables;

		public ClimbableTreeManager()
		{ 
			_climbables = new List<IClimbable>();
		}

		public void Register(IClimbable climbable)
		{
			if (!_climbables.Contains(climbable))
			{
				_climbables.Add(climbable);
			}
		}

		public void UnRegister(IClimbable climbable)
		{
			if (_climbables.Contains(climbable))
			{
				_climbables.Remove(climbable);
			}
		}

		public IClimbable[] Climbables
		{
			// ToArray copies on every read, so callers iterate a snapshot.
			get { return _climbables.ToArray(); }
		}
	}
}
