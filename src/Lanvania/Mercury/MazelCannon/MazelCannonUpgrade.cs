namespace Lanvania.Mercury.MazelCannon {
	/// <summary>
	/// The cannon's upgrades, by the names their ranks are saved under.
	/// </summary>
	public enum MazelCannonUpgrade {
		Power,
		Aim
	}
}
