namespace Lanvania.Interface.Media
{
	/// <summary>
	/// The placeholder media a failed download falls back to, one loader per kind.
	/// </summary>
	public interface IStub
	{
		IMediaElementLoader AudioElementLoader { get; }
		IMediaElementLoader GraphicElementLoader { get; }
		IMediaElementLoader AnimationElementLoader { get; }
		IMediaElementLoader VideoElementLoader { get; }
	}
}
