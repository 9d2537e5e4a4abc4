namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// A question, or one part of it, as the student reads it.
    /// </summary>
    public class Question
    {
        public Question(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
