namespace Lanvania.Business.Model
{
    /// <summary>
    /// A skill's correct answers out of the possible ones.
    /// </summary>
    public class PercentageData
    {
        public string SkillName { get; set; }
        public int NumCorrect { get; set; }
        public int NumPossible { get; set; }
        public ResponseData[] Responses { get; set; }
    }
}
