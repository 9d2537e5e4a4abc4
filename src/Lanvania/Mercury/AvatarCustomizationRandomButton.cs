/*
 * Menu button that asks the injected avatar customizer to randomise the avatar when clicked. It
 * enables itself when the customizer action fires and disables itself when the gallery action
 * fires.
 */
using Lanvania.Automation;
using UnityEngine.UI;
using UnityEngine;
using System;
using ModestTree;
using Zenject;
using Lanvania.Common;

namespace Lanvania.Mercury
{
  public class AvatarCustomizationRandomButton : uNavMenuButton
  {
    [Inject]
    IAvatarCustomizer _avatarCustomizer;
    [Inject( "CustomizerButton" )]
    ActivatableAction _customizerButton;
    [Inject( "GalleryButton" )]
    ActivatableAction _galleryButton;


    public AvatarCustomizationRandomButton()
    {
    }

    public override void Start()
    {
      base.Start();
      _button.onClick.AddListener( OnPress );
      _customizerButton.Activated += EnableControl;
      // Activated passes no arguments, so a lambda is used to call DisableControl with fixed
      // flags.
      _galleryButton.Activated += () => DisableControl( false, true );
    }

    public void OnPress()
    {
      _avatarCustomizer.Random();
    }
  }
}
