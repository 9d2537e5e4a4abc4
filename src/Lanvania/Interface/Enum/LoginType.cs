namespace Lanvania.Interface.Enum
{
    /// <summary>
    /// Who signs on through single sign-on: a user (teacher), a student, or unspecified.
    /// </summary>
    public enum LoginType
    {
        Default,
        User,
        Student
    }
}
