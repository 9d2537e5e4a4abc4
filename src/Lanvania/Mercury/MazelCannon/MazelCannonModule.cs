using UnityEngine;
using Zenject;

namespace Lanvania.Mercury.MazelCannon {
	/// <summary>
	/// The Mazel Cannon scene's installer: the framework's services and the upgrades' saved ranks, which every
	/// Upgrade of the scene shares.
	/// </summary>
	public class MazelCannonModule : MonoInstaller {
		// Do not remove. This is how we wire up the Zenject dependencies.
		public override void InstallBindings() {
			// As in MazelCoasterModule, only the framework module is installed while Unity reports a level load.
			Container.Install<ILFrameworkModule>();
			if(Application.isLoadingLevel) return;

			Container.Bind<MazelCannonData>().ToSingle();
		}
	}
}
