namespace Lanvania.Mercury
{
	// the color item manager holds the hex colors
	public class AvatarColorItemManager : ItemManager
	{
	}
}
