using System;
using Lanvania.Common.Extensions;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The admin panel of the jungle habitat: its debug and reset buttons also tell the habitat's UI controller.
    /// </summary>
    public class JungleHabitatAdminMenu : uAdminMenu
    {
        public event Action DebugStudentDataPressed;
        public event Action ResetStudentDataPressed;

        public override void DebugStudentData()
        {
            base.DebugStudentData();
            DebugStudentDataPressed.RaiseAction();
        }

        public override void ResetStudentData()
        {
            base.ResetStudentData();
            ResetStudentDataPressed.RaiseAction();
        }
    }
}
