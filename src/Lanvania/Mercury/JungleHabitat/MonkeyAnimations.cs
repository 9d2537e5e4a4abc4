/*
 * Lists the monkey's animation names in one enum with no explicit values, so each member's number
 * is its position from zero (ADHD is 0, Yawn is 27), and inserting or reordering members renumbers
 * every member after it.
 */
namespace Lanvania.Mercury.JungleHabitat
{
    /// <summary>
    /// The states of the monkey's Animator, by name.
    /// </summary>
    public enum MonkeyAnimations
    {
        ADHD,
        Bongos,
        CheckMeOut,
        Climb,
        Eat,
        Flip,
        Idle,
        IdleHandClap,
        LayDown,
        PianoChopsticks,
        PianoScales,
        PianoSlam,
        Running,
        ShakeIt,
        ShimmyShake,
        SitDown,
        SittingBeeCatch,
        SittingDrawInSand,
        SittingFootJiggle,
        SittingScratchArmPit,
        SittingYawn,
        Sleep,
        Splash,
        TireSwing,
        TurnLeft,
        TurnRight,
        Wave,
        Yawn
    }
}
