/*
 * Drives blend shapes on the body's SkinnedMeshRenderer, and optionally on a skirt's, from avatar
 * data events. After injection the renderers are looked up; Start subscribes the handlers, which
 * scale body and pants thickness into weights and switch shirt and pants shapes fully on or off.
 * The last pants type is remembered so pants thickness applies only while pants are worn, and only
 * leggings show the skirt.
 */
using UnityEngine;
using Zenject;
using Logger = Lanvania.Interface.Framework.ILogger;

namespace Lanvania.Mercury
{
	[RequireComponent(typeof(SkinnedMeshRenderer))]
	public class AvatarBlendShapes : MonoBehaviour
	{
		/// <summary>
		/// Member order gives each shape's index on the body mesh, since the casts to int use
		/// position; inserting or reordering members moves every later weight onto a different
		/// shape.
		/// </summary>
		private enum AvatarBlends
		{
			MouthPucker,
			BlinkRight,
			MouthPuckerSide,
			BrowOutUp,
			BrowOutDown,
			BrowInUp,
			MouthOpen,
			MouthSmileOpen,
			BlinkLeft,
			Blink,
			MouthSmile,
			BrowInDown,
			GirlShirt,
			Tights,
			LongSleeve,
			Shorts,
			Pants,
			Shirt,
			Thickness
		}

		/// <summary>
		/// Weights here run from 0 to 100, and handlers multiply event values by this, so a value
		/// of 0.5 gives a weight of 50.
		/// </summary>
		private const float BLEND_MAX = 100f;

		[Inject]
		private IAvatarData _avatarData;

		[Inject]
		private Logger _logger;

		public GameObject Skirt;

		private SkinnedMeshRenderer _bodySkinnedMeshRenderer;
		private SkinnedMeshRenderer _skirtSkinnedMeshRenderer;
		private PantsType _currentPantsType = PantsType.Pants;

		/// <summary>
		/// The skirt renderer stays null when no Skirt is assigned or it has no
		/// SkinnedMeshRenderer, and every later use checks for that.
		/// </summary>
		[PostInject]
		public void ManualInjection()
		{
			_bodySkinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
			if (Skirt != null)
			{
				_skirtSkinnedMeshRenderer = Skirt.GetComponent<SkinnedMeshRenderer>();
				if (_skirtSkinnedMeshRenderer == null)
				{
					_logger.Error("No SkinnedMeshRenderer found on " + Skirt.name);
				}
			}
		}

		/// <summary>
		/// Handlers are attached only here, so events raised before Start are not seen by this
		/// component.
		/// </summary>
		public void Start()
		{
			_avatarData.BodyThicknessSet += BodyThicknessSelected;
			_avatarData.ShirtTypeSet += ShirtTypeSet;
			_avatarData.PantsTypeSet += PantsTypeSet;
			_avatarData.PantsThicknessSet += PantsThicknessSelected;
		}

		public void BodyThicknessSelected(object sender, FloatEventArgs e)
		{
			_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Thickness, e.Value * BLEND_MAX);
			// The skirt's first blend shape follows body thickness so that it stays fitted to the
			// body; an avatar without a skirt renderer has none to fit.
			if (_skirtSkinnedMeshRenderer != null) _skirtSkinnedMeshRenderer.SetBlendShapeWeight(0, e.Value * BLEND_MAX);
		}

		public void PantsThicknessSelected(object sender, FloatEventArgs e)
		{
			// Thickness blends between the Tights and Pants shapes, so a value of 0.3 gives Tights
			// 70 and Pants 30; the event is ignored unless the last pants type was Pants.
			if (_currentPantsType == PantsType.Pants)
			{
				_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Tights, BLEND_MAX - e.Value * BLEND_MAX);
				_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Pants, e.Value * BLEND_MAX);
			}
		}

		public void ShirtTypeSet(object sender, IDEventArgs e)
		{
			// The ID is cast straight to ShirtType, and an ID matching no case only logs a warning
			// and leaves every weight as it was.
			ShirtType shirtType = (ShirtType)e.ID;
			switch (shirtType)
			{
				case ShirtType.ShortSleeve:
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Shirt, BLEND_MAX);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.GirlShirt, 0f);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.LongSleeve, 0f);
					break;
				case ShirtType.TankTop:
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Shirt, 0f);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.GirlShirt, BLEND_MAX);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.LongSleeve, 0f);
					break;
				case ShirtType.LongSleeve:
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Shirt, 0f);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.GirlShirt, 0f);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.LongSleeve, BLEND_MAX);
					break;
				default:
					_logger.Warning("Unknown shirt type detected: " + shirtType);
					break;
			}
		}

		public void PantsTypeSet(object sender, IDEventArgs e)
		{
			PantsType pantsType = (PantsType)e.ID;
			// The type is stored before the switch, even for an unknown ID, because
			// PantsThicknessSelected reads it.
			_currentPantsType = pantsType;
			switch (pantsType)
			{
				case PantsType.Pants:
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Pants, BLEND_MAX);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Shorts, 0f);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Tights, 0f);
					if (_skirtSkinnedMeshRenderer != null) _skirtSkinnedMeshRenderer.enabled = false;

					break;
				case PantsType.Shorts:
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Pants, 0f);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Shorts, BLEND_MAX);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Tights, 0f);
					if (_skirtSkinnedMeshRenderer != null) _skirtSkinnedMeshRenderer.enabled = false;
					break;
				case PantsType.Leggings:
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Pants, 0f);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Shorts, 0f);
					_bodySkinnedMeshRenderer.SetBlendShapeWeight((int)AvatarBlends.Tights, BLEND_MAX);
					if (_skirtSkinnedMeshRenderer != null) _skirtSkinnedMeshRenderer.enabled = true;
					break;
				default:
					_logger.Warning("Unknown pants type detected: " + pantsType);
					break;

			}

		}

	}
}
