using Lanvania.Interface;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
	// script that manages the avatar logo (texture on mesh)
	public class AvatarLogo : MonoBehaviour
    {
        // shader property for the logo
        private const string LOGO_TEXTURE = "_MainTex";

        /// <summary>
        /// Only LogoSet is used; there is no unsubscribe, so this must not be destroyed while the
        /// avatar data can still raise events.
        /// </summary>
        [Inject] private IAvatarData _avatarData;

        /// <summary>
        /// Ids from LogoSet are looked up here, so it must be the "Logo" manager shared with the
        /// customizer.
        /// </summary>
        [Inject("Logo")] private IItemManager _logoItemManager;
        
        // the material to change
        public Material Material;

        // called at the start by unity
        public void Start()
        {
            // subscribe to the logo set event
            _avatarData.LogoSet += SetLogo;
        }

        // event callback that sets the logo at the given id
        private void SetLogo(object sender, IDEventArgs e)
        {
            // get the data
            ItemData item = _logoItemManager.FetchData(e.ID);
            // check for material reference
            if (Material != null)
            {
                // change the logo of the avatar
                Material.SetTexture(LOGO_TEXTURE, item.Texture);
            }
        }
    }
}
