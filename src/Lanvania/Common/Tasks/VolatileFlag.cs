using System.Threading;

namespace Lanvania.Common.Tasks
{
	/// <summary>
	/// A flag that one caller among many can raise: the first IsFirstRequest after a Reset gives
	/// true, every later one false.
	/// </summary>
	public class VolatileFlag
	{
		private int _raised;

		public bool IsFirstRequest()
		{
			return Interlocked.Exchange(ref _raised, 1) == 0;
		}

		public void Reset()
		{
			Interlocked.Exchange(ref _raised, 0);
		}
	}
}
