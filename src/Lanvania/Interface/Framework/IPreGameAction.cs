namespace Lanvania.Interface.Framework
{
	/// <summary>
	/// Something done before the activity starts.
	/// </summary>
	public interface IPreGameAction
	{
	}
}
