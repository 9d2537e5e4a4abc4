using Assets.Source.Framework;
using Lanvania.Activities;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The services every Mercury scene uses: logging, the platform, the student's data (each user its own provider,
    /// since the provider's answers do not say which user asked), analytics, the protected keys, the pause screen,
    /// the activity and the scene's "Gallery" toggle.
    /// </summary>
    public class ILFrameworkModule : Installer
    {
        public override void InstallBindings()
        {
            Container.Install<LoggingModule>();
            Container.Install<UnityModule>();
            Container.Bind<IStudentDataProvider>().ToMethod(x => Container.Resolve<LocalStudentDataProvider>());
            Container.Bind<IStudentData>().ToSingle<StudentData>();
            Container.Bind<IAnalytics>().ToSingle<AnalyticsProxy>();
            Container.Bind<IInputController>().ToSingle<UnityInputController>();
            Container.Bind<IPauseScreen>().ToMethod(x => GameObject.Find("PauseScreen").GetComponent<uPauseScreen>());
            // A reward scene runs between activities: no activity is loaded in it.
            Container.Bind<Activity>().ToMethod(x => null);
            Container.Bind<ITwoStateToggle>("Gallery").ToMethod(x => GameObject.Find("GalleryToggle").GetComponent<TwoStateToggle>());
        }
    }
}
