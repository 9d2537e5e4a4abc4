using Assets.Plugins.Uniject.Cloud;
using Assets.Source.Framework;
using Lanvania.Activities;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Primitives;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The services every Mercury scene uses: logging, the platform, the student's data (each user its own provider,
    /// since the provider's answers do not say which user asked; the cloud's for a student logged in to a cloud site,
    /// as InjectionRoot picks it), analytics, the protected keys, the pause screen,
    /// the activity and the scene's "Gallery" toggle.
    /// </summary>
    public class ILFrameworkModule : Installer
    {
        public override void InstallBindings()
        {
            Container.Install<LoggingModule>();
            Container.Install<UnityModule>();
            Container.Bind<ICloudDetector>().ToTransient<CloudDetector>();
            Container.Bind<ISessionData>().ToTransient<StaticSessionData>();
            Container.Bind<IOAuthTokenInfo>().ToSingle<OAuthTokenInfo>();
            Container.Bind<IAuthenticationInfo>().ToSingleMethod(ctx => new EngineOrCloudAuthenticationInfoSwitcher(
                Container.Resolve<ICloudDetector>(), Container.Resolve<EngineAuthenticationInfo>(), Container.Resolve<IOAuthTokenInfo>()));
            Container.Bind<ICloudUrlProvider>().ToSingle<CloudUrlProvider>();
            Container.Bind<ICloudClientIdProvider>().ToTransient<CloudClientIdProvider>();
            Container.Bind<IRestClientFactory>().ToTransient<JsonWrappingRestClientFactory>().WhenInjectedInto(typeof(TokenRefreshingRestClientFactory));
            Container.Bind<IRestClientFactory>().ToTransient<TokenRefreshingRestClientFactory>().WhenInjectedInto(typeof(OAuthAuthenticatedRestClientFactory));
            Container.Bind<IRestClientFactory>().ToTransient<OAuthAuthenticatedRestClientFactory>().WhenInjectedInto(typeof(CloudStudentDataProvider));
            Container.Bind<IStudentDataProvider>().ToMethod(x =>
                Container.Resolve<ICloudDetector>().UseCloud && Container.Resolve<IAuthenticationInfo>().IsStudentLoggedIn ?
                (IStudentDataProvider) Container.Resolve<CloudStudentDataProvider>() :
                (IStudentDataProvider) Container.Resolve<LocalStudentDataProvider>());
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
