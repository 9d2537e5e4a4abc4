/*
 * Shows or hides the preference screen and reports whether it is showing.
 */
namespace Lanvania.Interface.UI
{
    public interface IPreferenceScreen
    {
        bool IsShowing { get; }
        void Show();
        void Hide();
    }
}
