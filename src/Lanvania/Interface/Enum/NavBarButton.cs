namespace Lanvania.Interface.Enum
{
    /// <summary>The nav bar's buttons; each name is part of its graphics' names.</summary>
    public enum NavBarButton
    {
        Pause,
        Listen,
        L1,
        Printer,
        PlayAgain,
        MoveOn,
        LetsGo,
        CustomButton1
    }
}
