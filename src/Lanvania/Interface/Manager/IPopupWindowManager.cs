/*
 * Shows and closes popup windows.
 */
using Lanvania.Activities.PopupWindow;

namespace Lanvania.Interface.Manager
{
    public interface IPopupWindowManager
    {
        void Show(Window window);
        void Close(Window window);
    }
}
