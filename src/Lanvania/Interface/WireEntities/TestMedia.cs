namespace Lanvania.Interface.WireEntities
{
    /// <summary>
    /// A media file of a test item on the wire.
    /// </summary>
    public class TestMedia
    {
        public string MediaName { get; set; }
        public string MediaType { get; set; }
    }
}
