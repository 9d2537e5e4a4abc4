using Lanvania.Interface;
using UnityEngine;
using Lanvania.Mercury.Extensions;
using Zenject;

namespace Lanvania.Mercury
{
    // script for managing the hair (mesh) on the avatar
    public class AvatarHair : MonoBehaviour
    {
        /// <summary>
        /// Injected rather than created here; hair prefabs are spawned and destroyed through this
        /// instantiator so every hair object goes through one path.
        /// </summary>
        [Inject] private Lanvania.Interface.IInstantiator _instantiator;
        /// <summary>
        /// Only the HairSet event is used; the subscription is never removed, so this component
        /// must live as long as the avatar data.
        /// </summary>
        [Inject] private IAvatarData _avatarData;

        /// <summary>
        /// Bound by the "Hair" id, so it must be the same manager the customizer uses or hair ids
        /// would resolve to other items.
        /// </summary>
        [Inject("Hair")] private IItemManager _hairItemManager;

        // the reference game object that represents the hair (active on the avatar)
        public GameObject HairObject;

        // called at the start by unity
        public void Start()
        {
            // subscribe to the hair set event, invoked when setting the hair on the avatar
            _avatarData.HairSet += SetHair;
        }

        // callback that sets the hair for the avatar
        private void SetHair(object sender, IDEventArgs e)
        {
            // get the data
            ItemData item = _hairItemManager.FetchData(e.ID);
            // the object that will be the root of the hair (disabled by default)
            GameObject targetObject = null;

            // check if we have an entry in the database
            if (item.Prefab != null)
            {
                // instantiate the prefab
                targetObject = _instantiator.Instantiate(item.Prefab);

                // if we have no reference there is nothing to copy our new structure to, so we parent instead
                if (HairObject == null)
                {
                    // parent the object to the avatar
                    targetObject.transform.ParentTo(transform);
                }

                // we do have a reference, copy the transform data to it
                else
                {
                    // get the current transform data of the old object
                    targetObject.transform.Copy(HairObject.transform);
                }
            }

            // Check if we have a hair object to remove
            if (HairObject != null)
            {
                // remove the hair object (this object will hold the old hair prefab)
                _instantiator.Destroy(HairObject);
            }

            // set the reference object
            HairObject = targetObject;
        }
    }
}
