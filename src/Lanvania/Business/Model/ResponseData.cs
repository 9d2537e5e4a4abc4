namespace Lanvania.Business.Model
{
    /// <summary>
    /// One answer given to a question, on the engine's wire.
    /// </summary>
    public class ResponseData
    {
        public int AttemptNumber { get; set; }
        public int QuestionNumber { get; set; }
        public string Response { get; set; }
    }
}
