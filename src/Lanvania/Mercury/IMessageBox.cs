namespace Lanvania.Mercury
{
    public interface IMessageBox
    {
        /// <summary>Writes the message out over fillTime seconds, then shows it for displayTime seconds.</summary>
        void ShowMessage(string message, float fillTime, float displayTime);

        /// <summary>Shows or hides the box's tutorial message.</summary>
        void ShowTutorial(bool show);
    }
}
