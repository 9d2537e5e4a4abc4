/*
 * Drives the catapult from pointer input and the frame loop. OnClick starts a pull when the
 * catapult is not paused and has bananas loaded; Update then grows the pull and bends the joint,
 * and a release through OnRelease or the mouse fires. Fire removes a shown banana, saves the new
 * count, and spawns a banana from the factory that Update moves under gravity until it lands. The
 * count lives in _bananaCount and is copied to the student data after every change. Dispose must
 * be called to drop the bus subscription made in the constructor.
 */
using System;
using System.Collections.Generic;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using UnityEngine;
using ILogger = Lanvania.Interface.Framework.ILogger;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The catapult: pressed, its arm is pulled back; released, it throws one of its loaded bananas, further the longer
    /// it was pulled, and the monkey goes after it. A banana bunch placed on its loader fills it again. The number of
    /// loaded bananas is kept with the student's data.
    /// </summary>
    public class Bananapult : IMonoBehaviourHookReceiver, IDisposable, IPauseable
    {
        /// <summary>
        /// Joint rotation in degrees at full pull, applied as a negative rotation about X.
        /// </summary>
        private const float MAX_PULL_ANGLE = 40f;
        /// <summary>
        /// Seconds of holding needed to reach full pull.
        /// </summary>
        private const float PULL_TIME = 0.5f;
        /// <summary>
        /// Launch speed at full pull; shorter pulls scale it down, but never below 0.2 of it.
        /// </summary>
        private const float MAX_LAUNCH_SPEED = 9f;
        /// <summary>
        /// Vertical acceleration added to every flying banana each frame.
        /// </summary>
        private const float GRAVITY = -9.81f;

        private IEventBus _eventBus;
        private IInput _input;
        private IAnalytics _analytics;
        private IAssetLoader _assetLoader;
        private ILaunchableBananaFactory _bananaFactory;
        private GameObject _item;
        private Transform _joint;
        private Transform _bananaInstantiateLocation;
        private List<GameObject> _bananas;
        private ITutorialArrow _tutorialArrow;
        private IStudentData _studentData;
        private AudioSource _audioSource;
        private ITime _time;
        private ILogger _logger;
        /// <summary>
        /// Joint rotation captured in the constructor; each pull is applied on top of it, and Fire
        /// restores it.
        /// </summary>
        private Quaternion _jointRest;
        /// <summary>
        /// Number of shown bananas, kept between 0 and _bananas.Count; the objects at indexes 0 to
        /// count-1 are the active ones.
        /// </summary>
        private int _bananaCount;
        /// <summary>
        /// Pull progress, from 0 to 1.
        /// </summary>
        private float _pull;
        private bool _pulling;
        private bool _paused;
        /// <summary>
        /// Velocity of each banana still in the air, keyed by its object; an entry leaves when its
        /// banana lands or its object is destroyed.
        /// </summary>
        private readonly Dictionary<GameObject, Vector3> _flying = new Dictionary<GameObject, Vector3>();

        public Bananapult(IEventBus eventBus, IInput input, IAnalytics analytics, IAssetLoader assetLoader,
            ILaunchableBananaFactory bananaFactory, GameObject item, Transform joint, Transform bananaInstantiateLocation,
            Collider pultCollider, Collider baseCollider, List<GameObject> bananas, ITutorialArrow tutorialArrow,
            IStudentData studentData, ITutorialStateData tutorialStateData, AudioSource audioSource, ITime time, ILogger logger)
        {
            _eventBus = eventBus;
            _input = input;
            _analytics = analytics;
            _assetLoader = assetLoader;
            _bananaFactory = bananaFactory;
            _item = item;
            _joint = joint;
            _jointRest = joint.localRotation;
            _bananaInstantiateLocation = bananaInstantiateLocation;
            _bananas = bananas;
            _tutorialArrow = tutorialArrow;
            _studentData = studentData;
            _audioSource = audioSource;
            _time = time;
            _logger = logger;
            _eventBus.OnBananasLoaded += BananasLoaded;
        }

        /// <summary>Loads that many bananas (at most as many as it holds) and shows them.</summary>
        public void SetBananaCount(int count)
        {
            // The count is clamped, so 5 with three banana objects loads 3 and -1 loads 0; the
            // first count objects are shown and the rest hidden.
            _bananaCount = Mathf.Clamp(count, 0, _bananas.Count);
            for (int i = 0; i < _bananas.Count; i++)
            {
                _bananas[i].SetActive(i < _bananaCount);
            }
        }

        private void BananasLoaded(object sender, EventArgs e)
        {
            // Fills every slot and saves at once, whatever the count was before.
            SetBananaCount(_bananas.Count);
            SaveBananaCount();
        }

        private void SaveBananaCount()
        {
            _studentData.BananasLoaded = _bananaCount;
            _studentData.SaveChanges();
        }

        public void OnClick()
        {
            // Nothing starts while paused or empty, which also keeps Fire from ever running with
            // no banana to remove.
            if (_paused) return;
            if (_bananaCount == 0)
            {
                _logger.Debug("The bananapult has no bananas loaded.");
                return;
            }
            _pulling = true;
            _pull = 0f;
            _audioSource.PlayOneShot(_assetLoader.BananapultPull);
        }

        public void OnRelease()
        {
            if (_pulling) Fire();
        }

        public void Update()
        {
            if (_paused) return;
            float deltaTime = _time.DeltaTime;
            if (_pulling)
            {
                // Each frame adds deltaTime / PULL_TIME, capped at 1. At 60 frames per second that
                // is about 0.033 per frame, so the pull is full after 0.5 s and the joint is bent
                // by 40 degrees.
                _pull = Mathf.Min(1f, _pull + deltaTime / PULL_TIME);
                _joint.localRotation = _jointRest * Quaternion.Euler(-MAX_PULL_ANGLE * _pull, 0f, 0f);
                // A release off the catapult reaches it through the input, not OnRelease.
                if (_input.GetMouseButtonUp(0)) Fire();
            }
            // Thrown bananas fly until they land on the ground.
            foreach (var banana in new List<GameObject>(_flying.Keys))
            {
                // The keys are copied before the loop because landing removes entries. A destroyed
                // object compares equal to null and is dropped.
                if (banana == null)
                {
                    _flying.Remove(banana);
                    continue;
                }
                // Gravity updates the velocity first, and the new velocity then moves the banana,
                // one step per frame.
                var velocity = _flying[banana] + Vector3.up * GRAVITY * deltaTime;
                var position = banana.transform.position + velocity * deltaTime;
                // Height 0 counts as the ground: a banana that reaches it is held there and no
                // longer moved.
                if (position.y <= 0f)
                {
                    position.y = 0f;
                    _flying.Remove(banana);
                }
                else
                {
                    _flying[banana] = velocity;
                }
                banana.transform.position = position;
            }
        }

        private void Fire()
        {
            // Clearing _pulling first means a release seen both by OnRelease and by the mouse
            // check in the same frame fires only once.
            _pulling = false;
            _joint.localRotation = _jointRest;
            // The highest-index shown banana is hidden, so the loaded bananas empty from the end
            // of the list.
            _bananas[_bananaCount - 1].SetActive(false);
            _bananaCount--;
            SaveBananaCount();

            GameObject banana = _bananaFactory.Create();
            banana.transform.position = _bananaInstantiateLocation.position;
            // The direction is forward plus up, normalized, so a level forward gives a 45 degree
            // climb. The speed is 9 × max(pull, 0.2): for example 1.8 for a quick tap and 9 for a
            // full pull.
            _flying[banana] = (_item.transform.forward + Vector3.up).normalized * MAX_LAUNCH_SPEED * Mathf.Max(_pull, 0.2f);
            _audioSource.PlayOneShot(_assetLoader.BananapultLaunch);
            _tutorialArrow.Stop();
            // The new banana travels with the event, which is raised with no sender.
            _eventBus.OnBananaFired.RaiseEvent(null, new BananaFiredEventArgs(banana));
        }

        public void Pause()
        {
            // Pausing freezes both the pull and the bananas in flight, because Update returns
            // early. OnRelease does not check the pause, so a release while paused still fires.
            _paused = true;
        }

        public void Unpause()
        {
            _paused = false;
        }

        public void Dispose()
        {
            _eventBus.OnBananasLoaded -= BananasLoaded;
        }

        public void OnPress() { }
        public void OnMouseDrag() { }
        public void OnTriggerEnter(Collider other) { }
        public void OnTriggerExit(Collider other) { }
        public void OnTriggerStay(Collider other) { }
        public void OnCollisionEnter(Collision collision) { }
        public void OnCollisionExit(Collision collision) { }
        public void OnCollisionStay(Collision collision) { }
        public void OnDrawGizmosSelected() { }
    }
}
