/*
 * The four states a progress dot can hold; Neutral comes first, so it is the default value 0.
 */
namespace Lanvania.Interface.Sprites
{
    public enum ProgressDotStatus
    {
        Neutral,
        Correct,
        Incorrect,
        CorrectOn2ndAttempt
    }
}
