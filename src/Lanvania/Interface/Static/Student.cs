using Lanvania.Common;
using Lanvania.Interface.Enum;

namespace Lanvania.Interface.Static
{
    /// <summary>
    /// The current student's languages (first language L1, language learned L2) and language support.
    /// </summary>
    public static class Student
    {
        public static Language L1 { get; set; }
        public static Language L2 { get; set; }
        public static LanguageSupportOptions LanguageSupportOptions { get; set; }
    }
}
