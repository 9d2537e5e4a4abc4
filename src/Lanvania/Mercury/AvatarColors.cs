using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
	/// <summary>
	/// Sets the avatar's colours on the materials they belong to as the avatar data's colour events come.
	/// </summary>
	public class AvatarColors : MonoBehaviour
	{
		// shader property for the second colour of a two-tone material (the first is the material's colour)
		private const string SECOND_COLOR = "_Color2";

		/// <summary>
		/// Each colour event calls a new subscriber at once, so the loaded avatar's colours are drawn
		/// from Start on.
		/// </summary>
		[Inject] private IAvatarData _avatarData;

		// the materials to colour; pants colours go on both the pants and the leggings
		public Material SkinMat;
		public Material HairMat;
		public Material EyeMat;
		public Material ShirtMat;
		public Material PantsMat;
		public Material LeggingsMat;
		public Material ShoeMat;
		public Material HatMat;

		// called at the start by unity
		public void Start()
		{
			_avatarData.SkinColorSet += (s, e) => SetColor(SkinMat, e);
			_avatarData.HairColorSet += (s, e) => SetColor(HairMat, e);
			_avatarData.EyeColorSet += (s, e) => SetColor(EyeMat, e);
			_avatarData.ShirtColorSet += (s, e) => SetColor(ShirtMat, e);
			_avatarData.ShirtColor2Set += (s, e) => SetColor(ShirtMat, e);
			_avatarData.PantsColorSet += PantsColorSet;
			_avatarData.PantsColor2Set += PantsColorSet;
			_avatarData.ShoeColorSet += (s, e) => SetColor(ShoeMat, e);
			_avatarData.HatColorSet += (s, e) => SetColor(HatMat, e);
			_avatarData.HatColor2Set += (s, e) => SetColor(HatMat, e);
		}

		private void PantsColorSet(object sender, ColorEventArgs e)
		{
			SetColor(PantsMat, e);
			SetColor(LeggingsMat, e);
		}

		// sets the first or second colour of the material, as the event says
		private static void SetColor(Material material, ColorEventArgs e)
		{
			// check for material reference
			if (material == null)
			{
				return;
			}
			if (e.ColorType == TwoToneColorType.Color2)
			{
				material.SetColor(SECOND_COLOR, e.Color);
			}
			else
			{
				material.color = e.Color;
			}
		}
	}
}
