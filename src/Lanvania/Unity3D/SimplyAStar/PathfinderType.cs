namespace Lanvania.Unity3D.SimplyAStar
{
    /// <summary>
    /// The kind of map a <see cref="Pathfinding"/> searches.
    /// </summary>
    public enum PathfinderType
    {
        HexMap
    }
}
