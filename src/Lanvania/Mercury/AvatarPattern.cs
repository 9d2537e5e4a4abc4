using Lanvania.Interface;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
	// script that manages the shirt or pants pattern (texture on mesh)
	public class AvatarPattern : MonoBehaviour
    {
        // shader property for the pattern
        private const string PATTERN_TEXTURE = "_ColorMap";

        /// <summary>
        /// One subscription is made in Start, to either the shirt or the pants pattern event, never
        /// both.
        /// </summary>
        [Inject] private IAvatarData _avatarData;

        /// <summary>
        /// Shirt and pants patterns share this one "Pattern" manager, so one id set covers both.
        /// </summary>
        [Inject("Pattern")] private IItemManager _patternItemManager;

        // the material to change
        public Material Material;

        // the type of pattern managed by this script
        public PatternType Type;

        // called at the start by unity
        public void Start()
        {
            // hook up to the correct event depending on the type of pattern
            if (Type == PatternType.Shirt)
            {
                // Any type other than Shirt falls through to pants, so a new pattern type would
                // silently drive the pants material.
                _avatarData.ShirtPatternSet += SetPattern;
            }

            else
            {
                // Both shirt and pants instances write "_ColorMap"; they need separate materials
                // or one pattern overwrites the other.
                _avatarData.PantsPatternSet += SetPattern;
            }
        }

        // event callback when the pattern is set at the given id
        private void SetPattern(object sender, IDEventArgs e)
        {
            // get the data
            ItemData item = _patternItemManager.FetchData(e.ID);
            // check for material reference
            if (Material != null)
            {
                // change the pattern of the avatar
                Material.SetTexture(PATTERN_TEXTURE, item.Texture);
            }
        }
    }
}
