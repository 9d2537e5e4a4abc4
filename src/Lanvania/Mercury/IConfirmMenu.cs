using System;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A yes/no question put to the student.
    /// </summary>
    public interface IConfirmMenu
    {
        event Action YesPressed;
        event Action NoPressed;
    }
}
