using System;
using System.Collections.Generic;
using Lanvania.Interface.Framework;

namespace Lanvania.Mercury.MazelCannon {
	/// <summary>
	/// The ranks of the cannon's upgrades, kept in the student's data under "MazelCannon.&lt;upgrade&gt;" and read
	/// when built.
	/// </summary>
	public class MazelCannonData {
		private const string KEY_PREFIX = "MazelCannon.";

		private readonly IStudentDataProvider _studentDataProvider;
		private readonly Dictionary<string, int> _ranks = new Dictionary<string, int>();

		public MazelCannonData(IStudentDataProvider studentDataProvider) {
			_studentDataProvider = studentDataProvider;
			_studentDataProvider.OnGetValueCompleted += (sender, e) => {
				if(e.Success && e.Key.StartsWith(KEY_PREFIX)){
					_ranks[e.Key] = e.GetValue<int>();
				}
			};
			foreach(MazelCannonUpgrade upgrade in Enum.GetValues(typeof(MazelCannonUpgrade))){
				_studentDataProvider.GetValueAsync(KEY_PREFIX + upgrade);
			}
		}

		/// <summary>The saved rank; 0 when none is saved.</summary>
		public int GetRank(MazelCannonUpgrade upgrade) {
			int rank;
			_ranks.TryGetValue(KEY_PREFIX + upgrade, out rank);
			return rank;
		}

		public void SaveUpgrade(Upgrade upgrade) {
			_ranks[KEY_PREFIX + upgrade.Name] = upgrade.Rank;
			_studentDataProvider.SetValueAsync(KEY_PREFIX + upgrade.Name, upgrade.Rank);
		}
	}
}
