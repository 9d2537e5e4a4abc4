namespace Lanvania.Business.Model
{
    /// <summary>
    /// A media server of the student's institution; a lower priority number is tried first.
    /// </summary>
    public class InstitutionMediaServer
    {
        public InstitutionMediaServer(string url, byte priority)
        {
            Url = url;
            Priority = priority;
        }

        public string Url { get; private set; }
        public byte Priority { get; private set; }
    }
}
