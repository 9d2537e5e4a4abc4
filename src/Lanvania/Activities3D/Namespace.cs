// SingleSignOnDetails and AvatarCustomizationAnimations import Lanvania.Activities3D without using a type of it; the
// namespace is declared here so those imports resolve.
namespace Lanvania.Activities3D
{
}
