namespace Lanvania.Business.Model
{
    /// <summary>
    /// A media file shown with a test item.
    /// </summary>
    public class TestMedia
    {
        public string MediaName { get; set; }
        public string MediaTypeStr { get; set; }
    }
}
