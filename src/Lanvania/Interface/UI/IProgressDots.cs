/*
 * A downloadable row of progress dots, each holding a ProgressDotStatus that is read and set by
 * index. The row can hang on a parent sprite or on the nav bar, with AttachToNavBar reporting
 * success, and can be centered.
 */
using Lanvania.Common;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.UI
{
    public interface IProgressDots : IDownloadable
    {
        int NumDots { get; set; }
        ISprite Parent { get; set; }
        Point Location { get; set; }
        double Width { get; }
        ProgressDotStatus GetStatus(int index);
        void Initialize();
        void SetStatus(ProgressDotStatus status, int index);
        void Hide();
        void Show();
        bool AttachToNavBar(ISprite navbar);
        void CenterOnScreenAtY(int y);
        void CenterOnParent();
    }
}
