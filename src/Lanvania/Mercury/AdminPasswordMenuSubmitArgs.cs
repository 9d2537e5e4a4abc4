/*
 * Event arguments that carry no data beyond EventArgs itself.
 */
using System;
namespace Lanvania.Mercury
{
    public class AdminPasswordMenuSubmitArgs : EventArgs
    {
    }
}
