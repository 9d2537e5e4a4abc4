/*
 * Builds the jungle habitat's lighting controller from a scene object named JungleHabitatLights,
 * whose four child lights are found by name, plus a 2D audio source of the Lights type. The
 * controller is passed to the hook factory along with the rig object, and this factory keeps no
 * reference to it. Each Create call looks the rig up again and builds a new controller.
 */
using Lanvania.Interface.Factory;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class JungleHabitatLightingFactory : ILightingFactory
    {
        private IRewardGameTimer _rewardGameTimer;
        private IAssetLoader _assetLoader;
        private IMonoBehaviourHookFactory _hookFactory;
        private IAudioSourceFactory _audioSourceFactory;

        public JungleHabitatLightingFactory(IRewardGameTimer rewardGameTimer,
                                            IAssetLoader assetLoader,
                                            IMonoBehaviourHookFactory hookFactory,
                                            IAudioSourceFactory audioSourceFactory)
        {
            _rewardGameTimer = rewardGameTimer;
            _assetLoader = assetLoader;
            _hookFactory = hookFactory;
            _audioSourceFactory = audioSourceFactory;
        }

        public void Create()
        {
            // GameObject.Find searches only active objects, so the rig must be active when Create
            // runs. A missing rig, or a child name that is not found, makes the lookups below
            // throw.
            GameObject lightingRig = GameObject.Find("JungleHabitatLights");

            Light directionalLight = lightingRig.transform.Find("DirectionalLight").GetComponent<Light>();
            Light spotlightCenter = lightingRig.transform.Find("SpotlightCenter").GetComponent<Light>();
            Light spotlightLeft = lightingRig.transform.Find("SpotlightLeft").GetComponent<Light>();
            Light spotlightRight = lightingRig.transform.Find("SpotlightRight").GetComponent<Light>();

            AudioSource audioSource = _audioSourceFactory.Get2DAudioSource(AudioSourceType.Lights);

            JungleHabitatLightingController controller = new JungleHabitatLightingController(_rewardGameTimer, _assetLoader, directionalLight, spotlightCenter, spotlightLeft, spotlightRight, audioSource);

            _hookFactory.Create(controller, lightingRig);
        }
    }
}
