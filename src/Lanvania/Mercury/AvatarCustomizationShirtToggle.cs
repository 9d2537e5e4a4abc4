/*
 * Toggle for one shirt item: it shows the item's sprite and, when switched on, selects that
 * shirt's ID in the shirt picker.
 */
using UnityEngine.UI;
using UnityEngine;
using ModestTree;
using Zenject;

namespace Lanvania.Mercury
{
  public class AvatarCustomizationShirtToggle : AvatarCustomizationToggle
  {
    AvatarShirtPicker _shirtPicker;
    Image _graphic;


    public AvatarCustomizationShirtToggle()
    {
    }

    public override void InjectPicker( AvatarCustomizationPicker picker )
    {
      // `as` yields null for any picker that isn't an AvatarShirtPicker, leaving selection
      // unusable.
      _shirtPicker = picker as AvatarShirtPicker;
    }

    public override void Initialize( ItemData data )
    {
      base.Initialize( data );
      // Needs a child named "Graphic" with an Image.
      _graphic = transform.Find( "Graphic" ).GetComponent<Image>();
      _graphic.sprite = _data.Sprite;
    }

    public override void OnValueChanged( bool active )
    {
      // Switching off selects nothing.
      if( active )
      {
        _shirtPicker.Select( _data.ID );
      }
    }
  }
}
