/*
 * Checks, through the Load, Do and Get helpers of AvatarTests, that avatar colours from saved data
 * and from swatch clicks reach the right material properties. It also checks that the undo button
 * is interactable only while a change is waiting to be undone. Each test reloads the scene first,
 * so preferences and the player loop start empty.
 */
using Lanvania.Mercury;
using Uniject.Impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.AvatarTests;

namespace Game.Tests
{
    /// <summary>The avatar's colours drawn on its materials, and the undo button following the history.</summary>
    public class AvatarColorsTests
    {
        /// <summary>
        /// Full scene path of the undo button, used both to read its Button and, prefixed with
        /// "click ", as a command for Do.
        /// </summary>
        private const string Undo = "AvatarCustomizationNavMenu/CenterPanel/UndoButton";
        /// <summary>
        /// Built from the same byte values that the saved JSON and the swatches use, so comparisons
        /// with material colours go through the same ToUnityColor conversion.
        /// </summary>
        private static readonly Color Red = new Lanvania.Common.Color(230, 51, 51).ToUnityColor();
        private static readonly Color Blue = new Lanvania.Common.Color(51, 102, 230).ToUnityColor();

        [Fact]
        public void SavedAndPickedColoursAreDrawnOnTheirMaterialsTheSecondToneApart()
        {
            // Only ShirtColor2 and EyeColor are saved, and the second shirt tone must appear in
            // the material's _Color2 property rather than its main colour.
            Load(avatar: "{\"ShirtColor2\":{\"R\":51,\"G\":102,\"B\":230,\"A\":255},\"EyeColor\":{\"R\":10,\"G\":20,\"B\":30,\"A\":255}}");
            var colors = Get<AvatarColors>("AvatarPackage/Avatar/Body");
            Assert.Equal(Blue, colors.ShirtMat.GetColor("_Color2"));
            // The eye material must be the twelfth shared material of the body renderer, the same
            // instance that AvatarColors exposes.
            Assert.Same(colors.EyeMat, Get<SkinnedMeshRenderer>("AvatarPackage/Avatar/Body").sharedMaterials[11]);
            Assert.Equal(new Lanvania.Common.Color(10, 20, 30).ToUnityColor(), colors.EyeMat.color);

            // The first shirt picker changes only the main colour, and the second hat picker
            // writes _Color2, so the saved second shirt tone stays Blue.
            Do("click ShirtStyleAndColor/uColorPicker1/Swatches/Color3", "click HatColor/uColorPicker2/Swatches/Color4");
            Assert.Equal(Red, colors.ShirtMat.color);
            Assert.Equal(Blue, colors.ShirtMat.GetColor("_Color2"));
            Assert.Equal(Blue, colors.HatMat.GetColor("_Color2"));
        }

        [Fact]
        public void TheUndoButtonIsEnabledOnlyWhileThereIsAChangeToUndo()
        {
            Load();
            var colors = Get<AvatarColors>("AvatarPackage/Avatar/Body");
            Assert.False(Get<Button>(Undo).interactable);
            Do("click SkinColor/Panel/uColorPicker/Swatches/Color3");
            Assert.True(Get<Button>(Undo).interactable);
            Do("click " + Undo);
            Assert.False(Get<Button>(Undo).interactable);
            // After undo, the skin shows the colour the scene starts with when no avatar is saved.
            Assert.Equal(new Lanvania.Common.Color(123, 100, 78).ToUnityColor(), colors.SkinMat.color);
        }
    }
}
