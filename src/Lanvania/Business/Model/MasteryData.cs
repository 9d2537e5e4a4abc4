namespace Lanvania.Business.Model
{
    /// <summary>
    /// Whether a skill was mastered, with the answers that decided it.
    /// </summary>
    public class MasteryData
    {
        public string SkillName { get; set; }
        public bool Mastered { get; set; }
        public ResponseData[] Responses { get; set; }
    }
}
