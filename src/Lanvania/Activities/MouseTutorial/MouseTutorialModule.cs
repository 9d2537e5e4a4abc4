/*
 * Zenject installer for the mouse tutorial scene. It installs the shared framework module, then
 * binds an instantiator, a time-scale pause manager and objects found in the scene.
 */
using Zenject;
using UnityEngine;
using Lanvania.Mercury;
using Lanvania.Interface;

namespace Lanvania.Activities.MouseTutorial
{
	public class MouseTutorialModule : MonoInstaller
	{
		public override void InstallBindings()
		{
			// Bind special objects to their containers
			Container.Install<ILFrameworkModule>();

			// Scene bindings are skipped while a level is loading. Each ToMethod binding looks its
			// object up when it is resolved, and FindObjectOfType gives null if no such object
			// exists.
			if (!Application.isLoadingLevel)
			{
				Container.Bind<IInstantiator>().ToSingle<Instantiator>();

                Container.Bind<IPauseableManager>().ToSingle<TimeScalePauseManager>();

				Container.Bind<MouseTutorialGame>().ToMethod(x => FindObjectOfType<MouseTutorialGame>());
				Container.Bind<LaunchNode>().ToMethod(x => FindObjectOfType<LaunchNode>());
				Container.Bind<ICelebration>().ToMethod(x => FindObjectOfType<FireworksCelebration>());
				Container.Bind<Blender>().ToMethod(x => FindObjectOfType<Blender>());
				Container.Bind<IReloadButton>().ToMethod(x => FindObjectOfType<ReloadButton>());
				Container.Bind<Camera>().ToMethod(x => GameObject.Find("MouseTutorial3DCamera").GetComponent<Camera>());
			}
		}
	}
}
