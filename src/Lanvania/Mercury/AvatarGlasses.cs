/*
 * Keeps one instance of the selected glasses prefab on the avatar, replacing it whenever the
 * avatar data raises GlassesSet.
 */
using Lanvania.Interface;
using UnityEngine;
using Zenject;
using Lanvania.Mercury.Extensions;

namespace Lanvania.Mercury
{
    using Features;

    public class AvatarGlasses : MonoBehaviour
    {
        [Inject]
        IInstantiator _instantiator;

        [Inject]
        IAvatarData _avatarData;

        [Inject("Glasses")]
        IItemManager _glassesItemManager;

        public GameObject GlassesObject; 

        public void Start()
        {
            _avatarData.GlassesSet += SetGlasses;
        }

        void SetGlasses(object sender, IDEventArgs e)
        {
            var glasses = _glassesItemManager.FetchData(e.ID);
            GameObject glassesObject = null;

            // A null prefab means no glasses: nothing is created, the old instance is destroyed
            // and the field becomes null.
            if (glasses.Prefab != null) 
            {
                // The new instance is created before the old one is destroyed, so the old
                // transform can still be passed to Copy. When there is no previous instance, the
                // new one is parented to this object instead.
                glassesObject = _instantiator.Instantiate(glasses.Prefab);
                if (GlassesObject == null)
                    glassesObject.transform.ParentTo(transform);
                else
                    glassesObject.transform.Copy(GlassesObject.transform);
            }

            if (GlassesObject != null)
                _instantiator.Destroy(GlassesObject);

            GlassesObject = glassesObject;
        }
    }
}
