/*
 * Swaps entries in a renderer's shared material array when the avatar's shirt or pants type
 * changes. MaterialSlots gives each slot's array index by its position in the list. Each handler
 * reads the array, replaces the sleeve or leg entries with the skin, shirt, pants or leggings
 * material, and assigns the array back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Logger = Lanvania.Interface.Framework.ILogger;

namespace Lanvania.Mercury
{
	[RequireComponent(typeof(Renderer))]
	public class AvatarClothesMaterials : MonoBehaviour
	{
		public enum MaterialSlot
		{
			Skin,
			Shorts,
			TankTop,
			ShortSleeve,
			LongSleeve,
			Shoes,
			Pants,
			Mouth,
			Tongue,
			Teeth,
			EyeWhite,
			EyeIris,
			EyePupil
		}
		
		/// <summary>
		/// List position is the material index, so Skin then Shorts puts Shorts at index 1. Every
		/// slot a handler uses must be listed, since IndexOf returns -1 for a missing one and
		/// indexing with -1 throws.
		/// </summary>
		public List<MaterialSlot> MaterialSlots;

		[Inject]
		private IAvatarData _avatarData;

		[Inject]
		private Logger _logger;

		public Material SkinMat;
		public Material ShirtMat;
		public Material PantsMat;
		public Material LeggingsMat;

		private Renderer _renderer;
		private Material[] _applyMats;

		[PostInject]
		public void ManualInjection()
		{
			_renderer = GetComponent<Renderer>();
		}

		public void Start()
		{
			_avatarData.ShirtTypeSet += ShirtTypeSet;
			_avatarData.PantsTypeSet += PantsTypeSet;
		}

		private void ShirtTypeSet(object sender, IDEventArgs e)
		{
			_applyMats = _renderer.sharedMaterials;
			switch ((ShirtType)e.ID)
			{
				case ShirtType.TankTop:
					// A tank top shows skin on both sleeve slots; short sleeve puts the shirt
					// material only on the ShortSleeve slot.
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.ShortSleeve)] = SkinMat;
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.LongSleeve)] = SkinMat;
					break;
				case ShirtType.ShortSleeve:
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.ShortSleeve)] = ShirtMat;
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.LongSleeve)] = SkinMat;
					break;
				case ShirtType.LongSleeve:
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.ShortSleeve)] = ShirtMat;
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.LongSleeve)] = ShirtMat;
					break;
				default:
					_logger.Warning("Unknown ShirtType detected: " + e.ID);
					break;
			}
			// The array is assigned back even for an unknown type, with its entries unchanged.
			_renderer.sharedMaterials = _applyMats;
		}

		private void PantsTypeSet(object sender, IDEventArgs e)
		{
			_applyMats = _renderer.sharedMaterials;
			switch ((PantsType)e.ID)
			{
				case PantsType.Pants:
					// Pants cover both leg slots, shorts leave the Pants slot as skin, and
					// leggings use the leggings material on both.
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.Shorts)] = PantsMat;
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.Pants)] = PantsMat;
					break;
				case PantsType.Shorts:
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.Shorts)] = PantsMat;
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.Pants)] = SkinMat;
					break;
				case PantsType.Leggings:
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.Shorts)] = LeggingsMat;
					_applyMats[MaterialSlots.IndexOf(MaterialSlot.Pants)] = LeggingsMat;
					break;
				default:
					_logger.Warning("Unknown PantsType detected: " + e.ID);
					break;
			}
			_renderer.sharedMaterials = _applyMats;
		}

	}
}
