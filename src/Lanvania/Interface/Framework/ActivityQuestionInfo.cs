namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// One answer the student gave: which question, which attempt, and the response.
    /// </summary>
    public class ActivityQuestionInfo
    {
        public int AttemptNumber { get; set; }
        public int QuestionNumber { get; set; }
        public string Response { get; set; }
    }
}
