/*
 * Shows or hides a loading screen and reports whether it is showing.
 */
namespace Lanvania.Interface.UI
{
    public interface ILoadingScreen
    {
        bool IsShowing { get; }
        void Show();
        void Hide();
    }
}
