/*
 * Declares nothing of its own and acts as a plain uNavMenuButton.
 */
namespace Lanvania.Mercury
{
    public class NavMenuButtonWithSpriteOverride : uNavMenuButton
    {
    }
}
