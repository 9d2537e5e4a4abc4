/*
 * Shows or hides the bar and reports whether it is showing.
 */
namespace Lanvania.Interface.UI
{
    public interface IUtilBar
    {
        bool IsShowing { get; }
        void Show();
        void Hide();
    }
}
